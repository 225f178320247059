/*
 * One door access attempt at a given date, with its state code and the card's hex text, optionally
 * linked to an RfidCard.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    
    public partial class DoorAccessLog
    {
        public int Id { get; set; }
        public System.DateTime Date { get; set; }
        public int AttemptState { get; set; }
        public string RfidCardHex { get; set; }
        /// <summary>
        /// Nullable, so an attempt can be logged with no RfidCard linked.
        /// </summary>
        public Nullable<int> IdRfidCard { get; set; }
    
        public virtual RfidCard RfidCard { get; set; }
    }
}
