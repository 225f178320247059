using System;
using System.Linq;
using Elnetro.WorkTracker.Bll.BO;
using Elnetro.WorkTracker.Entities;
using Xunit;
using ClockingRecord = Elnetro.WorkTracker.Bll.BO.ClockingRecord;
using DeviceLink = Elnetro.WorkTracker.Bll.BO.DeviceLink;

namespace Elnetro.WorkTracker.Tests.Bll
{
    public class ClockingTests
    {
        private const string Ana = "ana@example.test";
        private const string Luis = "luis@example.test";
        /// <summary>
        /// Read once for the whole class, so every test compares against the same instant. The
        /// week, month and year filters still depend on the real date.
        /// </summary>
        private static readonly DateTime Now = DateTime.Now;

        private readonly World _world = new World();
        private readonly ClockingRecordBll _records;

        public ClockingTests()
        {
            _records = new ClockingRecordBll(_world.UnitOfWork);
        }

        /// <summary>
        /// Reads the record back by user and check-in time, which is how GetById finds a clocking
        /// record.
        /// </summary>
        private ClockingRecord CheckIn(string user, DateTime at, DateTime? checkOut = null)
        {
            var record = new ClockingRecord { UserId = user, CheckIn = at, CheckOut = checkOut };
            _records.Insert(record);
            _records.Save();
            return _records.GetById(user, at);
        }

        private string Filter(ClockingRecordBll.RangeOptions range, string sort = null, int page = 1, int pageSize = 10,
            string user = null, int? unit = null, DateTime? from = null, DateTime? to = null)
        {
            var filter = new ClockingRecordBll.FilterData { RangeOption = range, UserId = user, IdOrganizationalUnit = unit, DateInit = from, DateEnd = to };
            return string.Join(",", _records.GetAllByFilter(page, pageSize, sort, filter).Select(r => r.Id));
        }

        [Fact]
        public void A_check_in_is_stored_as_the_applications_and_read_back_with_its_employee()
        {
            CheckIn(Ana, Now.AddHours(-3));

            var last = _records.GetLastCheckIn(Ana);
            Assert.Equal(Now.AddHours(-3), last.CheckIn);
            Assert.Null(last.CheckOut);
            Assert.Same(_world.Ana, last.Employee);
            Assert.Equal(Ana, last.LastEditionUserId);
            Assert.Equal(InputSources.Application, last.InputSource);
            Assert.Null(_records.GetLastCheckIn(Luis));
        }

        [Fact]
        public void Update_stores_the_check_out_and_the_elapsed_time_only()
        {
            var record = CheckIn(Ana, Now.AddHours(-3));
            record.CheckOut = Now;
            record.ElapsedTime = TimeSpan.FromMinutes(90);
            record.CheckOutNotes = "done";
            // The new user is not stored, so the record stays Ana's and Luis still has no
            // check-in.
            record.UserId = Luis;

            _records.Update(record);
            _records.Save();

            // The entity keeps the elapsed time in milliseconds: 90 min × 60 s × 1000 = 5,400,000.
            Assert.Equal(5400000, _world.UnitOfWork.RepositoryFor<Entities.ClockingRecord>().GetById(record.Id).ElapsedTime);
            var stored = _records.GetLastCheckIn(Ana);
            Assert.Equal(Now, stored.CheckOut);
            Assert.Equal(TimeSpan.FromMinutes(90), stored.ElapsedTime);
            Assert.True(stored.IsDelayedCheckout);
            Assert.Equal("done", stored.CheckOutNotes);
            Assert.Null(_records.GetLastCheckIn(Luis));
        }

        [Fact]
        public async System.Threading.Tasks.Task Records_by_user_newest_first()
        {
            var first = CheckIn(Ana, Now.AddDays(-2));
            var second = CheckIn(Ana, Now.AddDays(-1));
            var third = CheckIn(Ana, Now);
            CheckIn(Luis, Now);

            Assert.Equal(new[] { third.Id, second.Id }, _records.GetByUser(Ana, 2).Select(r => r.Id));
            // A count of 0 returns every record of the user rather than none.
            Assert.Equal(new[] { third.Id, second.Id, first.Id }, _records.GetByUser(Ana, 0).Select(r => r.Id));
            Assert.Equal(4, _records.GetAll().Count());
            Assert.Equal(4, (await _records.GetAllAsync()).Count);
            // The lookup needs the exact check-in time, so a minute later finds nothing.
            Assert.Null(_records.GetById(Ana, Now.AddMinutes(1)));
        }

