/*
 * Provides the editor form for creating a MySQL table or altering an existing one, with a general
 * page for name, engine and table options, a column page and a foreign-key constraint page.
 * Initialize either starts a blank table with one column or parses the existing table's CREATE
 * script into a TableProperties model, then clones that model as the baseline. Tree-list rows and
 * property objects point at each other through Tag, and paired event handlers keep the rows, the
 * property grids and the model in step. GetScript validates the edited model, then emits either
 * one CREATE TABLE statement or ALTER TABLE statements built by diffing the model against the
 * baseline. Static actions open the form for column and constraint tasks, or run truncate and
 * drop-column statements directly.
 */
namespace Quest.Toad.MySQL.Doe.Table
{
	#region using

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;
	using System.Xml;

	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Repository;
	using DevExpress.XtraTreeList;
	using DevExpress.XtraTreeList.Columns;
	using DevExpress.XtraTreeList.Nodes;

	using Quest.Toad.Db;
	using Quest.Toad.Doe;
	using Quest.Toad.Doe.Base;
	using Quest.Toad.GlobalizedProperties;
	using Quest.Toad.Gui.Confirmations;
	using Quest.Toad.MySQL.Dov;
	using Quest.Toad.MySQL.Trl;
	using Quest.Toad.Notification;
	using Quest.Toad.Processing;
	using Quest.Toad.Trl;
	using Quest.Toad.Util;

	#endregion

	/// <summary>
	/// Editor form bound to one table. The edited state lives in properties; every list row carries
	/// its ColumnProperties or ConstraintProperties in Tag, and each of those objects carries its
	/// row back in its own Tag. Handlers that copy values one way unsubscribe the opposite handler
	/// while they run, so a change from the grid does not echo back as a model change, and a model
	/// change does not echo back as a grid change.
	/// </summary>
	public sealed class TableEditForm : MySQLDoeForm
	{
		#region Components

		private Quest.Toad.Doe.Base.DoePageControl columnPage;
		private NJFLib.Controls.CollapsibleSplitter columnCollapsibleSplitter;
		private SimpleButton removeColumnButton;
		private SimpleButton addColumnButton;
		private System.Windows.Forms.Panel columnPanel;
		private TreeListColumn columnName;
		private TreeListColumn columnDatatype;
		private TreeListColumn columnNotNull;
		private RepositoryItemCheckEdit repositoryItemNotNull;
		/// <summary>
		/// Baseline snapshot, cloned from properties once the existing table has been parsed. The
		/// ALTER branch of GetScript and the merge-engine confirmation compare against it; the
		/// create path of Initialize does not assign it.
		/// </summary>
		private TableProperties originalProperties;
		/// <summary>
		/// Live model that the user edits. The general property grid shows it, and the rows of both
		/// lists point at its column and constraint objects.
		/// </summary>
		private TableProperties properties;
		private Quest.Toad.TreeList.ToadTreeList columnList;
		private RepositoryItemTextEdit repositoryItemName;
		private SimpleButton moveDown;
		private SimpleButton moveUp;
		private Quest.Toad.Doe.Base.DoePageControl generalPage;
		private Quest.Toad.GlobalizedProperties.LivePropertyGrid propertyGrid;
		private Quest.Toad.Controls.ToadLabel propertiesLabel;
		private Quest.Toad.Doe.Base.DoePageControl constraintPage;
		private NJFLib.Controls.CollapsibleSplitter constraintCollapsibleSplitter;
		private System.Windows.Forms.Panel constraintPanel;
		private TreeListColumn sourceColumn;
		private TreeListColumn destinationColumn;
		private SimpleButton addConstraintButton;
		private SimpleButton removeConstraintButton;
		private Quest.Toad.TreeList.ToadTreeList constraintList;
		private TreeListColumn nameColumn;
		private Panel topPanel;
		private Quest.Toad.Doe.Components.TrlComboBoxEdit engineEdit;
		private TextEdit nameEdit;
		private Quest.Toad.Controls.ToadLabel engineLabel;
		private Quest.Toad.Controls.ToadLabel nameLabel;
		/// <summary>
		/// Its items are filled in Initialize with TrlNameHolder wrappers around the column types.
		/// Text entry is disabled, so a value can only come from that list, and
		/// columnList_CellValueChanged turns the chosen wrapper back into a datatype.
		/// </summary>
		private RepositoryItemComboBox repositoryItemDatatype;
		private global::System.Windows.Forms.Label label1;
		private global::System.Windows.Forms.Panel columnPropertyPanel;
		private global::Quest.Toad.GlobalizedProperties.LivePropertyGrid columnPropertyGrid;
		private global::System.Windows.Forms.Label label2;
		private global::System.Windows.Forms.Label label3;
		private global::System.Windows.Forms.Panel constraintPropertyPanel;
		private global::Quest.Toad.GlobalizedProperties.LivePropertyGrid constraintPropertyGrid;
		private global::System.Windows.Forms.Label label4;
		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public TableEditForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Unhook from updated event
			if (null != properties)
			{
				// Removes the column update handler from every current column so that the property
				// objects no longer reference the form. Removing a new delegate works because C#
				// delegates compare equal when they share target and method. This runs whether or
				// not disposing is true.
				if (null != properties.Columns)
				{
					foreach (ColumnProperties cp in properties.Columns)
					{
						cp.CommonUpdated -= new EventHandler(ColumnPropertiesUpdated);
					}
				}
				// Same unhooking for the constraint rows' update handler.
				if (null != properties.Constraints)
				{
					foreach (ConstraintProperties cp in properties.Constraints)
					{
						cp.CommonUpdated -= new EventHandler(ConstraintCommonUpdated);
					}
				}
			}

