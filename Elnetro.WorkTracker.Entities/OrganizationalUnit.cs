/*
 * An organizational unit with an ERP code and creation and edit dates. Its members come through
 * OrganizationalUnitEmployee rows, and it lists the calendars that point to it.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    using System.Collections.Generic;
    
    public partial class OrganizationalUnit
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public System.DateTime CreationDate { get; set; }
        public System.DateTime LastEditionDate { get; set; }
        public string ErpCode { get; set; }
        /// <summary>
        /// A nullable parent unit id, so units can form a tree with null at the roots; no Parent
        /// navigation is declared here.
        /// </summary>
        public Nullable<int> IdParent { get; set; }

        public virtual ICollection<OrganizationalUnitEmployee> OrganizationalUnitEmployees { get; set; }
        public virtual ICollection<Calendar> Calendars { get; set; }
    }
}
