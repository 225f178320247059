/*
 * Logs an exception, in full when debug logging is on and only its message otherwise, then returns
 * an ArgumentException with ex.UserMessage() for the caller to throw.
 */
using Elnetro.WorkTracker.Common.Extensions;
using System;

namespace Elnetro.WorkTracker.Common.Helpers
{
    public static class ExceptionManager
    {
        public static Exception ExceptionManagement(Exception ex)
        {
            if (Log.LoggerGeneral.IsDebugEnabled)
            {
                Log.Write(Log.LogLevels.Debug, "Exception", ex.ToString());
            }
            else
            {
                Log.Write(Log.LogLevels.Error, "Exception", ex.Message);
            }

            return new ArgumentException(ex.UserMessage());
        }
    }
}
