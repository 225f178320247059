/*
 * Converts clocking records (check-in and check-out) between stored entities and business objects,
 * and queries them by user, by exact check-in time or as a filtered, sorted page. Every read goes
 * through Repository and then FromEntity, which makes two GetByLogin calls on an EmployeeBll that
 * shares this unit of work. New records go through ToEntity. Update loads the stored entity by Id
 * and copies only the check-out, elapsed-time and note fields onto it. FilterData turns a
 * RangeOptions choice into the date window that GetAllByFilter applies.
 */
using Elnetro.WorkTracker.Common.Extensions;
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class ClockingRecordBll : GenericBaseBll<Entities.ClockingRecord>
    {
        /// <summary>
        /// Built on the same unit of work as this class so that FromEntity can resolve employees.
        /// </summary>
        private readonly EmployeeBll _employeeBll;

        public ClockingRecordBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork)
        {
            _employeeBll = new EmployeeBll(unitOfWork);
        }

        public IEnumerable<ClockingRecord> GetAll()
        {
            var checkins = Repository.Get();
            // The sequence is lazy, so the mapping and its employee lookups run again on each
            // enumeration.
            return checkins.Select(FromEntity);
        }

        /// <summary>
        /// Hides the base method with `new`, so a call through a GenericBaseBll reference still
        /// returns unmapped entities.
        /// </summary>
        public new Task<List<ClockingRecord>> GetAllAsync(string includeProperties = "")
        {
            var t = base.GetAllAsync(includeProperties);
            // Reading t.Result blocks a pool thread until the base task ends, and a failure there
            // surfaces wrapped in an AggregateException.
            return System.Threading.Tasks.Task.Run(() => t.Result.Select(FromEntity).ToList());
        }

        public IEnumerable<ClockingRecord> GetAllByFilter(int page, int pageSize, string sort, FilterData filter)
        {
            // Null means no user restriction; when both are set, the organizational unit takes
            // precedence over UserId.
            List<string> users = null;

            if (filter.IdOrganizationalUnit.HasValue)
            {
                var unit = new OrganizationaUnitBll(UnitOfWork).GetById(filter.IdOrganizationalUnit.Value, "OrganizationalUnitEmployees.Employee");
                // Employees are matched by EnterpriseEmail, so record UserId values are compared
                // against those addresses.
                users = unit.OrganizationalUnitEmployees.Select(e => e.Employee.EnterpriseEmail).ToList();
            }
            else if (!string.IsNullOrEmpty(filter.UserId))
            {
                users = new List<string> { filter.UserId };
            }

            // The window is half-open: CheckIn equal to DateInit is included, CheckIn equal to
            // DateEnd is not.
            var query = Repository.Query(e => e.CheckIn >= filter.DateInit && e.CheckIn < filter.DateEnd);

            if (users != null)
                query = query.Where(e => users.Contains(e.UserId));

            // The sort string has the form "Field-direction", and a string without '-' fails at
            // parts[1]; any direction not starting with "asc" sorts descending, e.g. "UserId-ASC"
            // gives "UserId ascending".
            if (sort == null)
            {
                query = query.OrderBy(e => e.CheckIn);
            }
            else
            {
                var parts = sort.Split('-');
                var field = parts[0];
                var order = (parts[1].StartsWith("asc", StringComparison.InvariantCultureIgnoreCase) ? "ascending" : "descending");
                var queryOrder = field + " " + order;

                // The pseudo-field Day orders by both stamps, e.g. "Day-desc" gives "CheckIn
                // descending, CheckOut descending".
                if (field == "Day")
                {
                    queryOrder = "CheckIn " + order + ", CheckOut " + order;
                }

                // Dynamic LINQ parses this string, so the field has to name an entity property.
                query = query.OrderBy(queryOrder);
            }

            // Pages are 1-based and are cut after ordering, e.g. page 3 with pageSize 20 skips 40
            // rows and takes 20.
            query = query.Skip((page - 1) * pageSize).Take(pageSize);
            // AsEnumerable moves the mapping into memory, since FromEntity's lookups cannot be
            // translated into the query, and ToList runs it once.
            return query.AsEnumerable().Select(FromEntity).ToList();
        }

        public ClockingRecord GetById(string userId, DateTime checkInTime)
        {
            // Returns null when nothing matches, because FromEntity passes null through.
            var res = Repository.Query(f => f.UserId == userId && f.CheckIn == checkInTime).FirstOrDefault();
            return FromEntity(res);
        }

        public IEnumerable<ClockingRecord> GetByUser(string userId, int lastCheckinsCount)
        {
            var checkins = Repository.Query(f => f.UserId == userId).OrderByDescending(r => r.CheckIn);
            // Zero means no limit; otherwise the newest N records, e.g. 5 gives the five latest
            // check-ins.
            var lastCheckins = lastCheckinsCount == 0
                ? checkins.AsEnumerable()
                : checkins.Take(lastCheckinsCount).AsEnumerable();
            return lastCheckins.Select(FromEntity);
        }

        public ClockingRecord GetLastCheckIn(string userId)
        {
            // Null when the user has no records.
            var res = Repository.Query(f => f.UserId == userId).OrderByDescending(r => r.CheckIn).FirstOrDefault();
            return FromEntity(res);
        }

        public void Insert(ClockingRecord clockingRecord)
        {
            var entity = ToEntity(clockingRecord);
            // The argument is an entity, so this resolves to the inherited entity Insert overload.
            Insert(entity);
        }

        public void Update(ClockingRecord clockingRecord)
        {
            // Find yields null for an unknown Id, which makes the next line throw
            // NullReferenceException; CheckIn, UserId and the edit audit fields keep their stored
            // values.
            var entity = UnitOfWork.Set<Entities.ClockingRecord>().Find(clockingRecord.Id);
            entity.CheckOut = clockingRecord.CheckOut;
            entity.CheckOutDateTime = clockingRecord.CheckOutDateTime;
            entity.ElapsedTime = clockingRecord.ElapsedTime?.TotalMilliseconds;
            entity.CheckInNotes = clockingRecord.CheckInNotes;
            entity.CheckOutNotes = clockingRecord.CheckOutNotes;
            Repository.Update(entity);
        }

        private static Entities.ClockingRecord ToEntity(ClockingRecord clockingRecord)
        {
            // CheckInDateTime and LastEditionDateTime use the local clock at conversion time, the
            // record's own user becomes the last editor, and InputSource is always Application.
            var entity = new Entities.ClockingRecord
            {
                Id = clockingRecord.Id,
                UserId = clockingRecord.UserId,
                CheckOut = clockingRecord.CheckOut,
                CheckIn = clockingRecord.CheckIn,

                CheckInDateTime = DateTime.Now,
                ElapsedTime = clockingRecord.ElapsedTime?.TotalMilliseconds,
                CheckOutDateTime = clockingRecord.CheckOutDateTime,
                CheckInNotes = clockingRecord.CheckInNotes,
                CheckOutNotes = clockingRecord.CheckOutNotes,
                LastEditionDateTime = DateTime.Now,
                LastEditionUser = clockingRecord.UserId,
                InputSource = InputSources.Application
            };

            return entity;
        }

        /// <summary>
        /// Instance method because it uses _employeeBll; ElapsedTime is stored in milliseconds,
        /// e.g. 5400000 becomes 1h30m.
        /// </summary>
        private ClockingRecord FromEntity(Entities.ClockingRecord entity)
        {
            if (entity == null)
            {
                return null;
            }

            var clockingRecord = new ClockingRecord
            {
                Id = entity.Id,
                CheckIn = entity.CheckIn,
                CheckOut = entity.CheckOut,
                ElapsedTime = entity.ElapsedTime != null ? TimeSpan.FromMilliseconds(entity.ElapsedTime.Value) : (TimeSpan?)null,
                CheckOutDateTime = entity.CheckOutDateTime,
                CheckInNotes = entity.CheckInNotes,
                CheckOutNotes = entity.CheckOutNotes,
                UserId = entity.UserId,
                Employee = _employeeBll.GetByLogin(entity.UserId),
                LastEditionUser = _employeeBll.GetByLogin(entity.LastEditionUser),
                LastEditionUserId = entity.LastEditionUser,
                LastEditionDateTime = entity.LastEditionDateTime,
                InputSource = entity.InputSource
            };
            return clockingRecord;
        }

        /// <summary>
        /// Only Period uses the dates set on FilterData; the other options derive both ends from
        /// the current time.
        /// </summary>
        public enum RangeOptions
        {
            CurrentMonth,
            CurrentYear,
            CurrentWeek,
            Period,
        }

        public class FilterData
        {
            private DateTime? _dateEnd;
            private DateTime? _dateInit;

            /// <summary>
            /// The setter's value is returned only when RangeOption is Period, and every read
            /// recomputes the result.
            /// </summary>
            public DateTime? DateEnd
            {
                get { return GetDateEnd(); }
                set { _dateEnd = value; }
            }
            public DateTime? DateInit
            {
                get { return GetDateInit(); }
                set { _dateInit = value; }
            }
            public RangeOptions RangeOption { get; set; }
            public string UserId { get; set; }
            public int? IdOrganizationalUnit { get; set; }

            /// <summary>
            /// Each computed end is the matching start plus one month, one year or seven days, so
            /// it is the exclusive bound for GetAllByFilter.
            /// </summary>
            private DateTime? GetDateEnd()
            {
                switch (RangeOption)
                {
                    case RangeOptions.CurrentMonth:
                        return DateTime.Now.TruncateToMonthStart().AddMonths(1);
                    case RangeOptions.CurrentYear:
                        return DateTime.Now.TruncateToYearStart().AddYears(1);
                    case RangeOptions.CurrentWeek:
                        return DateTime.Now.TruncateToWeekStart().AddDays(7);
                    case RangeOptions.Period:
                        return _dateEnd;
                    default:
                        // Reached only by an integer cast to RangeOptions that names none of its
                        // members.
                        throw new ArgumentOutOfRangeException();
                }
            }

            private DateTime? GetDateInit()
            {
                switch (RangeOption)
                {
                    case RangeOptions.CurrentMonth:
                        return DateTime.Now.TruncateToMonthStart();
                    case RangeOptions.CurrentYear:
                        return DateTime.Now.TruncateToYearStart();
                    case RangeOptions.CurrentWeek:
                        return DateTime.Now.TruncateToWeekStart();
                    case RangeOptions.Period:
                        return _dateInit;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
