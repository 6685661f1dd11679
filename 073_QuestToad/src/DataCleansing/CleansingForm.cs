/*
 * Hosts the transform-and-cleanse document. A user builds an ordered list of CleansingAction rules
 * (find and replace, filter, calculated column, grouping column, duplicates) against a table held
 * by a CleansingEngine, sees the result in a preview grid, and exports it. Data enters through the
 * SourceData setter, which NewCleansingForm, MenuCleanse, CleanseSQL, LoadData, DoFileOpen and
 * DoExecute all end in; the setter points engine.InputTable at the table and rebinds the grid.
 * Apply and Apply All take a rule from the selected tab's control and hand it to the engine; Apply
 * All and every failure path first restore the original table and then replay the rule list. The
 * engine's actionListChanged event runs UpdateActionMap, which rebuilds the rule tree and appends
 * a snapshot of the list to historyList; DoUndo and DoRedo move historyMarker through those
 * snapshots, and inUndoRedo stops them from adding new ones.
 */
using System;
using Quest.Toad.Visualization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Text;

using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

using ActiproSoftware.SyntaxEditor;

using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Notification;
using Quest.Toad.MasterDetail;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Util;
using Quest.Toad.Editor;
using Quest.Toad.Dov;
using Quest.Toad.Settings;
using Quest.Toad.Analyst;
using Quest.Toad.ImportExport;
using Quest.Toad.Exceptions;
using Quest.Toad.Grid.Histogram;
using Quest.Toad.DataCleansing.Utilities;
using Quest.Toad.DataCleansing.CleansingControls.Duplicates;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.ScriptResults;
using Quest.Toad.LocalStorage.Dialogs;
using Quest.Toad.ActionManagement;

using Quest.FastData;
using Quest.Toad.LocalStorage;
using Quest.Toad.ProjectManager;

namespace Quest.Toad.DataCleansing
{
    using Grouping = Quest.Toad.DataCleansing.Utilities.Grouping;
    public sealed partial class CleansingForm : ActionDocument, ToadGridControl.ILoadData
    {
        /// <summary>
        /// Holds the rule list and the original, current and duplicates tables. DoFileOpen replaces
        /// it with a deserialized instance and subscribes UpdateActionMap again, so code must not
        /// cache this reference.
        /// </summary>
        private CleansingEngine engine;
        /// <summary>
        /// Preview grid, created in code rather than in the designer and docked into OutputPanel.
        /// Every Apply path rebinds its DataSource to engine.InputTable.
        /// </summary>
        private CleansingGridControl outputGrid;
        /// <summary>
        /// Rules captured by the last DoCopy. DoPaste inserts these same objects, so after a paste
        /// one action instance can appear in the list more than once.
        /// </summary>
        private List<CleansingAction> copyBin = new List<CleansingAction>();
        /// <summary>
        /// Snapshots of engine.ActionsList taken after each change. Entry 0 is the list as it stood
        /// when the constructor ran.
        /// </summary>
        private List<CleansingAction[]> historyList = new List<CleansingAction[]>();
        /// <summary>
        /// Index in historyList of the snapshot that matches the current rule list. DoUndo and
        /// DoRedo keep it between 0 and historyList.Count - 1.
        /// </summary>
        private int historyMarker;
        /// <summary>
        /// While true, UpdateActionMap rebuilds the tree but records no history snapshot. Undo,
        /// redo and the replay in DoExecute set it for that reason.
        /// </summary>
        private bool inUndoRedo = false;
        /// <summary>
        /// True only while DoFileOpen runs, so that loading a file through SourceData and
        /// UpdateActionMap does not mark the document modified.
        /// </summary>
        private bool isOpening;

        public CleansingForm()
        {
            // The document takes its Guid from the registered DataCleansing action entry, and this
            // happens before the designer controls are built.
            ActionEntry actionEntry=ActionManager.GetActionByName("DataCleansing.DataCleansing");
    base.Guid=actionEntry.Guid;
            InitializeComponent();
            DocumentGroup=Gui.DocumentGroup.DocumentGroupEnum.Understand;
            this.Caption=Global.GetString(typeof(CleansingForm),"Transform and Cleanse");
    helpTopicProvider.SetHelpTopic(this,"Data_Grid/Cleanse_and_Transform_Data.htm");

            // Rule nodes use image indexes from Global.ImageList, set by SetIcon, so both the
            // column and the select image lists must point at it.
            listCleansingActions.ColumnsImageList=Global.ImageList;

            listCleansingActions.OptionsView.AutoWidth=false;
            listCleansingActions.HorzScrollVisibility=ScrollVisibility.Auto;
      
            // The preview grid is built here rather than in the designer. ConfigureGrid makes it
            // read-only and unsortable before it is parented.
            outputGrid=new CleansingGridControl();
            ConfigureGrid(outputGrid);
            outputGrid.Parent=OutputPanel;
            outputGrid.Dock=DockStyle.Fill;
            // grid_CustomRowFilter marks every row visible, so filter criteria on the view never
            // hide preview rows. Filtering happens only through Filter rules in the engine.
            outputGrid.GridView.CustomRowFilter+=new RowFilterEventHandler(grid_CustomRowFilter);
            ((GridView)outputGrid.CurrentView).OptionsView.ColumnAutoWidth=false;

            ((GridView)outputGrid.GridView).OptionsMenu.ShowAutoFilterRowItem=false;
            ((GridView)outputGrid.GridView).RowCellStyle+=new RowCellStyleEventHandler(CleansingForm_RowCellStyle);

            // The engine must exist before anything assigns through the overridden Connection
            // property, because that setter forwards the value to engine.
            engine=new CleansingEngine((Connection)this.Connection);
            // From here on, any change the engine reports to its rule list rebuilds the tree and
            // records a history snapshot through UpdateActionMap.
            engine.actionListChanged+=new ActionListChanged(UpdateActionMap);
            CanSaveFileAs=true;
            CanSaveFile=true;
            IsModified=false;
            // With the wizard bar turned on, the Export and Local Storage buttons are hidden.
            if(AnalystSettings.Instance.UseWizardbar)
            {
                btExport.Visible = btnLocalStorage.Visible = false;
            }
            // Multi-select drag and drop reorders rules (see listCleansingActions_DragDrop). The
            // node check box is drawn as a reject image, and checking it deletes the rule.
            listCleansingActions.OptionsBehavior.DragNodes = true;
            listCleansingActions.OptionsSelection.MultiSelect = true;
            listCleansingActions.DragDrop += new DragEventHandler(listCleansingActions_DragDrop);
            listCleansingActions.DragOver += new DragEventHandler(listCleansingActions_DragOver);
            listCleansingActions.OptionsView.ShowCheckBoxes = true;
            listCleansingActions.CustomDrawNodeCheckBox += new CustomDrawNodeCheckBoxEventHandler(listCleansingActions_CustomDrawNodeCheckBox);
            listCleansingActions.AfterCheckNode += new NodeEventHandler(listCleansingActions_AfterCheckNode);

            CanCopy=true;
            CanPaste=true;
            // The first snapshot is the starting list, usually empty, so undo can always go back
            // to it. historyMarker 0 points at it.
            historyList.Add((engine.ActionsList).ToArray());
            historyMarker=0;
            CanUndo=true;
            CanRedo=true;
            this.ConnectionChanged+=new ConnectionChangedEventHandler(CleansingForm_ConnectionChanged);

            // The preview area starts at half the form height.
            this.OutputPanel.Height=Convert.ToInt32(this.Height/2);
            this.outputGrid.Height=Convert.ToInt32(this.Height/2);
            this.cleansingTabControl.SelectedTabPage=tabPageReplace;

            listCleansingActions.SelectImageList=Global.ImageList;
        }
    
        /// <summary>
        /// Used by the Project Manager when the user chooses File - New Document - Tranformations
        /// </summary>
        public static CleansingForm NewCleansingForm() //for project manager
        {
            // Creates the form, registers it with the main window and returns it with no source
            // data. Callers set SourceData afterwards.
            CleansingForm frm=new CleansingForm();
            Global.MainForm.AddDocument(frm);
            return frm;
        }

        public static CleansingForm NewCleansingForm(object DataSource) //For menu
        {
            // The form is added to the main window before SourceData is set, so the document is
            // open even if setting the data throws.
            CleansingForm frm=NewCleansingForm();
            frm.SourceData=DataSource;
            return frm;
        }

        /// <summary>
        /// Keeps the engine's connection in step with the document's. The setter writes to engine
        /// only when the value differs, and a value that is not a Connection reaches the engine as
        /// null through the as cast.
        /// </summary>
        public override IConnection Connection
        {
            get
            {
                return base.Connection;
            }
            set
            {
                base.Connection=value;
                if(engine.Connection!=value)
                {
                    engine.Connection=value as Connection;
                }
            }
        }
 
