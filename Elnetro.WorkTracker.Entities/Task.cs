/*
 * A task within a project, with an active flag and dates. Hours are booked against it as
 * imputations, and it is linked to project groups.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    using System.Collections.Generic;
    
    public partial class Task
    {
        public int IdTask { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Required, so every task belongs to one project.
        /// </summary>
        public int IdProject { get; set; }
        public bool ActivatedRow { get; set; }
        public System.DateTime CreationDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        /// <summary>
        /// StartDate is nullable here, while Project.StartDate is required.
        /// </summary>
        public Nullable<System.DateTime> StartDate { get; set; }
        public Nullable<System.DateTime> FinnishDate { get; set; }

        public virtual ICollection<ProjectGroup> ProjectGroups { get; set; }
        public virtual ICollection<Imputation> Imputations { get; set; }
        public virtual Project Project { get; set; }
    }
}
