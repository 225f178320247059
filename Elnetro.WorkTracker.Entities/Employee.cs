/*
 * The employee record, keyed by a Guid, with contact and ERP data, hire and fire dates, and
 * notification and language settings. It points to another employee through IdManager and to an
 * optional Location. Its collections reach template and project groups, asset assignments,
 * holidays, imputations, organizational units, project roles, filters, calendars, access logs,
 * RFID cards and off-work periods.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    using System.Collections.Generic;
    
    public partial class Employee
    {
        public System.Guid IdEmployee { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Phone { get; set; }
        public string PhoneExt { get; set; }
        public string PrivateEmail { get; set; }
        public string EnterpriseEmail { get; set; }
        public string Photo { get; set; }
        public Nullable<DateTime> CreationDate { get; set; }
        public Nullable<System.DateTime> LastAssignmentCheckingDate { get; set; }
        /// <summary>
        /// Null for an employee with no manager; when it is set it names another Employee, reached
        /// through Manager.
        /// </summary>
        public Nullable<System.Guid> IdManager { get; set; }
        public string Language { get; set; }
        /// <summary>
        /// The Fire flag and FireDate are stored separately, so each can be set without the other.
        /// </summary>
        public bool Fire { get; set; }
        public bool DontNotify { get; set; }
        public string ERPCode { get; set; }
        public System.DateTime AdmissionDate { get; set; }
        public Nullable<System.DateTime> FireDate { get; set; }
        public Nullable<int> IdLocation { get; set; }

        public virtual Employee Manager { get; set; }
        public virtual Location Location { get; set; }
        public virtual ICollection<TemplateGroup> TemplateGroups { get; set; }
        public virtual ICollection<ProjectGroup> ProjectGroups { get; set; }
        public virtual ICollection<AssetAssignment> AssetAssignments { get; set; }
        /// <summary>
        /// Holiday refers to Employee twice, through IdEmployee and IdManager, which is why there
        /// are two Holiday collections here.
        /// </summary>
        public virtual ICollection<Holiday> RequestedHolidays { get; set; }
        public virtual ICollection<Holiday> ManagedHolidays { get; set; }
        public virtual ICollection<Employee> Employees { get; set; }
        public virtual ICollection<Imputation> Imputations { get; set; }
        public virtual ICollection<OrganizationalUnitEmployee> OrganizationalUnits { get; set; }
        public virtual ICollection<ProjectManager> ProjectManagers { get; set; }
        public virtual ICollection<Filter> Filters { get; set; }
        /// <summary>
        /// Calendars are reached through CalendarEmployee rows here, while Calendar also exposes a
        /// direct Employees collection.
        /// </summary>
        public virtual ICollection<CalendarEmployee> CalendarsEmployee { get; set; }
        public virtual ICollection<AccessLog> AccessLogs { get; set; }
        public virtual ICollection<RfidCard> RfidCards { get; set; }
        public virtual ICollection<OffWork> OffWorks { get; set; }
    }
}
