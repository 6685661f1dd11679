/*
 * Holds the string and integer constants the reporting code shares: sub-report display titles and
 * report object names, configuration attribute and element names, drilldown IDs, alarm XML names
 * and severity labels, top-N filter sizes, and message texts. Because these are const fields,
 * their values are copied into every assembly that compiles against them. A change therefore takes
 * effect in such an assembly only after that assembly is rebuilt.
 */
namespace Quest.SoX.Reporting
{
    public class ReportingConstants
    {
        /*
         * Sub Reports
         */

        /* Activity Waits */
        public const string SubReport_Activity_Waits = "Spotlight Activity Waits";
        /// <summary>
        /// A second title for the activity waits sub-report.
        /// </summary>
        public const string Activity_Waits_Alternate_Name = "Event Waits";

        /* Spotlight Alarms */
        public const string SubReport_Specific_Alarms = "Spotlight Specific Alarms";
        public const string SubReport_All_Alarms = "Spotlight All Alarms";

        /* Top SQL */
        public const string SubReport_Top_SQL = "Spotlight Top SQL";
        public const string SubReport_Top_SQL_CPU = "Spotlight Top SQL by CPU";
        public const string SubReport_Top_SQL_BufferGets = "Spotlight Top SQL by Buffer Gets";
        public const string SubReport_Top_SQL_DiskReads = "Spotlight Top SQL by Disk Reads";
        public const string SubReport_Top_SQL_ElapsedTime = "Spotlight Top SQL by Elapsed Time";
        public const string SubReport_Top_SQL_Text = "Spotlight Top SQL - SQL Text";

        /* IO */
        public const string SubReport_IO_Throughput_Requests = "Spotlight IO Throughput Requests";
        public const string SubReport_IO_Latency = "Spotlight IO Latency";
        public const string SubReport_IO_Throughput_Transfer_Rates = "Spotlight IO Throughput Transfer Rates";
        public const string SubReport_IO_Total_Service_Times = "Spotlight IO Total Service Times";

        /// <summary>
        /// Report object names, written without spaces, unlike the display titles above.
        /// </summary>
        public const string ReportObjName_SpotlightIOTotalServiceTimes = "SpotlightIOTotalServiceTimes";
        public const string ReportObjName_SpotlightIOLatency = "SpotlightIOLatency";
        public const string ReportObjName_SpotlightIOThroughputRequests = "SpotlightIOThroughputRequests";
        public const string ReportObjName_SpotlightIOThroughputTransferRates = "SpotlightIOThroughputTransferRates";
        public const string ReportObjName_SpotlightSpecificAlarms = "SpotlightSpecificAlarms";
        public const string ReportObjName_SpotlightAllAlarms = "SpotlightAllAlarms";

        /*
         * Values
         */
        public const string Fallback_Config_Filename = "SoO Dummy ReportSettings.xml";

        /// <summary>
        /// A bare file name with no directory part.
        /// </summary>
        public const string Alarm_Exceptions_Filename = "Alarm_exceptions.txt";

        /*
         * XML Element Names
         */

        /* Config Parameter Names */
        public const string Param_Show_Spotlight_Alarms = "Show Spotlight Alarms";
        /// <summary>
        /// These parameter names use words with spaces, but the two date names below use
        /// underscores, so each must be matched exactly as written.
        /// </summary>
        public const string Param_Show_Activity_Waits = "Show Activity Waits";
        public const string Param_Show_Top_SQL = "Show Top SQL";
        public const string Param_Show_IO = "Show IO";
        public const string Param_Connection_Name = "Connection Name";
        public const string Param_Alarm_Start_Date = "Alarm_Start_Date";
        public const string Param_Alarm_End_Date = "Alarm_End_Date";

        /* Config Drilldown IDs */
        public const string Drilldown_Alarms = "Alarms";
        public const string Drilldown_Activity_Waits = "ActivityWaits";
        public const string Drilldown_Top_SQL = "SQLResults";
        /// <summary>
        /// Unlike the other drilldown IDs, this holds four IDs joined by commas, so as a whole
        /// string it equals none of them.
        /// </summary>
        public const string Drilldown_IO = "IOSummary,IOTablespace,IODatafile,IOSegment";

