using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Diagnostics;

namespace LorleFen.Shared.Common
{
	/// <summary>
	/// Provides tracing facilities.
	/// </summary>
	public class QTrace
	{
		/// <summary>
		/// Provides the locking object for threading operations.
		/// </summary>
		private static readonly object locker = new object();

        /// <summary>
        /// Constructed only through QSingleton, so all static members share one instance and one
        /// set of trace files.
        /// </summary>
        public QTrace()
		{
			traceFiles = new System.Collections.Generic.Dictionary<string, QTraceFile>();
			tracingEnabled = false;
		}

		/// <summary>
		/// Sets or gets whe the QTrace mechanism should be enabled.
		/// </summary>
		public static bool TracingEnabled
		{
			// Every access to the shared instance goes through the single static lock, which is
			// what makes the dictionary and the path fields thread-safe.
			get
			{
				lock (locker)
				{
					return (QSingleton<QTrace>.Instance.GetTracingEnabled());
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

        /// <summary>
        /// Sets the location which trace files are to be written to.
        /// </summary>
        /// <param name="path">The path where all trace files should be written to.</param>
        ///<param name="traceFileName">The name of the file to be used to log all trace files.  Parameter ignored if set to empty string</param>
        public static void SetTraceLocation(string path, string traceFileName)
        {
            // The calling assembly is captured for default file naming. Calls from inside this
            // assembly are rejected because that would name the log after this library.
            Assembly callingAssembly = Assembly.GetCallingAssembly();
            if (callingAssembly == Assembly.GetExecutingAssembly())
                throw new ApplicationException("This method should not be called from the current assembly.");

            lock (locker)
            {
                QSingleton<QTrace>.Instance.UpdateTraceFilesPath(callingAssembly, path, traceFileName);
            }
        }

        /// <summary>
        /// Gets an instance of an IQTraceFile object, which provides a trace file output facility.
        /// </summary>
        public static IQTraceFile GetTraceFile(string traceName)
        {
            // The same traceName returns the same object regardless of the calling assembly. The
            // first caller decides the default file name.
            lock (locker)
            {
                return (QSingleton<QTrace>.Instance.GetTraceFileByName(Assembly.GetCallingAssembly(), traceName));
            }
        }

        #region " Private Methods "
        /// <summary>
        /// Public, but only called under the static lock; direct callers bypass that locking. A new
        /// file gets the current enabled state and path.
        /// </summary>
        public IQTraceFile GetTraceFileByName(Assembly callingAssembly, string traceName)
        {
            QTraceFile file;

            if (!traceFiles.TryGetValue(traceName, out file))
            {
                file = new QTraceFile(this, traceName);
                traceFiles.Add(traceName, file);
                SetTraceFileDefaultPath(callingAssembly, file);

                // Update the trace file path if it has been updated by SetTracePath().
                if (tracePath != "")
                    UpdateTraceFilesPath(callingAssembly, tracePath, traceFileName);

                // Update the given trace file item with its enabled status.
                file.Enabled = tracingEnabled;
            }

            return (file);
        }

        private bool GetTracingEnabled()
        {
            return (this.tracingEnabled);
        }

        private void SetTracingEnabled(bool value)
        {
            tracingEnabled = value;

            foreach (QTraceFile file in traceFiles.Values)
                file.Enabled = tracingEnabled;
        }

        private string GetDefaultTracePath(Assembly callingAssembly)
        {
            // Although this just returns the path to the executing module, should this class be used by other modules, they 
            // may override it.
            return (Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName));
        }

        private void SetTraceFileDefaultPath(Assembly callingAssembly, QTraceFile traceFile)
        {
            if (callingAssembly == null)
                throw new ArgumentNullException("The callingAssembly parameter must be specified");
            
            // Determine if the application has requested to use a particular path for 
            // all newly created trace files, or if it should just use the path of the executing module.
            string path = tracePath;
            if (path == "")
                path = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);

            // The default file name is the assembly's full display name plus .log, inside the
            // configured path or beside the main module.
            traceFile.FileName = Path.Combine(path, callingAssembly.FullName + ".log");
        }

        /// <summary>
        /// A null or empty directory falls back to the main module's folder. A non-empty
        /// traceFileName makes every trace file write to the same file.
        /// </summary>
        private void UpdateTraceFilesPath(Assembly callingAssembly, string directory, string traceFileName)
        {
            if (directory == null || directory == "")
                directory = GetDefaultTracePath(callingAssembly);

            tracePath = directory;
            this.traceFileName = traceFileName;

            foreach (QTraceFile file in traceFiles.Values)
            {
                string fileName;

                if (traceFileName != "")
                    fileName = traceFileName;
                else
                    fileName = Path.GetFileName(file.FileName);

                file.FileName = Path.Combine(directory, fileName);
            }
        }
        #endregion

        #region " Private Variables "
        private Dictionary<string, QTraceFile> traceFiles;
        private bool tracingEnabled;
        private string tracePath = "";
        private string traceFileName = "";
        #endregion
    }
}
