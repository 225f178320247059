using System;
using System.Collections.Specialized;
using System.Linq;
using Elnetro.WorkTracker.Bll.BO;
using Elnetro.WorkTracker.Entities;
using Xunit;

namespace Elnetro.WorkTracker.Tests.Bll
{
    public class CalendarTests
    {
        private static DateTime Day(int month, int day) => new DateTime(2025, month, day);

        private readonly World _world = new World();
        private readonly CalendarBll _calendars;
        private readonly Calendar _year2025;

        public CalendarTests()
        {
            _calendars = new CalendarBll(_world.UnitOfWork);
            _year2025 = _world.NewCalendar("Sales 2025", 2025);
        }

        /// <summary>
        /// Each period shows as the first word of its calendar name and MMdd dates, e.g.
        /// "Sales:0101-0228".
        /// </summary>
        private string Periods(Employee employee) => string.Join(" ", _calendars.GetAllCalendarEmployeesForEmployee(employee.IdEmployee, 2025)
            .OrderBy(p => p.StartDate).Select(p => $"{p.Calendar.Name.Split(' ')[0]}:{p.StartDate:MMdd}-{p.EndDate:MMdd}"));

        [Fact]
        public void CloneCalendar_copies_timetables_exceptions_and_non_working_days_under_a_new_name_it_refuses_if_used()
        {
            var summer = World.WeekTimeTable("Summer", 1, 8, 31, 8, 8, 15);
            summer.CalendarId = _year2025.Id;
            summer.ExceptionOverId = _year2025.CalendarTimeTables.Single().Id;
            _world.Add(summer);

            // The clone carries the exception as a child of the year timetable, as in the
            // original.
            var clone = _calendars.CloneCalendar(_year2025.Id, "Works 2025");

            var stored = _calendars.GetCalendarById(clone.Id);
            Assert.Equal("Works 2025", stored.Name);
            var year = stored.CalendarTimeTables.Single(t => t.ExceptionOverId == null);
            Assert.Equal(5, year.TimeTableDays.Count);
            Assert.Equal("Summer", year.Exceptions.Single().Label);
            Assert.Equal(2, stored.CalendarNonWorkingDays.Count);
            var original = _calendars.GetCalendarById(_year2025.Id);
            Assert.Equal("Sales 2025", original.Name);
            Assert.Same(summer, original.CalendarTimeTables.Single(t => t.ExceptionOverId == null).Exceptions.Single());
            Assert.Equal(2, original.CalendarNonWorkingDays.Count);
            // A second clone under a name already in use throws.
            Assert.Throws<ArgumentException>(() => _calendars.CloneCalendar(_year2025.Id, "Works 2025"));
        }

        [Fact]
        public void DeleteCalendar_refuses_an_assigned_calendar_and_removes_its_timetables_with_it()
        {
            _world.Assign(_world.Ana, _world.Calendar, new DateTime(World.Year, 1, 1), new DateTime(World.Year, 12, 31));
            // _world.Calendar has an employee, so deleting it throws.
            Assert.Throws<ArgumentException>(() => _calendars.DeleteCalendar(_world.Calendar.Id));
            Assert.True(_calendars.CalendarHasEmployees(_world.Calendar.Id));

            _calendars.DeleteCalendar(_year2025.Id);

            // The timetables and days left are those of _world.Calendar.
            Assert.Null(_calendars.GetById(_year2025.Id, "CalendarTimeTables"));
            Assert.Single(_world.UnitOfWork.RepositoryFor<CalendarTimeTable>().Query());
            Assert.Equal(5, _world.UnitOfWork.RepositoryFor<CalendarTimeTableDay>().Query().Count());
            Assert.Equal(2, _calendars.GetCalendarNonWorkingDaysByCalendarId(_world.Calendar.Id).Count + _calendars.GetCalendarNonWorkingDaysByCalendarId(_year2025.Id).Count);
        }

