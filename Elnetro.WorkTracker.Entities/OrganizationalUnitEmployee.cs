/*
 * Links an employee to an organizational unit, and IsResponsible marks whether that employee is
 * responsible for that unit.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    
    public partial class OrganizationalUnitEmployee
    {
        public int IdOrganizationalUnit { get; set; }
        public System.Guid IdEmployee { get; set; }
        public bool IsResponsible { get; set; }
    
        public virtual Employee Employee { get; set; }
        public virtual OrganizationalUnit OrganizationalUnit { get; set; }
    }
}
