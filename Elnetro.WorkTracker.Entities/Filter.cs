/*
 * A named, typed filter saved for an employee, with its content kept as a single string.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    
    public partial class Filter
    {
        public int Id { get; set; }
        public System.Guid IdEmployee { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public string FilterContent { get; set; }
    }
}
