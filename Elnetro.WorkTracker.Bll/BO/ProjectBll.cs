/*
 * Business rules for projects: eager-loaded lookups, a filtered, sorted and paged search, and
 * per-employee and per-customer lists. Inserting a project stamps it with a generated ERP code
 * first. GetForSummary returns an untracked query for the caller to run; the other methods
 * materialize their results.
 */
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Elnetro.WorkTracker.Common.Extensions;
using Elnetro.WorkTracker.Common;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class ProjectBll : GenericBaseBll<Project>
    {
        private readonly IGenericUnitOfWork _unitOfWork;

        public ProjectBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        public override Project GetById(int id)
        {
            // Comma-separated navigation paths are loaded in the same query, so tasks, groups with
            // their employees and tasks, and managers are available on the returned project.
            var include = "Tasks.ProjectGroups," +
                          "ProjectGroups.Employees," +
                          "ProjectGroups.Tasks," + 
                          "ProjectManagers";

            // SingleOrDefault returns null when no project has the id and throws if more than one
            // matches.
            return Policy.Execute(() => Repository.Get(x => x.Id == id, null, include).SingleOrDefault());
        }

        /// <summary>
        /// The entity must be a Project; any other type becomes null through the cast and fails on
        /// the ERP code assignment.
        /// </summary>
        public override void Insert<TEntity>(TEntity entity)
        {
            var project = entity as Project;
            project.ERPCode = GenerateErpCode();
            base.Insert(project);
        }

        /// <summary>
        /// The match ignores case by lowering both sides. Duplicate names make SingleOrDefault
        /// throw.
        /// </summary>
        public Project GetByName(string name) => Policy.Execute(() => Repository.Get(x => x.Name.ToLower() == name.ToLower())
                                                                        .SingleOrDefault());

        public IEnumerable<Project> GetByFilters(string sort, int page, int pageSize, string group, 
                                                 string filter, string code, string name, bool closed, 
                                                 int? customerId, string employeeId, bool isParticipant, 
                                                 bool isResponsible, bool isMaxResponsible, out int total)
        {

            // Sort arrives as "Field-direction". For example, "Client-desc" becomes Customer.Name
            // descending. With no sort given, results are ordered by Name ascending.
            var sortTokens = new[]{"Name", "asc"};
            if (sort != null)
            {
                sortTokens = sort.Split('-');
                sortTokens[0] = sortTokens[0] == "Client" ? "Customer.Name" : sortTokens[0];
            }

            // Pages are 1-based: page 3 with pageSize 20 skips 40 rows.
            var skip = (page - 1) * pageSize;
            
            var nameParts = new string[0];
            if (!string.IsNullOrWhiteSpace(name))
            {
                // Each word must appear somewhere in the project name, in any order. For example,
                // "big  data" becomes ["big","data"], and extra spaces are dropped.
                nameParts = name.IndexOf(' ') != -1
                    ? name.ToLower().Split(' ').Where(n => !string.IsNullOrWhiteSpace(n)).ToArray()
                    : new[] { name.ToLower() };
            }

            var filterByName = nameParts.Any();

            // Each clause is switched off when its input is empty or its flag is false. When
            // closed is false, projects with a CloseDate are excluded. The role clauses are ANDed,
            // so setting several flags requires the employee to hold every chosen role. The
            // employee id is compared as a string.
            Expression<Func<Project, bool>> criteria = field =>
                (string.IsNullOrEmpty(code) || field.ERPCode.ToLower().Contains(code.ToLower())) &&
                (!filterByName || nameParts.All(n => field.Name.ToLower().Contains(n)))
                && (!field.CloseDate.HasValue || closed)
                && (!customerId.HasValue || field.IdCustomer == customerId.Value)
                && (string.IsNullOrEmpty(employeeId) || !isResponsible ||
                    field.ProjectManagers.Any(x => (x.IdEmployee.ToString() == employeeId) &&
                                                   x.IsResp == isResponsible)) &&
                (string.IsNullOrEmpty(employeeId) || !isMaxResponsible ||
                    field.ProjectManagers.Any(x => (x.IdEmployee.ToString() == employeeId) &&
                                                   x.IsMaxResp == isMaxResponsible)) &&
                (string.IsNullOrEmpty(employeeId) || !isParticipant || field.ProjectGroups.Any(x => x.Employees.Any(o => o.IdEmployee.ToString() == employeeId))) &&
                (field.ActiveRow == true);

            var projects = _unitOfWork.RepositoryFor<Project>()
                                 .Query(criteria, null, "Customer,Tasks.Imputations");
            // Counted before sorting and paging, so total is the full number of matches for the
            // pager.
            total = projects.Count();

            // A direction other than "asc" or "desc" leaves the query unsorted.
            switch (sortTokens[1])
            {
                case "asc":
                    projects = projects.OrderByDynamic(sortTokens[0]);
                    break;
                case "desc":
                    projects = projects.OrderByDescendingDynamic(sortTokens[0]);
                    break;
            }

            return projects.Skip(skip).Take(pageSize).ToList();
        }

        /// <summary>
        /// One row is produced per matching manager entry, so a project lists once for each time
        /// the employee appears among its managers.
        /// </summary>
        public List<Project> GetByEmployee(Employee employee) =>
            (from p in UnitOfWork.Set<Project>()
                 from ep in p.ProjectManagers
                 where ep.IdEmployee == employee.IdEmployee
                 orderby p.Name
                 select p).ToList();

        public IQueryable<Project> GetForSummary(Guid idEmployee, int[] years = null, 
                                                 int? from = null, int? to = null, 
                                                 bool includeAlsoClosed = false)
        {
            // With no years given, the default is the current and previous year: current year Y
            // gives {Y, Y-1}.
            if (years == null || years.IsEmpty()) years = Enumerable.Range(0,2)
                                                                    .Select(number => DateTime.Now.Year - number)
                                                                    .ToArray();

            // The employee must belong to one of the project's groups. Closed or ended projects
            // stay only if the employee has imputations in the chosen years. The from and to
            // values are inclusive month numbers, applied within every chosen year.
            var projects = UnitOfWork.Set<Project>()
                                     .AsNoTracking()
                                     .Where(p => p.ProjectGroups.Any(g => g.Employees.Any(e => e.IdEmployee == idEmployee)
                                                      && (includeAlsoClosed 
                                                          || p.EndDate == null 
                                                          || p.EndDate > DateTime.Now 
                                                          || p.Tasks.Any(t => t.Imputations
                                                                               .Any(i => i.IdEmployee == idEmployee 
                                                                                         && years.Contains(i.StartDate.Year) 
                                                                                         && (from == null || from <= i.StartDate.Month) 
                                                                                         && (to == null || to >= i.StartDate.Month) 
                                                                               )))));
            // When the current year is not selected, open projects also need imputations in the
            // period, so projects with no activity in those past years drop out.
            if (!years.Contains(DateTime.Now.Year))
            {
                projects = projects.Where(p => p.Tasks.Any(t => t.Imputations
                                                                .Any(i => i.IdEmployee == idEmployee
                                                                          && years.Contains(i.StartDate.Year)
                                                                          && (from == null || from <= i.StartDate.Month)
                                                                          && (to == null || to >= i.StartDate.Month)
                                                           )));
            }

            return projects;
        }

        

        public List<Project> GetByEmployeeAndCustomer(int customerId, Guid employeeId, bool closedProjects, bool withTasksOnly = false)
        {
            // Because && binds tighter than ||, a project matches when the employee is in a
            // project group and withTasksOnly is false, or when the employee is in a group
            // attached to one of its tasks.
            return UnitOfWork.Set<Project>().Where(p => p.IdCustomer == customerId
                                                        && (closedProjects || p.CloseDate == null)
                                                        && p.ActiveRow == true
                                                        && p.ProjectGroups.Any(pg => pg.Employees.Any(x => x.IdEmployee == employeeId) && !withTasksOnly
                                                            || p.Tasks.Any(t => t.ProjectGroups.Any(group => group.Employees.Any(e => e.IdEmployee == employeeId)))))
                .OrderBy(o => o.Name).ToList();
        }

        public List<Project> GetByCustomerId(int customerId, bool closedProjects)
        {
            // Tasks and their imputations are loaded eagerly. Unlike GetByEmployeeAndCustomer,
            // this query has no ActiveRow filter.
            return
                _unitOfWork.RepositoryFor<Project>().Query(null)
                    .Where(c => c.IdCustomer == customerId && (closedProjects || c.CloseDate == null))
                    .Include(p => p.Tasks).Include(t => t.Tasks.Select(x => x.Imputations))
                    .OrderBy(o => o.Name).ToList();
        }

        public List<Project> GetByCustomerAndName(int customerId, string name)
        {
            // Compares the full name exactly, ignoring case. It returns a list, so several
            // projects with the same name under one customer all show.
            return _unitOfWork.RepositoryFor<Project>().Query(null).Where(c => c.IdCustomer == customerId
                      && c.Name.ToLower() == name.ToLower()).OrderBy(o => o.Name).ToList();
        }

        /// <summary>
        /// A new ErpCodeBll is built over the same unit of work to read the next code.
        /// </summary>
        private string GenerateErpCode()
        {
            // The sequence follows the highest code of this year, so it runs from 1 each year.
            return new ErpCodeBll(UnitOfWork).GetNextCodeForProject();
        }
    }

    internal class ProjectFiltersBll
    {
        public ProjectFiltersBll() { }
    }
}
