using System;

namespace Elnetro.WorkTracker.Bll.BO
{
    /// <summary>
    /// Represents a device linked with an app user
    /// </summary>
    public class DeviceLink
    {
        /// <summary>
        /// Gets or sets the id of the device link
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the id of the app user, which has the role Employee
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the unique key of the link
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the link date
        /// </summary>
        public DateTime LinkDate { get; set; }

        /// <summary>
        /// Gets or sets the unlink date
        /// </summary>
        public DateTime? UnlinkDate { get; set; }

        /// <summary>
        /// Gets or sets the machine name of the device
        /// </summary>
        public string MachineName { get; set; }

        /// <summary>
        /// Gets or sets the device ip
        /// </summary>
        public string MachineIP { get; set; }
    }
}
