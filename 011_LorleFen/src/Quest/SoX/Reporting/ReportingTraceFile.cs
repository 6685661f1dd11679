using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Quest.SoX.Reporting
{
    /// <summary>
    /// provides access to reporting trace files for a session
    /// </summary>
    class ReportingTraceFile : IReportingTraceFile
    {
        /// <summary>
        /// File name appended to ReportingTraceManager.TracePath; an empty name passed in is
        /// replaced by the default.
        /// </summary>
        private string name;
        private int indent;
        private FileStream fileStream;
        private object o = new object();
        private string fileName = "";

        public ReportingTraceFile(string name)
        {
            // Only an empty string gets the default; any other value is used as given.
            if (name.Length == 0) { name = "ReportingTrace.txt"; }
            this.name = name;
        }

        /// <summary>
        /// Name of the file
        /// </summary>
        public string Name { get { return name; } }

        /// <summary>
        /// the name of the current reporting trace file
        /// </summary>
        private string GetFileName()
        {
            // Resolved once, on the first message written while tracing is on, and the old file is
            // deleted then, so each instance starts a fresh trace. TracePath is joined without a
            // separator, so it has to end with one.
            if (fileName.Length == 0)
            {
                fileName = ReportingTraceManager.TracePath + name;
                // remove the old log
                File.Delete(fileName);
            }
            return fileName;
        }

        /// <summary>
        /// used internally to send an individual string to the current trace file
        /// </summary>
        private void Log(string msg, bool includeThreadInfo)
        {
            // When tracing is off, nothing is written and the file is neither resolved nor
            // deleted.
            if (!ReportingTraceManager.TracingEnabled) { return; }
            // The file is opened, appended to and closed for every message under this lock, so
            // lines from different threads never interleave and the file is not held open between
            // messages.
            lock (o)  // be thread safe to let different threads hit this method
            {
                fileStream = File.Open(GetFileName(), FileMode.Append, FileAccess.Write);
                using (fileStream)
                {
                    string prefix = "";
                    // The prefix is the managed thread id, then the local time; hh is the 12-hour
                    // clock.
                    if (includeThreadInfo) { prefix = System.Threading.Thread.CurrentThread.ManagedThreadId.ToString() + " | " + DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss.fffffff") + " | "; }
                    // GetBytes writes no byte order mark, whatever the constructor flag. Each
                    // indent level adds one space, so at indent 2 the message starts after two
                    // spaces. Every line ends with CRLF.
                    Byte[] Data = (new UTF8Encoding(true)).GetBytes(prefix + new string(' ', indent) + msg + "\r\n");
                    fileStream.Write(Data, 0, Data.Length);
                    fileStream.Flush();
                    fileStream.Close();
                }
            }
        }

        public void Indent()
        {
            indent++;
        }

        public void Unindent()
        {
            // Extra Unindent calls are ignored, so the indent never goes below zero.
            if (indent > 0)
            {
                indent--;
            }
        }

        public void ResetIndent()
        {
            indent = 0;
        }

        /// <summary>
        /// adds a message to standard log
        /// </summary>
        /// <param name="msg"></param>
        public void AddMessage(string msg)
        {
            // By default every line carries the thread id and time prefix.
            Log(msg, true);
        }

        public void AddMessage(string msg, bool includeThreadInfo)
        {
            Log(msg, includeThreadInfo);
        }

    }


}
