/*
 * Holds the process-wide trace settings and a registry of trace files keyed by name, all guarded
 * by one lock. Callers set TracePath and TracingEnabled and fetch files by name. Each trace file
 * checks TracingEnabled on every message and reads TracePath only once, when it first builds its
 * file path.
 */
using System;
using System.ServiceModel;
using System.Collections.Generic;


namespace DorreNoTrace
{
    public static class DorreNoServiceTraceManager
    {

        private static Dictionary<string, DorreNoTraceFile> traceFiles
                                    = new Dictionary<string, DorreNoTraceFile>();

        private static bool tracingEnabled = false;
        private static String tracePath = "";
        private readonly static object locker = new object();

        public static bool TracingEnabled
        {
            get
            {
                bool result;
                lock (locker)
                {
                    // Tracing is on only when the flag is set and a non-empty path exists, so
                    // setting TracingEnabled to true on its own leaves it off.
                    result = tracingEnabled && (tracePath.Length > 0);
                }
                return result;
            }
            set
            {
                lock (locker)
                {
                    tracingEnabled = value;
                }
            }
        }
        public static String TracePath
        {
            get
            {
                String result;
                lock (locker)
                {
                    result = tracePath;
                }
                return result;
            }
            set
            {
                lock (locker)
                {
                    // The path is write-once: the first non-empty value sticks, so setting A then
                    // B leaves A. Assigning an empty string leaves it open for a later value.
                    if (tracePath.Length == 0)
                    {
                        tracePath = value;
                    }
                }
            }
        }
        public static IDorreNoTraceFile GetTraceFileByName(String traceName)
        {
            DorreNoTraceFile traceFile;
            lock (locker)
            {
                // Attempt to get the specified one
                if (traceFiles.TryGetValue(traceName, out traceFile) == false)
                {
                    traceFile = new DorreNoTraceFile(traceName);
                    traceFiles.Add(traceName, traceFile);
                }
            }
            return traceFile;
        }
    }
}
