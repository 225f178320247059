/*
 * A counter row for each entity code and year, holding a running count.
 */
namespace Elnetro.WorkTracker.Entities
{
    public partial class ErpCode
    {
        public string EntityCode { get; set; }
        public int Year { get; set; }
        public int Count { get; set; }
    }
}
