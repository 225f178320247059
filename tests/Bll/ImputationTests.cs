/*
 * Checks ImputationBll over four time entries made in the constructor. Three fall on the first day
 * of the current month: Ana on Design for 4 hours, Luis on Build for 3 and Ana on Build for 2.5.
 * The fourth is Ana on Design for 5 hours in June of the previous year. Filters arrive as a
 * NameValueCollection shaped like a query string. The tests cover range options, narrowing by
 * unit, customer, project, task and employee, admin visibility, sorting, paging, lookups by date,
 * hour totals and productive hours from a calendar.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Elnetro.WorkTracker.Bll.BO;
using Elnetro.WorkTracker.Entities;
using Xunit;

namespace Elnetro.WorkTracker.Tests.Bll
{
    public class ImputationTests
    {
        /// <summary>
        /// The first day of this month in World.Year, so both the month and the year range hold the
        /// three current entries.
        /// </summary>
        private static readonly DateTime MonthStart = new DateTime(World.Year, DateTime.Today.Month, 1);
        /// <summary>
        /// 2 June of the year before, outside any range built on this year.
        /// </summary>
        private static readonly DateTime LastYear = new DateTime(World.Year - 1, 6, 2);

        private readonly World _world = new World();
        private readonly ImputationBll _imputations;
        private readonly Imputation _anaDesign;
        private readonly Imputation _anaOld;

        public ImputationTests()
        {
            _imputations = new ImputationBll(_world.UnitOfWork);
            _anaDesign = _world.Imputation(_world.Ana, _world.Design, MonthStart, 4);
            _world.Imputation(_world.Luis, _world.Build, MonthStart, 3);
            _world.Imputation(_world.Ana, _world.Build, MonthStart, 2.5);
            _anaOld = _world.Imputation(_world.Ana, _world.Design, LastYear, 5);
        }

        /// <summary>
        /// Builds the filters from key=value pairs split on '&amp;', so an empty query adds
        /// nothing. The caller is an admin by default, and the user defaults to Boss.
        /// </summary>
        private List<Imputation> Filter(string query, bool admin = true, Employee user = null, string sort = null, int page = 1, int pageSize = 0)
        {
            var filters = new NameValueCollection();
            foreach (var pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Every pair must contain '='. Values are added as written, without decoding.
                filters.Add(pair.Split('=')[0], pair.Split('=')[1]);
            }

            return _imputations.GetByFilters(filters, admin, (user ?? _world.Boss).IdEmployee, sort, page, pageSize, out _).ToList();
        }

        [Fact]
        public void GetByFilters_takes_the_range_option_and_counts_every_match_before_paging()
        {
            // Month range, page 2 of size 2: the total counts all three matches, and the page
            // holds the one that is left.
            var page = _imputations.GetByFilters(new NameValueCollection { { "optRange", "month" } }, true, _world.Boss.IdEmployee, null, 2, 2, out var total).ToList();

            Assert.Equal(3, total);
            Assert.Single(page);
            Assert.Equal(3, Filter("optRange=year").Count);
            // Dates are written day first, and June of last year matches only the old entry.
            Assert.Equal(new[] { _anaOld }, Filter($"optRange=dates&StartDate=01/06/{World.Year - 1}&FinnishDate=30/06/{World.Year - 1}"));
            // A start date without an end date leaves the range open, so all four entries match.
            // An empty query likewise excludes nothing.
            Assert.Equal(4, Filter($"optRange=dates&StartDate=01/06/{World.Year - 1}").Count);
            Assert.Equal(4, Filter("").Count);
        }

        [Fact]
        public void GetByFilters_narrows_by_unit_customer_project_task_and_employee_and_shows_others_only_to_admins()
        {
            // The unit list is comma separated. The entries x and 0 add no match, so only Luis's 3
            // hours in Works remain.
            Assert.Equal(new[] { 3.0 }, Filter($"IdOrganizationalUnit=x,{_world.Works.Id},0").Select(i => i.Hours));
            Assert.Equal(4, Filter($"IdCustomer={_world.Customer.Id}&IdProject={_world.Project.Id}").Count);
            // A customer Id that owns none of the entries filters everything out.
            Assert.Empty(Filter($"IdCustomer={_world.Customer.Id + 1}"));
            Assert.Equal(new[] { 3.0, 2.5 }, Filter($"IdTask={_world.Build.IdTask}").Select(i => i.Hours).OrderByDescending(h => h));
            Assert.Equal(3, Filter($"IdEmployee={_world.Ana.IdEmployee}").Count);
            // A non-admin sees only their own entries: Ana has three and Boss none.
            Assert.Equal(3, Filter("", false, _world.Ana).Count);
            Assert.Empty(Filter("", false, _world.Boss));
        }

        [Fact]
        public void GetByFilters_sorts_by_the_named_column_in_either_direction()
        {
            Assert.Equal("Luis", Filter("optRange=month", sort: "EmployeeName-desc").First().Employee.Name);
            Assert.Equal("Ána", Filter("optRange=month", sort: "EmployeeName-asc").First().Employee.Name);
            Assert.Equal("Design", Filter("optRange=month", sort: "TaskName-desc").First().Task.Name);
            Assert.Equal(new[] { 2.5, 3.0, 4.0, 5.0 }, Filter("", sort: "Hours-asc").Select(i => i.Hours));
            // An unrecognised direction does not throw, and the old entry still ends up last.
            Assert.Equal(LastYear, Filter("", sort: "Hours-sideways").Last().StartDate);
            // Sorting by customer reaches through task and project, and that chain comes back
            // loaded.
            Assert.Equal("Acme", Filter("", sort: "CustomerName-asc").First().Task.Project.Customer.Name);
        }

        [Fact]
        public void Entries_by_task_employee_and_dates()
        {
            var nextDay = MonthStart.AddDays(1);
            // The span runs four days from last year's date, so a query for the second and third
            // of those days finds it.
            var span = new Imputation { IdEmployee = _world.Luis.IdEmployee, IdTask = _world.Design.IdTask, StartDate = LastYear, FinnishDate = LastYear.AddDays(3), Hours = 1 };
            _world.Add(span);

            // GetByTask returns both of Ana's Design entries, this month's and last year's.
            Assert.Equal(2, _imputations.GetByTask(_world.Design).Count(i => i.IdEmployee == _world.Ana.IdEmployee));
            // Luis has this month's Build entry plus the span.
            Assert.Equal(2, _imputations.GetByEmployee(_world.Luis).Count());
            Assert.Equal("Acme", _imputations.GetByIdEmployeeAndDates(_world.Ana.IdEmployee, MonthStart, nextDay).First().Task.Project.Customer.Name);
            Assert.Equal(2, _imputations.GetByIdEmployeeAndDates(_world.Ana.IdEmployee, MonthStart, nextDay).Count());
            Assert.Equal(new[] { span }, _imputations.GetByEmployeeAndDates(_world.Luis, LastYear.AddDays(1), LastYear.AddDays(2)));
            // Without a customer Id, all of Ana's entries in the range come back. A different
            // customer Id gives none.
            Assert.Equal(2, _imputations.GetByIdEmployeeDatesAndIdCustomer(_world.Ana.IdEmployee, MonthStart, nextDay).Count);
            Assert.Empty(_imputations.GetByIdEmployeeDatesAndIdCustomer(_world.Ana.IdEmployee, MonthStart, nextDay, _world.Customer.Id + 1));
            Assert.Empty(_imputations.GetByIdEmployeeDatesAndIdCustomer(_world.Luis.IdEmployee, LastYear, LastYear.AddDays(2)));
            // Ana's latest entry is this month's Design entry. Boss has no entries and gets null.
            Assert.Same(_anaDesign, _imputations.GetLastImputationByIdEmployee(_world.Ana.IdEmployee));
            Assert.Null(_imputations.GetLastImputationByIdEmployee(_world.Boss.IdEmployee));
            Assert.Equal("Acme", _imputations.GetByIdWithIncludes(_anaOld.IdImputation).Task.Project.Customer.Name);
            // An unknown Id throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => _imputations.GetByIdWithIncludes(999));
        }

        [Fact]
        public void Hours_and_overlaps_in_a_range()
        {
            // Hours add up over the range, so Ana's 4 and 2.5 give 6.5.
            Assert.Equal(6.5, _imputations.GetImputationHours(_world.Ana.IdEmployee, MonthStart, MonthStart.AddDays(1)));
            Assert.Equal(0, _imputations.GetImputationHours(_world.Boss.IdEmployee, MonthStart, MonthStart));
            // Existence is checked by overlap with the range, and a range that starts after the
            // old entry's day finds nothing.
            Assert.True(_imputations.ExistsImputation(_world.Ana.IdEmployee, LastYear, LastYear));
            Assert.False(_imputations.ExistsImputation(_world.Ana.IdEmployee, LastYear.AddDays(1), LastYear.AddDays(9)));
        }

        [Fact]
        public void A_days_productive_hours_come_from_the_timetable_that_covers_it()
        {
            var calendar = _world.NewCalendar("Summer", 2025);
            var summer = World.WeekTimeTable("Summer", 1, 7, 31, 8, 8, 15);
            // The summer timetable is made an exception over the calendar's single base timetable.
            summer.ExceptionOverId = calendar.CalendarTimeTables.Single().Id;
            calendar.CalendarTimeTables.Add(summer);
            _world.UnitOfWork.Save();

            // 4 March 2025 falls under the base timetable only and gives 8 hours. 1 July and 29
            // August fall under the summer exception and give 7.
            Assert.Equal(8, _imputations.GetDayProductiveHours(new DateTime(2025, 3, 4), calendar));
            Assert.Equal(7, _imputations.GetDayProductiveHours(new DateTime(2025, 7, 1), calendar));
            Assert.Equal(7, _imputations.GetDayProductiveHours(new DateTime(2025, 8, 29), calendar));
            // 8 March 2025 is a Saturday and gives no hours. 6 January 2025, a Monday, also gives
            // none under this calendar.
            Assert.Equal(0, _imputations.GetDayProductiveHours(new DateTime(2025, 3, 8), calendar));
            Assert.Equal(0, _imputations.GetDayProductiveHours(new DateTime(2025, 1, 6), calendar));
        }
    }
}
