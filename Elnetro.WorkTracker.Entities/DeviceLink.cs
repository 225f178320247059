/*
 * Records one link between a user and a machine key, with the link date and the machine's IP and
 * name.
 */
namespace Elnetro.WorkTracker.Entities
{
    using System;

    public partial class DeviceLink
    {
        public int Id { get; set; }
        public string UserId { get; set; }
        public string Key { get; set; }
        public System.DateTime LinkDate { get; set; }
        /// <summary>
        /// Null while the link is current.
        /// </summary>
        public Nullable<System.DateTime> UnlinkDate { get; set; }
        public string MachineIP { get; set; }
        public string MachineName { get; set; }
    }
}
