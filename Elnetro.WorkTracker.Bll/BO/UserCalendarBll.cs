/*
 * Handles UserCalendar entities only through the generic base class and adds no members beyond the
 * constructor.
 */
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class UserCalendarBll : GenericBaseBll<UserCalendar>   
    {
        public UserCalendarBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}
