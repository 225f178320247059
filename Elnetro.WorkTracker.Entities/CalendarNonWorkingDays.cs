/*
 * One named, typed non-working day of a calendar, given by day and month only; the year comes from
 * the owning Calendar.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Elnetro.WorkTracker.Entities
{
    public partial class CalendarNonWorkingDays
    {
        public int Id { get; set; }
        /// <summary>
        /// CalendarId, Day and Month form one unique composite index in that order, so a calendar
        /// can hold each day-month pair only once and a second row for the same date breaks the
        /// index.
        /// </summary>
        [Index("CalendarNonWorkingDay", Order = 0, IsUnique = true)]
        public int CalendarId { get; set; }
        [Index("CalendarNonWorkingDay", Order = 1, IsUnique = true)]
        public byte Day { get; set; }
        [Index("CalendarNonWorkingDay", Order = 2, IsUnique = true)]
        public byte Month { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }

        public Calendar Calendar { get; set; }
    }
}
