/*
 * The hours of one weekday within a timetable, given as up to two start-end spans.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Elnetro.WorkTracker.Entities
{
    public partial class CalendarTimeTableDay
    {
        public int Id { get; set; }
        /// <summary>
        /// TimeTableId and DayOfWeek form a unique composite index, so a timetable has at most one
        /// row per weekday, which makes seven rows at most.
        /// </summary>
        [Index("CalendarTimeTableDay", Order=0, IsUnique=true)]
        public int TimeTableId { get; set; }
        [Index("CalendarTimeTableDay", Order = 1, IsUnique = true)]
        public DayOfWeek DayOfWeek { get; set; }
        /// <summary>
        /// Each start and end time is nullable, so a day can have two spans, one span or none.
        /// </summary>
        public TimeSpan? InitTime1 { get; set; }
        public TimeSpan? EndTime1 { get; set; }
        public TimeSpan? InitTime2 { get; set; }
        public TimeSpan? EndTime2 { get; set; }

        public CalendarTimeTable TimeTable { get; set; }
    }
}
