/*
 * Gathers the fixed values the library shares through static members. These include script tokens
 * and separators, the SQL type names whose values are written in quotes, manifest resource names,
 * unit labels and registry locations. It also lazily builds two shared objects: a ResourceHelper
 * that opens every resource set of this assembly at once, and a Logger writing to a file under the
 * user's local application data. Code elsewhere, for example the address book dialog, reaches
 * strings through Settings.Resource and writes log lines through Settings.Logger.
 */
using System;
using Quest.DBAdmin.Common.Sys;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using System.Reflection;
using System.IO;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL
{
    /// <summary>
    /// Marked abstract and made only of static members, so it is used through the type name and
    /// never instantiated.
    /// </summary>
    public abstract class Settings
    {
        #region class Constants

        #region JobInfo
        /// <summary>
        /// The script variable name and the placeholder text for the job id sit side by side, so
        /// code building job-step scripts can refer to the same id in two forms.
        /// </summary>
        public static string JobIDVariableName = "@JobID";
        public static string JobStepValueForJobIDFieldInScript = "{JOBID}";

        #endregion

        /// <summary>
        /// Three prefix strings, each ending in a colon; each read returns the same literal.
        /// </summary>
        public static string ServerPropDMORegPrefix { get { return "Reg:"; } }
        public static string ServerPropDMORegDirPrefix { get { return "RegDir:"; } }
        public static string ServerPropDMORegManualPrefix { get { return "RegManual:"; } }

        /// <summary>
        /// A new DateTime for 1 January 1900 is built on each read; being a value type, callers
        /// cannot alter the shared value.
        /// </summary>
        public static DateTime OperatorMinDate { get { return new DateTime(1900, 01, 01); } }

        /// <summary>
        /// Datatypes that need to be encapsulated in Script into ' '
        /// </summary>
        public static string[] ApostrophedDataTypes { get { return m_ApostrophedDataTypes; } }

        /// <summary>
        /// The names are lowercase and listed alphabetically except for the final "xml". Any code
        /// matching a column type against this list therefore needs the type name in the same
        /// lowercase spelling.
        /// </summary>
        private static string[] m_ApostrophedDataTypes = new string[]{   
												"char",
												"datetime",
												"nchar",
												"ntext",
												"nvarchar",
												"smalldatetime",
												"sql_variant",
												"text",
												"timestamp",
												"uniqueidentifier",
												"varchar",
                                                "xml"
        };

        #endregion


        #region class Atributes and Properties

        #region Resources

        /// <summary>
        /// Every resource name follows namespace.Folder.Resources.ProjectStrings[Log].resources.
        /// Each must equal the manifest name of a resource embedded in this assembly, because
        /// ResourceHelper loads them all from Assembly.GetExecutingAssembly().
        /// </summary>
        public static string NameOfResourceUtilsLog { get { return "Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.Resources.ProjectStringsLog.resources"; } }

        /// <summary>
        /// The names come in pairs: a ProjectStrings set and a matching ProjectStringsLog set for
        /// the same folder. The address book, for example, takes its log text from the UtilsLog
        /// set.
        /// </summary>
        public static string NameOfResourceUtils { get { return "Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.Resources.ProjectStrings.resources"; } }
        public static string NameOfResourceOperatorProperties { get { return "Quest.DBAdmin.MsSql.SqlNsJM.PL.OperatorProperties.Resources.ProjectStrings.resources"; } }
        public static string NameOfResourceOperatorPropertiesLog { get { return "Quest.DBAdmin.MsSql.SqlNsJM.PL.OperatorProperties.Resources.ProjectStringsLog.resources"; } }
        public static string NameOfResourceAlertProperties { get { return "Quest.DBAdmin.MsSql.SqlNsJM.PL.AlertProperties.Resources.ProjectStrings.resources"; } }
        public static string NameOfResourceAlertPropertiesLog { get { return "Quest.DBAdmin.MsSql.SqlNsJM.PL.AlertProperties.Resources.ProjectStringsLog.resources"; } }
        public static string NameOfResourceErrorMessageSeachLog { get { return "Quest.DBAdmin.MsSql.SqlNsJM.PL.ErrorMessageSearch.Resources.ProjectStringsLog.resources"; } }
        public static string NameOfResourceErrorMessageSeach { get { return "Quest.DBAdmin.MsSql.SqlNsJM.PL.ErrorMessageSearch.Resources.ProjectStrings.resources"; } }
        /// <summary>
        /// JobStep, Job and the others each point at their own folder's resource file; renaming a
        /// folder or its namespace requires changing the matching string here.
        /// </summary>
        public static string NameOfResourceJobStep { get { return "Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.Resources.ProjectStrings.resources"; } }
        public static string NameOfResourceJobStepLog { get { return "Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.Resources.ProjectStringsLog.resources"; } }		
        public static string NameOfResourceDialogs { get { return "Quest.DBAdmin.MsSql.SqlNsJM.PL.OpenDialogs.Resources.ProjectStrings.resources"; } }
        public static string NameOfResourceConnectionProperties { get { return "Quest.DBAdmin.MsSql.SqlNsJM.PL.ConnectionProperties.Resources.ProjectStrings.resources"; } }
        public static string NameOfResourceJob { get { return "Quest.DBAdmin.MsSql.SqlNsJM.PL.JobProperties.Resources.ProjectStrings.resources"; } }
        public static string NameOfResourceJobLog { get { return "Quest.DBAdmin.MsSql.SqlNsJM.PL.JobProperties.Resources.ProjectStringsLog.resources"; } }
        /// <summary>
        /// Schedule has only a ProjectStrings entry and no Log counterpart.
        /// </summary>
        public static string NameOfResourceSchedule { get { return "Quest.DBAdmin.MsSql.SqlNsJM.PL.Schedule.Resources.ProjectStrings.resources"; } }

        /// <summary>
        /// Starts as null; the Resource getter fills it on first access and returns that one
        /// instance afterwards.
        /// </summary>
        static ResourceHelper s_resourceHelper;
        public static ResourceHelper Resource
        {
            get
            {
                // Building the helper opens all fifteen resource sets at once. A missing resource
                // name therefore surfaces on the first use of Settings.Resource, whichever set was
                // asked for.
                if (s_resourceHelper == null)
                    s_resourceHelper = new ResourceHelper();

                return s_resourceHelper;
            }
        }

        #endregion

        /// <summary>
        /// Starts as null and is created by the Logger getter the first time it is read.
        /// </summary>
        static Logger s_logger;
        public static Logger Logger
        {
            get
            {
                if (s_logger == null)
                {
                    // The folder is created before the Logger is built, so the log file's parent
                    // directory exists by the time anything is written.
                    string pathToFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\LorleFen\SQL-NS";
                    if (!Directory.Exists(pathToFolder))
                        Directory.CreateDirectory(pathToFolder);

                    // The logger is tagged with ApplicationName ("SqlNs"), and its file path is
                    // rebuilt from the same base folder plus SqlNsJM.log.
                    s_logger = new Logger(ApplicationName);
                    s_logger.LogFileName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\LorleFen\SQL-NS\SqlNsJM.log";
                    // The logging level is fixed at 3 and cannot be changed through Settings.
                    s_logger.LoggingLevel = 3;
                }
                return s_logger;
            }
        }

        /// <summary>
        /// Fixed display labels for the library's units; each getter returns a literal.
        /// </summary>
        public static string UtilsUnitName { get { return "SQLDMO Utils PL"; } }
        public static string ADOHelperUnitName { get { return "ADO Utils PL"; } }
        public static string ConnectionPropertiesUnitName { get { return "Connection Properties PL"; } }
        public static string BrowsHelperUnitName { get { return "Browse Folders/Files Helper PL"; } }
        public static string SharePropertiesUnitName { get { return "Share Server Properties PL"; } }

        public static string OperatorPropertiesUnitName { get { return "OperatorProperties PL"; } }
        public static string AlertPropertiesUnitName { get { return "AlertProperties PL"; } }
        public static string JobCopyUnitName { get { return "Job Copy PL"; } }
        public static string JobStepUnitName { get { return "JobStep PL"; } }
        public static string ErrorMessageSearchUnitName { get { return "ErrorMessageSearch PL"; } }
        public static string ScheduleUnitName { get { return "Shedule Properties PL"; } }
        public static string UtilsDateTimeFormatUnitName { get { return "Utils Datetime format PL"; } }
        public static string JobPropertiesName { get { return "Job Properties PL"; } }
        public static string NetSendUnitName { get { return "NetSend PL"; } }
        public static string DbHelperUnitName { get { return "DbHelper PL"; } }


        /// <summary>
        /// Name of this application
        /// </summary>
        public static string ApplicationName
        {
            get
            {
                return "SqlNs";
            }
        }
        /// <summary>
        /// Name of it's executable
        /// </summary>
        public static string ProgramName
        {
            get
            {
                // The full assembly display name looks like "Name, Version=..., Culture=...,
                // PublicKeyToken=...", and everything before the first comma is kept. If there is
                // no comma, IndexOf returns -1, Substring throws, and the catch leaves the full
                // string in place.
                string retValue = Assembly.GetEntryAssembly().ToString();
                try
                {
                    retValue = retValue.Substring(0, retValue.IndexOf(","));
                }
                catch
                {
                }
                return retValue;
            }
        }

        public static string ScriptNewLine
        {
            get
            {
                // Follows the platform's newline, so scripts built with it differ between
                // platforms.
                return Environment.NewLine; // == 0x0d0a
            }
        }

        public static string ScriptDivider
        {
            get
            {
                // A batch separator on its own line. With the Windows newline this is
                // "\r\nGO\r\n", so tools that split scripts on GO see it as a line by itself.
                return ScriptNewLine + "GO" + ScriptNewLine;
            }
        }


        public static int LoginTryCount
        {
            get
            {
                // A fixed count that callers can read as the number of login attempts allowed.
                return 3; //three attempts
            }
        }


        public static string LSRegistryKey
        {
            get
            {
                // An HKEY_LOCAL_MACHINE path. LSEngineRegistryKey is the Engine subkey below it.
                return @"HKEY_LOCAL_MACHINE\Software\Velrotia\SQLLiteSpeed";
            }
        }

        public static string LSEngineRegistryKey
        {
            get
            {
                return @"HKEY_LOCAL_MACHINE\Software\Velrotia\SQLLiteSpeed\Engine";
            }
        }

        public static string LSExePathKey
        {
            get
            {
                // A registry value name, not a key path.
                return "ExePath";
            }
        }




        #endregion


    }
	/// <summary>
	/// Holds one ResourceHelperMUI per resource name listed in Settings, each exposed through a
	/// get-only property. Settings.Resource keeps a single instance, so all callers share these
	/// helpers.
	/// </summary>
	public class ResourceHelper
	{
		private Quest.DBAdmin.Common.Sys.ResourceHelperMUI m_resHelperOperatorProperties;
		private Quest.DBAdmin.Common.Sys.ResourceHelperMUI m_resHelperOperatorPropertiesLog;
		private Quest.DBAdmin.Common.Sys.ResourceHelperMUI m_resHelperAlertProperties;
		private Quest.DBAdmin.Common.Sys.ResourceHelperMUI m_resHelperAlertPropertiesLog;
		private Quest.DBAdmin.Common.Sys.ResourceHelperMUI m_resHelperJobStep;
		private Quest.DBAdmin.Common.Sys.ResourceHelperMUI m_resHelperJobStepLog;
		private Quest.DBAdmin.Common.Sys.ResourceHelperMUI m_resHelperErrorMessageSearchLog;
		private Quest.DBAdmin.Common.Sys.ResourceHelperMUI m_resHelperErrorMessageSearch;
		private Quest.DBAdmin.Common.Sys.ResourceHelperMUI m_resHelperConnectionProperties;
		private Quest.DBAdmin.Common.Sys.ResourceHelperMUI m_resHelperDialogs;
		private Quest.DBAdmin.Common.Sys.ResourceHelperMUI m_resHelperUtilsLog;
		private Quest.DBAdmin.Common.Sys.ResourceHelperMUI m_resHelperUtils;
		private Quest.DBAdmin.Common.Sys.ResourceHelperMUI m_resHelperJob;
		private Quest.DBAdmin.Common.Sys.ResourceHelperMUI m_resHelperJobLog;
        private Quest.DBAdmin.Common.Sys.ResourceHelperMUI m_resHelperSchedule;

		public Quest.DBAdmin.Common.Sys.ResourceHelperMUI OperatorProperties { get { return m_resHelperOperatorProperties; } }
		public Quest.DBAdmin.Common.Sys.ResourceHelperMUI OperatorPropertiesLog { get { return m_resHelperOperatorPropertiesLog; } }
		public Quest.DBAdmin.Common.Sys.ResourceHelperMUI AlertProperties { get { return m_resHelperAlertProperties; } }
		public Quest.DBAdmin.Common.Sys.ResourceHelperMUI AlertPropertiesLog { get { return m_resHelperAlertPropertiesLog; } }
		public Quest.DBAdmin.Common.Sys.ResourceHelperMUI JobStep { get { return m_resHelperJobStep; } }
		public Quest.DBAdmin.Common.Sys.ResourceHelperMUI JobStepLog { get { return m_resHelperJobStepLog; } }
		public Quest.DBAdmin.Common.Sys.ResourceHelperMUI Job { get { return m_resHelperJob; } }
		public Quest.DBAdmin.Common.Sys.ResourceHelperMUI JobLog { get { return m_resHelperJobLog; } }
		public Quest.DBAdmin.Common.Sys.ResourceHelperMUI ErrorMessageSearchLog { get { return m_resHelperErrorMessageSearchLog; } }
		public Quest.DBAdmin.Common.Sys.ResourceHelperMUI ErrorMessageSearch { get { return m_resHelperErrorMessageSearch; } }
		public Quest.DBAdmin.Common.Sys.ResourceHelperMUI UtilsLog { get { return m_resHelperUtilsLog; } }
		public Quest.DBAdmin.Common.Sys.ResourceHelperMUI Utils { get { return m_resHelperUtils; } }
		public Quest.DBAdmin.Common.Sys.ResourceHelperMUI ConnectionProperties { get { return m_resHelperConnectionProperties; } }
		public Quest.DBAdmin.Common.Sys.ResourceHelperMUI Dialogs { get { return m_resHelperDialogs; } }
		public Quest.DBAdmin.Common.Sys.ResourceHelperMUI Schedule { get { return m_resHelperSchedule; } }




		/// <summary>
		/// Builds all fifteen helpers eagerly, each from the executing assembly (the one containing
		/// this class) and one of the Settings resource names.
		/// </summary>
		public ResourceHelper()
		{
			m_resHelperOperatorProperties			= new Quest.DBAdmin.Common.Sys.ResourceHelperMUI( Assembly.GetExecutingAssembly(), Settings.NameOfResourceOperatorProperties );
			m_resHelperOperatorPropertiesLog		= new Quest.DBAdmin.Common.Sys.ResourceHelperMUI( Assembly.GetExecutingAssembly(), Settings.NameOfResourceOperatorPropertiesLog );
			m_resHelperAlertProperties				= new Quest.DBAdmin.Common.Sys.ResourceHelperMUI( Assembly.GetExecutingAssembly(), Settings.NameOfResourceAlertProperties );
			m_resHelperAlertPropertiesLog			= new Quest.DBAdmin.Common.Sys.ResourceHelperMUI( Assembly.GetExecutingAssembly(), Settings.NameOfResourceAlertPropertiesLog );
			m_resHelperErrorMessageSearchLog		= new Quest.DBAdmin.Common.Sys.ResourceHelperMUI( Assembly.GetExecutingAssembly(), Settings.NameOfResourceErrorMessageSeachLog );
			m_resHelperErrorMessageSearch			= new Quest.DBAdmin.Common.Sys.ResourceHelperMUI( Assembly.GetExecutingAssembly(), Settings.NameOfResourceErrorMessageSeach );
			m_resHelperJobStep						= new Quest.DBAdmin.Common.Sys.ResourceHelperMUI( Assembly.GetExecutingAssembly(), Settings.NameOfResourceJobStep );
            m_resHelperJobStepLog					= new Quest.DBAdmin.Common.Sys.ResourceHelperMUI( Assembly.GetExecutingAssembly(), Settings.NameOfResourceJobStepLog );
			m_resHelperUtilsLog						= new Quest.DBAdmin.Common.Sys.ResourceHelperMUI( Assembly.GetExecutingAssembly(), Settings.NameOfResourceUtilsLog );
			m_resHelperUtils						= new Quest.DBAdmin.Common.Sys.ResourceHelperMUI( Assembly.GetExecutingAssembly(), Settings.NameOfResourceUtils );
			m_resHelperConnectionProperties			= new Quest.DBAdmin.Common.Sys.ResourceHelperMUI( Assembly.GetExecutingAssembly(), Settings.NameOfResourceConnectionProperties );
			m_resHelperDialogs						= new Quest.DBAdmin.Common.Sys.ResourceHelperMUI( Assembly.GetExecutingAssembly(), Settings.NameOfResourceDialogs );
            m_resHelperJob							= new Quest.DBAdmin.Common.Sys.ResourceHelperMUI( Assembly.GetExecutingAssembly(), Settings.NameOfResourceJob );
			m_resHelperJobLog						= new Quest.DBAdmin.Common.Sys.ResourceHelperMUI( Assembly.GetExecutingAssembly(), Settings.NameOfResourceJobLog );
			m_resHelperSchedule						= new Quest.DBAdmin.Common.Sys.ResourceHelperMUI( Assembly.GetExecutingAssembly(), Settings.NameOfResourceSchedule );
		}
	}
}
