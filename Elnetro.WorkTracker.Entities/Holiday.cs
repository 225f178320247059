/*
 * A holiday request from an employee to a manager, running from StartDate to FinnishDate. It
 * carries an integer state, a resolution date, remarks from both sides, and admission and fire
 * dates of its own.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    
    public partial class Holiday
    {
        public int Id { get; set; }
        public System.Guid IdEmployee { get; set; }
        /// <summary>
        /// Required here, unlike Employee.IdManager, so every request names a manager.
        /// </summary>
        public System.Guid IdManager { get; set; }
        public System.DateTime StartDate { get; set; }
        public System.DateTime FinnishDate { get; set; }
        public int State { get; set; }
        /// <summary>
        /// Nullable, so a request can exist with no resolution date.
        /// </summary>
        public Nullable<System.DateTime> ResolutionDate { get; set; }
        public string EmployerRemarks { get; set; }
        public string ResponsibleRemarks { get; set; }
        public bool ActivatedRow { get; set; }
        public System.DateTime AdmissionDate { get; set; }
        public Nullable<System.DateTime> FireDate { get; set; }
        /// <summary>
        /// A nullable Guid with no navigation declared for it in this class.
        /// </summary>
        public Nullable<System.Guid> DoAction { get; set; }
        public Nullable<int> ActivityYear { get; set; }

        public virtual Employee Employee { get; set; }
        public virtual Employee Manager { get; set; }
    }
}
