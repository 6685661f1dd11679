/*
 * Holds process-wide static settings for the SqlNsJM dialogs: a flags value that switches each
 * dialog's help display, an application name that SQLNSConnection copies into its connection
 * strings when set, the paths of a per-user config file and folder under local application data,
 * and a lazily created shared logger. All state is static and the constructor is internal, so code
 * outside the assembly changes these values for every later caller rather than per instance.
 */
using System;
using System.IO;
using Quest.DBAdmin.Common.Sys;
using Quest.DBAdmin.MsSql.SqlNsJM.UI;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.ConnectionProperties;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper
{
    /// <summary>
    /// Holds the global settings of the SqlNsJM components.
    /// </summary>
    public class Settings
    {
        private static Logger s_logger = null;

        internal Settings()
        {
        }

        /// <summary>
        /// Keeps the last value passed to SetComponentsWithHelp; nothing else in this class reads
        /// it.
        /// </summary>
        private static SQLNSComponents comnentsWithHelp = SQLNSComponents.None;

        /// <summary>
        /// Sets the help mode for the UI components.
        /// </summary>
        /// <param name="components">The components.</param>
        public static void SetComponentsWithHelp(SQLNSComponents components)
        {
            comnentsWithHelp = components;
            // Each dialog's static ShowHelp flag is true only when its own bit is set; for
            // example, passing Job | Schedule (8 | 64 = 72) turns help on for the job and schedule
            // dialogs and off for the other five.
            ConnectionPropertiesControlNUI.ShowHelp = ((components & SQLNSComponents.ConnectionProperties) 
                == SQLNSComponents.ConnectionProperties);
            frmSearchErrorMessage.ShowHelp = ((components & SQLNSComponents.ErrorMessage)
                  == SQLNSComponents.ErrorMessage);
            SchedulePropertiesControl.ScheduleBaseControl.ShowHelp = ((components & SQLNSComponents.Schedule)
                == SQLNSComponents.Schedule);
            OperatorPropertiesControl.ShowHelp = ((components & SQLNSComponents.Operator)
                  == SQLNSComponents.Operator);
            AlertPropertiesControl.ShowHelp = ((components & SQLNSComponents.Alert)
                  == SQLNSComponents.Alert);
            JobControl.ShowHelp = ((components & SQLNSComponents.Job)
                  == SQLNSComponents.Job);
            JobStepControl.ShowHelp = ((components & SQLNSComponents.JobStep)
                  == SQLNSComponents.JobStep);
        }

        /// <summary>
        /// Stays null until set, and while it is null SQLNSConnection leaves the application name
        /// out of the connection strings it builds.
        /// </summary>
        private static string applicationName = null;
        /// <summary>
        /// Gets or sets the name of the application.
        /// </summary>
        /// <value>
        /// The name of the application.
        /// </value>
        public static string ApplicationName
        {
            get { return applicationName; }
            set { applicationName = value; }
        }

        internal static string ConfigFileName
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\LorleFen\\SQL-NS\\SqlNs.conf";
            }
        }

        internal static string ConfigFolderName
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\LorleFen\\SQL-NS";
            }
        }


        internal static Logger Logger
        {
            get
            {
                // The first read creates the folder if needed and then the logger, and every later
                // read returns that same instance.
                if (s_logger == null)
                {
                    string folderName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\LorleFen\\SQL-NS";

                    if (!Directory.Exists(folderName))
                    {
                        Directory.CreateDirectory(folderName);
                    }
                    s_logger = new Logger("SqlNs");
                    // The log file lives in the folder ensured above, which is why the directory
                    // check runs before the logger is configured.
                    s_logger.LogFileName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\LorleFen\\SQL-NS\\SqlNsJM.log";
                    s_logger.LoggingLevel = LoggingLevels.Warnings;
                }
                return s_logger;
            }
        }
    }
}
