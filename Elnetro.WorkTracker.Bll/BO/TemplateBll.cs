/*
 * Handles Template entities only through the generic base class and adds no members beyond the
 * constructor.
 */
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class TemplateBll : GenericBaseBll<Template>
    {
        public TemplateBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}
