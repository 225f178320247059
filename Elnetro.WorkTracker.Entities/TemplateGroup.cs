/*
 * A named, described group that is optionally based on a template, with its members in Employees.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    using System.Collections.Generic;
    
    public partial class TemplateGroup
    {
        public int Id { get; set; }
        /// <summary>
        /// Nullable, so a group may have no template.
        /// </summary>
        public Nullable<int> IdTemplate { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    
        public virtual Template Template { get; set; }
        public virtual ICollection<Employee> Employees { get; set; }
    }
}