        /// <summary>
        /// Asks for a SQL statement, runs it on a background connection, and opens a cleansing
        /// document on the first result set. The form is created up front and disposed on cancel,
        /// on a command error, or when the query returns no table. It joins the main window only
        /// once it has data.
        /// </summary>
        public static void MenuCleanse()
        {
            CleansingForm frm=new CleansingForm();
            Connection conn=(Connection)frm.Connection;
            using(AddSQLForTableDialog ast=new AddSQLForTableDialog(conn))
            {
                 ast.AllowHeterogeneous=true;
                 ast.Title="Please provide SQL statement";
                 if(ast.ShowDialog()==DialogResult.OK)
                 {
                     ast.PromptForBinds=false;
                     // The connection picked in the dialog becomes the document's connection,
                     // which also reaches the engine through the setter. The local variable is
                     // switched to it for the rest of the method.
                     conn=(Connection)(frm.Connection=ast.Connection);

                     // The pooled background connection is given back in the finally block below,
                     // whichever way the query ends.
                     IDbConnection idbConn=conn.Db(ConnectionType.Background);
                     try
                     {
                         // Only homogeneous connections switch to the last used schema.
                         // Heterogeneous queries name their sources themselves.
                         if(!conn.Capabilities.Heterogeneous)
                             conn.ChangeSchema(idbConn,conn.LastSchema);
                         ToadDataAdapter tda=conn.AdapterSpecialExecute(idbConn,ast.Sql,ast.Parms);
                         // The lock on the provider connection keeps other users of the same
                         // connection object from running commands while the script engine reads.
                         lock(tda.DbDataAdapter.SelectCommand.Connection)
                         {
                             using(var sqlEngine=new ScriptEngine(frm.Connection,tda.DbDataAdapter.SelectCommand.Connection))
                             {
                                 // The script engine reads up to 1000 rows and also reads LOB
                                 // values, so the preview holds a bounded slice of the result.
                                 sqlEngine.ReadRows=1000;
                                 sqlEngine.ReadLobs=true;
                                 List<FastTable> resultSetList=new List<FastTable>();
                                 // Results are enumerated in order. The first result that carries
                                 // an exception disposes the form and rethrows it, so later
                                 // statements are not read.
                                 foreach(CommandResult cr in sqlEngine.ExecuteScript(ast.Sql,tda.DbDataAdapter.SelectCommand.Parameters))
                                 {
                                     if(cr.Exception!=null)
                                     {
                                         frm.Dispose();
                                         throw cr.Exception;
                                     }
                                     if(cr.Result is FastTable)
                                     {
                                         resultSetList.Add((FastTable)cr.Result);
                                     }
                                 }
                                 if(resultSetList.Count>0)
                                 {
                                     // The statement is stored in the table's extended properties
                                     // under "SQL" before the table becomes the source, matching
                                     // what LoadData and DoExecute do.
                                     resultSetList[0].ExtendedProperties["SQL"]=ast.Sql;
                                     frm.SourceData=resultSetList[0];
                                     Global.MainForm.AddDocument(frm);
                                 }
                         else
                                 {
                                     frm.Dispose();
                                     // In batch mode there is no dialog, so an empty result
                                     // becomes an InformationException for the caller.
                                     if(!Global.BatchMode)
                                     {
                                         ConfirmationForm.Show(Confirmations.InformationOk,"No result set to show","Query produced no result set.");

                                     }
                                     else
                                     {
                                         throw new InformationException("Query produced no result set.");
                                     }
                                 }
                             }//using scriptengine
                         }//lock connection
                     }
                     finally
                     {
                         conn.Release(idbConn);
                     }

            }
            else
            {
                frm.Dispose();
            }
            }
        }

        /// <summary>
        /// Should also be able to show tables and snapshots
        /// </summary>
        public static void CleanseSQL(object sender, ITrl[] trls)
        {
            // Opens a cleansing document for the first selected browser object. Only TABLE, VIEW,
            // DATASET and SNAPSHOT parser types get a generated SELECT. The form is created and
            // added to the main window before that check, so for any other type it opens without
            // data.
            ITrlParser parser = trls[0].Parser;
            CleansingForm frm = CleansingForm.NewCleansingForm();

            if (parser.Type == "TABLE" ||
                parser.Type == "VIEW" ||
                parser.Type == "DATASET" ||
                parser.Type == "SNAPSHOT")
            {
                try
                {
                    string sql = string.Empty;
                    StringBuilder sqlText = new StringBuilder();
                    // Builds the SELECT text for all the selected TRLs into one StringBuilder.
                    DatabaseBrowser.BrowserCallbackActions.GenerateSelectStatement(sqlText, trls);
                    sql = sqlText.ToString();
                    sql = sql.Trim();
                    // After trimming, one trailing semicolon is removed. For example, "SELECT *
                    // FROM t;" is run as "SELECT * FROM t".
                    if (sql.EndsWith(";"))
                    {
                        sql = sql.Substring(0, sql.Length - 1);
                    }

                    ToadDataAdapter tda = ((Connection)frm.Connection).Adapter(sql, null);
                    lock (tda.DbDataAdapter.SelectCommand.Connection)
                    {
                        using (var sqlEngine = new ScriptEngine(frm.Connection, tda.DbDataAdapter.SelectCommand.Connection))
                        {
                            // Same reading limits as MenuCleanse: up to 1000 rows, with LOB values
                            // included.
                            sqlEngine.ReadRows = 1000;
                            sqlEngine.ReadLobs = true;
                            List<FastTable> resultSetList = new List<FastTable>();
                            foreach (CommandResult cr in sqlEngine.ExecuteScript(sql))
                            {
                                if (cr.Exception != null)
                                {
                                    Global.MainForm.CloseDocument(frm);
                                    frm.Dispose();
                                    throw cr.Exception;
                                }
                                if (cr.Result is FastTable)
                                {
                                    resultSetList.Add((FastTable)cr.Result);
                                }
                            }
                            // If the script produced no table, this index throws. The catch below
                            // then closes and disposes the form and rethrows.
                            resultSetList[0].ExtendedProperties["SQL"] = sql;
                            frm.SourceData = resultSetList[0];
                        }//using scriptengine
                    }//lock connection
                }
                catch (Exception ex)
                {
                    // Any failure takes the half-built document out of the main window and
                    // disposes it before the exception travels on to the caller.
                    Global.MainForm.CloseDocument(frm);
                    frm.Dispose();
                    throw ex;
                }
            }
        } //CleanseSQL

        /// <summary>
        /// Returns the table after the rules applied so far, not the original table.
        /// </summary>
        public FastTable GetQuickExportTable()
        {
            return engine.InputTable;
        }

        public QueryTrl GetQuickExportTrl()
        {
            // Builds the quick-export query from the engine's schema, SQL and connection, so it
            // points at the source query rather than the cleansed rows.
            return new QueryTrl(engine.CurrentSchema, engine.SQL, engine.Connection);
        }



        #region IEditMenuItems
        /// <summary>
        /// Undo applies to the rule list only while the rule tree has focus; otherwise it falls
        /// through to the base document. It replaces the engine's list with the previous snapshot
        /// and rebuilds the tree without recording a new one. For example, with history [[], [A],
        /// [A,B]] and the marker at 2, undo moves the marker to 1 and the list becomes [A]. The
        /// preview grid is not replayed here.
        /// </summary>
        public override void DoUndo()
        {
            if (listCleansingActions.Focused)
            {
                inUndoRedo=true;
                // At marker 0 there is nothing older, so the list stays as it is and only the flag
                // is toggled.
                if (historyMarker>0)
                {
                    historyMarker--;
                    engine.ActionsList.Clear();
                    engine.ActionsList.AddRange(historyList[historyMarker]);
                    UpdateActionMap();
                }
                inUndoRedo=false;
            }
            else 
            {
                base.DoUndo();
            }
        }
        /// <summary>
        /// Mirrors DoUndo: it moves forward one snapshot while one exists past the marker. With
        /// three snapshots the marker stops at 2.
        /// </summary>
        public override void DoRedo()
        {
            if (listCleansingActions.Focused)
            {
                inUndoRedo=true;
                if (historyMarker<(historyList.Count()-1))
                {
                    historyMarker++;
                    engine.ActionsList.Clear();
                    engine.ActionsList.AddRange(historyList[historyMarker]);
                    UpdateActionMap();
                }
                inUndoRedo=false;
                }
                else
                {
                    base.DoRedo();
                }
        }
        /// <summary>
        /// Copies the rules behind the selected nodes, in selection order, and replaces whatever
        /// the bin held before. Outside the rule tree the base copy runs.
        /// </summary>
        public override void DoCopy()
        {
            if (listCleansingActions.Focused)
            {
                copyBin.Clear();
                foreach (TreeListNode tln in listCleansingActions.Selection)
                {
                    copyBin.Add((CleansingAction)tln.Tag);
                }
            }
            else
            base.DoCopy();
        }
        public override void DoPaste()
        {
            if (listCleansingActions.Focused)
            {
                // A paste goes immediately after the last selected rule, or at the end when no
                // node is selected. The same action objects held in the copy bin are inserted, not
                // duplicates of them.
                int index= listCleansingActions.Selection.Count>0 ? engine.ActionsList.IndexOf((CleansingAction)listCleansingActions.Selection[listCleansingActions.Selection.Count-1].Tag) : engine.ActionsList.Count-1;

                // With four rules and none selected, the index goes from 3 to 4 and InsertRange
                // appends. If the last selected rule is at index 1, the pasted rules start at 2.
                index++;
                // An empty bin changes nothing, so no tree rebuild and no history snapshot happen.
                if (copyBin.Count!=0)
                {
                    engine.ActionsList.InsertRange(index,copyBin);
                    UpdateActionMap();
                }
            }
            else
            base.DoPaste();
        }
        #endregion

        #region ConvenienceProperties
        /// <summary>
        /// Reading gives back whatever the preview grid is bound to. Writing requires a FastTable,
        /// because the value is cast before anything else runs. The setter makes the table the
        /// engine's input, rebinds the grid, updates the row-count label and refreshes the column
        /// lists on every tab.
        /// </summary>
        public object SourceData
        {
            get
            {
                return outputGrid.DataSource;
            }
            set
            {
                engine.InputTable=(FastTable)value;
                // The filter editor's criteria are saved before the grid is rebound and put back
                // afterwards, so a filter the user is still editing survives the data change.
                CriteriaOperator HoldCriteria=this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria;
                this.outputGrid.DataSource=engine.InputTable;
                updatePreview(engine.InputTable.Count);
                this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria=HoldCriteria;
                SetColumns();
                // Loading a file sets the source data too, and it must not count as an edit.
                if (!isOpening)
                {
                    IsModified=true;
                }
            } 
        }
        #endregion

        #region ActionDocumentAbstracts
        /// <summary>
        /// Refresh is always offered. It maps to restoring the original table.
        /// </summary>
        public override void UpdateStatus()
        {
            CanRefresh=true;
        }
        /// <summary>
        /// Refresh shows the original table again. The rule list is kept but not replayed.
        /// </summary>
        public override void DoRefresh()
        {
            btRestore_Click(this,null);
        }
        #endregion

        #region ActionDocumentAdditions
        public void DoRestore()
        {
            btRestore_Click(this,null);
        }

