/*
 * Looks up one asset assignment by asset, employee and start date, or lists every assignment of
 * one asset.
 */
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class AssetAssignmentBll : GenericBaseBll<AssetAssignment>
    {
        public AssetAssignmentBll(IGenericUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// StartDate must match exactly, time included; the result is null when no row matches.
        /// </summary>
        public AssetAssignment GetById(int idAsset, Guid idUser, DateTime startDate)
        {
            return Policy.Execute(() => 
                Repository.Query(f => f.IdAsset == idAsset && f.IdEmployee == idUser && f.StartDate == startDate).FirstOrDefault());
        }

        public List<AssetAssignment> GetByIdAsset(int idAsset, string properties)
        {
            // properties goes in as Query's third argument, with no ordering given.
            return Repository.Query(f => f.IdAsset == idAsset, null, properties).ToList();
        }
    }
}
