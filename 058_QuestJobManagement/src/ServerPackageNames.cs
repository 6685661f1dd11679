/*
 * Static read-only name strings grouped in four feature classes. Every member is static, so the
 * public empty constructors create instances that carry nothing.
 */
using System;

namespace Quest.JobManagement
{
	/// <summary>
	/// Each value here equals its field name.
	/// </summary>
	public class LogShipping
	{
		public static readonly String LSAlert = "LSAlert";
		public static readonly String LSBackup = "LSBackup";
		public static readonly String LSCopy = "LSCopy";
		public static readonly String LSRestore = "LSRestore";
		public LogShipping()
		{
		}
	}

    public class LiteSpeed
    {
        /// <summary>
        /// Values contain spaces and do not always mirror the field name: the analysis field's
        /// value ends in Analyzer, and the statistics field's value is a longer phrase.
        /// </summary>
        public static readonly String LiteSpeed_Log_Shipping_Backup = "LiteSpeed Log Shipping Backup";
        public static readonly String LiteSpeed_Log_Shipping_Restore = "LiteSpeed Log Shipping Restore";
        public static readonly String LiteSpeed_Log_Shipping_File_Cleanup = "LiteSpeed Log Shipping File Cleanup";
        public static readonly String LiteSpeed_Log_Shipping_File_Copy = "LiteSpeed Log Shipping File Copy";
        public static readonly String LiteSpeed_Analysis = "LiteSpeed Analyzer";
        public static readonly String LiteSpeed_Backup = "LiteSpeed Backup";
        public static readonly String LiteSpeed_Restore = "LiteSpeed Restore";
        public static readonly String LiteSpeed_Update_Native_Statistics = "LiteSpeed for SQL Server Update Native Backup statistics";

        public LiteSpeed()
        {

        }
    }

    public class CapacityManager
    {
        public static readonly String qcm_CollectDataJob = "qcm_CollectDataJob";
        public static readonly String qcm_sgr_Capacity = "qcm_sgr_Capacity";

        public CapacityManager()
        {

        }
    }

    public class MaintainPlan
    {
        /// <summary>
        /// The value is "MaintainPlan", without the SQL_ prefix of the field name.
        /// </summary>
        public static readonly String SQL_MaintainPlan = "MaintainPlan";
        public MaintainPlan()
        {
        }
    }

}
