/*
 * Reads organizational units through the inherited Repository and UnitOfWork: one unit by ID,
 * several by an ID set, units matched by an optional name filter, or an open query with each
 * unit's employee links loaded.
 */
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class OrganizationaUnitBll : GenericBaseBll<OrganizationalUnit>
    {
        public OrganizationaUnitBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }

        public OrganizationalUnit GetById(int id, string properties)
        {
            return Repository.Query(f => f.Id == id, null, properties).FirstOrDefault();
        }

        public IEnumerable<OrganizationalUnit> GetByIds(IEnumerable<int> ids, string properties)
        {
            // Copying the IDs into an array enumerates the caller's sequence once before the query
            // is built.
            var idArray = ids.ToArray();

            return Policy.Execute(() => Repository.Query(ou => idArray.Contains(ou.Id), null, properties));
        }

        public IQueryable<OrganizationalUnit> GetOrganizationalUnits()
        {
            // Returns a query that has not run yet, so callers can add further filters or paging
            // before it executes.
            return UnitOfWork.RepositoryFor<OrganizationalUnit>().Query(null,null,"")
                .Include(x=>x.OrganizationalUnitEmployees);
        }

        public List<OrganizationalUnit> GetByFilter(string name, string properties = "")
        {
            // A null or empty name matches every unit; otherwise the match ignores case and finds
            // substrings, so "sal" finds "Sales", sorted by Name.
            return Repository.Query(f => string.IsNullOrEmpty(name) || f.Name.ToLower().Contains(name.ToLower()), o => o.OrderBy(x => x.Name), properties).ToList();
        }
    }
}
