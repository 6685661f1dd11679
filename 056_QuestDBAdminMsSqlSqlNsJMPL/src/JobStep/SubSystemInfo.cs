/*
 * Holds one SQL Agent subsystem's name and description, and works out its SubSystemType once, in
 * the constructor, from the name. The two static methods map between subsystem names and
 * SubSystemType values in both directions. An unrecognised name is logged as a warning and becomes
 * Unknown. An unrecognised type is logged and then throws.
 */
using System;
using System.Resources;

using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;
using Quest.DBAdmin.Common.Sys;


namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep
{
	//Common classes

	//-----------------------------------------
	//<summary>
	//		Information about supported subsystem of a SQL Agent		
	//</summary>
	//-----------------------------------------
    public class SubSystemInfo
    {
        

		#region Others
		/// <summary>
		///ss name
		/// </summary>
        private string m_SubSystemName;

        //<summary>
        //		ss description		
        //</summary>
        //-----------------------------------------
        private string m_Desc;

        /// <summary>
        /// Set only in the constructor. It is SubSystemType.Unknown when the name matches none of
        /// the eight known subsystem names.
        /// </summary>
        private SubSystemType m_Type;

		#endregion

		#region
		public string Description
		{
		    get
		    {
		        return m_Desc;
		    }
		}

		public string SubSystemName
		{
            get { return m_SubSystemName; }
		}

		public SubSystemType Type
		{
		    get
		    {
		        return m_Type;
		    }
		}
		#endregion

		#region

        //<summary>
        //		constructor		
        //</summary>
        //-----------------------------------------
        public SubSystemInfo(string SubSystemName, string Description) 
		{
            m_SubSystemName = SubSystemName;
            m_Desc = Description;
            // An unrecognised name logs a warning here but does not stop construction, so the
            // object still exists with Type Unknown.
            m_Type = ConvertSubSystemToJobStepType(SubSystemName);
		}
		/// <summary>
        /// Overrided method
        /// </summary>
        /// <returns>Return description of subsystem</returns>
		public override string ToString()
		{
            // Returns the description rather than the name, so any list that shows this object by
            // ToString displays the description.
            return m_Desc;
		}

        /// <summary>
        /// Matching is exact and case-sensitive: "TSQL" gives TSQL_Script, but "tsql" or null falls
        /// through to the warning and gives Unknown.
        /// </summary>
        public static SubSystemType ConvertSubSystemToJobStepType(string type)        
        {
            if (type == "TSQL") return SubSystemType.TSQL_Script;
            if (type == "ActiveScripting") return SubSystemType.ActiveX_Script;
            if (type == "CmdExec") return SubSystemType.CmdExec;
            if (type == "Distribution") return SubSystemType.ReplicationDistributor;
            if (type == "LogReader") return SubSystemType.ReplicationLogReader;
            if (type == "Merge") return SubSystemType.ReplicationMerge;
            if (type == "QueueReader") return SubSystemType.ReplicationQueueReader;
            if (type == "Snapshot") return SubSystemType.ReplicationSnapshot;

            // This direction returns Unknown instead of throwing, so callers reading subsystem
            // names need not catch exceptions.
            Settings.Logger.Write(Settings.Resource.JobStepLog.GetResString("UnknownJobStepType") + " " + type, SeverityLevels.Warning);
            return SubSystemType.Unknown;
        }

        /// <summary>
        /// Unknown has no subsystem name, and neither does any other unlisted value, so either one
        /// reaches the throw below after being logged.
        /// </summary>
        public static string ConvertJobStepTypeToSubSystem(SubSystemType type)        
        {
            if (type == SubSystemType.TSQL_Script) return "TSQL";
            if (type == SubSystemType.ActiveX_Script) return "ActiveScripting";
            if (type == SubSystemType.CmdExec) return "CmdExec";
            if (type == SubSystemType.ReplicationDistributor) return "Distribution";
            if (type == SubSystemType.ReplicationLogReader) return "LogReader";
            if (type == SubSystemType.ReplicationMerge) return "Merge";
            if (type == SubSystemType.ReplicationQueueReader) return "QueueReader";
            if (type == SubSystemType.ReplicationSnapshot) return "Snapshot";
            
            string ErrorMsg = Settings.Resource.JobStepLog.GetResString("UnknownJobStepType") + type.ToString();
            Settings.Logger.Write(ErrorMsg, SeverityLevels.Warning);
            throw new Exception(ErrorMsg);
        }
		#endregion
    };
	//-----------------------------------------
}
