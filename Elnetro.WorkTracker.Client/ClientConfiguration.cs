namespace Elnetro.WorkTracker.Client
{
    /// <summary>
    /// The client's settings file, kept as JSON by LinkingManager.
    /// </summary>
    public class ClientConfiguration
    {
        /// <summary>
        /// The machine key that links this computer to a user.
        /// </summary>
        public string MUID { get; set; }
    }
}
