/*
 * A customer project with an active flag, several dates, an ERP code, a budget and estimated
 * hours. It owns tasks and connects to employees through project groups and ProjectManager rows.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    using System.Collections.Generic;
    
    public partial class Project
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int IdCustomer { get; set; }
        /// <summary>
        /// A nullable bool, so a project's active state can be true, false or unset.
        /// </summary>
        public Nullable<bool> ActiveRow { get; set; }
        public System.DateTime CreationDate { get; set; }
        /// <summary>
        /// EndDate, FinnishDate and CloseDate are separate nullable dates beside the required
        /// StartDate, and nothing here relates them.
        /// </summary>
        public Nullable<System.DateTime> EndDate { get; set; }
        public System.DateTime StartDate { get; set; }
        public Nullable<System.DateTime> FinnishDate { get; set; }
        public Nullable<System.DateTime> CloseDate { get; set; }
        public string ERPCode { get; set; }
        /// <summary>
        /// Budget and EstimatedHours are both optional doubles.
        /// </summary>
        public Nullable<double> Budget { get; set; }
        public Nullable<double> EstimatedHours { get; set; }

        public virtual ICollection<ProjectGroup> ProjectGroups { get; set; }
        public virtual ICollection<ProjectManager> ProjectManagers { get; set; }
        public virtual Customer Customer { get; set; }
        public virtual ICollection<Task> Tasks { get; set; }
        public string Description { get; set; }
    }
}
