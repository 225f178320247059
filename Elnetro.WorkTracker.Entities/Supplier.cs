/*
 * A supplier with an optional active flag and optional on and off dates, with no links to other
 * entities.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    
    public partial class Supplier
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Nullable<bool> ActiveRow { get; set; }
        public Nullable<System.DateTime> OnDate { get; set; }
        public Nullable<System.DateTime> OffDate { get; set; }
    }
}
