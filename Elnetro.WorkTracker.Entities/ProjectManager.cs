/*
 * Links an employee to a project with two flags, IsResp and IsMaxResp, set per row; nothing here
 * keeps the two consistent.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    
    public partial class ProjectManager
    {
        public int Id { get; set; }
        public int IdProject { get; set; }
        public System.Guid IdEmployee { get; set; }
        public bool IsResp { get; set; }
        public bool IsMaxResp { get; set; }
    
        public virtual Project Project { get; set; }
        public virtual Employee Employee { get; set; }
    }
}
