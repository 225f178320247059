/*
 * Holds a named template with an optional date, its owner's id, and the tasks and groups it
 * contains.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    using System.Collections.Generic;

    public partial class Template
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
        /// <summary>
        /// The owner, set by the caller before saving.
        /// </summary>
        public System.Guid IdEmployee { get; set; }

        public virtual ICollection<TemplateTask> TemplateTasks { get; set; }
        public virtual ICollection<TemplateGroup> TemplateGroups { get; set; }
    }
}
