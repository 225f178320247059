/*
 * Reads the links between organizational units and employees: every link held by one employee,
 * and, for a set of units, which employees are flagged as responsible in each. The grouped lookup
 * runs inside Policy like the other queries in this layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;


namespace Elnetro.WorkTracker.Bll.BO
{
    public class OrganizationaUnitEmployeeBll : GenericBaseBll<OrganizationalUnitEmployee>
    {
        public OrganizationaUnitEmployeeBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }

        public IEnumerable<OrganizationalUnitEmployee> GetByEmployeeId(Guid IdEmployee)
        {
            // ToList runs the query at once, so callers get a filled list rather than a deferred
            // query.
            return UnitOfWork.RepositoryFor<OrganizationalUnitEmployee>()
                                .Query(x => x.IdEmployee.Equals(IdEmployee))
                                .ToList();
        }

        public Dictionary<int, IEnumerable<Guid>> GetResponsiblesPerOu(IEnumerable<int> ous) => GetResponsiblesPerOu(ous.ToArray());

        /// <summary>
        /// A unit with no responsible employee gets no key in the dictionary, so callers should use
        /// TryGetValue. An empty array yields an empty dictionary.
        /// </summary>
        public Dictionary<int, IEnumerable<Guid>> GetResponsiblesPerOu(params int[] ous) => Policy.Execute(() => {
            var query = Repository.Query(null)
                                  .Where(ou => ous.Contains(ou.IdOrganizationalUnit) && ou.IsResponsible);
            var dictionary = query.Select(ou => new { ou.IdEmployee, ou.IdOrganizationalUnit })
                                  .GroupBy(ou => ou.IdOrganizationalUnit)
                                  .ToDictionary(g => g.Key, 
                                                g => g.Select(ou => ou.IdEmployee));
            return dictionary;
        });
    }
}