			// Designer components are disposed only on the managed path, when disposing is true.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			// Base teardown runs last, after the handlers above are gone.
			base.Dispose(disposing);

		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableEditForm));
			this.columnPage = new Quest.Toad.Doe.Base.DoePageControl();
			this.columnPanel = new System.Windows.Forms.Panel();
			this.moveDown = new DevExpress.XtraEditors.SimpleButton();
			this.moveUp = new DevExpress.XtraEditors.SimpleButton();
			this.columnList = new Quest.Toad.TreeList.ToadTreeList();
			this.columnName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.columnDatatype = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemDatatype = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.columnNotNull = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemNotNull = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.addColumnButton = new DevExpress.XtraEditors.SimpleButton();
			this.removeColumnButton = new DevExpress.XtraEditors.SimpleButton();
			this.label1 = new System.Windows.Forms.Label();
			this.columnCollapsibleSplitter = new NJFLib.Controls.CollapsibleSplitter();
			this.columnPropertyPanel = new System.Windows.Forms.Panel();
			this.columnPropertyGrid = new Quest.Toad.GlobalizedProperties.LivePropertyGrid();
			this.label2 = new System.Windows.Forms.Label();
			this.generalPage = new Quest.Toad.Doe.Base.DoePageControl();
			this.propertiesLabel = new Quest.Toad.Controls.ToadLabel();
			this.propertyGrid = new Quest.Toad.GlobalizedProperties.LivePropertyGrid();
			this.topPanel = new System.Windows.Forms.Panel();
			this.engineEdit = new Quest.Toad.Doe.Components.TrlComboBoxEdit();
			this.nameEdit = new DevExpress.XtraEditors.TextEdit();
			this.engineLabel = new Quest.Toad.Controls.ToadLabel();
			this.nameLabel = new Quest.Toad.Controls.ToadLabel();
			this.constraintPage = new Quest.Toad.Doe.Base.DoePageControl();
			this.constraintPanel = new System.Windows.Forms.Panel();
			this.constraintList = new Quest.Toad.TreeList.ToadTreeList();
			this.nameColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.sourceColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.destinationColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.addConstraintButton = new DevExpress.XtraEditors.SimpleButton();
			this.removeConstraintButton = new DevExpress.XtraEditors.SimpleButton();
			this.label3 = new System.Windows.Forms.Label();
			this.constraintCollapsibleSplitter = new NJFLib.Controls.CollapsibleSplitter();
			this.constraintPropertyPanel = new System.Windows.Forms.Panel();
			this.constraintPropertyGrid = new Quest.Toad.GlobalizedProperties.LivePropertyGrid();
			this.label4 = new System.Windows.Forms.Label();
			this.columnPage.SuspendLayout();
			this.columnPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.columnList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemDatatype)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemNotNull)).BeginInit();
			this.columnPropertyPanel.SuspendLayout();
			this.generalPage.SuspendLayout();
			this.topPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.engineEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nameEdit.Properties)).BeginInit();
			this.constraintPage.SuspendLayout();
			this.constraintPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.constraintList)).BeginInit();
			this.constraintPropertyPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// toolTip
			// 
			this.globalImageListManager.SetGlobalImages(this.toolTip, null);
			// 
			// columnPage
			// 
			this.columnPage.Controls.Add(this.columnPanel);
			this.columnPage.Controls.Add(this.columnCollapsibleSplitter);
			this.columnPage.Controls.Add(this.columnPropertyPanel);
			this.columnPage.Description = null;
			this.helpTopicProvider.SetHelpFile(this.columnPage, "TS10.chm");
			this.helpTopicProvider.SetHelpTopic(this.columnPage, "Tables\\Defining_Columns.htm");
			this.columnPage.ImageIndex = 44;
			resources.ApplyResources(this.columnPage, "columnPage");
			this.columnPage.Name = "columnPage";
			this.columnPage.ShowLabel = false;
			this.columnPage.ShowPage = true;
			// 
			// columnPanel
			// 
			this.columnPanel.Controls.Add(this.moveDown);
			this.columnPanel.Controls.Add(this.moveUp);
			this.columnPanel.Controls.Add(this.columnList);
			this.columnPanel.Controls.Add(this.addColumnButton);
			this.columnPanel.Controls.Add(this.removeColumnButton);
			this.columnPanel.Controls.Add(this.label1);
			resources.ApplyResources(this.columnPanel, "columnPanel");
			this.helpTopicProvider.SetHelpFile(this.columnPanel, "");
			this.helpTopicProvider.SetHelpTopic(this.columnPanel, "");
			this.columnPanel.Name = "columnPanel";
			// 
			// moveDown
			// 
			resources.ApplyResources(this.moveDown, "moveDown");
			this.globalImageListManager.SetGlobalImages(this.moveDown, new string[1] {
				"ImageList"
			});
			this.helpTopicProvider.SetHelpFile(this.moveDown, "");
			this.helpTopicProvider.SetHelpTopic(this.moveDown, "");
			this.moveDown.ImageIndex = 26;
			this.moveDown.Name = "moveDown";
			this.moveDown.Click += new System.EventHandler(this.moveDown_Click);
			// 
			// moveUp
			// 
			resources.ApplyResources(this.moveUp, "moveUp");
			this.globalImageListManager.SetGlobalImages(this.moveUp, new string[1] {
				"ImageList"
			});
			this.helpTopicProvider.SetHelpFile(this.moveUp, "");
			this.helpTopicProvider.SetHelpTopic(this.moveUp, "");
			this.moveUp.ImageIndex = 25;
			this.moveUp.Name = "moveUp";
			this.moveUp.ToolTipController = this.toolTip;
			this.moveUp.Click += new System.EventHandler(this.moveUp_Click);
			// 
			// columnList
			// 
			resources.ApplyResources(this.columnList, "columnList");
			this.columnList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
				this.columnName,
				this.columnDatatype,
				this.columnNotNull
			});
			this.globalImageListManager.SetGlobalImages(this.columnList, null);
			this.helpTopicProvider.SetHelpFile(this.columnList, "");
			this.helpTopicProvider.SetHelpTopic(this.columnList, "");
			this.columnList.Name = "columnList";
			this.columnList.OptionsBehavior.AutoMoveRowFocus = true;
			this.columnList.OptionsBehavior.AutoNodeHeight = false;
			this.columnList.OptionsBehavior.UseTabKey = true;
			this.columnList.OptionsMenu.EnableColumnMenu = false;
			this.columnList.OptionsMenu.EnableFooterMenu = false;
			this.columnList.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.columnList.OptionsView.ShowButtons = false;
			this.columnList.OptionsView.ShowRoot = false;
			this.columnList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.repositoryItemNotNull,
				this.repositoryItemName,
				this.repositoryItemDatatype
			});
			this.columnList.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
			this.columnList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.columnList_FocusedNodeChanged);
			this.columnList.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.columnList_CellValueChanged);
			// 
			// columnName
			// 
			resources.ApplyResources(this.columnName, "columnName");
			this.columnName.ColumnEdit = this.repositoryItemName;
			this.columnName.FieldName = "Name";
			this.columnName.Name = "columnName";
			this.columnName.OptionsColumn.AllowMove = false;
			this.columnName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.columnName.OptionsColumn.AllowSort = false;
			this.columnName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemName
			// 
			resources.ApplyResources(this.repositoryItemName, "repositoryItemName");
			this.repositoryItemName.Name = "repositoryItemName";
			// 
			// columnDatatype
			// 
			resources.ApplyResources(this.columnDatatype, "columnDatatype");
			this.columnDatatype.ColumnEdit = this.repositoryItemDatatype;
			this.columnDatatype.FieldName = "Datatype";
			this.columnDatatype.Name = "columnDatatype";
			this.columnDatatype.OptionsColumn.AllowMove = false;
			this.columnDatatype.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.columnDatatype.OptionsColumn.AllowSort = false;
			this.columnDatatype.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemDatatype
			// 
			resources.ApplyResources(this.repositoryItemDatatype, "repositoryItemDatatype");
			this.repositoryItemDatatype.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDatatype.Buttons")))) });
			this.repositoryItemDatatype.Name = "repositoryItemDatatype";
			this.repositoryItemDatatype.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// columnNotNull
			// 
			resources.ApplyResources(this.columnNotNull, "columnNotNull");
			this.columnNotNull.ColumnEdit = this.repositoryItemNotNull;
			this.columnNotNull.FieldName = "treeListColumn1";
			this.columnNotNull.Name = "columnNotNull";
			this.columnNotNull.OptionsColumn.AllowMove = false;
			this.columnNotNull.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.columnNotNull.OptionsColumn.AllowSort = false;
			this.columnNotNull.OptionsColumn.FixedWidth = true;
			this.columnNotNull.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemNotNull
			// 
			resources.ApplyResources(this.repositoryItemNotNull, "repositoryItemNotNull");
			this.repositoryItemNotNull.Name = "repositoryItemNotNull";
			// 
			// addColumnButton
			// 
			resources.ApplyResources(this.addColumnButton, "addColumnButton");
			this.globalImageListManager.SetGlobalImages(this.addColumnButton, null);
			this.helpTopicProvider.SetHelpFile(this.addColumnButton, "");
			this.helpTopicProvider.SetHelpTopic(this.addColumnButton, "");
			this.addColumnButton.Name = "addColumnButton";
			this.addColumnButton.Click += new System.EventHandler(this.AddColumn);
			// 
			// removeColumnButton
			// 
			resources.ApplyResources(this.removeColumnButton, "removeColumnButton");
			this.globalImageListManager.SetGlobalImages(this.removeColumnButton, null);
			this.helpTopicProvider.SetHelpFile(this.removeColumnButton, "");
			this.helpTopicProvider.SetHelpTopic(this.removeColumnButton, "");
			this.removeColumnButton.Name = "removeColumnButton";
			this.removeColumnButton.Click += new System.EventHandler(this.removeColumnButton_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.globalImageListManager.SetGlobalImages(this.label1, null);
			this.helpTopicProvider.SetHelpFile(this.label1, "");
			this.helpTopicProvider.SetHelpTopic(this.label1, "");
			this.label1.Name = "label1";
			// 
			// columnCollapsibleSplitter
			// 
			this.columnCollapsibleSplitter.AnimationDelay = 20;
			this.columnCollapsibleSplitter.AnimationStep = 20;
			this.columnCollapsibleSplitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
			this.columnCollapsibleSplitter.ControlToHide = this.columnPropertyPanel;
			resources.ApplyResources(this.columnCollapsibleSplitter, "columnCollapsibleSplitter");
			this.columnCollapsibleSplitter.ExpandParentForm = false;
			this.helpTopicProvider.SetHelpFile(this.columnCollapsibleSplitter, "");
			this.helpTopicProvider.SetHelpTopic(this.columnCollapsibleSplitter, "");
			this.columnCollapsibleSplitter.HotColor = System.Drawing.Color.Lavender;
			this.columnCollapsibleSplitter.Name = "columnCollapsibleSplitter";
			this.columnCollapsibleSplitter.TabStop = false;
			this.columnCollapsibleSplitter.UseAnimations = false;
			this.columnCollapsibleSplitter.VisualStyle = NJFLib.Controls.VisualStyles.XP;
			// 
			// columnPropertyPanel
			// 
			this.columnPropertyPanel.Controls.Add(this.columnPropertyGrid);
			this.columnPropertyPanel.Controls.Add(this.label2);
			resources.ApplyResources(this.columnPropertyPanel, "columnPropertyPanel");
			this.helpTopicProvider.SetHelpFile(this.columnPropertyPanel, "");
			this.helpTopicProvider.SetHelpTopic(this.columnPropertyPanel, "");
			this.columnPropertyPanel.Name = "columnPropertyPanel";
			// 
			// columnPropertyGrid
			// 
			resources.ApplyResources(this.columnPropertyGrid, "columnPropertyGrid");
			this.helpTopicProvider.SetHelpFile(this.columnPropertyGrid, "");
			this.helpTopicProvider.SetHelpTopic(this.columnPropertyGrid, "");
			this.columnPropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.columnPropertyGrid.Name = "columnPropertyGrid";
			this.columnPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
			this.columnPropertyGrid.ToolbarVisible = false;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.globalImageListManager.SetGlobalImages(this.label2, null);
			this.helpTopicProvider.SetHelpFile(this.label2, "");
			this.helpTopicProvider.SetHelpTopic(this.label2, "");
			this.label2.Name = "label2";
			// 
			// generalPage
			// 
			this.generalPage.Controls.Add(this.propertiesLabel);
			this.generalPage.Controls.Add(this.propertyGrid);
			this.generalPage.Controls.Add(this.topPanel);
			this.generalPage.Description = null;
			this.helpTopicProvider.SetHelpFile(this.generalPage, "TS10.chm");
			this.helpTopicProvider.SetHelpTopic(this.generalPage, "Tables\\Defining_Table_Properties.htm");
			this.generalPage.ImageIndex = 44;
			resources.ApplyResources(this.generalPage, "generalPage");
			this.generalPage.Name = "generalPage";
			this.generalPage.ShowLabel = false;
			this.generalPage.ShowPage = true;
			// 
			// propertiesLabel
			// 
			this.globalImageListManager.SetGlobalImages(this.propertiesLabel, null);
			this.helpTopicProvider.SetHelpFile(this.propertiesLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.propertiesLabel, "");
			resources.ApplyResources(this.propertiesLabel, "propertiesLabel");
			this.propertiesLabel.Name = "propertiesLabel";
			// 
			// propertyGrid
			// 
			resources.ApplyResources(this.propertyGrid, "propertyGrid");
			this.helpTopicProvider.SetHelpFile(this.propertyGrid, "");
			this.helpTopicProvider.SetHelpTopic(this.propertyGrid, "");
			this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
			this.propertyGrid.ToolbarVisible = false;
			// 
			// topPanel
			// 
			this.topPanel.Controls.Add(this.engineEdit);
			this.topPanel.Controls.Add(this.nameEdit);
			this.topPanel.Controls.Add(this.engineLabel);
			this.topPanel.Controls.Add(this.nameLabel);
			resources.ApplyResources(this.topPanel, "topPanel");
			this.helpTopicProvider.SetHelpFile(this.topPanel, "");
			this.helpTopicProvider.SetHelpTopic(this.topPanel, "");
			this.topPanel.Name = "topPanel";
			// 
			// engineEdit
			// 
			resources.ApplyResources(this.engineEdit, "engineEdit");
			this.engineEdit.DisplayType = Quest.Toad.GlobalizedProperties.TrlDisplayType.Name;
			this.helpTopicProvider.SetHelpFile(this.engineEdit, "");
			this.helpTopicProvider.SetHelpTopic(this.engineEdit, "");
			this.engineEdit.IsPreExistedSelect = false;
			this.engineEdit.LocalFilterinfo = null;
			this.engineEdit.Name = "engineEdit";
			this.engineEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("engineEdit.Properties.Buttons")))) });
			this.engineEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// nameEdit
			// 
			resources.ApplyResources(this.nameEdit, "nameEdit");
			this.helpTopicProvider.SetHelpFile(this.nameEdit, "");
			this.helpTopicProvider.SetHelpTopic(this.nameEdit, "");
			this.nameEdit.Name = "nameEdit";
			this.nameEdit.EditValueChanged += new System.EventHandler(this.nameEdit_EditValueChanged);
			// 
			// engineLabel
			// 
			this.globalImageListManager.SetGlobalImages(this.engineLabel, null);
			this.helpTopicProvider.SetHelpFile(this.engineLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.engineLabel, "");
			resources.ApplyResources(this.engineLabel, "engineLabel");
			this.engineLabel.Name = "engineLabel";
			// 
			// nameLabel
			// 
			this.globalImageListManager.SetGlobalImages(this.nameLabel, null);
			this.helpTopicProvider.SetHelpFile(this.nameLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.nameLabel, "");
			resources.ApplyResources(this.nameLabel, "nameLabel");
			this.nameLabel.Name = "nameLabel";
			// 
			// constraintPage
			// 
			this.constraintPage.Controls.Add(this.constraintPanel);
			this.constraintPage.Controls.Add(this.constraintCollapsibleSplitter);
			this.constraintPage.Controls.Add(this.constraintPropertyPanel);
			this.constraintPage.Description = null;
			this.helpTopicProvider.SetHelpFile(this.constraintPage, "TS10.chm");
			this.helpTopicProvider.SetHelpTopic(this.constraintPage, "Tables\\Defining_Constraints.htm");
			this.constraintPage.ImageIndex = 44;
			resources.ApplyResources(this.constraintPage, "constraintPage");
			this.constraintPage.Name = "constraintPage";
			this.constraintPage.ShowLabel = false;
			this.constraintPage.ShowPage = true;
			// 
			// constraintPanel
			// 
			this.constraintPanel.Controls.Add(this.constraintList);
			this.constraintPanel.Controls.Add(this.addConstraintButton);
			this.constraintPanel.Controls.Add(this.removeConstraintButton);
			this.constraintPanel.Controls.Add(this.label3);
			resources.ApplyResources(this.constraintPanel, "constraintPanel");
			this.helpTopicProvider.SetHelpFile(this.constraintPanel, "");
			this.helpTopicProvider.SetHelpTopic(this.constraintPanel, "");
			this.constraintPanel.Name = "constraintPanel";
			// 
			// constraintList
			// 
			resources.ApplyResources(this.constraintList, "constraintList");
			this.constraintList.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.InactiveCaption;
			this.constraintList.Appearance.FocusedCell.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.constraintList.Appearance.FocusedCell.Options.UseBackColor = true;
			this.constraintList.Appearance.FocusedCell.Options.UseForeColor = true;
			this.constraintList.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.InactiveCaption;
			this.constraintList.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.constraintList.Appearance.FocusedRow.Options.UseBackColor = true;
			this.constraintList.Appearance.FocusedRow.Options.UseForeColor = true;
			this.constraintList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
				this.nameColumn,
				this.sourceColumn,
				this.destinationColumn
			});
			this.globalImageListManager.SetGlobalImages(this.constraintList, null);
			this.helpTopicProvider.SetHelpFile(this.constraintList, "");
			this.helpTopicProvider.SetHelpTopic(this.constraintList, "");
			this.constraintList.Name = "constraintList";
			this.constraintList.OptionsBehavior.AutoMoveRowFocus = true;
			this.constraintList.OptionsBehavior.AutoNodeHeight = false;
			this.constraintList.OptionsBehavior.UseTabKey = true;
			this.constraintList.OptionsMenu.EnableColumnMenu = false;
			this.constraintList.OptionsMenu.EnableFooterMenu = false;
			this.constraintList.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.constraintList.OptionsView.ShowButtons = false;
			this.constraintList.OptionsView.ShowRoot = false;
			this.constraintList.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
			this.constraintList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.constraintList_FocusedNodeChanged);
			// 
			// nameColumn
			// 
			resources.ApplyResources(this.nameColumn, "nameColumn");
			this.nameColumn.FieldName = "Name";
			this.nameColumn.Name = "nameColumn";
			this.nameColumn.OptionsColumn.AllowMove = false;
			this.nameColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.nameColumn.OptionsColumn.AllowSort = false;
			this.nameColumn.OptionsColumn.ReadOnly = true;
			this.nameColumn.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// sourceColumn
			// 
			resources.ApplyResources(this.sourceColumn, "sourceColumn");
			this.sourceColumn.FieldName = "Name";
			this.sourceColumn.Name = "sourceColumn";
			this.sourceColumn.OptionsColumn.AllowMove = false;
			this.sourceColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.sourceColumn.OptionsColumn.AllowSort = false;
			this.sourceColumn.OptionsColumn.ReadOnly = true;
			this.sourceColumn.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// destinationColumn
			// 
			resources.ApplyResources(this.destinationColumn, "destinationColumn");
			this.destinationColumn.FieldName = "Datatype";
			this.destinationColumn.Name = "destinationColumn";
			this.destinationColumn.OptionsColumn.AllowMove = false;
			this.destinationColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.destinationColumn.OptionsColumn.AllowSort = false;
			this.destinationColumn.OptionsColumn.ReadOnly = true;
			this.destinationColumn.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// addConstraintButton
			// 
			resources.ApplyResources(this.addConstraintButton, "addConstraintButton");
			this.globalImageListManager.SetGlobalImages(this.addConstraintButton, null);
			this.helpTopicProvider.SetHelpFile(this.addConstraintButton, "");
			this.helpTopicProvider.SetHelpTopic(this.addConstraintButton, "");
			this.addConstraintButton.Name = "addConstraintButton";
			this.addConstraintButton.Click += new System.EventHandler(this.addConstraintButton_Click);
			// 
			// removeConstraintButton
			// 
			resources.ApplyResources(this.removeConstraintButton, "removeConstraintButton");
			this.globalImageListManager.SetGlobalImages(this.removeConstraintButton, null);
			this.helpTopicProvider.SetHelpFile(this.removeConstraintButton, "");
			this.helpTopicProvider.SetHelpTopic(this.removeConstraintButton, "");
			this.removeConstraintButton.Name = "removeConstraintButton";
			this.removeConstraintButton.Click += new System.EventHandler(this.removeConstraintButton_Click);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.globalImageListManager.SetGlobalImages(this.label3, null);
			this.helpTopicProvider.SetHelpFile(this.label3, "");
			this.helpTopicProvider.SetHelpTopic(this.label3, "");
			this.label3.Name = "label3";
			// 
			// constraintCollapsibleSplitter
			// 
			this.constraintCollapsibleSplitter.AnimationDelay = 20;
			this.constraintCollapsibleSplitter.AnimationStep = 20;
			this.constraintCollapsibleSplitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
			this.constraintCollapsibleSplitter.ControlToHide = this.constraintPropertyPanel;
			resources.ApplyResources(this.constraintCollapsibleSplitter, "constraintCollapsibleSplitter");
			this.constraintCollapsibleSplitter.ExpandParentForm = false;
			this.helpTopicProvider.SetHelpFile(this.constraintCollapsibleSplitter, "");
			this.helpTopicProvider.SetHelpTopic(this.constraintCollapsibleSplitter, "");
			this.constraintCollapsibleSplitter.HotColor = System.Drawing.Color.Lavender;
			this.constraintCollapsibleSplitter.Name = "constraintCollapsibleSplitter";
			this.constraintCollapsibleSplitter.TabStop = false;
			this.constraintCollapsibleSplitter.UseAnimations = false;
			this.constraintCollapsibleSplitter.VisualStyle = NJFLib.Controls.VisualStyles.XP;
			// 
			// constraintPropertyPanel
			// 
			this.constraintPropertyPanel.Controls.Add(this.constraintPropertyGrid);
			this.constraintPropertyPanel.Controls.Add(this.label4);
			resources.ApplyResources(this.constraintPropertyPanel, "constraintPropertyPanel");
			this.helpTopicProvider.SetHelpFile(this.constraintPropertyPanel, "");
			this.helpTopicProvider.SetHelpTopic(this.constraintPropertyPanel, "");
			this.constraintPropertyPanel.Name = "constraintPropertyPanel";
			// 
			// constraintPropertyGrid
			// 
			resources.ApplyResources(this.constraintPropertyGrid, "constraintPropertyGrid");
			this.helpTopicProvider.SetHelpFile(this.constraintPropertyGrid, "");
			this.helpTopicProvider.SetHelpTopic(this.constraintPropertyGrid, "");
			this.constraintPropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.constraintPropertyGrid.Name = "constraintPropertyGrid";
			this.constraintPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
			this.constraintPropertyGrid.ToolbarVisible = false;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.globalImageListManager.SetGlobalImages(this.label4, null);
			this.helpTopicProvider.SetHelpFile(this.label4, "");
			this.helpTopicProvider.SetHelpTopic(this.label4, "");
			this.label4.Name = "label4";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.columnPage);
			this.Controls.Add(this.constraintPage);
			this.Controls.Add(this.generalPage);
			this.helpTopicProvider.SetHelpFile(this, "TS10.chm");
			this.helpTopicProvider.SetHelpTopic(this, "Tables\\Defining_Table_Properties.htm");
			this.Name = "TableEditForm";
			this.Pages.AddRange(new Quest.Toad.Doe.Base.DoePageControl[3] {
				this.generalPage,
				this.columnPage,
				this.constraintPage
			});
			this.ShowRefresh = false;
			this.ShowSqlPage = true;
			this.TopPanel = this.topPanel;
			this.Controls.SetChildIndex(this.generalPage, 0);
			this.Controls.SetChildIndex(this.constraintPage, 0);
			this.Controls.SetChildIndex(this.columnPage, 0);
			this.columnPage.ResumeLayout(false);
			this.columnPanel.ResumeLayout(false);
			this.columnPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.columnList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemDatatype)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemNotNull)).EndInit();
			this.columnPropertyPanel.ResumeLayout(false);
			this.columnPropertyPanel.PerformLayout();
			this.generalPage.ResumeLayout(false);
			this.topPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.engineEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nameEdit.Properties)).EndInit();
			this.constraintPage.ResumeLayout(false);
			this.constraintPanel.ResumeLayout(false);
			this.constraintPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.constraintList)).EndInit();
			this.constraintPropertyPanel.ResumeLayout(false);
			this.constraintPropertyPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// The form accepts any object that is a BaseTableTrl, which includes its subclasses.
		/// </summary>
		protected override bool HandleType(ITrl trl)
		{
			return trl is BaseTableTrl;
		}

		#region Script

		/// <summary>
		/// Get the script for this page
		/// </summary>
		/// <returns>The script, or null if no script</returns>
		public override ScriptInfo GetScript()
		{
			// Validation runs first and collects every error found. SQL is generated only when the
			// error list ends up empty, so a caller never receives a partial script together with
			// errors.
			ScriptInfo script = new ScriptInfo();

			// Check properties
			if (properties.Name == null || properties.Name.Length == 0)
			{
				// A null or empty table name gives an error that points the user at the name
				// editor on the general page.
				script.Errors.Add(new ScriptError(Global.GetString(typeof(TableEditForm), "Missing name"), 
					Global.GetString(typeof(TableEditForm), "Missing table name"), generalPage, nameEdit));
			}
			else if (IsCreateLike &&
				originalProperties.Name == properties.Name &&
				properties.Schema.Location == originalProperties.Schema.Location)
			{
				// In create-like mode the new table must differ from its source in name or in
				// schema location. The same name in the same schema location is rejected.
				script.Errors.Add(new ScriptError(Global.GetString(typeof(TableEditForm), "Same name"),
					Global.GetString(typeof(TableEditForm), "Change table name"), generalPage, nameEdit));
			}

			// A table with zero columns is rejected before the per-column checks run.
			if (properties.Columns.Count == 0)
			{
				script.Errors.Add(new ScriptError(Global.GetString(typeof(TableEditForm), "No columns"),
										Global.GetString(typeof(TableEditForm), "No columns defined for the table"),
										columnPage, columnList));
			}
			// Each column is checked on its own. The error carries col.Tag, which is the column's
			// list row, plus a property-grid field, so the user can be taken to the exact row and
			// field.
			foreach (ColumnProperties col in properties.Columns)
			{
				if (col.Name == null || col.Name.Length == 0)
				{
					ScriptError error = new ScriptError(Global.GetString(typeof(TableEditForm), "Missing column name"),
									Global.GetString(typeof(TableEditForm), "Missing column name"),
									columnPage, columnList, col.Tag);
					error.Context.Add(new ErrorContext(columnPropertyGrid, "Name"));
					script.Errors.Add(error);
				}
				// When a column's NeedValues flag is set, its Values string must be non-empty, or
				// an error is added that points at the Values field.
				if (col.NeedValues)
				{
					if (col.Values == null || col.Values.Length == 0)
					{
						ScriptError error = new ScriptError(Global.GetString(typeof(TableEditForm), "Missing values"),
										Global.GetString(typeof(TableEditForm), "Need to fill in valid values"),
										columnPage, columnList, col.Tag);
						error.Context.Add(new ErrorContext(columnPropertyGrid, "Values"));
						script.Errors.Add(error);
					}
				}
			}
			// The else-if chain reports at most one error per constraint: a missing destination
			// table comes first, then an empty source column list, then unequal column counts. For
			// example, two source columns and one destination column give "Column mismatch" on
			// DestinationColumns.
			foreach (ConstraintProperties constraints in properties.Constraints)
			{
				ScriptError error = null;
				if (constraints.DestinationTable == null)
				{
					error = new ScriptError(Global.GetString(typeof(TableEditForm), "Missing table"),
						Global.GetString(typeof(TableEditForm), "Missing constraint destination table"),
						constraintPage, constraintList, constraints.Tag);
					error.Context.Add(new ErrorContext(constraintPropertyGrid, "DestinationTable"));
				}
				else if (constraints.SourceColumns.Count == 0)
				{
					error = new ScriptError(Global.GetString(typeof(TableEditForm), "Missing columns"),
						Global.GetString(typeof(TableEditForm), "No source columns specified for foreign constraint"),
						constraintPage, constraintList, constraints.Tag);
					error.Context.Add(new ErrorContext(constraintPropertyGrid, "SourceColumns"));
				}
				else if (constraints.SourceColumns.Count != constraints.DestinationColumns.Count)
				{
					error = new ScriptError(Global.GetString(typeof(TableEditForm), "Column mismatch"),
						Global.GetString(typeof(TableEditForm), "Not same number of columns in source and destination for constraint"),
						constraintPage, constraintList, constraints.Tag);
					error.Context.Add(new ErrorContext(constraintPropertyGrid, "DestinationColumns"));
				}
				if (error != null)
				{
					script.Errors.Add(error);
				}
			}
			// IsMerge judges the engine name. A merge engine with a null or empty MergeTables list
			// is an error on the general page.
			if (IsMerge(properties.Engine))
			{
				if (properties.MergeTables == null || properties.MergeTables.Count == 0) 
				{
					script.Errors.Add(new ScriptError(Global.GetString(typeof(TableEditForm), "No Merge Tables"),
						Global.GetString(typeof(TableEditForm), "You need to specify which tables to merge into the merge table"),
						generalPage, propertyGrid, "MergeTables"));
				}
			}

			// Return early with the errors so that no statement is built from an invalid model.
			if (script.Errors.Count > 0)
			{
				return script;
			}

			// Create ok, generate script
			TableTrl trl = new TableTrl(new TrlParser(properties.Schema) { DatabaseObject = properties.Name, Type = "TABLE" }.ToString(), Connection);
			// The XML root carries the engine and the comment as attributes. It travels with the
			// NotificationInfo objects created below.
			XmlDocument xmldoc = new XmlDocument();
			XmlElement root = xmldoc.CreateElement("Table");
			root.SetAttribute("Type", properties.Engine);
			root.SetAttribute("Comment", properties.Comment);
			string tempName;
			// The mysql scheme formats the qualified names in the UNION list.
			TrlScheme scheme = TrlScheme.SchemeHandler("mysql");
			NotificationInfo info;
			// Create path: one CREATE TABLE statement with a column list and trailing table
			// options.
			if (IsCreate)
			{
				info = new NotificationInfo(ObjectActivity.Create, root, trl);
				info.Append("CREATE TABLE ");
				info.Append(Quote(properties.Schema.Name));
				info.Append(".");
				info.Append(Quote(properties.Name));
				info.Append(" (\n  ");

				bool first = true;
				// Columns are read from the list nodes in display order, not from
				// properties.Columns, so moves made with moveUp and moveDown show up in the column
				// order of the statement.
				foreach (TreeListNode columNode in columnList.Nodes)
				{
					if (first)
					{
						first = false;
					}
					else
					{
						info.Append(",\n  ");
					}
					info.Append(ColumnScript((ColumnProperties)columNode.Tag));
				}
				// Each constraint is preceded by a separator with no first-item check. This relies
				// on validation having guaranteed at least one column before it.
				foreach (ConstraintProperties constraint in properties.Constraints)
				{
					info.Append(",\n  ");
					info.Append(constraint.GetScript().ToString());
				}
				// The PRIMARY KEY clause appears only when key columns exist. Names are quoted and
				// joined with ", ".
				if (properties.PrimaryKey.Count > 0)
				{
					info.Append(",\n  PRIMARY KEY (");
					first = true;
					foreach (ITrl pk in properties.PrimaryKey)
					{
						if (first)
						{
							first = false;
						}
						else
						{
							info.Append(", ");
						}
						info.Append(Quote(pk.Name));
					}
					info.Append(")");
				}
				// Worked example: table t in schema s with one column a INT NOT NULL, engine
				// InnoDB and no other options produces "CREATE TABLE s.t (\n   a INT NOT NULL\n)
				// ENGINE = InnoDB ROW_FORMAT = DEFAULT;". The column text has three spaces before
				// it because ColumnScript starts with a space.
				info.Append("\n) ENGINE = ");
				info.Append(properties.Engine);
				if (properties.Comment != null && properties.Comment.Length > 0)
				{
					info.Append(" COMMENT = ");
					info.Append(QuoteString(properties.Comment));
				}
				// The numeric options are written only when greater than zero, so zero means the
				// option is left unset.
				if (properties.AutoIncrement > 0)
				{
					info.Append(" AUTO_INCREMENT = ");
					info.Append(properties.AutoIncrement.ToString());
				}
				if (properties.AverageRowLength > 0)
				{
					info.Append(" AVG_ROW_LENGTH = ");
					info.Append(properties.AverageRowLength.ToString());
				}
				if (properties.MaxRows > 0)
				{
					info.Append(" MAX_ROWS = ");
					info.Append(properties.MaxRows.ToString());
				}
				if (properties.MinRows > 0)
				{
					info.Append(" MIN_ROWS = ");
					info.Append(properties.MinRows.ToString());
				}
				// None leaves INSERT_METHOD out, First and Last map to their keywords, and any
				// other value writes NO.
				if (properties.InsertMethod != InsertMethodEnum.None)
				{
					info.Append(" INSERT_METHOD = ");
					switch (properties.InsertMethod)
					{
						case InsertMethodEnum.First:
							info.Append("FIRST");
							break;
						case InsertMethodEnum.Last:
							info.Append("LAST");
							break;

						default:
							info.Append("NO");
							break;
					}
				}
				if (properties.Password != null && properties.Password.Length > 0) 
				{
					info.Append(" PASSWORD = ");
					info.Append(QuoteString(properties.Password));
				}
				// Tri-state flag: Unspecified leaves the option out, Enable writes 1 and every
				// other state writes 0. PACK_KEYS and DELAY_KEY_WRITE below follow the same rule.
				if (properties.CheckSum != CheckStateEnum.Unspecified)
				{
					info.Append(" CHECKSUM = ");
					if (properties.CheckSum == CheckStateEnum.Enable)
					{
						info.Append("1");
					}
					else
					{
						info.Append("0");
					}
				}
				// ROW_FORMAT is always written on create. Any value other than Dynamic, Fixed or
				// Compressed becomes DEFAULT.
				info.Append(" ROW_FORMAT = ");
				switch (properties.RowFormat)
				{
					case RowFormatEnum.Dynamic:
						info.Append("DYNAMIC");
						break;
					case RowFormatEnum.Fixed:
						info.Append("FIXED");
						break;
					case RowFormatEnum.Compressed:
						info.Append("COMPRESSED");
						break;

					default:
						info.Append("DEFAULT");
						break;
				}
				if (properties.PackKeys != CheckStateEnum.Unspecified)
				{
					info.Append(" PACK_KEYS = ");
					if (properties.PackKeys == CheckStateEnum.Enable)
					{
						info.Append("1");
					}
					else
					{
						info.Append("0");
					}
				}
				if (properties.DelayKeyWrite != CheckStateEnum.Unspecified)
				{
					info.Append(" DELAY_KEY_WRITE = ");
					if (properties.DelayKeyWrite == CheckStateEnum.Enable) 
					{
						info.Append("1");
					}
					else
					{
						info.Append("0");
					}
				}
				if (properties.DataDirectory != null && properties.DataDirectory.Length > 0) 
				{
					info.Append(" DATA DIRECTORY = ");
					info.Append(QuoteString(properties.DataDirectory));
				}
				if (properties.IndexDirectory != null && properties.IndexDirectory.Length > 0) 
				{
					info.Append(" INDEX DIRECTORY = ");
					info.Append(QuoteString(properties.IndexDirectory));
				}
				// The character set and collation names are appended as they are, without quoting.
				if (properties.CharacterSet != null)
				{
					info.Append(" CHARACTER SET ");
					info.Append(properties.CharacterSet.Name);
				}
				if (properties.Collation != null)
				{
					info.Append(" COLLATE ");
					info.Append(properties.Collation.Name);
				}
				// The UNION list depends on IsMergeTable, not on the IsMerge check used in
				// validation. Table names are joined with ", " inside parentheses.
				if (properties.IsMergeTable)
				{
					info.Append(" UNION = (");
					first = true;
					foreach (ITrl trl1 in properties.MergeTables)
					{
						if (first)
						{
							first = false;
						}
						else
						{
							info.Append(", ");
						}
						info.Append(scheme.GetObjectName(trl1, scheme));
					}
					info.Append(")");
				}

				info.Append(";");

				// Only the create notification is added. The script holds a single statement.
				script.NotificationInfo.Add(info);
			}
			else
			{
				// Rename table first
				if (originalProperties.Name != properties.Name ||
					originalProperties.Schema.Name != properties.Schema.Name)
				{
					// A rename is sent as its own statement ahead of the alter, from the baseline
					// schema and name to the current ones. For example, a table old in a, renamed
					// to new in b, gives "ALTER TABLE a.old RENAME b.new;".
					tempName = String.Format("ALTER TABLE {0}.{1}", Quote(originalProperties.Schema.Name), Quote(originalProperties.Name));
					NotificationInfo moveInfo = new NotificationInfo(ObjectActivity.Alter, this.Trl);
					moveInfo.Append(tempName);
					moveInfo.Append(String.Format(" RENAME {0}.{1};\n", Quote(properties.Schema.Name), Quote(properties.Name)));
					script.NotificationInfo.Add(moveInfo);
					
					// After a rename, the main notification uses Create with the new table's
					// object instead of AlterOne.
					info = new NotificationInfo(ObjectActivity.Create, root, trl);
				}
				else
				{
					info = new NotificationInfo(ObjectActivity.AlterOne, root, trl);
				}
				// The prefix is rebuilt from the current names because every following clause runs
				// after any rename.
				tempName = String.Format("ALTER TABLE {0}.{1}", Quote(properties.Schema.Name), Quote(properties.Name));
				// Table-option clauses each begin with a space and share one ALTER prefix with no
				// commas between them.
				StringBuilder sb1 = new StringBuilder();
				// The engine comparison ignores case, so changing innodb to InnoDB emits nothing.
				if (String.Compare(originalProperties.Engine, properties.Engine, true) != 0)
				{
					sb1.Append(" ENGINE = " + properties.Engine);
				}
				// CheckEqual treats null and empty as equal, so a comment going from null to empty
				// emits nothing. Clearing a real comment emits COMMENT = ''.
				if (!CheckEqual(originalProperties.Comment, properties.Comment))
				{
					sb1.Append(" COMMENT = ");
					sb1.Append(QuoteString(properties.Comment ?? String.Empty));
				}
				// AUTO_INCREMENT is emitted whenever the value is nonzero, without comparing it to
				// the baseline.
				if (properties.AutoIncrement != 0)
				{
					sb1.Append(" AUTO_INCREMENT = " + properties.AutoIncrement);
				}
				if (originalProperties.AverageRowLength != properties.AverageRowLength)
				{
					sb1.Append(" AVG_ROW_LENGTH = " + properties.AverageRowLength);
				}
				if (originalProperties.MaxRows != properties.MaxRows)
				{
					sb1.Append(" MAX_ROWS = " + properties.MaxRows);
				}
				if (originalProperties.MinRows != properties.MinRows)
				{
					sb1.Append(" MIN_ROWS = " + properties.MinRows);
				}
				if (originalProperties.InsertMethod != properties.InsertMethod)
				{
					sb1.Append(" INSERT_METHOD = ");
					switch (properties.InsertMethod)
					{
						case InsertMethodEnum.First:
							sb1.Append("FIRST");
							break;
						case InsertMethodEnum.Last:
							sb1.Append("LAST");
							break;

						default: 
							sb1.Append("NO");
							break;
					}
				}
				// The password comparison also uses CheckEqual; a cleared password is sent as an
				// empty quoted string.
				if (!CheckEqual(originalProperties.Password, properties.Password))
				{
					sb1.Append(" PASSWORD = " + QuoteString(properties.Password ?? String.Empty));
				}
				// CHECKSUM is emitted whenever it is specified, without comparing it to the
				// baseline.
				if (properties.CheckSum != CheckStateEnum.Unspecified)
				{
					sb1.Append(" CHECKSUM = ");
					if (properties.CheckSum == CheckStateEnum.Enable)
					{
						sb1.Append("1");
					}
					else
					{
						sb1.Append("0");
					}
				}
				// PACK_KEYS and DELAY_KEY_WRITE are emitted only when specified and different from
				// the baseline.
				if (properties.PackKeys != CheckStateEnum.Unspecified &&
					 properties.PackKeys != originalProperties.PackKeys)
				{
					sb1.Append(" PACK_KEYS = ");
					if (properties.PackKeys == CheckStateEnum.Enable)
					{
						sb1.Append("1");
					}
					else
					{
						sb1.Append("0");
					}
				}
				if (originalProperties.RowFormat != properties.RowFormat)
				{
					sb1.Append(" ROW_FORMAT = ");
					switch (properties.RowFormat)
					{
						case RowFormatEnum.Dynamic:
							sb1.Append("DYNAMIC");
							break;
						case RowFormatEnum.Fixed:
							sb1.Append("FIXED");
							break;
						case RowFormatEnum.Compressed:
							sb1.Append("COMPRESSED");
							break;

						default:
							sb1.Append("DEFAULT");
							break;
					}
				}
				if (properties.DelayKeyWrite != CheckStateEnum.Unspecified &&
					 properties.DelayKeyWrite != originalProperties.DelayKeyWrite)
				{
					sb1.Append(" DELAY_KEY_WRITE = ");
					if (properties.DelayKeyWrite == CheckStateEnum.Enable)
					{
						sb1.Append("1");
					}
					else
					{
						sb1.Append("0");
					}
				}
				if (!CheckEqual(originalProperties.DataDirectory, properties.DataDirectory))
				{
					sb1.Append(" DATA DIRECTORY = ");
					sb1.Append(QuoteString(properties.DataDirectory ?? String.Empty));
				}
				if (!CheckEqual(originalProperties.IndexDirectory, properties.IndexDirectory))
				{
					sb1.Append(" INDEX DIRECTORY = ");
					sb1.Append(QuoteString(properties.IndexDirectory ?? String.Empty));
				}
				if (properties.CharacterSet != null)
				{
					// The character set is compared by name, and a null baseline counts as
					// different. A current value of null emits nothing, so a character set cannot
					// be removed through this clause. COLLATE follows the same rule.
					if (properties.CharacterSet.Name != (originalProperties.CharacterSet != null ? originalProperties.CharacterSet.Name : null))
					{
						sb1.Append(" CHARACTER SET ");
						sb1.Append(properties.CharacterSet.Name);
					}
				}
				if (properties.Collation != null)
				{
					if (properties.Collation.Name != (originalProperties.Collation != null ? originalProperties.Collation.Name : null))
					{
						sb1.Append(" COLLATE ");
						sb1.Append(properties.Collation.Name);
					}
				}
				if (properties.IsMergeTable)
				{
					// Merge tables are compared position by position by Location, so reordering
					// counts as a change: a baseline of [x, y] against a current list of [y, x]
					// rewrites the whole UNION list.
					bool mergeDifferent = false;
					if (originalProperties.MergeTables.Count == properties.MergeTables.Count)
					{
						for (int i = 0; i < properties.MergeTables.Count; i++)
						{
							if (originalProperties.MergeTables[i].Location != properties.MergeTables[i].Location)
							{
								mergeDifferent = true;
								break;
							}
						}
					}
					else
					{
						mergeDifferent = true;
					}
					if (mergeDifferent)
					{
						bool first = true;
						sb1.Append(" UNION = (");
						foreach (ITrl trl1 in properties.MergeTables)
						{
							if (first)
							{
								first = false;
							}
							else
							{
								sb1.Append(", ");
							}
							sb1.Append(scheme.GetObjectName(trl1, scheme));
						}
						sb1.Append(")");
					}
				}

				// start stays true until the "ALTER TABLE s.t" prefix has been written. After
				// that, each group begins with a comma instead of a new prefix.
				bool start = true;
				if (sb1.Length > 0)
				{
					info.Append(tempName);
					info.Append(sb1.ToString());
					start = false;
				}

				// Drop foreign key constraints first
				StringBuilder sb = GetDropConstraintScript();
				// Drops of every baseline foreign key come before column drops and changes.
				// Together with the re-add step further down, every foreign key is dropped and
				// recreated on each alter.
				if (sb.Length > 0)
				{
					if (start)
					{
						start = false;
						info.Append(tempName);
					}
					else
					{
						info.Append(",");
					}
					info.Append(sb.ToString());
				}

				List<string> dropColumns;
				// Drops of columns that are no longer present join the same statement.
				sb = GetDropColumnScript(out dropColumns);
				if (sb.Length > 0)
				{
					if (start)
					{
						start = false;
						info.Append(tempName);
					}
					else
					{
						info.Append(",");
					}
					info.Append(sb.ToString());
				}
				// CHANGE and ADD clauses for changed, moved or new columns join the same
				// statement.
				sb = GetAlterColumnScript();
				if (sb.Length > 0)
				{
					if (start)
					{
						start = false;
						info.Append(tempName);
					}
					else
					{
						info.Append(",");
					}
					info.Append(sb.ToString());
				}

				// Re-add all the foreign constraints
				sb = GetReAddConstraintScript();
				// Foreign keys are re-added in a separate statement: an open statement is closed
				// with ";\n" and a new prefix starts. Example with only a comment change and one
				// key fk: "ALTER TABLE s.t COMMENT = 'x',\n DROP FOREIGN KEY fk;\nALTER TABLE
				// s.t\n ADD <fk>;\n".
				if (sb.Length > 0)
				{
					if (start)
					{
						start = false;
					}
					else
					{
						info.Append(";\n");
					}
					info.Append(tempName);
					info.Append(sb.ToString());
				}
				// The primary key counts as changed when the counts differ or any position holds a
				// different Location.
				bool pkchanged = false;
				if (originalProperties.PrimaryKey.Count != properties.PrimaryKey.Count)
				{
					pkchanged = true;
				}
				else
				{
					for (int i = 0; i < originalProperties.PrimaryKey.Count; i++)
					{
						if (originalProperties.PrimaryKey[i].Location != properties.PrimaryKey[i].Location)
						{
							pkchanged = true;
							break;
						}

					}
				}
				if (pkchanged)
				{
					// The old key is dropped only when the baseline had one, and the new key is
					// added only when the current list is non-empty. Both join whichever statement
					// is open at that point.
					if (originalProperties.PrimaryKey.Count > 0)
					{ 
						if (start)
						{
							info.Append(tempName);
							start = false;
						}
						else
						{
							info.Append(",\n ");
						}
						info.Append(" DROP PRIMARY KEY");
					}
					if (properties.PrimaryKey.Count > 0)
					{
						if (start)
						{
							info.Append(tempName);
							start = false;
						}
						else
						{
							info.Append(",\n ");
						}
						info.Append(" ADD PRIMARY KEY (");
						bool first = true;
						foreach (ITrl pk in properties.PrimaryKey)
						{
							if (first)
							{
								first = false;
							}
							else
							{
								info.Append(", ");
							}
							info.Append(Quote(pk.Name));
						}
						info.Append(")");
					}
				}
				// Close the last open statement. When nothing changed, info stays empty but is
				// still added to the script.
				if (!start)
				{
					info.Append(";\n");
				}
				script.NotificationInfo.Add(info);
			}
			return script;
		}

		/// <summary>
		/// Finds baseline columns whose OriginalName matches no current column's OriginalName, and
		/// drops each one by its baseline Name. Clauses look like "\n DROP x", are joined by
		/// commas, and the dropped names are also returned through dropColumnList.
		/// </summary>
		private StringBuilder GetDropColumnScript(out List<string> dropColumnList)
		{
			dropColumnList = new List<string>();
			StringBuilder sb = new StringBuilder();
			foreach (ColumnProperties col in originalProperties.Columns)
			{
				// found stays true only while no current column claims this baseline column.
				bool found = true;
				foreach (ColumnProperties col1 in properties.Columns)
				{
					if (col1.OriginalName == col.OriginalName)
					{
						found = false;
						break;
					}
				}
				if (found)
				{
					if (dropColumnList.Count > 0)
					{
						sb.Append(",");
					}
					sb.AppendFormat("\n DROP {0}", Quote(col.Name));
					dropColumnList.Add(col.Name);
				}
			}
			return sb;
		}

		/// <summary>
		/// Builds CHANGE and ADD clauses by walking the displayed rows against a working copy of
		/// the baseline order. Trace: baseline [a, b, c] shown as [b, a, c] with unchanged
		/// definitions. Row b has no predecessor, but its baseline predecessor is a, so the result
		/// is "CHANGE b b INT FIRST" and the copy becomes [b, a, c]. Rows a and c then match their
		/// predecessors, so they emit nothing.
		/// </summary>
		private StringBuilder GetAlterColumnScript()
		{
			StringBuilder sb = new StringBuilder();
			// Create dummy list we can alter as we go along
			LinkedList<ColumnProperties> cols = new LinkedList<ColumnProperties>();
			// Seed the working list with the baseline columns that some current column still maps
			// to, kept in baseline order.
			foreach (ColumnProperties original in originalProperties.Columns)
			{
				foreach (ColumnProperties col in properties.Columns)
				{
					if (col.OriginalName == original.Name)
					{
						cols.AddLast(original);
						break;
					}
				}
			}
			foreach (TreeListNode node in columnList.Nodes)
			{
				ColumnProperties col = node.Tag as ColumnProperties;
				string prop = ColumnScript(col);
				// last is the OriginalName of the row above, or null for the first row.
				string last = node.PrevNode == null ? null : ((ColumnProperties)node.PrevNode.Tag).OriginalName;
				LinkedListNode<ColumnProperties> origNode = Find(cols, col.OriginalName);
				if (origNode != null)
				{
					string temp = ColumnScript(origNode.Value);
					string prevTemp = origNode.Previous == null ? null : origNode.Previous.Value.OriginalName;
					// Comparing the generated definition text catches any change in name, type,
					// options, nullability, default or comment.
					bool diffDef = temp != prop;
					bool diffOrder = prevTemp != last;
					if (diffOrder || diffDef)
					{
						if (sb.Length > 0)
						{
							sb.Append(",");
						}
						// CHANGE names the baseline column and then gives the full new definition,
						// so renaming a to b gives "CHANGE a b INT NOT NULL".
						sb.AppendFormat("\n CHANGE {0}{1}", Quote(origNode.Value.Name), prop);
						if (diffOrder)
						{
							// The working list is updated so that later rows compare against the
							// order already produced by the clauses above.
							cols.Remove(origNode);
							if (node.PrevNode == null)
							{
								sb.Append(" FIRST");
								cols.AddFirst(col);
							}
							else
							{
								LinkedListNode<ColumnProperties> lastNode = Find(cols, last);
								// AFTER is written only when the predecessor is found in the
								// working list. Otherwise the clause carries no position.
								if (lastNode != null && lastNode.List.Count > 0)
								{
									sb.AppendFormat(" AFTER {0}", Quote(lastNode.Value.Name));
									cols.AddAfter(lastNode, col);
								}
							}
						}
					}
				}
				else
				{
					// A row with no baseline match is a new column. It is added with FIRST or
					// AFTER its predecessor, and the working list is updated the same way.
					if (sb.Length > 0)
					{
						sb.Append(",");
					}
					sb.AppendFormat("\n ADD{0}", prop);
					if (node.PrevNode == null)
					{
						sb.Append(" FIRST");
						cols.AddFirst(col);
					}
					else
					{
						LinkedListNode<ColumnProperties> lastNode = Find(cols, last);
						if (lastNode != null && lastNode.List.Count > 0)
						{
							sb.AppendFormat(" AFTER {0}", Quote(lastNode.Value.Name));
							cols.AddAfter(lastNode, col);
						}
					}
				}
			}

			return sb;
		}

		/// <summary>
		/// Linear scan that returns the first node whose Value.Name equals name. It returns null
		/// for a null list or when nothing matches.
		/// </summary>
		private LinkedListNode<ColumnProperties> Find(LinkedList<ColumnProperties> list, string name)
		{
			if (list == null)
			{
				return null;
			}
			for (LinkedListNode<ColumnProperties> node = list.First; node != null; node = node.Next)
			{
				if (node.Value.Name == name)
				{
					return node;
				}
			}
			return null;
		}

		/// <summary>
		/// Renders " name TYPE[options][ NOT NULL][ DEFAULT d][ COMMENT 'c']" with a leading space.
		/// The same text is used in CREATE statements and for the definition comparison in
		/// GetAlterColumnScript.
		/// </summary>
		private static string ColumnScript(ColumnProperties col)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(" ");
			sb.Append(Quote(col.Name));
			sb.Append(" ");
			sb.Append(col.Datatype);
			sb.Append(col.Options);
			if (col.NotNull)
			{
				sb.Append(" NOT NULL");
			}
			if (!String.IsNullOrEmpty(col.DefaultValue))
			{
				sb.Append(" DEFAULT ");
                // For a TIMESTAMP column, CURRENT_TIMESTAMP and 0 are written unquoted after
                // whitespace is normalised and the text is upper-cased. For example, "
                // current_timestamp " becomes CURRENT_TIMESTAMP.
                string normalized = Global.SimplifyWhitespace(col.DefaultValue).Trim().ToUpper();
                if (String.Compare(col.Datatype, "TIMESTAMP", true) == 0 &&
                    (normalized == "CURRENT_TIMESTAMP" || normalized == "0"))
				{
                    sb.Append(normalized);
				}
				else
				{
					// Every other default is quoted, so a default of 5 on an INT column is written
					// as '5'.
					sb.Append(QuoteString(col.DefaultValue));
				}
			}
			if (!String.IsNullOrEmpty(col.Comment))
			{
				sb.Append(" COMMENT ");
				sb.Append(QuoteString(col.Comment));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Drops every baseline foreign key by name, changed or not, as comma-joined "\n DROP
		/// FOREIGN KEY n" clauses.
		/// </summary>
		private StringBuilder GetDropConstraintScript()
		{
			StringBuilder sb = new StringBuilder();

			foreach (ConstraintProperties constraint in originalProperties.Constraints)
			{
				if (sb.Length > 0)
				{
					sb.Append(",");
				}
				sb.AppendFormat("\n DROP FOREIGN KEY {0}", Quote(constraint.Name));
			}
			return sb;
		}

		/// <summary>
		/// Adds back every current constraint using its own generated script, as comma-joined "\n
		/// ADD ..." clauses.
		/// </summary>
		private StringBuilder GetReAddConstraintScript()
		{
			StringBuilder sb = new StringBuilder();

			foreach (ConstraintProperties constraint in properties.Constraints)
			{
				if (sb.Length > 0)
				{
					sb.Append(",");
				}
				sb.AppendFormat("\n ADD {0}", constraint.GetScript().ToString());
			}
			return sb;
		}

		/// <summary>
		/// An identifier is quoted only when the mysql scheme reports that it needs quoting.
		/// Otherwise it is returned unchanged.
		/// </summary>
		private static string Quote(string name)
		{
			TrlScheme scheme = TrlScheme.SchemeHandler("mysql");

			if (scheme.NeedsQuoteInSql(null, name))
			{
				return scheme.Quote(null, name, true);
			}
			return name;
		}

		/// <summary>
		/// The mode is lower-cased and underscores become spaces, so "SET_NULL" reads as "set null"
		/// and maps to SetNull. Any unmatched string, such as "restrict", yields Restrict. Callers
		/// pass only non-empty modes.
		/// </summary>
		private static ConstraintActionEnum DecodeMode(string mode)
		{
			switch (mode.ToLower().Replace('_', ' '))
			{
				case "cascade": return ConstraintActionEnum.Cascade;
				case "set null": return ConstraintActionEnum.SetNull;
				case "no action": return ConstraintActionEnum.NoAction;
				case "set default": return ConstraintActionEnum.SetDefault;
			}
			// Default is RESTRICT
			return ConstraintActionEnum.Restrict;
		}

		#endregion // Script

		#region Events
		/// <summary>
		/// Initialize the view
		/// </summary>
		protected override void Initialize()
		{
			// Generate default properties
			properties = new TableProperties(Connection);
			// The table-type list is the engine combo's source. A type flagged Default sets the
			// starting engine, and if several are flagged, the last one in the list wins.
			engineEdit.Trl = TrlScheme.CreateTrl(Connection.TypeTrl.Location + "TABLETYPES", Connection);
			ITrlList types = engineEdit.Trl as ITrlList;
			foreach (TableTypeTrl type in types.GetTrls())
			{
				if (type.Default)
				{
					properties.Engine = type.Name;
				}
			}
			// Column types fill the datatype combo as TrlNameHolder items. If the lookup does not
			// yield a list, the combo stays empty.
			ITrlList ctrls = TrlScheme.CreateTrl(Connection.TypeTrl.Location + "COLUMNTYPES", Connection) as ITrlList;
			if (ctrls != null)
			{
				foreach (ITrl trl1 in ctrls.GetTrls())
				{
					repositoryItemDatatype.Items.Add(new TrlNameHolder(trl1));
				}
			}

			// Create path: the schema comes from DefaultSchema, and one blank column is added
			// straight away.
			if (IsCreate)
			{
				TrlParser parser = new TrlParser(properties.SchemaContext);
				parser.Schema = DefaultSchema;
				properties.Schema = TrlScheme.CreateTrl(parser.ToString(), Connection);
				AddColumn(null, EventArgs.Empty);
			}
			else
			{
				// Is Show
				ShowTrl trl = (ShowTrl) TrlScheme.CreateTrl(Trl.Location + "/SCRIPT");
				// The parser of the script object supplies the schema and the table name. It is
				// reused below to build column locations.
				TrlParser parser = new TrlParser(trl);
				properties.Schema = new DatabaseTrl(Connection.SchemaTrl.Location + "/" + TrlParser.Encode(parser.Schema), Connection);
				properties.Name = parser.DatabaseObject;
				// Each chunk of the table's script source is parsed into XML with qualified names.
				// Every XPath query below reads that XML.
				foreach (Parser.IParserChunk chunk in ((Connection)Connection).Parser.Chunks(Dov.ScriptViewControl.Source(trl)))
				{
					var doc = chunk.ParseInfo(QP5.ParseInfoFlag.GenerateQualifiedNames);
					// Each foreign-key constraint becomes a ConstraintProperties object tied to
					// the model.
					foreach (XmlElement ele in doc.SelectNodes("/PARSEINFO/CHUNK/CREATE/TABLE/CONSTRAINT[@type='foreign_key']"))
					{
						ConstraintProperties constraint = new ConstraintProperties(properties);
						XmlElement namenode = ele.SelectSingleNode("QNAME") as XmlElement;
						if (namenode != null)
						{
							string name = namenode.GetAttribute("value");
							// Outer backticks are stripped, so `fk1` becomes fk1. The length check
							// stops a lone backtick from being cut.
							if (name.StartsWith("`") && name.EndsWith("`") && name.Length >= 2)
							{
								name = name.Substring(1, name.Length - 2);
							}
							constraint.Name = name;
						}
						// For a quoted reference, the outer backticks are stripped and the text is
						// split at "`.`", so `db`.`t` gives schema db and table t. An unquoted
						// db.t is split at the first dot. Without a separator, the table's own
						// schema is used.
						string referenced = ((XmlElement)ele.SelectSingleNode("REFERENCES/QNAME")).GetAttribute("value");
						string refSchema = properties.Schema.Name;
						if (referenced.StartsWith("`") && referenced.EndsWith("`") && referenced.Length >= 2)
						{
							referenced = referenced.Substring(1, referenced.Length - 2);
							int i = referenced.IndexOf("`.`");
							if (i >= 0)
							{
								refSchema = referenced.Substring(0, i);
								referenced = referenced.Substring(i+3);
							}
						}
						else
						{
							int i = referenced.IndexOf(".");
							if (i >= 0)
							{
								refSchema = referenced.Substring(0, i);
								referenced = referenced.Substring(i + 1);
							}
						}
						constraint.DestinationSchema = new DatabaseTrl(Connection.SchemaTrl.Location + "/" + TrlParser.Encode(refSchema), Connection);
						constraint.DestinationTable = new TableTrl(Connection.TypeTrl.Location + "TABLE/" + TrlParser.Encode(refSchema) + "/" + TrlParser.Encode(referenced), Connection);
						TrlCollection collection = new TrlCollection();
						foreach (XmlElement col in ele.SelectNodes("COLUMN_LIST/COLUMN/QNAME"))
						{
							string colName = col.GetAttribute("value");
							if (colName.StartsWith("`") && colName.EndsWith("`") && colName.Length >= 2)
							{
								colName = colName.Substring(1, colName.Length - 2);
							}
							// Source columns are built under this table through the parser's Extra
							// path. Destination columns are built under the destination table's
							// location.
							parser.Extra = new string[] { "COLUMNS", colName };
							collection.Add(new ColumnTrl(parser.ToString(), null, null, false, false, Connection));
						}
						constraint.SourceColumns = collection;
						collection = new TrlCollection();
						foreach (XmlElement col in ele.SelectNodes("REFERENCES/COLUMN_LIST/COLUMN/QNAME"))
						{
							string colName = col.GetAttribute("value");
							if (colName.StartsWith("`") && colName.EndsWith("`") && colName.Length >= 2)
							{
								colName = colName.Substring(1, colName.Length - 2);
							}
							collection.Add(new ColumnTrl(constraint.DestinationTable.Location + "/COLUMNS/" + TrlParser.Encode(colName), null, null, false, false, Connection));
						}
						constraint.DestinationColumns = collection;
						// ON UPDATE and ON DELETE are set only when the clause is present with a
						// non-empty mode. Otherwise the constraint keeps its defaults.
						XmlElement action = ele.SelectSingleNode("REFERENCES/ON_UPDATE") as XmlElement;
						if (action != null)
						{
							string mode = action.GetAttribute("mode");
							if (mode != null && mode.Length > 0)
							{
								constraint.OnUpdate = DecodeMode(mode);
							}
						}
						action = ele.SelectSingleNode("REFERENCES/ON_DELETE") as XmlElement;
						if (action != null)
						{
							string mode = action.GetAttribute("mode");
							if (mode != null && mode.Length > 0)
							{
								constraint.OnDelete = DecodeMode(mode);
							}
						}
						properties.Constraints.Add(constraint);
					}
					foreach (XmlElement ele in doc.SelectNodes("/PARSEINFO/CHUNK/CREATE/TABLE/CONSTRAINT[@type='primary_key']/COLUMN_LIST/COLUMN/QNAME"))
					{
						string name = ele.GetAttribute("value");
						if (name.StartsWith("`") && name.EndsWith("`") && name.Length >= 2)
						{
							name = name.Substring(1, name.Length - 2);
						}
						// Primary-key columns are stored as TEMP-location objects keyed by column
						// name, the same form that CreateTempTrlLocation produces.
						properties.PrimaryKey.Add(new BaseSqlTrl(Connection.TypeTrl.Location + "TEMP/" + TrlParser.Encode(name)));
					}

					XmlNodeList cols = doc.SelectNodes("/PARSEINFO/CHUNK/CREATE/TABLE/COLUMN_SPEC");
					foreach (XmlElement col in cols)
					{
						ColumnProperties c = new ColumnProperties(Connection);
						XmlElement element = (XmlElement)col.SelectSingleNode("QNAME");
						// Name and OriginalName start equal. The ALTER diffs key on OriginalName,
						// so it has to keep the parsed name.
						string name = MySQLScheme.UnquoteIdentifier(element.GetAttribute("value"));
						c.Name = c.OriginalName = name;

						// The datatype comes from TYPE/QNAME when that node is present.
						element = (XmlElement)col.SelectSingleNode("TYPE/QNAME");
						if (element != null)
						{
							c.DatatypeTrl = CreateDatatype(element.GetAttribute("value"));
						}
						else
						{
							// Otherwise a TYPE with a cat attribute names the type, and its
							// literals are joined with ", " into Values, so literals a and b give
							// "a, b".
							element = col.SelectSingleNode("TYPE") as XmlElement;
							if (element != null && element.HasAttribute("cat"))
							{
								c.DatatypeTrl = CreateDatatype(element.GetAttribute("cat"));
								StringBuilder extra = new StringBuilder();
								foreach (XmlElement lit in element.SelectNodes("LITERAL"))
								{
									if (extra.Length > 0)
									{
										extra.Append(", ");
									}
									extra.Append(lit.GetAttribute("value"));
								}
								if (extra.Length > 0)
								{
									c.Values = extra.ToString();
								}
							}
						}
						// Runs only when neither branch above set a datatype. Literals are then
						// joined with "," and wrapped in parentheses, so a and b give "(a,b)".
						if (c.DatatypeTrl == null)
						{
							element = (XmlElement)col.SelectSingleNode("TYPE");
							c.DatatypeTrl = CreateDatatype(element.GetAttribute("cat"));
							bool first = true;
							foreach (XmlElement lit in element.SelectNodes("LITERAL"))
							{
								if (first)
								{
									first = false;
								}
								else
								{
									c.Values += ",";
								}
								c.Values += lit.GetAttribute("value");
							}
							if (c.Values != null)
							{
								c.Values = "(" + c.Values + ")";
							}
						}


						// Size and scale are parsed with invariant number formatting.
						element = (XmlElement)col.SelectSingleNode("TYPE/SIZE");
						if (element != null)
						{
							c.Length = int.Parse(element.GetAttribute("value"), System.Globalization.NumberFormatInfo.InvariantInfo);
						}
						element = (XmlElement)col.SelectSingleNode("TYPE/SCALE");
						if (element != null)
						{
							c.Decimals = int.Parse(element.GetAttribute("value"), System.Globalization.NumberFormatInfo.InvariantInfo);
						}
						element = (XmlElement)col.SelectSingleNode("CONSTRAINT");
						// Only the first CONSTRAINT child is read. NotNull is true when its type
						// is not_null.
						c.NotNull = (element != null && element.GetAttribute("type") == "not_null");

						foreach (XmlElement ele in col.SelectNodes("IDENTITY"))
						{
							if (ele.GetAttribute("auto_increment") == "true")
							{
								c.AutoIncrement = true;
							}
						}
						// Type tokens set the unsigned, zerofill and binary flags. Unknown tokens
						// are ignored.
						foreach (XmlElement ele in col.SelectNodes("TYPE/TOKEN"))
						{
							switch (ele.GetAttribute("value"))
							{
								case "unsigned":
									c.Unsigned = true;
									break;
								case "zerofill":
									c.ZeroFill = true;
									break;
								case "binary":
									c.Binary = true;
									break;
							}
						}
						element = (XmlElement)col.SelectSingleNode("COMMENT_CLAUSE/LITERAL");
						if (element != null)
						{
							c.Comment = element.GetAttribute("value");
							c.Comment = UnquoteString(c.Comment);
						}
						if (col.SelectNodes("ON_COLUMN_UPDATE").Count > 0)
						{
							c.OnUpdateCurrentTimestamp = true;
						}
						// The default comes from a literal or a name. The text null means no
						// default, and other values have their quotes removed.
						element = (XmlElement)col.SelectSingleNode("DEFAULT/LITERAL|DEFAULT/QNAME");
						if (element != null)
						{
							c.DefaultValue = element.GetAttribute("value");
							if (c.DefaultValue == "null")
							{
								c.DefaultValue = null;
							}
							else
							{
								c.DefaultValue = UnquoteString(c.DefaultValue);
							}
						}
						properties.Columns.Add(c);
					}
					TrlCollection collection1 = new TrlCollection();
					string defSchema = properties.Schema.Name;
					parser.Extra = null;
					// Each UNION entry is split into schema and table. Entries without a schema
					// use the table's own schema.
					foreach (XmlElement ele in doc.SelectNodes("/PARSEINFO/CHUNK/CREATE/TABLE/TABLE_UNION/QNAME"))
					{
						string table = ele.GetAttribute("value");
						string schema = defSchema;
						string tab;
						if (table.StartsWith("`"))
						{
							// For `s`.`t`, i is 2, so schema is "s" and table is the one character
							// after "`.`", "t". A single quoted name only has its backticks
							// stripped.
							int i = table.IndexOf("`.`");
							if (i >= 0)
							{
								schema = table.Substring(1, i - 1);
								tab = table.Substring(i + 3, table.Length - i - 4);
							}
							else
							{
								tab = table.Substring(1, table.Length - 2);
							}
						}
						else
						{
							int i = table.IndexOf(".");
							if (i >= 0)
							{
								schema = table.Substring(0, i);
								tab = table.Substring(i + 1);
							}
							else
							{
								tab = table;
							}
						}
						parser.Schema = schema;
						parser.DatabaseObject = tab;
						collection1.Add(new TableTrl(parser.ToString(), Connection));
                     }
					properties.MergeTables = collection1;

					// Check the rest of the options
					XmlElement opt = doc.SelectSingleNode("/PARSEINFO/CHUNK/CREATE/TABLE/TABLE_ENGINE") as XmlElement;
					if (opt != null)
					{
						properties.Engine = opt.GetAttribute("type");
					}
					opt = doc.SelectSingleNode("/PARSEINFO/CHUNK/CREATE/TABLE/CHARACTER_SET") as XmlElement;
					if (opt != null)
					{
						// A character set is set only when it is not marked as the default. The
						// collation also needs a character set, because its location is built
						// under it.
						if (opt.GetAttribute("default") != "true")
						{
							properties.CharacterSet = new CollationListTrl(Connection.TypeTrl.Location + "CHARACTERSETS/" + ((XmlElement) opt.SelectSingleNode("QNAME")).GetAttribute("value"), Connection);
						}
					}
					opt = doc.SelectSingleNode("/PARSEINFO/CHUNK/CREATE/TABLE/COLLATION") as XmlElement;
					if (opt != null) 
					{
						if (opt.GetAttribute("default") != "true" && properties.CharacterSet != null)
						{
							properties.Collation = new TableTypeTrl(properties.CharacterSet.Location + "/" + ((XmlElement)opt.SelectSingleNode("QNAME")).GetAttribute("value"), Connection);
						}
					}
					opt = doc.SelectSingleNode("/PARSEINFO/CHUNK/CREATE/TABLE/PACK_KEYS") as XmlElement;
					if (opt != null)
					{
						// Values other than 1 and 0 leave PACK_KEYS, CHECKSUM and DELAY_KEY_WRITE
						// unspecified.
						switch (opt.GetAttribute("value"))
						{
							case "1":
								properties.PackKeys = CheckStateEnum.Enable;
								break;
							case "0":
								properties.PackKeys = CheckStateEnum.Disable;
								break;
						}
					}
					opt = doc.SelectSingleNode("/PARSEINFO/CHUNK/CREATE/TABLE/COMMENT_CLAUSE/LITERAL") as XmlElement;
					if (opt != null)
					{
						properties.Comment = opt.GetAttribute("value");
						properties.Comment = UnquoteString(properties.Comment);
					}
					opt = doc.SelectSingleNode("/PARSEINFO/CHUNK/CREATE/TABLE/AVERAGE_LENGTH") as XmlElement;
					if (opt != null)
					{
						properties.AverageRowLength = decimal.Parse(opt.GetAttribute("value"));
					}
					opt = doc.SelectSingleNode("/PARSEINFO/CHUNK/CREATE/TABLE/MAX_ROWS") as XmlElement;
					if (opt != null)
					{
						properties.MaxRows = decimal.Parse(opt.GetAttribute("value"));
					}
					opt = doc.SelectSingleNode("/PARSEINFO/CHUNK/CREATE/TABLE/MIN_ROWS") as XmlElement;
					if (opt != null)
					{
						properties.MinRows = decimal.Parse(opt.GetAttribute("value"));
					}
					opt = doc.SelectSingleNode("/PARSEINFO/CHUNK/CREATE/TABLE/CHECKSUM") as XmlElement;
					if (opt != null)
					{
						switch (opt.GetAttribute("value"))
						{
							case "1":
								properties.CheckSum = CheckStateEnum.Enable;
								break;
							case "0":
								properties.CheckSum = CheckStateEnum.Disable;
								break;
						}
					}
					opt = doc.SelectSingleNode("/PARSEINFO/CHUNK/CREATE/TABLE/DELAY_KEY_WRITE") as XmlElement;
					if (opt != null)
					{
						switch (opt.GetAttribute("value"))
						{
							case "1":
								properties.DelayKeyWrite = CheckStateEnum.Enable;
								break;
							case "0":
								properties.DelayKeyWrite = CheckStateEnum.Disable;
								break;
						}
					}
					opt = doc.SelectSingleNode("/PARSEINFO/CHUNK/CREATE/TABLE/DATA_DIRECTORY") as XmlElement;
					if (opt != null)
					{
						properties.DataDirectory = opt.GetAttribute("value");
					}
					opt = doc.SelectSingleNode("/PARSEINFO/CHUNK/CREATE/TABLE/INDEX_DIRECTORY") as XmlElement;
					if (opt != null)
					{
						properties.IndexDirectory = opt.GetAttribute("value");
					}
					opt = doc.SelectSingleNode("/PARSEINFO/CHUNK/CREATE/TABLE/PASSWORD") as XmlElement;
					if (opt != null)
					{
						properties.Password = opt.GetAttribute("value");
					}
					opt = doc.SelectSingleNode("/PARSEINFO/CHUNK/CREATE/TABLE/INSERT_METHOD") as XmlElement;
					if (opt != null)
					{
						string method = opt.GetAttribute("value");
						// Only first and last are recognised, in any case. Other methods leave the
						// default in place.
						switch (method.ToLower())
						{
							case "first":
								properties.InsertMethod = InsertMethodEnum.First;
								break;
							case "last":
								properties.InsertMethod = InsertMethodEnum.Last;
								break;
						}
					}
					opt = doc.SelectSingleNode("/PARSEINFO/CHUNK/CREATE/TABLE/ROW_FORMAT") as XmlElement;
					if (opt != null)
					{
						string method = opt.GetAttribute("value");
						switch (method.ToLower())
						{
							case "dynamic":
								properties.RowFormat = RowFormatEnum.Dynamic;
								break;
							case "fixed":
								properties.RowFormat = RowFormatEnum.Fixed;
								break;
							case "compressed":
								properties.RowFormat = RowFormatEnum.Compressed;
								break;
						}
					}
					((IDisposable)chunk).Dispose();
				}
				// The clone is taken after every chunk has been read and before any row is built,
				// so the baseline equals the parsed table.
				originalProperties = (TableProperties) properties.Clone();

				// Add columns
				foreach (ColumnProperties col in properties.Columns)
				{
					// Each row and its column are linked both ways, and the column's update
					// handler keeps the row current.
					TreeListNode node = columnList.AppendNode(new object[] { col.Name, col.Datatype, col.NotNull }, null);
					node.Tag = col;
					col.Tag = node;
					col.CommonUpdated += new EventHandler(ColumnPropertiesUpdated);
				}
				// Focus the first row. If it already has focus, no change event will fire, so the
				// handler is called directly to load the property grid and set the move buttons.
				if (columnList.Nodes.FirstNode != null)
				{
					if (columnList.FocusedNode == columnList.Nodes.FirstNode)
					{
						columnList_FocusedNodeChanged(this, null);
					}
					else
					{
						columnList.FocusedNode = columnList.Nodes.FirstNode;
					}
				}
				// Add constraints
				foreach (ConstraintProperties constraint in properties.Constraints)
				{
					// Constraint rows are linked the same way and registered with the form.
					TreeListNode node = constraintList.AppendNode(new object[] { constraint.Name, constraint.SourceDescription, constraint.DestinationDescription }, null);
					constraint.CommonUpdated += new EventHandler(ConstraintCommonUpdated);
					node.Tag = constraint;
					constraint.Tag = node;
					RegisterObject(constraint);
				}
				if (constraintList.Nodes.FirstNode != null)
				{
					if (constraintList.FocusedNode == constraintList.Nodes.FirstNode)
					{
						constraintList_FocusedNodeChanged(null, null);
					}
					else
					{
						constraintList.FocusedNode = constraintList.Nodes.FirstNode;
					}
				}
			}

			// Both paths end here: register the model, bind the general grid and push the name and
			// engine into their editors.
			RegisterObject(properties);
			propertyGrid.SelectedObject = properties;
			nameEdit.EditValue = properties.Name;
			engineEdit.EditValue = properties.Engine;
			// The engine is applied once by hand and the handler is subscribed afterwards, so
			// setting EditValue just above cannot raise the merge confirmation.
			engineEdit_EditValueChanged(null, null);
			engineEdit.EditValueChanged += new EventHandler(engineEdit_EditValueChanged);
		}

		/// <summary>
		/// Looks up the upper-cased name among the column types. An unknown name gets a placeholder
		/// type rather than null.
		/// </summary>
		private ITrl CreateDatatype(string s)
		{
			s = s.ToUpper();
			ColumnTypeListTrl trl = new ColumnTypeListTrl(Connection.TypeTrl + "COLUMNTYPES", Connection);
			foreach (ITrl type in trl.GetTrls())
			{
				if (type.Name == s)
				{
					return type;
				}
			}
			return ColumnTypeListTrl.UnknownTypeTrl(s, Connection);
		}

		/// <summary>
		/// Strips one pair of outer single quotes and then removes every backslash, so 'a\'b'
		/// becomes a'b. Text without outer quotes is returned untouched.
		/// </summary>
		private static string UnquoteString(string str)
		{
			if (str.Length >= 2 && str.StartsWith("'") && str.EndsWith("'"))
			{
				str = str.Substring(1, str.Length - 2);
				return str.Replace("\\", "");
			}
			return str;
		}

		/// <summary>
		/// Creates a blank column, registers it, and links it to a new row. If the new row already
		/// has focus, the focus handler is called directly, since no change event will fire. Focus
		/// then returns to the list.
		/// </summary>
		private void AddColumn(object sender, EventArgs e)
		{
			ColumnProperties prop = new ColumnProperties(Connection);
			RegisterObject(prop);
			properties.Columns.Add(prop);
			TreeListNode node = columnList.AppendNode(new object[] { prop.Name, prop.Datatype, prop.NotNull }, null);
			node.Tag = prop;
			prop.Tag = node;
			prop.CommonUpdated += new EventHandler(ColumnPropertiesUpdated);
			if (columnList.FocusedNode == node)
			{
				columnList_FocusedNodeChanged(sender, null);
			}
			else
			{
				columnList.FocusedNode = node;
			}
			columnList.Focus();
		}

		/// <summary>
		/// Commit any pending cell edit first so that the removed row's values are final.
		/// </summary>
		private void removeColumnButton_Click(object sender, EventArgs e)
		{
			// Remove focused column
			columnList.EndCurrentEdit();
			TreeListNode node = columnList.FocusedNode;

			if (node != null)
			{
				// Focus moves to the next row, or to the previous one at the end of the list,
				// before this row is removed.
				if (node.NextVisibleNode != null)
				{
					columnList.FocusedNode = node.NextVisibleNode;
				}
				else
				{
					columnList.FocusedNode = node.PrevVisibleNode;
				}
				ColumnProperties prop = node.Tag as ColumnProperties;
				prop.CommonUpdated -= new EventHandler(ColumnPropertiesUpdated);
				UnregisterObject(prop);
				columnList.Nodes.Remove(node);
				if (prop.Name != null && prop.Name.Length > 0)
				{
					// A named column is reported as renamed to nothing under its TEMP location.
					OnRenamedTrl(this, new RenamedTrlArgs(CreateTempTrlLocation(prop.Name), null));
				}
				properties.Columns.Remove(prop);
				columnList.Focus();
			}
		}

		/// <summary>
		/// Builds the TEMP location for a column name, the same form used for primary-key entries,
		/// so rename reports can refer to those entries.
		/// </summary>
		private string CreateTempTrlLocation(string name)
		{
			return Connection.TypeTrl.Location + "TEMP/" + TrlParser.Encode(name);
		}
		#region Event handling
		/// <summary>
		/// Copies model changes into the row. CellValueChanged is unhooked while this runs so that
		/// writing cells is not read back as a user edit.
		/// </summary>
		private void ColumnPropertiesUpdated(object sender, EventArgs e)
		{
			// First Remove event so we will not recegnize this as a changed from the UI
			columnList.CellValueChanged -= new CellValueChangedEventHandler(columnList_CellValueChanged);
			ColumnProperties col = (ColumnProperties)sender;
			TreeListNode node = (TreeListNode)col.Tag;
			// A name change is reported as a TEMP-location rename, from the row's old text to the
			// new name, before the cell is updated. Constraint source columns are then renamed as
			// well.
			if ((string)node[0] != col.Name)
			{
				OnRenamedTrl(this, new RenamedTrlArgs(CreateTempTrlLocation((string)node[0]), CreateTempTrlLocation(col.Name)));
				node[0] = col.Name;
				UpdateForeignKeyColumns(col);
			}
			node[1] = col.Datatype;
			node[2] = col.NotNull;

			columnList.CellValueChanged += new CellValueChangedEventHandler(columnList_CellValueChanged);
		}

		/// <summary>
		/// The grid shows the focused column. Move up is disabled on the first row and move down on
		/// the last; with no focused row, both are disabled.
		/// </summary>
		private void columnList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			if (columnList.FocusedNode != null && columnList.FocusedNode.Tag != null)
			{
				ColumnProperties prop = columnList.FocusedNode.Tag as ColumnProperties;
				moveUp.Enabled = columnList.FocusedNode != columnList.Nodes.FirstNode;
				moveDown.Enabled = columnList.FocusedNode != columnList.Nodes.LastNode;
				columnPropertyGrid.SelectedObject = prop;
			}
			else
			{
				moveUp.Enabled = moveDown.Enabled = false;
			}
		}

		/// <summary>
		/// The target is the index above the focused row. MoveIndex then swaps the first two rows
		/// from that index down.
		/// </summary>
		private void moveUp_Click(object sender, EventArgs e)
		{
			TreeListNode node = columnList.FocusedNode;
			if (node != null)
			{
				int pos = columnList.Nodes.IndexOf(columnList.FocusedNode) - 1;
				if (pos >= 0)
				{
					MoveIndex(node, pos);
				}
			}
		}

		/// <summary>
		/// Passes the focused row's own index, so MoveIndex swaps it with the row below.
		/// </summary>
		private void moveDown_Click(object sender, EventArgs e)
		{
			TreeListNode node = columnList.FocusedNode;
			if (node != null)
			{
				int pos = columnList.Nodes.IndexOf(columnList.FocusedNode);
				if (pos >= 0)
				{
					MoveIndex(node, pos);
				}
			}
		}

		/// <summary>
		/// Rebuilds the list from index onward: the second row is put first, the rest follow in
		/// order, and each row is re-appended with its Tag links repointed. Trace: [A, B, C, D]
		/// with index 1 collects [C, B, D] and ends as [A, C, B, D].
		/// </summary>
		private void MoveIndex(TreeListNode selectedNode, int index)
		{
			columnList.BeginUnboundLoad();
			// The focus handler is unhooked during the rebuild and called once at the end, so the
			// transient focus changes do not reach the grid.
			columnList.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(columnList_FocusedNodeChanged);
			ArrayList al = new ArrayList();
			for (int i = index; i < columnList.Nodes.Count; i++)
			{
				if (al.Count == 1)
				{
					al.Insert(0, columnList.Nodes[i]);
				}
				else
				{
					al.Add(columnList.Nodes[i]);
				}
			}
			foreach (TreeListNode node in al)
			{
				TreeListNode newNode = columnList.AppendNode(new object[] { node[0], node[1], node[2] }, null);
				ColumnProperties prop = (ColumnProperties)node.Tag;
				newNode.Tag = node.Tag;
				prop.Tag = newNode;
				if (node == selectedNode)
				{
					selectedNode = newNode;
				}
				columnList.Nodes.Remove(node);
			}

			columnList.FocusedNode = selectedNode;
			columnList.FocusedNodeChanged += new FocusedNodeChangedEventHandler(columnList_FocusedNodeChanged);
			columnList_FocusedNodeChanged(null, null);
			columnList.EndUnboundLoad();
		}


		private void engineEdit_EditValueChanged(object sender, EventArgs e)
		{
			string engine = engineEdit.EditValue as string;
			if (engine != null)
			{
				// The engine change is accepted when creating, when the new engine is not a merge
				// engine, or when the baseline engine already is one. Otherwise the user must
				// confirm with Yes.
				if (IsCreate || !IsMerge(engine) || IsMerge(originalProperties.Engine) ||
					 ConfirmationForm.Show(ConfirmationButtons.YesNo, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString(typeof(TableEditForm), "Changing a table to a merge table type will cause you to lose all data!\nAre you sure?")) == DialogResult.Yes)
				{
					properties.Engine = engine;
				}
				else
				{
					// A refusal puts the current engine back in the editor, which raises this
					// handler again with that value.
					engineEdit.EditValue = properties.Engine;
				}
			}
		}

		/// <summary>
		/// Any engine name containing MRG or MERGE, in any case, counts as a merge engine.
		/// MRG_MyISAM is one example.
		/// </summary>
		private static bool IsMerge(string engine)
		{
			return engine.IndexOf("MRG", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
				engine.IndexOf("MERGE", StringComparison.InvariantCultureIgnoreCase) >= 0;
		}

		private void nameEdit_EditValueChanged(object sender, EventArgs e)
		{
			// The table name is kept in both the model and the form's DatabaseObject.
			properties.Name = nameEdit.EditValue as string;
			DatabaseObject = properties.Name;
		}

		/// <summary>
		/// Copies user cell edits into the column. CommonUpdated is unhooked while this runs so
		/// that the model's update event does not write back into the row.
		/// </summary>
		private void columnList_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			TreeListNode node = e.Node;
			ColumnProperties col = (ColumnProperties)node.Tag;
			col.CommonUpdated -= new EventHandler(ColumnPropertiesUpdated);
			if ((string)node[0] != col.Name)
			{
				// A rename is reported from the old model name to the new cell text, and
				// foreign-key source columns follow it.
				OnRenamedTrl(this, new RenamedTrlArgs(CreateTempTrlLocation(col.Name), CreateTempTrlLocation((string)node[0])));
				col.Name = node[0] as string;
				UpdateForeignKeyColumns(col);
			}
			// A combo pick arrives as a TrlNameHolder. It is stored as the datatype, and the cell
			// is reset to the datatype's display text.
			if (node[1] is TrlNameHolder trl)
			{
				col.DatatypeTrl = trl.Trl;
				node[1] = col.Datatype;
			}
			col.NotNull = (bool)node[2];
			// The column's update event is raised by hand so that other listeners see the edit.
			col.OnPropertiesUpdated(col, null);
			col.CommonUpdated += new EventHandler(ColumnPropertiesUpdated);
		}

		/// <summary>
		/// Finds the first constraint whose source columns contain the column's OriginalName,
		/// renames that entry and stops. Later constraints are not searched.
		/// </summary>
		private void UpdateForeignKeyColumns(ColumnProperties properties)
		{
			foreach (ConstraintProperties constraint in this.properties.Constraints)
			{
				var collection = constraint.SourceColumns;
				var trl = collection.Find(trl1 => trl1.Name == properties.OriginalName) as BaseTrl;
				if (trl != null)
				{
					trl.Name = properties.Name;
					break;
				}
			}
		}
		// Constraints
		private void constraintList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			// With no focused row, the constraint grid is cleared.
			TreeListNode node = constraintList.FocusedNode;
			if (node != null)
			{
				ConstraintProperties props = (ConstraintProperties)node.Tag;
				constraintPropertyGrid.SelectedObject = props;
			}
			else
			{
				constraintPropertyGrid.SelectedObject = null;
			}
		}

		/// <summary>
		/// Creates a constraint, links it to a new row and registers it. Focus then moves to the
		/// constraint property grid.
		/// </summary>
		private void addConstraintButton_Click(object sender, EventArgs e)
		{
			ConstraintProperties prop = new ConstraintProperties(properties);
			TreeListNode node = constraintList.AppendNode(new object[] { prop.Name, prop.SourceDescription, prop.DestinationDescription }, null);
			prop.CommonUpdated += new EventHandler(ConstraintCommonUpdated);
			node.Tag = prop;
			prop.Tag = node;
			RegisterObject(prop);
			constraintList_FocusedNodeChanged(null, null);
			properties.Constraints.Add(prop);
			// If the new row already has focus, no change event fires, so the handler is called
			// directly.
			if (constraintList.FocusedNode == node)
			{
				constraintList_FocusedNodeChanged(sender, null);
			}
			else
			{
				constraintList.FocusedNode = node;
			}
			constraintPropertyGrid.Focus();
		}

		private void removeConstraintButton_Click(object sender, EventArgs e)
		{
			// Removes the focused constraint from the model and the list after unhooking its
			// update handler. A row without a constraint in Tag is left in place.
			TreeListNode node = constraintList.FocusedNode;
			if (node != null)
			{
				ConstraintProperties prop = (ConstraintProperties)node.Tag;
				if (prop != null)
				{
					prop.CommonUpdated -= new EventHandler(ConstraintCommonUpdated);
					properties.Constraints.Remove(prop);
					UnregisterObject(prop);
					constraintList.Nodes.Remove(node);
				}
				constraintList.Focus();
			}

		}

		/// <summary>
		/// Refreshes the name and both description cells of the constraint's row whenever the
		/// constraint changes.
		/// </summary>
		private void ConstraintCommonUpdated(object sender, EventArgs e)
		{
			ConstraintProperties props = sender as ConstraintProperties;
			if (props != null)
			{
				TreeListNode node = props.Tag as TreeListNode;
				if (node != null)
				{
					node[0] = props.Name;
					node[1] = props.SourceDescription;
					node[2] = props.DestinationDescription;
				}
			}
		}
		#endregion

		/// <summary>
		/// Escapes backslashes before quotes so that added escapes are not doubled. For example,
		/// it's becomes 'it\'s'.
		/// </summary>
		private static string QuoteString(string str)
		{
			return "'" + str.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
		}

		/// <summary>
		/// Null matches null or an empty string, so null against "" is equal. A non-null value is
		/// compared with Equals.
		/// </summary>
		private static bool CheckEqual(string val1, object val2)
		{
			if (val1 == null)
			{
				string s = val2 as string;
				if (s != null)
				{
					return s.Length == 0;
				}
				return val2 == null;
			}
			else
			{
				return val1.Equals(val2);
			}
		}
		#endregion
		#region Static actions

		/// <summary>
		/// The busy indicator covers only the collection of names. It is closed before the
		/// confirmation appears, and a No answer ends the method.
		/// </summary>
		public static void Truncate(object sender, ITrl[] trls)
		{
			Busy busy = new Busy();
			StringBuilder sb = new StringBuilder();
			foreach (ITrl trl in trls)
			{
				if (trl is BaseTableTrl)
				{
					sb.Append(TrlScheme.ObjectName(trl) + "\r\n");
				}
			}
			busy.Dispose();

			if (ConfirmationForm.Show(Confirmations.CancelQueries, ConfirmationButtons.YesNo, SystemIcons.Warning, Global.GetString(typeof(TableEditForm), "Truncate table"), Global.GetString(typeof(TableEditForm), "Are you sure you want to truncate the table (All data will be lost)?\r\nAll currently running queries on this connection will also need to be cancelled."), null, sb.ToString()) == DialogResult.No)
				return;

			busy = new Busy();
			try
			{
				// For each table, running queries on its connection are cancelled, the truncate
				// statement runs outside a transaction, and an alter notification is sent.
				foreach (ITrl trl in trls)
				{
					if (trl is BaseTableTrl)
					{
						((Connection)trl.Connection).Cancel();

						StringBuilder sb1 = new StringBuilder();
						sb1.AppendFormat(CommonSql.TruncateTable.String(trl.Connection), TrlScheme.ObjectName(trl));

						((Connection)trl.Connection).ExecuteWithoutTransaction(ConnectionType.Foreground, sb1.ToString());

						NotificationManager.DBObjectAlert(sender, trl, ObjectActivity.AlterOne);
					}
				}
			}
			finally
			{
				busy.Dispose();
			}
		}

		/// <summary>
		/// Opens the editor on the table of the first object by clearing the parser's extra path.
		/// It then switches to the column page and adds a blank column.
		/// </summary>
		public static void AddColumn(object sender, ITrl[] trls)
		{
			if (trls.Length > 0)
			{
				TableEditForm form = new TableEditForm();
				TrlParser parser = new TrlParser(trls[0]);
				parser.Extra = null;
				ITrl trl = TrlScheme.CreateTrl(parser.Trl, trls[0].Connection);
				form.Connection = trl.Connection;
				form.Trl = trl;
				form.Show();
				form.ActivePage = form.columnPage;
				form.AddColumn(null, EventArgs.Empty);
				form.columnPropertyGrid.Focus();
			}
		}

		/// <summary>
		/// Builds one ALTER TABLE with a DROP COLUMN clause for each column object. The table comes
		/// from the first column, and the column name is the second extra path element.
		/// </summary>
		public static void RemoveColumn(object sender, ITrl[] trls)
		{
			StringBuilder sb = new StringBuilder();
			IConnection con = null;
			string tab = null;

			foreach (ITrl trl in trls)
			{
				if (trl is ColumnTrl)
				{
					TrlParser parser = new TrlParser(trl);
					if (con == null)
					{
						sb.AppendFormat("ALTER TABLE {0}.{1}", Quote(parser.Schema), Quote(parser.DatabaseObject));
						con = trl.Connection;
					}
					else
					{
						sb.Append(",");
					}
					sb.AppendFormat("\r\n  DROP COLUMN {0}", Quote(parser.Extra[1]));
					parser.Extra = null;
					string temp = parser.Trl;
					if (tab == null)
					{
						tab = temp;
					}
					// Each column's table path and connection must match the first ones. A
					// mismatch throws before anything runs.
					if (con != trl.Connection || temp != tab)
					{
						throw new Toad.Exceptions.InformationException(MessageBoxIcon.Error, Global.GetString(typeof(TableEditForm), "You can only drop columns from one table at a time"));
					}
				}
			}
			string script = sb.ToString();
			// Nothing runs when no columns were given or the user does not answer Yes. The first
			// failed result rethrows its exception.
			if (!String.IsNullOrEmpty(script) &&
				 ConfirmationForm.Show(Confirmations.DropColumns, ConfirmationButtons.YesNoDontAskAgain, SystemIcons.Warning, Global.GetString(typeof(TableEditForm), "Drop columns"), Global.GetString(typeof(TableEditForm), "Are you sure you want to drop the selected columns?"), null, script + ";") == DialogResult.Yes)
			{
				ScriptEngine engine = new ScriptEngine((Connection)con, ConnectionType.Foreground);

				foreach (CommandResult result in engine.ExecuteScript(script))
				{
					if (result.Exception != null)
					{
						throw result.Exception;
					}
				}
				XmlDocument doc = new XmlDocument();
				XmlElement e = doc.CreateElement("Table");
				doc.AppendChild(e);
				// After success, listeners get an alter notification for the table with an empty
				// Table element.
				NotificationManager.DBObjectAlert(sender, TrlScheme.CreateTrl(tab, con), ObjectActivity.AlterOne, doc.DocumentElement);
			}
		}

		/// <summary>
		/// Takes the table from the first constraint object, or from a constraint view when no
		/// objects are passed. Any other input returns without opening a form.
		/// </summary>
		public static void CreateConstraint(object sender, ITrl[] trls)
		{
			ITrl trl;

			if (trls.Length > 0)
			{
				trl = trls[0] as ConstraintTrl;
				if (trl == null)
				{
					return;
				}
				TrlParser parser = new TrlParser(trl.Location);
				parser.Extra = null;
				trl = parser.CreateTrl(trl.Connection);
			}
			else
			{
				ConstraintViewControl _sender = sender as ConstraintViewControl;
				if (_sender == null)
				{
					return;
				}
				TrlParser parser = new TrlParser(_sender.Trl);
				parser.Extra = null;
				trl = parser.CreateTrl(_sender.Connection);
			}
			TableEditForm form = new TableEditForm();
			form.Connection = trl.Connection;
			form.IsCreate = false;
			form.IsCreateLike = false;
			form.Trl = trl;
			form.IsUtility = false;
			form.Show();
			// Up to three tries switch to the constraint page and focus its grid, pumping messages
			// between tries. A new constraint is then added.
			for (int i = 0; i < 3; i++)
			{
				if (form.constraintPropertyGrid.ContainsFocus)
				{
					break;
				}
				form.ActivePage = form.constraintPage;
				form.constraintPropertyGrid.Focus();
				Application.DoEvents();
			}
			form.addConstraintButton_Click(sender, null);
		}

		/// <summary>
		/// Like CreateConstraint, but it focuses the row whose Name equals the constraint name
		/// taken from the extra path instead of adding a constraint.
		/// </summary>
		public static void AlterConstraint(object sender, ITrl[] trls)
		{
			string colname = string.Empty;
			ITrl trl;

			if (trls.Length > 0)
			{
				trl = trls[0] as ConstraintTrl;
				if (trl == null)
				{
					return;
				}
				colname = trl.Parser.Extra[1].ToString();
				TrlParser parser = new TrlParser(trl.Location);
				parser.Extra = null;
				trl = parser.CreateTrl(trl.Connection);
			}
			else
			{
				ConstraintViewControl _sender = sender as ConstraintViewControl;
				if (_sender == null)
				{
					return;
				}
				TrlParser parser = new TrlParser(_sender.Trl);
				parser.Extra = null;
				trl = parser.CreateTrl(_sender.Connection);
			}
			TableEditForm form = new TableEditForm();
			form.Connection = trl.Connection;
			form.Trl = trl;
			form.IsCreate = false;
			form.IsCreateLike = false;
			form.IsUtility = false;
			form.Show();
			if (!String.IsNullOrEmpty(colname))
			{
				TreeListNode node = form.constraintList.FindNodeByFieldValue("Name", colname);
				if (node != null)
				{
					form.constraintList.FocusedNode = node;
				}
			}
			for (int i = 0; i < 3; i++)
			{
				if (form.constraintPropertyGrid.ContainsFocus)
				{
					break;
				}
				form.ActivePage = form.constraintPage;
				form.constraintPropertyGrid.Focus();
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Opens the editor, focuses the named constraint and then focuses the remove button.
		/// Nothing is removed here; removal happens only when that button is clicked.
		/// </summary>
		public static void DropConstraint(object sender, ITrl[] trls)
		{
			string colname = string.Empty;
			ITrl trl;

			if (trls.Length > 0)
			{
				trl = trls[0] as ConstraintTrl;
				if (trl == null)
				{
					return;
				}
				colname = trl.Parser.Extra[1].ToString();
				TrlParser parser = new TrlParser(trl.Location);
				parser.Extra = null;
				trl = parser.CreateTrl(trl.Connection);
			}
			else
			{
				ConstraintViewControl _sender = sender as ConstraintViewControl;
				if (_sender == null)
				{
					return;
				}
				TrlParser parser = new TrlParser(_sender.Trl);
				parser.Extra = null;
				trl = parser.CreateTrl(_sender.Connection);
			}
			TableEditForm form = new TableEditForm();
			form.Connection = trl.Connection;
			form.Trl = trl;
			form.IsCreate = false;
			form.IsCreateLike = false;
			form.IsUtility = false;
			form.Show();
			if (!String.IsNullOrEmpty(colname))
			{
				TreeListNode node = form.constraintList.FindNodeByFieldValue("Name", colname);
				if (node != null)
				{
					form.constraintList.FocusedNode = node;
					for (int i = 0; i < 3; i++)
					{
						if (form.removeConstraintButton.Focused)
						{
							break;
						}
						form.ActivePage = form.constraintPage;
						form.removeConstraintButton.Focus();
						Application.DoEvents();
					}
				}
			}
		}
		#endregion
	}
}
