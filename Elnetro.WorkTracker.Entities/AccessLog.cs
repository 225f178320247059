/*
 * Records one login session of an employee. It pairs the login time with an optional logout time
 * and keeps the role, IP address, browser and system seen at login, linked to the Employee through
 * IdEmployee.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;
    
    public partial class AccessLog
    {
        public int Id { get; set; }
        public System.DateTime LogInDateTime { get; set; }
        /// <summary>
        /// Null while the session has no recorded logout.
        /// </summary>
        public Nullable<System.DateTime> LogOutDateTime { get; set; }
        public System.Guid IdEmployee { get; set; }
        public string IdRole { get; set; }
        public string IpAddress { get; set; }
        public string Browser { get; set; }
        public string System { get; set; }
    
        public virtual Employee Employee { get; set; }
    }
}
