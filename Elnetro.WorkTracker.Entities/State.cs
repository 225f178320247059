namespace Elnetro.WorkTracker.Entities
{
    /// <summary>
    /// The state of a holiday request, stored in Holiday.State as its number.
    /// </summary>
    public enum State
    {
        Pending = 0,
        Approved = 1
    }
}
