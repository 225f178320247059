/*
 * Business-logic access to ExternalLocation entities, with no operations beyond the generic base.
 */
using Elnetro.WorkTracker.Entities;
using Elnetro.WorkTracker.DAL;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class ExternalLocationBll : GenericBaseBll<ExternalLocation>
    {
        public ExternalLocationBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}
