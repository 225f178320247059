/*
 * Defines a named working calendar for one organizational unit and one year, typed by WorkdayType.
 * It owns its non-working days and its timetables, and it reaches employees both directly and
 * through CalendarEmployee rows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Elnetro.WorkTracker.Entities
{
    public partial class Calendar
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int IdOrganizationalUnit { get; set; }

        public virtual OrganizationalUnit OrganizationalUnit { get; set; }
        /// <summary>
        /// The year is held as a string, not a number.
        /// </summary>
        public string Year { get; set; }
        public int IdWorkdayType { get; set; }

        public virtual WorkdayType WorkdayType { get; set; }
        public virtual ICollection<CalendarNonWorkingDays> CalendarNonWorkingDays { get; set; }
        public virtual ICollection<CalendarTimeTable> CalendarTimeTables { get; set; }
        public virtual ICollection<Employee> Employees { get; set; }
        public virtual ICollection<CalendarEmployee> CalendarEmployees { get; set; }

        /// <summary>
        /// A plain settable flag; nothing here derives it from Employees or CalendarEmployees.
        /// </summary>
        public virtual bool HasEmployees { get; set; }
    }
}
