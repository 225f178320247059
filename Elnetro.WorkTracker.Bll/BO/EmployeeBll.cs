/*
 * Reads and maintains Employee records through the inherited repository, and answers login lookups
 * from a static cache keyed by enterprise email. Insert, Update and Delete each run the base
 * operation and then clear that cache, and ByLogin rebuilds it lazily on the next lookup. The
 * other methods compose LINQ queries: filter searches built step by step and run untracked with
 * related data loaded, existence checks that compare text in lower case, and lists of active,
 * managing, per-project or notifiable employees.
 */
using Elnetro.WorkTracker.Common;
using Elnetro.WorkTracker.Common.Helpers;
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class EmployeeBll : GenericBaseBll<Employee>
    {
        public EmployeeBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>
        /// The login cache is static, so it is shared by every EmployeeBll instance. It is built
        /// lazily from all employees, keyed by EnterpriseEmail ignoring case, and ToDictionary
        /// throws if two employees share one.
        /// </summary>
        private static Dictionary<string, Employee> _byLogin;
        /// <summary>
        /// The repository is read only while the field is null, and Get with no filter loads every
        /// employee. Later calls reuse the same dictionary until UpdateLogin clears it. An employee
        /// whose EnterpriseEmail is null also makes ToDictionary throw.
        /// </summary>
        private Dictionary<string, Employee> ByLogin => _byLogin ?? (_byLogin = Repository.Get(null, null, "")
                        .ToDictionary(k => k.EnterpriseEmail, StringComparer.OrdinalIgnoreCase));

        #region Override methods
        // Insert method override
        public override void Insert<TEntity>(TEntity entity)
        {
            // The cache is cleared only after the base insert has run, so the next ByLogin access
            // builds it again from the repository.
            base.Insert(entity);
            UpdateLogin();
        }

        // Update and Delete clear the login cache too, so GetByLogin gives no stale employee.
        public override void Update<TEntity>(TEntity entity)
        {
            base.Update(entity);
            UpdateLogin();
        }

        public override void Delete<TEntity>(TEntity entity)
        {
            base.Delete(entity);
            UpdateLogin();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// The lookup ignores case, so "ADMIN" finds an employee keyed "admin". loginData must not
        /// be null, because Dictionary.TryGetValue throws on a null key. The method returns null if
        /// the employee is still missing after one reload.
        /// </summary>
        public Employee GetByLogin(string loginData)
        {
            // On a miss, the cache is reloaded and searched again, so an employee added elsewhere
            // is found.
            if (!ByLogin.TryGetValue(loginData, out Employee employee))
            {
                UpdateLogin();
                ByLogin.TryGetValue(loginData, out employee);
            }
            return employee;
        }

        /// <summary>
        /// With includeCollections, Single throws when no employee or more than one matches.
        /// Without it, FirstOrDefault returns null when there is no match.
        /// </summary>
        public Employee GetByGuid(Guid IdEmployee, bool includeCollections = false)
        {
            if (includeCollections)
                return Repository.Query(f => f.IdEmployee == IdEmployee)
                    .Include(l => l.Location)
                    .Include(c => c.CalendarsEmployee)
                    .Include(o => o.OrganizationalUnits)
                    .Single();

            return Repository.Get(f => f.IdEmployee == IdEmployee).FirstOrDefault();
        }

        /// <summary>
        /// A null OUnitId becomes an empty array, and the other overload skips the unit filter when
        /// the array is empty.
        /// </summary>
        public IEnumerable<Employee> GetByFilters(string name, string surname, int? EmployeeTypeId, System.Guid? ManagerId, int? OUnitId, int? LocationId)
            => GetByFilters(name, surname, EmployeeTypeId, ManagerId, OUnitId.HasValue ? new int[] { OUnitId.Value } : new int[0], LocationId);
        /// <summary>
        /// Each non-null argument adds one more Where to the same query, so the filters combine
        /// with AND. OUnitId itself must not be null, because the method calls Any on it.
        /// </summary>
        public IEnumerable<Employee> GetByFilters(string name, string surname, int? EmployeeTypeId, System.Guid? ManagerId, int[] OUnitId, int? LocationId)
        {
            // AsNoTracking means the context does not track the returned employees, so changes
            // made to them are not picked up from this query.
            var employees = Repository.Query().AsNoTracking();
            if (name != null)
                employees = ExpressionHelper.SearchCompare(employees, x => x.Name, name);
            if (surname != null)
                employees = ExpressionHelper.SearchCompare(employees, x => x.Surname, surname);
            // Only 1 and 2 filter by status. A null EmployeeTypeId or any other value, such as 3,
            // keeps employees of every status. With 1, an employee whose FireDate is still in the
            // future counts as active.
            switch (EmployeeTypeId)
            {
                case 1: // Activos
                    employees = employees.Where(x => x.FireDate == null || x.FireDate >= DateTime.Now);
                    break;
                case 2: // Inactivos
                    employees = employees.Where(x => x.FireDate != null && x.FireDate < DateTime.Now);
                    break;
            }
            if (ManagerId != null)
                employees = employees.Where(x => x.IdManager == ManagerId);
            // An employee passes if at least one of their unit links points to any listed unit.
            if (OUnitId.Any())
                employees = employees.Where(x => x.OrganizationalUnits.Any(z => OUnitId.Contains(z.IdOrganizationalUnit)));

            if (LocationId != null)
                employees = employees.Where(x => x.IdLocation == LocationId);

            // Include
            return employees.Include(m => m.Manager)
                .Include(l => l.Location)
                .Include(c => c.CalendarsEmployee)
                .Include(c => c.CalendarsEmployee.Select(x => x.Calendar))
                .Include(o => o.OrganizationalUnits)
                .Include(ou => ou.OrganizationalUnits.Select(x => x.OrganizationalUnit))
                .ToList();
        }

        public bool ErpCodeExists(string erpCode)
        {
            return Repository.Query(x => x.ERPCode.ToLower().Equals(erpCode.ToLower())).Any();
        }

        public bool EnterpriseMailExists(string mail)
        {
            return Repository.Query(x => x.EnterpriseEmail.ToLower().Equals(mail.ToLower())).Any();
        }

        public bool GuidExists(Guid IdEmployee)
        {
            return Repository.Query(x => x.IdEmployee == IdEmployee).Any();
        }

        public IEnumerable<Employee> GetByActiveStatus() => Repository.Get(f => f.FireDate == null || f.FireDate >= System.DateTime.Now);

        public IEnumerable<Employee> GetAllManagers()
        {
            // managerIds stays an unexecuted query, so it becomes a subquery of the next
            // statement. The result is every employee who is the manager of some employee, ordered
            // by name.
            var managerIds = Repository.Query().Select(x => x.IdManager);
            return Repository.Query(f => managerIds.Contains(f.IdEmployee), o => o.OrderBy(x => x.Name))
                .AsNoTracking().ToList();
        }

        public List<Employee> GetByOUnitCalendarAndActiveStatus(int[] idOrgUnit, List<int> idCalendars, int year)
        {
            string includes = "Location,OrganizationalUnits.OrganizationalUnit,Manager,CalendarsEmployee.Calendar";
            // The fire-date test keeps employees fired at any point in the given year or later. An
            // empty idOrgUnit lets any unit pass, but the employee must still have at least one
            // unit link. An empty idCalendars matches no employee.
            var employees = Repository.Query(f => (f.FireDate == null || (f.FireDate.Value.Year >= year))
                && f.OrganizationalUnits.Any(x => !idOrgUnit.Any() || idOrgUnit.Contains(x.IdOrganizationalUnit))
                && f.CalendarsEmployee.Any(x => idCalendars.Contains(x.IdCalendar)),
                o => o.OrderBy(x => x.Name), includes).ToList();
            return employees;

        }

        public List<Employee> GetByIdProject(int idProject)
        {
            // Returns employees who belong to at least one project group of that project.
            return Repository.Query(f => f.ProjectGroups.Any(x => x.IdProject == idProject)).ToList();
        }

        public List<Employee> GetNoficationsAllowed()
        {
            // Uses the same active rule as GetByActiveStatus and also leaves out employees flagged
            // DontNotify.
            return Repository.Query(f => (f.FireDate == null || f.FireDate >= System.DateTime.Now) && !f.DontNotify).ToList();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Because the field is static, clearing it affects every instance, and the next ByLogin
        /// access rebuilds it.
        /// </summary>
        private static void UpdateLogin()
            => _byLogin = null;
        #endregion
    }
}
