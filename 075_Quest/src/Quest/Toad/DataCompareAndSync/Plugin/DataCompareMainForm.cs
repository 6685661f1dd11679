/*
 * Hosts the data compare and synchronization tool as a document inside the Toad main window and
 * wires its menus and status bar into the host. CompareData is the entry point from an object
 * browser selection. It reuses the open compare document or creates one, turns the selected items
 * into connection parameters and table or view lists, and starts the compare wizard. Static flags
 * pass state between these static entry points and each document's load, close and wizard steps.
 * The idle handlers run repeatedly to enable or disable menu items from the current selection,
 * connection type and project state. MenuItemStates carries the wanted state of one menu button.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Reflection;


using Gui = Quest.Toad.Gui;
using ConnMgr = Quest.Toad.ConnectionManager;
using Toad = Quest.Toad;
using AMgr = Quest.Toad.ActionManagement;


using Db = Quest.Toad.Db;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using Quest.DataCompare.UI;
using Quest.DataCompare.PL.Helpers;
using Quest.DataCompare.UI.GeneralUI;
using GeneralUI = Quest.DataCompare.UI.GeneralUI;
using Quest.DataCompare.PL;

#endregion

namespace Quest.Toad.DataCompareAndSync.Plugin
{
    public sealed class PluginForm : Gui.ActionDocument, Gui.IBarPublisher
    {
        /// <summary>
        /// Resource strings are read once when the class is first used. The many-schemas text is a
        /// format string that gets the offending count as its first argument.
        /// </summary>
        public static readonly string res_DataCompareForm_FilterForSave = ResStrHelper.GetResString("DataCompareForm_FilterForSave");
        public static readonly string res_DataCompareForm_ErrorAccessUnSupported = ResStrHelper.GetResString("res_DataCompareForm_ErrorAccessUnSupported");
        public static readonly string res_DataCompareForm_ErrorChoiseManySchemas = ResStrHelper.GetResString("res_DataCompareForm_ErrorChoiseManySchemas");

        /// <summary>
        /// Set by CompareData and cleared once DoCompareData starts the wizard or gives up. While
        /// it is true, the embedded control's load handler does not start a blank new-project
        /// wizard.
        /// </summary>
        private static bool m_CompareFromObjBrowser = false;
        /// <summary>
        /// True between the Load and Closed events of a PluginForm. CompareData uses it to choose
        /// between reusing the open document and creating a new one.
        /// </summary>
        private static bool m_DataCompareOpen = false;
        /// <summary>
        /// True only while StartPlugin is inside CreateDocument. A load raised inside that window
        /// starts a new project at once.
        /// </summary>
        private static bool s_startWithNewProject = false;

        private DataCompareMain m_dataCompareMain;
        private bool m_OpenFlag;
        /// <summary>
        /// True when this document exists only to run a wizard. If the wizard cannot start, the
        /// document then closes itself instead of staying empty. It is cleared once a wizard or a
        /// project open is under way.
        /// </summary>
        private bool m_MayBeCloseAfterCancelWizard;
        /// <summary>
        /// Name and description of the loaded project. DoProjectModifiedActions fills them, and
        /// they feed the caption and hint.
        /// </summary>
        private string m_currentProjectName = string.Empty;
        private string m_currentProjectDescription = string.Empty;
        
        /// <summary>
        /// TOAD4.0
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="trls"></param>
        /// <remarks>
        /// We should check available databases.
        /// If only one then we should find available schemas.
        /// </remarks>
        public static void CompareData(object sender, Toad.Trl.ITrl[] trls)
        {
            // A null or empty selection does nothing and changes no static state.
            if (trls == null || trls.Length == 0)
            {
                return;
            }

            m_CompareFromObjBrowser = true;
            
            PluginForm compareDataForm = null;
            if (m_DataCompareOpen == false)
            {
                // No compare document is open, so one is created without a connection. It is
                // marked closable so that a rejected selection does not leave an empty document
                // behind.
                compareDataForm = (PluginForm)Gui.DocumentForm.CreateDocument(typeof(PluginForm), (Db.IConnection)null);
                compareDataForm.m_MayBeCloseAfterCancelWizard = true;
            }
            else
            {
                // A compare document is already open, so the first PluginForm among the host's
                // documents is reused. It is not closed on failure because it was already there.
                foreach (Gui.DocumentForm document in Toad.Plugin.Plugin.MainForm.Documents)
                {
                    if (document is PluginForm)
                    {
                        compareDataForm = (PluginForm)document;
                        compareDataForm.m_MayBeCloseAfterCancelWizard = false;
                        break;
                    }
                }
            }

            if (compareDataForm != null)
            {
                Toad.Plugin.Plugin.MainForm.ActiveDocument = compareDataForm;
                // The selection is applied only when the control allows a new project. Otherwise
                // the document is just brought to front.
                if (compareDataForm.m_dataCompareMain.CouldCreateNewProject) compareDataForm.DoCompareData(sender, trls);
            }

            return;
        }

        private void DoCompareData(object sender, Toad.Trl.ITrl[] trls)
        {
            // The selected items are first reduced to database names. One name compares inside it;
            // two names become source and target. Both parameter sets are built from the first
            // item's connection options and differ only in CurrentDB.
            List<string> databases = GetDatabases(ParsersFromTrls(trls));
            
            List<ConnectParams> connectionsParams = new List<ConnectParams>();

            if (databases.Count == 2)
            {
                ConnectParams param1 = Factory.CreateConnectParamsFromConnectMediator(trls[0].Connection.ConnectOptions);
                param1.CurrentDB = databases[0];
                ConnectParams param2 = Factory.CreateConnectParamsFromConnectMediator(trls[0].Connection.ConnectOptions);
                param2.CurrentDB = databases[1];
                connectionsParams.Add(param1);
                connectionsParams.Add(param2);
            }
            else if (databases.Count == 1)
            {
                ConnectParams param1 = Factory.CreateConnectParamsFromConnectMediator(trls[0].Connection.ConnectOptions);
                param1.CurrentDB = databases[0];
                connectionsParams.Add(param1);
            }
            else if (databases.Count == 0)
            {
                ///
                /// For plugin in general databases.Count == 1
                /// But for unknown reason for some subjects may be databases.Count == 0 and we should extract schemas.
                /// 
                List<string> schemas = GetSchemas(ParsersFromTrls(trls));
                // Schemas of the selected tables and views stand in for databases here. If there
                // are none, the wizard still starts with an empty parameter list.
                if (schemas.Count == 2)
                {
                    ConnectParams param1 = Factory.CreateConnectParamsFromConnectMediator(trls[0].Connection.ConnectOptions);
                    param1.CurrentDB = schemas[0];
                    ConnectParams param2 = Factory.CreateConnectParamsFromConnectMediator(trls[0].Connection.ConnectOptions);
                    param2.CurrentDB = schemas[1];
                    connectionsParams.Add(param1);
                    connectionsParams.Add(param2);
                }
                else if (schemas.Count == 1)
                {
                    ConnectParams param1 = Factory.CreateConnectParamsFromConnectMediator(trls[0].Connection.ConnectOptions);
                    param1.CurrentDB = schemas[0];
                    connectionsParams.Add(param1);
                }
                else if (schemas.Count > 2)
                {
                    // More than two schemas cannot map to a source and a target, so the user is
                    // told the count and nothing starts.
                    ManySchemasAndClose(schemas.Count);
                    return;
                }
            }
            else
            {
                // Three or more databases are rejected the same way. GetDatabases keeps
                // duplicates, so three selected items naming the same database also count as
                // three.
                ManySchemasAndClose(databases.Count);
                return;
            }

            // Only tables and views become preselected objects. Database and schema items add
            // none, which leaves the wizard's object list empty.
            List<DatabaseObject> tables_views = GetTablesViews(ParsersFromTrls(trls));

            m_dataCompareMain.DataCompareIntf.StartCompareWizard(connectionsParams, tables_views);

            // The wizard now owns the document, so a later failure must not close it.
            m_MayBeCloseAfterCancelWizard = false;
            
            m_CompareFromObjBrowser = false;
        }


        private void ManySchemasAndClose(int DatabasesNumber)
        {
            // The browser flag is cleared before the message, so the document's load logic is back
            // to normal whether or not it closes.
            m_CompareFromObjBrowser = false;
            Toad.Plugin.ConfirmationForm.Show(string.Format(res_DataCompareForm_ErrorChoiseManySchemas, DatabasesNumber));
            if (m_MayBeCloseAfterCancelWizard == true)
            {
                Close();
            }
        }

        /// <summary>
        /// TOAD 4.0
        /// </summary>
        /// <param name="trls"></param>
        /// <returns></returns>
        private static List<Toad.Trl.ITrlParser> ParsersFromTrls(Toad.Trl.ITrl[] trls)
        {
            // One parser per item, in selection order. The helpers below all work on these
            // parsers.
            List<Toad.Trl.ITrlParser> parsers = new List<Toad.Trl.ITrlParser>();
            foreach (Toad.Trl.ITrl trl in trls)
            {
                parsers.Add(trl.Parser);
            }
            
            return parsers;
        }

        /// <summary>
        /// TOAD 4.0
        /// </summary>
        /// <param name="parsers"></param>
        /// <returns></returns>
        private static List<string> GetDatabases(List<Toad.Trl.ITrlParser> parsers)
        {
            List<string> databases = new List<string>();
            if (parsers != null && parsers.Count > 0)
            {
                foreach (Toad.Trl.ITrlParser parser in parsers)
                {
                    // Type and provider names are compared in lower case. Items of any other type
                    // add nothing. Names are not de-duplicated here, unlike in GetSchemas.
                    switch (parser.Type.ToLowerInvariant())
                    {
                        case "database": 
                            databases.Add(parser.Schema);
                            break;
                        case "schema": 
                            // For a schema item, DB2 takes the name from DatabaseObject and Oracle
                            // from Schema. Other providers add nothing for schema items.
                            if (parser.Scheme.ToLowerInvariant() == "db2") databases.Add(parser.DatabaseObject);
                            else if (parser.Scheme.ToLowerInvariant() == "oracle")
                            {
                                databases.Add(parser.Schema);
                            }
                            break;
                    }
                }
            }

            return databases;
        }

        /// <summary>
        /// TOAD 4.0
        /// </summary>
        /// <param name="parsers"></param>
        /// <returns></returns>
        private static List<string> GetSchemas(List<Toad.Trl.ITrlParser> parsers)
        {
            List<string> schemas = new List<string>();

            if (parsers != null && parsers.Count > 0)
            {
                foreach (Toad.Trl.ITrlParser parser in parsers)
                {
                    if (parser.Type.ToLowerInvariant() == "table" || parser.Type.ToLowerInvariant() == "view")
                    {
                        // Duplicates are skipped, so ten tables from one schema give a count of
                        // one. The first-seen order is kept, which decides source and target.
                        if (!schemas.Contains(parser.Schema)) schemas.Add(parser.Schema);
                    }
                }
            }

            return schemas;
        }

        /// <summary>
        /// TOAD 4.0
        /// </summary>
        /// <param name="parsers"></param>
        /// <returns></returns>
        private static List<DatabaseObject> GetTablesViews(List<Toad.Trl.ITrlParser> parsers)
        {
            List<DatabaseObject> tables_views = new List<DatabaseObject>();

            if (parsers != null && parsers.Count > 0)
            {
                foreach (Toad.Trl.ITrlParser parser in parsers)
                {
                    if (parser.Type.ToLowerInvariant() == "table" || parser.Type.ToLowerInvariant() == "view")
                    {
                        // Each table or view becomes one DatabaseObject named after its object.
                        // The owner comes from its schema on every provider.
                        DatabaseObject dbObject = new DatabaseObject { ObjectName = parser.DatabaseObject };
                        
                        if (parser.Scheme.ToLowerInvariant() == "sqlserver")
                        {
                            dbObject.OwnerName = parser.Schema;
                            // Only SQL Server items also carry a database name, taken from the
                            // second element of the parser's Extra array.
                            dbObject.DatabaseName = parser.Extra[1];
                        }
                        else
                        {
                            dbObject.OwnerName = parser.Schema;
                        }
                        tables_views.Add(dbObject);
                    }
                }
            }

            return tables_views;
        }

        /// <summary>
        /// Exports data from the selected tables and views to the given stream. The ExtractData
        /// task is built with every script option passed through, and GetExtractData is called with
        /// outParams before the task goes back to the caller, who runs or tracks it.
        /// </summary>
        public static Toad.Processing.IBackgroundTaskExtended ExtractData(object sender, Db.IConnectMediator connectMediator, List<Toad.Trl.ITrlParser> parsers, Stream stream, Encoding streamEncoding, bool useTransaction, int rowsInTransaction, int limitRows, bool scriptIdentity, bool schemaQualify, bool scriptUseDatabase, bool scriptHeader, bool disableTriggers, bool disableConstraints, int bytesToLoad, List<object> outParams)
        {
            List<DatabaseObject> tables_views = GetTablesViews(parsers);
            ConnectParams connectParams = Factory.CreateConnectParamsFromConnectMediator(connectMediator);

            // The fully qualified name is needed because the method is also named ExtractData.
            global::Quest.Toad.DataCompareAndSync.Plugin.ExtractData.ExtractData extractData =
                new global::Quest.Toad.DataCompareAndSync.Plugin.ExtractData.ExtractData(connectParams, tables_views, stream, streamEncoding,
                    useTransaction, rowsInTransaction, limitRows, scriptIdentity, schemaQualify, scriptUseDatabase,
                    scriptHeader, disableTriggers, disableConstraints, bytesToLoad);
            extractData.Sender = sender;
            extractData.GetExtractData(outParams);

            return extractData;
        }

        public static void StartPlugin(AMgr.ActionEntry entry)
        {
            try
            {
                // The flag is visible to document load handlers that run inside CreateDocument.
                // The finally resets it even if creation throws, so a later document does not
                // start a wizard by mistake.
                s_startWithNewProject = true;
                PluginForm document = (PluginForm)Gui.DocumentForm.CreateDocument(entry);
            }
            finally
            {
                s_startWithNewProject = false;
            }
        }

        public static void SendException(object sender, Exception exception)
        {
            try
            {
                // Errors are handed to the host's exception reporter. Anything that reporter
                // itself throws is swallowed, so reporting never breaks the caller.
                Toad.Plugin.Plugin.Exception(sender, exception);
            }
            catch
            {
            }
        }

        public PluginForm()
        {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            ///
            /// Set property CaptionAndStyle.DocumentCaption
            /// 
            Caption = "Data Compare";

            // Load and Closed keep the static open flag in step with this document's lifetime.
            this.Load += new EventHandler(this.PluginForm_Load);
            this.Closed += new EventHandler(this.PluginForm_Closed);

            ///
            /// Set form settings for plugins only
            ///
            Options.SetUserFolderByApp(Toad.Plugin.Plugin.ApplicationDataDirectory);

            ///
            /// Create base form for data compare project
            /// and store it like one of TOAD form
            /// 
			m_dataCompareMain = new DataCompareMain();
			// The control is told it runs inside Toad, which sets up the host-specific mode later
			// steps such as PrepareMenuForTOAD rely on.
			m_dataCompareMain.Init(GeneralUI.UsedBy.TOAD);
			
			// Generated scripts open in the host editor, and project changes update this
			// document's caption, file name and modified flag.
			m_dataCompareMain.ScriptGenerated += new ScriptMyGeneratedEventHandler(this.CDataCompareTOAD_ScriptGenerated);
			m_dataCompareMain.ProjectModified += new GeneralUI.ProjectChangedEventHandler(this.CDataCompareTOAD_ProjectModified);
			m_dataCompareMain.Load += new System.EventHandler(this.CDataCompareTOAD_Load);
            // Exceptions from the compare panel go to the host reporter through SendException. The
            // handler is subscribed at type level, not per instance.
            DataComparePanel.ExceptionRaised += new DevExpress.XtraEditors.Controls.ExceptionEventHandler(CDataCompareTOAD_ExceptionRaised);
            ///
            /// Perform menu for plugin
            ///
            
            m_dataCompareMain.PrepareMenuForTOAD();

            #region HELP part

            ///
            /// Set help file FOR ASSIGMENT as TOAD HelpProvider object and MENU
            /// We should set it exactly here before controls were fully loaded!
            /// 
            this.helpTopicProvider.SetHelpFile(this, Options.HelpFileName);
            // This overrides the empty help file and topic that InitializeComponent set earlier.
            this.helpTopicProvider.SetHelpTopic(this, 202.ToString());

            #endregion

            ///
            /// Place DataCompare control on PluginForm
            /// 
            
            this.m_dataCompareMain.Dock = DockStyle.Fill;
            // The control fills the whole document, so all visible UI comes from DataCompareMain.
            this.Controls.Add(m_dataCompareMain);
            
            this.FileName = string.Empty;
        }

		/// <summary>
		/// Designer code applies the resources and resets the help file and topic to empty. The
		/// constructor sets the real ones afterwards.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PluginForm));
			this.SuspendLayout();
			//
			// PluginForm
			//
			resources.ApplyResources(this, "$this");
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "PluginForm";
			this.ResumeLayout(false);
		}
        
		public override bool CanPrint
		{
			// Printing goes to the compare control. GetPrintDocument returns null, so the host
			// gets no PrintDocument of its own.
			get { return m_dataCompareMain.CouldPrint; }
		}
		
		public override void DoPrint(bool prompt)
		{
			m_dataCompareMain.DataCompareIntf.Print();
		}

		public override void DoPrintPreview()
		{
			m_dataCompareMain.DataCompareIntf.PrintPreview();
		}

		public override System.Drawing.Printing.PrintDocument GetPrintDocument()
		{
			return null;
		}

        /// <summary>
        /// Returning false means the host never hands a connection to this document. Connections
        /// come from the wizard or a project file instead.
        /// </summary>
        public override bool CanHandle(Quest.Toad.Db.IConnection connection)
        {
            return false;
        }

        public override string DocumentCaption()
        {
            // Caption is the module name, then the project name, then an asterisk when modified.
            // For example, a modified project Sales gives "Data Compare Sales*".
            string Name = ModuleCaption() + m_currentProjectName;
            Name += (IsModified == true) ? "*" : string.Empty;
            return Name;
        }

        public override string DocumentHint()
        {
            return m_currentProjectDescription;
        }

        public override string ModuleCaption()
        {
            return "Data Compare ";
        }

        public override void DoFileOpen(string file)
        {
            // Only the first open marks the document as closable after a cancelled wizard. Later
            // opens keep whatever value the flag has by then.
            if (m_OpenFlag == false) m_MayBeCloseAfterCancelWizard = true;
            
            m_OpenFlag = true;
            
            try 
            {
                // Open reports whether the loaded project counts as saved. The document is
                // modified when it does not.
                bool ProjectSaved = m_dataCompareMain.DataCompareIntf.Open(file);
                this.FileName = file;
                this.IsModified = !ProjectSaved;
            }
            catch (Exception Ex)
            {
                Toad.Gui.Confirmations.ConfirmationForm.Show(Ex.Message);
                // On failure the message is shown and the close-on-cancel flag is cleared, so the
                // document stays open.
                if (m_MayBeCloseAfterCancelWizard == true) m_MayBeCloseAfterCancelWizard = false;
            }
            
        }
		
		public override void DoRefresh()
		{
			m_dataCompareMain.DataCompareIntf.RefreshData();
        }
        
		public override bool Passthrough
		{
			get { return false; }
		}
        
		public override string FilterForSave
		{
			get { return res_DataCompareForm_FilterForSave; }
		}

        /// <summary>
        /// Flag indicating the document may be closed.
        /// </summary>
        /// <remarks>
        /// The document may be closed when there is no project or the current project was saved.
        /// Otherwise the base implementation decides (it prompts for saving modifications).
        /// </remarks>          
        public override bool CanClose
        {
            get
            {
                // With no project, or a saved one, closing is allowed without asking. Otherwise
                // base.CanClose decides.
                bool result = (m_dataCompareMain.DataCompareIntf.LinkParameters.Project == null) ? true :
                              (m_dataCompareMain.DataCompareIntf.LinkParameters.Project.ProjectSaved == true);
                        
                result = result || base.CanClose;

                return result;
            }
        }
        
        public override bool CanSaveFile
        {
            get { return m_dataCompareMain.CouldSave; }
        }
        
        public override bool CanSaveFileAs
        {
            get { return m_dataCompareMain.CouldSaveAs; }
        }
        
        public override void DoFileSave(string file)
        {
            // Save and Save As both write through SaveAs with the given file name.
            m_dataCompareMain.DataCompareIntf.SaveAs(file);
        }

        public override void DoFileSaveAs(string file)
        {
            m_dataCompareMain.DataCompareIntf.SaveAs(file);
        }

        public override Quest.Toad.Db.IConnection Connection
        {
            get
            {
                // The getter always reports no connection, whatever was set. The setter still
                // stores the value in the base class.
                return null;
            }
            set
            {
                base.Connection = value;
            }
        }

        public void AddToProjectManager()
        {
            // The host tool window is looked up by its id, without creating it, and reached by
            // reflection through a public Add(string, string) method. If either is missing,
            // nothing happens.
            System.Windows.Forms.Control winForm = Toad.Plugin.Plugin.MainForm.GetToolWin(new Guid("E46397CA-4869-46C3-8C2D-CCADE0E7F3BD"), false);
            if (winForm == null) return;

            Type type = winForm.GetType();
            MethodInfo method = type.GetMethod("Add", new Type[] { typeof(System.String), typeof(System.String) });
            if (method == null) return;

            // The project is saved first. Only a successful save adds its full path under the
            // compare tool label. The method is invoked with a null target, as a static method.
            if (m_dataCompareMain.DataCompareIntf.Save() == true)
            {
                string projectPath = m_dataCompareMain.DataCompareIntf.LinkParameters.Project.ProjectFullName;
                method.Invoke(null, new object[] {projectPath, "Data Compare and Synch"});
            }
        }

        #region Document events handlers

        private void PluginForm_Closed(object sender, EventArgs e)
        {
            m_DataCompareOpen = false;
        }

        private void PluginForm_Load(object sender, System.EventArgs e)
        {
            m_DataCompareOpen = true;
        }

        private void CDataCompareTOAD_Load(object sender, EventArgs e)
        {
            // A blank project starts only when StartPlugin opened the document, it did not come
            // from the object browser, and no file was opened. BeginInvoke delays the wizard until
            // the load handler has returned.
            if (m_CompareFromObjBrowser == false
                && s_startWithNewProject == true
                && m_OpenFlag == false)
            {
                this.m_MayBeCloseAfterCancelWizard = true;

                this.BeginInvoke(new MethodInvoker(NewProject));
            }
        }
       
        private void CDataCompareTOAD_ScriptGenerated(object Sender, ScriptMyGeneratedEventArgs e)
        {
            if (e.Connection != null)
            {
                // Connection options are cast to the connection manager's mediator. Notification
                // is turned off while the editor opens and then set back to its previous value.
                ConnMgr.ConnectMediator cm = (ConnMgr.ConnectMediator)e.Connection.ConnectOptions;
                
                bool savedConnectNotification = cm.Notification;
                cm.Notification = false;

                Toad.Plugin.Plugin.OpenScriptInEditor(e.ScriptText, e.Connection);
                
                cm.Notification = savedConnectNotification;
            }
            else
            {
                // Without a connection, the script opens in an unconnected editor.
                Toad.Plugin.Plugin.OpenScriptInEditor(e.ScriptText, null);
            }
        }

        private delegate void ProjectModifiedHandler(GeneralUI.ProjectChangedEventArgs args);
        private void DoProjectModifiedActions(GeneralUI.ProjectChangedEventArgs args)
        {
            // Copies the project state into the document and asks the host to redraw this
            // document's caption.
            this.IsModified = args.ProjectModified;
            m_currentProjectName = args.FileName;
            m_currentProjectDescription = args.Description;
            this.FileName = args.FileName;
            Toad.Plugin.Plugin.MainForm.UpdateEditControlCaption(this);
        }

        private void CDataCompareTOAD_ProjectModified(object Sender, GeneralUI.ProjectChangedEventArgs args)
        {
            // Project change events can arrive off the UI thread. Invoke runs the update on the
            // form's thread and waits for it.
            if (this.InvokeRequired == true)
            {
                this.Invoke(new ProjectModifiedHandler(DoProjectModifiedActions), new object[] {args});
            }
            else
            {
                DoProjectModifiedActions(args);
            }
        }

        #endregion
        #region Menu Command

        public void NewProject()
        {
            // A new project starts with no connection parameters and an empty object list. The
            // wizard then asks for everything.
            m_dataCompareMain.DataCompareIntf.StartCompareWizard(null, new List<DatabaseObject>());

            m_MayBeCloseAfterCancelWizard = false;
        }

        public void ChangeProjectData()
        {
            m_dataCompareMain.DataCompareIntf.ChangeProjectData();
        }

        public void ComparisionProperties()
        {
            m_dataCompareMain.CompasisionPropertiesClicked();
        }
        
        public void CheckUncheckAll()
        {
            // Toggles: if all rows are checked they are all unchecked, otherwise all are checked.
            m_dataCompareMain.DataCompareIntf.CheckedAll = !m_dataCompareMain.DataCompareIntf.CheckedAll;
        }

        public void CheckUncheckSourceOnlyCheck()
        {
            m_dataCompareMain.DataCompareIntf.Main.SetCheckedStateSourceOnly();
        }

        public void CheckUncheckTargetOnlyCheck()
        {
            m_dataCompareMain.DataCompareIntf.Main.SetCheckedStateTargetOnly();
        }
        
        public void CheckUncheckDifferentCheck()
        {
            m_dataCompareMain.DataCompareIntf.Main.SetCheckedStateDifferent();
        }

        delegate Toad.Gui.DocumentForm delOpenScriptInEditor(string ScriptText, Toad.Db.IConnection connection);

        public void Synchronize()
        {
            m_dataCompareMain.DataCompareIntf.StartSinchronizeWizard();
        }

        public DevExpress.XtraBars.BarItem[] GetBarItems()
        {
            // The host status bar gets three items: the two connection labels and the state label.
            return new DevExpress.XtraBars.BarItem[] {m_dataCompareMain.BarStaticItemConnection1, 
                                                            m_dataCompareMain.BarStaticItemConnection2,
                                                            m_dataCompareMain.BarStaticItemState};
        }
        
        public void SaveProject()
        {
            m_dataCompareMain.DataCompareIntf.Save();
        }

        public void OpenProject()
        {
            System.Windows.Forms.OpenFileDialog action_OpenFile = new OpenFileDialog();
            action_OpenFile.Title = DataCompareMain.CommonData_Main_Load;
            action_OpenFile.Filter = DataCompareMain.CommonData_Main_DataCompare;
            action_OpenFile.RestoreDirectory = true;

            // A cancelled dialog does nothing. OK goes through DoFileOpen, which updates the file
            // name and modified flag.
            if (action_OpenFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                DoFileOpen(action_OpenFile.FileName);
            }
        }

        #endregion

        private static void CDataCompareTOAD_ExceptionRaised(object sender, ExceptionEventArgs e)
        {
            SendException(sender, e.Exception);
        }

        #region Idle handles
        ///////////////////////////////////////////
        /// Idle handles
        /// 
        public static void CheckDBIdle(DevExpress.XtraBars.BarItem item)
        {
            AMgr.UIActionEntry uiEntry = AMgr.UIActionEntry.GetUIActionEntry(item);
            // The menu item is enabled according to the connection of the place it was invoked
            // from.
            Db.IConnection conn = uiEntry.UIInvocationPoint.GetConnection().Connection;
            item.Enabled = CheckConnectionAndDBType(conn);
        }

        private static bool CheckConnectionAndDBType(Db.IConnection conn)
        {
            try
            {
                if (conn != null)
                {
                    // A null connection passes. Otherwise the database type name is read from the
                    // connection's extended properties, and a missing entry leaves it empty, which
                    // passes.
                    var provider = conn.Provider.Type;
                    var dbType = string.Empty;
                    var connection = conn.TypeTrl.Connection as Toad.Db.Connection;
                    if (connection.ExtendedProperties.ContainsKey("DatabaseTypeName"))
                    {
                        dbType = connection.ExtendedProperties["DatabaseTypeName"];
                    }

                    // These source types are matched ignoring case, and any of them disables the
                    // compare commands.
                    if (dbType.Equals("HIVE", StringComparison.InvariantCultureIgnoreCase) ||
                        dbType.Equals("FORCE", StringComparison.InvariantCultureIgnoreCase) ||
                        dbType.Equals("BO_QUERY", StringComparison.InvariantCultureIgnoreCase) ||
                        dbType.Equals("OBIEE", StringComparison.InvariantCultureIgnoreCase) ||
                        dbType.Equals("TeamServer", StringComparison.InvariantCultureIgnoreCase) ||
                        dbType.Equals("SSAS", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                // Any exception counts as unsupported. For example, if TypeTrl.Connection is not a
                // Toad.Db.Connection, the cast gives null, the property access throws, and the
                // item is disabled.
                return false;
            }
        }

        public static void DatabaseBrowserIdle(DevExpress.XtraBars.BarItem item)
        {
            AMgr.UIActionEntry uiEntry = AMgr.UIActionEntry.GetUIActionEntry(item);

            Toad.Trl.ITrl[] trls = uiEntry.UIInvocationPoint.GetDataTrls();
            // With nothing selected, the command is disabled.
            if (trls == null || trls.Length == 0)
            {
                item.Enabled = false;
                return;
            }
            
            int count = 0;
            string schema1 = null;
            string schema2 = null;

            foreach (Toad.Trl.ITrl trl in trls)
            {
                // Every selected item's connection must pass. The first one that fails leaves the
                // item disabled and stops the scan.
                item.Enabled = CheckConnectionAndDBType(trl.Connection);
                if (!item.Enabled) return;

                switch(trl.Parser.Type.ToUpperInvariant())
                {
                    case "DATABASE":
                    case "SCHEMA": 
                    case "TABLE": 
                    case "VIEW":
                        // Distinct schema names are counted over database, schema, table and view
                        // items. Other types are ignored.
                        distinctIncrement(trl.Parser.Schema, ref schema1, ref schema2, ref count);
                        break;
                }

                // Once a third distinct schema is seen, the answer is known, so the scan stops.
                if (count > 2) break;
            }
            
            // The command is enabled only for one or two distinct schemas. For example, schemas A,
            // A, B give 2 and enable it, while A, B, C give 3 and disable it.
            item.Enabled = (count == 1 || count == 2);
        }

        private static void distinctIncrement(string schema, ref string schema1, ref string schema2, ref int count)
        {
            // Only the first two distinct names are remembered. A null schema matches the empty
            // first slot, so a null name is never counted.
            if (schema != schema1 && schema != schema2)
            {
                count++;
                if (schema1 == null)
                {
                    schema1 = schema;
                }
                else if (schema2 == null)
                {
                    schema2 = schema;
                }
            }
        }
        
        /// <summary>
        /// Handle Idle action for menu items
        /// </summary>
        /// <param name="item"></param>
        public void ActionIdleItems(DevExpress.XtraBars.BarItem item)
        {
            // Without the compare control, the document cannot serve any command and closes
            // itself.
            if (m_dataCompareMain == null)
            {
                Close();
                return;
            }
            
            if (item is DevExpress.XtraBars.BarButtonItem)
            {
                DevExpress.XtraBars.BarButtonItem barItem = (DevExpress.XtraBars.BarButtonItem)item;
                // MenuItemStates is a class, so newState and currentState are one object. Down
                // therefore keeps the button's current value, and the cases below change only
                // Enabled.
                global::DataCompareAndSync.Plugin.MenuItemStates newState, currentState = new global::DataCompareAndSync.Plugin.MenuItemStates();
                newState = currentState;
                
                currentState.Enabled = barItem.Enabled;
                currentState.Down = barItem.Down;
                
                // Buttons are matched by name. Unknown names are left untouched. Check commands
                // follow CouldCheck, and both change-project commands and comparison properties
                // follow CouldDataChange.
                switch ( barItem.Name )
                {
                    case "ToadDataCompareAndSync":
                    {
                        // The main plugin entry is always enabled.
                        newState.Enabled = true;
                        ApplyIfNeeds(barItem, newState);
                        break;
                    }
                    case "CompareNewProject":
                    {
                        newState.Enabled = m_dataCompareMain.CouldCreateNewProject;
                        ApplyIfNeeds(barItem, newState);
                        break;
                    }
                    case "WizardCompareNewProject":
                    {
                        newState.Enabled = m_dataCompareMain.CouldCreateNewProject;
                        ApplyIfNeeds(barItem, newState);
                        break;
                    }
                    case "WizardCompareOpenProject":
                    {
                        newState.Enabled = m_dataCompareMain.CouldOpen;
                        ApplyIfNeeds(barItem, newState);
                        break;
                    }
                    case "WizardAddToProject":
                    {
                        // Adding to the project manager saves first, so it follows the same rule
                        // as Save.
                        newState.Enabled = m_dataCompareMain.CouldSave;
                        ApplyIfNeeds(barItem, newState);
                        break;
                    }
                    case "WizardCompareSaveProject":
                    {
                        newState.Enabled = m_dataCompareMain.CouldSave;
                        ApplyIfNeeds(barItem, newState);
                        break;
                    }
                    case "CompareChangeProject":
                    {
                        newState.Enabled = m_dataCompareMain.CouldDataChange;
                        ApplyIfNeeds(barItem, newState);
                        break;
                    }
                    case "WizardCompareChangeProject":
                    {
                        newState.Enabled = m_dataCompareMain.CouldDataChange;
                        ApplyIfNeeds(barItem, newState);
                        break;
                    }
                    case "CompareRefreshTree":
                    {
                        newState.Enabled = m_dataCompareMain.CouldRefresh;
                        ApplyIfNeeds(barItem, newState);
                        break;
                    }
                    case "CheckUncheckAll":
                    {
                        newState.Enabled = m_dataCompareMain.CouldCheck;
                        ApplyIfNeeds(barItem, newState);
                        break;
                    }
                    case "CompareSynchronize":
                    {
                        newState.Enabled = m_dataCompareMain.CouldSynchronize;
                        ApplyIfNeeds(barItem, newState);
                        break;
                    }
                    case "CheckUncheckSourceOnly":
                    {
                        newState.Enabled = m_dataCompareMain.CouldCheck;
                        ApplyIfNeeds(barItem, newState);
                        break;
                    }
                    case "CheckUncheckTargetOnly":
                    {
                        newState.Enabled = m_dataCompareMain.CouldCheck;
                        ApplyIfNeeds(barItem, newState);
                        break;
                    }
                    case "CheckUncheckDifferent":
                    {
                        newState.Enabled = m_dataCompareMain.CouldCheck;
                        ApplyIfNeeds(barItem, newState);
                        break;
                    }
                    case "CheckUncheckConflict":
                    {
                        newState.Enabled = m_dataCompareMain.CouldCheck;
                        ApplyIfNeeds(barItem, newState);
                        break;
                    }
                    case "ComparisionProperties":
                    {
                        newState.Enabled = m_dataCompareMain.CouldDataChange;
                        ApplyIfNeeds(barItem, newState);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Apply changes in actions's menus
        /// </summary>
        /// <param name="barItem"></param>
        /// <param name="state"></param> 
        private void ApplyIfNeeds(DevExpress.XtraBars.BarButtonItem barItem, global::DataCompareAndSync.Plugin.MenuItemStates state)
        {
            // Properties are set only when they differ, inside one update block so the bar redraws
            // once. The finally ends the update even if a setter throws.
            barItem.BeginUpdate();

            try
            {
                if (barItem.Enabled != state.Enabled) barItem.Enabled = state.Enabled;
                if (barItem.Down != state.Down) barItem.Down = state.Down;
            }
            finally
            {
                barItem.EndUpdate();
            }
        }

        public void RemovedItems(BarItem[] items)
        {
        }

        #endregion
    }
}

namespace DataCompareAndSync.Plugin
{
    /// <summary>
    /// Holds the wanted enabled and pressed state of one menu button. Both start false, and
    /// ActionIdleItems compares them with the button through ApplyIfNeeds.
    /// </summary>
    public sealed class MenuItemStates
    {
        public MenuItemStates()
        {
        }

        private bool m_Enabled = false;
        private bool m_Down = false;
        public bool Enabled
        {
            set
            {
                // The field is written only when the value changes. The result is the same as a
                // plain assignment.
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                }
            }
            get
            {
                return m_Enabled;
            }
        }

        public bool Down
        {
            set
            {
                // Same change-only write as Enabled.
                if (m_Down != value)
                {
                    m_Down = value;
                }
            }
            get
            {
                return m_Down;
            }
        }
    }


}
