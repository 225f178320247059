/*
 * Business-logic access to Filter entities, relying entirely on the generic base operations.
 */
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class FilterBll : GenericBaseBll<Filter>
    {
        public FilterBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}
