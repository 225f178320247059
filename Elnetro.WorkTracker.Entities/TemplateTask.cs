/*
 * A named task entry that optionally belongs to a template through IdTemplate.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    
    public partial class TemplateTask
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Nullable<int> IdTemplate { get; set; }
    
        public virtual Template Template { get; set; }
    }
}
