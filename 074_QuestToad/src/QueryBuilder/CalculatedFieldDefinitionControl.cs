/*
 * Builds a calculated-field expression from lists of diagram columns, operators and scalar
 * functions. Items go into the expression by double-click, the Insert key or a drag. With
 * ShowCalculation on, the expression lives in a one-line popup edit whose popup hosts a full
 * EditorControl; with it off, text goes straight into an editor supplied through EditorControl.
 * Setting DiagramControl or calling PopuplateForm fills the lists, and the connection must already
 * be set because the column and function lookups use it. After each insertion the next $...$
 * placeholder is selected, and text changes in the popup edit raise EditValueChanged.
 */
namespace Quest.Toad.QueryBuilder
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using Quest.Toad.Db;
	using Quest.Toad.Controls;
	using Quest.Toad.ModelerDrawing.DrawingControls;
	using Quest.Toad.Editor;
	using Quest.Toad.Util;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;

	/// <summary>
	/// A designer-built user control; it closes itself by casting its Parent, so it is meant to sit
	/// inside a PopupContainerControl.
	/// </summary>
	public sealed class CalculatedFieldDefinitionControl : BaseUserImageListControl
	{
		/// <summary>
		/// Column names are compared against this marker to tell calculated columns from real ones:
		/// a prefix match when the lists are filled, exact equality when sorting.
		/// </summary>
		private const string calculatedColumnName = "9D643BCF-D886-4754-B4DA-28EC916672D1";

		private PanelControl pnlClient;
		private PanelControl panel2;
		private PanelControl pnlOperators;
		private Splitter splitter1;
		private PanelControl pnlFunctions;
		private PanelControl pnlColumns;
		private GroupControl gbxColumns;
		private PanelControl pnlCalculation;
		private GroupControl gbxFunctions;
		private GroupControl gbxOperators;
		private ToadListBoxControl lbxOperators;
		private ToadListBoxControl lbxFunctions;
		private ToadListBoxControl lbxColumns;
		private SimpleButton btnCancel;
		private SimpleButton btnOk;
		private ToadToolTipController toolTipController;
		private IContainer components;
		private Quest.Toad.Db.IConnection connection;
		private PopupContainerEdit popupContainerEditCalculation;
		private PanelControl panelControlButtons;
		private SimpleButton btnOk1;
		private SimpleButton btnCancel1;
		private System.Windows.Forms.Timer timerPopup;
		private bool showCalculation;
		/// <summary>
		/// Full scalar-function list kept from the last populate, so that lookup filtering can
		/// rebuild lbxFunctions from it.
		/// </summary>
		private List<string> lookupList;
		public PanelControl pnlButton;
		private TextEdit textEditLookup;
		private Splitter splitter2;
		public PopupContainerControl popupContainerControlEditor;
		/// <summary>
		/// Cached expression text, read by EditValue only while ShowCalculation is on.
		/// </summary>
		private string editValue;
		private DiagramControl diagramControl;
		private SqlEngine sqlEngine;
		private EditorControl editorControl;
		/// <summary>
		/// Maps a calculated column's display name, such as "Total (Calculated)", to its expression
		/// string, so that inserting it inserts the expression.
		/// </summary>
		private Hashtable calcFieldList = new Hashtable();

		/// <summary>
		/// Occurs when the edit value changes
		/// </summary>
		[Description("Occurs when the edit value changes")]
		[Category("Value")]
		public event EventHandler EditValueChanged
		{
			add { Events.AddHandler(editValueChangedEvent, value); }
			remove { Events.RemoveHandler(editValueChangedEvent, value); }
		}

		/// <summary>
		/// Leaves the diagram, engine and connection null; they must be set before populating.
		/// </summary>
		public CalculatedFieldDefinitionControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Assigns the fields directly, so unlike the DiagramControl setter it does not populate
		/// the lists.
		/// </summary>
		public CalculatedFieldDefinitionControl(DiagramControl diagramControl, SqlEngine sqlEngine, IConnection connection) : this()
		{
			this.diagramControl = diagramControl;
			this.sqlEngine = sqlEngine;
			this.connection = connection;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only the editor created by the ShowCalculation setter is owned and disposed
				// here; one handed in through EditorControl while ShowCalculation is off is left
				// to its owner.
				if (ShowCalculation)
				{
					editorControl.EditorForm.Dispose();
					editorControl.EditorForm = null;
					editorControl.Dispose();
					editorControl = null;
				}

				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CalculatedFieldDefinitionControl));
			this.pnlClient = new PanelControl();
			this.pnlColumns = new PanelControl();
			this.gbxColumns = new GroupControl();
			this.popupContainerControlEditor = new PopupContainerControl();
			this.panelControlButtons = new PanelControl();
			this.btnOk1 = new SimpleButton();
			this.btnCancel1 = new SimpleButton();
			this.lbxColumns = new ToadListBoxControl();
			this.toolTipController = new ToadToolTipController(this.components);
			this.splitter1 = new Splitter();
			this.panel2 = new PanelControl();
			this.pnlOperators = new PanelControl();
			this.gbxOperators = new GroupControl();
			this.lbxOperators = new ToadListBoxControl();
			this.splitter2 = new Splitter();
			this.pnlFunctions = new PanelControl();
			this.gbxFunctions = new GroupControl();
			this.lbxFunctions = new ToadListBoxControl();
			this.textEditLookup = new TextEdit();
			this.pnlCalculation = new PanelControl();
			this.popupContainerEditCalculation = new PopupContainerEdit();
			this.pnlButton = new PanelControl();
			this.btnOk = new SimpleButton();
			this.btnCancel = new SimpleButton();
			this.timerPopup = new System.Windows.Forms.Timer(this.components);
			((ISupportInitialize)(this.pnlClient)).BeginInit();
			this.pnlClient.SuspendLayout();
			((ISupportInitialize)(this.pnlColumns)).BeginInit();
			this.pnlColumns.SuspendLayout();
			((ISupportInitialize)(this.gbxColumns)).BeginInit();
			this.gbxColumns.SuspendLayout();
			((ISupportInitialize)(this.popupContainerControlEditor)).BeginInit();
			this.popupContainerControlEditor.SuspendLayout();
			((ISupportInitialize)(this.panelControlButtons)).BeginInit();
			this.panelControlButtons.SuspendLayout();
			((ISupportInitialize)(this.lbxColumns)).BeginInit();
			((ISupportInitialize)(this.panel2)).BeginInit();
			this.panel2.SuspendLayout();
			((ISupportInitialize)(this.pnlOperators)).BeginInit();
			this.pnlOperators.SuspendLayout();
			((ISupportInitialize)(this.gbxOperators)).BeginInit();
			this.gbxOperators.SuspendLayout();
			((ISupportInitialize)(this.lbxOperators)).BeginInit();
			((ISupportInitialize)(this.pnlFunctions)).BeginInit();
			this.pnlFunctions.SuspendLayout();
			((ISupportInitialize)(this.gbxFunctions)).BeginInit();
			this.gbxFunctions.SuspendLayout();
			((ISupportInitialize)(this.lbxFunctions)).BeginInit();
			((ISupportInitialize)(this.textEditLookup.Properties)).BeginInit();
			((ISupportInitialize)(this.pnlCalculation)).BeginInit();
			this.pnlCalculation.SuspendLayout();
			((ISupportInitialize)(this.popupContainerEditCalculation.Properties)).BeginInit();
			((ISupportInitialize)(this.pnlButton)).BeginInit();
			this.pnlButton.SuspendLayout();
			this.SuspendLayout();
			//
			// pnlClient
			//
			this.pnlClient.Appearance.BackColor = ((Color)(resources.GetObject("pnlClient.Appearance.BackColor")));
			this.pnlClient.Appearance.Options.UseBackColor = true;
			this.pnlClient.BorderStyle = BorderStyles.NoBorder;
			this.pnlClient.Controls.Add(this.pnlColumns);
			this.pnlClient.Controls.Add(this.splitter1);
			this.pnlClient.Controls.Add(this.panel2);
			this.pnlClient.Controls.Add(this.pnlCalculation);
			this.pnlClient.Controls.Add(this.pnlButton);
			resources.ApplyResources(this.pnlClient, "pnlClient");
			this.helpTopicProvider.SetHelpFile(this.pnlClient, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlClient, "");
			this.pnlClient.Name = "pnlClient";
			//
			// pnlColumns
			//
			this.pnlColumns.BorderStyle = BorderStyles.NoBorder;
			this.pnlColumns.Controls.Add(this.gbxColumns);
			resources.ApplyResources(this.pnlColumns, "pnlColumns");
			this.helpTopicProvider.SetHelpFile(this.pnlColumns, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlColumns, "");
			this.pnlColumns.Name = "pnlColumns";
			//
			// gbxColumns
			//
			this.gbxColumns.Controls.Add(this.popupContainerControlEditor);
			this.gbxColumns.Controls.Add(this.lbxColumns);
			resources.ApplyResources(this.gbxColumns, "gbxColumns");
			this.helpTopicProvider.SetHelpFile(this.gbxColumns, "");
			this.helpTopicProvider.SetHelpTopic(this.gbxColumns, "");
			this.gbxColumns.Name = "gbxColumns";
			//
			// popupContainerControlEditor
			//
			this.popupContainerControlEditor.Controls.Add(this.panelControlButtons);
			this.helpTopicProvider.SetHelpFile(this.popupContainerControlEditor, "");
			this.helpTopicProvider.SetHelpTopic(this.popupContainerControlEditor, "");
			resources.ApplyResources(this.popupContainerControlEditor, "popupContainerControlEditor");
			this.popupContainerControlEditor.Name = "popupContainerControlEditor";
			//
			// panelControlButtons
			//
			this.panelControlButtons.BorderStyle = BorderStyles.NoBorder;
			this.panelControlButtons.Controls.Add(this.btnOk1);
			this.panelControlButtons.Controls.Add(this.btnCancel1);
			resources.ApplyResources(this.panelControlButtons, "panelControlButtons");
			this.helpTopicProvider.SetHelpFile(this.panelControlButtons, "");
			this.helpTopicProvider.SetHelpTopic(this.panelControlButtons, "");
			this.panelControlButtons.Name = "panelControlButtons";
			//
			// btnOk1
			//
			this.globalImageListManager.SetGlobalImages(this.btnOk1, new string[] { "ImageList" });
			this.helpTopicProvider.SetHelpFile(this.btnOk1, "");
			this.helpTopicProvider.SetHelpTopic(this.btnOk1, "");
			this.btnOk1.ImageIndex = 15;
			resources.ApplyResources(this.btnOk1, "btnOk1");
			this.btnOk1.Name = "btnOk1";
			this.btnOk1.Click += new EventHandler(this.btnOk1_Click);
			//
			// btnCancel1
			//
			this.globalImageListManager.SetGlobalImages(this.btnCancel1, new string[] { "ImageList" });
			this.helpTopicProvider.SetHelpFile(this.btnCancel1, "");
			this.helpTopicProvider.SetHelpTopic(this.btnCancel1, "");
			this.btnCancel1.ImageIndex = 16;
			resources.ApplyResources(this.btnCancel1, "btnCancel1");
			this.btnCancel1.Name = "btnCancel1";
			this.btnCancel1.Click += new EventHandler(this.btnCancel1_Click);
			//
			// lbxColumns
			//
			this.lbxColumns.Appearance.BackColor = ((Color)(resources.GetObject("lbxColumns.Appearance.BackColor")));
			this.lbxColumns.Appearance.Options.UseBackColor = true;
			this.lbxColumns.AutoDragAndDrop = true;
			this.lbxColumns.BorderStyle = BorderStyles.NoBorder;
			resources.ApplyResources(this.lbxColumns, "lbxColumns");
			this.helpTopicProvider.SetHelpFile(this.lbxColumns, "");
			this.helpTopicProvider.SetHelpTopic(this.lbxColumns, "");
			this.lbxColumns.HotTrackItems = true;
			this.lbxColumns.ItemHeight = 15;
			this.lbxColumns.MultiColumn = true;
			this.lbxColumns.Name = "lbxColumns";
			this.lbxColumns.ToolTipController = this.toolTipController;
			this.lbxColumns.DoubleClick += new EventHandler(this.listBox_DoubleClick);
			this.lbxColumns.KeyUp += new KeyEventHandler(this.listBox_KeyUp);
			//
			// toolTipController
			//
			this.globalImageListManager.SetGlobalImages(this.toolTipController, null);
			//
			// splitter1
			//
			this.splitter1.BackColor = Color.FromArgb(247, 245, 241);
			this.helpTopicProvider.SetHelpFile(this.splitter1, "");
			this.helpTopicProvider.SetHelpTopic(this.splitter1, "");
			resources.ApplyResources(this.splitter1, "splitter1");
			this.splitter1.Name = "splitter1";
			this.splitter1.TabStop = false;
			//
			// panel2
			//
			this.panel2.BorderStyle = BorderStyles.NoBorder;
			this.panel2.Controls.Add(this.pnlOperators);
			this.panel2.Controls.Add(this.splitter2);
			this.panel2.Controls.Add(this.pnlFunctions);
			resources.ApplyResources(this.panel2, "panel2");
			this.helpTopicProvider.SetHelpFile(this.panel2, "");
			this.helpTopicProvider.SetHelpTopic(this.panel2, "");
			this.panel2.Name = "panel2";
			//
			// pnlOperators
			//
			this.pnlOperators.BorderStyle = BorderStyles.NoBorder;
			this.pnlOperators.Controls.Add(this.gbxOperators);
			resources.ApplyResources(this.pnlOperators, "pnlOperators");
			this.helpTopicProvider.SetHelpFile(this.pnlOperators, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlOperators, "");
			this.pnlOperators.Name = "pnlOperators";
			//
			// gbxOperators
			//
			this.gbxOperators.Controls.Add(this.lbxOperators);
			resources.ApplyResources(this.gbxOperators, "gbxOperators");
			this.helpTopicProvider.SetHelpFile(this.gbxOperators, "");
			this.helpTopicProvider.SetHelpTopic(this.gbxOperators, "");
			this.gbxOperators.Name = "gbxOperators";
			//
			// lbxOperators
			//
			this.lbxOperators.Appearance.BackColor = ((Color)(resources.GetObject("lbxOperators.Appearance.BackColor")));
			this.lbxOperators.Appearance.Options.UseBackColor = true;
			this.lbxOperators.AutoDragAndDrop = true;
			this.lbxOperators.BorderStyle = BorderStyles.NoBorder;
			this.lbxOperators.ColumnWidth = 32;
			resources.ApplyResources(this.lbxOperators, "lbxOperators");
			this.helpTopicProvider.SetHelpFile(this.lbxOperators, "");
			this.helpTopicProvider.SetHelpTopic(this.lbxOperators, "");
			this.lbxOperators.HotTrackItems = true;
			this.lbxOperators.IncrementalSearch = true;
			this.lbxOperators.ItemHeight = 15;
			this.lbxOperators.Items.AddRange(new object[] {
				resources.GetString("lbxOperators.Items"),
				resources.GetString("lbxOperators.Items1"),
				resources.GetString("lbxOperators.Items2"),
				resources.GetString("lbxOperators.Items3"),
				resources.GetString("lbxOperators.Items4"),
				resources.GetString("lbxOperators.Items5"),
				resources.GetString("lbxOperators.Items6"),
				resources.GetString("lbxOperators.Items7"),
				resources.GetString("lbxOperators.Items8"),
				resources.GetString("lbxOperators.Items9"),
				resources.GetString("lbxOperators.Items10"),
				resources.GetString("lbxOperators.Items11"),
				resources.GetString("lbxOperators.Items12"),
				resources.GetString("lbxOperators.Items13"),
				resources.GetString("lbxOperators.Items14"),
				resources.GetString("lbxOperators.Items15"),
				resources.GetString("lbxOperators.Items16"),
				resources.GetString("lbxOperators.Items17"),
				resources.GetString("lbxOperators.Items18"),
				resources.GetString("lbxOperators.Items19")});
			this.lbxOperators.MultiColumn = true;
			this.lbxOperators.Name = "lbxOperators";
			this.lbxOperators.ToolTipController = this.toolTipController;
			this.lbxOperators.DoubleClick += new EventHandler(this.listBox_DoubleClick);
			this.lbxOperators.KeyUp += new KeyEventHandler(this.listBox_KeyUp);
			//
			// splitter2
			//
			resources.ApplyResources(this.splitter2, "splitter2");
			this.helpTopicProvider.SetHelpFile(this.splitter2, "");
			this.helpTopicProvider.SetHelpTopic(this.splitter2, "");
			this.splitter2.Name = "splitter2";
			this.splitter2.TabStop = false;
			//
			// pnlFunctions
			//
			this.pnlFunctions.BorderStyle = BorderStyles.NoBorder;
			this.pnlFunctions.Controls.Add(this.gbxFunctions);
			resources.ApplyResources(this.pnlFunctions, "pnlFunctions");
			this.helpTopicProvider.SetHelpFile(this.pnlFunctions, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlFunctions, "");
			this.pnlFunctions.Name = "pnlFunctions";
			//
			// gbxFunctions
			//
			this.gbxFunctions.Controls.Add(this.lbxFunctions);
			this.gbxFunctions.Controls.Add(this.textEditLookup);
			resources.ApplyResources(this.gbxFunctions, "gbxFunctions");
			this.helpTopicProvider.SetHelpFile(this.gbxFunctions, "");
			this.helpTopicProvider.SetHelpTopic(this.gbxFunctions, "");
			this.gbxFunctions.Name = "gbxFunctions";
			//
			// lbxFunctions
			//
			this.lbxFunctions.Appearance.BackColor = ((Color)(resources.GetObject("lbxFunctions.Appearance.BackColor")));
			this.lbxFunctions.Appearance.Options.UseBackColor = true;
			this.lbxFunctions.AutoDragAndDrop = true;
			this.lbxFunctions.BorderStyle = BorderStyles.NoBorder;
			resources.ApplyResources(this.lbxFunctions, "lbxFunctions");
			this.helpTopicProvider.SetHelpFile(this.lbxFunctions, "");
			this.helpTopicProvider.SetHelpTopic(this.lbxFunctions, "");
			this.lbxFunctions.HotTrackItems = true;
			this.lbxFunctions.ItemHeight = 15;
			this.lbxFunctions.Name = "lbxFunctions";
			this.lbxFunctions.ToolTipController = this.toolTipController;
			this.lbxFunctions.DoubleClick += new EventHandler(this.listBox_DoubleClick);
			this.lbxFunctions.KeyUp += new KeyEventHandler(this.listBox_KeyUp);
			//
			// textEditLookup
			//
			resources.ApplyResources(this.textEditLookup, "textEditLookup");
			this.helpTopicProvider.SetHelpFile(this.textEditLookup, "");
			this.helpTopicProvider.SetHelpTopic(this.textEditLookup, "");
			this.textEditLookup.Name = "textEditLookup";
			this.textEditLookup.ToolTipController = this.toolTipController;
			this.textEditLookup.EditValueChanged += new EventHandler(this.textEditLookup_EditValueChanged);
			this.textEditLookup.KeyUp += new KeyEventHandler(this.textEditLookup_KeyUp);
			//
			// pnlCalculation
			//
			this.pnlCalculation.BorderStyle = BorderStyles.NoBorder;
			this.pnlCalculation.Controls.Add(this.popupContainerEditCalculation);
			resources.ApplyResources(this.pnlCalculation, "pnlCalculation");
			this.helpTopicProvider.SetHelpFile(this.pnlCalculation, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlCalculation, "");
			this.pnlCalculation.Name = "pnlCalculation";
			//
			// popupContainerEditCalculation
			//
			this.popupContainerEditCalculation.AllowDrop = true;
			resources.ApplyResources(this.popupContainerEditCalculation, "popupContainerEditCalculation");
			this.helpTopicProvider.SetHelpFile(this.popupContainerEditCalculation, "");
			this.helpTopicProvider.SetHelpTopic(this.popupContainerEditCalculation, "");
			this.popupContainerEditCalculation.Name = "popupContainerEditCalculation";
			this.popupContainerEditCalculation.Properties.Buttons.AddRange(new EditorButton[] {
				new EditorButton(((ButtonPredefines)(resources.GetObject("popupContainerEditCalculation.Properties.Buttons"))))});
			this.popupContainerEditCalculation.Properties.CloseOnLostFocus = false;
			this.popupContainerEditCalculation.Properties.CloseOnOuterMouseClick = false;
			this.popupContainerEditCalculation.Properties.PopupControl = this.popupContainerControlEditor;
			this.popupContainerEditCalculation.Properties.ShowPopupCloseButton = false;
			this.popupContainerEditCalculation.Properties.TextEditStyle = TextEditStyles.Standard;
			this.popupContainerEditCalculation.Properties.EditValueChanged += new EventHandler(this.popupContainerEditCalculation_Properties_EditValueChanged);
			this.popupContainerEditCalculation.EditValueChanged += new EventHandler(this.tbxCalculation_EditValueChanged);
			this.popupContainerEditCalculation.QueryResultValue += new QueryResultValueEventHandler(this.popupContainerEdit1_QueryResultValue);
			this.popupContainerEditCalculation.DragOver += new DragEventHandler(this.popupContainerEditCalculation_DragOver);
			this.popupContainerEditCalculation.DragDrop += new DragEventHandler(this.popupContainerEditCalculation_DragDrop);
			this.popupContainerEditCalculation.QueryPopUp += new CancelEventHandler(this.popupContainerEdit1_QueryPopUp);
			//
			// pnlButton
			//
			this.pnlButton.BorderStyle = BorderStyles.NoBorder;
			this.pnlButton.Controls.Add(this.btnOk);
			this.pnlButton.Controls.Add(this.btnCancel);
			resources.ApplyResources(this.pnlButton, "pnlButton");
			this.helpTopicProvider.SetHelpFile(this.pnlButton, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlButton, "");
			this.pnlButton.Name = "pnlButton";
			//
			// btnOk
			//
			resources.ApplyResources(this.btnOk, "btnOk");
			this.globalImageListManager.SetGlobalImages(this.btnOk, null);
			this.helpTopicProvider.SetHelpFile(this.btnOk, "");
			this.helpTopicProvider.SetHelpTopic(this.btnOk, "");
			this.btnOk.Name = "btnOk";
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			//
			// btnCancel
			//
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.globalImageListManager.SetGlobalImages(this.btnCancel, null);
			this.helpTopicProvider.SetHelpFile(this.btnCancel, "");
			this.helpTopicProvider.SetHelpTopic(this.btnCancel, "");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			//
			// timerPopup
			//
			this.timerPopup.Tick += new EventHandler(this.timerPopup_Tick);
			//
			// CalculatedFieldDefinitionControl
			//
			this.Controls.Add(this.pnlClient);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "CalculatedFieldDefinitionControl";
			resources.ApplyResources(this, "$this");
			this.Load += new EventHandler(this.CalculatedFieldDefinitionControl_Load);
			((ISupportInitialize)(this.pnlClient)).EndInit();
			this.pnlClient.ResumeLayout(false);
			((ISupportInitialize)(this.pnlColumns)).EndInit();
			this.pnlColumns.ResumeLayout(false);
			((ISupportInitialize)(this.gbxColumns)).EndInit();
			this.gbxColumns.ResumeLayout(false);
			((ISupportInitialize)(this.popupContainerControlEditor)).EndInit();
			this.popupContainerControlEditor.ResumeLayout(false);
			((ISupportInitialize)(this.panelControlButtons)).EndInit();
			this.panelControlButtons.ResumeLayout(false);
			((ISupportInitialize)(this.lbxColumns)).EndInit();
			((ISupportInitialize)(this.panel2)).EndInit();
			this.panel2.ResumeLayout(false);
			((ISupportInitialize)(this.pnlOperators)).EndInit();
			this.pnlOperators.ResumeLayout(false);
			((ISupportInitialize)(this.gbxOperators)).EndInit();
			this.gbxOperators.ResumeLayout(false);
			((ISupportInitialize)(this.lbxOperators)).EndInit();
			((ISupportInitialize)(this.pnlFunctions)).EndInit();
			this.pnlFunctions.ResumeLayout(false);
			((ISupportInitialize)(this.gbxFunctions)).EndInit();
			this.gbxFunctions.ResumeLayout(false);
			((ISupportInitialize)(this.lbxFunctions)).EndInit();
			((ISupportInitialize)(this.textEditLookup.Properties)).EndInit();
			((ISupportInitialize)(this.pnlCalculation)).EndInit();
			this.pnlCalculation.ResumeLayout(false);
			((ISupportInitialize)(this.popupContainerEditCalculation.Properties)).EndInit();
			((ISupportInitialize)(this.pnlButton)).EndInit();
			this.pnlButton.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public Quest.Toad.Db.IConnection Connection
		{
			get { return connection; }
			set { connection = value; }
		}
		public static string CalculatedColumnName { get { return calculatedColumnName; } }
		/// <summary>
		/// A non-null assignment repopulates every list at once, so Connection must already be set.
		/// </summary>
		public DiagramControl DiagramControl
		{
			get { return diagramControl; }
			set
			{
				this.diagramControl = value;
				if (diagramControl != null)
				{
					DoPopuplateForm();
				}
			}
		}
		public SqlEngine SqlEngine
		{
			get { return sqlEngine; }
			set { this.sqlEngine = value; }
		}
		public EditorControl EditorControl
		{
			get { return editorControl; }
			set { editorControl = value; }
		}
		/// <summary>
		/// In calculation mode the getter returns the cached text trimmed, so "A + B " built by
		/// AppendText comes back as "A + B". Otherwise it reads the editor live, and it returns ""
		/// when there is nothing to read.
		/// </summary>
		public string EditValue
		{
			get
			{
				if (ShowCalculation)
				{
					if (editValue != null)
					{
						return editValue.Trim();
					}
				}
				else
				{
					if (editorControl != null)
					{
						return editorControl.Editor.Text;
					}
				}

				return "";
			}
			// The value is always cached, even in editor mode. The caret is put after the last
			// character so that typing continues at the end.
			set
			{
				editValue = value;
				if (ShowCalculation)
				{
					this.popupContainerEditCalculation.Text = editValue;
				}
				else
				{
					if (editorControl != null)
					{
						editorControl.Editor.Text = editValue;
						if (editValue != null)
						{
							editorControl.Editor.Caret.Offset = editValue.Length;
						}
					}
				}
			}
		}

		/// <summary>
		/// Determine if the control displays the default buttons
		/// </summary>
		public bool ShowButtons
		{
			get { return pnlButton.Visible; }
			set { pnlButton.Visible = value; }
		}
		/// <summary>
		/// Setting true creates a new EditorControl inside the popup, sized to the edit box's
		/// width. That editor gets an EditorForm only outside design mode. Connection is copied at
		/// this moment, so a later Connection change does not reach it.
		/// </summary>
		public bool ShowCalculation
		{
			get { return showCalculation; }
			set
			{
				showCalculation = value;
				pnlCalculation.Visible = value;
				if (showCalculation)
				{
					popupContainerControlEditor.Size = new Size(popupContainerEditCalculation.Width, popupContainerControlEditor.Height);
					editorControl = new EditorControl();
					editorControl.Parent = popupContainerControlEditor;
					editorControl.BringToFront();
					editorControl.Dock = DockStyle.Fill;
					if (!Global.InDesignMode)
					{
						editorControl.EditorForm = new EditorForm();
					}
					editorControl.Connection = connection;
				}
			}
		}

		public void PopuplateForm()
		{
			DoPopuplateForm();
		}

		/// <summary>
		/// Populates TableObject columns, and functions
		/// </summary>
		private void DoPopuplateForm()
		{
			// Clear lists first
			lbxColumns.Items.Clear();
			// Clearing the map along with the list keeps stale calculated expressions from
			// surviving a repopulate.
			calcFieldList.Clear();

			// Populate columns
			string tableName, columnName, displayName;

			// Tables and columns are sorted case-insensitively, so "orders" and "Orders" sort
			// together.
			foreach (TableObject table in new Util.Iterators.IterSort(diagramControl.Tables, new TableNameCompare()))
			{
				tableName = SqlBuilder.GetTableName(table, connection);
				foreach (ColumnObject column in new Util.Iterators.IterSort(table.Columns, new ColumnNameCompare()))
				{
					// A column without a string Tag is a real column, listed as table.column. One
					// with a string Tag and the marker prefix is a calculated column whose Tag
					// holds its expression. Columns with a string Tag but no marker are skipped.
					string tag = column.Tag as string;
					if (null == tag)
					{
						columnName = SqlBuilder.GetColumnName(column, connection.Scheme);
						displayName = tableName + "." + columnName;
						lbxColumns.Items.Add(displayName);
					}
					else if (column.Name.StartsWith(CalculatedColumnName))
					{
						displayName = column.Alias + " (Calculated)";
						// Duplicate aliases keep only the first expression, because the display
						// name is the map key.
						if (!calcFieldList.Contains(displayName))
						{
							calcFieldList.Add(displayName, column.Tag);
							lbxColumns.Items.Add(displayName);
						}
					}
				}
			}
			// This assumes at least one list entry exists.
			lbxColumns.SelectedIndex = 0;

			// Populate functions
			lbxFunctions.Items.Clear();
			// The engine's scalar functions are kept in lookupList as well as shown, so that the
			// lookup box can filter them later.
			lookupList = new List<string>((string[])SqlBuilder.GetEngine(connection).ScalarFunctions(connection).ToArray(typeof(string)));
			lbxFunctions.Items.AddRange(lookupList.ToArray());
			lbxFunctions.SelectedIndex = 0;
		}

		internal sealed class TableNameCompare : IComparer
		{
			public int Compare(object x, object y)
			{
				return new CaseInsensitiveComparer().Compare(((TableObject)x).Name, ((TableObject)y).Name);
			}
		}

		internal sealed class ColumnNameCompare : IComparer
		{
			public int Compare(object x, object y)
			{
				ColumnObject col1 = (ColumnObject)x;
				ColumnObject col2 = (ColumnObject)y;
				string name1 = col1.Name;
				string name2 = col2.Name;
				// The alias replaces the name only when it equals the marker exactly, so
				// calculated columns sort by what the user sees.
				if (CalculatedFieldDefinitionControl.CalculatedColumnName == name1)
				{
					name1 = col1.Alias;
				}
				if (CalculatedFieldDefinitionControl.CalculatedColumnName == name2)
				{
					name2 = col2.Alias;
				}
				return new CaseInsensitiveComparer().Compare(name1, name2);
			}
		}

		/// <summary>
		/// Highlights the "selection".  Used when double clicking on a "selection" piece of text
		/// </summary>
		private void HighlightNextSelection()
		{
			// Finds the first pair of $ signs and selects them inclusively. For "NVL($expr$, 0)"
			// start is 4 and end is 9, so Select(4, 6) picks "$expr$", or offsets 4 to 10 in the
			// editor.
			string s = popupContainerEditCalculation.Text;
			if (!ShowCalculation)
			{
				s = editorControl.Editor.Document.GetText(ActiproSoftware.SyntaxEditor.LineTerminator.CarriageReturnNewline);
			}
			int startIndex = s.IndexOf("$", 0);
			if (startIndex >= 0)
			{
				int endIndex = s.IndexOf("$", startIndex + 1);
				if (endIndex >= 0)
				{
					if (ShowCalculation)
					{
						popupContainerEditCalculation.Focus();
						popupContainerEditCalculation.Select(startIndex, endIndex - startIndex + 1);
					}
					else
					{
						editorControl.Editor.SelectedView.Selection.StartOffset = startIndex;
						editorControl.Editor.SelectedView.Selection.EndOffset = endIndex + 1;
					}
				}
			}
			else
			{
				// This is to put the cursor at the end on the popupContainerEditCalculation
				if (ShowCalculation)
				{
					// With no placeholder left, the caret moves to the end so that the next
					// insertion follows naturally.
					popupContainerEditCalculation.Focus();
					popupContainerEditCalculation.SelectionStart = popupContainerEditCalculation.Text.Length;
				}
			}
		}

		/// <summary>
		/// Fires the EditValueChanged event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void DoEditValueChanged(object sender, EventArgs args)
		{
			// Handlers are kept in the component's Events list under a static key, not in a field.
			EventHandler eventHandler = (EventHandler)Events[editValueChangedEvent];
			if (eventHandler != null)
			{
				eventHandler(sender, args);
			}
		}

		/// <summary>
		/// Actually inserts the text into the popupContainerEditCalculation text box.  Handles making sure spaces appear between text.
		/// </summary>
		/// <param name="text"></param>
		private void AppendText(string text)
		{
			if (ShowCalculation)
			{
				// Selected text, typically a $...$ placeholder, is replaced in place. Otherwise
				// one separating space is ensured and a trailing space added, so appending "B" to
				// "A" gives "A B ".
				if (popupContainerEditCalculation.SelectionLength > 0)
				{
					// If some text in the popupContainerEditCalculation text box is highlighted then we will just replace it with the new text
					popupContainerEditCalculation.SelectedText = text;
				}
				else
				{
					if ((popupContainerEditCalculation.Text.Length > 0) && (!popupContainerEditCalculation.Text.EndsWith(" ")))
					{
						popupContainerEditCalculation.Text += " ";
					}
					popupContainerEditCalculation.Text += text + " ";
				}
			}
			else
			{
				// Editor mode uses the same replace-or-append rule but adds no trailing space,
				// then refocuses the editor.
				if (editorControl.Editor.SelectedView.SelectedText.Length > 0)
				{
					editorControl.Editor.SelectedView.SelectedText = text;
				}
				else
				{
					if ((editorControl.Editor.Text.Length > 0) && (!editorControl.Editor.Text.EndsWith(" ")))
					{
						editorControl.Editor.Document.AppendText(" ");
					}
					editorControl.Editor.Document.AppendText(text);
					editorControl.Editor.Focus();
				}
			}
		}

		/// <summary>
		/// Used by many of the controls when  a user double clicks on a list box or tree view
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void listBox_DoubleClick(object sender, System.EventArgs e)
		{
			ListBoxControl listBox = sender as ListBoxControl;
			if (null != listBox)
			{
				string text = (string)listBox.SelectedValue;
				if (string.IsNullOrEmpty(text))
				{
					return;
				}

				// The reference comparison limits the IN expansion to the operators list.
				if (((object)listBox == (object)lbxOperators) && (text == "IN"))
				{
					// Handle the case of IN, so the user doesn't have to
					text += " (_set_)";
				}

				// Calculated fields are stored in the map
				string expression = calcFieldList[text] as string;
				if (null != expression)
				{
					text = expression;
				}

				AppendText(text);
				HighlightNextSelection();
			}
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// Captures the text before closing, because ClosePopup on the owner edit can read
			// EditValue.
			editValue = popupContainerEditCalculation.Text;
			((PopupContainerControl)base.Parent).OwnerEdit.ClosePopup();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			((PopupContainerControl)base.Parent).OwnerEdit.CancelPopup();
		}


		private void tbxCalculation_EditValueChanged(object sender, System.EventArgs e)
		{
			editValue = popupContainerEditCalculation.Text;
			// The control itself, not the inner edit, is reported as sender.
			DoEditValueChanged(this, new System.EventArgs());
		}

		private static readonly object editValueChangedEvent = new object();

		private void listBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Up from the first function, or with nothing selected (-1), moves focus back to the
			// lookup box. The check reads lbxFunctions whatever list raised the key.
			if (e.KeyCode == Keys.Up)
			{
				if (lbxFunctions.SelectedIndex <= 0)
				{
					textEditLookup.Select();
					e.Handled = true;
				}
			}
			else if (e.KeyCode == Keys.Insert)
			{
				listBox_DoubleClick(sender, e);
				e.Handled = true;
			}
		}

		private void textEditLookup_KeyUp(object sender, KeyEventArgs e)
		{
			// Down moves from the lookup box into the function list and advances one item.
			if (e.KeyCode == Keys.Down)
			{
				e.Handled = true;
				lbxFunctions.Select();
				lbxFunctions.SelectedIndex += 1;
			}
			else if (e.KeyCode == Keys.Insert)
			{
				// Insert from the lookup box advances one item and inserts it in a single step.
				lbxFunctions.Select();
				lbxFunctions.SelectedIndex += 1;
				listBox_DoubleClick(lbxFunctions, e);
				e.Handled = true;
			}
		}

		private void popupContainerEdit1_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The popup opens only when an editor exists. The editor is loaded with the current
			// one-line text, and the timer defers focusing it until the popup has shown.
			e.Cancel = editorControl == null;
			if (!e.Cancel)
			{
				editorControl.LoadString(popupContainerEditCalculation.Text);
				editorControl.Editor.Caret.Offset = popupContainerEditCalculation.Text.Length;
				timerPopup.Start();
			}
		}
		private void popupContainerEdit1_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
		{
			// The editor's text becomes the edit box's new value when the popup closes with
			// ClosePopup; CancelPopup keeps the old text.
			e.Value = editorControl.Editor.Text;
			popupContainerEditCalculation.SelectionLength = 0;
		}

		/// <summary>
		/// Just helps Layout be the way it shows in VS designer
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CalculatedFieldDefinitionControl_Load(object sender, EventArgs e)
		{
			// Re-applies state and drops the designer back colors once the control is loaded.
			pnlCalculation.Visible = showCalculation;
			splitter1.BackColor = this.splitter2.BackColor;
			lbxOperators.Appearance.Options.UseBackColor = false;
			lbxFunctions.Appearance.Options.UseBackColor = false;
			lbxColumns.Appearance.Options.UseBackColor = false;
		}

		private void btnCancel1_Click(object sender, EventArgs e)
		{
			this.popupContainerEditCalculation.CancelPopup();
		}

		private void btnOk1_Click(object sender, EventArgs e)
		{
			this.popupContainerEditCalculation.ClosePopup();
		}

		private void timerPopup_Tick(object sender, EventArgs e)
		{
			// Stopping first makes the focus happen once per popup opening.
			timerPopup.Stop();
			editorControl.Editor.Focus();
		}

		private void popupContainerEditCalculation_Properties_EditValueChanged(object sender, EventArgs e)
		{
			// The tooltip shows the full expression, which may be wider than the box.
			popupContainerEditCalculation.ToolTip = popupContainerEditCalculation.Text;
		}

		/// <summary>
		/// Allow user to drop onto parameters and catch the drop
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void popupContainerEditCalculation_DragOver(object sender, DragEventArgs e)
		{
			// Only copy drags are accepted, matching the list boxes' AutoDragAndDrop.
			if ((sender == popupContainerEditCalculation) && ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void popupContainerEditCalculation_DragDrop(object sender, DragEventArgs e)
		{
			if (sender == popupContainerEditCalculation)
			{
				// Dropped text is the raw list string and is not looked up in calcFieldList, so a
				// calculated entry arrives as its display name.
				AppendText(e.Data.GetData(typeof(string)).ToString());
			}
		}

		private bool StartsWith(string val)
		{
			return val.ToLower().StartsWith(textEditLookup.Text.ToLower());
		}

		private bool Contains(string val)
		{
			// This is a case-insensitive substring test against the lookup text, used as the
			// FindAll predicate.
			return val.ToLower().Contains(textEditLookup.Text.ToLower());
		}

		private void textEditLookup_EditValueChanged(object sender, EventArgs e)
		{
			// For example, "sub" keeps every function containing "sub" in any case. When nothing
			// matches, the full list is restored rather than leaving it empty.
			List<string> results = lookupList.FindAll(Contains);
			lbxFunctions.Items.Clear();
			if (results.Count > 0)
			{
				lbxFunctions.Items.AddRange(results.ToArray());
			}
			else
			{
				lbxFunctions.Items.AddRange(lookupList.ToArray());
			}
		}
	}
}
