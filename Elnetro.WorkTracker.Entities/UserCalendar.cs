/*
 * Pairs a user name with a calendar id, a year and a calendar type, with no navigation properties.
 */
namespace Elnetro.WorkTracker.Entities
{
    public partial class UserCalendar
    {
        public string UserName { get; set; }
        public int IdCalendar { get; set; }
        public string Year { get; set; }
        public string CalendarType { get; set; }
    }
}
