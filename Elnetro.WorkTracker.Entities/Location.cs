/*
 * Holds a location's name, address and phone, and reaches its employees through Employees.
 */
using System.Collections.Generic;

namespace Elnetro.WorkTracker.Entities
{
    public partial class Location
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }

        /// <summary>
        /// Employees whose optional IdLocation points here.
        /// </summary>
        public virtual ICollection<Employee> Employees { get; set; }
    }
}
