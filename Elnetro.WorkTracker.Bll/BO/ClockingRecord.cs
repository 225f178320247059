using System;
using Elnetro.WorkTracker.Entities;

namespace Elnetro.WorkTracker.Bll.BO
{
    /// <summary>
    /// Represents a group of check ins and check outs which are in progress
    /// </summary>
    public class ClockingRecord
    {
        /// <summary>
        /// Gets or sets the id of the work time track
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the employee's id
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the employee's check in date and time 
        /// </summary>
        public DateTime CheckIn { get; set; }

        /// <summary>
        /// Gets or sets the employee's check out date and time
        /// </summary>
        public DateTime? CheckOut { get; set; }

        /// <summary>
        /// Gets or sets the employee's check out date and time when it comes from a WorkTimeTrackOut object
        /// </summary>
        public DateTime? CheckOutDateTime { get; set; }

        /// <summary>
        /// Gets or sets the total time between check in and check out
        /// </summary>
        public TimeSpan? ElapsedTime { get; set; }

        /// <summary>
        /// Gets or sets the employee's check in notes
        /// </summary>
        public string CheckInNotes { get; set; }

        /// <summary>
        /// Gets or sets the employee's check out notes
        /// </summary>
        public string CheckOutNotes { get; set; }

        /// <summary>
        /// Gets whether this object represents a delayed check out
        /// </summary>
        public bool IsDelayedCheckout => ElapsedTime != null;

        /// <summary>
        /// Gets or sets the employee
        /// </summary>
        public virtual Employee Employee { get; set; }

        /// <summary>
        /// Gets or sets the last edition user
        /// </summary>
        public virtual Employee LastEditionUser { get; set; }

        /// <summary>
        /// Gets or sets the last edition date time
        /// </summary>
        public DateTime LastEditionDateTime { get; set; }

        /// <summary>
        /// Gets or sets the last edition user id
        /// </summary>
        public string LastEditionUserId { get; set; }

        /// <summary>
        /// Gets or sets the checkin's source
        /// </summary>
        public InputSources InputSource { get; set; }
    }
}
