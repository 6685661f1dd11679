/*
 * Builds plain-text diagnostic reports about the running process: one with memory, time and thread
 * figures, and one listing every loaded module with file version details. Each method collects
 * lines in a StringBuilder and catches any exception. On failure it appends the exception type,
 * the message of the exception and of each inner exception, and the stack trace, so the caller
 * gets text rather than the exception. Lines written before a failure stay in the output.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.IO;

namespace Shared
{
    public static class QuestUtilities
    {
        public static string GetProcessInformation()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                // Each property read queries the live process. A read that throws jumps to the
                // catch block, and the remaining figures are left out.
                Process currentProcess = Process.GetCurrentProcess();
                sb.AppendLine("Retrieve process Information from : " + currentProcess.ProcessName.ToString());
                sb.AppendLine("PrivateMemorySize64               : " + currentProcess.PrivateMemorySize64.ToString());
                sb.AppendLine("MaxWorkingSet                     : " + currentProcess.MaxWorkingSet.ToString());
                sb.AppendLine("MinWorkingSet                     : " + currentProcess.MinWorkingSet.ToString());
                sb.AppendLine("NonpagedSystemMemorySize64        : " + currentProcess.NonpagedSystemMemorySize64.ToString());
                sb.AppendLine("PagedMemorySize64                 : " + currentProcess.PagedMemorySize64.ToString());
                sb.AppendLine("PagedSystemMemorySize64           : " + currentProcess.PagedSystemMemorySize64.ToString());
                sb.AppendLine("PeakPagedMemorySize64             : " + currentProcess.PeakPagedMemorySize64.ToString());
                sb.AppendLine("PeakVirtualMemorySize64           : " + currentProcess.PeakVirtualMemorySize64.ToString());
                sb.AppendLine("PeakWorkingSet64                  : " + currentProcess.PeakWorkingSet64.ToString());
                sb.AppendLine("PrivateMemorySize64               : " + currentProcess.PrivateMemorySize64.ToString());
                sb.AppendLine("StartTime                         : " + currentProcess.StartTime.ToString("dd-MM-yyyy hh:mm:ss"));
                sb.AppendLine("Threads.Count                     : " + currentProcess.Threads.Count.ToString());
                sb.AppendLine("TotalProcessorTime                : " + currentProcess.TotalProcessorTime.ToString());
                sb.AppendLine("UserProcessorTime                 : " + currentProcess.UserProcessorTime.ToString());
                sb.AppendLine("VirtualMemorySize64               : " + currentProcess.VirtualMemorySize64.ToString());
                sb.AppendLine("WorkingSet64                      : " + currentProcess.WorkingSet64.ToString());
                // A trailing blank line separates this block from any text that follows.
                sb.AppendLine("");
            }
            catch (Exception ex)
            {
                // The error block is a type-name line, then one line per message from outer to
                // innermost, then the stack. For example, an outer "A" wrapping "B" adds
                // "IOException :", "A", "B", "Stack Trace:" and the trace.
                sb.AppendLine(String.Format("{0} :", ex.GetType().Name));
                Exception otherEx = ex;
                while (otherEx != null)
                {
                    sb.AppendLine(otherEx.Message);
                    otherEx = otherEx.InnerException;
                }
                sb.AppendLine("Stack Trace:");
                sb.AppendLine(ex.StackTrace);
            }
            return sb.ToString();
        }
        private static String ValidateString(string strInput)
        {
            String Result;
            // Null, empty or whitespace-only input becomes "NA"; for example, "  " gives "NA",
            // while " x " is returned unchanged and untrimmed.
            if ((strInput == null) || (strInput.Trim().Equals(String.Empty)))
            {
                Result = "NA";
            }
            else
            {
                Result = strInput;
            }
            return Result;
        }
        public static string GetModuleInformation()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                Process currentProcess = Process.GetCurrentProcess();
                sb.AppendLine("Retrieve modules from " + currentProcess.ProcessName.ToString());

                // Modules covers every module the system reports for this process, native DLLs
                // included.
                ProcessModuleCollection modules = currentProcess.Modules;
                foreach (ProcessModule module in modules)
                {
                    sb.AppendLine("");
                    sb.AppendLine("ModuleName             : " + module.ModuleName);
                    // Version details are read only for modules whose file exists on disk;
                    // otherwise a single 'does not exist' line is written instead.
                    if (File.Exists(module.FileName.ToString()))
                    {
                        // Version resource fields can be null, and ValidateString turns those into
                        // NA.
                        sb.AppendLine("File Version           : " + ValidateString(module.FileVersionInfo.FileVersion));
                        sb.AppendLine("File Size              : " + ValidateString(module.ModuleMemorySize.ToString()));
                        sb.AppendLine("File Name              : " + ValidateString(module.FileName));
                        System.IO.FileInfo fi = new System.IO.FileInfo(module.FileName.ToString());
                        // The modification time comes from the file system, not from the version
                        // resource.
                        sb.AppendLine("File Modification Date : " + fi.LastWriteTime.ToString("dd-MM-yyyy hh:mm:ss"));
                        sb.AppendLine("File Description       : " + ValidateString(module.FileVersionInfo.FileDescription));
                        sb.AppendLine("Product Name           : " + ValidateString(module.FileVersionInfo.ProductName));
                        sb.AppendLine("Product Version        : " + ValidateString(module.FileVersionInfo.ProductVersion));
                    }
                    else
                    {
                        sb.AppendLine(String.Format("File '{0}' does not exist.", module.FileName.ToString()));
                    }
                    // Each module block starts and ends with a blank line, so consecutive modules
                    // are separated by two.
                    sb.AppendLine("");
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine(String.Format("{0} :", ex.GetType().Name));
                Exception otherEx = ex;
                while (otherEx != null)
                {
                    sb.AppendLine(otherEx.Message);
                    otherEx = otherEx.InnerException;
                }
                sb.AppendLine("Stack Trace:");
                sb.AppendLine(ex.StackTrace);
            }
            return sb.ToString();
        }
    }
}
