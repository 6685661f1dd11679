/*
 * Wraps the Windows network API to list machines on the network and to read the details of one
 * machine, copying each native level-101 record into a read-only ServerInfo. FindServers calls
 * NetServerEnum, walks the returned buffer one SERVER_INFO_101 at a time, frees the buffer and
 * sorts the results by name through CompareTo. GetServerInfo does the same for a single machine
 * through NetServerGetInfo. The registry methods read server names from groups under a fixed key
 * in the current user's hive through RegistryHelper. Failures come back as null or an empty array
 * rather than as exceptions.
 */
namespace Quest.DBAdmin.Common.Sys.NetworkUtils
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using Microsoft;

    public class ServerInfo : IComparable
    {
        #region Code

        #region Constants


        /// <summary>
        /// Tested in FindServers alongside success: it marks a list cut short, and
        /// the entries read so far are still used.
        /// </summary>
        private const int ERROR_MORE_DATA = 234;

        /// <summary>
        /// Passed as prefmaxlen: -1 asks NetServerEnum to allocate a buffer big enough for all the
        /// data rather than a capped size.
        /// </summary>
        private const int MAX_PREFERRED_LENGTH = -1;


        #endregion

        #region Variables


        private string comment;

        private string name;

        private int platform_id;

        private ServerType type;

        private int version_major;

        private int version_minor;


        #endregion

        #region Operations


        /// <summary>
        /// Called once the records have been copied out, to release the buffer the other two calls
        /// allocate.
        /// </summary>
        [DllImport("Netapi32.dll")]
        private static extern int NetApiBufferFree(IntPtr bufptr);

        /// <summary>
        /// Level 101 fixes the record layout to SERVER_INFO_101. servertype is a ServerType bit
        /// mask, and the buffer and the read and total counts come back through out parameters.
        /// </summary>
        [DllImport("Netapi32.dll")]
        private static extern int NetServerEnum(IntPtr servername, int level, out IntPtr bufptr,
            int prefmaxlen, out int entriesread, out int totalentries, int servertype, IntPtr domain,
            int resume_handle);

        [DllImport("Netapi32.dll")]
        private static extern int NetServerGetInfo(IntPtr servername, int level, out IntPtr bufptr);


        #endregion

        #region Helpers


        /// <summary>
        /// Mirrors the native record field for field. Sequential layout and Unicode strings let
        /// PtrToStructure read each entry at the right offsets, so the field order must not change.
        /// Its Marshal.SizeOf is also the step between entries in the enumeration buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        private struct SERVER_INFO_101
        {
            public int sv101_platform_id;

            public string sv101_name;

            public int sv101_version_major;

            public int sv101_version_minor;

            public int sv101_type;

            public string sv101_comment;
        }


        /// <summary>
        /// Bits of the servertype mask, which can be OR-ed to ask for several kinds at once, e.g.
        /// SERVER | SQLSERVER is 2 + 4 = 6. DOMAIN_ENUM is the top bit written as a negative int,
        /// and ALL (-1) has all 32 bits set.
        /// </summary>
        [Flags]
        public enum ServerType
        {
            WORKSTATION = 1,

            SERVER = 2,

            SQLSERVER = 4,

            DOMAIN_CTRL = 8,

            DOMAIN_BAKCTRL = 16,

            TIME_SOURCE = 32,

            AFP = 64,

            NOVELL = 128,

            DOMAIN_MEMBER = 256,

            PRINTQ_SERVER = 512,

            DIALIN_SERVER = 1024,

            XENIX_SERVER = 2048,

            NT = 4096,

            WFW = 8192,

            SERVER_MFPN = 16384,

            SERVER_NT = 32768,

            POTENTIAL_BROWSER = 65536,

            BACKUP_BROWSER = 131072,

            MASTER_BROWSER = 262144,

            DOMAIN_MASTER = 524288,

            SERVER_OSF = 1048576,

            SERVER_VMS = 2097152,

            WINDOWS = 4194304,

            DFS = 8388608,

            CLUSTER_NT = 16777216,

            TERMINALSERVER = 33554432,

            CLUSTER_VS_NT = 67108864,

            DCE = 268435456,

            ALTERNATE_XPORT = 536870912,

            LOCAL_LIST_ONLY = 1073741824,

            DOMAIN_ENUM = -2147483648,

            ALL = -1
        }


        #endregion

        public static ServerInfo[] FindServers()
        {
            return FindServers(ServerType.ALL, string.Empty);
        }

        public static ServerInfo[] FindServers(ServerType type)
        {
            return FindServers(type, string.Empty);
        }

        /// <summary>
        /// Returns null when the call fails or anything throws, an empty array when no entries came
        /// back, and otherwise the entries sorted by name.
        /// </summary>
        public static ServerInfo[] FindServers(ServerType type, string domain)
        {
            try
            {
                IntPtr ptr;
                int entriesread;
                int ret;
                int totalentries;
                ServerInfo[] info;
                int offset;
                int i;
                SERVER_INFO_101 sid101;
                ptr = IntPtr.Zero;
                entriesread = 0;
                totalentries = 0;
                // An empty domain is sent as a null pointer and any other name as a BSTR. The
                // resume handle of 0 starts the listing at the first entry.
                ret = NetServerEnum(IntPtr.Zero, 101, out ptr, MAX_PREFERRED_LENGTH, out entriesread, out totalentries, (int) type, (domain == string.Empty) ? IntPtr.Zero : Marshal.StringToBSTR(domain), 0);
                if ((ret == 0) || (ret == ERROR_MORE_DATA))
                {
                    if ((ptr != IntPtr.Zero) && (entriesread > 0))
                    {
                        info = new ServerInfo[entriesread];
                        offset = 0;
                        for (i = 0; i < entriesread; i++)
                        {
                            // Entries lie back to back, so entry i starts at ptr + i *
                            // SizeOf(SERVER_INFO_101); with a 40-byte record, the third entry is
                            // read at offset 80. The string fields become managed strings here,
                            // which is why the buffer can be freed afterwards.
                            sid101 = (SERVER_INFO_101) Marshal.PtrToStructure(new IntPtr(ptr.ToInt64() + offset), typeof (SERVER_INFO_101));
                            info[i] = new ServerInfo(sid101);
                            offset += Marshal.SizeOf(typeof (SERVER_INFO_101));
                        }
                    }
                    else
                    {
                        info = new ServerInfo[0];
                    }
                }
                else
                {
                    info = null;
                }
                // Freed after copying, and also when the call failed but still handed back a
                // buffer.
                if (ptr != IntPtr.Zero)
                {
                    NetApiBufferFree(ptr);
                }
                if (info != null)
                {
                    Array.Sort(info);
                }
                return info;
            }
            catch
            {
                return null;
            }
        }

        public static ServerInfo[] FindSqlServers()
        {
            return FindSqlServers(true);
        }

        /// <summary>
        /// Lists machines whose type includes the SQLSERVER bit, with null on failure as in
        /// FindServers.
        /// </summary>
        public static ServerInfo[] FindSqlServers(bool findDescription)
        {
            try
            {
                return FindServers(ServerType.SQLSERVER);
            }
            catch
            {
                return FindServers(ServerType.SQLSERVER);
            }
        }

        /// <summary>
        /// An empty name is sent as a null pointer, which the API takes as the local computer.
        /// Returns null on a non-zero result, a null buffer or any exception.
        /// </summary>
        public static ServerInfo GetServerInfo(string server)
        {
            try
            {
                ServerInfo info;
                IntPtr ptr;
                int ret;
                SERVER_INFO_101 sid101;
                info = null;
                ptr = IntPtr.Zero;
                ret = NetServerGetInfo((server == string.Empty) ? IntPtr.Zero : Marshal.StringToBSTR(server), 101, out ptr);
                if ((ret == 0) && (ptr != IntPtr.Zero))
                {
                    sid101 = (SERVER_INFO_101) Marshal.PtrToStructure(ptr, typeof (SERVER_INFO_101));
                    info = new ServerInfo(sid101);
                }
                if (ptr != IntPtr.Zero)
                {
                    NetApiBufferFree(ptr);
                }
                return info;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Each subkey of the fixed key is a group name. The result is empty if the key is missing
        /// or cannot be read.
        /// </summary>
        public static string[] GetRegisteredGroups()
        {
            try
            {
                return RegistryHelper.GetSubKeyNames(
                    "HKEY_CURRENT_USER\\Software\\Microsoft\\Microsoft SQL Server\\80\\Tools\\SQLEW\\Registered Servers X");
            }
            catch
            {
                return new string[0];
            }
        }

        /// <summary>
        /// Merges the servers of all groups, dropping any name that matches an earlier one when
        /// case is ignored and keeping the first spelling, then sorts. Example: groups ["Srv1"] and
        /// ["SRV1", "Db"] give ["Db", "Srv1"].
        /// </summary>
        public static string[] GetRegisteredServers()
        {
            try
            {
                bool set;
                string val;
                ArrayList sl;
                string[] groups;
                int i;
                string[] servers;
                int i2;
                groups = GetRegisteredGroups();
                sl = new ArrayList();
                for (i = 0; i < groups.Length; ++i)
                {
                    servers = GetRegisteredServers(groups[i]);
                    for (i2 = 0; i2 < servers.Length; ++i2)
                    {
                        set = false;
                        val = servers[i2].ToLower();
                        foreach (string val2 in sl)
                        {
                            if (val2.ToLower() == val)
                            {
                                set = true;
                            }
                        }
                        if (!set)
                        {
                            sl.Add(servers[i2]);
                        }
                    }
                }
                sl.Sort();
                return (string[]) sl.ToArray(typeof (string));
            }
            catch
            {
                return new string[0];
            }
        }

        /// <summary>
        /// Server names are the value names, not the values, of the group's subkey.
        /// </summary>
        public static string[] GetRegisteredServers(string groupName)
        {
            try
            {
                return
                    RegistryHelper.GetValueNames("HKEY_CURRENT_USER\\Software\\Microsoft\\Microsoft SQL Server\\80\\Tools\\SQLEW\\Registered Servers X\\" +
                                                 groupName);
            }
            catch
            {
                return new string[0];
            }
        }

        /// <summary>
        /// The raw type int is cast straight to ServerType, so bits that the enum does not name are
        /// kept.
        /// </summary>
        private ServerInfo(SERVER_INFO_101 info)
        {
            platform_id = info.sv101_platform_id;
            name = info.sv101_name;
            version_major = info.sv101_version_major;
            version_minor = info.sv101_version_minor;
            type = (ServerType) info.sv101_type;
            comment = info.sv101_comment;
        }

        #region IComparable Members

        /// <summary>
        /// Orders by Name ignoring case; obj is expected to be a ServerInfo.
        /// </summary>
        public int CompareTo(object obj)
        {
            return string.Compare(Name, (obj as ServerInfo).Name, true);
        }

        #endregion

        #region Properties


        public string Comment
        {
            get { return comment; }
        }

        public string Name
        {
            get { return name; }
        }

        public int PlatformId
        {
            get { return platform_id; }
        }

        public ServerType Type
        {
            get { return type; }
        }

        public int VersionMajor
        {
            get { return version_major; }
        }

        public int VersionMinor
        {
            get { return version_minor; }
        }


        #endregion

        #endregion
    }
}
