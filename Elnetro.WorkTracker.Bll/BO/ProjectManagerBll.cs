/*
 * Reads ProjectManager links, either by employee or by project with each link's Employee loaded,
 * and runs both of these reads through the inherited Policy. It also lists the distinct employees
 * that have any such link, sorted by name and then surname.
 */
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class ProjectManagerBll : GenericBaseBll<ProjectManager>
    {
        public ProjectManagerBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }

        #region Public methods
        public IEnumerable<ProjectManager> GetByEmployee(Employee employee)
            => Policy.Execute(() => Repository.Get(h => h.IdEmployee == employee.IdEmployee));

        public IEnumerable<ProjectManager> GetByIdProject(int idProject)
            => Policy.Execute(() => Repository.Get(h => h.IdProject == idProject, null, "Employee"));

        /// <summary>
        /// Unlike the other two methods, this one does not go through Policy. It returns the query
        /// unexecuted, so the query runs each time the result is enumerated.
        /// </summary>
        public IEnumerable<Employee> GetEmployeesWithProject()
            => UnitOfWork.RepositoryFor<ProjectManager>().Query()
            .Include(e => e.Employee)
            .Select(e => e.Employee)
            .Distinct()
            .OrderBy(x => x.Name)
            .ThenBy(x => x.Surname);
        #endregion

    }
}
