using System;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;

namespace LorleFen.Shared.Common
{
    /// <summary>
    /// Starts external programs with an optional wait.
    /// </summary>
    public class QProcess
    {
        // Error codes taken from "PsAPI -> PInvoke Sample" page on the MSDN site.
        private const int ERROR_FILE_NOT_FOUND = 2;
        private const int ERROR_ACCESS_DENIED = 5;

        /// <summary>
        /// Defines wait behaviour for a process.
        /// </summary>
        public enum WaitForProcess
        {
            DontWaitForProcess = 0,
            WaitForGuiProcessToIdle = 1,
            WaitUntilProcessExits = 2
        }

        /// <summary>
        /// Kicks off the specified process, and waits for it to complete, using the given wait method.
        /// </summary>
        /// <param name="fileName">The name and path of the application to start.</param>
        /// <param name="arguments">The arguments to pass to the application which is started.</param>
        /// <param name="waitType">A constant defining how the process shoud wait for the created process.</param>
        /// <returns>The process which was created.</returns>
        public static Process CreateProcess(string fileName, string arguments, WaitForProcess waitType)
        {
            return (CreateProcess(fileName, arguments, false, waitType));
        }

        /// <summary>
        /// Kicks off the specified process, and waits for it to complete, using the given wait method.
        /// </summary>
        /// <param name="fileName">The name and path of the application to start.</param>
        /// <param name="arguments">The arguments to pass to the application which is started.</param>
        /// <param name="createNoWindow">Whether or not the created process should use a system window or not.</param>
        /// <param name="waitType">A constant defining how the process shoud wait for the created process.</param>
        /// <returns>The process which was created.</returns>
        public static Process CreateProcess(string fileName, string arguments, bool createNoWindow, WaitForProcess waitType)
        {
            Process process = new Process();

            try
            {
                // Configure the process to launch:
                process.StartInfo.FileName = fileName;
                process.StartInfo.Arguments = arguments;
                process.StartInfo.CreateNoWindow = createNoWindow;

                // Start the process:
                process.Start();

                // Wait for the process, as requested:
                switch (waitType)
                {
                    case WaitForProcess.WaitForGuiProcessToIdle:
                        // Throws InvalidOperationException if the process has no graphical
                        // interface or message loop.
                        process.WaitForInputIdle();
                        break;
                    case WaitForProcess.WaitUntilProcessExits:
                        // Blocks with no timeout.
                        process.WaitForExit();
                        break;
                    case WaitForProcess.DontWaitForProcess:
                    default:
                        break;
                }

                return (process);
            }
            catch (Win32Exception e)
            {
                // Check for file not found, and handle as necessary:
                if (e.NativeErrorCode == ERROR_FILE_NOT_FOUND)
                    throw new FileNotFoundException(String.Format("Could not find the file \"{0}\".", fileName), fileName, e);
                else if (e.NativeErrorCode == ERROR_ACCESS_DENIED)
                    throw new ApplicationException(String.Format("Access Denied : Unable to start the process \"{0}\".", fileName), e);
                else
                    throw;
            }
        }
    }
}
