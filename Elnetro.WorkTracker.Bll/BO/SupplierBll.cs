using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;

namespace Elnetro.WorkTracker.Bll.BO
{
    /// <summary>
    /// Business logic for suppliers; it adds nothing to the generic base.
    /// </summary>
    public class SupplierBll : GenericBaseBll<Supplier>
    {
        /// <summary>
        /// Get and initialize the Supplier BLL
        /// </summary>
        /// <param name="unitOfWork"></param>
        public SupplierBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}