        [Fact]
        public void GetAllByFilter_takes_the_range_then_the_unit_or_the_user()
        {
            var today = CheckIn(Ana, Now);
            var luis = CheckIn(Luis, Now);
            var lastYear = CheckIn(Ana, new DateTime(World.Year - 1, 6, 1, 9, 0, 0));
            // Monday of the current week. (DayOfWeek + 6) % 7 is the number of days since Monday:
            // Sunday (0) gives 6, Monday (1) gives 0 and Wednesday (3) gives 2.
            var weekStart = Now.Date.AddDays(-(((int)Now.DayOfWeek + 6) % 7));
            // One minute before Monday 00:00 falls in the previous week, so the current-week
            // filter leaves it out.
            var lastWeek = CheckIn(Ana, weekStart.AddMinutes(-1));

            Assert.Equal($"{today.Id},{luis.Id}", Filter(ClockingRecordBll.RangeOptions.CurrentWeek));
            // Only absence is checked, because whether last week's record is also in this year
            // depends on today's date.
            Assert.DoesNotContain($"{lastYear.Id}", Filter(ClockingRecordBll.RangeOptions.CurrentYear).Split(','));
            // When both a unit and a user are given, the unit filter applies and the user is
            // ignored, so Luis's record is missing.
            var unitWins = Filter(ClockingRecordBll.RangeOptions.CurrentMonth, unit: _world.Sales.Id, user: Luis).Split(',');
            Assert.Contains($"{today.Id}", unitWins);
            Assert.DoesNotContain($"{luis.Id}", unitWins);
            Assert.Equal($"{luis.Id}", Filter(ClockingRecordBll.RangeOptions.CurrentWeek, user: Luis));
            Assert.Equal($"{lastYear.Id}", Filter(ClockingRecordBll.RangeOptions.Period, from: lastYear.CheckIn, to: lastYear.CheckIn.AddDays(1)));
            // A check-in exactly at DateInit is kept (see the line above). One exactly at DateEnd
            // is left out.
            Assert.Equal("", Filter(ClockingRecordBll.RangeOptions.Period, from: lastYear.CheckIn.AddDays(-1), to: lastYear.CheckIn));
        }

        [Fact]
        public void GetAllByFilter_sorts_by_a_field_or_by_day_and_pages()
        {
            var early = CheckIn(Ana, Now.AddMinutes(-30), Now);
            var late = CheckIn(Luis, Now.AddMinutes(-30), Now.AddMinutes(5));
            var earliest = CheckIn(Ana, Now.AddMinutes(-60));

            var period = ClockingRecordBll.RangeOptions.Period;
            DateTime? from = Now.AddDays(-1), to = Now.AddDays(1);

            Assert.Equal($"{early.Id},{late.Id},{earliest.Id}", Filter(period, "CheckIn-desc", from: from, to: to));
            // The direction suffix accepts "descending" as well as "desc". Both records share a
            // day and a check-in, and late is the one with the later check-out.
            Assert.Equal($"{late.Id},{early.Id},{earliest.Id}", Filter(period, "Day-descending", from: from, to: to));
            // Page 2 with one item per page, so the second record in ascending order.
            Assert.Equal($"{early.Id}", Filter(period, "Day-asc", 2, 1, from: from, to: to));
            // A sort without a direction suffix throws instead of falling back to a default.
            Assert.Throws<IndexOutOfRangeException>(() => Filter(period, "CheckIn", from: from, to: to));
        }

        [Fact]
        public void A_device_link_is_current_until_it_is_closed()
        {
            var links = new DeviceLinkBll(_world.UnitOfWork);
            var linkDate = Now.AddDays(-1);
            links.Insert(new DeviceLink { UserId = Ana, Key = "key-1", LinkDate = linkDate, MachineName = "PC-1" });
            links.Save();

            var current = links.GetCurrentLink(Ana);
            Assert.Equal("key-1", current.Key);
            Assert.Equal("PC-1", links.GetCurrentLinkByKey("key-1").MachineName);
            Assert.Equal(current.Id, links.GetById(Ana, "key-1", linkDate).Id);

            current.UnlinkDate = Now;
            // Only the unlink date is stored on update. The key keeps its old value, which the
            // last two asserts check.
            current.Key = "changed";
            links.Update(current);
            links.Save();

            Assert.Null(links.GetCurrentLink(Ana));
            Assert.Null(links.GetCurrentLinkByKey("key-1"));
            Assert.Equal(Now, links.GetByKey("key-1").Single().UnlinkDate);
            Assert.Empty(links.GetByKey("changed"));
        }

        [Fact]
        public void Two_current_links_of_one_user_are_refused_on_reading()
        {
            var links = new DeviceLinkBll(_world.UnitOfWork);
            links.Insert(new DeviceLink { UserId = Ana, Key = "key-1", LinkDate = Now });
            links.Insert(new DeviceLink { UserId = Ana, Key = "key-2", LinkDate = Now });
            links.Save();

            // Two open links for one user make GetCurrentLink throw, while a lookup by key still
            // finds each link.
            Assert.Throws<InvalidOperationException>(() => links.GetCurrentLink(Ana));
            Assert.Equal("key-2", links.GetCurrentLinkByKey("key-2").Key);
        }
    }
}
