namespace Elnetro.WorkTracker.Entities
{
    /// <summary>
    /// Assigns a calendar to an employee from StartDate to EndDate, both days included.
    /// </summary>
    public partial class CalendarEmployee
    {
        public int Id { get; set; }
        public int IdCalendar { get; set; }
        public System.Guid IdEmployee { get; set; }
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }

        public virtual Calendar Calendar { get; set; }
        public virtual Employee Employee { get; set; }
    }
}
