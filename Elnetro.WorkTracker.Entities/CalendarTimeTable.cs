/*
 * A timetable that covers a day-month range inside a calendar and holds per-weekday hours in
 * TimeTableDays. A timetable can refer to another one as Parent and collect others in Exceptions.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Elnetro.WorkTracker.Entities
{
    public partial class CalendarTimeTable
    {
        public int Id { get; set; }
        public int CalendarId { get; set; }
        /// <summary>
        /// The start and end are separate day and month bytes with no year. For example, InitDay 1,
        /// InitMonth 6, EndDay 31 and EndMonth 8 cover 1 June to 31 August.
        /// </summary>
        public byte InitDay { get; set; }
        public byte InitMonth { get; set; }

        public byte EndDay { get; set; }

        public byte EndMonth { get; set; }

        public string Label { get; set; }

        /// <summary>
        /// Nullable, so a timetable need not be an exception over another one.
        /// </summary>
        public int? ExceptionOverId { get; set; }

        public virtual Calendar Calendar { get; set; }
        public virtual CalendarTimeTable Parent { get; set; }
        public virtual ICollection<CalendarTimeTable> Exceptions { get; set; }
        public virtual ICollection<CalendarTimeTableDay> TimeTableDays { get; set; }
    }
}
