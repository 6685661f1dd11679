/*
 * Options panel that copies diagram defaults from DefaultDiagramSettings.Instance, and the report
 * logo path from Global.Settings, into its editors when it is built. SaveConfig writes the editor
 * values back to those same settings. Two checkbox handlers tie an editor's enabled state to a
 * checkbox: the foreign-key option follows the relations box and the logo path follows the logo
 * box. The logo editor's button opens a file picker to choose the path.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Quest.Toad.Controls;
using Quest.Toad.Settings;
using Quest.Toad.Util;

namespace Quest.Toad.Diagramming
{
	/// <summary>
	/// Configuration panel for setting up diagram defaults.
	/// </summary>
	public sealed class DiagramConfigControl : ConfigControl
	{
		#region Windows Form Designer generated code
		private DevExpress.XtraEditors.CheckEdit showColumnDetails;
		private DevExpress.XtraEditors.CheckEdit showPrimaryKey;
		private DevExpress.XtraEditors.CheckEdit showDependencies;
		private DevExpress.XtraEditors.CheckEdit showRelations;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private DevExpress.XtraEditors.GroupControl groupBox2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private Quest.Toad.Controls.ToadSpinEdit defaultTableHeight;
		private Quest.Toad.Controls.ToadSpinEdit defaultTableWidth;
		private System.Windows.Forms.Label label3;
		private Quest.Toad.Controls.ToadSpinEdit relationshipDepth;
		private DevExpress.XtraEditors.GroupControl groupBoxERDiagram;
		private DevExpress.XtraEditors.GroupControl groupBox3;
		private DevExpress.XtraEditors.ButtonEdit reportLogoEdit;
		private DevExpress.XtraEditors.CheckEdit reportLogoCheck;
		private Quest.Toad.Controls.ToadSpinEdit toadSpinEditMaxObjects;
		private System.Windows.Forms.Label labelMaxObjects;
		private DevExpress.XtraEditors.CheckEdit showOnlyForeignKeys;
		private DevExpress.XtraEditors.CheckEdit checkNeedsRefresh;
		private DevExpress.XtraEditors.GroupControl groupControlFile;
		private DevExpress.XtraEditors.PanelControl panelControl1;
		private DevExpress.XtraEditors.PanelControl panelControl2;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		/// <summary>
		/// Runs after InitializeComponent, so the loaded settings replace any values the designer
		/// put into the editors.
		/// </summary>
		public DiagramConfigControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			this.showColumnDetails.Checked = DefaultDiagramSettings.Instance.ShowColumnDetails;
			this.showPrimaryKey.Checked = DefaultDiagramSettings.Instance.ShowPrimaryKey;
			this.showDependencies.Checked = DefaultDiagramSettings.Instance.ShowDependencies;
			this.showRelations.Checked = DefaultDiagramSettings.Instance.ShowReferences;

			this.showOnlyForeignKeys.Checked = DefaultDiagramSettings.Instance.ShowOnlyForeignKeys;
			// Sets the enabled state directly to match the loaded value, the same rule
			// showRelations_CheckedChanged applies when the user toggles the box.
			this.showOnlyForeignKeys.Enabled = showRelations.Checked;

			this.defaultTableHeight.Value = DefaultDiagramSettings.Instance.DefaultTableHeight;
			this.defaultTableWidth.Value = DefaultDiagramSettings.Instance.DefaultTableWidth;
			this.relationshipDepth.Value = DefaultDiagramSettings.Instance.FollowReferences;

			this.reportLogoEdit.EditValue = Global.Settings.ReportLogo;
			// The logo box is ticked only when a logo path is stored; a null path leaves it
			// unticked.
			this.reportLogoCheck.Checked = (Global.Settings.ReportLogo == null) ? false : true;

			// Widens the range set in InitializeComponent to 1 through decimal.MaxValue before the
			// stored maximum is assigned to Value.
			this.toadSpinEditMaxObjects.Properties.MaxValue = decimal.MaxValue;
			this.toadSpinEditMaxObjects.Properties.MinValue = 1;
			this.toadSpinEditMaxObjects.Value = DefaultDiagramSettings.Instance.MaximumObjects;

			this.checkNeedsRefresh.Checked = DefaultDiagramSettings.Instance.CheckNeedsRefresh;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagramConfigControl));
			this.showColumnDetails = new DevExpress.XtraEditors.CheckEdit();
			this.showPrimaryKey = new DevExpress.XtraEditors.CheckEdit();
			this.showDependencies = new DevExpress.XtraEditors.CheckEdit();
			this.showRelations = new DevExpress.XtraEditors.CheckEdit();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this.showOnlyForeignKeys = new DevExpress.XtraEditors.CheckEdit();
			this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.defaultTableHeight = new Quest.Toad.Controls.ToadSpinEdit();
			this.defaultTableWidth = new Quest.Toad.Controls.ToadSpinEdit();
			this.label3 = new System.Windows.Forms.Label();
			this.relationshipDepth = new Quest.Toad.Controls.ToadSpinEdit();
			this.groupBoxERDiagram = new DevExpress.XtraEditors.GroupControl();
			this.toadSpinEditMaxObjects = new Quest.Toad.Controls.ToadSpinEdit();
			this.labelMaxObjects = new System.Windows.Forms.Label();
			this.groupBox3 = new DevExpress.XtraEditors.GroupControl();
			this.reportLogoEdit = new DevExpress.XtraEditors.ButtonEdit();
			this.reportLogoCheck = new DevExpress.XtraEditors.CheckEdit();
			this.checkNeedsRefresh = new DevExpress.XtraEditors.CheckEdit();
			this.groupControlFile = new DevExpress.XtraEditors.GroupControl();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
			((System.ComponentModel.ISupportInitialize)(this.showColumnDetails.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.showPrimaryKey.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.showDependencies.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.showRelations.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.showOnlyForeignKeys.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.defaultTableHeight.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.defaultTableWidth.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.relationshipDepth.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxERDiagram)).BeginInit();
			this.groupBoxERDiagram.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.toadSpinEditMaxObjects.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.reportLogoEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.reportLogoCheck.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkNeedsRefresh.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlFile)).BeginInit();
			this.groupControlFile.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
			this.SuspendLayout();
			// 
			// showColumnDetails
			// 
			this.helpTopicProvider.SetHelpFile(this.showColumnDetails, "");
			this.helpTopicProvider.SetHelpTopic(this.showColumnDetails, "");
			resources.ApplyResources(this.showColumnDetails, "showColumnDetails");
			this.showColumnDetails.Name = "showColumnDetails";
			this.showColumnDetails.Properties.Caption = resources.GetString("showColumnDetails.Properties.Caption");
			// 
			// showPrimaryKey
			// 
			this.helpTopicProvider.SetHelpFile(this.showPrimaryKey, "");
			this.helpTopicProvider.SetHelpTopic(this.showPrimaryKey, "");
			resources.ApplyResources(this.showPrimaryKey, "showPrimaryKey");
			this.showPrimaryKey.Name = "showPrimaryKey";
			this.showPrimaryKey.Properties.Caption = resources.GetString("showPrimaryKey.Properties.Caption");
			// 
			// showDependencies
			// 
			this.helpTopicProvider.SetHelpFile(this.showDependencies, "");
			this.helpTopicProvider.SetHelpTopic(this.showDependencies, "");
			resources.ApplyResources(this.showDependencies, "showDependencies");
			this.showDependencies.Name = "showDependencies";
			this.showDependencies.Properties.Caption = resources.GetString("showDependencies.Properties.Caption");
			// 
			// showRelations
			// 
			this.helpTopicProvider.SetHelpFile(this.showRelations, "");
			this.helpTopicProvider.SetHelpTopic(this.showRelations, "");
			resources.ApplyResources(this.showRelations, "showRelations");
			this.showRelations.Name = "showRelations";
			this.showRelations.Properties.Caption = resources.GetString("showRelations.Properties.Caption");
			this.showRelations.CheckedChanged += new System.EventHandler(this.showRelations_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.showOnlyForeignKeys);
			this.groupBox1.Controls.Add(this.showColumnDetails);
			this.groupBox1.Controls.Add(this.showRelations);
			this.groupBox1.Controls.Add(this.showPrimaryKey);
			this.groupBox1.Controls.Add(this.showDependencies);
			this.helpTopicProvider.SetHelpFile(this.groupBox1, "");
			this.helpTopicProvider.SetHelpTopic(this.groupBox1, "");
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			// 
			// showOnlyForeignKeys
			// 
			this.helpTopicProvider.SetHelpFile(this.showOnlyForeignKeys, "");
			this.helpTopicProvider.SetHelpTopic(this.showOnlyForeignKeys, "");
			resources.ApplyResources(this.showOnlyForeignKeys, "showOnlyForeignKeys");
			this.showOnlyForeignKeys.Name = "showOnlyForeignKeys";
			this.showOnlyForeignKeys.Properties.Caption = resources.GetString("showOnlyForeignKeys.Properties.Caption");
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.defaultTableHeight);
			this.groupBox2.Controls.Add(this.defaultTableWidth);
			this.helpTopicProvider.SetHelpFile(this.groupBox2, "");
			this.helpTopicProvider.SetHelpTopic(this.groupBox2, "");
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.globalImageListManager.SetGlobalImages(this.label2, null);
			this.helpTopicProvider.SetHelpFile(this.label2, "");
			this.helpTopicProvider.SetHelpTopic(this.label2, "");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.globalImageListManager.SetGlobalImages(this.label1, null);
			this.helpTopicProvider.SetHelpFile(this.label1, "");
			this.helpTopicProvider.SetHelpTopic(this.label1, "");
			this.label1.Name = "label1";
			// 
			// defaultTableHeight
			// 
			resources.ApplyResources(this.defaultTableHeight, "defaultTableHeight");
			this.helpTopicProvider.SetHelpFile(this.defaultTableHeight, "");
			this.helpTopicProvider.SetHelpTopic(this.defaultTableHeight, "");
			this.defaultTableHeight.Name = "defaultTableHeight";
			this.defaultTableHeight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.defaultTableHeight.Properties.IsFloatValue = false;
			this.defaultTableHeight.Properties.Mask.EditMask = resources.GetString("defaultTableHeight.Properties.Mask.EditMask");
			this.defaultTableHeight.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("defaultTableHeight.Properties.Mask.MaskType")));
			// 
			// defaultTableWidth
			// 
			resources.ApplyResources(this.defaultTableWidth, "defaultTableWidth");
			this.helpTopicProvider.SetHelpFile(this.defaultTableWidth, "");
			this.helpTopicProvider.SetHelpTopic(this.defaultTableWidth, "");
			this.defaultTableWidth.Name = "defaultTableWidth";
			this.defaultTableWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.defaultTableWidth.Properties.IsFloatValue = false;
			this.defaultTableWidth.Properties.Mask.EditMask = resources.GetString("defaultTableWidth.Properties.Mask.EditMask");
			this.defaultTableWidth.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("defaultTableWidth.Properties.Mask.MaskType")));
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.globalImageListManager.SetGlobalImages(this.label3, null);
			this.helpTopicProvider.SetHelpFile(this.label3, "");
			this.helpTopicProvider.SetHelpTopic(this.label3, "");
			this.label3.Name = "label3";
			this.toolTip.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
			// 
			// relationshipDepth
			// 
			resources.ApplyResources(this.relationshipDepth, "relationshipDepth");
			this.helpTopicProvider.SetHelpFile(this.relationshipDepth, "");
			this.helpTopicProvider.SetHelpTopic(this.relationshipDepth, "");
			this.relationshipDepth.Name = "relationshipDepth";
			this.relationshipDepth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.relationshipDepth.Properties.IsFloatValue = false;
			this.relationshipDepth.Properties.Mask.EditMask = resources.GetString("relationshipDepth.Properties.Mask.EditMask");
			this.relationshipDepth.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("relationshipDepth.Properties.Mask.MaskType")));
			this.relationshipDepth.ToolTipController = this.toolTip;
			// 
			// groupBoxERDiagram
			// 
			this.groupBoxERDiagram.Controls.Add(this.toadSpinEditMaxObjects);
			this.groupBoxERDiagram.Controls.Add(this.labelMaxObjects);
			this.groupBoxERDiagram.Controls.Add(this.groupBox2);
			this.groupBoxERDiagram.Controls.Add(this.groupBox1);
			this.groupBoxERDiagram.Controls.Add(this.relationshipDepth);
			this.groupBoxERDiagram.Controls.Add(this.label3);
			resources.ApplyResources(this.groupBoxERDiagram, "groupBoxERDiagram");
			this.helpTopicProvider.SetHelpFile(this.groupBoxERDiagram, "");
			this.helpTopicProvider.SetHelpTopic(this.groupBoxERDiagram, "");
			this.groupBoxERDiagram.Name = "groupBoxERDiagram";
			// 
			// toadSpinEditMaxObjects
			// 
			resources.ApplyResources(this.toadSpinEditMaxObjects, "toadSpinEditMaxObjects");
			this.helpTopicProvider.SetHelpFile(this.toadSpinEditMaxObjects, "");
			this.helpTopicProvider.SetHelpTopic(this.toadSpinEditMaxObjects, "");
			this.toadSpinEditMaxObjects.Name = "toadSpinEditMaxObjects";
			this.toadSpinEditMaxObjects.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.toadSpinEditMaxObjects.Properties.IsFloatValue = false;
			this.toadSpinEditMaxObjects.Properties.Mask.EditMask = resources.GetString("toadSpinEditMaxObjects.Properties.Mask.EditMask");
			this.toadSpinEditMaxObjects.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("toadSpinEditMaxObjects.Properties.Mask.MaskType")));
			this.toadSpinEditMaxObjects.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.toadSpinEditMaxObjects.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.toadSpinEditMaxObjects.ToolTipController = this.toolTip;
			// 
			// labelMaxObjects
			// 
			resources.ApplyResources(this.labelMaxObjects, "labelMaxObjects");
			this.globalImageListManager.SetGlobalImages(this.labelMaxObjects, null);
			this.helpTopicProvider.SetHelpFile(this.labelMaxObjects, "");
			this.helpTopicProvider.SetHelpTopic(this.labelMaxObjects, "");
			this.labelMaxObjects.Name = "labelMaxObjects";
			this.toolTip.SetToolTip(this.labelMaxObjects, resources.GetString("labelMaxObjects.ToolTip"));
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.reportLogoEdit);
			this.groupBox3.Controls.Add(this.reportLogoCheck);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.helpTopicProvider.SetHelpFile(this.groupBox3, "");
			this.helpTopicProvider.SetHelpTopic(this.groupBox3, "");
			this.groupBox3.Name = "groupBox3";
			// 
			// reportLogoEdit
			// 
			resources.ApplyResources(this.reportLogoEdit, "reportLogoEdit");
			this.helpTopicProvider.SetHelpFile(this.reportLogoEdit, "");
			this.helpTopicProvider.SetHelpTopic(this.reportLogoEdit, "");
			this.reportLogoEdit.Name = "reportLogoEdit";
			this.reportLogoEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.reportLogoEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.reportLogoEdit_ButtonClick);
			// 
			// reportLogoCheck
			// 
			this.helpTopicProvider.SetHelpFile(this.reportLogoCheck, "");
			this.helpTopicProvider.SetHelpTopic(this.reportLogoCheck, "");
			resources.ApplyResources(this.reportLogoCheck, "reportLogoCheck");
			this.reportLogoCheck.Name = "reportLogoCheck";
			this.reportLogoCheck.Properties.Caption = resources.GetString("reportLogoCheck.Properties.Caption");
			this.reportLogoCheck.CheckedChanged += new System.EventHandler(this.reportLogoCheck_CheckedChanged);
			// 
			// checkNeedsRefresh
			// 
			this.helpTopicProvider.SetHelpFile(this.checkNeedsRefresh, "");
			this.helpTopicProvider.SetHelpTopic(this.checkNeedsRefresh, "");
			resources.ApplyResources(this.checkNeedsRefresh, "checkNeedsRefresh");
			this.checkNeedsRefresh.Name = "checkNeedsRefresh";
			this.checkNeedsRefresh.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption");
			// 
			// groupControlFile
			// 
			this.groupControlFile.Controls.Add(this.checkNeedsRefresh);
			resources.ApplyResources(this.groupControlFile, "groupControlFile");
			this.helpTopicProvider.SetHelpFile(this.groupControlFile, "");
			this.helpTopicProvider.SetHelpTopic(this.groupControlFile, "");
			this.groupControlFile.Name = "groupControlFile";
			// 
			// panelControl1
			// 
			this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			resources.ApplyResources(this.panelControl1, "panelControl1");
			this.helpTopicProvider.SetHelpFile(this.panelControl1, "");
			this.helpTopicProvider.SetHelpTopic(this.panelControl1, "");
			this.panelControl1.Name = "panelControl1";
			// 
			// panelControl2
			// 
			this.panelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			resources.ApplyResources(this.panelControl2, "panelControl2");
			this.helpTopicProvider.SetHelpFile(this.panelControl2, "");
			this.helpTopicProvider.SetHelpTopic(this.panelControl2, "");
			this.panelControl2.Name = "panelControl2";
			// 
			// DiagramConfigControl
			// 
			this.Controls.Add(this.groupControlFile);
			this.Controls.Add(this.panelControl2);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.panelControl1);
			this.Controls.Add(this.groupBoxERDiagram);
			this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
			this.helpTopicProvider.SetHelpTopic(this, "70");
			this.Name = "DiagramConfigControl";
			((System.ComponentModel.ISupportInitialize)(this.showColumnDetails.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.showPrimaryKey.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.showDependencies.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.showRelations.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.showOnlyForeignKeys.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.defaultTableHeight.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.defaultTableWidth.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.relationshipDepth.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxERDiagram)).EndInit();
			this.groupBoxERDiagram.ResumeLayout(false);
			this.groupBoxERDiagram.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.toadSpinEditMaxObjects.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.reportLogoEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.reportLogoCheck.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkNeedsRefresh.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlFile)).EndInit();
			this.groupControlFile.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Copies every editor back into the settings. Height, width and depth are cast from
		/// decimal to int, which drops any fraction and throws OverflowException past the int
		/// range. MaximumObjects takes Value without a cast.
		/// </summary>
		public override void SaveConfig()
		{
			DefaultDiagramSettings.Instance.ShowColumnDetails = this.showColumnDetails.Checked;
			DefaultDiagramSettings.Instance.ShowPrimaryKey = this.showPrimaryKey.Checked;
			DefaultDiagramSettings.Instance.ShowDependencies = this.showDependencies.Checked;
			DefaultDiagramSettings.Instance.ShowReferences = this.showRelations.Checked;
			// Saved even while the box is disabled because relations are off, so the value is kept
			// for later.
			DefaultDiagramSettings.Instance.ShowOnlyForeignKeys = this.showOnlyForeignKeys.Checked;
			DefaultDiagramSettings.Instance.DefaultTableHeight = (int)this.defaultTableHeight.Value;
			DefaultDiagramSettings.Instance.DefaultTableWidth = (int)this.defaultTableWidth.Value;
			DefaultDiagramSettings.Instance.FollowReferences = (int)this.relationshipDepth.Value;

			// A ticked box stores the edited path; an unticked box stores null, which the
			// constructor reads back as "no logo".
			if (this.reportLogoCheck.Checked == true)
			{
				Global.Settings.ReportLogo = (string)this.reportLogoEdit.EditValue;
			}
			else
			{
				Global.Settings.ReportLogo = null;
			}

			DefaultDiagramSettings.Instance.MaximumObjects = this.toadSpinEditMaxObjects.Value;

			DefaultDiagramSettings.Instance.CheckNeedsRefresh = this.checkNeedsRefresh.Checked;
		}

		/// <summary>
		/// Keeps the path editor usable only while a logo is wanted.
		/// </summary>
		private void reportLogoCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			reportLogoEdit.Enabled = this.reportLogoCheck.Checked;
		}

		/// <summary>
		/// Opens the picker on the current path. The edit value changes only when the user confirms
		/// with OK, so cancelling keeps the old path. The using block disposes the dialog.
		/// </summary>
		private void reportLogoEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			using (OpenFileDialog odd = new OpenFileDialog())
			{
				odd.FileName = (string)this.reportLogoEdit.EditValue;
				odd.Filter = Global.GetString(typeof(DiagramConfigControl), "Images (*.png;*.gif;*.jpg;*.bmp)|*.png;*.gif;*.jpg;*.bmp|All Files (*.*)|*.*");

				if (odd.ShowDialog(this) == DialogResult.OK)
				{
					this.reportLogoEdit.EditValue = odd.FileName;
				}
			}
		}

		/// <summary>
		/// Leaves the foreign-key option editable only while relations are shown.
		/// </summary>
		private void showRelations_CheckedChanged(object sender, System.EventArgs e)
		{
			this.showOnlyForeignKeys.Enabled = this.showRelations.Checked;
		}
	}
}
