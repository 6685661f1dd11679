/*
 * Lists the machine's processes through the WMI Win32_Process class as plain WMIProcess objects.
 * GetWMIProcesses is an iterator, so the WMI query runs only when enumeration starts, and each
 * object is built as the caller advances. Missing string properties become empty strings, a
 * missing creation date becomes DateTime.MinValue, and missing ids become 0, so no property is
 * ever null.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace Quest.Toad.WindowsManagement
{
    public class WMIProcess
    {
        /// <summary>
        /// Private constructor: instances come only from GetWMIProcesses.
        /// </summary>
        private WMIProcess() { }
        public string Name { get; set; }
        public string CommandLine { get; set; }
        public int ProcessID { get; set; }
        public int ParentProcessID { get; set; }
        public string Caption { get; set; }
        public DateTime CreationDateTime { get; set; }
        public string Description { get; set; }
        public string ExecutablePath { get; set; }
        public string Handle { get; set; }

        public static IEnumerable<WMIProcess> GetWMIProcesses()
        {
            ManagementClass mgtClass = new ManagementClass("win32_process");

            foreach (ManagementBaseObject mgtObject in mgtClass.GetInstances())
            {
                // The ids are unboxed as uint before the cast to int, matching how WMI returns
                // them. CreationDate arrives as a WMI datetime string that
                // ManagementDateTimeConverter turns into a local DateTime.
                yield return new WMIProcess()
                {
                    Caption = mgtObject["Caption"] == null ? String.Empty : mgtObject["Caption"].ToString(),
                    CommandLine = mgtObject["CommandLine"] == null ? String.Empty : mgtObject["CommandLine"].ToString(),
                    Description = mgtObject["Description"] == null ? String.Empty : mgtObject["Description"].ToString(),
                    ExecutablePath = mgtObject["ExecutablePath"] == null ? String.Empty : mgtObject["ExecutablePath"].ToString(),
                    Handle =mgtObject["Handle"] == null ? String.Empty : mgtObject["Handle"].ToString(),
                    Name = mgtObject["Name"] == null ? String.Empty : mgtObject["Name"].ToString(),
                    CreationDateTime = mgtObject["CreationDate"] == null ? DateTime.MinValue: ManagementDateTimeConverter.ToDateTime(mgtObject["CreationDate"].ToString()),
                    ProcessID = mgtObject["ProcessID"] == null ? 0 : (int)(uint)mgtObject["ProcessID"],
                    ParentProcessID = mgtObject["ParentProcessID"] == null ? 0 : (int)(uint)mgtObject["ParentProcessID"]
                };
            }
        }
    }
}
