/*
 * User control pairing a read-only syntax editor with a message grid docked below it behind a
 * splitter. Callers bind an ArrayList through BindArray; its items supply the MSSQLObject,
 * ObjectName, AlertType, AlertName and AlertImage fields that the columns read.
 * DoCheckMessageState shows or hides the grid and splitter and raises StateChanged. On each
 * resize, the grid panel is set to 40 percent of the control's height.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.Skins;

using Quest.Compare.General.Sys;
using Quest.Compare.Schema.Common.PlInterfaces;
using ActiproSoftware.SyntaxEditor;

namespace Quest.Compare.General.UI
{
	public class UISyntaxEditorWMess : UserControlStyled
	{	
		#region Declarations

		private System.Windows.Forms.Panel panelMain;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelMess;
		private DevExpress.XtraGrid.GridControl gsMessages;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private DevExpress.XtraGrid.Columns.GridColumn gcObjectType;
		private DevExpress.XtraGrid.Columns.GridColumn gcObjectName;
		private DevExpress.XtraGrid.Columns.GridColumn gcAlertType;
		private DevExpress.XtraGrid.Columns.GridColumn gcAlertName;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraBars.BarManager manager;

		private ArrayList array;
		private System.Windows.Forms.Splitter splitterMain;
		private UISyntaxEditor uiSyntaxEditor1;
		private DevExpress.XtraGrid.Columns.GridColumn gcType;
		private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
		#endregion

		#region Declare events
		public event EventHandler StateChanged;
		#endregion

		#region Constructors

		public UISyntaxEditorWMess()
		{
			InitializeComponent();
			MyInitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( array != null )
				{
					array.Clear();
					array = null;
				}
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			SEDocumentAdv sEDocumentAdv1 = new SEDocumentAdv();
			this.panelMain = new System.Windows.Forms.Panel();
			this.uiSyntaxEditor1 = new UISyntaxEditor();
			this.splitterMain = new System.Windows.Forms.Splitter();
			this.panelMess = new System.Windows.Forms.Panel();
			this.gsMessages = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gcObjectType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.gcObjectName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcAlertType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcAlertName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiSyntaxEditor1)).BeginInit();
			this.panelMess.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gsMessages)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.uiSyntaxEditor1);
			this.panelMain.Controls.Add(this.splitterMain);
			this.panelMain.Controls.Add(this.panelMess);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(272, 176);
			this.panelMain.TabIndex = 0;
			// 
			// uiSyntaxEditor1
			// 
			this.uiSyntaxEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
			sEDocumentAdv1.ComparedDocs = null;
			sEDocumentAdv1.ReadOnly = true;
			this.uiSyntaxEditor1.Document = sEDocumentAdv1;
			this.uiSyntaxEditor1.HighlightBackColor = System.Drawing.SystemColors.WindowText;
			this.uiSyntaxEditor1.HighlightForeColor = System.Drawing.SystemColors.Window;
			this.uiSyntaxEditor1.HighlightModificationBackColor = System.Drawing.SystemColors.WindowText;
			this.uiSyntaxEditor1.HighlightModificationForeColor = System.Drawing.SystemColors.Window;
			this.uiSyntaxEditor1.IndicatorMarginVisible = false;
			this.uiSyntaxEditor1.LineNumberMarginVisible = true;
			this.uiSyntaxEditor1.LineNumberMarginWidth = 30;
			this.uiSyntaxEditor1.Location = new System.Drawing.Point(0, 0);
			this.uiSyntaxEditor1.Name = "uiSyntaxEditor1";
			this.uiSyntaxEditor1.Size = new System.Drawing.Size(272, 130);
			this.uiSyntaxEditor1.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this.uiSyntaxEditor1.TabIndex = 14;
			// 
			// splitterMain
			// 
			this.splitterMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitterMain.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitterMain.Location = new System.Drawing.Point(0, 130);
			this.splitterMain.MinExtra = 10;
			this.splitterMain.MinSize = 0;
			this.splitterMain.Name = "splitterMain";
			this.splitterMain.Size = new System.Drawing.Size(272, 6);
			this.splitterMain.TabIndex = 13;
			this.splitterMain.TabStop = false;
			// 
			// panelMess
			// 
			this.panelMess.Controls.Add(this.gsMessages);
			this.panelMess.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelMess.Location = new System.Drawing.Point(0, 136);
			this.panelMess.Name = "panelMess";
			this.panelMess.Size = new System.Drawing.Size(272, 40);
			this.panelMess.TabIndex = 9;
			// 
			// gsMessages
			// 
			this.gsMessages.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// gsMessages.EmbeddedNavigator
			// 
			this.gsMessages.EmbeddedNavigator.Name = "";
			this.gsMessages.Location = new System.Drawing.Point(0, 0);
			this.gsMessages.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
			this.gsMessages.LookAndFeel.UseDefaultLookAndFeel = false;
			this.gsMessages.MainView = this.gridView1;
			this.gsMessages.Name = "gsMessages";
			this.gsMessages.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																											   this.repositoryItemTextEdit1,
																											   this.repositoryItemPictureEdit1});
			this.gsMessages.Size = new System.Drawing.Size(272, 40);
			this.gsMessages.TabIndex = 12;
			this.gsMessages.Text = "gridControl1";
			// 
			// gridView1
			// 
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																							 this.gcObjectType,
																							 this.gcObjectName,
																							 this.gcAlertType,
																							 this.gcAlertName,
																							 this.gcType});
			this.gridView1.GridControl = this.gsMessages;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsBehavior.AllowIncrementalSearch = true;
			this.gridView1.OptionsBehavior.Editable = false;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			this.gridView1.OptionsDetail.EnableMasterViewMode = false;
			// 
			// gcObjectType
			// 
			this.gcObjectType.Caption = "Object type";
			this.gcObjectType.ColumnEdit = this.repositoryItemTextEdit1;
			this.gcObjectType.FieldName = "MSSQLObject";
			this.gcObjectType.Name = "gcObjectType";
			this.gcObjectType.OptionsColumn.AllowMove = true;
			this.gcObjectType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.gcObjectType.OptionsColumn.AllowSize = true;
			this.gcObjectType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.gcObjectType.OptionsColumn.ReadOnly = true;
			this.gcObjectType.OptionsColumn.AllowFocus = true;
			this.gcObjectType.OptionsColumn.ShowInCustomizationForm = true;
			this.gcObjectType.VisibleIndex = 1;
			this.gcObjectType.Width = 30;
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			this.repositoryItemTextEdit1.ReadOnly = true;
			// 
			// gcObjectName
			// 
			this.gcObjectName.Caption = "Object name";
			this.gcObjectName.ColumnEdit = this.repositoryItemTextEdit1;
			this.gcObjectName.FieldName = "ObjectName";
			this.gcObjectName.Name = "gcObjectName";
			this.gcObjectName.OptionsColumn.AllowMove = true;
			this.gcObjectName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.gcObjectName.OptionsColumn.AllowSize = true;
			this.gcObjectName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.gcObjectName.OptionsColumn.ReadOnly = true;
			this.gcObjectName.OptionsColumn.AllowFocus = true;
			this.gcObjectName.OptionsColumn.ShowInCustomizationForm = true;
			this.gcObjectName.VisibleIndex = 2;
			this.gcObjectName.Width = 66;
			// 
			// gcAlertType
			// 
			this.gcAlertType.Caption = "Alert type";
			this.gcAlertType.ColumnEdit = this.repositoryItemTextEdit1;
			this.gcAlertType.FieldName = "AlertType";
			this.gcAlertType.Name = "gcAlertType";
			this.gcAlertType.OptionsColumn.AllowMove = true;
			this.gcAlertType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.gcAlertType.OptionsColumn.AllowSize = true;
			this.gcAlertType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.gcAlertType.OptionsColumn.ReadOnly = true;
			this.gcAlertType.OptionsColumn.AllowFocus = true;
			this.gcAlertType.OptionsColumn.ShowInCustomizationForm = true;
			this.gcAlertType.VisibleIndex = 3;
			this.gcAlertType.Width = 37;
			// 
			// gcAlertName
			// 
			this.gcAlertName.Caption = "Alert text";
			this.gcAlertName.ColumnEdit = this.repositoryItemTextEdit1;
			this.gcAlertName.FieldName = "AlertName";
			this.gcAlertName.Name = "gcAlertName";
			this.gcAlertName.OptionsColumn.AllowMove = true;
			this.gcAlertName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.gcAlertName.OptionsColumn.AllowSize = true;
			this.gcAlertName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.gcAlertName.OptionsColumn.ReadOnly = true;
			this.gcAlertName.OptionsColumn.AllowFocus = true;
			this.gcAlertName.OptionsColumn.ShowInCustomizationForm = true;
			this.gcAlertName.VisibleIndex = 4;
			this.gcAlertName.Width = 82;
			// 
			// gcType
			// 
			this.gcType.ColumnEdit = this.repositoryItemPictureEdit1;
			this.gcType.FieldName = "AlertImage";
			this.gcType.Name = "gcType";
			this.gcType.OptionsColumn.ReadOnly = true;
			this.gcType.OptionsColumn.AllowFocus = false;
			this.gcType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.gcType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.gcType.OptionsColumn.AllowMove = false;
			this.gcType.OptionsColumn.AllowSize = false;
			this.gcType.OptionsColumn.FixedWidth = true;
			this.gcType.OptionsFilter.AllowFilter = false;
			this.gcType.OptionsFilter.AllowAutoFilter = false;
			this.gcType.VisibleIndex = 0;
			this.gcType.Width = 26;
			// 
			// repositoryItemPictureEdit1
			// 
			this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
			this.repositoryItemPictureEdit1.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Clip;
			// 
			// UISyntaxEditorWMess
			// 
			this.Controls.Add(this.panelMain);
			this.Name = "UISyntaxEditorWMess";
			this.Size = new System.Drawing.Size(272, 176);
			this.Resize += new System.EventHandler(UISyntaxEditorWMess_Resize);
			this.panelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uiSyntaxEditor1)).EndInit();
			this.panelMess.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gsMessages)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region mors

		private void DoStateChange()
		{
			if(StateChanged!=null)
			{
				StateChanged(this,EventArgs.Empty);
			}
		}

		/// <summary>
		/// Turns off automatic column width and sets every column to 100 pixels. This replaces the
		/// widths set in InitializeComponent, so it has to run after that method.
		/// </summary>
		private void MyInitializeComponent()
		{
			gridView1.OptionsView.ColumnAutoWidth = false;
			foreach(GridColumn col in gridView1.Columns)
			{
				col.Width = 100;
			}
		}
		#endregion

		#region Manage events

		private void UISyntaxEditorWMess_Resize(object sender, System.EventArgs e)
		{
			// Uses integer arithmetic: a control height of 176 gives 176*40/100 = 70 pixels for
			// the message panel.
			panelMess.Height = this.Height * 40 / 100;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// StateChanged is raised on both branches, even when the visibility was already in the
		/// requested state.
		/// </summary>
		public void DoCheckMessageState(bool newstate)
		{
			if(newstate)
			{
				splitterMain.Visible = true;
				panelMess.Visible = true;
				DoStateChange();
			}
			else
			{
				splitterMain.Visible = false;
				panelMess.Visible = false;
				DoStateChange();
				
			}
		}
		#endregion

		#region Properties
		public UISyntaxEditor SyntaxEditor
		{
			get{ return uiSyntaxEditor1;}
		}

		public DevExpress.XtraBars.BarManager Manager
		{
			get { return manager;}
			set { manager = value; }
		}

		public ArrayList BindArray
		{
			get
			{
				return array;
			}
			set
			{
				// The same list is kept in the field and bound as the grid's data source, and
				// Dispose later clears it.
				array = value;
				gsMessages.DataSource = array;
			}
		}

		public DevExpress.XtraGrid.GridControl Grid
		{
			get { return gsMessages;}
		}

		public string ObjectTypeName
		{
			get
			{
				return gcObjectType.Caption;
			}
			set
			{
				gcObjectType.Caption = value;
			}
		}
		#endregion

	}
}
