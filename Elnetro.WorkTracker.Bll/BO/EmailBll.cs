/*
 * Business object for email entities, adding only a constructor over GenericBaseBll.
 */
using Elnetro.WorkTracker.Entities;
using Elnetro.WorkTracker.DAL;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class EmailBll : GenericBaseBll<Email>
    {
        public EmailBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}
