/*
 * Queries tasks through their project groups: by an employee's membership, by project plus
 * employee, or by project with related data loaded. Membership queries read the task set directly
 * from the unit of work, while the project query goes through the repository inside
 * Policy.Execute.
 */
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class TaskBll : GenericBaseBll<Entities.Task>
    {
        public TaskBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }

        public IEnumerable<Entities.Task> GetByEmployee(Entities.Employee employee)
        {
            // A task is yielded once per matching group, so it can repeat here because there is no
            // Distinct.
            return UnitOfWork.Set<Entities.Task>()
                        .SelectMany(t => t.ProjectGroups.Where(p => p.Employees.Any(x => x.IdEmployee == employee.IdEmployee)), (t, p) => new { t, p }).Select(m => m.t)
                        .ToList();
        }

        public IEnumerable<Entities.Task> GetByEmployeeAndProject(int projectId, Guid employeeId)
        {
            // Only active tasks of the project are kept. Distinct removes the repeats from
            // multiple matching groups, and the result is ordered by name.
            return UnitOfWork.Set<Entities.Task>()
                .Where(t => t.IdProject == projectId && t.ActivatedRow)
                        .SelectMany(t => t.ProjectGroups.Where(p => p.Employees.Any(x => x.IdEmployee == employeeId)), (t, p) => new { t, p }).Select(m => m.t).Distinct().OrderBy(t => t.Name)
                        .ToList();
        }


        public IEnumerable<Entities.Task> GetByIdProject(int idProject)
        {
            // Eager-loads imputations, project groups and the parent project with each task.
            var properties = "Imputations,ProjectGroups,Project";
            return Policy.Execute(() =>
            {
                return Repository.Get(x => x.IdProject == idProject, includeProperties: properties);
            });
        }
    }
}
