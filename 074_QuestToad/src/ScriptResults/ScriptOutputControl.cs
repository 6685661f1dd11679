/*
 * Shows the messages held in an OutputStorageHandler's FastTable either as a banded grid or as
 * read-only text in a SyntaxEditor; showingText picks the view, and SettingsChanged builds each
 * view on first use. The Storage setter subscribes to the handler's CategoriesChanged and
 * ListChanged events. Later list changes either scroll the grid (right away or after a 250 ms
 * timer) or append the new rows to the text through AppendEditor, which gets its text, icons and
 * link spans from GetScriptOutputAsString. The category combo filters both views, and "<link>"
 * placeholders in messages become clickable spans that call a per-row delegate or jump to a file
 * and line through GotoRow. IEditControl members let host commands such as copy, select all, print
 * and save-as reach the active view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Text;
using Quest.Toad;
using Quest.Toad.ActionManagement;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.Editor;
using Quest.Toad.Notification;
using DevExpress.XtraBars;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Grid;
using Quest.Toad.Editor.Indicators;
using DevExpress.XtraPrinting;
using Quest.Toad.Printing;
using DevExpress.XtraEditors.Repository;
using Quest.Toad.QueryBuilder;
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Quest.FastData;
using ActiproSoftware.SyntaxEditor.Commands;
using Quest.Toad.Trl;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;

namespace Quest.Toad.ScriptResults
{
	/// <summary>
	/// Summary description for ScriptOutput.
	/// </summary>
	public class ScriptOutputControl : Quest.Toad.Controls.BaseUserControl, IActionExtensible, IActionConnection, IUIInvocationPoint, Quest.Toad.Gui.IEditControl, Quest.Toad.Gui.IEditControlOpen {
		/// <summary>
		/// Key into the component's Events list for ConnectionChanged; lookup is by object
		/// identity, so the same instance must be used to add, remove and raise.
		/// </summary>
		private static readonly object connectionChangedEvent = new object();	// Do not modify value; used as key.
		/// <summary>
		/// Name of the span indicator layer added in SettingsChanged; AppendEditor clears it by
		/// this name on a full rebuild.
		/// </summary>
		private const string fileLayer = "FileIndicator";
		/// <summary>
		/// Name of the layer that holds LinkIndicator spans; OverLink and editorControl_MouseUp
		/// find clickable text through the indicators in this layer.
		/// </summary>
		private const string linkLayer = "LinkIndicator";

		/// <summary>
		/// Style for link spans in the text view: hot-track foreground on the window background,
		/// with both DefaultableBoolean flags set to False.
		/// </summary>
		private static HighlightingStyle linkStyle = new HighlightingStyle("LinkStyle", "LinkStyle",
			System.Drawing.SystemColors.HotTrack, System.Drawing.SystemColors.Window, ActiproSoftware.ComponentModel.DefaultableBoolean.False, ActiproSoftware.ComponentModel.DefaultableBoolean.False, HighlightingStyleLineStyle.None);
		
		/// <summary>
		/// Current combo selection: a category name, or the "All Items" text. Non-default handlers
		/// seed it from EditorSettings.LastMessageCategory, and it is kept there across sessions.
		/// </summary>
		private string category;
		private Quest.Toad.Db.IConnection connection;
		private OutputStorageHandler handler;
		/// <summary>
		/// Count of table rows already rendered into the text view; FastTable_ListChanged appends
		/// rows from this index up to the new count.
		/// </summary>
		private int lastEditorIndex;
		/// <summary>
		/// mouseRegion holds the screen areas of link text in the grid, used for the hand cursor
		/// and for clicks; redrawnRegion collects link rectangles drawn since the last Paint and is
		/// merged in by gridControl_Paint.
		/// </summary>
		private System.Drawing.Region mouseRegion, redrawnRegion;
		/// <summary>
		/// True shows the SyntaxEditor text view, false the grid; GridShowing is its negation.
		/// </summary>
		private bool showingText;
		/// <summary>
		/// Created lazily by the first grid-mode list change and reused after that; it only drives
		/// the delayed scroll to the newest row.
		/// </summary>
		private System.Windows.Forms.Timer moveLastTimer;
		/// <summary>
		/// When true, each list change scrolls the grid at once instead of waiting for the timer.
		/// </summary>
		private bool scrollaftereachrow;

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.BarManager barManager;
		private DevExpress.XtraBars.Bar outputBar;
		private DevExpress.XtraBars.BarButtonItem eraseCategoryButton;
		private DevExpress.XtraBars.BarEditItem selectCategoryEdit;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox selectCategoryProperties;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		/// <summary>
		/// Created by SettingsChanged the first time grid mode is shown; it stays null while only
		/// text mode has been used, so grid-only code paths must not run before then.
		/// </summary>
		private DevExpress.XtraGrid.GridControl gridControl;
		/// <summary>
		/// The grid's only view. Its layout is saved to a file in Dispose and restored in
		/// UpdateGridLayout.
		/// </summary>
		private DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView combinedGrid;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn categoryColumn;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn timestampColumn;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn durationColumn;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn connectionColumn;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn messageColumn;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn sqlColumn;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn lineColumn;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn positionColumn;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTimeStamp;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemMessage;
		private DevExpress.XtraBars.PopupMenu popupMenu;
		private DevExpress.XtraBars.BarButtonItem selectAllItem;
		private DevExpress.XtraBars.BarButtonItem copyItem;
		private DevExpress.XtraBars.BarButtonItem sendToEditorItem;
		private DevExpress.XtraBars.BarButtonItem reexecuteItem;
		private DevExpress.XtraBars.BarButtonItem connectionOutputItem;
		/// <summary>
		/// Created lazily by SettingsChanged for text mode, like the grid; AppendEditor and the
		/// text branches assume it exists.
		/// </summary>
		private ActiproSoftware.SyntaxEditor.SyntaxEditor editorControl;
		private DevExpress.XtraBars.BarCheckItem textOutputButton;
		private DevExpress.XtraBars.BarCheckItem includeResultButton;
		private DevExpress.Utils.ToolTipController toolTipController;
		private DevExpress.XtraBars.BarButtonItem saveAsItem;

		public ScriptOutputControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Global settings, images and external actions are only touched at run time; in design
			// mode the control keeps the state set by InitializeComponent.
			if (!Global.InDesignMode) {
				barManager.Images = Global.ImageList;
				// Image indexes point into Global.ImageList, which was assigned on the line above.
				eraseCategoryButton.ImageIndex = 7;
				sendToEditorItem.ImageIndex = 35;
				selectAllItem.ImageIndex = 180;
				saveAsItem.ImageIndex=48;
				reexecuteItem.ImageIndex = 12;
				copyItem.ImageIndex = 1;

				// One setting drives the check state, the view mode and whether include-result can
				// be used; the include-result option only applies to the text view.
				includeResultButton.Enabled = textOutputButton.Checked = showingText =
					Global.Settings.TextScriptOutput;
				// Subscribing after Checked is set keeps this startup assignment from running
				// textOutputButton_CheckedChanged, and with it an extra SettingsChanged.
				textOutputButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(textOutputButton_CheckedChanged);
				
				// Restores the connection toggle from settings; UpdateConnectionItemIcon then
				// chooses its image from the same setting.
				connectionOutputItem.Down = Global.Settings.OutputShowConnection;
				includeResultButton.Checked = Global.Settings.TextScriptResult;
				UpdateConnectionItemIcon();
				// Static event, so a toggle in one instance updates the icon of every instance;
				// Dispose removes this subscription, because otherwise the static event keeps the
				// control reachable.
				ScriptOutputControl.OutputConnectionChanged += new EventHandler(ScriptOutputControl_OutputConnectionChanged);

				// Builds the view that showingText selects; at this point handler is still null,
				// so no rows are loaded yet.
				SettingsChanged();

				// Renders all external actions.
				ActionsRenderer.RenderExternalActions(this);
			}
		}

		/// <summary>
		/// With textOnly the output toolbar is hidden. Otherwise it matches the default
		/// constructor, except that it does not assign the save-as image or the connection button's
		/// initial Down state.
		/// </summary>
		public ScriptOutputControl(bool textOnly)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			if (!Global.InDesignMode) {
				if (textOnly) {
					showingText = false;
					outputBar.Visible = false;
				}

				barManager.Images = Global.ImageList;
				eraseCategoryButton.ImageIndex = 7;
				sendToEditorItem.ImageIndex = 35;
				selectAllItem.ImageIndex = 180;
				reexecuteItem.ImageIndex = 12;
				copyItem.ImageIndex = 1;

				// showingText ends up equal to the TextScriptOutput setting here, whatever value
				// the textOnly branch gave it.
				includeResultButton.Enabled = textOutputButton.Checked = showingText =
					Global.Settings.TextScriptOutput;
				textOutputButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(textOutputButton_CheckedChanged);

				includeResultButton.Checked = Global.Settings.TextScriptResult;
				UpdateConnectionItemIcon();
				ScriptOutputControl.OutputConnectionChanged += new EventHandler(ScriptOutputControl_OutputConnectionChanged);

				SettingsChanged();

				// Renders all external actions.
				ActionsRenderer.RenderExternalActions(this);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]

		public OutputStorageHandler Storage {
			get {return handler;}
			set {
				if (handler != null) {
					handler.CategoriesChanged -= new EventHandler(handler_CategoriesChanged);
					handler.FastTable.ListChanged -= new System.ComponentModel.ListChangedEventHandler(FastTable_ListChanged);
				}
				handler = value;

				// Restores the saved column layout for the kind of handler now set (default or
				// not) before data is bound.
				if (GridShowing) {
					UpdateGridLayout();
				}
				if (handler != null) {
					// Only non-default handlers restore the last used category; the default
					// instance keeps whatever category is current.
					if (!ReferenceEquals(handler, OutputStorageHandler.DefaultInstance)) {
						category = EditorSettings.Instance.LastMessageCategory;
					}
					// Rebuilds the category combo from the new handler's categories before
					// subscribing, so this call cannot overlap a real change event.
					handler_CategoriesChanged(null, null);

					handler.CategoriesChanged += new EventHandler(handler_CategoriesChanged);
					if (GridShowing) {
						gridControl.DataSource = handler.FastTable;
					} else {
						// Text mode renders every existing row, starting from row 0.
						AppendEditor(0, handler.FastTable.Count);
					}
					
					handler.FastTable.ListChanged += new System.ComponentModel.ListChangedEventHandler(FastTable_ListChanged);
					// Results are included only when both text output and include-result settings
					// are on.
					handler.IncludeResult = Global.Settings.TextScriptOutput && Global.Settings.TextScriptResult;
					// The include-result option is hidden for the shared default handler and shown
					// for all others.
					includeResultButton.Visibility = ReferenceEquals(handler, OutputStorageHandler.DefaultInstance) ? BarItemVisibility.Never : BarItemVisibility.Always;
				} else if (GridShowing) {
					gridControl.DataSource = null;
				} else {
					editorControl.Document.Text = "";
				}

				if (handler != null) {
					// Applies the current category to the new data: it filters the grid, or
					// rebuilds the text from row 0.
					selectCategoryEdit_EditValueChanged(null, null);
				}
			}
		}
		/// <summary>
		/// Tries the saved layout file and stops there if it loads. If the file is missing or fails
		/// to load, it keeps the built-in columns and, for the default handler, hides duration,
		/// connection, sql, line and position.
		/// </summary>
		private void UpdateGridLayout() {
			bool isDefaultInstance = ReferenceEquals(handler, OutputStorageHandler.DefaultInstance);
			// The default handler and per-document handlers keep separate layout files; Dispose
			// saves to the same name chosen the same way.
			string layout = Global.LayoutFile(isDefaultInstance ? "Output" : "GridOutput");
			if (File.Exists(layout)) {
				try {
					using (FileStream strm = File.OpenRead(layout)) {
						combinedGrid.RestoreLayoutFromStream(strm);
					}
					return;
				} catch {
				}
			}
			// Reached only when no saved layout was applied, so a user's saved column choices
			// always win over these defaults.
			if (isDefaultInstance) {
				durationColumn.Visible = connectionColumn.Visible = sqlColumn.Visible = lineColumn.Visible = positionColumn.Visible = false;
			}

		}
		private bool GridShowing {get {return !showingText;}}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Quest.Toad.Db.IConnection Connection {
			get {return connection;}
			set {
				// Raises ConnectionChanged only when the reference changes; assigning the same
				// object again does nothing.
				if (!ReferenceEquals(connection, value)) {
					connection = value;
					// Handlers are stored in the Events list under connectionChangedEvent by the
					// add and remove accessors below.
					ConnectionChangedEventHandler changedHandler = (ConnectionChangedEventHandler) Events[connectionChangedEvent];
					if (changedHandler != null) {
						changedHandler(this, new ConnectionEventArgs(connection));
					}
				}
			}
		}
		public event ConnectionChangedEventHandler ConnectionChanged {
			add { Events.AddHandler(connectionChangedEvent, value); }
			remove { Events.RemoveHandler(connectionChangedEvent, value); }
		}

		#region IActionExtensible Members

		string IActionExtensible.ModuleName {
			get {return "Output";}
		}

		object IActionExtensible.Instance {
			get {return this;}
		}

		IUIInvocationPoint IActionExtensible.GetUIInvocationPoint(string ipName) {
			// Only the "Standard" invocation point exists, and it is this control; any other name
			// gives null.
			if (ipName == "Standard") {
				return this;
			} else {
				return null;
			}
		}
		#endregion

		#region IEditControl Members

		public bool CanCut {
			get {return false;}
		}

		public bool CanCopy {
			// Has a side effect: it also sets copyItem.Enabled. The grid can always copy, the text
			// view only when its selection is not empty, and a disposed control reports false
			// without touching the item.
			get {return IsDisposed ? false : copyItem.Enabled = GridShowing ?
				true : editorControl.SelectedView.Selection.Length > 0;}
		}

		public bool CanPaste {
			get {return false;}
		}

		public bool CanDelete {
			get {return false;}
		}

		public bool CanSaveFile {
			get {return false;}
		}

		/// <summary>
		/// Save-as is supported through DoFileSaveAs; plain save is not, because the output has no
		/// file of its own (FileName is null).
		/// </summary>
		public bool CanSaveFileAs {
			get {return true;}
		}

		public bool CanClose {
			get {return true;}
		}

		public bool CanUndo {
			get {return false;}
		}

		public bool CanRedo {
			get {return false;}
		}

		public bool CanFind {
			get {return false;}
		}

		public bool CanRefresh {
			get {return false;}
		}

		public bool CanSelectAll {
			// Select all, print and close are the other commands offered; cut, paste, delete,
			// undo, redo, find, refresh and rename all report false.
			get {return true;}
		}

		public bool CanPrint {
			get {return true;}
		}

		public bool CanRename {
			get {return false;}
		}

		public bool IsModified {
			get {return false;}
		}

		public bool Passthrough {
			get {return false;}
		}

		public string FilterForSave {
			get {return null;}
		}

		public string FileName {
			get {return null;}
		}

		/// <summary>
		/// The no-op members below satisfy IEditControl for the commands the Can* properties turn
		/// off.
		/// </summary>
		public void UpdateStatus() {}

		public void DoCut() {}
		/// <summary>
		/// Routes the host's copy command to the same code as the popup menu item.
		/// </summary>
		public void DoCopy() {
			copyItem_ItemClick(null, null);
		}
		public void DoPaste() {}
		public void DoDelete() {}
		public void DoRename() {}
        public void DoFileSave(string file) {}
		/// <summary>
		/// Builds the text of all rows (from 0 to Count) under the current category filter, passing
		/// null collections so no icon or link data is gathered. Handler must be set. Cancel writes
		/// nothing; otherwise any existing file is deleted and replaced, and WriteLine adds one
		/// more line break after the text.
		/// </summary>
		public void DoFileSaveAs(string file) {
			// The text is built before the dialog opens, so rows that arrive while the dialog is
			// up are not saved.
			string text = GetScriptOutputAsString(0, handler.FastTable.Count, 0, null, null);
			SaveFileDialog saveDlg = new SaveFileDialog();
			saveDlg.Filter = @"Text file (*.txt)|*.txt";
			saveDlg.FileName = file;
			if (saveDlg.ShowDialog() != DialogResult.Cancel) {
				if (File.Exists(saveDlg.FileName)) {
					File.Delete(saveDlg.FileName);
				}
				StreamWriter writer = File.CreateText(saveDlg.FileName);
				writer.WriteLine(text);
				writer.Close();
			}
		}
		public void DoUndo() {}
		public void DoRedo() {}
		public void DoFind() {}
		public void DoFindNext() {}
		public void DoRefresh() {}
		public void DoSelectAll() {
			// Routes the host's select-all command to the popup item's handler.
			selectAllItem_ItemClick(null, null);
		}

		/// <summary>
		/// In grid mode PrintServices prints the grid and prompt is not passed on; the text view
		/// passes prompt to the editor.
		/// </summary>
		public void DoPrint(bool prompt) {
			if (GridShowing) {
                PrintServices.PrintDevExPrintable(gridControl);
			} else {
				editorControl.Print(prompt);
			}
		}

		/// <summary>
		/// Grid mode makes the same PrintServices call here as DoPrint does.
		/// </summary>
		public void DoPrintPreview() {
			if (GridShowing) {
                PrintServices.PrintDevExPrintable(gridControl);
			} else {
				editorControl.PrintPreview();
			}
		}

		/// <summary>
		/// Returns null in grid mode, so callers must be ready for no document; in text mode it
		/// first applies the shared print settings to the editor.
		/// </summary>
		public System.Drawing.Printing.PrintDocument GetPrintDocument() {
			if (GridShowing) {
				return null;
			}
            PrintServices.InitializePrintSettings(editorControl);
			return editorControl.PrintSettings.PrintDocument;
		}

		/// <summary>
		/// The accessors drop handlers, so StatusChanged is never raised.
		/// </summary>
		public event EventHandler StatusChanged {
			add {}
			remove {}
		}

		public void DoFileOpen(string file) {}
		#endregion

		/// <summary>
		/// Switches between the two views. Each is created on first use and kept afterwards; the
		/// hidden grid is unbound from the table, and the hidden editor is only hidden. Layout is
		/// suspended around the switch and resumed with a forced layout.
		/// </summary>
		public void SettingsChanged() {
			SuspendLayout();
			
			if (showingText) {
				if (editorControl == null) {
					editorControl = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
					ActiproSoftware.SyntaxEditor.Document document = new ActiproSoftware.SyntaxEditor.Document();

					//
					// editorControl
					//
					this.editorControl.DefaultContextMenuEnabled = false;
					// Read-only plain text: no lexing or semantic parsing, so the output is never
					// coloured as code.
					document.LexicalParsingEnabled = false;
					document.ReadOnly = true;
					document.SemanticParsingEnabled = false;
					this.editorControl.Document = document;
					// Empty help file and topic on the child control.
					helpTopicProvider.SetHelpFile(editorControl, "");
					helpTopicProvider.SetHelpTopic(editorControl, "");
					this.editorControl.KeyPressTriggersEnabled = false;
					this.editorControl.Location = new System.Drawing.Point(0, 24);
					this.editorControl.Name = "editorControl";
					this.editorControl.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Both;
					this.editorControl.Size = new System.Drawing.Size(706, 257);
					this.editorControl.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
					this.toolTip.SetSuperTip(this.editorControl, null);
					this.editorControl.TabIndex = 5;
					this.Controls.Add(editorControl);
					editorControl.Dock = DockStyle.Fill;
					// These mouse handlers give the hand cursor over link spans and act on left
					// clicks on them.
					editorControl.MouseMove += new System.Windows.Forms.MouseEventHandler(editorControl_MouseMove);
					editorControl.MouseUp += new System.Windows.Forms.MouseEventHandler(editorControl_MouseUp);

					//
					// linkIndicator
					//
					editorControl.Document.SpanIndicatorLayers.Add(new SpanIndicatorLayer(linkLayer, 200));
					editorControl.Document.SpanIndicatorLayers.Add(new SpanIndicatorLayer(fileLayer, 100));
					// The text view shares the same popup menu as the grid; popupMenu_BeforePopup
					// hides the row-specific items for it.
					barManager.SetPopupContextMenu(editorControl, popupMenu);					
				}
				if (gridControl != null) {
					gridControl.Visible = false;
					gridControl.DataSource = null;
				}
				editorControl.Visible = true;
				editorControl.BringToFront();
				// Binds the global shortcut scope to this editor's commands each time the text
				// view is shown.
				EditorShortcut.AssignActions(Quest.Toad.Shortcuts.Scope.Global, editorControl.CommandLinks);
				if (handler != null) {
					// A full rebuild from row 0, because the text view does not update while
					// hidden.
					AppendEditor(0, handler.FastTable.Count);
				}
			} else {
				// The grid is built in code here, only the first time grid mode is needed, with
				// the columns bound by field name to FastTable columns.
				if (gridControl == null) {
					this.gridControl = new DevExpress.XtraGrid.GridControl();
					this.combinedGrid = new DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView();
					this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
					this.categoryColumn = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
					this.timestampColumn = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
					this.repositoryItemTimeStamp = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
					this.durationColumn = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
					this.connectionColumn = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
					this.messageColumn = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
					this.sqlColumn = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
					this.lineColumn = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
					this.positionColumn = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
					this.repositoryItemMessage = new RepositoryItemTextEdit();
					((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(this.combinedGrid)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(this.repositoryItemTimeStamp)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(this.repositoryItemMessage)).BeginInit();
					//
					// gridControl
					//
                    this.gridControl.EmbeddedNavigator.Name = String.Empty;
					helpTopicProvider.SetHelpFile(gridControl, "");
					helpTopicProvider.SetHelpTopic(gridControl, "");
					this.gridControl.Location = new System.Drawing.Point(0, 24);
					this.gridControl.MainView = this.combinedGrid;
					this.gridControl.Name = "gridControl";
					this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
					this.repositoryItemTimeStamp, this.repositoryItemMessage});
					this.gridControl.Size = new System.Drawing.Size(706, 257);
					this.gridControl.TabIndex = 4;
					// combinedGrid is the grid's only view; MoveLast, selectAllItem_ItemClick and
					// copyItem_ItemClick reach it through DefaultView.
					this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {	this.combinedGrid});
					gridControl.Paint += new System.Windows.Forms.PaintEventHandler(gridControl_Paint);
					gridControl.MouseMove +=new MouseEventHandler(gridControl_MouseMove);
					//
					// combinedGrid
					//
					this.combinedGrid.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
					this.gridBand1});
					this.combinedGrid.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
					this.categoryColumn,
					this.timestampColumn,
					this.durationColumn,
					this.connectionColumn,
					this.messageColumn,
					this.sqlColumn,
					this.lineColumn,
					this.positionColumn});
					this.combinedGrid.CustomizationFormBounds = new System.Drawing.Rectangle(948, 246, 217, 201);
					this.combinedGrid.GridControl = this.gridControl;
					// The 20 px row indicator is wide enough for the 16 px row icon that
					// combinedGrid_CustomDrawRowIndicator centres in it.
					this.combinedGrid.IndicatorWidth = 20;
					this.combinedGrid.Name = "combinedGrid";
					this.combinedGrid.OptionsBehavior.AllowIncrementalSearch = true;
					this.combinedGrid.OptionsBehavior.AutoSelectAllInEditor = false;
					this.combinedGrid.OptionsCustomization.ShowBandsInCustomizationForm = false;
					this.combinedGrid.OptionsFilter.AllowColumnMRUFilterList = false;
					this.combinedGrid.OptionsFilter.AllowFilterEditor = false;
					this.combinedGrid.OptionsFilter.AllowMRUFilterList = false;
					this.combinedGrid.OptionsLayout.StoreDataSettings = false;
					this.combinedGrid.OptionsLayout.StoreDataSettings = true;
					this.combinedGrid.OptionsNavigation.UseTabKey = false;
					// Multi-select lets copy take several rows through CopyToClipboard.
					this.combinedGrid.OptionsSelection.MultiSelect = true;
					this.combinedGrid.OptionsView.ColumnAutoWidth = true;
					this.combinedGrid.OptionsView.ShowBands = false;
					this.combinedGrid.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
					this.combinedGrid.OptionsView.ShowGroupPanel = false;
					// The preview row under each record shows the SQL; combinedGrid_Layout turns
					// it off whenever sqlColumn itself is visible.
					this.combinedGrid.OptionsView.ShowPreview = true;
					combinedGrid.MeasurePreviewHeight += new RowHeightEventHandler(combinedGrid_MeasurePreviewHeight);
					combinedGrid.CalcPreviewText += new CalcPreviewTextEventHandler(combinedGrid_CalcPreviewText);
					combinedGrid.DoubleClick += new EventHandler(combinedGrid_DoubleClick);
					combinedGrid.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(combinedGrid_CustomDrawRowIndicator);
					// Every cell that opens an editor uses repositoryItemMessage, which puts
					// linkLocation in place of "<link>".
					combinedGrid.CustomRowCellEditForEditing += new CustomRowCellEditEventHandler(combinedGrid_CustomRowCellEditForEditing);
					combinedGrid.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(combinedGrid_CustomDrawCell);
					combinedGrid.ShownEditor += new EventHandler(combinedGrid_ShownEditor);
					// Link clicks are handled on MouseDown against the region collected while
					// painting.
					combinedGrid.MouseDown += linkClick;
					combinedGrid.Layout += new EventHandler(combinedGrid_Layout);
					//
					// gridBand1
					//
					this.gridBand1.Caption = Global.GetString(typeof(ScriptOutputControl), "Output");
					this.gridBand1.Columns.Add(this.categoryColumn);
					this.gridBand1.Columns.Add(this.timestampColumn);
					this.gridBand1.Columns.Add(this.durationColumn);
					this.gridBand1.Columns.Add(this.connectionColumn);
					this.gridBand1.Columns.Add(this.messageColumn);
					this.gridBand1.Columns.Add(this.sqlColumn);
					this.gridBand1.Columns.Add(this.lineColumn);
					this.gridBand1.Columns.Add(this.positionColumn);
					this.gridBand1.Name = "gridBand1";
					this.gridBand1.Width = 682;
					//
					// categoryColumn
					//
					this.categoryColumn.Caption = Global.GetString(typeof(ScriptOutputControl), "Category");
					// Field names must match the FastTable column names that
					// GetScriptOutputAsString and the event handlers also read by name.
					this.categoryColumn.FieldName = "category";
					this.categoryColumn.Name = "categoryColumn";
					this.categoryColumn.OptionsColumn.FixedWidth = true;
					this.categoryColumn.OptionsColumn.ReadOnly = true;
					this.categoryColumn.OptionsFilter.AllowAutoFilter = false;
					this.categoryColumn.OptionsFilter.AllowFilter = false;
					this.categoryColumn.OptionsFilter.ImmediateUpdateAutoFilter = false;
					this.categoryColumn.Visible = true;
					//
					// timestampColumn
					//
					this.timestampColumn.Caption = Global.GetString(typeof(ScriptOutputControl), "Timestamp");
					this.timestampColumn.ColumnEdit = this.repositoryItemTimeStamp;
					this.timestampColumn.FieldName = "timestamp";
					this.timestampColumn.Name = "timestampColumn";
					this.timestampColumn.OptionsColumn.FixedWidth = true;
					this.timestampColumn.OptionsColumn.ReadOnly = true;
					this.timestampColumn.OptionsFilter.AllowAutoFilter = false;
					this.timestampColumn.OptionsFilter.AllowFilter = false;
					this.timestampColumn.OptionsFilter.ImmediateUpdateAutoFilter = false;
					this.timestampColumn.Visible = true;
					this.timestampColumn.Width = 120;
					//
					// repositoryItemTimeStamp
					//
					this.repositoryItemTimeStamp.AutoHeight = false;
					this.repositoryItemTimeStamp.Name = "repositoryItemTimeStamp";
					//
					// durationColumn
					//
					this.durationColumn.Caption = Global.GetString(typeof(ScriptOutputControl), "Duration");
					this.durationColumn.FieldName = "duration";
					this.durationColumn.Name = "durationColumn";
					this.durationColumn.OptionsColumn.FixedWidth = true;
					this.durationColumn.OptionsColumn.ReadOnly = true;
					this.durationColumn.OptionsFilter.AllowAutoFilter = false;
					this.durationColumn.OptionsFilter.AllowFilter = false;
					this.durationColumn.OptionsFilter.ImmediateUpdateAutoFilter = false;
					this.durationColumn.Visible = true;
					//
					// connectionColumn
					//
					this.connectionColumn.Caption = Global.GetString(typeof(ScriptOutputControl), "Connection");
					this.connectionColumn.FieldName = "connection";
					this.connectionColumn.Name = "connectionColumn";
					this.connectionColumn.OptionsColumn.FixedWidth = true;
					this.connectionColumn.OptionsColumn.ReadOnly = true;
					this.connectionColumn.OptionsFilter.AllowAutoFilter = false;
					this.connectionColumn.OptionsFilter.AllowFilter = false;
					this.connectionColumn.OptionsFilter.ImmediateUpdateAutoFilter = false;
					//
					// messageColumn
					//
					this.messageColumn.Caption = Global.GetString(typeof(ScriptOutputControl), "Message");
					this.messageColumn.FieldName = "message";
					this.messageColumn.Name = "messageColumn";
					this.messageColumn.OptionsColumn.ReadOnly = true;
					this.messageColumn.OptionsFilter.AllowAutoFilter = false;
					this.messageColumn.OptionsFilter.AllowFilter = false;
					this.messageColumn.OptionsFilter.ImmediateUpdateAutoFilter = false;
					this.messageColumn.Visible = true;
					this.messageColumn.Width = 412;
					//
					// sqlColumn
					//
					this.sqlColumn.Caption = Global.GetString(typeof(ScriptOutputControl), "Sql");
					this.sqlColumn.FieldName = "sql";
					this.sqlColumn.Name = "sqlColumn";
					this.sqlColumn.OptionsColumn.ReadOnly = true;
					this.sqlColumn.OptionsFilter.AllowAutoFilter = false;
					this.sqlColumn.OptionsFilter.AllowFilter = false;
					this.sqlColumn.OptionsFilter.ImmediateUpdateAutoFilter = false;
					// RowIndex 1 puts the SQL on a second line inside the band; it is hidden by
					// default, and the preview row shows the SQL instead.
					this.sqlColumn.RowIndex = 1;
					this.sqlColumn.Visible = false;
					this.sqlColumn.Width = 562;
					//
					// lineColumn
					//
					this.lineColumn.AppearanceCell.Options.UseTextOptions = true;
					this.lineColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
					this.lineColumn.AppearanceHeader.Options.UseTextOptions = true;
					this.lineColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
					this.lineColumn.Caption = Global.GetString(typeof(ScriptOutputControl), "Line");
					this.lineColumn.FieldName = "line";
					this.lineColumn.Name = "lineColumn";
					this.lineColumn.OptionsColumn.FixedWidth = true;
					this.lineColumn.OptionsColumn.ReadOnly = true;
					this.lineColumn.OptionsFilter.AllowAutoFilter = false;
					this.lineColumn.OptionsFilter.AllowFilter = false;
					this.lineColumn.OptionsFilter.ImmediateUpdateAutoFilter = false;
					this.lineColumn.Visible = true;
					this.lineColumn.Width = 60;
					//
					// positionColumn
					//
					this.positionColumn.AppearanceCell.Options.UseTextOptions = true;
					this.positionColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
					this.positionColumn.AppearanceHeader.Options.UseTextOptions = true;
					this.positionColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
					this.positionColumn.Caption = Global.GetString(typeof(ScriptOutputControl), "Position");
					this.positionColumn.FieldName = "position";
					this.positionColumn.Name = "positionColumn";
					this.positionColumn.OptionsColumn.FixedWidth = true;
					this.positionColumn.OptionsColumn.ReadOnly = true;
					this.positionColumn.OptionsFilter.AllowAutoFilter = false;
					this.positionColumn.OptionsFilter.AllowFilter = false;
					this.positionColumn.OptionsFilter.ImmediateUpdateAutoFilter = false;
					this.positionColumn.Visible = true;
					this.positionColumn.Width = 60;
					//
					// repositoryItemMessage
					//
					this.repositoryItemMessage.AutoHeight = false;
					this.repositoryItemMessage.Name = "repositoryItemMessage";
					// Both handlers put the row's linkLocation in place of "<link>", one for the
					// edit value and one for the display text.
					repositoryItemMessage.FormatEditValue += new DevExpress.XtraEditors.Controls.ConvertEditValueEventHandler(repositoryItemMessage_FormatEditValue);
					repositoryItemMessage.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(repositoryItemMessage_CustomDisplayText);
					//
					// Add gridcontrol to view
					//
					this.Controls.Add(gridControl);
					gridControl.Dock = DockStyle.Fill;
					((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
					((System.ComponentModel.ISupportInitialize)(this.combinedGrid)).EndInit();
					((System.ComponentModel.ISupportInitialize)(this.repositoryItemTimeStamp)).EndInit();
					((System.ComponentModel.ISupportInitialize)(this.repositoryItemMessage)).EndInit();
					// Same popup menu as the text view; popupMenu_BeforePopup decides per hit what
					// it shows.
					barManager.SetPopupContextMenu(gridControl, popupMenu);					
					gridControl.ToolTipController = toolTipController;
					// A layout can only be restored once the grid exists; when a handler is set
					// later, the Storage setter restores it.
					if (handler != null) {
						UpdateGridLayout();
					}
				}
				gridControl.Visible = true;
				gridControl.BringToFront();
				if (editorControl != null) {
					editorControl.Visible = false;
				}
				if (handler != null) {
					// Rebinds on every switch to grid mode, reapplies the category filter and
					// scrolls to the newest row.
					gridControl.DataSource = handler.FastTable;
					selectCategoryEdit_EditValueChanged(null, null);
					combinedGrid.MoveLast();
				}
			}
			ResumeLayout(true);
			// Date formatting, initialization and the style scheme are applied after the layout
			// resumes, every time grid mode is shown, so setting changes take effect.
			if (GridShowing) {
				Quest.Toad.Grid.GridSettings.Instance.SetDateTimeRepository(repositoryItemTimeStamp);
				gridControl.ForceInitialize();
				GridStyleSchemeManager.ApplyStyle(GridSettings.Instance.StyleScheme, combinedGrid);
			}

		}

		public DevExpress.XtraBars.BarEditItem SelectCategoryEdit {get {return selectCategoryEdit;}}

		/// <summary>
		/// Tooltip for grid cells: the title is "&lt;row handle&gt; - &lt;column&gt;" and the body
		/// is the cell's display text, for example "3 - Message". Over a preview row the body is
		/// the row's full SQL value, or empty when there is none.
		/// </summary>
		private void toolTipController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e) {
			
			if (gridControl != null && e.Info == null && e.SelectedControl == gridControl && gridControl != null) {
				GridView gView = gridControl.FocusedView as GridView;
				if (gView != null) {
					GridHitInfo hi = gView.CalcHitInfo(e.ControlMousePosition);
					if (hi != null) {
						if (hi.InRowCell) {
							if (hi.Column != null) {
								string oValue = gView.GetRowCellDisplayText(hi.RowHandle, hi.Column);
								string sTitle = hi.RowHandle.ToString() + " - " + hi.Column.ToString();
								e.Info = new DevExpress.Utils.ToolTipControlInfo(sTitle, oValue);
							}
						} else if (hi.InRow) {
							if (hi.HitTest == GridHitTest.RowPreview) {
								string oValue = ((gView.GetRowCellValue(hi.RowHandle, sqlColumn) ?? String.Empty)).ToString();
								string sTitle = hi.RowHandle.ToString() + " - Preview Row";
								e.Info = new DevExpress.Utils.ToolTipControlInfo(sTitle, oValue);	
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs on each layout change, so showing sqlColumn from column customization hides the
		/// preview and the SQL never appears twice.
		/// </summary>
		private void combinedGrid_Layout(object sender, EventArgs e) {
			combinedGrid.OptionsView.ShowPreview = !sqlColumn.Visible;
		}

		/// <summary>
		/// Preview text is the row's SQL after Global.SimplifyWhitespace; rows without SQL get
		/// null.
		/// </summary>
		private void combinedGrid_CalcPreviewText(object sender, CalcPreviewTextEventArgs e) {
			e.PreviewText = null;
			FastRow row = combinedGrid.GetRow(e.RowHandle) as FastRow;
			if (row != null) {
				string text = row["sql"] as string;
				if (text != null) {
					e.PreviewText = Global.SimplifyWhitespace(text);
				}
			}
		}

		/// <summary>
		/// Rows with SQL keep the default preview height; all other rows get height 0 and no
		/// visible preview.
		/// </summary>
		void combinedGrid_MeasurePreviewHeight(object sender, RowHeightEventArgs e){
			FastRow row = combinedGrid.GetRow(e.RowHandle) as FastRow;
			if (row != null) {
				string text = row["sql"] as string;
				if (text != null) {
					return;		// Use default height
				}
			}
			e.RowHeight = 0;	// No height (thus not displaying text)
		}

		/// <summary>
		/// Always reports zero selected items to the action framework.
		/// </summary>
		public int GetSelCount() {
			return 0;
		}

		public IActionConnection GetConnection() {
			return this;
		}

		/// <summary>
		/// Only top-level locations (no Parent) are merged into the popup menu, at the order found
		/// for their section; submenu locations get null and merge order 0.
		/// </summary>
		public BarLinksHolder GetPopupMenu(ActionLocation location, out int mergeOrder) {
			if (location.Parent == null) {
				mergeOrder = ActionsRenderer.FindMergeOrder(popupMenu.ItemLinks, location.Section, location.Order);
				return popupMenu;
			} else {
				mergeOrder = 0;
				return null;
			}
		}

		ActionLocation IUIInvocationPoint.TransformLocation(bool toolbar, string ipName, ActionLocation location) {
			return location;
		}

		/// <summary>
		/// Every toolbar location maps to outputBar, at the merge order found for its section and
		/// order.
		/// </summary>
		public Bar GetToolbar(ActionLocation location, out int mergeOrder) {
			mergeOrder = ActionsRenderer.FindMergeOrder(outputBar.ItemLinks, location.Section, location.Order);
			return outputBar;
		}
		public Quest.Toad.Trl.ITrl[] GetDataTrls() {
			return null;
		}

		/// <summary>
		/// Grid mode scrolls either at once or through a timer that restarts on each change. For
		/// example, a burst of 100 rows gives a single scroll 250 ms after the last one. Text mode
		/// appends the rows from lastEditorIndex up to the current count.
		/// </summary>
		private void FastTable_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e) {
			if (GridShowing) {
				if (moveLastTimer == null) {
					moveLastTimer = new System.Windows.Forms.Timer();
					moveLastTimer.Interval = 250;
					moveLastTimer.Tick +=new EventHandler(MoveLast);
				}
				if (scrollaftereachrow) {
					MoveLast();
				} else {
					moveLastTimer.Stop();
					moveLastTimer.Start();
				}
			} else {
				AppendEditor(lastEditorIndex, handler.FastTable.Count);
			}
		}
		/// <summary>
		/// Timer tick: scrolls once and stops, so the timer does not keep firing while no new rows
		/// arrive.
		/// </summary>
		private void MoveLast(object sender, EventArgs e) {
			MoveLast();
			moveLastTimer.Stop();
		}

		/// <summary>
		/// With index 0 it replaces the whole text and clears all indicators; otherwise it appends
		/// rows from index onward. Both paths then add icon and link indicators and record count as
		/// the rendered position.
		/// </summary>
		private void AppendEditor(int index, int count) {
			Document document;
			if (editorControl.Document == null) {
				document = new ActiproSoftware.SyntaxEditor.Document();
				editorControl.Document = document;
			}
			// Each row ends with AppendLine, so the document ends on an empty line, and appended
			// text starts on that line. For example, text "a\r\nb\r\n" has 3 lines, so new rows
			// start at line index 2.
			int lines = index == 0 ? 0 : (editorControl.Document.Lines.Count - 1);

			Dictionary<int, System.Drawing.Image> icons = new Dictionary<int,System.Drawing.Image>();
			List<LinkIndex> indexes = new List<LinkIndex>();
			string text = GetScriptOutputAsString(index, count, lines, icons, indexes);
			// A full rebuild also moves the caret to the end, so the newest output is in view.
			if (index == 0) {
				editorControl.Document.LineIndicators.Clear();
				editorControl.Document.SpanIndicatorLayers[linkLayer].Clear();
				editorControl.Document.SpanIndicatorLayers[fileLayer].Clear();
				editorControl.Document.Text = text;
				editorControl.SelectedView.RaiseEditCommand(new MoveToDocumentEndCommand());
			} else {
				editorControl.Document.AppendText(text);
			}
			foreach (KeyValuePair<int, System.Drawing.Image> pair in icons) {
				// Icons are keyed by document line index, counted the same way as the text built
				// in GetScriptOutputAsString.
				editorControl.Document.LineIndicators.Add(new Quest.Toad.Editor.Indicators.ImageLineIndicator(pair.Value), pair.Key);
			}
			foreach (LinkIndex ii in indexes) {
				// Link positions are stored as line and column; they are turned into document
				// offsets only after the text is in place, because the offsets depend on it.
				int offset = editorControl.Document.PositionToOffset(new DocumentPosition(ii.Line, ii.Offset));
				editorControl.Document.SpanIndicatorLayers[linkLayer].Add(new LinkIndicator(linkStyle, ii.Index), offset, ii.Length);
			}

			// Later ListChanged calls start from this row.
			lastEditorIndex = count;
		}
		/// <summary>
		/// Formats rows [index, count) as text and, through lines, tracks the document line each
		/// row starts on, so that icon and link positions line up with the document. Null icons or
		/// links collections skip gathering that data. Combo item 0 ("All Items") means no category
		/// filter.
		/// </summary>
		private string GetScriptOutputAsString(int index, int count, int lines, Dictionary<int, System.Drawing.Image> icons, List<LinkIndex> links) {
			// This local hides the category field; null here means every category is included.
			string category;
			if (selectCategoryProperties.Items[0].Equals(selectCategoryEdit.EditValue)) {
				category = null;
			} else {
				category = (string)selectCategoryEdit.EditValue;
			}
			StringBuilder text = new StringBuilder();
			for (int i = index; i < count; i++) {
				FastRow row = handler.FastTable.Rows[i];
				if (category == null || category.Equals(row["category"])) {
					// A row without a timestamp is raw text, such as an included result, and is
					// written as the bare message.
					if (row["timestamp"] == null) {
						string message = (string)row["message"];
						text.AppendLine(message);
						lines += CountLines(message);
					} else {
						// Marks where this row's text starts, so link columns can be measured from
						// the row start.
						int position = text.Length;
						System.Drawing.Image image = (System.Drawing.Image)row["icon"];
						if (icons != null && image != null) {
							icons.Add(lines, image);
						}
						// The "category:" prefix appears only when all categories are shown; with
						// a filter set, every line would carry the same prefix.
						if (category == null) {
							text.Append(row["category"]);
							text.Append(":");
						}
						text.Append(GridSettings.Instance.DateToString((DateTime)row["timestamp"]));
						string duration = (string)row["duration"];
						if (duration != null) {
							// Duration follows the timestamp after one space, only when the row
							// has one.
							text.Append(" ");text.Append(row["duration"]);
						}
						text.Append(": ");
						string message = (string)row["message"];
						// The link column is measured from the start of this row's text, not from
						// the builder's start. Example: with prefix "Info:12:00:01: " (15 chars)
						// and "<link>" at message index 4, linkColumn becomes 4 + 15 = 19.
						int linkColumn = message.IndexOf("<link>");
						if (linkColumn >= 0) {
							linkColumn += text.Length - position;
							string linkLocation = (string)row["linkLocation"];
							int length;
							// The link span covers the substituted location text, or the 6
							// characters of "<link>" itself when the row has no linkLocation.
							if (linkLocation != null) {
								length = linkLocation.Length;
								message = message.Replace("<link>", linkLocation);
							} else {
								length = "<link>".Length;
							}
							if (links != null) {
								// Stores the row index i so a click can find the row that owns the
								// link.
								links.Add(new LinkIndex(lines, linkColumn, length, i));
							}
						}
						text.AppendLine(message);
						lines += CountLines(message);
						// Rows with SQL get a second part: an optional "file:line:pos: " prefix
						// and then the SQL itself. The file part is the bare file name without its
						// directory.
						if (row["sql"] != null) {
							position = text.Length;
							string file = (string)row["filename"];
							if (file != null) {
								text.Append(Path.GetFileName(file));
								text.Append(":");
							}
							object line = row["line"];
							if (line != null) {
								// The link runs from the line start through the line number, or
								// through the position when one is present, and leaves out the
								// trailing colon. For example, with "a.sql:12:5: " the length is
								// 10, the length of "a.sql:12:5".
								text.Append(line); int length = (text.Length - position);
								text.Append(":");
								object pos = row["position"];
								// The position is written only when it is greater than 0, the same
								// rule GotoRow uses for moving the caret.
								if (pos != null && (int)pos > 0) {
									text.Append(pos); length = (text.Length - position);
									text.Append(":");
								}
								text.Append(" ");
								if (links != null) {
									// lines already points past the message, so this link starts
									// at column 0 of the SQL line.
									links.Add(new LinkIndex(lines, 0, length, i));
								}
							}
							string sql = (string)row["sql"];
							text.AppendLine(sql);
							// After this, lines is the line index where the next row's text will
							// start.
							lines += CountLines(sql);
						}
					}
				}
			}
			return text.ToString();
		}
		/// <summary>
		/// Turns the cursor position into the nearest document offset and tests the link indicators
		/// on that line. The end is inclusive, so the character right after a link still counts as
		/// over it.
		/// </summary>
		private bool OverLink() {
			int offset = editorControl.SelectedView.LocationToOffset(editorControl.PointToClient(System.Windows.Forms.Cursor.Position), LocationToPositionAlgorithm.ClosestPosition);
			int lineIx = editorControl.Document.Lines.IndexOf(offset);
			foreach (Indicator ind in editorControl.Document.Lines[lineIx].SpanIndicators) {
				LinkIndicator l = ind as LinkIndicator;
				if (l != null) {
					if (offset >= l.TextRange.StartOffset && offset <= l.TextRange.StartOffset + l.TextRange.Length) {
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Hand cursor over link spans, default cursor elsewhere.
		/// </summary>
		private void editorControl_MouseMove(object sender, MouseEventArgs e) {
			if (OverLink()) {
				editorControl.Cursor = Cursors.Hand;
			} else {
				editorControl.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// A left-button release over a link repeats the hit test to find the indicator, then gets
		/// the row from the index stored in LinkObject. The row's delegate, if any, receives its
		/// message, linkLocation and tag; otherwise GotoRow opens the file and line. Only the first
		/// matching indicator acts.
		/// </summary>
		private void editorControl_MouseUp(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				if (OverLink()) {
					int offset = editorControl.SelectedView.LocationToOffset(editorControl.PointToClient(System.Windows.Forms.Cursor.Position), LocationToPositionAlgorithm.ClosestPosition);
					int lineIx = editorControl.Document.Lines.IndexOf(offset);
					foreach (Indicator ind in editorControl.Document.Lines[lineIx].SpanIndicators) {
						LinkIndicator l = ind as LinkIndicator;
						if (l != null) {
							if (offset >= l.TextRange.StartOffset && offset <= l.TextRange.StartOffset + l.TextRange.Length) {
								int index = (int) l.LinkObject;
								FastRow row = handler.FastTable.Rows[index];
								OutputLinkHandler outputHandler = (OutputLinkHandler) row["delegate"];
								if (outputHandler != null) {
									outputHandler(this, new OutputLinkArgs((string)row["message"], (string)row["linkLocation"], row["tag"]));
								} else {
									GotoRow(row);
								}
								break;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Counts lines as the number of '\n' characters plus one, matching the single break that
		/// AppendLine adds. For example, "a\nb" gives 2 and "" gives 1; "\r\n" counts once.
		/// </summary>
		private static int CountLines(string message) {
			int result = 1;
			foreach (char c in message) {
				if (c == '\n') {
					result++;
				}
			}
			return result;
		}
		/// <summary>
		/// Does nothing until the grid control has been created. With no sort, or only an ascending
		/// timestamp sort, it moves to the last visible row; a descending timestamp sort moves to
		/// the first row, where the newest entry is. Any other first sort column leaves the focus
		/// alone, because "last" would not mean newest there.
		/// </summary>
		public void MoveLast() {
			if (gridControl.Created) {
				GridView gView = gridControl.DefaultView as GridView;
				if (gView != null) {
					foreach (GridColumn gCol in gView.SortedColumns) {
						if (gCol != timestampColumn) {
							return;
						}
						if (gCol.SortOrder == DevExpress.Data.ColumnSortOrder.Descending) {
							gView.MoveFirst();
							return;
						}
					}
					gView.MoveLastVisible();
				}
			}
		}

		/// <summary>
		/// A link found while building text: Line and Offset are its document line and column,
		/// Length is its span in characters, and Index is the FastTable row it belongs to.
		/// </summary>
		private class LinkIndex {
			public readonly int Index, Length, Line, Offset;
			public LinkIndex(int line, int offset, int length, int index) {
				Line = line; Offset = offset; Length = length; Index = index;
			}
		}
		/// <summary>
		/// Rebuilds the combo with "All Items" as item 0 followed by the handler's categories;
		/// other code treats item 0 as meaning no filter. The EditValueChanged handler is detached
		/// during the rebuild, so setting EditValue here does not filter or re-render.
		/// </summary>
		private void handler_CategoriesChanged(object sender, EventArgs e) {
			selectCategoryEdit.EditValueChanged -= new EventHandler(selectCategoryEdit_EditValueChanged);
			selectCategoryProperties.Items.Clear();
			selectCategoryProperties.Items.Add(Global.GetString(typeof(ScriptOutputControl), "All Items"));
			selectCategoryProperties.Items.AddRange(handler.Categories);
			if (category != null) {
				int index = selectCategoryProperties.Items.IndexOf(category);
				// A remembered category that the handler doesn't list yet is added, so the
				// selection survives until rows in that category arrive.
				if (index < 0) {
					selectCategoryProperties.Items.Add(category);
				}
				selectCategoryEdit.EditValue = category;
			} else if (string.IsNullOrEmpty(selectCategoryEdit.EditValue as string)) {
				selectCategoryEdit.EditValue = selectCategoryProperties.Items[0];
			}
			selectCategoryEdit.EditValueChanged += new EventHandler(selectCategoryEdit_EditValueChanged);
		}

		/// <summary>
		/// Stores the selection and saves it for non-default handlers, including when it is the
		/// "All Items" text. "All" shows the category column and clears its filter; a specific
		/// category hides the column and filters on it. The text view is rebuilt from row 0 in both
		/// cases.
		/// </summary>
		private void selectCategoryEdit_EditValueChanged(object sender, EventArgs e) {
			category = (string)selectCategoryEdit.EditValue;
			if (!string.IsNullOrEmpty(category) && !ReferenceEquals(handler, OutputStorageHandler.DefaultInstance)) {
				EditorSettings.Instance.LastMessageCategory = category;
			}
			if (selectCategoryProperties.Items[0].Equals(selectCategoryEdit.EditValue)) {
				if (GridShowing) {
					categoryColumn.Visible = true;
					categoryColumn.ClearFilter();
				} else {
					AppendEditor(0, handler.FastTable.Count);
				}
			} else {
				if (GridShowing) {
					categoryColumn.Visible = false;
					categoryColumn.FilterInfo = new DevExpress.XtraGrid.Columns.ColumnFilterInfo(categoryColumn, category);
				} else {
					AppendEditor(0, handler.FastTable.Count);
				}
			}
			if (GridShowing) {
				combinedGrid.MoveLast();
			}
		}

		/// <summary>
		/// Clears every row when "All Items" is selected; otherwise it removes only the selected
		/// category's rows. The active view is then refreshed.
		/// </summary>
		private void eraseCategoryButton_ItemClick(object sender, ItemClickEventArgs e) {
			if (selectCategoryProperties.Items[0].Equals(selectCategoryEdit.EditValue)) {
				handler.Clear();
			} else {
				handler.RemoveCategory(category);
			}
			if (GridShowing) {
				combinedGrid.RefreshData();
				combinedGrid.MoveLast();
			} else {
				AppendEditor(0, handler.FastTable.Count);
			}
		}

		/// <summary>
		/// Draws the standard indicator without its own image, then centres the row's 16x16 icon in
		/// it. For example, with the 20 px indicator width, x = bounds.X + 2.
		/// </summary>
		private void combinedGrid_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e) {
			if (e.Info.IsRowIndicator && combinedGrid.IsValidRowHandle(e.RowHandle)) {
				FastRow row = combinedGrid.GetRow(e.RowHandle) as FastRow;
				if (row != null) {
					System.Drawing.Image image = row["icon"] as System.Drawing.Image;
					// Clearing ImageIndex stops the painter from drawing its focus arrow or other
					// glyph under the row icon.
					e.Info.ImageIndex = -1;
					e.Painter.DrawObject(e.Info);
					if (image != null) {
						System.Drawing.Rectangle bounds = e.Bounds;
						int x = bounds.X + (bounds.Width - 16)/2;
						int y = bounds.Y + (bounds.Height - 16)/2;
						e.Graphics.DrawImage(image, x, y);
					}
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Draws message cells that contain "&lt;link&gt;" in three parts: the text before it, the
		/// link text in blue and the text after it. The link rectangle is added to redrawnRegion
		/// for clicks and the cursor. If the text before the link is wider than the cell, default
		/// drawing is used and no link area is recorded.
		/// </summary>
		private void combinedGrid_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e) {
			if (e.Column == messageColumn && e.DisplayText != null && e.DisplayText.Contains("<link>")) {
				FastRow row = (FastRow)combinedGrid.GetRow(e.RowHandle);
				if (row != null) {
					// Shows the row's linkLocation, or the literal placeholder when the row has
					// none.
					string linkText = (string)row["linkLocation"] ?? "<link>";
					System.Drawing.Rectangle bounds = e.Bounds;
					int cw = bounds.Width;
					int ix = e.DisplayText.IndexOf("<link>");
					string s1 = e.DisplayText.Substring(0, ix);
					System.Drawing.SizeF sz1 = e.Appearance.CalcTextSize(e.Cache, s1, cw);
					if (sz1.Width > cw) {
						return;
					}
					System.Drawing.SizeF sz2 = e.Appearance.CalcTextSize(e.Cache, linkText, cw - (int)sz1.Width);
					
					e.Appearance.DrawBackground(e.Cache, e.Bounds);
					
					bounds = e.Bounds;
					bounds.Y -= 1;
					bounds.X += 2;
					e.Appearance.DrawString(e.Cache, s1, bounds);
					
					bounds.Width -= (int) sz1.Width;
					bounds.X += (int) sz1.Width;
					e.Appearance.DrawString(e.Cache, linkText, bounds, new System.Drawing.SolidBrush(System.Drawing.Color.Blue));
					System.Drawing.Rectangle linkBounds = new System.Drawing.Rectangle(bounds.X, bounds.Y, (int)sz2.Width, (int)sz2.Height);
					if (redrawnRegion != null) {
						redrawnRegion.Union(linkBounds);
					} else {
						redrawnRegion = new System.Drawing.Region(linkBounds);
					}
					
					bounds.Width -= (int) sz2.Width;
					bounds.X += (int) sz2.Width;
					// 6 is the length of "<link>"; trailing text is drawn only when the message
					// goes on past the placeholder.
					if (e.DisplayText.Length != ix + 6) {
						System.Drawing.Rectangle cellBounds = e.Bounds;
						if (cellBounds.Width > 0) {
							e.Appearance.DrawString(e.Cache, e.DisplayText.Substring(ix + 6), bounds);
						}
					}
					
					// Marks the cell as drawn, so the grid does not paint the raw text over it.
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Updates the clickable region: the area just repainted is removed from it, and the link
		/// rectangles recorded since the last Paint are added back. Links outside the clip
		/// rectangle stay in place. redrawnRegion is reset for the next paint.
		/// </summary>
		void gridControl_Paint(object sender, PaintEventArgs e) {
			if (mouseRegion != null) {
				mouseRegion.Exclude(e.ClipRectangle);
				if (redrawnRegion != null) {
					mouseRegion.Union(redrawnRegion);
				}
			} else {
				mouseRegion = redrawnRegion;
			}
			redrawnRegion = null;
		}
		/// <summary>
		/// Hand cursor whenever the pointer is inside a recorded link area.
		/// </summary>
		void gridControl_MouseMove(object sender, MouseEventArgs e) {
			if (mouseRegion != null && mouseRegion.IsVisible(e.Location)) {
				gridControl.Cursor = Cursors.Hand;
			} else {
				gridControl.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// A click inside a link area calls the row's delegate, if it has one; unlike the text
		/// view, there is no GotoRow fallback here.
		/// </summary>
		void linkClick(object sender, MouseEventArgs e) {
			if (mouseRegion != null && mouseRegion.IsVisible(e.Location)) {
				BandedGridHitInfo hi = combinedGrid.CalcHitInfo(e.Location);
				FastRow row = combinedGrid.GetRow(hi.RowHandle) as FastRow;
				if (row != null) {
					OutputLinkHandler outputHandler = (OutputLinkHandler) row["delegate"];
					if (outputHandler != null) {
						outputHandler(this, new OutputLinkArgs((string)row["message"], (string)row["linkLocation"], row["tag"]));
					}
				}
			}
		}
		/// <summary>
		/// Uses the focused row's linkLocation for the in-place editor's display text.
		/// </summary>
		private void repositoryItemMessage_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e) {
			if (e.DisplayText != null && e.DisplayText.Contains("<link>")) {
				FastRow row = (FastRow)combinedGrid.GetRow(combinedGrid.FocusedRowHandle);
				if (row != null) {
					e.DisplayText = e.DisplayText.Replace("<link>", (string)row["linkLocation"]);
				}
			}
		}
		private void combinedGrid_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e) {
			e.RepositoryItem = repositoryItemMessage;
		}

		/// <summary>
		/// Formats the editor's value the same way, so selected and copied text shows the real link
		/// location.
		/// </summary>
		private void repositoryItemMessage_FormatEditValue(object sender, DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs e) {
			string message = e.Value as string;
			if (message != null && message.Contains("<link>")) {
				FastRow row = (FastRow)combinedGrid.GetRow(combinedGrid.FocusedRowHandle);
				if (row != null) {
					e.Value = message.Replace("<link>", (string)row["linkLocation"]);
				}
			}
		}

		public void SetVisibleConnectionOutput(bool visible) {
			connectionOutputItem.Visibility = visible ? BarItemVisibility.Always : BarItemVisibility.Never; 
		}
		/// <summary>
		/// Clears all storages
		/// </summary>
		public void Clear() {
                handler.Clear();

            if (GridShowing)
            {
                combinedGrid.RefreshData();
                combinedGrid.MoveLast();
            }
            else
            {
                AppendEditor(0, handler.FastTable.Count);
            }
		}
		/// <summary>
		/// Turns on immediate scrolling after each new row instead of the 250 ms timer.
		/// </summary>
		public bool ScrollAfterEachrow {
			get { return scrollaftereachrow; }
			set { scrollaftereachrow = value; }
		}

		/// <summary>
		/// Only a double-click on a data cell navigates; headers and empty space are ignored.
		/// </summary>
		private void combinedGrid_DoubleClick(object sender, EventArgs e) {
			BandedGridHitInfo hi = combinedGrid.CalcHitInfo(gridControl.PointToClient(Control.MousePosition));
			if (hi.InRowCell) {
				FastRow row = combinedGrid.GetRow(hi.RowHandle) as FastRow;
				if (row != null) {
					GotoRow(row);
				}
			}
		}
		/// <summary>
		/// Acts only when the row's "line" value is an int. A file name that parses as a Guid is
		/// treated as no file, so the active editor is used. The 1-based line is turned into a
		/// 0-based index and clamped to the last line, and lines of 0 or less do nothing.
		/// </summary>
		private void GotoRow(FastRow row) {
			string filename = (string)row["filename"];
			object obj = row["line"];
			if (obj is int) {
				try {
					if (filename != null) {
						// The Guid constructor throws for any other string, and the catch below
						// then keeps filename as it is.
						new Guid(filename);
						filename = null;
					}
				} catch {
				}
				int line = (int)obj;
				EditorForm editor = Global.MainForm.ActiveDocument as EditorForm;
				
				if (filename != null) {
					// Reuses the active editor when it already holds the file; otherwise it
					// searches the open documents and activates the first editor with that file
					// name.
					if (editor == null || editor.FileName != filename) {
						editor = null;
						foreach (DocumentForm doc in Global.MainForm.Documents) {
							EditorForm ed = doc as EditorForm;
							if (ed != null && ed.FileName == filename) {
								Global.MainForm.ActiveDocument = editor = ed;
								break;
							}
						}
					}
				}
				// No open editor holds the file, so it is opened in a new editor document.
				if (editor == null && !String.IsNullOrEmpty(filename)) {
					editor = new EditorForm();
					Global.MainForm.AddDocument(editor);
					editor.DoFileOpen(filename);
				}
				if (editor != null && line > 0) {
					if (line <= editor.Editor.Document.Lines.Count) {
						line = line - 1;
					} else {
						line = editor.Editor.Document.Lines.Count - 1;
					}
					editor.Editor.SelectedView.GoToLine(line);
					obj = row["position"];
					if (obj is int) {
						int position = (int)obj;
						// Position counts from the first non-blank character. For example, with "
						// select" and position 2, the caret goes to the line start + 4 + 2.
						if (position > 0) {
							DocumentPosition position1 = new DocumentPosition(line, 0);
							int offset = editor.Editor.Document.PositionToOffset(position1);
							DocumentLine docLine = editor.Editor.Document.Lines[line];
							int count = 0;
							while (count < docLine.Text.Length && Char.IsWhiteSpace(docLine.Text, count)) {
								count++;
							}
							editor.Editor.Caret.Offset = offset + count + position;
						}
					}
					editor.Editor.Focus();
					editor.LocateCaret();
				}
			}
		}
		/// <summary>
		/// In grid mode, a focused cell editor selects its own text; otherwise every row is
		/// selected. The text view selects the whole document.
		/// </summary>
		private void selectAllItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			if (GridShowing) {
				GridView gridCombinedView = gridControl.DefaultView as GridView;
				if (gridCombinedView.IsEditorFocused) {
					DevExpress.XtraEditors.TextEdit activeTextEdit = gridCombinedView.ActiveEditor as DevExpress.XtraEditors.TextEdit;
					if (activeTextEdit != null) {
						activeTextEdit.SelectAll();
					}
				} else {
					combinedGrid.SelectAll();
				}
			} else {
				editorControl.SelectedView.Selection.SelectAll();
			}
		}
		/// <summary>
		/// Text selected in an open cell editor is copied first; without it, the grid's selected
		/// rows are copied. The text view copies its selection.
		/// </summary>
		private void copyItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			if (GridShowing) {
				string txt = String.Empty;
				
				GridView gridCombinedView = gridControl.DefaultView as GridView;
				if (gridCombinedView.IsEditorFocused) {
					DevExpress.XtraEditors.TextEdit activeTextEdit = gridCombinedView.ActiveEditor as DevExpress.XtraEditors.TextEdit;
					if (activeTextEdit != null) {
						txt = activeTextEdit.SelectedText;
					}
				}
				if (String.IsNullOrEmpty(txt)) {
					gridControl.DefaultView.CopyToClipboard();
				} else {
					Global.CopyToClipboard(txt);
				}
			} else {
				editorControl.SelectedView.CopyToClipboard();
			}
		}

		/// <summary>
		/// Sends the focused grid row's SQL to the active SQL editor, or to a new editor document
		/// when none is active. Rows without SQL do nothing.
		/// </summary>
		private void sendToEditorItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			FastRow row = combinedGrid.GetRow(combinedGrid.FocusedRowHandle) as FastRow;
			if (row != null) {
				string sql = (string)row["sql"];
				if (sql != null) {
					EditorForm editor = Global.MainForm.ActiveDocument as EditorForm;
					if (editor != null) {
						editor.ReceiveSql(sql);
					} else {
						editor = new EditorForm();
						editor.ReceiveSql(sql);
						Global.MainForm.AddDocument(editor);
					}
				}
			}
		}

		/// <summary>
		/// Runs the focused row's SQL in the active editor. In a QueryBuilder, the SQL is swapped
		/// into its editor text, run, and the old text restored in finally even if execution
		/// throws. With neither active, a message is shown.
		/// </summary>
		private void reexecuteItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			FastRow row = combinedGrid.GetRow(combinedGrid.FocusedRowHandle) as FastRow;
			if (row != null) {
				string sql = row["sql"] as string;
				if (sql != null) {
					EditorForm editor = Global.MainForm.ActiveDocument as EditorForm;
					if (editor != null) {
						editor.DoExecuteSqlScript(sql);
					} else {
						Quest.Toad.QueryBuilder.QueryBuilder builder = Global.MainForm.ActiveDocument as Quest.Toad.QueryBuilder.QueryBuilder;
						if (builder != null) {
							string text = builder.EditorText;
							try {
								builder.EditorText = sql;
								builder.ExecuteSqlStatement();
							} finally {
								builder.EditorText = text;
							}
						} else {
							ConfirmationForm.Show(Global.GetString(typeof(ScriptOutputControl), "Couldn't find the editor to execute the document in"));
						}
					}
				}
			}
		}

		/// <summary>
		/// Over a row with SQL the send and re-execute items are shown; over a row without SQL they
		/// are hidden. Over the empty area below the rows they are hidden and the menu still opens.
		/// Any other hit, such as headers, cancels the menu, and the text view always hides both
		/// items.
		/// </summary>
		private void popupMenu_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e) {
			if (GridShowing) {
				BandedGridHitInfo hi = combinedGrid.CalcHitInfo(gridControl.PointToClient(Control.MousePosition));
				if (hi.InRow) {
					FastRow row = combinedGrid.GetRow(hi.RowHandle) as FastRow;
					if (row != null) {
						if (row["sql"] != null) {
							sendToEditorItem.Visibility = reexecuteItem.Visibility = BarItemVisibility.Always;
						} else {
							sendToEditorItem.Visibility = reexecuteItem.Visibility = BarItemVisibility.Never;
						}
					} else {
						e.Cancel = true;
					}
				} else if (hi.HitTest == BandedGridHitTest.EmptyRow) {
					sendToEditorItem.Visibility = reexecuteItem.Visibility = BarItemVisibility.Never;
				} else {
					e.Cancel = true;
				}
			} else {
				sendToEditorItem.Visibility = reexecuteItem.Visibility = BarItemVisibility.Never;
			}
		}
		/// <summary>
		/// Event handling OutputConnectionChanged
		/// </summary>
		public static event EventHandler OutputConnectionChanged;
		/// <summary>
		/// Shared by all instances; raised after the OutputShowConnection setting is toggled.
		/// </summary>
		static void RaiseConnectionChangedEvent(object sender, EventArgs args) {
			if (OutputConnectionChanged != null) OutputConnectionChanged(sender, args);
		}
		void UpdateConnectionItemIcon() {
			// The image is chosen from the setting's current value, not from the button's own
			// state.
			connectionOutputItem.ImageIndex = Global.Settings.OutputShowConnection ? 22 : 21;
		}
		void ScriptOutputControl_OutputConnectionChanged(object sender, EventArgs e) {
			UpdateConnectionItemIcon();
		}
		/// <summary>
		/// Unsubscribes this instance while raising, so it updates its own icon once directly while
		/// other instances react to the event. It then subscribes again.
		/// </summary>
		private void connectionOutputItem_ItemClick(object sender, ItemClickEventArgs e) {
			OutputConnectionChanged -= new EventHandler(ScriptOutputControl_OutputConnectionChanged);
			Global.Settings.OutputShowConnection = !Global.Settings.OutputShowConnection;
			RaiseConnectionChangedEvent(sender, null);
			UpdateConnectionItemIcon();
			OutputConnectionChanged += new EventHandler(ScriptOutputControl_OutputConnectionChanged);
		}
		/// <summary>
		/// Same toggle-and-notify sequence as connectionOutputItem_ItemClick.
		/// </summary>
		private void checkConnectionOutput_CheckedChanged(object sender, EventArgs e) {
			OutputConnectionChanged -= new EventHandler(ScriptOutputControl_OutputConnectionChanged);
			Global.Settings.OutputShowConnection = !Global.Settings.OutputShowConnection;
			RaiseConnectionChangedEvent(sender, null);
			UpdateConnectionItemIcon();
			OutputConnectionChanged += new EventHandler(ScriptOutputControl_OutputConnectionChanged);
		}

		/// <summary>
		/// Removing before adding keeps the handler attached once when the same editor instance is
		/// shown again.
		/// </summary>
		private void combinedGrid_ShownEditor(object sender, EventArgs e) {
			combinedGrid.ActiveEditor.DoubleClick -= new EventHandler(ActiveEditor_DoubleClick);
			combinedGrid.ActiveEditor.DoubleClick += new EventHandler(ActiveEditor_DoubleClick);
		}
		/// <summary>
		/// A double-click inside an open cell editor still navigates to the row's file and line.
		/// </summary>
		private void ActiveEditor_DoubleClick(object sender, EventArgs e) {
			combinedGrid_DoubleClick(null, null);
		}

		/// <summary>
		/// Saves the new mode, recomputes the handler's IncludeResult and rebuilds the views
		/// through SettingsChanged.
		/// </summary>
		private void textOutputButton_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			includeResultButton.Enabled = Global.Settings.TextScriptOutput = showingText = textOutputButton.Checked;
			if (handler != null) {
				handler.IncludeResult = Global.Settings.TextScriptOutput && Global.Settings.TextScriptResult;
			}
			SettingsChanged();
		}

		/// <summary>
		/// Saves the choice, updates the handler and re-renders the text from row 0.
		/// </summary>
		private void includeResultButton_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			Global.Settings.TextScriptResult = includeResultButton.Checked;
			if (handler != null) {
				handler.IncludeResult = Global.Settings.TextScriptOutput && Global.Settings.TextScriptResult;
				AppendEditor(0, handler.FastTable.Count);
			}
		}

		/// <summary>
		/// Suggests a file name from the enclosing DocumentForm's short name, or just "Messages"
		/// when there is none, followed by a yyyyMMddTHHmmss timestamp of the current time.
		/// </summary>
		private void saveAsItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			Control c = this.Parent;
			while (c != null && !(c is DocumentForm)) c = c.Parent;
			StringBuilder builder = new StringBuilder();
			if (c is DocumentForm) {
				builder.AppendFormat("{0} Messages ", ((DocumentForm)c).ShortDisplayFileName);
			} else {
				builder.Append("Messages ");
			}
			builder.Append(DateTime.Now.ToString("yyyyMMddTHHmmss"));
			DoFileSaveAs(builder.ToString());
		}

		/// <summary>
		/// Detaches from the static event and from the handler's events. If both a handler and the
		/// grid exist, it saves the grid layout to the same file that UpdateGridLayout reads,
		/// deleting the old file first. Errors while writing go to NotificationManager.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				ScriptOutputControl.OutputConnectionChanged -= new EventHandler(ScriptOutputControl_OutputConnectionChanged);
				if (handler != null) {
					handler.CategoriesChanged -= new EventHandler(handler_CategoriesChanged);
					handler.FastTable.ListChanged -= new System.ComponentModel.ListChangedEventHandler(FastTable_ListChanged);
				}
				if (handler != null && combinedGrid != null) {
					string file = Global.LayoutFile(ReferenceEquals(handler, OutputStorageHandler.DefaultInstance) ? "Output" : "GridOutput");
					try {
						File.Delete(file);
					} catch {
					
					}
					try {
						using (FileStream strm = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None)) {
							combinedGrid.SaveLayoutToStream(strm);
						}
					} catch (Exception ex) {
						NotificationManager.PreProcessException(ex);
					}
				}
				// editorControl is created in code rather than in InitializeComponent, so it is
				// disposed here explicitly.
				if (editorControl != null) {
					editorControl.Dispose();
				}
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptOutputControl));
			this.barManager = new DevExpress.XtraBars.BarManager(this.components);
			this.outputBar = new DevExpress.XtraBars.Bar();
			this.eraseCategoryButton = new DevExpress.XtraBars.BarButtonItem();
			this.selectCategoryEdit = new DevExpress.XtraBars.BarEditItem();
			this.selectCategoryProperties = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.connectionOutputItem = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.selectAllItem = new DevExpress.XtraBars.BarButtonItem();
			this.copyItem = new DevExpress.XtraBars.BarButtonItem();
			this.sendToEditorItem = new DevExpress.XtraBars.BarButtonItem();
			this.reexecuteItem = new DevExpress.XtraBars.BarButtonItem();
			this.textOutputButton = new DevExpress.XtraBars.BarCheckItem();
			this.includeResultButton = new DevExpress.XtraBars.BarCheckItem();
			this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
			this.saveAsItem = new DevExpress.XtraBars.BarButtonItem();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.selectCategoryProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager
			// 
			this.barManager.AllowCustomization = false;
			this.barManager.AllowMoveBarOnToolbar = false;
			this.barManager.AllowQuickCustomization = false;
			this.barManager.AllowShowToolbarsPopup = false;
			this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.outputBar});
			this.barManager.DockControls.Add(this.barDockControlTop);
			this.barManager.DockControls.Add(this.barDockControlBottom);
			this.barManager.DockControls.Add(this.barDockControlLeft);
			this.barManager.DockControls.Add(this.barDockControlRight);
			this.barManager.Form = this;
			this.barManager.HideBarsWhenMerging = false;
			this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.eraseCategoryButton,
            this.selectCategoryEdit,
            this.selectAllItem,
            this.copyItem,
            this.sendToEditorItem,
            this.reexecuteItem,
            this.connectionOutputItem,
            this.textOutputButton,
            this.includeResultButton,
            this.saveAsItem});
			this.barManager.MainMenu = this.outputBar;
			this.barManager.MaxItemId = 10;
			this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.selectCategoryProperties});
			// 
			// outputBar
			// 
			this.outputBar.BarName = "Main menu";
			this.outputBar.DockCol = 0;
			this.outputBar.DockRow = 0;
			this.outputBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.outputBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.eraseCategoryButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.selectCategoryEdit, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.connectionOutputItem, true)});
			this.outputBar.OptionsBar.AllowQuickCustomization = false;
			this.outputBar.OptionsBar.DrawDragBorder = false;
			this.outputBar.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.outputBar, "outputBar");
			// 
			// eraseCategoryButton
			// 
			resources.ApplyResources(this.eraseCategoryButton, "eraseCategoryButton");
			this.eraseCategoryButton.Id = 0;
			this.eraseCategoryButton.Name = "eraseCategoryButton";
			this.eraseCategoryButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.eraseCategoryButton_ItemClick);
			// 
			// selectCategoryEdit
			// 
			resources.ApplyResources(this.selectCategoryEdit, "selectCategoryEdit");
			this.selectCategoryEdit.Edit = this.selectCategoryProperties;
			this.selectCategoryEdit.Id = 1;
			this.selectCategoryEdit.Name = "selectCategoryEdit";
			// 
			// selectCategoryProperties
			// 
			resources.ApplyResources(this.selectCategoryProperties, "selectCategoryProperties");
			this.selectCategoryProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("selectCategoryProperties.Buttons"))))});
			this.selectCategoryProperties.Name = "selectCategoryProperties";
			this.selectCategoryProperties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// connectionOutputItem
			// 
			this.connectionOutputItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			resources.ApplyResources(this.connectionOutputItem, "connectionOutputItem");
			this.connectionOutputItem.Down = true;
			this.connectionOutputItem.Id = 6;
			this.connectionOutputItem.Name = "connectionOutputItem";
			this.connectionOutputItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.connectionOutputItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.connectionOutputItem_ItemClick);
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
			helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
			helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
			helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
			helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
			helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
			helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
			helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
			helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
			// 
			// selectAllItem
			// 
			resources.ApplyResources(this.selectAllItem, "selectAllItem");
			this.selectAllItem.Id = 2;
			this.selectAllItem.Name = "selectAllItem";
			this.selectAllItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.selectAllItem_ItemClick);
			// 
			// copyItem
			// 
			resources.ApplyResources(this.copyItem, "copyItem");
			this.copyItem.Id = 3;
			this.copyItem.Name = "copyItem";
			this.copyItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.copyItem_ItemClick);
			// 
			// sendToEditorItem
			// 
			resources.ApplyResources(this.sendToEditorItem, "sendToEditorItem");
			this.sendToEditorItem.Id = 4;
			this.sendToEditorItem.Name = "sendToEditorItem";
			this.sendToEditorItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.sendToEditorItem_ItemClick);
			// 
			// reexecuteItem
			// 
			resources.ApplyResources(this.reexecuteItem, "reexecuteItem");
			this.reexecuteItem.Id = 5;
			this.reexecuteItem.Name = "reexecuteItem";
			this.reexecuteItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.reexecuteItem_ItemClick);
			// 
			// textOutputButton
			// 
			resources.ApplyResources(this.textOutputButton, "textOutputButton");
			this.textOutputButton.Id = 7;
			this.textOutputButton.Name = "textOutputButton";
			// 
			// includeResultButton
			// 
			resources.ApplyResources(this.includeResultButton, "includeResultButton");
			this.includeResultButton.Id = 8;
			this.includeResultButton.Name = "includeResultButton";
			this.includeResultButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.includeResultButton_CheckedChanged);
			// 
			// popupMenu
			// 
			this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.eraseCategoryButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.selectAllItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.copyItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.sendToEditorItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.saveAsItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.reexecuteItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.textOutputButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.includeResultButton)});
			this.popupMenu.Manager = this.barManager;
			this.popupMenu.Name = "popupMenu";
			this.popupMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu_BeforePopup);
			// 
			// toolTipController
			// 
			this.toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController_GetActiveObjectInfo);
			// 
			// saveAsItem
			// 
			resources.ApplyResources(this.saveAsItem, "saveAsItem");
			this.saveAsItem.Id = 9;
			this.saveAsItem.Name = "saveAsItem";
			this.saveAsItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.saveAsItem_ItemClick);
			// 
			// ScriptOutputControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			helpTopicProvider.SetHelpFile(this, "Toad.chm");
			helpTopicProvider.SetHelpTopic(this, "Editor\\Script_Results\\Script_Output.htm");
			this.Name = "ScriptOutputControl";
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.selectCategoryProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
