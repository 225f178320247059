/*
 * An RFID card issued to an employee, with its tag identifier, creation and change dates, an
 * optional disable date and the door access attempts logged against it.
 */
using System;
using System.Collections.Generic;

namespace Elnetro.WorkTracker.Entities
{
    public partial class RfidCard
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string TagIdentifier { get; set; }
        public System.DateTime CreationDate { get; set; }
        public Nullable<System.DateTime> DisabledDate { get; set; }
        public System.DateTime ChangeDate { get; set; }
        /// <summary>
        /// A required Guid, so each card belongs to exactly one employee.
        /// </summary>
        public System.Guid IdEmployee { get; set; }

        public Employee Employee { get; set; }
        public virtual ICollection<DoorAccessLog> DoorAccessLogs { get; set; }
    }
}
