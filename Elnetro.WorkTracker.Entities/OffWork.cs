/*
 * A period away from work for an employee, typed by the nested OffWorkType enum. It has a required
 * start, an optional end and an expected number of days.
 */
using System;

namespace Elnetro.WorkTracker.Entities
{
    public partial class OffWork
    {
        /// <summary>
        /// By declaration order OffWork is 0 and Permission is 1.
        /// </summary>
        public enum OffWorkType
        {
            OffWork,
            Permission
        }

        public int Id { get; set; }
        public OffWorkType IdOffWorkType { get; set; }
        public string Description { get; set; }
        public System.Guid IdEmployee { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// A null end date leaves the period open.
        /// </summary>
        public Nullable<DateTime> EndDate { get; set; }
        public int  DaysExpected { get; set; }
        public virtual Employee Employee { get; set; }
    }
}
