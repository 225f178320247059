/*
 * Reads workday types and the employee calendar assignments that link employees to them, through
 * repositories taken from the shared unit of work. Hour comparisons are delegated to a CalendarBll
 * built on the same unit of work. Lookups return null when nothing matches, except the calendar
 * lookup in the compatibility check, which throws.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class WorkdayTypeBll : GenericBaseBll<WorkdayType>
    {
        private readonly CalendarBll _calendarBLL;

        public WorkdayTypeBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork)
        {
            // The CalendarBll is built on this class's unit of work, so both read through the same
            // repositories.
            _calendarBLL = new CalendarBll(unitOfWork);
        }

        public List<CalendarEmployee> GetAllCalendarEmployeesFromDate(DateTime fromDate, Guid idEmployee)
        {
            // Keeps assignments whose EndDate is on or after fromDate, so ones that began earlier
            // but are still running are included; Calendar is loaded eagerly.
            return UnitOfWork.RepositoryFor<CalendarEmployee>()
                .Query(null, null, "")
                .Where(s => s.EndDate >= fromDate && s.IdEmployee == idEmployee)
                .Include(c => c.Calendar)
                .ToList();
        }

        /// <summary>
        /// Gets the workday type of an employee
        /// </summary>
        /// <param name="idEmployee"></param>
        /// <returns></returns>
        public WorkdayType GetByEmployeeId(Guid idEmployee)
        {
            // Matches the assignment covering today; SingleOrDefault returns null when there is
            // none and throws if two assignments overlap today.
            return UnitOfWork.RepositoryFor<CalendarEmployee>()
                .Query(null, null, "")
                .Where(x => (x.IdEmployee == idEmployee) && (x.StartDate <= DateTime.Today) && (x.EndDate >= DateTime.Today))
                .Include(c => c.Calendar).Include(c => c.Calendar.WorkdayType)
                .Select(w => w.Calendar.WorkdayType)
                .SingleOrDefault();
        }

        /// <summary>
        /// Gets a workday type by id
        /// </summary>
        public WorkdayType GetById(int id, string properties)
        {
            // properties is passed as the include path list; returns null when the id is unknown.
            return Repository.Get(f => f.Id == id, null, properties).FirstOrDefault();
        }

        /// <summary>
        /// Gets if the productive hours of a workday type and a calendar are compatible
        /// </summary>
        /// <param name="idWorkdayType"></param>
        /// <param name="idCalendar"></param>
        /// <param name="errorOffset"></param>
        /// <param name="difference"></param>
        /// <returns></returns>
        public bool IsCompatibleWithWorkdayType(int idWorkdayType, int idCalendar, double errorOffset,
            out double difference)
        {
            var workdayTypeRepository = UnitOfWork.RepositoryFor<WorkdayType>();
            var calendarRepository = UnitOfWork.RepositoryFor<Calendar>();
            var workdayType = workdayTypeRepository.GetById(idWorkdayType);

            // Single throws if no calendar has this id.
            var calendar = calendarRepository.Query(x => x.Id == idCalendar, null, "WorkdayType").Single();
            // Example: calendar totals 1780 hours and the type expects 1800, so difference is 20;
            // with errorOffset 30 the result is true.
            difference = Math.Abs(_calendarBLL.GetCalendarProductiveHours(calendar.Id) -
                                  workdayType.YearlyProductiveHours);

            return difference <= errorOffset;
        }

        /// <summary>
        /// Gets whether two workday types has repeated name or equal yearly jornada
        /// </summary>
        public bool IsRepeated(WorkdayType workdayType)
        {
            bool response = false;

            // The Id filter keeps an edited type from matching itself; names compare
            // case-insensitively, and equal yearly hours alone also count as repeated.
            if (UnitOfWork.RepositoryFor<WorkdayType>()
                    .Query(x => x.Id != workdayType.Id && (x.Name.ToLower() == workdayType.Name.ToLower() ||
                                                           x.YearlyProductiveHours ==
                                                           workdayType.YearlyProductiveHours), null, "")
                    .FirstOrDefault() != null)
            {
                response = true;
            }

            return response;
        }
    }
}