        [Fact]
        public void Non_working_days_working_days_and_hours_between_dates()
        {
            _world.Assign(_world.Ana, _year2025, Day(1, 1), Day(12, 31));

            // Non-working: 8 March 2025 is a Saturday, and 6 January is a non-working day of the
            // calendar; Luis has no calendar, so nothing is non-working for him.
            Assert.True(_calendars.CheckNonWorkingDayForEmployee(_world.Ana.IdEmployee, Day(3, 8)));
            Assert.True(_calendars.CheckNonWorkingDayForEmployee(_world.Ana.IdEmployee, Day(1, 6)));
            Assert.False(_calendars.CheckNonWorkingDayForEmployee(_world.Ana.IdEmployee, Day(3, 4)));
            Assert.False(_calendars.CheckNonWorkingDayForEmployee(_world.Luis.IdEmployee, Day(1, 6)));
            // January 2025 has 23 weekdays; Ana loses 1 and 6 January, giving 21, while Luis has
            // no calendar and every weekday counts.
            Assert.Equal(21, _calendars.GetWorkingDaysBetweenDates(_world.Ana.IdEmployee, Day(1, 1), Day(1, 31)));
            Assert.Equal(23, _calendars.GetWorkingDaysBetweenDates(_world.Luis.IdEmployee, Day(1, 1), Day(1, 31)));
            // 21 working days × 8 hours = 168.
            Assert.Equal(168, _calendars.GetWorkingHoursBetweenDates(_year2025.Id, Day(1, 1), Day(1, 31)));
            // Only 2 January counts: the 2024 days fall outside this calendar and 1 January is
            // non-working.
            Assert.Equal(8, _calendars.GetWorkingHoursBetweenDates(_year2025.Id, new DateTime(2024, 12, 30), Day(1, 2)));
            Assert.Equal(0, _calendars.GetWorkingHoursBetweenDates(999, Day(1, 1), Day(1, 31)));
        }

        [Fact]
        public void Yearly_productive_hours_and_compatibility_with_the_workday_type()
        {
            var workdayTypes = new WorkdayTypeBll(_world.UnitOfWork);

            // 2025 has 261 weekdays; minus its 2 non-working days gives 259.
            Assert.Equal(259 * 8 - 22 * 8, _calendars.GetCalendarProductiveHours(_year2025.Id));
            Assert.True(workdayTypes.IsCompatibleWithWorkdayType(_world.FullTime.Id, _year2025.Id, 136, out var difference));
            Assert.Equal(136, difference);
            Assert.False(workdayTypes.IsCompatibleWithWorkdayType(_world.FullTime.Id, _year2025.Id, 135.9, out _));
            Assert.Throws<InvalidOperationException>(() => _calendars.GetCalendarProductiveHours(999));

            var shortFridays = _world.NewCalendar("Short Fridays", 2025);
            var days = shortFridays.CalendarTimeTables.Single().TimeTableDays;
            days.Single(d => d.DayOfWeek == DayOfWeek.Friday).EndTime2 = TimeSpan.FromHours(16);
            days.Add(new CalendarTimeTableDay { DayOfWeek = DayOfWeek.Saturday });
            _world.UnitOfWork.Save();
            // Fridays ending at 16 take 2 hours off each of 52 Fridays; the Saturday added without
            // times adds no hours.
            Assert.Equal(259 * 8 - 52 * 2 - 22 * 6, _calendars.GetCalendarProductiveHours(shortFridays.Id));
        }

        [Fact]
        public void PutCalendarEmployee_splits_trims_or_removes_the_periods_it_overlaps()
        {
            var works = _world.NewCalendar("Works 2025", 2025);
            _world.Assign(_world.Ana, _year2025, Day(1, 1), Day(12, 31));
            void Put(Calendar calendar, DateTime start, DateTime end) =>
                _calendars.PutCalendarEmployee(new CalendarEmployee { IdEmployee = _world.Ana.IdEmployee, IdCalendar = calendar.Id, StartDate = start, EndDate = end });

            Put(works, Day(3, 1), Day(3, 31));
            // Putting March inside the year's period splits the rest into two periods.
            Assert.Equal("Sales:0101-0228 Works:0301-0331 Sales:0401-1231", Periods(_world.Ana));

            Put(_year2025, Day(3, 1), Day(3, 31));
            // Putting the same calendar back does not merge the neighbouring periods.
            Assert.Equal("Sales:0101-0228 Sales:0301-0331 Sales:0401-1231", Periods(_world.Ana));

            Put(works, Day(2, 15), Day(3, 10));
            // The overlap trims Sales on both sides of the new period rather than removing it.
            Assert.Equal("Sales:0101-0214 Works:0215-0310 Sales:0311-0331 Sales:0401-1231", Periods(_world.Ana));

            Put(works, Day(12, 1), Day(12, 31));
            Assert.Equal("Sales:0101-0214 Works:0215-0310 Sales:0311-0331 Sales:0401-1130 Works:1201-1231", Periods(_world.Ana));
        }

