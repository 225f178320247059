/*
 * Holds a customer's name, codes, address and contact details, with a creation date and an
 * optional active flag.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    using System.Collections.Generic;

    public partial class Customer
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// False once the customer is deleted; the row stays.
        /// </summary>
        public Nullable<bool> ActiveRow { get; set; }
        public System.DateTime CreationDate { get; set; }
        public string ErpCode { get; set; }
        public string CIF { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Logo { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Web { get; set; }
        public string Notes { get; set; }

        /// <summary>
        /// The example program links a project here by setting its IdCustomer to this customer's
        /// Id.
        /// </summary>
        public virtual ICollection<Project> Projects { get; set; }
    }
}
