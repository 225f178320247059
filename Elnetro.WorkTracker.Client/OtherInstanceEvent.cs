/*
 * Lets one running instance wake another through a machine-wide named auto-reset event. Signal and
 * Wait each open or create the event, use it once and close it, so a Signal reaches another
 * instance only while that instance holds the handle inside Wait.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace Elnetro.WorkTracker.Client
{
    public class OtherInstanceEvent
    {
        private readonly string _globalEventName;

        public OtherInstanceEvent(string appId)
        {
            // For appId abc the name is Global\Event_{abc}; the doubled braces produce literal
            // braces.
            _globalEventName = $@"Global\Event_{{{appId}}}";
        }

        private EventWaitHandle CreateHandle()
        {
            // Built-in Users may set and wait on the event, so instances under other accounts can
            // open it.
            var eventRule = new EventWaitHandleAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
                EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize, AccessControlType.Allow);
            var eventSecurity = new EventWaitHandleSecurity();
            eventSecurity.AddAccessRule(eventRule);

            return new EventWaitHandle(false, EventResetMode.AutoReset, _globalEventName, out _, eventSecurity);
        }

        public void Signal()
        {
            using (var eventHandle = CreateHandle())
            {
                eventHandle.Set();
                eventHandle.Close();
            }
        }

        public bool Wait(TimeSpan waitTime)
        {
            bool res;

            using (var eventHandle = CreateHandle())
            {
                // True if signalled before the timeout; the auto-reset event then returns to
                // unsignalled.
                res = eventHandle.WaitOne(waitTime);
                eventHandle.Close();
            }

            return res;
        }
    }
}