        [Fact]
        public void PutCalendarEmployee_checks_the_dates_and_rolls_back_a_failed_save()
        {
            _world.Assign(_world.Ana, _year2025, Day(1, 1), Day(12, 31));
            void Put(int idCalendar, DateTime start, DateTime end) =>
                _calendars.PutCalendarEmployee(new CalendarEmployee { IdEmployee = _world.Ana.IdEmployee, IdCalendar = idCalendar, StartDate = start, EndDate = end });

            // Start and end must fall in the same year; the exact messages are part of the check.
            Assert.Equal("Las fecha de inicio y final no pertenecen al mismo año.", Assert.Throws<Exception>(() => Put(_year2025.Id, Day(12, 1), new DateTime(2026, 1, 31))).Message);
            Assert.Equal("La fecha de final no es una fecha válida", Assert.Throws<Exception>(() => Put(_year2025.Id, DateTime.MinValue.AddDays(1), DateTime.MinValue)).Message);
            // An unknown calendar fails only at save; the periods below show nothing was left
            // changed.
            Assert.Throws<System.Data.Entity.Infrastructure.DbUpdateException>(() => Put(999, Day(3, 1), Day(3, 31)));

            Assert.Equal("Sales:0101-1231", Periods(_world.Ana));
        }

        [Fact]
        public void The_current_calendar_is_found_on_its_last_day_and_is_minus_one_without_one_and_minus_two_with_two()
        {
            var today = DateTime.Today;
            Assert.Equal(-1, _calendars.GetUserCurrentCalendar(_world.Ana.IdEmployee).Id);
            Assert.Empty(_calendars.GetTimeTableDayByEmployee(_world.Ana.IdEmployee));

            // The period ends today, so it counts as current on its last day.
            _world.Assign(_world.Ana, _world.Calendar, today.AddDays(-1), today);
            Assert.Same(_world.Calendar, _calendars.GetUserCurrentCalendar(_world.Ana.IdEmployee));
            Assert.Equal(5, _calendars.GetTimeTableDayByEmployee(_world.Ana.IdEmployee).Count);
            Assert.Empty(_calendars.GetTimeTableDayByEmployee(Guid.NewGuid()));
            Assert.Same(_world.FullTime, new WorkdayTypeBll(_world.UnitOfWork).GetByEmployeeId(_world.Ana.IdEmployee));
            // The time of day is ignored when matching the date.
            Assert.Same(_world.Calendar, _calendars.GetCalendarForDate(_world.Ana.IdEmployee, today.AddHours(12)));
            Assert.Same(_world.Calendar, _calendars.GetCalendarEmployeeForDate(_world.Ana.IdEmployee, today).Calendar);
            Assert.Same(_world.Calendar, _calendars.GetCalendarByEmployeeAndDate(_world.Ana.IdEmployee, today));

            _world.Assign(_world.Ana, _year2025, today, today.AddDays(1));
            // Two periods covering today give -2, and the single-period lookup throws.
            Assert.Equal(-2, _calendars.GetUserCurrentCalendar(_world.Ana.IdEmployee).Id);
            Assert.Throws<InvalidOperationException>(() => _calendars.GetCalendarEmployeeForDate(_world.Ana.IdEmployee, today));
        }

