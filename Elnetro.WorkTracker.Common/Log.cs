/*
 * Static log4net wrapper with two named loggers, one general and one for database messages. The
 * static constructor loads log4net configuration from the app config before it fetches the
 * loggers, so the first use of Log sets up logging. Every write formats the message, adds the
 * title in front, and dispatches on LogLevels to the matching ILog method.
 */
using log4net;
using System;
using System.Runtime.CompilerServices;

namespace Elnetro.WorkTracker.Common
{
    public static class Log
    {
        static Log()
        {
            log4net.Config.XmlConfigurator.Configure();
            LoggerGeneral = LogManager.GetLogger("Fennefen");
            LoggerDB = LogManager.GetLogger("Fennefen-DB");
        }

        public static ILog LoggerGeneral { get; }

        public static ILog LoggerDB { get; }

        public static void WriteEx(LogLevels severity, string title, string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0, params object[] args)
        {
            // Args given after the caller-info parameters fill those parameters first, so callers
            // must name them to reach args. With no args the message is used as is.
            var text = args.Length == 0 ? message : string.Format(message, args);
            // Only Debug and Error entries carry the caller's member, file and line, as in
            // "[Save-C:\src\Repo.cs (42)] text". The formatted text is passed to Write without
            // args, so any braces in it are left alone.
            if (severity == LogLevels.Debug || severity == LogLevels.Error)
            {
                Write(severity, title, string.Format("[{0}-{1} ({2})] {3}", memberName, sourceFilePath, sourceLineNumber, text));
                return;
            }

            Write(severity, title, text);
        }

        public static void WriteDB(LogLevels severity, string title, string message, params object[] args)
        {
            WriteTo(LoggerDB, severity, title, message, args);
        }

        public static void Write(LogLevels severity, string title, string message, params object[] args)
        {
            WriteTo(LoggerGeneral, severity, title, message, args);
        }

        private static void WriteTo(ILog logger, LogLevels severity, string title, string message, params object[] args)
        {
            string text;
            try
            {
                text = args.Length == 0 ? message : string.Format(message, args);
            }
            catch
            {
                text = string.Format(message.Replace("{", "").Replace("}", ""), args);
            }

            text = title + ": " + text;
            // A severity outside the five declared members writes nothing.
            switch (severity)
            {
                case LogLevels.Debug:
                    logger.Debug(text);
                    break;
                case LogLevels.Info:
                    logger.Info(text);
                    break;
                case LogLevels.Warn:
                    logger.Warn(text);
                    break;
                case LogLevels.Error:
                    logger.Error(text);
                    break;
                case LogLevels.Fatal:
                    logger.Fatal(text);
                    break;
            }
        }

        public enum LogLevels
        {
            Debug = 1,
            Info = 2,
            Warn = 3,
            Error = 4,
            Fatal = 5
        }
    }
}
