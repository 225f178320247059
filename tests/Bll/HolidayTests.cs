/*
 * Checks HolidayBll queries over four requests made in the constructor. Ana has an approved week
 * in March and a pending fortnight in summer, and Luis has an approved request running from
 * December 2025 into 2026 plus a deactivated one. The tests cover filtered, sorted and paged
 * lists, checks for approved or pending days, totals per employee and the list of years with
 * requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elnetro.WorkTracker.Bll.BO;
using Elnetro.WorkTracker.Entities;
using Xunit;

namespace Elnetro.WorkTracker.Tests.Bll
{
    public class HolidayTests
    {
        private readonly World _world = new World();
        private readonly HolidayBll _holidays;
        private readonly Holiday _march;
        private readonly Holiday _summer;
        private readonly Holiday _newYear;

        /// <summary>
        /// The deactivated request is kept in a local variable, since no result may ever contain
        /// it.
        /// </summary>
        public HolidayTests()
        {
            _holidays = new HolidayBll(_world.UnitOfWork);
            _march = Request(_world.Ana, new DateTime(2025, 3, 3), new DateTime(2025, 3, 7), State.Approved);
            _summer = Request(_world.Ana, new DateTime(2025, 7, 28), new DateTime(2025, 8, 8), State.Pending);
            _newYear = Request(_world.Luis, new DateTime(2025, 12, 29), new DateTime(2026, 1, 2), State.Approved);
            // This request is created with a state given by number and then set inactive.
            var refused = Request(_world.Luis, new DateTime(2025, 5, 5), new DateTime(2025, 5, 6), (State)2);
            refused.ActivatedRow = false;
            // This Save also stores the ActivatedRow change made after the request was added.
            _world.UnitOfWork.Save();
        }

        private Holiday Request(Employee employee, DateTime start, DateTime end, State state)
        {
            var holiday = new Holiday
            {
                IdEmployee = employee.IdEmployee, IdManager = _world.Boss.IdEmployee, StartDate = start, FinnishDate = end,
                State = (int)state, ActivatedRow = true, ActivityYear = 2025, AdmissionDate = employee.AdmissionDate
            };
            _world.Add(holiday);
            return holiday;
        }

        /// <summary>
        /// Wraps GetByFilters with defaults: empty month and state lists, no manager filter, and
        /// page size 0, which here returns every match.
        /// </summary>
        private List<Holiday> Filter(string sort = null, int page = 1, int pageSize = 0, int[] units = null, Employee employee = null,
            string year = null, int[] months = null, int[] states = null)
        {
            // The employee filter is passed as the guid in string form.
            return _holidays.GetByFilters(sort, page, pageSize, units, employee?.IdEmployee.ToString(), year,
                (months ?? new int[0]).ToList(), null, (states ?? new int[0]).ToList(), out _);
        }

        [Fact]
        public void GetByFilters_keeps_active_requests_matching_unit_employee_year_months_and_state()
        {
            // Filtering by Boss as manager counts the three active requests, because the
            // deactivated one is excluded.
            _holidays.GetByFilters(null, 1, 1, null, null, null, new List<int>(), _world.Boss.IdEmployee.ToString(), new List<int>(), out var total);
            Assert.Equal(3, total);
            Assert.Equal(new[] { _newYear }, Filter(units: new[] { _world.Works.Id }));
            Assert.Equal(2, Filter(employee: _world.Ana).Count);
            // Year 2026 matches the New Year request, which reaches into 2026 only by its end
            // date.
            Assert.Equal(new[] { _newYear }, Filter(year: "2026"));
            // Month filters match any month the request touches. August finds the summer request
            // that starts in July, and January finds the New Year request.
            Assert.Equal(new[] { _summer }, Filter(months: new[] { 8 }));
            Assert.Equal(new[] { _newYear }, Filter(months: new[] { 1 }));
            Assert.Equal(new[] { _march, _newYear }, Filter(states: new[] { (int)State.Approved }));
            // A manager guid with no requests gives an empty list.
            Assert.Empty(_holidays.GetByFilters(null, 1, 0, null, null, null, new List<int>(), Guid.NewGuid().ToString(), new List<int>(), out _));
        }

        [Fact]
        public void GetByFilters_sorts_by_employee_or_any_column_and_pages()
        {
            // Sort strings take the form column-direction, and Employee sorts by the employee's
            // name.
            Assert.Equal("Luis", Filter("Employee-desc").First().Employee.Name);
            Assert.Equal(new[] { _newYear, _summer, _march }, Filter("StartDate-desc"));
            // Page 2 of size 1, in ascending start order, gives the second request, the summer
            // one.
            Assert.Equal(new[] { _summer }, Filter("StartDate-asc", 2, 1));
            Assert.Equal("Boss", Filter("ManagerDesc-asc").First().Manager.Name);
            // A sort string without a direction part throws IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => Filter("StartDate"));
        }

        [Fact]
        public void Approved_and_pending_checks()
        {
            // A day inside the approved March request counts, but a day inside the pending summer
            // request does not.
            Assert.True(_holidays.CheckApprovedHoliday(_world.Ana.IdEmployee, new DateTime(2025, 3, 5)));
            Assert.False(_holidays.CheckApprovedHoliday(_world.Ana.IdEmployee, new DateTime(2025, 8, 1)));
            // The range check also counts pending requests and includes the end day. A range
            // starting on 8 August overlaps; one starting on 9 August does not.
            Assert.True(_holidays.CheckPendingOrApprovedHoliday(_world.Ana.IdEmployee, new DateTime(2025, 8, 8), new DateTime(2025, 8, 20)));
            Assert.False(_holidays.CheckPendingOrApprovedHoliday(_world.Ana.IdEmployee, new DateTime(2025, 8, 9), new DateTime(2025, 8, 20)));
            // The deactivated request is ignored.
            Assert.False(_holidays.CheckPendingOrApprovedHoliday(_world.Luis.IdEmployee, new DateTime(2025, 5, 5), new DateTime(2025, 5, 5)));
            Assert.Equal(new[] { _newYear }, _holidays.GetByIdEmployeeDatesAndApproved(_world.Luis.IdEmployee, new DateTime(2026, 1, 1), new DateTime(2026, 1, 5)));
        }

        [Fact]
        public void Totals_per_employee_years_and_an_employees_requests()
        {
            // Totals are keyed by employee guid, and an employee with no requests in the year gets
            // no key.
            var totals = _holidays.GetTotalHolidaysPerEmployee(new[] { _world.Ana.IdEmployee, _world.Luis.IdEmployee, _world.Boss.IdEmployee }, "2025", null);

            Assert.Equal(2, totals[_world.Ana.IdEmployee].Count());
            Assert.Equal(new[] { _newYear }, totals[_world.Luis.IdEmployee]);
            Assert.False(totals.ContainsKey(_world.Boss.IdEmployee));
            Assert.Empty(_holidays.GetTotalHolidaysPerEmployee(new[] { _world.Ana.IdEmployee }, "2024", null));
            // Years run from 2025 to one past the current year. If the current year is 2025, the
            // range gives 2025 and 2026.
            Assert.Equal(Enumerable.Range(2025, DateTime.Now.Year - 2025 + 2), _holidays.GetYearsWithHoliDays());
            // Each of Ana's requests comes back with its Manager loaded as Boss.
            Assert.All(_holidays.GetByEmployee(_world.Ana), h => Assert.Same(_world.Boss, h.Manager));
        }
    }
}
