/*
 * Has the same shape as ProjectManager with fuller flag names, but holds ids only and has no
 * navigation to Project or Employee.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    
    public partial class ResponsibleProject
    {
        public int Id { get; set; }
        public int IdProject { get; set; }
        public System.Guid IdEmployee { get; set; }
        public bool IsResponsible { get; set; }
        public bool IsMaxResponsible { get; set; }
    }
}
