/*
 * Reads the groups of one project through the inherited repository, loading each group's Project
 * and Employees along with it.
 */
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;
using System.Collections.Generic;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class ProjectGroupBll : GenericBaseBll<ProjectGroup>
    {
       public ProjectGroupBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }
       public IEnumerable<ProjectGroup> GetByIdProject(int idProject)
        {
            return Policy.Execute(() => Repository.Get(x => x.IdProject == idProject, null, "Project,Employees"));
        }

    }
}
