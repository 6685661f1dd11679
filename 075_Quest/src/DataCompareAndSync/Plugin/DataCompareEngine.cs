using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quest.DataCompare.UI;
using Quest.DataCompare.PL;
using System.Windows.Forms;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;
using System.IO;
using System.Runtime.ConstrainedExecution;
using System.Threading;
using DevExpress.XtraReports.UI;
using Quest.DataCompare.UI.EventArgsDescendants;
using GeneralUI = Quest.DataCompare.UI.GeneralUI;
using System.ComponentModel;
using Quest.DataCompare.PL.Helpers;
using Quest.Toad.Util;
using Quest.Toad.Controls;

namespace DataCompareAndSync.Plugin
{
    /// <summary>
    /// Represents data compare and sync engine that allows to configure project, compare databases and synchronize
    /// leveraging DC UI classes without direct user interface.
    /// </summary>
    /// <remarks>
    /// This class is assumed to be called many times within one AppDomain. Note DC does not release resources
    /// properly. In other words, use new AppDomain for DC engine instead of DataCompareEngine reuse.
    /// </remarks>
    public class DataCompareEngine : CriticalFinalizerObject, IDisposable
    {
        private string m_filePath;

        /// <summary>
        /// Holds data compare project
        /// </summary>
        DataCompareProject m_project;

        /// <summary>
        /// DC parameters
        /// </summary>
        Parameters m_LinkParameters;

        /// <summary>
        /// Options that are used to create and execute sync script
        /// </summary>
        SynchOptions m_synchOptions;

        /// <summary>
        /// Holds generated sync script that can be analyzed and/or executed.
        /// </summary>
        ScriptKeeper m_scriptKeeper;
        
        /// <summary>
        /// Thread object that is used for background refresh job.
        /// </summary>
        Thread m_refreshThread;

        /// <summary>
        /// Indicates whether error occured in refresh thread. Null if no error present.
        /// </summary>
        Exception m_exceptionOnRefresh;

        #region Configure data compare
        
        /// <summary>
        /// Shows Data Compare configuration dialog
        /// </summary>
        /// <param name="filePath">Path to data compare project file where new project will be saved</param>
        /// <param name="parent">Parent control that is used to show dialog as a subcontrol.</param>
        /// <param name="OnFinished">Method that is called in UI thread after wizard is finished.</param>
        /// <remarks>
        /// if pre-existing project is specified, wizard will suggest to edit and return <see cref="DataCompareProject"/>
        /// with modified project. If pre-existing file does not exist, new project will be created and wizard will
        /// show create project sequence.
        /// </remarks>
        public static void ConfigureDataCompare(string filePath, Control parent, Action<string> OnFinished )
        {
            Parameters LinkParameters = new Parameters(GeneralUI.UsedBy.Text, null);
            LinkParameters.ShowSelectDirection = false;

            WizardEventExArgs wArgs = new WizardEventExArgs();
            wArgs.LinkParameters = LinkParameters;

            // The callback travels in Tag because WizardClosed is static. It must be an
            // Action<string> or null for the cast there to succeed.
            wArgs.Tag = OnFinished;

            if (File.Exists(filePath))
            {
                // load project
                LinkParameters.Project = new DataCompareProject();
                // The loaded project stays in LinkParameters so WizardClosed can use its
                // ProjectFullName as the save location. The wizard works on the project built from
                // it below.
                LinkParameters.Project.Load(filePath);
                wArgs.Project = new DataCompareProject( LinkParameters.Project );
                // This flag makes WizardClosed save in place instead of asking for a new file
                // name.
                wArgs.Project.CurrentWizardState.ChangeProjectData = true;
            }
            else
            {
                wArgs.Project = new DataCompareProject();
            }

            ComparisonWizardControl wizard = new ComparisonWizardControl();
            wizard.Init(wArgs);
            wizard.WizardClose += WizardClosed;
            
            // Open wizard on the top of parent control
            Slider slider = new Slider(parent, wizard);
            // The title uses the same File.Exists test as the branch above, so edit mode gets the
            // change title.
            slider.Text = File.Exists(filePath)
                              ? ResStrHelper.GetResString("MSData_WizardDlg_Change_Form_Title")
                              : ResStrHelper.GetResString("MSData_WizardDlg_Form_Title");
            wizard.Slider = slider;
            wArgs.Slider = slider;
            slider.Open();
        }