        /// <summary>
        /// Re-runs the engine's SQL to fetch fresh data, then replays the whole rule list over it.
        /// An empty CurrentSchema is first filled in from the connection's last schema. Query
        /// errors propagate after the connection is released, before any rule is replayed.
        /// </summary>
        public void DoExecute()
        {
            string sql=engine.SQL;
            Connection conn=(Connection)this.Connection;
            IDbConnection idbConn=conn.Db(ConnectionType.Background);
            try
            {
                if(engine.CurrentSchema==string.Empty)
                {
                    engine.CurrentSchema=conn.LastSchema;
                }
                if(!conn.Capabilities.Heterogeneous)
                    conn.ChangeSchema(idbConn,engine.CurrentSchema);
                ToadDataAdapter tda=conn.AdapterSpecialExecute(idbConn,sql,null);
                lock(tda.DbDataAdapter.SelectCommand.Connection)
                {
                    using(var sqlEngine=new ScriptEngine(this.Connection,tda.DbDataAdapter.SelectCommand.Connection))
                    {
                        // Only the row limit is set for this script engine.
                        sqlEngine.ReadRows=1000;
                        List<FastTable> resultSetList=new List<FastTable>();
                        foreach(CommandResult cr in sqlEngine.ExecuteScript(sql))
                        {
                            if(cr.Exception!=null)
                            {
                                throw cr.Exception;
                            }
                            if(cr.Result is FastTable)
                            {
                                resultSetList.Add((FastTable)cr.Result);
                            }
                        }
                        // The fresh table keeps its SQL in the "SQL" extended property and becomes
                        // the new source, which resets engine.InputTable before the replay.
                        resultSetList[0].ExtendedProperties["SQL"]=sql;
                        SourceData=resultSetList[0];
                    }//using scriptengine
                }//lock connection
            }
            finally
            {
                conn.Release(idbConn);
            }

            // Remembers the history position so that anything recorded during the replay can be
            // dropped afterwards, leaving undo history as it was before the re-run.
            int historyMarkerMarker=historyMarker;
            CleansingAction ca=new CleansingAction();

            // Restore then ApplyAll is the replay pattern used throughout: start from the original
            // table and run every rule in order. ApplyAll receives a new, blank CleansingAction
            // rather than a rule from a tab.
            btRestore_Click(this,null);
            inUndoRedo=true;
            engine.ApplyAll(ca);
            inUndoRedo=false;
            // Drops snapshots past the saved position. For example, saved 2 and current 4 removes
            // entries 3 and 4 and resets the marker to 2.
            if (historyMarkerMarker<historyMarker)
            {
                historyList.RemoveRange(historyMarkerMarker+1,historyMarker-historyMarkerMarker);
                historyMarker=historyMarkerMarker;
            }
            // The duplicates tab is pointed at the duplicates table from the replay.
            this.cleansingDuplicates1.DuplicateSource=engine.DuplicatesTable;

            // Rebinds the preview to the replayed table, keeping the filter editor's criteria,
            // then forces the view to redo its layout and data.
            CriteriaOperator HoldCriteria=this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria;
            this.outputGrid.DataSource=engine.InputTable;
            updatePreview(engine.InputTable.Count);
            this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria=HoldCriteria;
            this.outputGrid.CurrentView.LayoutChanged();
            this.outputGrid.CurrentView.RefreshData();
        }

        /// <summary>
        /// Exports the cleansed data to a CSV file the user picks. Only one export may run at a
        /// time. When isExporting is set, the user gets a message and nothing else happens.
        /// Cancelling the dialog exports nothing.
        /// </summary>
        public void ExportToCsv()
        {
            if (this.engine.isExporting)
            {
                ConfirmationForm.Show("Can't Perform Export Now", "Export is already in progress. Please wait until it finishes");
                return;
            }

            string filename=string.Empty;
            using(SaveFileDialog dg=new SaveFileDialog())
            {
                dg.Title = Global.GetString(typeof(CleansingForm),"Enter name of CSV file");
                dg.InitialDirectory=Global.Settings.FileOpenDirectory;
                dg.Filter="CSV File (*.csv)|*.csv";
                if( dg.Filter == null|| dg.Filter.Length == 0 )
                {
                    dg.Filter = FilterForSave;
                }
                DialogResult process = dg.ShowDialog();
                if(process==DialogResult.OK)
                {
                    filename=dg.FileName;
                    List<ExportType> types=new List<ExportType>();
                    types.Add(ExportType.Csv);
                    // Asks the engine for a CSV-only export to the chosen file with overwrite.
                    // Export then does the work using these ExportActions.
                    this.engine.ExportActions = new ExportActions(types, LocalStorageAction.Overwrite, "test", "test", true, filename, null);
                    this.engine.Export(); 
                }//process
            }//using savefiledialog
        }

        /// <summary>
        /// Sends the cleansed data to a local storage table picked in LocalStorageDestinationForm.
        /// It is refused while another export runs.
        /// </summary>
        public void SaveToLocalStorage()
        {
            if (this.engine.isExporting)
            {
                ConfirmationForm.Show("Can't Perform Export Now", "Export is already in progress. Please wait until it finishes");
                return;
            }

            string newTable, destinationSchema;
            bool overwrite;
            FastTable destTable;
            LocalStorageAction destinationAction;
            IActiveStorageSource selectedStorageSource;
            if (LocalStorageDestinationForm.Show(this.Connection, null, this.engine.InputTable,
                out destinationAction, out newTable, out destinationSchema, out overwrite, out destTable, out selectedStorageSource) == DialogResult.OK)
            {
                List<ExportType> types = new List<ExportType>();
                types.Add(ExportType.LocalStorage);

                // An existing destination table is emptied before it is handed to the engine, so
                // the export fills it from scratch.
                if (destTable != null)
                    destTable.Clear();
                this.engine.DestinationTable = destTable;
                this.engine.ExportActions = new ExportActions(types, destinationAction, newTable, destinationSchema, overwrite, string.Empty, string.Empty); 
                this.engine.Export();
            }
        }

        /// <summary>
        /// Exports to local storage with the caller's export type, after the user confirms that
        /// this export is required. Cancel at either dialog stops without exporting.
        /// </summary>
        public void SendToDocument(ExportType type)
        {
            try
            {
                if (this.engine.isExporting)
                {
                    ConfirmationForm.Show("Can't Perform Export Now", "Export is already in progress. Please wait until it finishes");
                    return;
                }

                var result = ConfirmationForm.Show(ConfirmationButtons.SaveOrCancel,
                    "Export Needed!", 
                    "WARNING: In order to procede, the table must be exported to local storage. Do you want to continue?");

                if (result == DialogResult.Cancel)
                {
                    return;
                }

                string newTable, destinationSchema;
                bool overwrite;
                FastTable destTable;
                LocalStorageAction destinationAction;
                IActiveStorageSource selectedStorageSource;
                // The destination dialog gets the engine's current input table, so the schema
                // offered matches the cleansed columns.
                if (LocalStorageDestinationForm.Show(this.Connection, null, this.engine.GetInputTable(),
                    out destinationAction, out newTable, out destinationSchema, out overwrite, out destTable, out selectedStorageSource) == DialogResult.OK)
                {
                    List<ExportType> types = new List<ExportType>();
                    types.Add(type);

                    if (destTable != null)
                        destTable.Clear();
                    this.engine.DestinationTable = destTable;
                    this.engine.ExportActions = new ExportActions(types, destinationAction, newTable, destinationSchema, overwrite, string.Empty, string.Empty); 
                    this.engine.Export();
                }
            }
            catch (OutOfMemoryException)
            {
                // Only an out-of-memory failure is caught. The engine's tables are dumped and
                // DoExecute re-fetches the data and replays all rules, so the preview is rebuilt
                // from the database.
                ConfirmationForm.Show("Cannot process rule: Not enough resources");

                engine.dumpTables();
                DoExecute();

                return;
            }
        }

        /// <summary>
        /// Adds this document's file to the Project Manager under "Transformations". An unsaved
        /// document is first saved through a file dialog. If the user cancels, FileName stays empty
        /// and nothing is added.
        /// </summary>
        public void SaveToProjectManager()
        {
            string filename=string.Empty;
            if (string.IsNullOrEmpty(this.FileName))
            {
                using(SaveFileDialog dg=new SaveFileDialog())
                {
                    dg.Title=Global.GetString(typeof(CleansingForm),"Enter name of file to be added to Project Manager");
                    dg.InitialDirectory=Global.Settings.FileOpenDirectory;
                    // The filter comes from the file associations registered for this form class.
                    // FilterForSave is used only when none is registered.
                    dg.Filter= FileAssociations.DialogFilterForClass(this.GetType().FullName);
                    if( dg.Filter == null|| dg.Filter.Length == 0 )
                    {
                        dg.Filter = FilterForSave;
                    }
                    DialogResult process = dg.ShowDialog();
                    if(process==DialogResult.OK)
                    {
                        filename=dg.FileName;
                    }
                }

                if (!string.IsNullOrEmpty(filename))
                {
                    this.DoFileSave(filename);
                    this.FileName=filename;
                }
            }
            if (!string.IsNullOrEmpty(this.FileName))
            {
                ProjectManagerControl.Add(this.FileName, "Transformations");
            }
        }

        /// <summary>
        /// Exports to a fixed temp table in local storage for visualization. The old temp table is
        /// dropped first so the export can recreate it.
        /// </summary>
        public void SendToVisualization()
        {
            if (this.engine.isExporting)
            {
                ConfirmationForm.Show(Global.GetString(typeof(CleansingForm),"Can't Perform Export Now"), Global.GetString(typeof(CleansingForm),"Export is already in progress. Please wait until it finishes"));
                return;
            }

            // if a temp table exists, we will attempt to drop the table
            DropTempTable();

            List<ExportType> types = new List<ExportType>();
            types.Add(ExportType.Visualize);

            // The table name and schema are both "temp", matching the table DropTempTable removes.
            this.engine.ExportActions = new ExportActions(types, LocalStorageAction.Overwrite, "temp", "temp", false, string.Empty, null);
            this.engine.Export();
        }

        /// <summary>
        /// Quick export uses the same temp destination. The clicked menu item's Name is passed on,
        /// and the export uses it to choose the quick-export target.
        /// </summary>
        public void SendToQuickExport(ItemClickEventArgs e)
        {
            if (this.engine.isExporting)
            {
                ConfirmationForm.Show("Can't Perform Export Now", "Export is already in progress. Please wait until it finishes");
                return;
            }

            List<ExportType> types = new List<ExportType>();
            types.Add(ExportType.QuickExport);

            this.engine.ExportActions = new ExportActions(types, LocalStorageAction.Overwrite, "temp", "temp", false, string.Empty, null, e.Item.Name);
            this.engine.Export();
        }

