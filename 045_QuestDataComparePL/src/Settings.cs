/*
 * Process-wide static state for the comparison layer: fixed log message texts, a few display
 * flags, a temp folder path and an optional external logger. The Log wrappers send messages to
 * that logger under one fixed category, swallow any failure so that logging cannot break a caller,
 * and do nothing while no logger is set. LogException and LogDataRow turn an exception chain or a
 * data row into several such calls. Two helpers search an exception's inner chain for thread
 * aborts.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;

namespace Quest.DataCompare.PL
{
	public class Settings
	{
		/// <summary>
		/// Statement terminator: a semicolon, a line break, then an empty line, with each break
		/// written as a carriage return plus a line feed.
		/// </summary>
		public static readonly string s_sBlockEnd = ";\r\n\r\n";

		/// <summary>
		/// Null until a host assigns ExternalLogger; every Log wrapper checks it first.
		/// </summary>
		private static Logger m_ExternalLogger = null;
		/// <summary>
		/// Fixed message texts; as static readonly fields they are set once during type
		/// initialization and cannot be reassigned.
		/// </summary>
		public static readonly string Log__AssemblingFunctions = "Assembling functions...";
		public static readonly string Log__AssemblingProcedures = "Assembling procedures...";
		public static readonly string Log__AssemblingTables = "Assembling tables...";
		public static readonly string Log__AssemblingTree_Completed = "Assembling of pairs tree completed.";
		public static readonly string Log__AssemblingTree_Started = "Assembling of pairs tree started.";
		public static readonly string Log__AssemblingTriggers = "Assembling triggers...";
		public static readonly string Log__AssemblingUsers = "Assembling users...";
		public static readonly string Log__AssemblingViews = "Assembling views...";
		public static readonly string Log__DatabasesReady = "Source and target databases ready.";
		public static readonly string Log__Deserialization_Completed = "Deserialization completed.";
		public static readonly string Log__Deserialization_Started = "Deserialization started.";

		public static readonly string Log__QueryingRecordCount = "Querying record count.";
		public static readonly string Log__ComparisionStarted = "Comparision started.";
		public static readonly string Log__ComparisionCompleted = "Comparision completed.";
		public static readonly string Log__ComparisonCanceled = "Comparison canceled.";
		public static readonly string Log__PreparingToGenerateScript = "Preparing to generate script.";
		public static readonly string Log__ScriptGenerationStarted = "Script generation started.";
		public static readonly string Log__ScriptGenerationCompleted = "Script generation completed.";

		/// <summary>
		/// Texts for temp cleanup failures; the name of the file or directory is not part of them.
		/// </summary>
		public static readonly string Log__CannotDeleteTempFile = "Cannot delete temp file";
		public static readonly string Log__CannotDeleteTempDir = "Cannot delete temp directory";

		public static readonly string Log__ExecutionError = "Error occurred during script execution.";
		public static readonly string Log__RollbackError = "Error occurred during script rollback.";
		/// <summary>
		/// A label only; it carries no placeholder.
		/// </summary>
		public static readonly string Log__ExecutionError_Command = "Current command:";

		public static readonly string Log__ExtractingCharsets = "Extracting charsets...";
		public static readonly string Log__ExtractingCollations = "Extracting collations...";
		public static readonly string Log__ExtractingColumns = "Extracting columns...";
		public static readonly string Log__ExtractingConstraints = "Extracting constraints...";
		public static readonly string Log__ExtractingConstraintsColumns = "Extracting constraint columns...";
		public static readonly string Log__ExtractingCompleted = "Extracting of database completed.";
		public static readonly string Log__ExtractingDepends = "Extracting depends...";
		public static readonly string Log__ExtractingEngines = "Extracting engines...";
		public static readonly string Log__ExtractingForeign_Keys = "Extracting foreign keys...";
		public static readonly string Log__ExtractingIndexes = "Extracting indexes...";
		public static readonly string Log__ExtractingIndexColumns = "Extracting index columns...";
		public static readonly string Log__ExtractingPrimaryKeys = "Extracting primary keys...";
		public static readonly string Log__ExtractingParameters = "Extracting server parameters...";
		public static readonly string Log__ExtractingPrivileges = "Extracting privileges...";
		public static readonly string Log__ExtractingRoutines = "Extracting routines...";
		public static readonly string Log__ExtractingSchemas = "Extracting of schemas...";
		public static readonly string Log__ExtractingStarted = "Extracting of database started.";
		public static readonly string Log__ExtractingTables = "Extracting tables...";
		public static readonly string Log__ExtractingTriggers = "Extracting triggers...";
		public static readonly string Log__ExtractingUsers = "Extracting users...";
		public static readonly string Log__ExtractingVariables = "Extracting variables...";
		public static readonly string Log__ExtractingViews = "Extracting views...";
		public static readonly string Log__ExtractionDependenciesError = "Error during dependencies extraction.";
		public static readonly string Log__ExtractionError = "Error during extraction.";
		public static readonly string Log__FatalReadingError = "Fatal error during reading - disconnecting.";
		public static readonly string Log__FileNotFound = "File not found.";
		public static readonly string Log__GettingDepObjects_Completed = "Getting dependent objects completed";
		public static readonly string Log__GettingDepObjects_Started = "Getting dependent objects started";
		public static readonly string Log__ModelAssembling_Completed = "_______________________ Model assembly completed _______________________";
		public static readonly string Log__ModelAssembling_Started = "________________________ Model assembly started ________________________";
		public static readonly string Log__PrjLoading_Completed = "Loading project completed.";
		public static readonly string Log__PrjLoading_Started = "Loading project started.";
		public static readonly string Log__PrjSaving_Completed = "Saving project completed.";
		public static readonly string Log__PrjSaving_Started = "Saving project started.";
		public static readonly string Log__PrjSavingConnectionParams = "Saving connections parameters...";
		public static readonly string Log__PrjSavingHeader = "Saving header...";
		public static readonly string Log__PrjSavingSourceSnap = "Saving source snapshot...";
		public static readonly string Log__PrjSavingTargetSnap = "Saving target snapshot...";
		public static readonly string Log__PrjWrongFileFormat = "Wrong project file format.";

		public static readonly string Log__ReadingCharsets = "Reading charsets...";
		public static readonly string Log__ReadingCollations = "Reading collations...";
		public static readonly string Log__ReadingColumns = "Reading columns...";
		public static readonly string Log__ReadingIndexColumns = "Reading index columns...";
		public static readonly string Log__ReadingIndexes = "Reading indexes...";
		public static readonly string Log__ReadingConstaints = "Reading constraints...";
		public static readonly string Log__ReadingConstaintColumns = "Reading constraint columns...";
		public static readonly string Log__ReadingColsIndxsCnstrs = "Reading columns, indexes and constraints...";
		public static readonly string Log__ReadingCompleted = "Reading of database completed.";
		public static readonly string Log__ReadingDatatypes = "Reading datatypes...";
		public static readonly string Log__ReadingEngines = "Reading engines...";
		public static readonly string Log__ReadingError = "Error during reading.";
		public static readonly string Log__ReadingForeignKeys = "Reading foreign keys...";
		public static readonly string Log__ReadingPrimaryKeys = "Reading primary keys...";
		public static readonly string Log__ReadingPrivileges = "Reading privileges...";
		public static readonly string Log__ReadingRoutines = "Reading routines...";
		public static readonly string Log__ReadingServerParameters = "Reading server parameters...";
		public static readonly string Log__ReadingStarted = "Reading of database started.";
		public static readonly string Log__ReadingSchemas = "Reading schemas...";
		public static readonly string Log__ReadingTables = "Reading tables...";
		public static readonly string Log__ReadingTables_Dict = "Reading tables... Assembling dictionary...";
		public static readonly string Log__ReadingTriggers = "Reading triggers...";
		public static readonly string Log__ReadingUsers = "Reading users...";
		public static readonly string Log__ReadingVariables = "Reading variables...";
		public static readonly string Log__ReadingViews = "Reading views...";

		public static readonly string Log__RootCreated = "Root pair of databases created.";
		public static readonly string Log__ScriptExecution_Completed = "Script execution completed";
		public static readonly string Log__ScriptExecution_Started = "Script execution started";
		public static readonly string Log__ScriptGeneration_Completed = "Script generation completed";
		public static readonly string Log__ScriptGeneration_Started = "Script generation started";
		public static readonly string Log__ScriptingForeignKeys = "Processing foreign keys...";
		public static readonly string Log__ScriptingFunctions = "Processing functions...";
		public static readonly string Log__ScriptingProcedures = "Processing procedures...";
		public static readonly string Log__ScriptingTables = "Processing tables...";
		public static readonly string Log__ScriptingTriggers = "Processing triggers...";
		public static readonly string Log__ScriptingViews = "Processing views...";
		public static readonly string Log__Serialization_Completed = "Serialization completed.";
		public static readonly string Log__Serialization_Started = "Serialization started.";
		public static readonly string Log__SerializationError = "Error during serialization.";
		public static readonly string Log__ServersAndCollectionsReady = "Source and target servers and collections ready.";

		public static readonly string Log__SetSourceServer_Completed = "SetSourceServer() completed";
		public static readonly string Log__SetSourceServer_ConnectionOptions = "SetSourceServer(ConnectionOptions)";
		public static readonly string Log__SetSourceServer_ICNSConnection = "SetSourceServer(CNSConnection)";
		public static readonly string Log__SetTargetServer_Completed = "SetTargetServer() completed";
		public static readonly string Log__SetTargetServer_ConnectionOptions = "SetTargetServer(ConnectionOptions)";
		public static readonly string Log__SetTargetServer_ICNSConnection = "SetTargetServer(CNSConnection)";

		/// <summary>
		/// Contains a {0} placeholder, so it must go through string.Format before it is logged.
		/// </summary>
		public static readonly string Log_Server_Version = "Server version: {0}";

		public static readonly string Log__SourceTableReading = "Reading source table data etc";
		public static readonly string Log__SourceTableReadingError = "Error read source table data etc";
		public static readonly string Log__TableReadingError = "Table Reading error.";
		public static readonly string Log__WrongSnapshotFormat = "Wrong snapshot file format.";
		public static readonly string Log_PLSettingsChanged = "PL settings changed.";

		/// <summary>
		/// These static flags are shared by every caller in the process; PrintShowOnlyChecked
		/// starts true and the other two start false.
		/// </summary>
		private static bool m_ShowSystemObjects = false;
		private static bool m_PrintHeaderInReport = false;
		private static bool m_PrintShowOnlyChecked = true;
		/// <summary>
		/// Null until set; nothing here supplies a default folder.
		/// </summary>
		private static string m_tempFolder;
		/// <summary>
		/// Byte width of an Int32, equal to sizeof(int).
		/// </summary>
		public static int Int32Size = 4;
		/// <summary>
		/// The private constructor means no instance can be created from outside; every member is
		/// static.
		/// </summary>
		private Settings()
		{
		}

		/// <summary>
		/// Plain static properties over the fields above; setting one changes it for the whole
		/// process.
		/// </summary>
		public static bool ShowSystemObjects
		{
			get { return m_ShowSystemObjects; }
			set { m_ShowSystemObjects = value; }
		}
		public static bool PrintShowOnlyChecked
		{
			get { return m_PrintShowOnlyChecked; }
			set { m_PrintShowOnlyChecked = value; }
		}
		public static bool PrintHeaderInReport
		{
			get { return m_PrintHeaderInReport; }
			set { m_PrintHeaderInReport = value; }
		}
		public static string TempFolder
		{
			get { return m_tempFolder; }
			set { m_tempFolder = value; }
		}

		/// <summary>
		/// Логгер
		/// </summary>
		public static Logger ExternalLogger
		{
			// Assigning null here switches all logging off, because every wrapper tests for null.
			get { return m_ExternalLogger; }
			set { m_ExternalLogger = value; }
		}

		#region Version
		/// <summary>
		/// Version
		/// </summary>
		public static string Version
		{
			get
			{
				// GetExecutingAssembly yields the assembly that holds this code, so the version is
				// this library's, not the host application's.
				Assembly a = Assembly.GetExecutingAssembly();
				return a.GetName().Version.ToString();
			}
		}
		#endregion
		#region Log Wrappers
		/// <summary>
		/// Each wrapper tags the message with its level and the fixed category "Model"; the bare
		/// catch drops any failure from the logger.
		/// </summary>
		public static void LogInfo(string Message)
		{
			try
			{
				// Both the null test and the write sit inside the try, so even a logger that
				// throws on Write leaves the caller unaffected.
				if (ExternalLogger != null)
					ExternalLogger.Write(Message, LogInfoLevel.Info, "Model");
			}
			catch {/* skip logging*/}
		}
		public static void LogWarning(string Message)
		{
			try
			{
				if (ExternalLogger != null)
					ExternalLogger.Write(Message, LogInfoLevel.Warning, "Model");
			}
			catch {/* skip logging*/}
		}
		/// <summary>
		/// LogError carries every line that LogException writes, each as a separate logger call.
		/// </summary>
		public static void LogError(string Message)
		{
			try
			{
				if (ExternalLogger != null)
					ExternalLogger.Write(Message, LogInfoLevel.Error, "Model");
			}
			catch {/* skip logging*/}
		}
		/// <summary>
		/// Log exception
		/// </summary>
		/// <param name="exc"></param>
		public static void LogException(Exception exc)
		{
			// Passes false so that the full inner-exception chain is logged.
			LogException(exc, false);
		}//LogException

        public static void LogException(Exception ex, bool noInner)
        {
            // A null exception logs nothing at all, not even the banner.
            if (ex == null) return;
            try
            {
                // A thread abort anywhere in the chain, found by type alone, replaces the whole
                // report with one short line.
                if (Settings.IsThreadAbortExceptionOnlyByType(ex))
                {
                    Settings.LogError("Thread has aborted.");
                    return;
                }

                Settings.LogError("----------------------------------------------- Exception -----------------------------------------------");
                // FullName gives the namespace-qualified type, so exceptions that share a short
                // name stay distinct.
                Settings.LogError(ex.GetType().FullName);
                Settings.LogError(ex.Message);
                // StackTrace is null for an exception that was never thrown; this line then logs
                // just the prefix.
                Settings.LogError("StackTrace : " + ex.StackTrace);
                // With noInner true, only the outer exception's type, message and stack trace
                // appear between the banners.
                if (!noInner)
                {
                    // The outer exception counts as level 1, so the first inner exception is
                    // numbered 2: an exception with two nested inners logs levels 2 and 3.
                    int levelCount = 1;
                    if (ex.InnerException != null)
                    {
                        Exception exInner = ex.InnerException;
                        do
                        {
                            levelCount++;
                            Settings.LogError("InnerException level " + levelCount.ToString() + " " + exInner.GetType().FullName);
                            Settings.LogError(exInner.Message);
                            Settings.LogError("InnerException StackTrace : " + exInner.StackTrace);
                            // Following InnerException until it is null visits each nested
                            // exception once, outermost first.
                            exInner = exInner.InnerException;
                        } while (exInner != null);
                    }
                }
                // The closing rule pairs with the opening banner, so each report is set off on its
                // own in the log.
                Settings.LogError("---------------------------------------------------------------------------------------------------------");
            }
            catch
            {/*skip logging*/}
        }//LogException

        /// <summary>
        /// Writes one Info line that lists every column of the row as name = value; a null row is
        /// ignored silently.
        /// </summary>
        public static void LogDataRow(DataRow row)
        {
            if (row == null) return;

            // Any failure while formatting, such as a value's ToString throwing, abandons the row
            // without logging it.
            try
            {
                string strRow = string.Empty;
                string value;
                // Columns are walked by index, so the values appear in the table's column order.
                for (int i = 0; i < row.Table.Columns.Count; i++)
                {
                    // DBNull becomes the text null; other values use their ToString.
                    value = (row[i] == DBNull.Value) ? "null" : row[i].ToString();
                    // A value over 30 characters keeps its first 30 plus an ellipsis: a
                    // 45-character value becomes 30 characters and "...", 33 in all.
                    if (value.Length > 30)
                        value = value.Remove(30, value.Length - 30) + "...";
                    // Each pair ends with "; ", so the text reads like "Id = 7; Name = null; ",
                    // trailing separator included.
                    strRow += row.Table.Columns[i].ColumnName + " = " + value + "; ";
                }

                // The table's name and the joined pairs form a single message, so each row is one
                // log entry however many columns it has.
                LogInfo(string.Format("Table {0}. Row data: {1}", row.Table.TableName, strRow));
            }
            catch
            {/*skip logging*/}
        }//LogDataRow
        /// <summary>
        /// Matches only a ThreadAbortException whose ExceptionState is the same object as state;
        /// with object operands, == compares references, so an equal but distinct object does not
        /// match. The search recurses through InnerException, so an abort wrapped at any depth is
        /// found.
        /// </summary>
        public static bool IsThreadAbortException(Exception ex, object state)
        {
            if (ex is System.Threading.ThreadAbortException &&
                ((System.Threading.ThreadAbortException)ex).ExceptionState == state)
                return true;
            else if (ex.InnerException != null)
                return IsThreadAbortException(ex.InnerException, state);
            else return false;
        }//IsThreadAbortException
        /// <summary>
        /// Walks the inner chain in the same way, but any ThreadAbortException matches, whatever
        /// its state.
        /// </summary>
        public static bool IsThreadAbortExceptionOnlyByType(Exception ex)
        {
            if (ex is System.Threading.ThreadAbortException)
                return true;
            else if (ex.InnerException != null)
                return IsThreadAbortExceptionOnlyByType(ex.InnerException);
            else return false;
        }//IsThreadAbortException
        #endregion
    }
}
