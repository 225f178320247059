/*
 * Manages work calendars and the employee assignments that link them to date ranges. A Calendar
 * stores its year as a string and holds timetables: a base one, plus exceptions with month/day
 * windows. Each timetable lists weekday entries with up to two time slots, and the calendar also
 * lists non-working days as a month and a day. CalendarEmployee rows give a calendar to an
 * employee over an inclusive start/end range, and most lookups first find the assignment that
 * covers a date. Hour and day counts walk one day at a time, passing over weekends and non-working
 * days. PutCalendarEmployee trims, splits or deletes overlapping assignments for the year inside a
 * transaction before it inserts the new one.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Elnetro.WorkTracker.Common.Extensions;
using Elnetro.WorkTracker.Common.Helpers;
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;

namespace Elnetro.WorkTracker.Bll.BO
{
    /// <summary>
    /// Calendar rows are read through the inherited Repository, and other entities through
    /// RepositoryFor on the unit of work.
    /// </summary>
    public class CalendarBll : GenericBaseBll<Calendar>
    {
        /// <summary>
        /// Kept for reaching repositories of related entities and for Save, which writes changes
        /// queued by Insert, Update and Delete.
        /// </summary>
        private readonly IGenericUnitOfWork _unitOfWork;

        public CalendarBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// True when any CalendarEmployee row references the calendar, whatever its dates.
        /// GetByFilters calls this once per returned calendar, so each result costs one extra
        /// query.
        /// </summary>
        public bool CalendarHasEmployees(int idCalendar)
        {
            return _unitOfWork.RepositoryFor<CalendarEmployee>().Query().Any(c => c.IdCalendar == idCalendar);
        }

        /// <summary>
        /// Every Saturday and Sunday returns true without a query. Any other day is true only when
        /// a calendar assigned to the employee over a range covering the date, with Year equal to
        /// the date's year, lists a non-working day with the same month and day. A date with no
        /// covering assignment returns false.
        /// </summary>
        public bool CheckNonWorkingDayForEmployee(Guid idEmployee, DateTime date)
        {
            if(date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday) return true;
            return Repository.Query(f => f.CalendarEmployees.Any(x => x.IdEmployee == idEmployee && x.StartDate <= date && x.EndDate >= date) && f.Year == date.Year.ToString() && f.CalendarNonWorkingDays.Any(x => x.Month == date.Month && x.Day == date.Day)).Any();
        }

        public Calendar GetByIdWithRelated(int id, string includes = null)
        {
            // Includes is a comma-separated list of navigation paths, like the one in
            // GetCalendarByEmployeeAndDate, and the query runs inside Policy.Execute. The result
            // is null when no calendar has the id.
            return this.Policy.Execute(() => this.Repository.Query(c => c.Id == id, includes: includes).FirstOrDefault());
        }

        /// <summary>
        /// Rejects a name already in use. The source is loaded untracked with its timetables,
        /// timetable days and non-working days, so inserting it with Id reset adds a new calendar
        /// together with its children; cloned exceptions hang on the cloned timetables.
        /// </summary>
        public Calendar CloneCalendar(int idCalendar, string calendarName)
        {
            // The name check looks at calendars of every year, so a name used in another year also
            // throws.
            if (Repository.Query().Any(n => n.Name == calendarName))
                throw new ArgumentException("Name \"" + calendarName + "\" is already in use by another calendar");
            // Single throws InvalidOperationException when idCalendar matches no calendar.
            // Employee assignments are not loaded, so the clone starts with none.
            var calendarToClone = Repository.Query().AsNoTracking().Where(x => x.Id == idCalendar)
                .Include(x => x.CalendarTimeTables.Select(t => t.TimeTableDays))
                .Include(c => c.CalendarNonWorkingDays).Single();
            calendarToClone.Id = default(int);
            calendarToClone.Name = calendarName;
            // Single throws if the referenced base timetable is not among this calendar's
            // timetables, or if it appears more than once.
            foreach (var timeTable in calendarToClone.CalendarTimeTables.Where(t => t.ExceptionOverId != null))
                timeTable.Parent = calendarToClone.CalendarTimeTables.Single(t => t.Id == timeTable.ExceptionOverId);
            Repository.Insert(calendarToClone);
            this._unitOfWork.Save();
            return calendarToClone;
        }

        public void DeleteCalendar(int idCalendar)
        {
            // Single throws when the id does not exist. Every assignment is loaded, past or
            // current, and any one of them blocks the delete with an ArgumentException before
            // anything is removed.
            var item = Repository.Query(f => f.Id == idCalendar).Include(x => x.CalendarEmployees).Single();
            if (item.CalendarEmployees.Any())
            {
                throw new ArgumentException("No se puede eliminar el calendario ya que está asignado a uno o más empleados.");
            }
            Repository.Delete(item);
            _unitOfWork.Save();
        }

        /// <summary>
        /// An assignment matches the year when either its start or its end falls in it, so one that
        /// spans two years is returned for both. A null year returns all of the employee's
        /// assignments, ordered by start date, with the calendar's timetables included.
        /// </summary>
        public IEnumerable<CalendarEmployee> GetAllCalendarEmployeesForEmployeeWithTimeTable(Guid idEmployee, int? year = null)
        {
            var calendarEmployeeRepo = this._unitOfWork.RepositoryFor<CalendarEmployee>();
            var data = this.Policy.Execute(() =>
                calendarEmployeeRepo.Query(ce => ce.IdEmployee == idEmployee 
                                        && (year == null|| ce.StartDate.Year == year ||ce.EndDate.Year == year)).Include(ce => ce.Calendar.CalendarTimeTables).OrderBy(ce => ce.StartDate));

            return data;
        }

        public IEnumerable<CalendarEmployee> GetAllCalendarEmployeesForEmployee(Guid idEmployee, int? year = null)
        {
            // With a year given, only assignments whose start and end both fall in that year are
            // kept. Results come newest first by start date, with the calendar and its workday
            // type included. PutCalendarEmployee uses this to find overlaps.
            return _unitOfWork.RepositoryFor<CalendarEmployee>()
                .Query(x => x.IdEmployee == idEmployee && (year == null ||  x.StartDate.Year == year && x.EndDate.Year == year), includes:"Calendar,Calendar.WorkdayType")
                .OrderByDescending(s => s.StartDate);
        }

        /// <summary>
        /// Returns every calendar for a given employee starting on a given date
        /// </summary>
        public List<Calendar> GetAllCalendarsFromDate(DateTime fromDate, Guid idEmployee)
        {
            // Takes assignments that end strictly after fromDate, so one ending on fromDate itself
            // is left out. A calendar assigned over several such ranges appears once per
            // assignment.
            return _unitOfWork.RepositoryFor<CalendarEmployee>()
                .Query(s => s.EndDate > fromDate && s.IdEmployee == idEmployee, includes:"Calendar")
                .Select(c => c.Calendar).ToList();
        }

        public List<Calendar> GetByEmployeesAndYear(List<Employee> employees, int year)
        {
            List<Guid> employeeIds = employees.Select(x => x.IdEmployee).ToList();
            // A calendar qualifies when any of its assignments belongs to one of the given
            // employees, whatever the assignment dates, and its Year string equals the year.
            return Repository.Query(f => f.CalendarEmployees.Select(i=> i.IdEmployee).Intersect(employeeIds).Any() && f.Year == year.ToString(), includes: "WorkdayType").ToList();
        }

        public List<Calendar> GetByFilters(NameValueCollection filters)
        {
            // A filter that is absent comes back as an empty string or an empty list, and the
            // condition below treats that as no restriction.
            GetFiltersValues(filters, out var name, out var year, out var orgUnitId);
            var repo = _unitOfWork.RepositoryFor<Calendar>();
            // Year is compared as text. An empty unit list matches every organisational unit.
            Expression<Func<Calendar, bool>> whereCondition = c => (year == null || year == string.Empty || c.Year.Equals(year)) && (!orgUnitId.Any() || orgUnitId.Contains(c.IdOrganizationalUnit));
            var query = repo.Query().Where(whereCondition);
            // The name filter applies only when it holds non-blank text, through the SearchCompare
            // extension.
            if (name.IsNotNullOrWhiteSpace())
            {
                query = query.SearchCompare(x => x.Name, name);
            }
            var result = query.Include(x => x.WorkdayType).ToList();
            foreach (var calendar in result)
            {
                // HasEmployees is not stored with the calendar; it is filled here after loading.
                calendar.HasEmployees = CalendarHasEmployees(calendar.Id);
            }
            return result;
        }

        /// <summary>
        /// Uses only the first value of each recognised key and ignores other keys. A recognised
        /// key that has no values throws InvalidOperationException.
        /// </summary>
        private static void GetFiltersValues(NameValueCollection filters, out string name, out string year, out List<int> orgUnitId)
        {
            var empty = string.Empty;
            orgUnitId = new List<int>();
            year = empty;
            name = empty;
            foreach (var key in filters.AllKeys)
            {
                switch (key)
                {
                    case "Name":
                        var valuesName = filters.GetValues(key);
                        if (valuesName == null) throw new InvalidOperationException();
                        name = valuesName.First();
                        break;
                    case "Year":
                        var valuesYear = filters.GetValues(key);
                        if (valuesYear == null) throw new InvalidOperationException();
                        year = valuesYear.First();
                        break;
                    case "IdOrganizationalUnit":
                        var valuesOrgUnitId = filters.GetValues(key);
                        if (valuesOrgUnitId == null) throw new InvalidOperationException();
                        // The unit value is split on commas. Parts that fail to parse become 0 and
                        // are dropped along with real zeros, so "3,abc,0,7" yields [3, 7].
                        orgUnitId = valuesOrgUnitId.First().Split(',').Select(i =>
                            {
                                int.TryParse(i, out var id);
                                return id;
                            }).Where(r => r != 0)
                            .ToList();
                        break;
                }
            }
        }

        public Calendar GetById(int id, string properties)
        {
            return Repository.Query(f => f.Id == id, includes: properties).FirstOrDefault();
        }

        public Calendar GetCalendarByEmployeeAndDate(Guid idEmployee, DateTime date)
        {
            var includes = "CalendarNonWorkingDays,CalendarTimeTables.TimeTableDays";
            // Returns the first calendar with an assignment for the employee that covers the date,
            // inclusive at both ends, with its non-working days and timetable days loaded. The
            // result is null when no assignment covers the date.
            return Repository.Query(f => f.CalendarEmployees.Any(x => x.IdEmployee == idEmployee && x.StartDate <= date && x.EndDate >= date), includes: includes).FirstOrDefault();
        }

        public Calendar GetCalendarById(int idCalendar)
        {
            // Single throws if no calendar has the id.
            return _unitOfWork.RepositoryFor<Calendar>()
                .Query(c => c.Id == idCalendar)
                .Include(c => c.WorkdayType)
                .Include(c => c.CalendarTimeTables)
                .Include(c => c.CalendarTimeTables.Select(x => x.TimeTableDays))
                .Include(c => c.CalendarNonWorkingDays)
                .Single();
        }

        public CalendarEmployee GetCalendarEmployeeForDate(Guid idEmployee, DateTime date)
        {
            // Single throws when no assignment covers the date. It also throws when two
            // overlapping assignments both cover it.
            return this._unitOfWork.RepositoryFor<CalendarEmployee>()
                .Query(c => c.IdEmployee == idEmployee && c.StartDate<= date && c.EndDate >= date)
                .Include(x => x.Calendar.CalendarNonWorkingDays)
                .Include(x => x.Calendar.WorkdayType)
                .Include(x => x.Calendar.CalendarTimeTables)
                .Include(x => x.Calendar.CalendarTimeTables.Select(c => c.TimeTableDays))
                .Single();
        }

        public Calendar GetCalendarForDate(Guid idEmployee, DateTime date)
        {
            var repo = this._unitOfWork.RepositoryFor<CalendarEmployee>();
            // The date is normalised with AbsoluteStart before the inclusive range comparison.
            // With no covering assignment the result is null.
            date = date.AbsoluteStart();
            return repo.Query(c => c.IdEmployee == idEmployee && c.StartDate <= date && c.EndDate >= date)
                .Select(x => x.Calendar)
                .Include(x => x.CalendarNonWorkingDays)
                .Include(x => x.WorkdayType)
                .Include(x => x.CalendarTimeTables.Select(c => c.TimeTableDays))
                .FirstOrDefault();
        }

        public List<CalendarNonWorkingDays> GetCalendarNonWorkingDaysByCalendarId(int idCalendar)
        {
            return UnitOfWork.RepositoryFor<CalendarNonWorkingDays>().Query(f => f.CalendarId == idCalendar).ToList();
        }

        public double GetCalendarProductiveHours(int idCalendar)
        {
            // Year must hold a numeric string, because int.Parse throws otherwise. The loop visits
            // every day from January 1 to December 31 of that year.
            IGenericRepository<Calendar> repo = _unitOfWork.RepositoryFor<Calendar>();
            Calendar calendar =
                repo.Query(c => c.Id == idCalendar)
                    .Include(c => c.CalendarNonWorkingDays)
                    .Include(c => c.CalendarTimeTables)
                    .Include(c => c.CalendarTimeTables.Select(x => x.TimeTableDays)).Single();

            double hoursInWorkingDays = 0;
            double minLaborHoursPerDay = 0;
            var currentDate = new DateTime(int.Parse(calendar.Year), 1, 1);
            var endDate = new DateTime(int.Parse(calendar.Year), 12, 31);
            while (currentDate <= endDate)
            {
                // Days listed as non-working add nothing. Weekends are not skipped here: a weekend
                // day counts only if the chosen timetable has an entry for that weekday.
                if (calendar.CalendarNonWorkingDays == null || calendar.CalendarNonWorkingDays.All(x => x.Day != currentDate.Day || x.Month != currentDate.Month))
                {
                    CalendarTimeTable dayTimeTable;
                    // An exception timetable wins when its month/day window, built in the
                    // calendar's year, contains the day; the first such one in collection order is
                    // taken. Otherwise the first base timetable is used.
                    if (calendar.CalendarTimeTables.Where(x => x.ExceptionOverId.HasValue).Any(x => new DateTime(int.Parse(calendar.Year), x.InitMonth, x.InitDay) <= currentDate && new DateTime(int.Parse(calendar.Year), x.EndMonth, x.EndDay) >= currentDate))
                    {
                        dayTimeTable = calendar.CalendarTimeTables.FirstOrDefault(x => x.ExceptionOverId.HasValue && new DateTime(int.Parse(calendar.Year), x.InitMonth, x.InitDay) <= currentDate && new DateTime(int.Parse(calendar.Year), x.EndMonth, x.EndDay) >= currentDate);
                    }
                    else
                    {
                        dayTimeTable = calendar.CalendarTimeTables.FirstOrDefault(x => !x.ExceptionOverId.HasValue);
                    }
                    if (dayTimeTable?.TimeTableDays != null)
                    {
                        CalendarTimeTableDay timeTableDay =
                                dayTimeTable.TimeTableDays.FirstOrDefault(
                                    x => x.DayOfWeek == currentDate.DayOfWeek);
                        if (timeTableDay != null)
                        {
                            double dayMinLaborHoursOnWholeDay = 0;

                            // A slot adds hours only when both its start and its end are set. Its
                            // length goes into this day's total and into the yearly total.
                            if (timeTableDay.InitTime1.HasValue)
                            {
                                if (timeTableDay.EndTime1.HasValue)
                                {
                                    dayMinLaborHoursOnWholeDay = (timeTableDay.EndTime1.Value - timeTableDay.InitTime1.Value).TotalHours;
                                    hoursInWorkingDays += (timeTableDay.EndTime1.Value - timeTableDay.InitTime1.Value).TotalHours;
                                }
                            }
                            if (timeTableDay.InitTime2.HasValue)
                            {
                                if (timeTableDay.EndTime2.HasValue)
                                {
                                    dayMinLaborHoursOnWholeDay += (timeTableDay.EndTime2.Value - timeTableDay.InitTime2.Value).TotalHours;
                                    hoursInWorkingDays += (timeTableDay.EndTime2.Value - timeTableDay.InitTime2.Value).TotalHours;
                                }
                            }
                            // Tracks the smallest non-zero total over scheduled days. A day with no
                            // hours is skipped, because zero also marks "not set yet".
                            if (dayMinLaborHoursOnWholeDay > 0 && (dayMinLaborHoursOnWholeDay < minLaborHoursPerDay || minLaborHoursPerDay == 0))
                            {
                                minLaborHoursPerDay = dayMinLaborHoursOnWholeDay;
                            }
                        }
                    }
                }

                currentDate = currentDate.AddDays(1);
            }
            double hoursIn22Days = 22 * minLaborHoursPerDay; // Los meses son de 22 dias.
            // Worked example: 250 scheduled days of 8 hours give 2000, minus 22 × 8 = 176, so the
            // method returns 1824. If no day has hours, the minimum stays 0 and nothing is
            // subtracted.
            hoursInWorkingDays -= hoursIn22Days;

            return hoursInWorkingDays;
        }

        public List<Calendar> GetCalendarsByYear(int? year)
        {
            // Selects calendars whose Year string equals the text of year, ordered by name, with
            // non-working days loaded.
            return Repository.Query(x => x.Year == year.ToString(), x => x.OrderBy(o => o.Name),
                "CalendarNonWorkingDays").ToList();
        }

        public Calendar GetDefaultCalendar(List<int> idCalendars)
        {
            // Returns the first of the given calendars that has no exception timetables. A
            // calendar with no timetables at all also qualifies, and the result is null when none
            // does.
            return Repository.Query(f => idCalendars.Contains(f.Id)
                && f.CalendarTimeTables.All(x => x.ExceptionOverId == null), includes: "CalendarNonWorkingDays").FirstOrDefault();
        }


        /// <summary>
        /// Returns all the non working days of the employees for a given year based on their calendars
        /// </summary>
        public Dictionary<Guid,IEnumerable<CalendarNonWorkingDays>> GetNonWorkingDaysByEmployee(IEnumerable<Guid> idEmployees, int year)
        {
            // An employee asked for appears if any assignment is in that year. All holidays of
            // those calendars are returned, without trimming to the assignment dates.
            return UnitOfWork.RepositoryFor<Employee>().Query(e => idEmployees.Contains(e.IdEmployee) && e.CalendarsEmployee.Any(ec => ec.Calendar.Year == year.ToString()), includes: "CalendarsEmployee,CalendarsEmployee.Calendar,CalendarsEmployee.Calendar.CalendarNonWorkingDays").ToList().ToDictionary(e => e.IdEmployee, e => e.CalendarsEmployee.Where(ce => ce.Calendar.Year == year.ToString()).SelectMany(ce => ce.Calendar.CalendarNonWorkingDays));
        }

        /// <summary>
        /// Returns all the non working days of an employee for a given year based on his calendars
        /// </summary>
        public ICollection<CalendarNonWorkingDays> GetNonWorkingDaysByEmployee(Guid idEmployee, int year)
        {
            var liNonWorkingDays = new List<CalendarNonWorkingDays>();
            var queryableEmployee = UnitOfWork
                .RepositoryFor<Employee>()
                .Query(x => x.IdEmployee == idEmployee).Include(c => c.CalendarsEmployee).Include(c => c.CalendarsEmployee.Select(e => e.Calendar)).Include(c=>c.CalendarsEmployee.Select(e=> e.Calendar.CalendarNonWorkingDays));
            // Throws when the employee does not exist or has no calendar for the year. Year
            // strings go through int.Parse and must be numeric.
            if (queryableEmployee.Any())
            {
                Employee employee = queryableEmployee.Single();
                int yearCalendarCount = employee.CalendarsEmployee.Count(x => int.Parse(x.Calendar.Year) == year);
                if (yearCalendarCount == 0)
                {
                    throw new Exception("El empleado no tiene ningún calendario asignado para el año seleccionado.");
                }
                foreach (CalendarEmployee ce in employee.CalendarsEmployee)
                {
                    // Calendars of other years are passed over. A holiday appears once for each
                    // assignment of that year whose range covers it.
                    if (int.Parse(ce.Calendar.Year) != year) continue;
                    foreach (CalendarNonWorkingDays nwd in ce.Calendar.CalendarNonWorkingDays)
                    {
                        // Holidays are kept only between the assignment's start and end, compared
                        // by month and then day. Worked example: for an assignment from March 15
                        // to June 10, a March 10 holiday is skipped, June 10 is kept and June 11
                        // is skipped.
                        if (nwd.Month < ce.StartDate.Month || nwd.Month > ce.EndDate.Month) continue;
                        if (nwd.Month == ce.StartDate.Month)
                            if (nwd.Day < ce.StartDate.Day) continue;
                        if (nwd.Month == ce.EndDate.Month)
                            if (nwd.Day > ce.EndDate.Day) continue;
                        liNonWorkingDays.Add(nwd);
                    }
                }

            }
            else
            {
                throw new Exception("El empleado que desea consultar no figura en la base de datos.");
            }

            return liNonWorkingDays;
        }

        /// <summary>
        /// Returns all the non working days of an employee between two given years based on his calendars
        /// </summary>
        public ICollection<CalendarNonWorkingDays> GetNonWorkingDaysByEmployee(Guid idEmployee, int startYear, int endYear)
        {
            var liNonWorkingDays = new List<CalendarNonWorkingDays>();
            var employee = UnitOfWork
                .RepositoryFor<Employee>()
                .Query(f => f.IdEmployee == idEmployee)
                .Include(c => c.CalendarsEmployee)
                .Include(c => c.CalendarsEmployee.Select(e => e.Calendar))
                .Include(c => c.CalendarsEmployee.Select(e => e.Calendar.CalendarNonWorkingDays)).FirstOrDefault();
            // An unknown employee gives an empty list here, whereas the single-year overload
            // throws.
            if (!employee.IsNotNull()) return liNonWorkingDays;
            foreach (var ce in employee.CalendarsEmployee)
            {
                // Only calendars whose Year lies in startYear..endYear, both inclusive, are read.
                if (int.Parse(ce.Calendar.Year) > endYear || int.Parse(ce.Calendar.Year) < startYear) continue;
                foreach (var nwd in ce.Calendar.CalendarNonWorkingDays)
                {
                    // Each holiday becomes a full date in its calendar's year and is kept when
                    // that date lies in the assignment's inclusive range.
                    var nwDate = new DateTime(nwd.Calendar.Year.ToInt(), nwd.Month, nwd.Day);
                    if (nwDate <= ce.EndDate && nwDate >= ce.StartDate)
                        liNonWorkingDays.Add(nwd);
                }
            }
            return liNonWorkingDays;
        }

        public CalendarTimeTable GetPeriodsById(int idPeriod)
        {
            // Loads one timetable with its calendar and its exceptions. The result is null when
            // the id is unknown.
            return this.UnitOfWork.RepositoryFor<CalendarTimeTable>().Query(f => f.Id == idPeriod, includes: "Calendar,Exceptions").FirstOrDefault();
        }

        public ICollection<CalendarTimeTableDay> GetTimeTableDayByEmployee(Guid idEmployee)
        {
            var returnValue = new List<CalendarTimeTableDay>();
            // GetUserCurrentCalendar returns a sentinel Calendar rather than null; the sentinel has
            // no timetables, so an employee with no current calendar gets the empty list.
            if (this.UnitOfWork.Set<Employee>().Find(idEmployee).IsNotNull())
            {
                returnValue = this.GetUserCurrentCalendar(idEmployee).CalendarTimeTables?.SelectMany(c => c.TimeTableDays).ToList() ?? returnValue;
            }

            return returnValue;
        }

        public List<CalendarTimeTableDay> GetTimeTableDayByPeriodId(int idPeriod)
        {
            // Rows come back ordered by DayOfWeek, so Sunday comes first.
            return UnitOfWork.RepositoryFor<CalendarTimeTableDay>()
                .Query(
                    f => f.TimeTableId == idPeriod,
                    o => o.OrderBy(x => x.DayOfWeek)).ToList();
        }

        public List<CalendarTimeTable> GetTimeTablesForCalendar(int idCalendar)
        {
            return _unitOfWork.RepositoryFor<CalendarTimeTable>().Query(f => f.CalendarId == idCalendar, includes: "TimeTableDays").ToList();
        }

        public Calendar GetUserCurrentCalendar(Guid idEmployee)
        {
            // Looks only for assignments whose inclusive range covers today's date.
            var queryCalendars = _unitOfWork.RepositoryFor<CalendarEmployee>().Query(x => x.IdEmployee == idEmployee && x.StartDate <= DateTime.Today && x.EndDate >= DateTime.Today)
                .Include(x => x.Calendar)
                .Include(x => x.Calendar.CalendarTimeTables)
                .Include(x => x.Calendar.CalendarTimeTables.Select(c => c.TimeTableDays))
                .Include(x => x.Calendar.CalendarNonWorkingDays)
                .Select(c => c.Calendar);
            // Returns sentinels instead of null: Id -1 when no assignment covers today, and Id -2
            // when more than one does. Callers must check the Id before they use the calendar.
            if (!queryCalendars.Any()) return new Calendar {Id = -1};
            if (queryCalendars.Count() > 1) return new Calendar {Id = -2};
            return queryCalendars.Single();
        }

        public int GetWorkingDaysBetweenDates(Guid idEmployee, DateTime startDate, DateTime finnishDate)
        {
            int startYear = startDate.Year;
            int endYear = finnishDate.Year;
            // Non-working days are collected for every calendar year the range touches.
            // GetDaysBetween then counts the range against them.
            var nonWorkingDays = GetNonWorkingDaysByEmployee(idEmployee, startYear, endYear).ToList();
            return GetDaysBetween(startDate, finnishDate, nonWorkingDays);
        }

        public double GetWorkingHoursBetweenDates(int idCalendar, DateTime startDate, DateTime endDate)
        {
            Calendar calendar =
                Repository.Get(f => f.Id == idCalendar,
                    includes: "CalendarNonWorkingDays,CalendarTimeTables.TimeTableDays")
                    .FirstOrDefault();

            double productiveHours = 0;
            var currentDate = startDate;
            // Returns 0 when no calendar has the id.
            if (calendar == null) return 0;
            while (currentDate <= endDate)
            {
                // Days outside the calendar's own year add nothing, so a range that crosses New
                // Year counts only the calendar's part.
                if (currentDate.Year.ToString() != calendar.Year)
                {
                    currentDate = currentDate.AddDays(1);
                    continue;
                }

            
                // Weekends and listed non-working days are skipped before any timetable lookup.
                if (currentDate.DayOfWeek == DayOfWeek.Saturday || currentDate.DayOfWeek == DayOfWeek.Sunday ||
                    calendar.CalendarNonWorkingDays.Any(x => x.Month == currentDate.Month && x.Day == currentDate.Day))
                {
                    currentDate = currentDate.AddDays(1);
                    continue;
                }
                // Exception windows are built in the current day's year, and the first exception
                // that covers the day wins; otherwise the first base timetable is used. A day with
                // neither, or with no entry for its weekday, adds nothing.
                var dayTimeTable =
                    calendar.CalendarTimeTables.FirstOrDefault(
                        x =>
                            x.ExceptionOverId.HasValue &&
                            new DateTime(currentDate.Year, x.InitMonth, x.InitDay) <= currentDate &&
                            new DateTime(currentDate.Year,x.EndMonth, x.EndDay) >= currentDate);
                if (dayTimeTable == null)
                {
                    dayTimeTable = calendar.CalendarTimeTables.FirstOrDefault(x => !x.ExceptionOverId.HasValue);
                }
                
                if (dayTimeTable == null)
                {
                    currentDate = currentDate.AddDays(1);
                    continue;
                }
                CalendarTimeTableDay timeTableDay =
                    dayTimeTable.TimeTableDays.FirstOrDefault(
                        x => x.DayOfWeek == currentDate.DayOfWeek);
                if (timeTableDay == null)
                {
                    currentDate = currentDate.AddDays(1);
                    continue;
                }
                // Worked example: slots 09:00–13:00 and 15:00–18:00 add 4 + 3 = 7 hours. A slot
                // with either end missing adds nothing.
                if (timeTableDay.InitTime1.HasValue)
                    if (timeTableDay.EndTime1 != null)
                        productiveHours += (timeTableDay.EndTime1.Value - timeTableDay.InitTime1.Value).TotalHours;
                if (timeTableDay.InitTime2.HasValue)
                    if (timeTableDay.EndTime2 != null)
                        productiveHours += (timeTableDay.EndTime2.Value - timeTableDay.InitTime2.Value).TotalHours;
                currentDate = currentDate.AddDays(1);

            }
            return productiveHours;
        }
       
        public List<string> GetYearsWithCalendar()
        {
            // Loads all calendars and reduces them to distinct Year strings in ascending text
            // order.
            var yearsInCalendar =
                Repository.Query(orderBy: x => x.OrderBy(c => c.Year))
                    .ToList()
                    .Select(x => x.Year)
                    .GroupBy(x => x)
                    .Select(x => x.Key);
            
            // Agrego el año siguiente al actual, en caso de que aún no esté creado
            int nextYear = DateTime.Today.Year + 1;
            // The next year, when absent, is appended after the sorted years.
            List<string> returnResult = yearsInCalendar.ToList();
            if (!returnResult.Contains(nextYear.ToString()))
                returnResult.Add(nextYear.ToString());
            return returnResult;
        }

        public void PutCalendarEmployee(CalendarEmployee requestCalendar)
        {
            // Failed validation throws a plain Exception with the message from
            // IsRequestCalendarDatesValid. Both dates must be set and must fall in the same year.
            if (!IsRequestCalendarDatesValid(requestCalendar, out var errorMessage))
                throw new Exception(errorMessage);
            // Only assignments whose start and end both fall in the request's year are checked for
            // overlap.
            var conflictCalendars = GetAllCalendarEmployeesForEmployee(requestCalendar.IdEmployee, requestCalendar.StartDate.Year);
            var calendarRepo = UnitOfWork.RepositoryFor<CalendarEmployee>();
            // All trims, splits and deletions, plus the final insert, are saved once and committed
            // together. Any exception rolls the transaction back and is rethrown.
            using (var transaction = UnitOfWork.BeginTransaction())
            {
                try
                {
                    foreach (var item in conflictCalendars)
                    {
                        // An assignment that starts earlier and reaches into the request is cut to
                        // end the day before the request starts. If it also ran past the request,
                        // a new row carries the remaining tail. Worked example: existing Jan 1–Dec
                        // 31 and request Mar 1–Mar 31 give Jan 1–Feb 28 (Feb 29 in a leap year)
                        // plus a new row Apr 1–Dec 31.
                        if (item.StartDate < requestCalendar.StartDate)
                        {
                            if (item.EndDate >= requestCalendar.StartDate)
                            {
                                if (item.EndDate > requestCalendar.EndDate)
                                {
                                    CalendarEmployee period = new CalendarEmployee();
                                    period.StartDate = requestCalendar.EndDate.AddDays(1);
                                    period.EndDate = item.EndDate;
                                    period.IdEmployee = item.IdEmployee;
                                    period.IdCalendar = item.IdCalendar;
                                    calendarRepo.Insert(period);
                                    item.EndDate = requestCalendar.StartDate.AddDays(-1);
                                    calendarRepo.Update(item);
                                }
                                else
                                {
                                    item.EndDate = requestCalendar.StartDate.AddDays(-1);
                                    calendarRepo.Update(item);
                                }
                            }
                        } else if (item.StartDate <= requestCalendar.EndDate)
                        {
                            if (item.EndDate <= requestCalendar.EndDate)
                            {
                                calendarRepo.Delete(item);
                            }
                            else
                            {
                                if(requestCalendar.EndDate.AddDays(1).Year != item.StartDate.Year)
                                    calendarRepo.Delete(item);
                                else
                                {
                                    item.StartDate = requestCalendar.EndDate.AddDays(1);
                                    calendarRepo.Update(item);
                                }
                            }
                        }
                    }
                    calendarRepo.Insert(requestCalendar);
                    _unitOfWork.Save();
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Counts weekdays from date1 to date2 inclusive, less those that match a non-working day
        /// by day, month and its calendar's Year text. A match decrements and then breaks, so the
        /// increment that follows nets zero and duplicate holidays subtract only once. Worked
        /// example: Monday to Sunday with Wednesday listed gives 4.
        /// </summary>
        private static int GetDaysBetween(DateTime date1, DateTime date2, List<CalendarNonWorkingDays> nonWorkingDays)
        {
            int days = 0;
            for (; date1 <= date2; date1 = date1.AddDays(1))
            {
                if (date1.DayOfWeek == DayOfWeek.Saturday || date1.DayOfWeek == DayOfWeek.Sunday) continue;
                foreach (var nonWorkingDay in nonWorkingDays)
                {
                    if (nonWorkingDay.Day != date1.Day) continue;
                    if (nonWorkingDay.Month != date1.Month) continue;
                    if (nonWorkingDay.Calendar.Year != date1.Year.ToString()) continue;
                    days--;
                    break;
                }
                days++;
            }
            return days;
        }

        /// <summary>
        /// A later failed check overwrites the message, so the last failure wins. For example, a
        /// start left at DateTime.MinValue with an end in another year reports only the year
        /// mismatch. The message is empty when every check passes.
        /// </summary>
        private static bool IsRequestCalendarDatesValid(CalendarEmployee requestCalendar, out string errorMessage)
        {
            var returnValue = true;
            errorMessage = "";
            if (requestCalendar.StartDate == DateTime.MinValue)
            {
                returnValue = false;
                errorMessage = "La fecha de inicio no es una fecha válida";
            }
            if (requestCalendar.EndDate == DateTime.MinValue)
            {
                returnValue = false;
                errorMessage = "La fecha de final no es una fecha válida";
            }
            if (requestCalendar.StartDate.Year != requestCalendar.EndDate.Year)
            {
                returnValue = false;
                errorMessage = "Las fecha de inicio y final no pertenecen al mismo año.";
            }
            return returnValue;
        }
    }
}