        /* Config XML Names */
        public const string Config_Report_Title = "ReportTitle";
        /// <summary>
        /// These match the literal attribute names ReportConfiguration.SetReportProperties reads;
        /// that method does not use these constants, so a rename must be made in both places.
        /// </summary>
        public const string Config_Connection_Name = "ConnectionName";
        public const string Config_Report_Start_Date = "ReportStartDate";
        public const string Config_Report_End_Date = "ReportEndDate";
        public const string Config_Alarms_File_Name = "AlarmsFileName";
        public const string Config_Scrape_File_Name = "ScrapeFileName";
        public const string Config_Report_Logo_Location = "LogoLocation";

        /* Config Trace XML Names */
        public const string Config_Report_Trace_Enabled = "ReportTraceEnabled";
        /// <summary>
        /// ReportConfiguration reads the trace attributes by these same names, also as literals.
        /// </summary>
        public const string Config_Report_Trace_Location = "ReportTraceLocation";
        /// <summary>
        /// The file name ReportConfiguration assigns to ReportTrace.TraceFilename on every Load.
        /// </summary>
        public const string Config_Report_Trace_FileName = "QuestReportSupport.txt";

        /* Sub Report XML Names */
        public const string DS_Logo_Table_Name = "Logo";
        public const string DS_Logo_Column_Name = "Image";
        /// <summary>
        /// Matches the element name ReportConfiguration reads its settings from.
        /// </summary>
        public const string XML_Drilldowns = "Drilldowns";
        public const string Node_Name_Report_Parameters = "Report Parameters";
        public const string Node_Name_Reports = "Reports";

        /* Specific Alarms Types */
        public const string Entry_Type_Log_Opened = "5";
        /// <summary>
        /// Entry types are kept as strings, so they match only text exactly equal to these values.
        /// </summary>
        public const string Entry_Type_Log_Closed = "6";

        /* Scraped Alarms */
        public const string NameSpace_AlarmEntries = "http://quest.com/SpotlightAlarmEntries.xsd";
        /// <summary>
        /// Element and attribute names of the scraped alarm XML, followed by the severity labels.
        /// </summary>
        public const string XMLNode_SpotlightAlarms = "SpotlightAlarms";
        public const string XMLNode_Alarm = "Alarm";
        public const string XMLAlarm_EntryTime = "EntryTime";
        public const string XMLAlarm_EntryType = "EntryType";
        public const string XMLAlarm_Metric = "Metric";
        public const string XMLAlarm_Severity = "Severity";
        public const string XMLAlarm_PrevSeverity = "PrevSeverity";
        public const string sevHigh = "High";
        public const string sevMedium = "Medium";
        public const string sevLow = "Low";
        public const string sevInformation = "Information";
        public const string sevDisabled = "Disabled";
        public const string sevNormal = "Normal";

        /* Filter Top N constants */
        public const int TOP_N_Filter_Alarms = 5;
        /// <summary>
        /// All six top-N sizes are 5 and are independent of one another.
        /// </summary>
        public const int TOP_N_Filter_EventWaits = 5;
        public const int TOP_N_Filter_IOThroughputRequests = 5;
        public const int TOP_N_Filter_IOLatency = 5;
        public const int TOP_N_Filter_IOThroughputTransferRates = 5;
        public const int TOP_N_Filter_IOTotalServiceTimes = 5;

        /*
         * Messages
         */
        public const string Dlg_CR_Runtime_Required = "SAP Crystal Reports Runtime is required.";
        /// <summary>
        /// Title and body text about a missing runtime file; Dlg_Unknown_Error below is a general
        /// title.
        /// </summary>
        public const string Dlg_CR_Runtime_Message = "One of the Crystal Reports runtime files could not be found. SAP Crystal Reports runtime is required to be installed to run the Spotlight Reports. Please visit the SAP Crystal Reports internet site for a free downloadable runtime.";

        public const string Dlg_Unknown_Error = "An unexpected error occurred.";
    }
}
