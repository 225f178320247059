/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace Elnetro.WorkTracker.Bll.Emailing
{
    public class Remote
    {
        public Remote()
        {
        }
    }
}
