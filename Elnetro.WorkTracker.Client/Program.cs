/*
 * Starts the client as one instance per machine. A named mutex in the global namespace decides the
 * outcome: a process that takes it runs the main form, and a process that cannot take it signals
 * the running copy and exits. Ownership is tested without waiting and is released only if it was
 * gained. The Win32 enums and structs below mirror native layouts.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Threading;
using System.Windows.Forms;
using Elnetro.WorkTracker.Common;

namespace Elnetro.WorkTracker.Client
{
    static class Program
    {
        /// <summary>
        /// Reads the GUID from the assembly's GuidAttribute. Index [0] throws if the attribute is
        /// absent.
        /// </summary>
        public static string AppGuid =>
            ((GuidAttribute)Assembly.GetExecutingAssembly()
                .GetCustomAttributes(typeof(GuidAttribute), false)[0]).Value;

        /// <summary>
        /// The "Global\" prefix puts the mutex in the machine-wide namespace, so copies started in
        /// other sessions find the same object.
        /// </summary>
        private static readonly string GlobalMutexName = "Global\\Mutex_{" + AppGuid + "}";

        [STAThread]
        static void Main()
        {
            Log.Write(Log.LogLevels.Debug, "Worktracker client", "Init");

            // Granting full control to the World SID lets processes under any account open this
            // mutex, so a copy started by another user is still detected.
            MutexAccessRule allowEveryoneRule = new MutexAccessRule(
                new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl,
                AccessControlType.Allow);
            MutexSecurity mutexSecurity = new MutexSecurity();
            mutexSecurity.AddAccessRule(allowEveryoneRule);

            using (var mutex = new Mutex(false, GlobalMutexName, out var _, mutexSecurity))
            {
                var hasHandle = false;
                try
                {
                    try
                    {
                        // A zero timeout returns false at once when another process already holds
                        // the mutex.
                        hasHandle = mutex.WaitOne(0, false);
                    }
                    catch (AbandonedMutexException)
                    {
                        // An abandoned mutex still passes ownership to this thread, so it must be
                        // released, and this copy starts as the only one.
                        hasHandle = true;
                    }

                    if (!hasHandle)
                    {
                        // Wakes the running instance, keyed by the same GUID. The finally block
                        // then skips the release, since hasHandle is still false.
                        new OtherInstanceEvent(AppGuid).Signal();
                        return;
                    }
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    // Run blocks until the main form closes, so the mutex stays owned for the
                    // whole session.
                    Application.Run(new FormMain());
                }
                finally
                {
                    // Releasing a mutex the thread does not own throws, so release happens only
                    // when ownership was gained.
                    if (hasHandle)
                        mutex.ReleaseMutex();
                }
            }
        }
    }

    #region Win32 interop types

    internal enum SECURITY_IMPERSONATION_LEVEL
    {
        SecurityAnonymous,
        SecurityIdentification,
        SecurityImpersonation,
        SecurityDelegation
    }

    internal enum TOKEN_TYPE
    {
        /// <summary>
        /// Numbering starts at 1, so TokenImpersonation is 2, matching the native values.
        /// </summary>
        TokenPrimary = 1,
        TokenImpersonation
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct SECURITY_ATTRIBUTES
    {
        /// <summary>
        /// Win32 expects this field to hold the marshalled size of the struct.
        /// </summary>
        public uint nLength;
        public IntPtr lpSecurityDescriptor;
        public bool bInheritHandle;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct PROCESS_INFORMATION
    {
        public IntPtr hProcess;
        public IntPtr hThread;
        public UInt32 dwProcessId;
        public UInt32 dwThreadId;
    }

    #endregion
}
