using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;

namespace Elnetro.WorkTracker.Bll.BO
{
    /// <summary>
    /// Business logic for project responsibles; it adds nothing to the generic base.
    /// </summary>
    public class ResponsibleBll : GenericBaseBll<ProjectManager>
    {
        /// <summary>
        /// Get and initialize the Responsible BLL
        /// </summary>
        /// <param name="unitOfWork"></param>
        public ResponsibleBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}
