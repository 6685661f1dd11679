/*
 * Runs data-script generation on a background thread: the listed database objects are loaded into
 * a compare project whose source and target use the same connection, the target side is filtered
 * to no rows so that every source row counts as source-only, and a sync script for those rows is
 * written to the supplied stream. The constructor turns its flags into sync and row-limit options,
 * GetExtractData starts the worker, and DoGetExtractData does the work while updating the step
 * counter. Results reach the caller only through the outParams list, and Processing turning false
 * marks the end of the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Collections;
using Quest.DataCompare.UI;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Helpers;
using Quest.DataCompare.PL.Progress;
using System.Threading;
using Quest.Toad.Processing;
using DataCompareOptions = Quest.DataCompare.PL.DataCompareOptions;
using GeneralUI = Quest.DataCompare.UI.GeneralUI;

namespace Quest.Toad.DataCompareAndSync.Plugin.ExtractData
{
    /// <summary>
    /// Background task whose progress is read through the IBackgroundTaskExtended members while the
    /// worker thread writes the fields they expose.
    /// </summary>
    public class ExtractData : IBackgroundTaskExtended
    {
        #region Fields
        
        private List<DatabaseObject> m_objectList = new List<DatabaseObject>();

        /// <summary>
        /// Volatile because the worker thread or Cancel writes it while other threads poll it
        /// through Processing.
        /// </summary>
        private volatile bool m_processing = false;
        private Thread m_ExtractDataThread;

        /// <summary>
        /// Set to 0, 1 and 2 as DoGetExtractData passes its stages, and reported through
        /// FinishedSteps against TotalSteps.
        /// </summary>
        private int m_progressCurrentStep = 0;

		private string m_ScriptText=string.Empty;
		private object m_sender=null;

        private DataCompareOptions.SynchOptions m_synchOptions = new DataCompareOptions.SynchOptions();       

        private DataCompareOptions.RowsLimitType m_rowsScriptType = DataCompareOptions.RowsLimitType.NoRestriction;
        private ConnectParams m_connectParams;

        private Stream m_stream;
        private Encoding m_streamEncoding;

        private int m_bytesToLoad = 0;
        /// <summary>
        /// -1 means no row limit, and any other value switches m_rowsScriptType to Count.
        /// </summary>
        private int m_rowLimit = -1;
        #endregion

        /// <summary>
        /// Example: UseTransaction true with RowsInTransaction 500 gives Statements with 500 per
        /// transaction, and RowsInTransaction -1 gives SingleTransaction. UseTransaction false
        /// leaves the option defaults, and scriptIdentity true leaves IgnoreIdentity at its
        /// default.
        /// </summary>
        public ExtractData(ConnectParams conpar, List<DatabaseObject> ObjectList, Stream stream, Encoding streamEncoding, bool UseTransaction, int RowsInTransaction, int LimitRows, bool scriptIdentity, bool schemaQualify,
                        bool scriptUseDatabase,bool scriptHeader,bool disableTriggers,bool disableConstraints, int bytesToLoad )
        {
            this.m_connectParams = conpar;
            this.m_objectList = ObjectList;
            this.m_stream = stream;
            this.m_streamEncoding = streamEncoding;
            this.m_bytesToLoad = bytesToLoad;

            if (!scriptIdentity)
            {
                m_synchOptions.IgnoreIdentity = true;
            }
            m_synchOptions.SchemaQualify = schemaQualify;
            m_synchOptions.ScriptUseDatabase = scriptUseDatabase;
            m_synchOptions.ScriptHeader = scriptHeader;
            m_synchOptions.DisableTriggers = disableTriggers;
            
            m_synchOptions.DropCreatePrimaryKeysIndexesUniqueConstraints = disableConstraints;
     
            if (UseTransaction) //generate single transaction or in transaction of set size
            {
                if (RowsInTransaction != -1)
                {
                    m_synchOptions.TransactionType = DataCompareOptions.TranType.Statements;
                    m_synchOptions.StatementsInTransaction = RowsInTransaction;
                }
                else
                {
                    m_synchOptions.TransactionType = DataCompareOptions.TranType.SingleTransaction;
                }
            }

            m_rowLimit = LimitRows;
            if (m_rowLimit != -1)
            {
                m_rowsScriptType = DataCompareOptions.RowsLimitType.Count;
            }
         
            // Set here, before any thread starts, so a caller polling Processing sees the task as
            // busy from construction on.
            m_processing = true;
        }

        /// <summary>
        /// Returns at once. The caller must wait until Processing is false before reading
        /// outParams, because the worker thread fills that list.
        /// </summary>
        public void GetExtractData(List<Object> outParams)
        {
            m_ExtractDataThread = new Thread(new ParameterizedThreadStart(DoGetExtractData));
            m_ExtractDataThread.IsBackground = true;
            m_ExtractDataThread.Start(outParams);
        }

        private ConnectParams NewConnect()
        {
            ConnectParams cp = new ConnectParams();
            return cp;

        }

        /// <summary>
        /// Worker body. On success outParams gains null, null, the load position and the statement
        /// count. An IO or access error clears it to a message and null, and any other error clears
        /// it to null and the exception.
        /// </summary>
        private void DoGetExtractData(object obj)
        {
            // A null argument gets a private list, so the results of that run are not visible to
            // anyone.
            List<Object> outParams = (obj != null) ? (List<Object>)obj : new List<Object>();

            try
			{
                m_progressCurrentStep = 0;

                // Uses the first object's owner as the current database, so an empty object list
                // throws here and ends in the general catch as (null, exception).
                m_connectParams.CurrentDB = m_objectList[0].OwnerName;

                Parameters param = new Parameters(GeneralUI.UsedBy.DataGenerator, null);
                // Source and target share the server type and connection options, so the compare
                // runs the database against itself.
                DataCompareProject project = new DataCompareProject(m_connectParams.ServerType, m_connectParams.ServerType);
                project.SourceServer.Connection.SetConnectionOptions(m_connectParams);
                project.TargetServer.Connection.SetConnectionOptions(m_connectParams);
                param.Project = project; 

                ComparisonArgs args = new ComparisonArgs();

                ArrayList controlstobedisabled=new ArrayList();
                              
                // The order is needed: servers are refreshed with the objects, then pairs are
                // created and mapped, and the loop below relies on ObjectPairsList existing.
                project.PLFasade.RefreshServers(new CommandProgress(), m_objectList);
                project.PLFasade.CreateObjectPairs();
                project.PLFasade.AutoMapAll();
                   
                foreach (Quest.DataCompare.PL.ObjectWithColumnsPair objWPair in project.ObjectPairsList)
                {
                    objWPair.CustomFilterTarget = "1=0"; // only single direction is rqd for generate script.
                    objWPair.NeedCompare = true;
                }

                args.Progress = null;
                args.Project = project;
                args.Result = true;
                args.AfterLoadingFilename = string.Empty;
                args.IsLoadingProject = false ;

                m_progressCurrentStep = 1;
               
                param.UIController.DoCompare(this, args, param, controlstobedisabled, true,m_rowLimit);
                m_progressCurrentStep = 2;

                List<Quest.DataCompare.PL.ObjectWithColumnsPair> pairsToScript = new List<Quest.DataCompare.PL.ObjectWithColumnsPair>();
                foreach (Quest.DataCompare.PL.ObjectWithColumnsPair comparedPair in project.ObjectPairsList)
                {
                    // With the target filtered to no rows, the compared rows are source-only, and
                    // this marks them for sync so they reach the script.
                    comparedPair.DataDiff.ComparisonKeeper.CheckRowsForSync(true, ComparisonStatus.SourceOnly);
                    pairsToScript.Add(comparedPair);
                }

                // Stored on the project before GenerateScript, which receives these same values as
                // arguments.
                param.Project.RowsLimitType = m_rowsScriptType;
                param.Project.RowsLimit = m_rowLimit;

                Quest.DataCompare.PL.ScriptKeeper scriptKeeper = param.Project.PLFasade.GenerateScript(m_stream, m_streamEncoding, m_bytesToLoad, true, pairsToScript,
                    param.Project.RowsLimitType, param.Project.RowsLimit, m_synchOptions, new CommandProgress());

				// Removes this session's temporary folder, then cleans the shared temporary folder
				// root.
				Quest.DataCompare.PL.ComparisonKeeper.DeleteTemporaryFolder(Quest.DataCompare.UI.Options.Instance.TempFolder + project.SessionID);
				Quest.DataCompare.PL.ComparisonKeeper.DeleteTemporaryFolder(Quest.DataCompare.UI.Options.Instance.TempFolder, true);

                // The script has already gone to m_stream, so its script file is deleted while the
                // keeper's position and statement count stay readable for the result.
                scriptKeeper.DeleteScriptFile(false, true);

                outParams.Add(null);
                outParams.Add(null);
                outParams.Add(scriptKeeper.PositionToLoad);
                outParams.Add(scriptKeeper.StatementsToBeLoaded);
			}
            catch (ThreadAbortException)
			{
                // Rethrown so the abort from Cancel ends the thread rather than being reported as
                // an error result.
                throw;
			}
            catch (UnauthorizedAccessException ue)
            {
                // UnauthorizedAccessException does not derive from IOException, so it needs its
                // own catch to get the same message-and-null result.
                string msgIO = ResStrHelper.GetResString("ExtractData_IOError") + Environment.NewLine  + ue.Message;
                outParams.Clear();
                outParams.Add(msgIO);
                outParams.Add(null);
            }

            catch (IOException ioe)
            {
                string msgIO = ResStrHelper.GetResString("ExtractData_IOError") + Environment.NewLine + ioe.Message;
                outParams.Clear();
                outParams.Add(msgIO);
                outParams.Add(null);
            }
			catch (Exception ex)
            {
                // The exception is placed second, so a caller can tell a plain failure (null,
                // exception) from an IO message (string, null).
                outParams.Clear();
                outParams.Add(null);
                outParams.Add(ex);
			}
            finally
            {
                // Runs on every outcome, including abort, so a poller waiting on Processing always
                // sees the end of the run.
                m_processing = false;
            }

        }

        #region IBackgroundTask Members

        public Thread ExtractDataThread
        {
            get
            {
                return m_ExtractDataThread;
            }

            set
            {
                m_ExtractDataThread= value;
            }
        }

        public string ScriptText
        {
            get
            {
                return m_ScriptText;
            }

            set
            {
                m_ScriptText = value;
            }
        }

        public object Sender
        {
            get
            {
                return m_sender;
            }

            set
            {
                m_sender = value;
            }
        }

        public bool DisposeOnFinished
        {
            get { return true; }
        }

        public string Description
        {
            get { return @"Generating data script"; }
        }

        public bool CanCancel
        {
            get { return true; }
        }

        /// <summary>
        /// Three steps are reported, while the worker itself sets the counter only as far as 2.
        /// </summary>
        public int TotalSteps
        {
            get { return 3; }
        }

        public bool Processing
        {
            get { return m_processing; }
            set { m_processing = value; }
        }

        public int FinishedSteps
        {
            get { return m_progressCurrentStep; }
        }

        /// <summary>
        /// Must be called only after GetExtractData has created the thread. Join blocks until the
        /// aborted worker has finished its finally block.
        /// </summary>
        public void Cancel()
        {
            m_ExtractDataThread.Abort();
            m_ExtractDataThread.Join();
            m_processing = false;
        }

        /// <summary>
        /// The task cannot be clicked, so TaskClicked does nothing.
        /// </summary>
        public bool CanClicked
        {
            get
            {return false;}
        }

        public void TaskClicked()
        {
            
        }

        public bool Visible
        {
            get
            {return false;}
        }

        public string FileName
        {
            get { return string.Empty; }
        }

        #endregion        
    }
}
