/*
 * Keeps process-wide trace settings and one trace-file object per name, with every read and write
 * done under a single lock.
 */
using System.Collections.Generic;

namespace Quest.SoX.Reporting
{
    public static class ReportingTraceManager
    {
        private static readonly object locker = new object();
        private static Dictionary<string, ReportingTraceFile> traceFiles = new Dictionary<string, ReportingTraceFile>();
        private static bool tracingEnabled = false;
        private static string tracePath = "";

        public static bool TracingEnabled
        {
            get
            {
                lock (locker)
                {
                    // True only when both the flag and a path are set, so setting true before any
                    // path is stored still reads false.
                    return (tracingEnabled && tracePath.Length > 0);
                }
            }
            set
            {
                lock (locker)
                {
                    tracingEnabled = value;
                }
            }
        }

        /// <summary>
        /// Setting "a" then "b" leaves "a", while setting an empty value first still lets a later
        /// path be stored.
        /// </summary>
        public static string TracePath
        {
            get
            {
                lock (locker)
                {
                    return tracePath;
                }
            }
            set
            {
                lock (locker)
                {
                    if (tracePath.Length == 0)// Prevent the trace file from being changed after it is set
                        tracePath = value;
                }
            }
        }

        public static IReportingTraceFile GetTraceFileByName(string traceName)
        {
            ReportingTraceFile traceFile;
            lock (locker)
            {
                // Names are compared case-sensitively; creating inside the lock gives two threads
                // asking for the same new name one shared instance.
                if (!traceFiles.TryGetValue(traceName, out traceFile))
                {
                    traceFile = new ReportingTraceFile(traceName);
                    traceFiles.Add(traceName, traceFile);
                }
            }
            return traceFile;
        }
    }
}
