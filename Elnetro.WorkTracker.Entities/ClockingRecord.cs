/*
 * A clock-in and clock-out entry for a user, with notes for each side, the elapsed time and
 * last-edit audit fields. An InputSources value records where the entry came from.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    
    public partial class ClockingRecord
    {
        public int Id { get; set; }
        public string UserId { get; set; }
        public System.DateTime CheckIn { get; set; }
        /// <summary>
        /// CheckIn and CheckInDateTime are both required, and nothing here sets one from the other.
        /// </summary>
        public System.DateTime CheckInDateTime { get; set; }
        public string CheckInNotes { get; set; }
        /// <summary>
        /// CheckOut, CheckOutDateTime and ElapsedTime are nullable, so an open record carries only
        /// its check-in side.
        /// </summary>
        public Nullable<System.DateTime> CheckOut { get; set; }
        public string CheckOutNotes { get; set; }
        public Nullable<double> ElapsedTime { get; set; }
        public Nullable<System.DateTime> CheckOutDateTime { get; set; }
        public System.DateTime LastEditionDateTime { get; set; }
        public string LastEditionUser { get; set; }
        public InputSources InputSource { get; set; }
    }

    /// <summary>
    /// The members number from zero in declaration order, so Any is 0 and Application is 5;
    /// reordering them changes the stored numbers.
    /// </summary>
    public enum InputSources
    {
        Any, PC, SmartPhone, Web, Excel, Application
    }
}
