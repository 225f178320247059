using System;

namespace Elnetro.WorkTracker.Common.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The innermost exception's message, which names the actual cause (for example the
        /// database error beneath an update exception) rather than its wrappers.
        /// </summary>
        public static string UserMessage(this Exception exception)
        {
            return exception.GetBaseException().Message;
        }
    }
}
