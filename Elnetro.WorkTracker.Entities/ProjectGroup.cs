namespace Elnetro.WorkTracker.Entities
{
    using System.Collections.Generic;

    public partial class ProjectGroup
    {
        public int Id { get; set; }
        public int IdProject { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public virtual Project Project { get; set; }
        /// <summary>
        /// The group's members; the employees who take part in the project through it.
        /// </summary>
        public virtual ICollection<Employee> Employees { get; set; }
        public virtual ICollection<Task> Tasks { get; set; }
    }
}
