/*
 * Hours an employee books against a task, with a creation time, a start and finish date and a
 * comment, and navigations to both Task and Employee.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    
    public partial class Imputation
    {
        public int IdImputation { get; set; }
        public System.Guid IdEmployee { get; set; }
        public int IdTask { get; set; }
        public System.DateTime CreationDate { get; set; }
        public System.DateTime StartDate { get; set; }
        public System.DateTime FinnishDate { get; set; }
        /// <summary>
        /// Hours is stored separately from the two dates; nothing here derives it from their
        /// difference.
        /// </summary>
        public double Hours { get; set; }
        public string Commentary { get; set; }
    
        public virtual Task Task { get; set; }
        public virtual Employee Employee { get; set; }
    }
}
