/*
 * Checks whether enough memory and disk space remain to continue, returning false and appending a
 * readable sentence for each problem found. Memory figures come from GlobalMemoryStatusEx through
 * the MemoryStatus struct, and the disk check uses DriveInfo on a path. ResourcesOK runs the
 * memory check first and checks the disk only when memory passed. As a result, the message
 * describes either memory problems or disk problems, never both.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;

namespace Quest.Toad.Util {
    public static class ResourceCheck {
        /// <summary>
        /// Field order and types follow the native MEMORYSTATUSEX layout, because the struct is
        /// filled in place by the native call.
        /// </summary>
        private struct MemoryStatus {
            public uint Length;
            public uint MemoryLoad;
            public ulong TotalPhysical;
            public ulong AvailablePhysical;
            public ulong TotalPageFile;
            public ulong AvailablePageFile;
            public ulong TotalVirtual;
            public ulong AvailableVirtual;
            public ulong AvailableExtendedVirtual;
        }

        /// <summary>
        /// EntryPoint binds the managed name GlobalMemoryStatus to the GlobalMemoryStatusEx export.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GlobalMemoryStatusEx")]
        static extern void GlobalMemoryStatus(ref MemoryStatus stat);

        private static bool MemResourcesOk(ref string message) {
            bool resourcesOk = true;
            // The message is reset here, and every later check only appends to it.
            message = string.Empty;
            MemoryStatus memStat = new MemoryStatus();
            // The native call requires Length to hold the struct size before it fills the other
            // fields.
            memStat.Length = (uint)Marshal.SizeOf(typeof(MemoryStatus));
            GlobalMemoryStatus(ref memStat);
            // Check if we have enough RAM
            // Want to have 20% of the virtual memory available
            double var = memStat.TotalVirtual * 0.2;
            int vSpace;
            if (memStat.AvailableVirtual < var) {
                message = "Program memory is too low. ";
                try {
                    // Whole megabytes are reported, rounded down. If the conversion or lookup
                    // fails, only the first sentence remains.
                    vSpace =  Convert.ToInt32(memStat.AvailableVirtual / (1024 * 1024));
                    message += Global.GetString(typeof(ResourceCheck), "{0} MBs available. Reduce size of work load or increase RAM. ", vSpace);
                } 
                catch { 
                // Swallow, Do nothing
                }

                resourcesOk = false;
            }
            // Check Page Space
            
            var = memStat.TotalPageFile * 0.2;
            if (memStat.AvailablePageFile < var) {
                message += "Physical Memory is low (Paging). ";
                try {
                    // A failure to read the performance counter drops the percentage sentence but
                    // keeps the warning.
                    PerformanceCounter ramPC = new PerformanceCounter("Memory", "% Committed Bytes In Use");
                    message += String.Format("Committed Total Percentage {0}%. Increase Page File size. ", Math.Round(ramPC.NextValue()));
                } 
                catch { 
                // Swallow, Do nothing
                }
                resourcesOk = false;
            }
            // MemoryLoad is the percentage of physical memory in use, and 98 or above fails.
            if (memStat.MemoryLoad > 97) {
                message += Global.GetString(typeof(ResourceCheck), "Memory Load is {0}% and is too high to continue processing. ", memStat.MemoryLoad);
                resourcesOk = false;
            }
            return resourcesOk;
        }

        private static bool DiskSpaceOK(string driveName, ref string message) {
            bool resourcesOk = true;
            try {
                // A null or empty drive skips the disk check.
                if (string.IsNullOrEmpty(driveName)) {
                    return true;
                }

                // Get the full path of where we are storing data to check the disk space
                string storagePath = Path.GetFullPath(driveName);

                // Get drive space information 
                DriveInfo diskSpace = new DriveInfo(storagePath);

                // The 50 MB of disk space requirement
                if (diskSpace.AvailableFreeSpace < (50 * 1024 * 1024)) {
                    message += Global.GetString(typeof(ResourceCheck), "Low Disk Space. ");
                    // The division is done in whole numbers, so 30,000,000 bytes free is reported
                    // as 28.
                    double mb = Math.Round(Convert.ToDouble(diskSpace.AvailableFreeSpace / (1024 * 1024)));
                    message += Global.GetString(typeof(ResourceCheck), "{0} MBs of disk space available. Delete some files or use Disk Cleanup. ", mb);
                    resourcesOk = false;
                }
            }
            catch {
                // Swallow Just checking resources
            }
            return resourcesOk;
        }

        /// <summary>
        /// Runs only the memory check, with no disk check.
        /// </summary>
        public static bool MemoryResourcesOk(ref string message) {
            return MemResourcesOk(ref message);
        }

        /// <summary>
        /// Because the disk check runs only after the memory check passes, a memory failure returns
        /// before any disk problem is reported.
        /// </summary>
        public static bool ResourcesOK( string drive, ref string message) {
            bool resourcesOk = true;
            resourcesOk = MemResourcesOk(ref message);
            if (resourcesOk) {
                resourcesOk = DiskSpaceOK(drive, ref message);
            }
            return resourcesOk;
        }
    }
}
