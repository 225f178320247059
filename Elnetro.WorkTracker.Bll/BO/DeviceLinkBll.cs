/*
 * Maps device links between entities and business objects and finds them by user, key, link date
 * or open state, where an open link has a null UnlinkDate. The current-link lookups use
 * SingleOrDefault, so two open links for one user or key throw InvalidOperationException. Update
 * writes only UnlinkDate, and that is how a link gets closed.
 */
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class DeviceLinkBll : GenericBaseBll<Entities.DeviceLink>
    {
        public DeviceLinkBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }

        public DeviceLink GetById(string userId, string key, DateTime linkDate)
        {
            return FromEntity(Repository.Query(f => f.UserId == userId && f.Key == key && f.LinkDate == linkDate).FirstOrDefault());
        }

        public List<DeviceLink> GetByKey(string key)
        {
            // Returns every link for the key, closed ones included, or an empty list.
            return Repository.Get(f => f.Key == key, null).Select(FromEntity).ToList();
        }

        public DeviceLink GetCurrentLink(string userId)
        {
            // Null when the user has no open link.
            var item = UnitOfWork.Set<Entities.DeviceLink>().SingleOrDefault(f => f.UserId == userId && f.UnlinkDate == null);
            return FromEntity(item);
        }

        public DeviceLink GetCurrentLinkByKey(string key)
        {
            var item = UnitOfWork.Set<Entities.DeviceLink>().SingleOrDefault(f => f.Key == key && f.UnlinkDate == null);
            return FromEntity(item);
        }

        /// <summary>
        /// Null in, null out, so the lookups above return null on no match.
        /// </summary>
        private static DeviceLink FromEntity(Entities.DeviceLink deviceLink)
        {
            return deviceLink == null ? null : new DeviceLink
            {
                UserId = deviceLink.UserId,
                Id = deviceLink.Id,
                Key = deviceLink.Key,
                LinkDate = deviceLink.LinkDate,
                MachineIP = deviceLink.MachineIP,
                MachineName = deviceLink.MachineName,
                UnlinkDate = deviceLink.UnlinkDate
            };
        }

        public void Insert(DeviceLink deviceLink)
        {
            var entity = ToEntity(deviceLink);
            Insert(entity);
        }

        public void Update(DeviceLink deviceLink)
        {
            // Find by Id; only UnlinkDate changes, and an unknown Id makes the next line throw
            // NullReferenceException.
            var entity = UnitOfWork.Set<Entities.DeviceLink>().Find(deviceLink.Id);
            entity.UnlinkDate = deviceLink.UnlinkDate;
            Repository.Update(entity);
        }

        private static Entities.DeviceLink ToEntity(DeviceLink deviceLink)
        {
            // A null link converts to a null entity, which Insert then passes on unchanged.
            return deviceLink == null ? null : new Entities.DeviceLink
            {
                UserId = deviceLink.UserId,
                LinkDate = deviceLink.LinkDate,
                UnlinkDate = deviceLink.UnlinkDate,
                MachineName = deviceLink.MachineName,
                Key = deviceLink.Key,
                MachineIP = deviceLink.MachineIP,
                Id = deviceLink.Id

            };
        }
    }
}
