/*
 * Holds an external location's name, address, phone, fax, coordinates and notes, with an active
 * flag and creation and deletion dates.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;

    public partial class ExternalLocation
    {
        /// <summary>
        /// The key, given by the caller; Id is a separate value.
        /// </summary>
        public decimal IdLocation { get; set; }
        public decimal Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        /// <summary>
        /// Latitude and Longitude are strings, so they keep whatever text was stored and must be
        /// parsed before any calculation.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Notes { get; set; }
        public bool ActiveRow { get; set; }
        public System.DateTime CreationDate { get; set; }
        public Nullable<System.DateTime> DeletionDate { get; set; }
    }
}