        /// <summary>
        /// When a callback is set, each path calls it once. It gets null if the wizard is cancelled
        /// or the save dialog is declined, and the project file path otherwise.
        /// </summary>
        private static void WizardClosed(object sender, WizardEventExArgs args)
        {
            // The slider is closed before any save dialog is shown.
            args.Slider.Close();

            Action<string> onFinished = (Action<string>) args.Tag;
            
            if (!args.ReturnState) // Wizard cancelled
            {
                if ( onFinished != null )
                {
                    onFinished(null);
                }

                return;
            }

            if (args.Project.CurrentWizardState.ChangeProjectData) // wizard was called to modify existing project
            {
                // The edited project is saved into the folder of the file that was loaded. Only
                // the folder is passed.
                args.Project.Save(Path.GetDirectoryName(args.LinkParameters.Project.ProjectFullName));
                
                if ( onFinished != null )
                {
                    onFinished( args.LinkParameters.Project.ProjectFullName );
                }
            }
            else
            {
                // Choose new file name to save
                SaveFileDialog saveDlg = new SaveFileDialog();

                saveDlg.Filter = "Data Compare Project file (*.dcp)|*.dcp";
                saveDlg.InitialDirectory = Global.Settings.FileOpenDirectory;

                if (saveDlg.ShowDialog() == DialogResult.OK)
                {
                    // Save takes only a folder, so the chosen file name becomes the project name.
                    // For example, "C:\p\Sales.dcp" gives the name "Sales", saved in "C:\p".
                    args.Project.Name = Path.GetFileNameWithoutExtension(saveDlg.FileName);
                    args.Project.Save(Path.GetDirectoryName(saveDlg.FileName));

                    if (onFinished != null)
                    {
                        onFinished(saveDlg.FileName);
                    }
                }
                else
                {
                    if ( onFinished != null )
                    {
                        onFinished( null );
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Load failures go to HandleException and are not thrown, so construction still succeeds.
        /// </summary>
        public DataCompareEngine(string dcpFilepath)
        {
            m_filePath = dcpFilepath;

            // Copy options from application folder
            try
            {
                Options.SetUserFolderByApp(Quest.Toad.Plugin.Plugin.ApplicationDataDirectory);
            }
            catch
            {
                // Used when the application data directory cannot be applied.
                Options.SetUserFolderByApp(@"c:\temp\");
            }

            // This must come after SetUserFolderByApp, because the log file is placed in
            // Options.UserFolder.
            Settings.ExternalLogger = new Logger("DataCompareAndSync", Options.UserFolder, "DataCompareAndSync.log");

            m_LinkParameters = new Parameters(GeneralUI.UsedBy.Link, null);
            m_project = new DataCompareProject();

            try
            {
                // Load project file so it is possible to query its properties
                m_project.Load(m_filePath);
            }
            catch (Exception ex)
            {
                DataComparePanel.HandleException(null, ex);
            }
        }
        
        /// <summary>
        /// Execute comparison of databases described with data compare project file.
        /// </summary>
        public void Refresh()
        {
            // LinkParameters.Project doubles as the "compared" flag and is set only when a run
            // ends with Result still true. A cancelled or failed run leaves it null, so Refresh
            // can be called again. After a successful run, a second call throws here.
            if (m_LinkParameters.Project != null)
            {
                throw new InvalidOperationException("DataCompareEngine: Refresh method is called more than ones what must not occur in normal workflow.");
            }

            ComparisonArgs cArg = new ComparisonArgs();
            cArg.Progress = m_LinkParameters.ProgressControl = new ProgressControl();
            cArg.Project = m_project;
            // Starts as true. The worker sets it to false on abort or on exception.
            cArg.Result = true;

            m_exceptionOnRefresh = null;

            // Thread is created in order to have possibility to cancel
            // refresh operation via aborting worker thread.
            m_refreshThread = new Thread(TotalRefresh);
            m_refreshThread.Start(cArg);
            // Join blocks the caller until the worker ends, so CancelRefresh has to be called from
            // another thread. Clearing the field afterwards makes a late CancelRefresh do nothing.
            m_refreshThread.Join(); // main thread wait
            m_refreshThread = null;

            // check refresh job thread exception
            if (m_exceptionOnRefresh != null)
            {
                // Exceptions do not cross threads, so the worker's exception is rethrown here on
                // the caller's thread. Throwing the stored object replaces its stack trace with
                // this location.
                throw m_exceptionOnRefresh;
            }


            // After a cancel, Result is false and no exception is stored. Nothing is rethrown, and
            // the project stays unmarked, so result accessors then throw
            // InvalidOperationException.
            if (cArg.Result)
            {
                m_LinkParameters.Project = m_project;  // need for report generation
            }

            // Per-table errors do not fail the run. They are raised here after the project is
            // marked, so counts and reports stay available after this exception.
            ThrowExceptionIfFinishedWithErrors();
        }

        /// <summary>
        /// Gathers every result with a non-empty ErrorMessage into one ApplicationException. For
        /// example, two failing pairs give "Comparison finished with 2 error(s):" followed by one
        /// block per pair.
        /// </summary>
        private void ThrowExceptionIfFinishedWithErrors()
        {
            int errorCount = 0;
            // Starting with a newline puts the first block on its own line after the colon.
            StringBuilder sb = new StringBuilder(Environment.NewLine);

            foreach (WizardResults item in m_project.ResultsList)
            {
                if (!string.IsNullOrEmpty(item.ErrorMessage))
                {
                    errorCount++;

                    sb.AppendLine(" ");
                    sb.AppendLine("Error on comparing " + item.PairTable.PairFullName + ": ");
                    sb.AppendLine(item.ErrorMessage);
                }
            }

            if (errorCount > 0)
            {
                throw new ApplicationException("Comparison finished with " + errorCount + " error(s):" + sb.ToString());
            }
        }

        /// <summary>
        /// Runs on the worker thread, and the steps depend on each other in order. Connections are
        /// checked before the schema is read, object pairs are rebuilt from that schema, and only
        /// then are they compared.
        /// </summary>
        private  void TotalRefresh(object state)
        {
            ComparisonArgs compArgs = (ComparisonArgs)state;

            try
            {
                m_LinkParameters.State.Processing = true;
                m_LinkParameters.RaiseRefreshStates();
                m_LinkParameters.UIController.CheckConnections(compArgs.Project);

                RefreshSchemaArgs rsArgs = new RefreshSchemaArgs();
                rsArgs.Progress = compArgs.Progress;
                rsArgs.Project = compArgs.Project;
                rsArgs.Result = true;

                m_LinkParameters.UIController.RefreshSchema(rsArgs);

                m_LinkParameters.UIController.RefreshObjectPairs(m_LinkParameters, compArgs.Project);
                m_LinkParameters.UIController.DoCompare(null, compArgs, m_LinkParameters, null);
            }
            catch (ThreadAbortException)
            {
                if (compArgs != null)
                {
                    compArgs.Result = false;
                }
            }
            catch (Exception  ex)
            {
                if (compArgs != null)
                {
                    compArgs.Result = false;
                }

                // Refresh picks this up after Join.
                m_exceptionOnRefresh = ex; // Save exception for later use.
            }
            finally
            {
                // Runs on success, failure and abort alike. It clears the processing state and
                // closes both connections.
                m_LinkParameters.State.Processing = false;
                m_LinkParameters.RaiseRefreshStates();

                if (compArgs.Project.SourceServer != null)
                {
                    compArgs.Project.SourceServer.Connection.Disconnect();
                }

                if (compArgs.Project.TargetServer != null)
                {
                    compArgs.Project.TargetServer.Connection.Disconnect();
                }
            }
        }

        /// <summary>
        /// Abort pending refresh operation.
        /// </summary>
        public void CancelRefresh()
        {
            if (m_refreshThread == null)
            {
                return; // nothing to cancel
            }

            // Raises ThreadAbortException in the worker, which TotalRefresh handles.
            m_refreshThread.Abort();
        }

        /// <summary>
        /// Guards every result accessor, because results exist only after a successful Refresh.
        /// </summary>
        private void CheckIsCompared()
        {
            if ( m_LinkParameters.Project == null )
            {
                throw new InvalidOperationException("DataCompareEngine: Refresh method must be called before accessing any comparison data.");    
            }
        }

        #region Compare results

        /// <summary>
        /// Retrieve server 1 display text
        /// </summary>
        public string SourceServerDisplayText
        {
            // Reads the project loaded in the constructor, so this works before Refresh.
            get { return m_project.SourceServer.DisplayText; }
        }

        /// <summary>
        /// Retrieve server 2 display text
        /// </summary>
        public string TargetServerDisplayText
        {
            get { return m_project.TargetServer.DisplayText; }
        }

        /// <summary>
        /// Returns <c>true</c> if any difference within comparison objects is determined.
        /// </summary>
        public bool HasAnyDifferences
        {
            get
            {
                long sourceOnly, different, targetOnly, equal;
                
                GetTotalRowCount( out sourceOnly, out different, out targetOnly, out equal );

                // Equal rows never count as differences, and kinds switched off in a pair's
                // options are skipped.
                return sourceOnly + different + targetOnly > 0;
            }
        }

        /// <summary>
        /// Returns total source only comparison result.
        /// </summary>
        /// <remarks>Returns total number of rows only in source database for all comparison objects.</remarks>
        public long TotalSourceOnlyRows
        {
            // Each Total property runs the full loop in GetTotalRowCount and keeps only one of the
            // four sums.
            get { long sOnly, diff, tOnly, eq; GetTotalRowCount(out sOnly, out diff, out tOnly, out eq); return sOnly; }
        }

        /// <summary>
        /// Returns total number of different rows for all compared objects.
        /// </summary>
        public long TotalDifferentRows
        {
            get { long sOnly, diff, tOnly, eq; GetTotalRowCount(out sOnly, out diff, out tOnly, out eq); return diff; }
        }

        /// <summary>
        /// Returns total number of rows only presented in target database.
        /// </summary>
        public long TotalTargetOnlyRows
        {
            get { long sOnly, diff, tOnly, eq; GetTotalRowCount(out sOnly, out diff, out tOnly, out eq); return tOnly; }
        }

        /// <summary>
        /// Returns total number of rows the same in both databases.
        /// </summary>
        public long TotalEqualRows
        {
            get { long sOnly, diff, tOnly, eq; GetTotalRowCount(out sOnly, out diff, out tOnly, out eq); return eq; }
        }
        
        /// <summary>
        /// Get total number of rows in project.
        /// </summary>
        /// <param name="sourceOnly">Total number of source only rows</param>
        /// <param name="different">Total number of rows with differences</param>
        /// <param name="targetOnly">Total number of target only rows</param>
        /// <param name="equal">Total number of equal rows.</param>
        /// <exception cref="InvalidOperationException">Refresh method must be called before this method call.</exception>
        public void GetTotalRowCount( out long sourceOnly, out long different, out long targetOnly, out long equal )
        {
            CheckIsCompared();
            
            sourceOnly = different = targetOnly = equal = 0;

            // Counts are filtered by each pair's own options. For example, a pair with
            // CompareEqual off and Equal of 10 adds 0 to equal.
            foreach (WizardResults item in m_LinkParameters.Project.ResultsList)
            {
                CompareTypesOptions options = item.Project.CompareTypes;
            
                if (options.CompareSourceOnly)
                {
                    sourceOnly += item.SourceOnly;
                }

                if (options.CompareDifferent)
                {
                    different += item.Different;
                }

                if (options.CompareTargetOnly)
                {
                    targetOnly += item.TargetOnly;
                }

                if (options.CompareEqual)
                {
                    equal += item.Equal;
                }
            }
        }


        #endregion

        #region Synchronization

        /// <summary>
        /// Test synchronize direction. Return <c>true</c> if direction is forward (from DB 1 to DB 2), otherwise <c>false</c>.
        /// </summary>
        public bool IsSyncForward
        {
            get
            {
                return m_project.SyncForward;
            }
        }

        /// <summary>
        /// Indicates whether current destination object supports SQL script execution.
        /// </summary>
        public bool IsCurrentTargetSupportsSync
        {
            get
            {
                // The sync destination is the target when syncing forward and the source
                // otherwise. GenerateSyncScript and ExecuteSyncScript choose it the same way.
                Server server = m_project.SyncForward ? m_project.TargetServer : m_project.SourceServer;
                ServerInfoAttribute serverAttr = Factory.GetServerInfo(server.ServerType);

                return serverAttr.SupportsSynchronization;
            }
        }

        /// <summary>
        /// Generates data compare report for compared databases
        /// </summary>
        /// <returns></returns>
        public XtraReport GenerateReport()
        {
            CheckIsCompared();

            // Prepare array with result items for report generation
            List<WizardResults> resultArray = new List<WizardResults>();

            foreach (WizardResults item in m_LinkParameters.Project.ResultsList)
            {
                resultArray.Add(item);
            }
            
            PrintReport report = new PrintReport();
            report.FillReport(resultArray, m_LinkParameters.Project.SourceServer, m_LinkParameters.Project.TargetServer);
            return report;
        }

        /// <summary>
        /// Generates report for each compared object in one by one manner.
        /// </summary>
        /// <param name="reportAction">Method that is called for each generated report.</param>
        /// <remarks>
        /// This method is useful if there are many objects to compare.
        /// </remarks>
        public void GenerateDataReports(Action<XtraReport, Exception> reportAction)
        {
            CheckIsCompared();

            foreach (WizardResults item in m_LinkParameters.Project.ResultsList)
            {
                // Each report is disposed once the callback returns, so the callback must not keep
                // it. If filling fails, the callback still gets the report along with the
                // exception, and the loop moves on to the next pair.
                using (PrintReportDataTable report = new PrintReportDataTable())
                {
                    Exception generationException = null;
                    report.DisplayName = item.PairTable.PairFullName;

                    try
                    {
                        report.FillReport(m_LinkParameters.Project.SourceServer,
                                          m_LinkParameters.Project.TargetServer, item, item.PairTable.DataDiff.ComparisonKeeper.RowCount, GetRows);
                    }
                    catch (Exception ex)
                    {
                        generationException = ex;
                    }

                    reportAction(report, generationException);
                }
            }
        }

        /// <summary>
        /// Generate reports for each comparison object.
        /// </summary>
        /// <returns>List with generated report objects.</returns>
        /// <remarks>
        /// Use this method wisely if there a lot of objects in comparison.
        /// Out of memoty exception could be thrown.
        /// </remarks>
        [Obsolete("This method may throw OutOfMemory exception if many objects in comparison. Use overload that accepts callback method that is called for each report.")]
        public List<XtraReport> GenerateDataReports()
        {
            CheckIsCompared();

            List<XtraReport> reports = new List<XtraReport>();

            foreach (WizardResults item in m_LinkParameters.Project.ResultsList)
            {
                PrintReportDataTable report = new PrintReportDataTable();
                report.DisplayName = item.PairTable.PairFullName;
                // A failure here propagates, and the reports built so far are not returned.
                report.FillReport(m_LinkParameters.Project.SourceServer, m_LinkParameters.Project.TargetServer, item, item.PairTable.DataDiff.ComparisonKeeper.RowCount, GetRows);
                reports.Add(report);
            }

            return reports;
        }

        /// <summary>
        /// Lazy: rows are fetched from the keeper only as the report enumerates them.
        /// </summary>
        private static IEnumerable<Row> GetRows(WizardResults wr)
        {
            ComparisonKeeper keeper = wr.PairTable.DataDiff.ComparisonKeeper;
            
            for (int i = 0; i < keeper.RowCount; i++)
            {
                yield return keeper.GetRow(i);
            }
        }

        #endregion

        /// <summary>
        /// Shows sync options configuration wizard
        /// </summary>
        /// <param name="parent">Parent control that is used for configuration wizard.</param>
        /// <param name="OnFinished">Action is called after configuration wizard will close. Boolean parameter indicates
        /// whether new configuration is accepted.</param>
        public void ShowSyncOptionsDialog(Control parent, Action<bool> OnFinished)
        {
            // Returns as soon as the slider opens, and OnFinished runs later when the control
            // closes. No prior Refresh is needed.
            SyncConfigurationControl ctrl = new SyncConfigurationControl();
            Slider slider = new Slider(parent, ctrl);
            slider.Text = ResStrHelper.GetResString("SyncConfigTitle");            
            ctrl.Init(m_project, slider);
            
            ctrl.Closed += OnFinished;
            slider.Open();
        }

        /// <summary>
        /// Generates sync script.
        /// </summary>
        /// <param name="stream">Stream where sync script will be wirtten.</param>
        /// <param name="streamEncoding">Encoding used for text stream writer.</param>
        public void GenerateSyncScript( Stream stream, Encoding streamEncoding )
        {
            CheckIsCompared();
            
            List<ObjectWithColumnsPair> objectPairsToGenerate = new List<ObjectWithColumnsPair>();

            // Prepare DataDiff to SQL conversion by consolidating selected rows.
            // Create collection of comparison objects that has something to compare.
            // Objects without comparison data are ignored.
            foreach (ObjectWithColumnsPair item in m_project.ObjectPairsList)
            {
                // Only pairs marked for comparison that hold comparison data are used. Marking all
                // current rows for sync changes the pairs' row selection, replacing any earlier
                // choice.
                if (item.NeedCompare && item.DataDiff.ComparisonKeeper != null)
                {
                    item.DataDiff.ComparisonKeeper.CheckAllCurrentRowsForSync(true);
                    objectPairsToGenerate.Add( item );
                }
            }

            Server targetServer = m_project.SyncForward ? m_project.TargetServer : m_project.SourceServer;
            
            // The options come from the destination server's type.
            SynchOptions sOptions = m_project.SyncOptions[targetServer.ServerType];
            
            // The script is written to the stream and kept for ExecuteSyncScript. A later call
            // replaces the kept script.
            m_scriptKeeper = m_project.PLFasade.GenerateScript(stream, streamEncoding,
                                                               Options.Instance.TempFolder, m_project.SyncForward,
                                                               objectPairsToGenerate, m_project.RowsLimitType,
                                                               m_project.RowsLimit, sOptions, new CommandProgress());
        }

        /// <summary>
        /// Executes generated script
        /// </summary>
        /// <param name="abortOnError">Indicates whether to abort execution on error in script execution. If false,
        ///  error is ignored and return error is assigned to errors in the returned string. If <c>true</c> exception is thrown if error occurs on executing SQL.</param>
        /// <param name="deleteScriptFileOnSuccess">Indicates whether to delete generated temporary script file.</param>
        /// <exception cref="InvalidOperationException">GenerateSyncScript must be called before.</exception>
        /// <exception cref="Exception">Error occured when abortOnError is <c>true</c> while executing sync script.</exception>
        /// <returns>Error message returned while script execution.</returns>
        public string ExecuteSyncScript( bool abortOnError, bool deleteScriptFileOnSuccess)
        {
            if (m_scriptKeeper == null)
            {
                throw new InvalidOperationException("DataCompareEngine: GenerateSyncScript method must be called before ExecuteSyncScript call.");
            }
            
            string errStr = string.Empty;

            try
            {
                Server targetServer = m_project.SyncForward ? m_project.TargetServer : m_project.SourceServer;
                SynchOptions sOptions = m_project.SyncOptions[targetServer.ServerType];

                // Execute prepared script
                errStr = m_LinkParameters.Project.PLFasade.ExecuteScript(true, m_scriptKeeper, sOptions,
                                    abortOnError, new CommandProgress());
            }
            finally
            {
                // Runs even if ExecuteScript throws. The file is kept when deletion was not
                // requested or when an error string came back.
                m_scriptKeeper.DeleteScriptFile(deleteScriptFileOnSuccess && string.IsNullOrEmpty(errStr), true);
            }

            return errStr;
        }
        
        #region IDisposable Members

        /// <summary>
        /// Release all resources.
        /// </summary>
        public void Dispose()
        {
            clearResources();
            // Cleanup has already run, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>Disposes the DataCompareEngine object.</summary>
        ~DataCompareEngine()
        {
            // The CriticalFinalizerObject base makes this run even without Dispose. Fields may
            // still be unset if the constructor failed, and the catch-all in clearResources
            // absorbs that.
            clearResources();
        }

        private void clearResources()
        {
            try
            {
                // Clear project temporary folder
                DataCompareProject project = m_LinkParameters.Project;
                
                // Delete comparison objects temporary folder if any
                if (project != null && project.ResultsList != null)
                {
                    // The session folder is handled only after a successful Refresh, since Project
                    // is set only then.
                    ComparisonKeeper.DeleteTemporaryFolder(Options.Instance.TempFolder + project.SessionID);
                }

                if (m_scriptKeeper != null)
                {
                    m_scriptKeeper.DeleteScriptFile(false, true);
                }

                // After the session folder, the temp folder itself is cleared.
                ComparisonKeeper.DeleteTemporaryFolder(Options.Instance.TempFolder, true);
            }
            catch
            {
                // Suppress all exceptions because this method is called from finalizer also
            }
        }

        #endregion
    }
}
