using Elnetro.WorkTracker.DAL;
using E = Elnetro.WorkTracker.Entities;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Elnetro.WorkTracker.Bll.BO
{
    /// <summary>
    /// Business logic for organisational units.
    /// </summary>
    public class OrganizationaUnitBll : GenericBaseBll<E.OrganizationalUnit>
    {
        public OrganizationaUnitBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>
        /// Returns null when no unit has this ID.
        /// </summary>
        public E.OrganizationalUnit GetById(int id, string properties)
        {
            return Repository.Query(f => f.Id == id, null, properties).FirstOrDefault();
        }

        public IEnumerable<E.OrganizationalUnit> GetByIds(IEnumerable<int> ids, string properties)
        {
            // The IDs are copied to an array so the Contains check can be turned into a database
            // query.
            var ids_arr = ids.ToArray();

            return Policy.Execute(() => Repository.Query(ou => ids_arr.Contains(ou.Id), null, properties));
        }

        /// <summary>
        /// Returns a query of all units with their employee links included, to be filtered further
        /// by the caller.
        /// </summary>
        public IQueryable<E.OrganizationalUnit> GetOrganizationalUnits()
        {
            return UnitOfWork.RepositoryFor<E.OrganizationalUnit>().Query(null,null,"")
                .Include(x=>x.OrganizationalUnitEmployees);
        }

        public List<E.OrganizationalUnit> GetByFilter(string name, string properties = "")
        {
            // An empty name returns every unit; otherwise it matches part of the name, ignoring
            // case, sorted by name.
            return Repository.Query(f => string.IsNullOrEmpty(name) || f.Name.ToLower().Contains(name.ToLower()), o => o.OrderBy(x => x.Name), properties).ToList();
        }
    }
}
