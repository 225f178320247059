/*
 * Tests whether an address's first two bytes fall in 10/8, 172.16/12, 192.168/16 or the 169.254/16
 * link-local range.
 */
using System.Net;

namespace Elnetro.WorkTracker.Common
{
    public static class IpAddressExtension
    {
        public static bool IsPrivate(this IPAddress ipAddress)
        {
            var b = ipAddress.GetAddressBytes();
            if (b[0] == 10) return true;
            if (b[0] == 172 && b[1] >= 16 && b[1] <= 31) return true;
            if (b[0] == 192 && b[1] == 168) return true;
            if (b[0] == 169 && b[1] == 254) return true;

            return false;
        }
    }
}
