using System.Collections.Generic;

namespace Elnetro.WorkTracker.Entities
{
    public partial class WorkdayType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Whole hours a year that calendars of this type are expected to give.
        /// </summary>
        public int YearlyProductiveHours { get; set; }

        public virtual ICollection<Calendar> Calendars { get; set; }
    }
}
