/*
 * Sends log4net events to System.Diagnostics.Trace and picks the Trace call by level: Error and
 * above as errors, Warn as warnings, Info as information, and anything lower as a plain line. The
 * text comes from the appender's layout through RenderLoggingEvent.
 */
using log4net.Appender;
using log4net.Core;
using System.Diagnostics;

namespace Elnetro.WorkTracker.Common
{
    public class AzureTraceAppender : TraceAppender
    {
        protected override void Append(LoggingEvent loggingEvent)
        {
            Level level = loggingEvent.Level;
            string textRepresentation = RenderLoggingEvent(loggingEvent);
            if (level >= Level.Error)
            {
                Trace.TraceError(textRepresentation);
            }
            else if (level >= Level.Warn)
            {
                Trace.TraceWarning(textRepresentation);
            }
            else if (level >= Level.Info)
            {
                Trace.TraceInformation(textRepresentation);
            }
            else
            {
                Trace.WriteLine(textRepresentation);
            }

            // ImmediateFlush is inherited from TraceAppender; when it is set, Trace listeners are
            // flushed after every event so output is not left in a buffer.
            if (ImmediateFlush)
            {
                Trace.Flush();
            }
        }
    }
}
