using System;
using System.Text;
using System.IO;
using System.Threading;

namespace LorleFen.Shared.Common
{
	/// <summary>
	/// Provides file logging facilities.
	/// </summary>
    class QTraceFile : IQTraceFile
    {
        QTrace syvetoTrace;
        string name;
        bool enabled;
        int indent;
        FileStream fileStream;
        // Shared by every trace file object, since several of them may write to the same file.
        static readonly object o = new object();
        string fileName = "";

        public QTraceFile(QTrace syvetoTrace, string name)
        {
            this.syvetoTrace = syvetoTrace;
            this.name = name;
        }

        public string Name
        {
            get
            {
                return (name);
            }
        }

        public bool Enabled
        {
            get
            {
                return (enabled);
            }
            set
            {
                this.enabled = value;
            }
        }

        private void Log(string msg, bool includeThreadInfo)
        {
            // Checked before the lock, so a write started just before disabling may still
            // complete.
            if (!enabled)
                return;
           
            lock (o)
            {
                // The file is opened and closed for each message so that it is never held open
                // between writes. The lock is shared by all trace files, since they may share a
                // file name.
                fileStream = new FileStream(fileName, FileMode.Append, FileAccess.Write);

                using (fileStream)
                {
                    string output = "";
                    if (includeThreadInfo)
                        output = Thread.CurrentThread.ManagedThreadId.ToString() + " | " + DateTime.Now.ToString("dd/MMM/yyyy hh:mm:ss:fffffff") + " | ";

                    // A new file receives no byte-order mark here because GetBytes does not emit
                    // the preamble.
                    byte[] buffer = new UTF8Encoding(true).GetBytes(output + new string(' ', indent) + msg + "\r\n");
                    fileStream.Write(buffer, 0, buffer.Length);
                    fileStream.Flush();
                    fileStream.Close();
                }
            }
        }

        /// <summary>
        /// Increments the indent size which is used when adding messages to the trace.
        /// </summary>
        public void Indent()
        {
            indent++;
        }

        /// <summary>
        /// Decrements the indent size which is used when adding messages to the trace.
        /// </summary>
        public void Unindent()
        {
            // The indent never goes below zero. Each level adds one space.
            if (indent > 0)
                indent--;
        }

        /// <summary>
        /// Resets the indent value which is used when adding messages to the trace to zero.
        /// </summary>
        public void ResetIndent()
        {
            indent = 0;
        }

        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                this.fileName = value;
            }
        }

        /// <summary>
        /// Adds a message to the trace.
        /// </summary>
        /// <param name="msg">The message to add.</param>
        public void AddMessage(string msg)
        {
            Log(msg, true);
        }

        /// <summary>
        /// Adds a message to the trace.
        /// </summary>
        /// <param name="msg">The message to add.</param>
        /// <param name="includeThreadInfo">Whether or not to include thread information in the message, including the DateTime.</param>
        public void AddMessage(string msg, bool includeThreadInfo)
        {
            Log(msg, includeThreadInfo);
        }
    } // End of QTraceFile class
} // End Of namespace
