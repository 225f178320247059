/*
 * Holds a contact person's name, position, phone numbers, email and notes, with an optional
 * external location id, an active flag, a creation date and an optional deletion date.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;

    public partial class Contact
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Position { get; set; }
        public string Phone { get; set; }
        public string PhoneMobile { get; set; }
        public string Email { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Holds an external location's id, with no navigation to it.
        /// </summary>
        public Nullable<decimal> IdExternalLocation { get; set; }
        public bool ActiveRow { get; set; }
        public System.DateTime CreationDate { get; set; }
        public Nullable<System.DateTime> DeletionDate { get; set; }
    }
}