        [Fact]
        public void Non_working_days_of_employees_stay_inside_their_assignments()
        {
            _world.Assign(_world.Ana, _year2025, Day(1, 2), Day(12, 31));
            _world.Assign(_world.Luis, _year2025, Day(1, 1), Day(12, 31));

            // Ana starts on 2 January, so 1 January is not hers.
            Assert.Equal(new byte[] { 6 }, _calendars.GetNonWorkingDaysByEmployee(_world.Ana.IdEmployee, 2025).Select(d => d.Day));
            Assert.Equal(new byte[] { 6 }, _calendars.GetNonWorkingDaysByEmployee(_world.Ana.IdEmployee, 2024, 2025).Select(d => d.Day));
            Assert.Empty(_calendars.GetNonWorkingDaysByEmployee(Guid.NewGuid(), 2024, 2025));
            // A year with no assignment, or an unknown employee, throws for one year, while the
            // range form gives an empty list for an unknown employee.
            Assert.Throws<Exception>(() => _calendars.GetNonWorkingDaysByEmployee(_world.Ana.IdEmployee, 2024));
            Assert.Throws<Exception>(() => _calendars.GetNonWorkingDaysByEmployee(Guid.NewGuid(), 2025));
            var asked = _calendars.GetNonWorkingDaysByEmployee(new[] { _world.Ana.IdEmployee }, 2025).Single();
            Assert.Equal(_world.Ana.IdEmployee, asked.Key);
            Assert.Equal(2, asked.Value.Count());
        }

        [Fact]
        public void Calendars_by_filters_years_and_dates()
        {
            var works = _world.NewCalendar("Works 2025", 2025);
            works.IdOrganizationalUnit = _world.Works.Id;
            _world.UnitOfWork.Save();
            _world.Assign(_world.Ana, _year2025, Day(1, 1), Day(6, 30));
            _world.Assign(_world.Ana, works, Day(7, 1), Day(12, 31));

            // The name filter ignores case.
            var byName = _calendars.GetByFilters(new NameValueCollection { { "Name", "SALES" }, { "Year", "2025" } }).Single();
            Assert.Same(_year2025, byName);
            Assert.True(byName.HasEmployees);
            // The non-numeric "x" in the id list is skipped.
            Assert.Equal(new[] { works }, _calendars.GetByFilters(new NameValueCollection { { "IdOrganizationalUnit", $"{_world.Works.Id},x" } }));
            // An unknown filter key is ignored, so all three calendars are listed.
            Assert.Equal(3, _calendars.GetByFilters(new NameValueCollection { { "Unknown", "1" } }).Count);
            Assert.Equal(new[] { "2025", World.Year.ToString(), (World.Year + 1).ToString() }, _calendars.GetYearsWithCalendar());
            Assert.Equal(new[] { "Sales 2025", "Works 2025" }, _calendars.GetCalendarsByYear(2025).Select(c => c.Name));
            // Only the period starting on 1 July is on or after the date; Sales ends on 30 June.
            Assert.Equal(new[] { works }, _calendars.GetAllCalendarsFromDate(Day(7, 1), _world.Ana.IdEmployee));
            Assert.Single(new WorkdayTypeBll(_world.UnitOfWork).GetAllCalendarEmployeesFromDate(Day(6, 30), _world.Ana.IdEmployee), p => p.StartDate > Day(6, 30));
            Assert.Equal(works.Id, _calendars.GetAllCalendarEmployeesForEmployeeWithTimeTable(_world.Ana.IdEmployee, 2025).Last().IdCalendar);
            Assert.Equal(new[] { _year2025, works }, _calendars.GetByEmployeesAndYear(new[] { _world.Ana }.ToList(), 2025));
            Assert.Same(_year2025, _calendars.GetDefaultCalendar(new[] { _year2025.Id, works.Id }.ToList()));
        }

        [Fact]
        public void Workday_types_repeat_by_name_or_by_yearly_hours()
        {
            var workdayTypes = new WorkdayTypeBll(_world.UnitOfWork);

            // A type repeats another by name ignoring case or by equal yearly hours, but never
            // repeats itself.
            Assert.True(workdayTypes.IsRepeated(new WorkdayType { Name = "FULL TIME", YearlyProductiveHours = 1 }));
            Assert.True(workdayTypes.IsRepeated(new WorkdayType { Name = "Other", YearlyProductiveHours = 1760 }));
            Assert.False(workdayTypes.IsRepeated(new WorkdayType { Name = "Part time", YearlyProductiveHours = 880 }));
            Assert.False(workdayTypes.IsRepeated(_world.FullTime));
            Assert.Equal(2, workdayTypes.GetById(_world.FullTime.Id, "Calendars").Calendars.Count);
        }
    }
}