        /// <summary>
        /// Hands the cleansed data to the export wizard through the same temp destination as the
        /// other send methods.
        /// </summary>
        public void SendToExportWizard()
        {
            if (this.engine.isExporting)
            {
                ConfirmationForm.Show("Can't Perform Export Now", "Export is already in progress. Please wait until it finishes");
                return;
            }

            List<ExportType> types = new List<ExportType>();
            types.Add(ExportType.ExportWizard);

            this.engine.ExportActions = new ExportActions(types, LocalStorageAction.Overwrite, "temp", "temp", false, string.Empty, null, null);
            this.engine.Export();
        }
        #endregion

        #region InnerWorkingsMEthods

        /// <summary>
        /// Runs DROP TABLE temp.temp on the local storage provider's connection. Every exception is
        /// swallowed, so a missing table, or any other failure, leaves the caller going on as if
        /// the drop had worked.
        /// </summary>
        private void DropTempTable()
        {
            try
            {
                IDbConnection temp = Quest.Toad.LocalStorage.LocalStorage.Provider.Connection.Db();
                using (IDbCommand command = temp.CreateCommand())
                {
                    command.CommandText = "DROP TABLE temp.temp";
                    command.ExecuteNonQuery();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the label text from a row count. For example, 250 gives "Preview: 250 Rows", while
        /// 0 or a negative count gives just "Preview".
        /// </summary>
        private void updatePreview(int count)
        {
            if (count > 0)
            {
                this.previewLabel.Text = "Preview: " + count + " Rows";
            }
            else
            {
                this.previewLabel.Text = "Preview";
            }
        }
  
        /// <summary>
        /// When the document loses its connection, the document closes, because every query and
        /// export here needs one.
        /// </summary>
        private void CleansingForm_ConnectionChanged(object sender, ConnectionEventArgs e)
        {
            if(e.Connection==null)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Highlights preview cells whose value differs from the same cell in the original table.
        /// Rows are matched by data source index, so the whole comparison is skipped once a rule
        /// has changed the row count, for example after a filter. Columns missing from the
        /// original, such as calculated and grouping columns, are highlighted in full.
        /// </summary>
        void CleansingForm_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            GridView view = sender as GridView;
            if( this.engine.GetInputTable().Rows.Count != this.engine.GetOriginalTable().Rows.Count )
                return;
            if(this.engine.GetOriginalTable().Columns.Contains(e.Column.FieldName))
            {
                // A cell that is DBNull in both tables counts as unchanged.
                if(e.CellValue is DBNull && this.engine.GetOriginalTable().Rows[view.GetDataSourceRowIndex(e.RowHandle)][e.Column.FieldName] is DBNull)
                {
                    return;
                }
                try
                {
                    // A cell is highlighted when exactly one side is DBNull, or when the current
                    // value is IComparable and differs from the original value converted to the
                    // current value's type. For example, an original int 12 against a current
                    // string "12" converts to "12" and is not highlighted. A current value that is
                    // neither DBNull nor IComparable is never highlighted.
                    if ((e.CellValue is DBNull && !(this.engine.GetOriginalTable().Rows[view.GetDataSourceRowIndex(e.RowHandle)][e.Column.FieldName] is DBNull)) || ((!(e.CellValue is DBNull) && this.engine.GetOriginalTable().Rows[view.GetDataSourceRowIndex(e.RowHandle)][e.Column.FieldName] is DBNull || e.CellValue is IComparable && Comparer.Default.Compare(e.CellValue, Convert.ChangeType(this.engine.GetOriginalTable().Rows[view.GetDataSourceRowIndex(e.RowHandle)][e.Column.FieldName], e.CellValue.GetType())) != 0)))
                    {
                        e.Appearance.BackColor = SystemColors.Highlight;
                        e.Appearance.BackColor2 = SystemColors.Highlight;
                        e.Appearance.ForeColor = SystemColors.HighlightText;
                    }
                    return;
                }
                catch (FormatException)
                {
                    // If the original value cannot be converted to the current value's type, for
                    // example "x" to an int, the cell counts as changed.
                    e.Appearance.BackColor = SystemColors.Highlight;
                    e.Appearance.BackColor2 = SystemColors.Highlight;
                    e.Appearance.ForeColor = SystemColors.HighlightText;
                    return;
                }
            }
            else
            {
                e.Appearance.BackColor=SystemColors.Highlight;
                e.Appearance.BackColor2=SystemColors.Highlight;
                e.Appearance.ForeColor=SystemColors.HighlightText;
            }
        }

        /// <summary>
        /// The reject image used for node check boxes. It is loaded from resources on first use and
        /// cached separately for each thread.
        /// </summary>
        [ThreadStatic]
        static Image image;
        static Image Image
        {
            get
            {
                if (image == null)
                {
                    image=Quest.Toad.Properties.Resources.Reject;
                }
                return image;
            }
        }

        /// <summary>
        /// Checking a node's box, drawn as the reject image, deletes that rule. The tree is rebuilt
        /// and a history snapshot is recorded, but the preview is not replayed.
        /// </summary>
        private void listCleansingActions_AfterCheckNode(object sender, NodeEventArgs e)
        {
            engine.ActionsList.Remove((CleansingAction)e.Node.Tag);
            UpdateActionMap();
        }

        /// <summary>
        /// Draws the reject image stretched to the check box bounds in place of the standard box.
        /// Handled stops DevExpress from drawing the default check box over it.
        /// </summary>
        private void listCleansingActions_CustomDrawNodeCheckBox(object sender, CustomDrawNodeCheckBoxEventArgs e)
        {
            Point p = new Point(e.Bounds.X, e.Bounds.Y);
            Rectangle r = new Rectangle(p, e.Bounds.Size);

            using (ImageAttributes imgAtt = new ImageAttributes())
            {
                imgAtt.ClearColorKey();
                e.Cache.Paint.DrawImage(e.Graphics, Image, r, 0, 0, Image.Width, Image.Height,
        GraphicsUnit.Pixel, imgAtt); 
            }

            e.Handled = true;
        }

        /// <summary>
        /// Allows a move only when a tree node is dragged over a different node. Anything else
        /// shows the no-drop cursor.
        /// </summary>
        private void listCleansingActions_DragOver(object sender, DragEventArgs e)
        {
            TreeListNode source = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            TreeListHitInfo hi = listCleansingActions.CalcHitInfo(
                listCleansingActions.PointToClient(Control.MousePosition));
            TreeListNode destination = hi.Node;
            if (source != null && destination != null && source != destination)
                e.Effect = DragDropEffects.Move;
            else
                e.Effect = DragDropEffects.None;

        }
        /// <summary>
        /// Moves every selected rule, plus the dragged node if it is not selected, so that they sit
        /// together at the drop target. They keep their visible order and are placed before the
        /// target rule's position.
        /// </summary>
        private void listCleansingActions_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            Point p = listCleansingActions.PointToClient(new Point(e.X, e.Y));
            List<TreeListNode> sources = new List<TreeListNode>();
            foreach (TreeListNode tln in listCleansingActions.Selection)
            {
                sources.Add(tln);
            }
            TreeListNode source = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            // Dragging a node that is not part of the selection still moves it together with the
            // selection.
            if (!sources.Contains(source))
                sources.Add(source);
            TreeListNode destination = listCleansingActions.CalcHitInfo(p).Node;

            if (destination != null && sources.Count > 0)
            {
                // Sources are taken in tree order so the moved block keeps its relative order.
                List<TreeListNode> listSources = new List<TreeListNode>(sources.OrderBy(a => listCleansingActions.GetVisibleIndexByNode(a)));
                List<CleansingAction> actionsSourceCol = new List<CleansingAction>();
                // The destination index is looked up before the sources are removed and shifted
                // down for each removed rule above it, so the moved rules land at the destination
                // rule's position in the shrunken list.
                int destinationIndex = engine.ActionsList.IndexOf((CleansingAction)destination.Tag);
                // For example, [A,B,C,D] with B dropped on D: the destination starts at 3 and
                // drops to 2 because B was above it. Removing B gives [A,C,D], and inserting at 2
                // gives [A,C,B,D]. Dropping D on A leaves the index at 0 and gives [D,A,B,C].
                foreach (var source1 in listSources)
                {
                    if (engine.ActionsList.IndexOf((CleansingAction)source1.Tag) < destinationIndex)
                        destinationIndex--;
                    engine.ActionsList.Remove((CleansingAction)source1.Tag);
                    actionsSourceCol.Add((CleansingAction)source1.Tag);
                }
                
                engine.ActionsList.InsertRange(destinationIndex, actionsSourceCol);
            }
            // The tree is rebuilt and a history snapshot recorded even when there was no valid
            // destination.
            UpdateActionMap();
            e.Effect = DragDropEffects.None;
            // Rebuilding creates new nodes, so the moved rules are selected again by matching each
            // node's Tag against the moved actions.
            listCleansingActions.Selection.Clear();
            foreach (var movedSource in sources)
            {
                foreach (TreeListNode node in listCleansingActions.Nodes)
                {
                    if ((CleansingAction)movedSource.Tag == (CleansingAction)node.Tag)
                    {
                        listCleansingActions.Selection.Add(node);
                        break;
                    }
                }
            }
        }

        private void CleansingForm_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Makes the preview read-only: no insert, delete, editing or sorting, and no card view.
        /// Sorting is off, so the view's row order stays that of the data source, which the cell
        /// highlighting compares against. Filter, group, footer and chart or report hand-offs stay
        /// available, and batch fetching is forced.
        /// </summary>
        private void ConfigureGrid(ToadGridControl grid)
        {

            grid.AllowCardView=false;
            grid.AllowDeleteRow=false;
            grid.AllowFilter=SettingOverride.Yes;
            grid.AllowFooter=SettingOverride.Yes;
            grid.AllowGridView=false;
            grid.AllowGroup=SettingOverride.Yes;
            grid.AllowInsertRow=false;
            grid.AllowOpenAsChart=true;
            grid.AllowOpenInPivotGrid=true;
            grid.AllowOpenInReportDesigner=true;
            grid.AllowTransformAndCleanse=false;
            grid.AllowOpenInTableBrowser=false;
            grid.AllowPreview=false;
            grid.AllowCompare=false;
            grid.AllowSaveToXSD=false;
            grid.AllowSort=SettingOverride.No;
            grid.AutoBestFit=SettingOverride.No;
            grid.AutoPopulateColumns=true;
            grid.AutoValidate=AutoValidate.Disable;
            grid.ColumnAutoWidth=true;
            grid.ColumnHints=false;

            grid.ShowRowState=true;

            grid.DefaultSchema=null;
            grid.DisposeOldSource=true;
            grid.Editable=false;
            grid.ForceReadAll=false;
            grid.ForceSingleClickEditing=false;
            grid.SeparateCardView=false;
            grid.ShowBatchPanel=SettingOverride.Yes;
            grid.ShowContextMenu=true;
            grid.ShowNavigatorPanel=SettingOverride.Yes;
            grid.ShowNavigatorPanelEditButtons=false;
            grid.UseEmbeddedNavigator=false;
            // The grid takes the form's connection at construction time.
            grid.Connection=this.Connection;
            grid.ForceBatch=true;
        }

        /// <summary>
        /// Feeds the input table's column names to the find-and-replace, histogram and duplicates
        /// controls, then binds the find-and-replace and filter controls to the preview grid. Find
        /// and replace keeps its selected column if it still exists and otherwise falls back to the
        /// first one. The histogram is always reset to the first column.
        /// </summary>
        private void SetColumns()
        {
            if(engine.InputTable!=null)
            {
                List<string> columns=new List<string>();
                foreach(FastColumn col in engine.InputTable.Columns)
                {
                    columns.Add(col.ColumnName);
                }
                this.dataCleansingFindAndReplaceControl1.Columns=columns;
                if(this.dataCleansingFindAndReplaceControl1.Columns.Count>0)
                {
                    if(this.dataCleansingFindAndReplaceControl1.SelectedColumn==null || !this.dataCleansingFindAndReplaceControl1.Columns.Contains(this.dataCleansingFindAndReplaceControl1.SelectedColumn))
                    {
                        this.dataCleansingFindAndReplaceControl1.SelectedColumn=this.dataCleansingFindAndReplaceControl1.Columns[0];
                    }
                }
                this.histogramControl1.Columns=columns;
                if(this.histogramControl1.Columns.Count>0)
                {
                    this.histogramControl1.SelectedColumn=this.histogramControl1.Columns[0];
                }

                this.cleansingDuplicates1.Columns=columns;
            }
            // This check matters because SetColumns can run before the constructor has created
            // outputGrid, for example when the designer selects the first tab.
            if(this.outputGrid!=null)
            {
                this.dataCleansingFindAndReplaceControl1.DataGrid=this.outputGrid.GridControl;

                this.dataCleansingFilterDataControl1.Grid=this.outputGrid.GridControl;
                this.dataCleansingFilterDataControl1.Connection=this.Connection;
            }
        }

        private void btnChooseColumns_Click(object sender, System.EventArgs e)
        {
            (this.outputGrid.GridView as GridView).ShowCustomization();
        }

        private void btnFilterEditor_Click(object sender, System.EventArgs e)
        {
            this.outputGrid.GridView.ShowFilterEditor(this.outputGrid.GridView.FocusedColumn);
            this.outputGrid.GridView.GetFilterDisplayText(this.outputGrid.GridView.ActiveFilter);
        }


        /// <summary>
        /// Prepares the tab that has just become active. Calculate and group tabs get a default
        /// name counting the columns added so far. For example, 5 original and 7 current columns
        /// give "Calculated_Column_3".
        /// </summary>
        private void SetUpChangedTabs()
        {
            if (this.cleansingTabControl.SelectedTabPage==tabPageReplace)
            {
                SetColumns();
            }

            if (this.cleansingTabControl.SelectedTabPage==tabPageColumns)
            {
                if (string.IsNullOrEmpty(this.dataCleansingAddColumnControl1.ColumnName))
                {
                    this.dataCleansingAddColumnControl1.ColumnName="Calculated_Column_"+(this.engine.GetInputTable().Columns.Count-this.engine.GetOriginalTable().Columns.Count+1);
                }
                // The calculate control gets the live grid view and the current columns, so
                // expressions can refer to columns added by earlier rules.
                this.dataCleansingAddColumnControl1.DataView=this.outputGrid.GridView;
                this.dataCleansingAddColumnControl1.Fields=this.engine.InputTable.Columns;
            }

            if (this.cleansingTabControl.SelectedTabPage==tabPageGrouping)
            {
                if (string.IsNullOrEmpty(this.dataCleansingGroupingControl1.ColumnName))
                {
                    this.dataCleansingGroupingControl1.ColumnName="Grouping_Column_"+(this.engine.GetInputTable().Columns.Count-this.engine.GetOriginalTable().Columns.Count+1);
                }
                this.dataCleansingGroupingControl1.Fields=this.engine.InputTable.Columns;
            }
            if (this.cleansingTabControl.SelectedTabPage==this.tabPageBrowse)
            {
                // The histogram controller is created on the first visit to the tab only, for the
                // first input column. Later visits reuse it.
                if (this.histogramControl1.Controller==null)
                {
                    ColumnHistogramController _controller=new ColumnHistogramController(this.histogramControl1,this.Connection,this.engine.InputTable,this.engine.InputTable.Columns[0].ColumnName,string.Empty);
                    this.histogramControl1.Controller=_controller;
                }
            }
            // The duplicates tab gets fresh column lists on every visit.
            if (this.cleansingTabControl.SelectedTabPage==this.tabPageDups)
            {
                SetColumns();
            }
        }

        /// <summary>
        /// Applies the active tab's rule on top of the current preview, without replaying the
        /// earlier rules. The tab is chosen by page Name, so renaming a page in the designer breaks
        /// its case. Any exception, including the default case's, is caught below: the original
        /// table is restored, every rule is replayed, and history entries recorded since entry are
        /// dropped.
        /// </summary>
        private void btApply_Click(object sender, System.EventArgs e)
        {
            // The history position on entry, used to drop snapshots if applying fails.
            int historyMarkerMarker=historyMarker;
            try
            {
                switch(this.cleansingTabControl.SelectedTabPage.Name)
                {
                    case "tabPageReplace":
                        CleansingAction replaceAction=this.dataCleansingFindAndReplaceControl1.GetCleansingAction();
                        if(replaceAction!=null)
                        {
                            engine.Apply(replaceAction);
                        }
                        else
                        {
                            // An empty rule shows a message and returns in interactive mode. In
                            // batch mode it breaks out and only the preview rebind below runs.
                            if(!Global.BatchMode)
                            {
                                MessageBox.Show("No action entered. Please enter in a proper action, and try again.");
                                return;
                            } 
                        }
                        break;
                    case "tabPageFilter":
                        CleansingAction filterAction=this.dataCleansingFilterDataControl1.GetCleansingAction();
                        if(filterAction!=null)
                        {
                            engine.Apply(filterAction);
                        }
                        else
                        {
                            if(!Global.BatchMode)
                            {
                                MessageBox.Show("No action entered. Please enter in a proper action, and try again.");
                                return;
                            } 
                        }
                        break;
                    case "tabPageColumns":
                        CleansingAction columnAction=this.dataCleansingAddColumnControl1.GetCleansingAction();
                        // Calculated and grouping columns share one namespace. A new rule whose
                        // Column exactly matches an existing AddColumn or AddGroup rule replaces
                        // it: the old rule, its grid column and its data are removed before the
                        // new rule is applied.
                        if(columnAction!=null)
                        {
                            //Need to check if there is a column already that has been added
                            CleansingAction existingAction=null;
                            int index=0;
                            foreach(CleansingAction ca in engine.ActionsList)
                            {
                                if(ca.CleansingType==CleansingTypes.AddColumn || ca.CleansingType==CleansingTypes.AddGroup)
                                {
                                    if(ca.Column==columnAction.Column)
                                    {
                                        existingAction=ca;
                                        break;
                                    }
                                }
                                index++;
                            }
                            if(existingAction!=null)
                            {
                                engine.ActionsList.Remove(existingAction);
                                try
                                {
                                    this.outputGrid.GridView.Columns.Remove(this.outputGrid.GridView.Columns.ColumnByName(existingAction.Column));
                                    engine.ClearColumn(existingAction.Column);

                                    engine.Apply(columnAction);
                                }
                                catch
                                {
                                    // If the replacement fails, the new rule is taken out of the
                                    // list, its column is cleared, and the old rule is applied
                                    // again, so the grid keeps the previous definition.
                                    engine.ActionsList.Remove(columnAction);
                                    engine.ClearColumn(columnAction.Column);

                                    engine.Apply(existingAction);
                                }
                            }
                            else
                            {
                                // A new column name needs a grid column added after the engine has
                                // created the data column, because the view is not rebuilt
                                // automatically.
                                engine.Apply(columnAction);
                                AddGridColumn(columnAction);
                            }
                        }
                        else
                        {
                            if(!Global.BatchMode)
                            {
                                MessageBox.Show("No action entered. Please enter in a proper action, and try again.");
                                return;
                            } 
                        }
                        break;
                    case "tabPageGrouping":
                        CleansingAction groupAction=this.dataCleansingGroupingControl1.GetCleansingAction();
                        if(groupAction!=null)
                        {
                            //Need to check if there is a column already that has been added
                            CleansingAction existingAction=null;
                            int index=0;
                            foreach(CleansingAction ca in this.engine.ActionsList)
                            {
                                if(ca.CleansingType==CleansingTypes.AddGroup || ca.CleansingType==CleansingTypes.AddColumn)
                                {
                                    if(ca.Column==groupAction.Column)
                                    {
                                        existingAction=ca;
                                        break;
                                    }
                                }
                                index++;
                            }
                            if(existingAction!=null)
                            {
                                engine.ActionsList.Remove(existingAction);
                                try
                                {
                                    this.outputGrid.GridView.Columns.Remove(this.outputGrid.GridView.Columns.ColumnByName(existingAction.Column));
                                    engine.ClearColumn(existingAction.Column);

                                    engine.Apply(groupAction);
                                }
                                catch
                                {
                                    engine.ActionsList.Remove(groupAction);
                                    engine.ClearColumn(groupAction.Column);

                                    engine.Apply(existingAction);
                                }
                            }
                            else
                            {
                                engine.Apply(groupAction);
                                AddGridColumn(groupAction);
                            }
                        }
                        else
                        {
                            if(!Global.BatchMode)
                            {
                                MessageBox.Show("No action entered. Please enter in a proper action, and try again.");
                                return;
                            } 
                        }
                        break;
                    case "tabPageDups":
                        CleansingAction dupAction=this.cleansingDuplicates1.GetCleansingAction();
                        CleansingAction existingDupAction=null;
                        TreeListNode existingDupNode=null;
                        if(dupAction!=null)
                        {
                            // Only one FindDuplicates rule is kept. The first one found in the
                            // tree is removed from both the engine and the tree before the new one
                            // is applied.
                            foreach(TreeListNode tn in listCleansingActions.Nodes)
                            {
                                CleansingAction ca=tn.Tag as CleansingAction;
                                if(ca.CleansingType==CleansingTypes.FindDuplicates) 
                                {
                                    existingDupNode=tn;
                                    existingDupAction=ca;
                                    break;
                                }
                            }
                            if(existingDupAction!=null)
                            {
                                engine.ActionsList.Remove(existingDupAction);
                                this.listCleansingActions.Nodes.Remove(existingDupNode);
                            }
                            engine.Apply(dupAction);
                            this.cleansingDuplicates1.DuplicateSource=engine.DuplicatesTable;
                        }
                        else
                        {
                            if(!Global.BatchMode)
                            {
                                MessageBox.Show("No action entered. Please enter in a proper action, and try again.");
                                return;
                            } 
                        }
                        break;
                    default:
                        // The default case throws inside the try, so an unknown page ends in the
                        // catch's restore-and-replay rather than reaching the caller.
                        throw new Exception("Apply changes not available for this tabpage");
                    case "tabPageBrowse":
                        break;
                }
            }
            catch
            {
                btRestore_Click(this, null);
                CleansingAction action=new CleansingAction();
                engine.ApplyAll(action);
                if (historyMarkerMarker<historyMarker)
                {
                    historyList.RemoveRange(historyMarkerMarker+1, historyMarker-historyMarkerMarker);
                    historyMarker=historyMarkerMarker;
                }
            }

            // Every non-returning path ends by rebinding the preview and the duplicates view to
            // the engine's current tables.
            CriteriaOperator HoldCriteria=this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria;
            this.outputGrid.DataSource=engine.InputTable;
            updatePreview(engine.InputTable.Count);
            this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria=HoldCriteria;
            this.cleansingDuplicates1.DuplicateSource=engine.DuplicatesTable;
            this.outputGrid.CurrentView.LayoutChanged();
            this.outputGrid.CurrentView.RefreshData();
        }

        /// <summary>
        /// Apply All restores the original table and replays the whole rule list with the active
        /// tab's rule, so rules see a clean copy of the data instead of the current preview. The
        /// dispatch on tab Name is the same as in btApply_Click, but the default case's exception
        /// is not caught here and reaches the caller.
        /// </summary>
        private void btApplyAll_Click(object sender, System.EventArgs e)
        {
            CleansingAction applyAction=null;
            GridColumn addedColumn=null;
            // Saved so that a failed replay can drop any history recorded during it.
            int historyMarkerMarker=historyMarker;
            switch(this.cleansingTabControl.SelectedTabPage.Name)
            {
                case "tabPageReplace":
                    applyAction=this.dataCleansingFindAndReplaceControl1.GetCleansingAction();
                    break;
                case "tabPageFilter":
                    applyAction=this.dataCleansingFilterDataControl1.GetCleansingAction();
                    break;
                case "tabPageColumns":
                    applyAction=this.dataCleansingAddColumnControl1.GetCleansingAction();
                    if(applyAction!=null)
                    {
                        CleansingAction existingAction=null;
                        int index=0;
                        foreach(CleansingAction ca in engine.ActionsList)
                        {
                            if(ca.CleansingType==CleansingTypes.AddColumn || ca.CleansingType==CleansingTypes.AddGroup)
                            {
                                if(ca.Column==applyAction.Column)
                                {
                                    existingAction=ca;
                                    break;
                                }
                            }
                            // When a rule matches, the loop breaks before this increment, so index
                            // ends up at the matching rule's position.
                            index++;
                        }
                        if(existingAction!=null)
                        {
                            engine.ActionsList.Remove(existingAction);
                            // The new rule takes the old one's place. For example, [R0, AddColumn
                            // X, R2] with a new X becomes [R0, X', R2] before the replay.
                            engine.ActionsList.Insert(index,applyAction);
                            try
                            {
                                btRestore_Click(this,null);
                                engine.ApplyAll(new CleansingAction());
                                this.cleansingDuplicates1.DuplicateSource=engine.DuplicatesTable;
                                CriteriaOperator HoldCriteria=this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria;
                                this.outputGrid.DataSource=engine.InputTable;
                                updatePreview(engine.InputTable.Count);
                                this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria=HoldCriteria;
                                this.outputGrid.CurrentView.LayoutChanged();
                                this.outputGrid.CurrentView.RefreshData();
                            }
                            catch
                            {
                                // If the replay fails, the old rule goes back into the same slot
                                // and the list is replayed again. That second replay is not
                                // guarded.
                                engine.ActionsList.Remove(applyAction);
                                engine.ActionsList.Insert(index,existingAction);

                                btRestore_Click(this, null);
                                engine.ApplyAll(new CleansingAction());
                                this.cleansingDuplicates1.DuplicateSource=engine.DuplicatesTable;
                                CriteriaOperator HoldCriteria=this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria;
                                this.outputGrid.DataSource=engine.InputTable;
                                updatePreview(engine.InputTable.Count);
                                this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria=HoldCriteria;
                                this.outputGrid.CurrentView.LayoutChanged();
                                this.outputGrid.CurrentView.RefreshData();
                            }
                            return;
                        }
                        else
                        {
                            // The grid column is added before the replay and is removed again in
                            // the catch below if the replay fails.
                            addedColumn=AddGridColumn(applyAction);
                        }
                    }
                    break;
                case "tabPageGrouping":
                    applyAction=this.dataCleansingGroupingControl1.GetCleansingAction();
                    if(applyAction!=null)
                    {
                        CleansingAction existingAction=null;
                        int index=0;
                        foreach(CleansingAction ca in this.engine.ActionsList)
                        {
                            if(ca.CleansingType==CleansingTypes.AddColumn || ca.CleansingType==CleansingTypes.AddGroup)
                            {
                                if(ca.Column==applyAction.Column)
                                {
                                    existingAction=ca;
                                    break;
                                }
                            }
                            index++;
                        }
                        if(existingAction!=null)
                        {
                            engine.ActionsList.Remove(existingAction);
                            engine.ActionsList.Insert(index,applyAction);

                            try
                            {
                                btRestore_Click(this, null);
                                engine.ApplyAll(new CleansingAction());
                                this.cleansingDuplicates1.DuplicateSource=engine.DuplicatesTable;
                                CriteriaOperator HoldCriteria=this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria;
                                this.outputGrid.DataSource=engine.InputTable;
                                updatePreview(engine.InputTable.Count);
                                this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria=HoldCriteria;
                                this.outputGrid.CurrentView.LayoutChanged();
                                this.outputGrid.CurrentView.RefreshData();
                            }
                            catch
                            {
                                engine.ActionsList.Remove(applyAction);
                                engine.ActionsList.Insert(index,existingAction);
                                
                                btRestore_Click(this, null);
                                engine.ApplyAll(new CleansingAction());
                                this.cleansingDuplicates1.DuplicateSource=engine.DuplicatesTable;
                                CriteriaOperator HoldCriteria=this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria;
                                this.outputGrid.DataSource=engine.InputTable;
                                updatePreview(engine.InputTable.Count);
                                this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria=HoldCriteria;
                                this.outputGrid.CurrentView.LayoutChanged();
                                this.outputGrid.CurrentView.RefreshData();
                            }
                            return;
                        }
                        else
                        {
                            addedColumn = AddGridColumn(applyAction);
                        }
                    }
                    break;
                case "tabPageDups":
                    {
                        applyAction=this.cleansingDuplicates1.GetCleansingAction();
                        CleansingAction dupAction=applyAction;
                        TreeListNode existingDupNode=null;
                        CleansingAction existingDupAction=null;
                        if(dupAction!=null)
                        {
                            foreach(TreeListNode tn in this.listCleansingActions.Nodes)
                            {
                                CleansingAction ca=tn.Tag as CleansingAction;
                                // As in btApply_Click, any earlier FindDuplicates rule is removed
                                // before the new one is replayed.
                                if(ca.CleansingType==CleansingTypes.FindDuplicates) 
                                {
                                    existingDupNode=tn;
                                    existingDupAction=ca;
                                    break;
                                }
                            }

                            if(existingDupAction!=null)
                            {
                                engine.ActionsList.Remove(existingDupAction);
                                this.listCleansingActions.Nodes.Remove(existingDupNode);
                            }
                            this.cleansingDuplicates1.DuplicateSource=engine.DuplicatesTable;
                        }
                    }
                    break;
                default:
                    throw new Exception("Apply changes not available for this tabpage");
                case "tabPageBrowse":
                    break;
            }

            // The restore must come first so that ApplyAll starts from the original table.
            if(applyAction!=null)
            {
                try
                {
                    this.btRestore_Click(this,null);
                    engine.ApplyAll(applyAction);
                }
                catch(Exception ex)
                {
                    // On failure the replay runs again with a blank action, the grid column added
                    // for this attempt is removed, and history is cut back to where it stood on
                    // entry.
                    btRestore_Click(this, null);
                    CleansingAction action=new CleansingAction();
                    engine.ApplyAll(action);
                    if (addedColumn!=null)
                    {
                        this.outputGrid.GridView.Columns.Remove(addedColumn);
                    }
                    if (historyMarkerMarker<historyMarker)
                    {
                        historyList.RemoveRange(historyMarkerMarker+1, historyMarker-historyMarkerMarker);
                        historyMarker=historyMarkerMarker;
                    }
                }
                this.cleansingDuplicates1.DuplicateSource=engine.DuplicatesTable;
                CriteriaOperator HoldCriteria=this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria;
                this.outputGrid.DataSource=engine.InputTable;
                updatePreview(engine.InputTable.Count);
                this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria=HoldCriteria;
                this.outputGrid.CurrentView.LayoutChanged();
                this.outputGrid.CurrentView.RefreshData();
            }
            else
            {
                if(!Global.BatchMode)
                {
                    MessageBox.Show("No action entered. Please enter in a proper action, and try again.");
                } 
            }
        }

        /// <summary>
        /// Adds a 90-pixel grid column bound by name to the rule's Column, placed at that column's
        /// index in the engine's input table. It returns the new column, or null when the
        /// collection reports that it already contains it.
        /// </summary>
        private GridColumn AddGridColumn(CleansingAction action)
        {
            GridColumn newColumn=new GridColumn();
            newColumn=new GridColumn();
            newColumn.Name=action.Column;
            newColumn.Caption=action.Column;
            FastColumn fc=engine.InputTable.Columns[action.Column];
            int columnNumber=engine.InputTable.Columns.IndexOf(action.Column);
            newColumn.FieldName=action.Column;
            newColumn.VisibleIndex=columnNumber;
            newColumn.Width=90;
            if (!this.outputGrid.GridView.Columns.Contains(newColumn))
            {
                this.outputGrid.GridView.Columns.Add(newColumn);
                return newColumn;
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region ToadDocs.DocumentImpl
        /// <summary>
        /// Closing is never blocked, even when the document is modified.
        /// </summary>
        public override bool CanClose
        {
            get
            {
                return true;
            }
        }

        public override void DoFileSaveAs(string file)
        {
            DoFileSave(file);
        }
        /// <summary>
        /// Writes the engine as XML together with two tables: the original data and the engine's
        /// stub of the input table. DoFileOpen reads the first one back as the source, so the
        /// original must stay first.
        /// </summary>
        public override void DoFileSave(string file)
        {
            string engineString=string.Empty;
            FastTable originalTable=engine.OriginalTable as FastTable;
            FastTable dataSource=engine.GetInputTableStub() as FastTable;

            using(System.IO.MemoryStream ms=new MemoryStream())
            {
                XmlSerializer writer = new XmlSerializer(typeof(CleansingEngine));
                writer.Serialize(ms, engine);
                ms.Position=0; //rewind
                // The serializer leaves the stream at its end, so without the rewind above the
                // reader would return an empty string.
                StreamReader reader=new StreamReader(ms);
                engineString=reader.ReadToEnd();
            }
            List<CommandResult> resultSetList=new List<CommandResult>();
            resultSetList.Add(new CommandResult(engine.Connection,engine.Adapter,originalTable));
            resultSetList.Add(new CommandResult(engine.Connection,engine.Adapter,dataSource));

            // Saves the XML, the engine's connection and both result tables to the file, then
            // marks the document as saved under that name.
            ToadEditorFormat.SaveFile(file,engineString,engine.Connection,resultSetList,null);
            this.IsModified=false;
            this.FileName=file;
        }

        /// <summary>
        /// Restores a saved document. The engine is replaced by the deserialized one and its
        /// connection is resolved from the saved TRL, falling back to the application's current
        /// connection. The original table becomes the source. The saved rules are listed but this
        /// method itself does not replay them. isOpening keeps all of this from marking the
        /// document modified.
        /// </summary>
        public override void DoFileOpen(string file)
        {
            isOpening=true;
            List<CommandResult> retrievedTables;
            string engineXml;
            string connectionTrl;
            ToadEditorFormat.OpenFile(null,null,file,out retrievedTables,out engineXml,out connectionTrl,null);
            XmlSerializer reader = new XmlSerializer(typeof(CleansingEngine));
            engine=(CleansingEngine)reader.Deserialize(new StringReader(engineXml));
            // The new engine raises the same list-changed event, so it gets the same handler as in
            // the constructor.
            engine.actionListChanged+=new ActionListChanged(UpdateActionMap);
            TrlScheme connectionScheme=TrlScheme.SchemeHandler(TrlParser.GetScheme(engine.ConnectTrl));
            // A TRL whose scheme needs no connection leaves the document without one, and the
            // check below then picks up Global.CurrentConnection.
            this.Connection=connectionScheme.NeedConnection ? TrlScheme.ResolveConnection(engine.ConnectTrl, true) : null;
            if(this.Connection==null)
            {
                this.Connection=Global.CurrentConnection;
            }

            this.SourceData=retrievedTables[0].Result;
            // Rebuilding the list here also records a history snapshot. The constructor's starting
            // snapshot stays in front of it, so undo can return to the list as it was before the
            // file was opened.
            this.UpdateActionMap();
            this.FileName=file;
            // The first rule is focused and loaded into its tab, which also switches the tab
            // control to that rule's page.
            if(this.listCleansingActions.Nodes.Count>0)
            {
                this.listCleansingActions.FocusedNode=this.listCleansingActions.Nodes[0];
                TreeListNode tln=this.listCleansingActions.FocusedNode;
                CleansingAction ca=tln.Tag as CleansingAction;
                LoadAction(ca);
            }
            IsModified=false;
            isOpening=false;
        }
        #endregion

        #region SelectedPage.EventHandler
        /// <summary>
        /// Runs after the new page is selected, so SetUpChangedTabs sees the new tab.
        /// </summary>
        private void cleansingTabControl_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            SetUpChangedTabs();
        }

        /// <summary>
        /// Runs before the switch, while SelectedTabPage is still the page being left. If that page
        /// holds a valid rule that is not yet in the list, the user is asked whether to add it, and
        /// btApply_Click then applies it under the old page's name. The Browse page has no rule and
        /// never prompts.
        /// </summary>
        private void cleansingTabControl_SelectedPageChanging(object sender, DevExpress.XtraTab.TabPageChangingEventArgs e)
        {
            bool needsAdd=false;
            switch(this.cleansingTabControl.SelectedTabPage.Name)
            {
                case "tabPageReplace":
                    needsAdd=(this.dataCleansingFindAndReplaceControl1.IsActionValid() && !engine.ActionsList.Contains(this.dataCleansingFindAndReplaceControl1.GetCleansingAction()));
                    break;
                case "tabPageColumns":
                    needsAdd=(this.dataCleansingAddColumnControl1.IsActionValid() && !engine.ActionsList.Contains(this.dataCleansingAddColumnControl1.GetCleansingAction()));
                    break;
                case "tabPageGrouping":
                    needsAdd=(this.dataCleansingGroupingControl1.IsActionValid() && !engine.ActionsList.Contains(this.dataCleansingGroupingControl1.GetCleansingAction()));
                    break;
                case "tabPageDups":
                    needsAdd=(this.cleansingDuplicates1.IsActionValid() && !engine.ActionsList.Contains(this.cleansingDuplicates1.GetCleansingAction()));
                    break;
                case "tabPageFilter":
                    needsAdd = (this.dataCleansingFilterDataControl1.IsActionValid() && !engine.ActionsList.Contains(this.dataCleansingFilterDataControl1.GetCleansingAction()));
                    break;
            }

            if (needsAdd && ConfirmationForm.Show(ConfirmationButtons.YesOrNo,"Valid rule not added yet","Do you want to add the current rule before switching?")==System.Windows.Forms.DialogResult.Yes)
            {
                btApply_Click(this, e);
            }
        }
        #endregion

        #region ActionList.Icons
        /// <summary>
        /// Rebuilds the rule tree from the engine's list, with one node per rule whose Tag is the
        /// action itself, and records a history snapshot unless inUndoRedo is set. It runs as the
        /// engine's actionListChanged handler and is also called directly after edits made here.
        /// </summary>
        private void UpdateActionMap()
        {
            listCleansingActions.ClearNodes();
            foreach(CleansingAction ca in engine.ActionsList)
            {
                TreeListNode tln=listCleansingActions.AppendNode(new object[] {ca.Caption,ca.Description},null,ca);
                SetIcon(tln);
                // BestFitColumns runs once for each node, so the columns are resized as every rule
                // is added.
                listCleansingActions.BestFitColumns();
            }
            if (!isOpening)
            {
                IsModified=true;
            }
            if (!inUndoRedo)
            {
                // A new change discards any redo snapshots. For example, 4 snapshots with the
                // marker at 1 become 2, then the new snapshot makes 3 with the marker at 2.
                if ((historyMarker+1)!=historyList.Count)
                {
                    historyList.RemoveRange(historyMarker+1,historyList.Count-(historyMarker+1));
                }
                historyList.Add((engine.ActionsList).ToArray());
                historyMarker++;
            }
        }

        /// <summary>
        /// Each rule type maps to a fixed index in Global.ImageList, which the constructor sets as
        /// the tree's image lists. Types not listed get the default index.
        /// </summary>
        private void SetIcon(TreeListNode node)
        {
            CleansingAction ca=node.Tag as CleansingAction;
            CleansingTypes type=ca.CleansingType;
            switch(type)
            {
                case CleansingTypes.FindAndReplace:
                    node.ImageIndex=node.SelectImageIndex=10;
                    break;
                case CleansingTypes.Filter:
                    node.ImageIndex=node.SelectImageIndex=575;
                    break;
                case CleansingTypes.AddColumn:
                    node.ImageIndex=node.SelectImageIndex=134;
                    break;
                case CleansingTypes.AddGroup:
                    node.ImageIndex = node.SelectImageIndex = 275;
                    break;
                case CleansingTypes.FindDuplicates:
                    node.ImageIndex=node.SelectImageIndex=140;
                    break;
                default:
                    node.ImageIndex=node.SelectImageIndex=686;
                    break;
            }
        }
        #endregion

        #region TreeList.TooltipHandler
        /// <summary>
        /// Builds the rule tree's tooltip from the hovered rule's description and apply summary
        /// plus a usage hint. Any exception is swallowed, so a failure simply shows no tooltip.
        /// </summary>
        private void toolTip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            try
            {
                TreeListHitInfo tlhi=listCleansingActions.CalcHitInfo(e.ControlMousePosition);
                if(tlhi.Node!=null && tlhi.Column!=null)
                {
                    TreeListColumn tlc=tlhi.Column;
                    string msg=((CleansingAction)tlhi.Node.Tag).Description+Environment.NewLine+((CleansingAction)tlhi.Node.Tag).ApplySummary+Environment.NewLine+"Click to see details of the rule. Click the X to delete. Drag and drop to change the ordering.";
                    e.Info=new ToolTipControlInfo(tlhi.Node,msg);
                }
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// The Export button first applies the active tab's rule to the preview, then runs the CSV
        /// export.
        /// </summary>
        private void btExecute_Click(object sender, System.EventArgs e)
        {
            btApply_Click(this,null);
            this.ExportToCsv();
        }

        /// <summary>
        /// Every row is forced visible and the event is marked handled, so the grid's own row
        /// filtering never hides preview rows.
        /// </summary>
        private void grid_CustomRowFilter(object sender, RowFilterEventArgs e)
        {
            e.Visible=true;
            e.Handled=true;
        }

        /// <summary>
        /// Puts the preview and engine.InputTable back on the original table and empties the
        /// duplicates table, without touching the rule list. The replay paths call it first so
        /// ApplyAll starts from unmodified data.
        /// </summary>
        private void btRestore_Click(object sender, EventArgs e)
        {
            CriteriaOperator HoldCriteria=this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria;
            this.outputGrid.DataSource=engine.OriginalTable;
            updatePreview(engine.OriginalTable.Count);
            this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria=HoldCriteria;
            engine.InputTable=engine.OriginalTable;
            engine.DuplicatesTable.Clear();
            // On the duplicates tab, the duplicates view gets an empty clone of the input table so
            // it shows the right columns with no rows.
            if (this.cleansingTabControl.SelectedTabPage==this.tabPageDups)
            {
                engine.DuplicatesTable=engine.InputTable.Clone();
                this.cleansingDuplicates1.DuplicateSource=engine.DuplicatesTable;
            }
            this.outputGrid.CurrentView.RefreshData();
        }

        /// <summary>
        /// Delete removes the focused rule from the engine and its node from the tree directly,
        /// without going through UpdateActionMap. Every key is marked handled, not only Delete.
        /// </summary>
        private void listCleansingActions_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled=true;
            if(e.KeyCode==Keys.Delete)
            {
                TreeListNode tln=listCleansingActions.FocusedNode;
                if(tln!=null)
                {
                    CleansingAction ca=tln.Tag as CleansingAction;
                    engine.ActionsList.Remove(ca);
                    listCleansingActions.Nodes.Remove(tln);
                }
            }
        }

        /// <summary>
        /// Resets the active tab's input fields only. Rules already in the list and the preview
        /// data are unchanged.
        /// </summary>
        private void ClearCurrentEntry()
        {
            if(this.cleansingTabControl.SelectedTabPage==tabPageReplace)
            {
                this.dataCleansingFindAndReplaceControl1.Find=string.Empty;
                this.dataCleansingFindAndReplaceControl1.Replace=string.Empty;
            }
            if(this.cleansingTabControl.SelectedTabPage==tabPageFilter)
            {
                this.dataCleansingFilterDataControl1.FilterEditor.FilterCriteria=null;
            }
            if(this.cleansingTabControl.SelectedTabPage==tabPageColumns)
            {
                this.dataCleansingAddColumnControl1.ColumnName=string.Empty;
                this.dataCleansingAddColumnControl1.ColumnExpression=string.Empty;
            }
            if(this.cleansingTabControl.SelectedTabPage==tabPageGrouping)
            {
                this.dataCleansingGroupingControl1.ColumnName=string.Empty;
                this.dataCleansingGroupingControl1.DefaultValue=string.Empty;
                this.dataCleansingGroupingControl1.Groupings.Clear();
            }
            // The duplicates tab is also given fresh columns, no key columns and an empty clone of
            // the input table as its source.
            if(this.cleansingTabControl.SelectedTabPage==tabPageDups)
            {
                this.cleansingDuplicates1.Clear();
                SetColumns();
                this.cleansingDuplicates1.KeyColumns=new List<string>();
                engine.DuplicatesTable=engine.InputTable.Clone();
                this.cleansingDuplicates1.DuplicateSource=engine.DuplicatesTable;
            }
        }
        /// <summary>
        /// Shows a stored rule on its tab. The Options object has a different shape for each type:
        /// FindReplaceOptions, a filter string, a list of [name, expression], an array of Grouping,
        /// or DuplicateOptions. Changing the selected page raises the changing and changed events,
        /// which may prompt to add the rule being left and then run SetUpChangedTabs. Unknown types
        /// throw.
        /// </summary>
        private void LoadAction(CleansingAction action)
        {
            switch(action.CleansingType)
            {
                case CleansingTypes.FindAndReplace:
                    this.cleansingTabControl.SelectedTabPage=this.tabPageReplace;
                    this.dataCleansingFindAndReplaceControl1.SelectedColumn=action.Column;
                    this.dataCleansingFindAndReplaceControl1.Find=((FindReplaceOptions)action.Options).FindText;
                    this.dataCleansingFindAndReplaceControl1.Replace=((FindReplaceOptions)action.Options).ReplaceText;
                    break;
                case CleansingTypes.Filter:
                    this.cleansingTabControl.SelectedTabPage=this.tabPageFilter;
                    OperandValue[] criteriaArray;
                    // The filter is stored as criteria text and parsed back into an operator tree
                    // for the editor. Any parsed operand values are ignored.
                    dataCleansingFilterDataControl1.FilterEditor.FilterCriteria=CriteriaOperator.Parse((string)action.Options,out criteriaArray);
                    break;
                case CleansingTypes.AddColumn:
                    this.cleansingTabControl.SelectedTabPage=this.tabPageColumns;
                    this.dataCleansingAddColumnControl1.ColumnName=((List<string>)action.Options)[0];
                    this.dataCleansingAddColumnControl1.ColumnExpression=((List<string>)action.Options)[1];
                    break;
                case CleansingTypes.AddGroup:
                    this.cleansingTabControl.SelectedTabPage=this.tabPageGrouping;
                    // For grouping rules the column name comes from the rule's Caption, not from
                    // its Column.
                    this.dataCleansingGroupingControl1.ColumnName=action.Caption;
                    this.dataCleansingGroupingControl1.Groups=(Grouping[])action.Options;
                    break;
                case CleansingTypes.FindDuplicates:
                    this.cleansingDuplicates1.Clear();
                    // When the duplicates tab is already selected, no page-change event fires, so
                    // SetColumns is called directly to give the control its column list before the
                    // key columns are set.
                    if(this.cleansingTabControl.SelectedTabPage!=this.tabPageDups)
                    {
                        this.cleansingTabControl.SelectedTabPage=this.tabPageDups;
                    }
                    else
                    {
                        SetColumns();
                    }
                    this.cleansingDuplicates1.KeyColumns=((DuplicateOptions)action.Options).KeyColumns;
                    this.cleansingDuplicates1.DupOption=((DuplicateOptions)action.Options).DupAction;
                    this.cleansingDuplicates1.ExportFilename=((DuplicateOptions)action.Options).ExportFileName;
                    break;
                default:
                    throw new Exception("Load Action data not available for this action type.");
            }
        }

        /// <summary>
        /// Clicking a rule loads it into its tab for viewing or editing. Clicks that leave no
        /// focused node are ignored.
        /// </summary>
        private void listCleansingActions_Click(object sender, System.EventArgs e)
        {
            TreeListNode tln=listCleansingActions.FocusedNode;
            if(tln!=null)
            {
                CleansingAction ca=tln.Tag as CleansingAction;
                LoadAction(ca);
            }
        }

        private void btClear_Click(object sender, EventArgs e)
        {
            ClearCurrentEntry();
        }

        /// <summary>
        /// Applies the active tab's rule to the preview first, then opens the local storage export.
        /// </summary>
        private void btnLocalStorage_Click(object sender, EventArgs e)
        {
            btApply_Click(this, null);
            this.SaveToLocalStorage();
        }

        #region ILoadData Members
        /// <summary>
        /// Takes the data from a grid elsewhere in the application. The grid's table gets its SQL
        /// recorded under the "SQL" extended property, the document takes the grid's connection,
        /// and the table becomes the source. Heterogeneous and "Cloud Database" connections record
        /// the adapter's original SQL; other connections record the command text.
        /// </summary>
        public void LoadData(IDataSourceControl grid)
        {
            Control parent = ((ToadGridControl)grid).Parent;
            string sql = null;
            // Walks up the grid's parents. For each TableDataViewControl it builds an adapter with
            // ReadRows set to -1 and records its SQL. The loop goes on up the chain, so a higher
            // ancestor of that type overwrites the value.
            while (String.IsNullOrEmpty(sql) && parent != null)
            {
                if (parent is TableDataViewControl)
                {
                    TableDataViewControl tdv = (TableDataViewControl)parent;
                    DataTabShowTrl trl = (DataTabShowTrl)tdv.GetTrl;
                    trl.ReadRows = -1;
                    IDbConnection conn = trl.Connection.Db();
                    try
                    {
                        ToadDataAdapter tda = trl.CreateAdapter(conn);
                        (grid.DataSource as FastTable).ExtendedProperties["SQL"] = (tda.Connection.Capabilities.Heterogeneous || tda.Connection.Type.Equals("Cloud Database")) ? tda.OriginalSql : tda.DbDataAdapter.SelectCommand.CommandText;
                        tda.Dispose();
                    }
                    finally
                    {
                        trl.Connection.Release(conn);
                    }
                }
                parent = parent.Parent;
            }
            // Later writes take precedence: this adapter branch can overwrite the SQL property,
            // and a ScriptResultsGridControl ancestor, found in the second walk below, overwrites
            // it last.
            if (grid.Adapter != null && String.IsNullOrEmpty(sql))
            {
                (grid.DataSource as FastTable).ExtendedProperties["SQL"] = (grid.Connection.Capabilities.Heterogeneous || grid.Connection.Type.Equals("Cloud Database")) ? ((ToadDataAdapter)grid.Adapter).OriginalSql : grid.Adapter.DbDataAdapter.SelectCommand.CommandText;
            }
            // The connection is set before the data, so the engine and SetColumns already see the
            // grid's connection.
            this.Connection=grid.Connection;

            parent=((ToadGridControl)grid).Parent;
            while (parent!=null)
            {
                if (parent is ScriptResultsGridControl)
                {
                    (grid.DataSource as FastTable).ExtendedProperties["SQL"]=((ScriptResultsGridControl)parent).CommandResult.Command;
                    // Script results also supply their default schema, which DoExecute uses when
                    // it re-runs the query.
                    this.engine.CurrentSchema=((ScriptResultsGridControl)parent).CommandResult.DefaultSchema;
                }

                parent=parent.Parent;
            }

            // Setting SourceData last sets the engine's input table, rebinds the preview and fills
            // the tab controls once everything else is ready.
            this.SourceData=grid.DataSource;
        }
        #endregion
    }
}
