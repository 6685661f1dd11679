using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace LorleFen.Shared.Common
{
    /// <summary>
    /// This is a .Net only trace class that emulates the C-library QSFTTRACE tracing library
    /// </summary>
    public class QTrace
    {
        #region Private Class-level data
        private Dictionary<string,QTraceFile> traceFiles;
        bool tracingEnabled;
        private string tracePath = "";
        private string traceFileName = "";
        /// <summary>
        /// A single static lock guards every call into the singleton, because the trace file
        /// dictionary and the path fields are not thread-safe.
        /// </summary>
        private static readonly object locker = new object();
        #endregion

        #region Public Constructor
        public QTrace()
        {
            traceFiles = new Dictionary<string, QTraceFile>();
            tracingEnabled = false;
        }
        #endregion

        #region Public Class-level Method: TracingEnabled Property
        public static bool TracingEnabled
        {
            get
            {
                lock (locker)
                {
                    // The static API always works on the one shared QSingleton instance, so all
                    // assemblies share one enabled flag and one dictionary of trace files.
                    return QSingleton<QTrace>.Instance.GetTracingEnabled();
                }
            }

            set
            {
                lock (locker)
                {
                    QSingleton<QTrace>.Instance.SetTracingEnabled(value);
                }
            }
        }
        #endregion

        #region Public Class-level Method: SetTraceLocation

        public static void SetTraceLocation(string path, string traceFileName)
        {
            // Find out who is calling this
            Assembly callingAssembly = Assembly.GetCallingAssembly();
            lock (locker)
            {
                QSingleton<QTrace>.Instance.UpdateTraceFilesPath(callingAssembly, path, traceFileName);
            }
        }

        #endregion

        #region Public Class-level Method: GetTraceFile
        public static IQTraceFile GetTraceFile(string traceName)
        {
            IQTraceFile retVal;
            lock (locker)
            {
                // Find out who is calling this
                Assembly callingAssembly = Assembly.GetCallingAssembly();
                retVal = QSingleton<QTrace>.Instance.GetTraceFileByName(callingAssembly, traceName);
            }
            return retVal;
        }
        #endregion

        #region Public instance-level GetTraceFileByName Method

        public IQTraceFile GetTraceFileByName(Assembly callingAssembly, string traceName)
        {
            QTraceFile retVal;
            // See if we have already created this trace file object in our Hash
            bool looked = traceFiles.TryGetValue(traceName, out retVal);
            if (looked == false)
            {
                // If not, then create it and add it to the Hash
                retVal = new QTraceFile(this,traceName);
                traceFiles.Add(traceName, retVal);
                // New files get the default name first. A path set earlier then replaces it, so
                // files created after SetTraceLocation follow the same location.
                SetTraceFileDefaultPath(callingAssembly, retVal);
                if (tracePath != "")
                {
                    UpdateTraceFilesPath(callingAssembly, tracePath, traceFileName);
                }
                // New files take on the current global enabled state.
                retVal.Enabled = tracingEnabled;
            }
            return retVal;
        }
        #endregion

        #region Private Instance-level Methods
        private bool GetTracingEnabled()
        {
            return tracingEnabled;
        }

        private void SetTracingEnabled(bool value)
        {
            tracingEnabled = value;

            // Update all of our trace files objects
            foreach (QTraceFile qtf in traceFiles.Values)
            {
                qtf.Enabled = tracingEnabled;
            }
        }

        private string GetDefaultTracePath(Assembly callingAssembly)
        {           
         return Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
        }

        // This method sets the tracing output filename to the application default location
        private void SetTraceFileDefaultPath(Assembly callingAssembly, QTraceFile traceFile)
        {         
            // Set tracing output filename to the application default location
            if (callingAssembly == null)
            {
                // Passing a message as the single argument makes it the parameter name, not the
                // message.
                throw new ArgumentNullException("The callingAssembly parameter must be specified");
            }

            string tracePath = this.tracePath;
            if (tracePath=="")
            {
                tracePath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            }

            // The assembly's full display name becomes the log file name, for example "MyLib,
            // Version=..., Culture=neutral, PublicKeyToken=null.log".
            traceFile.FileName = Path.Combine(tracePath, callingAssembly.FullName + ".log");
        }

        // This method sets the tracing output file's path and filename.
        private void UpdateTraceFilesPath(Assembly callingAssembly, string directory, string traceFileName)
        {
            // A null or empty directory falls back to the folder of the process executable.
            if (directory == null || directory == "")
            {
                // Set tracing output filename to the application default location
                directory = GetDefaultTracePath(callingAssembly);
            }

            // Store the new tracePath for new trace objects to be created later.
            tracePath = directory;
            this.traceFileName = traceFileName;

            // Update the filenames for the tracing output files.
            foreach (QTraceFile qtf in traceFiles.Values)
            {
                // If we have a trace file name to use, then use that, 
                // else use the existing filename extracted from the object
                string filename;
                // A non-empty traceFileName sends every trace file to that one file; otherwise
                // each keeps its own file name in the new directory. A null traceFileName also
                // takes the first branch, and Path.Combine then gets null.
                if (traceFileName!="")
                {
                    filename = traceFileName;
                }
                else
                {
                    filename = Path.GetFileName(qtf.FileName);
                }
                qtf.FileName = Path.Combine(directory,filename); 
            }
        }
        #endregion
    }

    /// <summary>
    /// Internal implementation of tracing
    /// </summary>
    class QTraceFile : IQTraceFile
    {
        #region Private class-level data
        QTrace syvetoTrace;
        string name;
        bool enabled;
        int indent;
        private string fileName = "";
        FileStream fileStream;
        // Shared by every trace file object, since several of them may write to the same file.
        static readonly object o = new Object();
        #endregion

        #region Public Constructor
        public QTraceFile(QTrace syvetoTrace, string name)
        {
            this.syvetoTrace = syvetoTrace;
            this.name = name;
        }
        #endregion

        #region Private Instance-level methods

        private void Log(string msg, bool includeThreadInfo)
        {
            if (enabled)
            {
                // The lock shared by all trace files covers opening and appending; the file is reopened and closed
                // for each message, so every line goes straight to disk.
                lock (o)
                {
                    // Get an exclusive lock on the output file and get the FileStream object
                    // Open the FileStream with 'append' option
                    fileStream = File.Open(fileName, FileMode.Append, FileAccess.Write);
                    using (FileStream fs = fileStream)
                    {
                        string threadMsg = "";

                        if (includeThreadInfo == true)
                        {
                            // The "hh" format gives a 12-hour clock with no AM or PM marker.
                            threadMsg = Thread.CurrentThread.ManagedThreadId.ToString() + " | " + DateTime.Now.ToString("dd/MMM/yyyy hh:mm:ss:fffffff") + " | ";
                        }

                        // Create the message to add to the file and store it in a byte list
                        byte[] bpMsg;
                        // A new UTF8Encoding(true) still gets no preamble from GetBytes, so no BOM
                        // is written in the middle of the file.
                        bpMsg = (new UTF8Encoding(true)).GetBytes(threadMsg + new string(' ', indent) + msg + "\r\n");

                        // Add the message to the file and force a Flush()
                        fileStream.Write(bpMsg, 0, bpMsg.Length);
                        fileStream.Flush();
                        fileStream.Close();
                    }
                }
            }
        }
        #endregion

        #region Public Instance-level Methods
        public void Indent()
        {
            // Each indent level adds one space before later messages. Indent is not guarded by the
            // lock, so threads that share a trace file share this indent level.
            indent++;
        }

        public void Unindent()
        {
            // Unindent never drops below zero, so extra calls do no harm.
            if (indent > 0)
            {
                indent--;
            }
        }

        public void ResetIndent()
        {
            indent = 0;
        }
        #endregion

        #region Public Instance-level Property Methods: Enabled,Name,FileName

        /// <summary>
        /// Allows setting or getting the value of the Enabled property on this instance of the trace file
        /// </summary>
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
#endregion

        #region Public Methods: AddMessage

        /// <summary>
        /// This method uses the Log function to send the message to the tracing output file
        /// </summary>
        public void AddMessage(string msg)
        {
            // This overload always includes the thread id and timestamp prefix.
            Log(msg, true);
        }

        public void AddMessage(string msg, bool includeThreadInfo)
        {
            Log(msg, includeThreadInfo);
        }
        #endregion 
            
    }

    /// <summary>
    /// Public interface of a trace file
    /// </summary>
    public interface IQTraceFile
    {
        bool Enabled { get; set; }
        string Name { get; }
        string FileName { get; set; }
        void AddMessage(string msg);
        void AddMessage(string msg, bool includeThreadInfo);
        void Indent();
        void Unindent();
        void ResetIndent();
    }
}
