/*
 * Wires the query builder control to its diagram, docking windows, drag-and-drop, script engine
 * and context menus. Loading sets up difference-highlight colors and styles, localized captions,
 * legend images and clause-button handlers, then clears the modified flag. Changes to diagram
 * relations or objects mark the document modified and regenerate the SQL text; relations about to
 * be removed are first kept in deletedRelations. Dropped TRL lists or Toad views become diagram
 * tables, files or views. Script engine callbacks route results and errors to the results control
 * and the generated-query editor, and in unit-testing mode store the result and pulse a monitor so
 * a waiting thread can resume.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using Quest.FastData;
using Quest.Toad.ModelerDrawing;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.ModelerDrawing.Controls;
using Quest.Toad.ActionManagement;
using Quest.Toad.Controls;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.VirtualViews.ToadView;
using Quest.Toad.Diagramming;

using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.UIStudio;
using ActiproSoftware.UIStudio.Dock;
using ItemClickEventArgs = DevExpress.XtraBars.ItemClickEventArgs;


namespace Quest.Toad.QueryBuilder
{	
	public sealed partial class QueryBuilderControl : BaseUserImageListControl, ISqlDocument, System.Xml.Serialization.IXmlSerializable, IPersistentCacheEventSink, IConnectionControl
	{
		#region Designer Methods

		/// <summary>
		/// BeginLoad and EndLoad bracket all setup, and the finally block runs EndLoad even if
		/// setup throws. IsModified is cleared last so the control starts out unmodified after
		/// setup.
		/// </summary>
		private void QueryBuilderControl_Load(object sender, EventArgs e)
		{
			BeginLoad();
			try
			{
				// Colors, styles and settings are read only at run time; in the designer this
				// block is skipped.
				if (! Global.InDesignMode)
				{
					diagramControl.DefaultTableSize = new System.Drawing.Size(DefaultDiagramSettings.Instance.DefaultTableWidth, DefaultDiagramSettings.Instance.DefaultTableHeight);
					borderColor = Color.LightGray;
					deleteColor = DefaultDelColor;
					insertColor = QueryBuilderSettings.Instance.DifferenceHighlightInsertColor;
					modificationColor = QueryBuilderSettings.Instance.DifferenceHighlightModificationColor;
					characterDifferenceColor = QueryBuilderSettings.Instance.DifferenceHighlightCharacterColor;
					// Each style uses black text on a background color read just above, so the
					// colors must be assigned before these styles are built.
					insertStyle = new HighlightingStyle("insertStyle", "insertStyle", Color.Black, insertColor);
					deleteStyle = new HighlightingStyle("DeleteStyle", "DeleteStyle", Color.Black, deleteColor);
					modifyStyle = new HighlightingStyle("modifyStyle", "modifyStyle", Color.Black, modificationColor);
					charDiffStyle = new HighlightingStyle("charDiffStyle", "charDiffStyle", Color.Black, characterDifferenceColor);
					UpdateSettings();
					RefreshTitleBars();
				}

				groupByMessage = Global.GetString(typeof(QueryBuilderControl), "When using a Group By or an Aggregate Function on any selected field, all selected fields must be in a Group By, Aggregate Function, or both.");
				globalWhereClauseTitle = Global.GetString(typeof(QueryBuilderControl), "Global Where Clause");
				globalHavingClauseTitle = Global.GetString(typeof(QueryBuilderControl), "Global Having Clause");

				// Legend and button images come from the shared image list by fixed index.
				pnlInsLegend.ContentImage = Global.ImageList.Images[566];
				pnlModLegend.ContentImage = Global.ImageList.Images[567];
				pnlCharLegend.ContentImage = Global.ImageList.Images[568];

				repositoryItemButtonEditGlobalWhereClause.Buttons[0].Image = Global.ImageList.Images[564];
				repositoryItemButtonEditGlobalHavingClause.Buttons[0].Image = Global.ImageList.Images[565];
				repositoryItemButtonEditGlobalWhereClause.ButtonClick += new ButtonPressedEventHandler(repositoryItemButtonEditGlobalWhereClause_ButtonClick);
				repositoryItemButtonEditGlobalHavingClause.ButtonClick += new ButtonPressedEventHandler(repositoryItemButtonEditGlobalHavingClause_ButtonClick);

				IsModified = false;
			}
			finally
			{
				EndLoad();
			}
		}

		/// <summary>
		/// The WindowFocused handler is detached while the saved "QueryBuilder" layout is applied
		/// and the diagram window is activated. It is attached again once all visible tool windows
		/// have dock windows, so focus changes made during the restore do not reach
		/// dockManager_WindowFocused.
		/// </summary>
		private void LoadDockLayout()
		{
			if (! Global.InDesignMode)
			{
				dockManager.WindowFocused -= new TabbedMdiWindowEventHandler(dockManager_WindowFocused);
				
				Global.LoadLayout("QueryBuilder", dockManager);
				toolWindowDiagram.Activate(true);

				// A stored size of (0,0) means no criteria grid size was saved, so the panel keeps
				// its current size.
				if (QueryBuilderSettings.Instance.CriteriaGridSize != new System.Drawing.Size(0,0))
				{
					panelCriteria.Size = QueryBuilderSettings.Instance.CriteriaGridSize;
				}
				
				// Only tool windows that Global.VisibleToolWindow accepts get a dock window
				// created.
				foreach (ToolWindow toolWindow in dockManager.ToolWindows)
				{
					if (Global.VisibleToolWindow(toolWindow))
					{
						CreateDockWindow(toolWindow);
					}
				}
				dockManager.WindowFocused += new TabbedMdiWindowEventHandler(dockManager_WindowFocused);
			}
		}

		/// <summary>
		/// Uses the same "QueryBuilder" layout key as LoadDockLayout, and stores the criteria panel
		/// size that LoadDockLayout restores when it is non-zero.
		/// </summary>
		private void SaveDockLayout()
		{
			if (! Global.InDesignMode)
			{
				Global.SaveLayout("QueryBuilder", dockManager);
				QueryBuilderSettings.Instance.CriteriaGridSize = panelCriteria.Size;
			}
		}


		/// <summary>
		/// Restore the default layout for the form
		/// </summary>
		public void RestoreDefaultDocLayout()
		{
            // During loading, the saved layout file is deleted so the next layout load finds none.
            // Otherwise the windows are re-docked at once: the diagram fills the main area, and
            // the results and generated-query windows are margin-filled into the diagram window.
            if (isLoading)
            {
                string layoutFile = Global.LayoutFile("QueryBuilder");
                if (File.Exists(layoutFile))
                {
                    File.Delete(layoutFile);
                }
            }
            else
            {
                toolWindowDiagram.DockTo(dockManager, DockOperationType.MainFill);
                toolWindowResults.DockTo(toolWindowDiagram,
                                         DockOperationType.MarginFill);
                toolWindowGeneratedQuery.DockTo(
                    toolWindowDiagram,
                    DockOperationType.MarginFill);
            }
		}
		#endregion

		#region Node/Data Props
		bool HasSubQueries
		{
			get
			{
				// True when a parent table or parent column is set, or when either the model list
				// or the sub query list holds entries.
				return ParentTable != null || ParentColumn != null || modelList.Count > 0 || subQueryList.Count > 0;
			}
		}

        private void diagramControl_RelationsChanging(object sender, CollectionChangingEventArgs e)
        {
            // Only removals are recorded here, before the diagram drops the relation; add and
            // refresh actions are ignored.
            if (e.Element != null && e.Action == CollectionChangeAction.Remove)
            {
                RelationObject relation = (RelationObject) e.Element;
                deletedRelations.Add(relation);
            }

        }
		private void diagramControl_RelationsChanged(object sender, CollectionChangeEventArgs e)
		{
			// A null element leaves everything unchanged. Otherwise, add, refresh and remove
			// actions restyle the relation with a caption, a 1-pixel line and a solid arrow at the
			// second end of every line. Any non-null change then marks the document modified and
			// rebuilds the SQL.
			if (e.Element != null)
			{
				if (e.Action == CollectionChangeAction.Add || e.Action == CollectionChangeAction.Refresh
					|| e.Action == CollectionChangeAction.Remove)
				{
					RelationObject relation = (RelationObject) e.Element;
					relation.ShowCaption = true;
					relation.LineWidth = 1;
					foreach (RelationLineObject line in relation.Lines)
					{
						line.PointType2 = RelationLinePointType.ArrowSolid;
					}
				}

				IsModified = true;
				GenerateSqlStatement();
			}
		}

		private void diagramControl_ObjectsChanging(object sender, CollectionChangingEventArgs e)
		{
			// Removing a SubQueryObject from the diagram also removes it from the query through
			// RemoveSubQuery with false; other objects are ignored.
			if (e.Action == CollectionChangeAction.Remove)
			{
				SubQueryObject subQuery = e.Element as SubQueryObject;
				if (subQuery != null)
				{
					RemoveSubQuery(subQuery, false);
				}
			}
		}

        private void diagramControl_ObjectsChanged(object sender, CollectionChangeEventArgs e)
		{
			// While autoArrangine is set, object changes neither mark the document modified nor
			// regenerate SQL.
			if (!autoArrangine)
			{
				IsModified = true;
				GenerateSqlStatement();
			}
		}

		#endregion

		#region Create Document
		private void CreateEditorControl()
		{
            // In unit testing, a call from a non-UI thread is marshalled onto the main form's
            // thread and this call returns.
            if (Global.MainForm.InvokeRequired && Global.UnitTesting)
            {
                Global.MainForm.Invoke(new Action(CreateEditorControl));
                return;
            }

			// The editor is created lazily, at most once; later calls find it set and do nothing.
			if (editorControl == null)
			{
				editorControl = new EditorControl();
				// Popup menu appearance changes are batched between BeginUpdate and EndUpdate.
				editorControl.PopupMenu.BeginUpdate();
				if (! Global.UnitTesting)
				{
					// Under unit testing the editor is left without a parent window.
					editorControl.Parent = toolWindowGeneratedQuery;
				}
				editorControl.BringToFront();
				editorControl.Dock = DockStyle.Fill;
				editorControl.PopupMenu.MenuAppearance.SideStrip.Options.UseBackColor = true;
				editorControl.PopupMenu.MenuAppearance.SideStrip.Options.UseImage = true;
				editorControl.PopupMenu.EndUpdate();
				editorControl.PopupMenu.BeforePopup += new CancelEventHandler(PopupMenu_BeforePopup);
				editorControl.PopupMenu.Popup += new EventHandler(PopupMenu_Popup);
				editorControl.Editor.KeyPress += new KeyPressEventHandler(Editor_KeyPress);
				editorControl.Editor.DocumentTextChanged += new DocumentModificationEventHandler(Editor_DocumentTextChanged);
				
				editorControl.Enter += new EventHandler(editorControl_Enter);
				editorControl.Editor.MouseDown += new MouseEventHandler(editorControl_MouseDown);
				editorControl.Editor.MouseUp += new MouseEventHandler(editorControl_MouseUp);
				editorControl.Editor.MouseMove += new MouseEventHandler(editorControl_MouseMove);
				editorControl.Editor.MouseLeave += new EventHandler(editorControl_MouseLeave);

				editorControl.Connection = connection;
				editorControl.SelectedDatabase = selectedDatabase;
				// The editor is editable only for Select statements.
				editorControl.ReadOnly = (statementType != StatementTypeEnum.Select);
				// Pending text held in editorControlText is applied once. The unmodified baseline
				// is taken from the editor after the assignment, IsModified is cleared so loading
				// does not count as an edit, and the field is nulled so the text is not applied
				// again.
				if (! string.IsNullOrEmpty(editorControlText))
				{
					editorControl.Editor.Text = editorControlText;

					unmodifiedSqlText = editorControl.Editor.Text;
					editorControl.IsModified = false;
					editorControlText = null;
				}
                
                editorControl.isPublishingMenuItemVisible = true;        
			}
		}

		#endregion

		#region ISqlDocument Implementation
		internal static bool IsQueryBuilderFile(ITrl trl)
		{
            // Only file-scheme TRLs qualify. The extension comparison ignores case, so "Query.SQL"
            // and "diagram.tsm" both return true, while a non-file TRL returns false whatever its
            // extension.
            if (TrlParser.GetScheme(trl) == "file")
            {
				string ext = Path.GetExtension(TrlParser.GetPath(TrlParser.Decode(trl.Location)));
				if (string.Compare(ext, ".SQL", true) == 0 || string.Compare(ext, ".TSM", true) == 0)
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region DragDrop
		private void diagramControl_DragOver(object sender, DragEventArgs e)
		{
			ITrlList trlList = e.Data.GetData("x-application/toad-trl-list") as ITrlList;
			if (trlList != null)
			{
                // One TRL that AllowTrl rejects and that is not an ITrlAuthKey refuses the whole
                // drop.
                foreach (ITrl trl in trlList.GetTrls())
                {
                    if (!AllowTrl(trl) && !(trl is ITrlAuthKey))                    
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                }

                // An acceptable list is copied only if the drag source allows copying.
                if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
				{
					e.Effect = DragDropEffects.Copy;
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}
			else
			{
				ToadViewTrl viewData = e.Data.GetData(ToadViewTrl.DragDropFormatToadViewTrl) as ToadViewTrl;
				if (viewData != null)
				{
					// A dragged Toad view is accepted only while a connection is open.
					if(Connection != null)
						e.Effect = DragDropEffects.Copy;
					else
						e.Effect = DragDropEffects.None;
				}
				else
					e.Effect = DragDropEffects.None;
			}

        }
		private void diagramControl_DragDrop(object sender, DragEventArgs e)
		{
			ITrlList trlList = e.Data.GetData("x-application/toad-trl-list") as ITrlList;
			if (trlList != null)
			{
                // Each auth-key TRL that is not yet keyed prompts through InvokeKeyControl. If it
                // is still not keyed afterwards, the drop is abandoned and nothing is added.
                foreach (ITrl trl in trlList.GetTrls())
                {
                    ITrlAuthKey keyTrl = trl as ITrlAuthKey;
                    if (keyTrl != null && !keyTrl.IsDataKeyed)
                    {
                        keyTrl.InvokeKeyControl();

                        if (!keyTrl.IsDataKeyed)
                        {
                            return;
                        }
                    }
                }

                ITrl[] trls = trlList.GetTrls().ToArray();

                // Several TRLs, or a first TRL that carries a column list, go to AddTrls. A single
                // query-builder file is opened through AddFile with its decoded path. Any other
                // single TRL is placed at the drop point.
                if (trls[0] is ITrlHasColumnList || trls.Length > 1)
                    AddTrls(trls);
                else if (IsQueryBuilderFile(trls[0]))
                    AddFile(TrlParser.GetPath(TrlParser.Decode(trls[0].Location)));
                else
                {
                    // Drag coordinates are in screen space, so they are converted to diagram
                    // client coordinates before placement, and relations are adjusted afterwards.
                    AddTrlToDiagram(trls[0], diagramControl.PointToClient(new Point(e.X, e.Y)));
                    AdjustRelations();
                }

				// SQL regeneration and form selection follow every TRL-list drop; Toad-view drops
				// skip both here.
				GenerateSqlStatement();
				parentDocumentForm.Select();
			}
			else
			{
				ToadViewTrl viewData = e.Data.GetData(ToadViewTrl.DragDropFormatToadViewTrl) as ToadViewTrl;
				if (viewData != null)
				{
					if (Connection != null)
						AddToadView(viewData);
				}
			}
		}

		

		internal bool AddToadView(Quest.Toad.VirtualViews.ToadView.ToadViewTrl viewTrl)
		{
			// useOriginal is reset before AskAndChangeConnection may set it. The view is
			// re-created against the current Connection, and the result of AddTrls is returned.
			useOriginal = false;
			AskAndChangeConnection(viewTrl);
			return AddTrls(new Quest.Toad.Trl.ITrl[] { new ToadViewTrl(viewTrl.Parser, viewTrl.Statement, viewTrl.DefaultSchema, viewTrl.OriginalConnectionName ,Connection) });
		}

		private void AskAndChangeConnection(ToadViewTrl viewTrl)
		{
			// Outside the analysts application no connection check is made, so useOriginal stays
			// false.
			if (!MapValidation.IsAnalystsApp())
				return;

			if (heterogeneousQuery)
			{
				useOriginal = true;
				return;
			}

			// A view from "Heterogeneous Connection" connects for a heterogeneous query. A view
			// whose connection name matches the current one, ignoring case, uses it without
			// asking. Any other name prompts; Yes connects for a heterogeneous query and sets
			// useOriginal, No leaves it false.
			string originalConName = viewTrl.OriginalConnectionName;
			if (originalConName.Equals("Heterogeneous Connection", StringComparison.InvariantCultureIgnoreCase))
			{
				ConnectForHeterogeneousQuery(viewTrl);
				useOriginal = true;
				return;
			}
			else if (originalConName.Equals(Connection.Name, StringComparison.InvariantCultureIgnoreCase))
			{
				useOriginal = true;
				return;
			}

			string mssg = string.Format("This Toad View was created with the following connection: {0}. However, the current connection is different."
					+ "{1}\r\n"+ "Would you like to use the original {0} connection?", originalConName, Environment.NewLine);
			DialogResult result = ConfirmationForm.Show(ConfirmationButtons.YesNo,
				SystemIcons.Question, "Toad View Usage", mssg, null, null);
			if (result == DialogResult.Yes)
			{
				useOriginal = true;
				ConnectForHeterogeneousQuery(viewTrl);
			}
		}

		private void scriptEngine_PreCommandExecuted(object sender,
			ScriptEngineEventArgs e)
		{
            // Under unit testing this handler does nothing; otherwise only FastTable results get
            // an adapter, a results control and pre-processing.
            if (Global.UnitTesting)
                return;

            if (e.Result.Result is Quest.FastData.FastTable)
            {
				if (e.Result.Adapter == null)
				{
					e.Result.Adapter = Connection.Adapter(e.Result.Command);
				}
                CreateScriptResult();
                scriptResultsControl.PrePostCommandResult(e.Result);
            }
        }

		internal void scriptEngine_CommandExecuted(object sender, ScriptEngineEventArgs e)
		{
            // Results are ignored once the control is not created.
            if (!Created)
                return;

			Quest.Toad.Db.CommandResult commandResult = e.Result;
            // Under unit testing the result is stored for the test. When it carries an exception,
            // reportTestDone releases the waiting thread. The handler then returns without
            // touching the UI.
            if (Global.UnitTesting)
            {
                testResult = commandResult;
				var ex = commandResult.Exception;
				if (ex != null)
				{
					var st = ex.StackTrace;
					reportTestDone();
				}
				return;
			}

			this.commandResult = e.Result;
			ScriptEngine engine = sender as ScriptEngine;

			var resultSet = commandResult.Result as FastTable;
			// The log entry records columns, rows and seconds; for example, 3 columns, 10 rows and
			// 0.5 s give "3x10-0.5".
			if (resultSet != null)
				ActionInvoker.AppendLogEntry("QueryBuilder.ReceivedResult", string.Format("{0}x{1}-{2}"
					, resultSet.Columns.Count, resultSet.Rows.Count, commandResult.ExecutionDuration.TotalSeconds));

			if (scriptResultsControl == null)
			{
				CreateScriptResult();
			}

			if (resultSet != null && commandResult.Adapter == null)
			{
				commandResult.Adapter = Connection.Adapter(commandResult.Command);
			}

			if (commandResult.Exception != null)
			{
				// The status bar shows the exception message followed by the inner exception
				// message, or nothing after the colon when there is no inner exception.
				string moreDetail = commandResult.Exception.InnerException != null
					? commandResult.Exception.InnerException.Message : string.Empty;

				bsiMessage.ImageIndex = 330;
				bsiMessage.Caption = Global.SimplifyWhitespace(Global.GetString(typeof(EditorForm), "{0}: {1}",
				                                 commandResult.Exception.Message, moreDetail));

				bool cancelledByUser = false;
				// The "CancelledByUser" entry in the exception data is read as a bool; when it is
				// absent the error counts as not cancelled.
				if (commandResult.Exception.Data.Contains("CancelledByUser"))
				{
					cancelledByUser = (bool) commandResult.Exception.Data["CancelledByUser"];
				}

				if (cancelledByUser)
				{
					ConfirmationForm.Show(Confirmations.CancelRunningScript, ConfirmationButtons.OK,
						SystemIcons.Information, Global.GetString(typeof(QueryBuilderControl), "Script Execution Error"),
						commandResult.Exception.Message, string.Empty, string.Empty);
				}
				else if (engine != null && engine.FinishedSteps + 1 >= engine.TotalSteps)
				{
					// This branch is taken on the last step. With TotalSteps 3 and FinishedSteps
					// 2, 2 + 1 >= 3 holds, so the error is reported and execution is cancelled.
					// Earlier steps clear the status bar and ask whether to continue, and No
					// cancels.
					NotificationManager.Exception(this, commandResult.Exception, Global.Settings.DisplayDatabaseExceptionsInMessageBox);
					e.Cancel = true;
				}
				else
				{
					bsiMessage.ImageIndex = -1;
					bsiMessage.Caption = null;

					var exceptionToReport = NotificationManager.PreProcessException(commandResult.Exception);
                    DialogResult dr = ConfirmationForm.Show(Confirmations.EditorIgnoreAndContinue, ConfirmationButtons.YesNo,
						SystemIcons.Warning, Global.GetString(typeof(QueryBuilderControl), "Script Execution Error"),
						Global.GetString(typeof(QueryBuilderControl), "{0}\n\nIgnore error and continue execution?"
						, exceptionToReport.Message), null,
					    (exceptionToReport.InnerException == null) ? null : exceptionToReport.InnerException.Message);
					e.Cancel = dr == DialogResult.No;
				}
				scriptResultsControl.AddCommandResult(commandResult);

                // When execution stops on a DatabaseException, the caret is moved to the error. A
                // positive ErrorPosition is counted from the first non-blank character of the
                // statement's start line. Otherwise a positive ErrorLine that stays within the
                // document is added to that line. Failing both, the statement's start line is
                // used.
                if (e.Cancel && commandResult.Exception is DatabaseException)
                {
                    CreateEditorControl();
                    int pos = ((DatabaseException) commandResult.Exception).ErrorPosition;
                    int line = ((DatabaseException) commandResult.Exception).ErrorLine;
                    if (pos > 0)
                    {
                        DocumentPosition docPos = new DocumentPosition(engine.Line, 0);
                        DocumentLine docLine = editorControl.Editor.Document.Lines[engine.Line];
                        int newOffset = editorControl.Editor.Document.PositionToOffset(docPos);
                        int blanksOverride = 0;
                        // Counts leading whitespace. For the line "   SELECT x" with pos 7, three
                        // blanks are skipped and the caret lands 10 characters past the line
                        // start.
                        for (; blanksOverride < docLine.Text.Length && char.IsWhiteSpace(docLine.Text, blanksOverride); blanksOverride++)
                        {
                            ;
                        }
                        editorControl.Editor.SelectedView.GoToLine(engine.Line);
                        editorControl.Editor.Caret.Offset = newOffset + blanksOverride + pos;
                    }
                    else if (line > 0 && (line + engine.Line) <= editorControl.Editor.Document.Lines.Count)
                    {
                        editorControl.Editor.SelectedView.GoToLine(engine.Line + (line - 1));
                    }
                    else
                    {
                        editorControl.Editor.SelectedView.GoToLine(engine.Line);
                    }
                    editorControl.LocateCaret();
                }

            }
			else
			{
				scriptResultsControl.AddCommandResult(commandResult);
			}

			// The results window is brought forward after every command result, failed or not.
			toolWindowResults.Activate(true);

			// SQL is regenerated only when no editor exists or its text is unmodified, so edits in
			// the editor are left in place. The document is marked modified either way.
			if (editorControl == null || !editorControl.IsModified)
			{
				GenerateSqlStatement();
			}
			IsModified = true;
		}
		
		#endregion

		#region New Writer

		private void scriptEngine_ExecutionFinished(object sender, ScriptEngineDoneArgs e)
		{
			ScriptEngine engine = sender as ScriptEngine;

			// Only completed runs that create a table or view refresh the active object palette.
			// Timing is stopped and any test waiter is signalled whether or not the run was
			// cancelled.
			if (!engine.IsCancelled)
			{
				if (statementType == StatementTypeEnum.CreateAsSelect || statementType == StatementTypeEnum.CreateView)
				{
					ObjectPaletteControl opc = ObjectPaletteControl.ActivePalette;
					if (opc != null)
					{
						opc.DoRefresh();
					}
				}
			}
			
			StopExecutionTiming();
			reportTestDone();
		}

		private void reportTestDone()
		{
			// Outside unit testing this does nothing. Otherwise testDone is set and Monitor.Pulse
			// wakes one thread waiting on this object, both under the same lock that a waiter must
			// hold.
			if (Global.UnitTesting)
			{
				lock (this)
				{
					testDone = true;
					Monitor.Pulse(this);
				}
			}
		}
		#endregion

		#region Events
		private void diagramControl_ShowProperties(object sender,
			ShowPropertiesEventArgs e)
		{
			// Tables tagged with a BaseSqlTrl are handled here by raising the sub query changed
			// event with the table's sub query model, but only when both the model and a
			// subscriber exist.
			if (e.ObjectRequested is TableObject)
			{
				TableObject objTable = e.ObjectRequested as TableObject;
				e.Handled = objTable.Tag is BaseSqlTrl;
				if (e.Handled)
				{
					QueryBuilderControl subQueryModel = GetSubQueryModel(objTable);
					SubQueryEventHandler subQueryDelegate = (SubQueryEventHandler) Events[subQueryChangedEvent];
					if (subQueryModel != null && subQueryDelegate != null)
					{
						subQueryDelegate(this, new SubQueryEventArgs(subQueryModel));
					}
				}
			}
			else if (e.ObjectRequested is RelationObject)
			{
				RelationObject objRelation
					= e.ObjectRequested as RelationObject;
				// Relations with at least one column and a type other than None open the relation
				// dialog modally. Full joins are disabled for heterogeneous queries and for the
				// Access and Excel providers.
				if (objRelation.ColumnCount > 0 && objRelation.RelationType != RelationType.None)
				{
					using (DefaultRelationProperties relationPropDialog = new DefaultRelationProperties())
					{
						relationPropDialog.DisableFullJoin =
							heterogeneousQuery ||
							Connection.ConnectOptions.ProviderType.Equals("Access", StringComparison.InvariantCultureIgnoreCase) ||
							Connection.ConnectOptions.ProviderType.Equals("Excel", StringComparison.InvariantCultureIgnoreCase);
						relationPropDialog.Relation = objRelation;
						relationPropDialog.ShowDialog(this);
						e.Handled = true;
					}
				}
				else
				{
					e.Handled = false;
				}
			}
			else
			{
				e.Handled = false;
			}
		}

		private void diagramControl_ShowPopup(object sender, ShowPopupEventArgs e)
		{
			// The diagram background gets no menu. Column and relation menus gain the notes items
			// only once, because the Contains check on menuItemRelationNotes skips later
			// additions. Sub queries with a Tag use the sub query menu; those without one use the
			// global where clause menu.
			if (e.ObjectRequested is DiagramControl)
			{
				e.PopupMenu = null;
			}
			else if (e.ObjectRequested is ColumnObject)
			{
				e.PopupMenu = contextMenuColumnObject;
				if (!e.PopupMenu.MenuItems.Contains(menuItemRelationNotes))
				{
					e.PopupMenu.MenuItems.Add(menuItemRelationNotes);
					System.Windows.Forms.MenuItem removeNotes
						= new System.Windows.Forms.MenuItem(menuItemDiagramRemoveNotes.Caption, new System.EventHandler(this.menuItemDiagramRemoveNotes_Click));
					e.PopupMenu.MenuItems.Add(removeNotes);
				}
			}
			else if (e.ObjectRequested is SubQueryObject)
			{
				SubQueryObject subQuery = (SubQueryObject) e.ObjectRequested;
				if (subQuery.Tag != null)
				{
					e.PopupMenu = contextMenuSubQueryObject;
				}
				else
				{
					e.PopupMenu = contextMenuGlobalWhereClause;
				}
			}
			else if (e.ObjectRequested is RelationObject)
			{
				bool joinsDisabled = heterogeneousQuery ||
					Connection.ConnectOptions.ProviderType.Equals("Access", StringComparison.InvariantCultureIgnoreCase) ||
					Connection.ConnectOptions.ProviderType.Equals("Excel", StringComparison.InvariantCultureIgnoreCase);
				// Menu items 2 and 3 take their RadioCheck from joinsDisabled. When joins are
				// disabled, those items are kept as the left and right join items and their Click
				// is hooked to menuItemJoin_Click, which unhooks them again.
				e.PopupMenu.MenuItems[2].RadioCheck = joinsDisabled;
				e.PopupMenu.MenuItems[3].RadioCheck = joinsDisabled;
				if (joinsDisabled)
				{
					menuItemLeftJoin = e.PopupMenu.MenuItems[2];
					menuItemRightJoin = e.PopupMenu.MenuItems[3];
					menuItemLeftJoin.Click += new System.EventHandler(this.menuItemJoin_Click);
					menuItemRightJoin.Click += new System.EventHandler(this.menuItemJoin_Click);
				}

				if (!e.PopupMenu.MenuItems.Contains(menuItemRelationNotes))
				{
					e.PopupMenu.MenuItems.Add(menuItemRelationNotes);
					System.Windows.Forms.MenuItem removeNotes
						= new System.Windows.Forms.MenuItem(menuItemDiagramRemoveNotes.Caption, new System.EventHandler(menuItemDiagramRemoveNotes_Click));
					e.PopupMenu.MenuItems.Add(removeNotes);
				}
			}
			else if (e.ObjectRequested is TableObject)
			{
				// The refresh item is inserted once, just before the menu's last item.
				if (!e.PopupMenu.MenuItems.Contains(menuItemRefreshObject))
				{
					e.PopupMenu.MenuItems.Add(e.PopupMenu.MenuItems.Count - 1, menuItemRefreshObject);
				}
			}
		}

		private void menuItemRefreshObject_Click(object sender, EventArgs e)
		{
			// Refreshes only the active table, and only when its Tag is a TRL; the document is
			// then marked modified and the table's refresh flag is cleared.
			TableObject obj = diagramControl.ActiveObject as TableObject;
			if (obj != null)
			{
				ITrl trl = obj.Tag as ITrl;
				if (trl != null)
				{
					RefreshTableObject(trl, obj);
					IsModified = true;
					obj.NeedsRefresh = false;
				}
			}
		}

		private void barButtonItemRefreshObjects_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Applies the same refresh to every table flagged NeedsRefresh that has a TRL tag,
			// leaving the other tables alone.
			foreach (TableObject obj in diagramControl.Tables)
			{
				if (obj.NeedsRefresh)
				{
					ITrl trl = obj.Tag as ITrl;
					if (trl != null)
					{
						RefreshTableObject(trl, obj);
						IsModified = true;
						obj.NeedsRefresh = false;
					}
				}
			}
		}

		private void menuItemJoin_Click(object sender, EventArgs e)
		{
			// Unhooking first pairs with the hook added in diagramControl_ShowPopup, so each
			// popup's subscription is used only once.
			menuItemLeftJoin.Click -= new System.EventHandler(this.menuItemJoin_Click);
			menuItemRightJoin.Click -= new System.EventHandler(this.menuItemJoin_Click);
			RelationObject relation = diagramControl.ActiveObject as RelationObject;
			if (relation != null)
			{
				// Left join turns a right or full join into a left join, and right join turns a
				// left or full join into a right join. Any other relation type is left unchanged.
				if (sender == menuItemLeftJoin)
				{
					if (relation.RelationType == RelationType.RightJoin || relation.RelationType == RelationType.FullJoin)
					{
						relation.RelationType = RelationType.LeftJoin;
					}
				}
				else if (sender == menuItemRightJoin)
				{
					if (relation.RelationType == RelationType.LeftJoin || relation.RelationType == RelationType.FullJoin)
					{
						relation.RelationType = RelationType.RightJoin;
					}
				}
			}
		}

		/// <summary>
		/// Toolbar entry point that hands straight to AddGroupBy, as the next handler does with
		/// AddSubQuery.
		/// </summary>
		private void barButtonItemAddGroupBy_ItemClick(object sender, ItemClickEventArgs e)
		{
			AddGroupBy();
		}

		private void menuItemAddSubquery_Click(object sender, ItemClickEventArgs e)
		{
			AddSubQuery();
		}

		#endregion
	}

}
