/*
 * Business-logic access to Contact entities, using only the shared generic base operations.
 */
using Elnetro.WorkTracker.Entities;
using Elnetro.WorkTracker.DAL;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class ContactBll : GenericBaseBll<Contact>
    {
        public ContactBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}
