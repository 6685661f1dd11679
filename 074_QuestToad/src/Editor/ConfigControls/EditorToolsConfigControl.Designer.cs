#pragma warning disable 1591

namespace Quest.Toad.Editor.ConfigControls 
{
	partial class EditorToolsConfigControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorToolsConfigControl));
			this.chkClearBeforeScript = new DevExpress.XtraEditors.CheckEdit();
			this.gbxSQLRecall = new DevExpress.XtraEditors.GroupControl();
			this.speMaxMRUCount = new Quest.Toad.Controls.ToadSpinEdit();
			this.lblMaxMRUCount = new System.Windows.Forms.Label();
			this.gbxObjectDetails = new DevExpress.XtraEditors.GroupControl();
			this.toadLabel1 = new Quest.Toad.Controls.ToadLabel();
			this.speMaxObjPaletteObjs = new Quest.Toad.Controls.ToadSpinEdit();
			this.gbxScriptResults = new DevExpress.XtraEditors.GroupControl();
			this.cmbExplainType = new DevExpress.XtraEditors.ComboBoxEdit();
			this.toadLabel2 = new Quest.Toad.Controls.ToadLabel();
			this.rgViewObjectAtCursor = new DevExpress.XtraEditors.RadioGroup();
			this.toadLabel3 = new Quest.Toad.Controls.ToadLabel();
			this.chkShowScriptMap = new DevExpress.XtraEditors.CheckEdit();
			this.chkAutoSyntaxCheck = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this.chkClearBeforeScript.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gbxSQLRecall)).BeginInit();
			this.gbxSQLRecall.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.speMaxMRUCount.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gbxObjectDetails)).BeginInit();
			this.gbxObjectDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.speMaxObjPaletteObjs.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gbxScriptResults)).BeginInit();
			this.gbxScriptResults.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cmbExplainType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rgViewObjectAtCursor.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShowScriptMap.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAutoSyntaxCheck.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// chkClearBeforeScript
			// 
			this.helpTopicProvider.SetHelpFile(this.chkClearBeforeScript, "");
			this.helpTopicProvider.SetHelpTopic(this.chkClearBeforeScript, "");
			resources.ApplyResources(this.chkClearBeforeScript, "chkClearBeforeScript");
			this.chkClearBeforeScript.Name = "chkClearBeforeScript";
			this.chkClearBeforeScript.Properties.Caption = resources.GetString("chkClearBeforeScript.Properties.Caption");
			// 
			// gbxSQLRecall
			// 
			this.gbxSQLRecall.Controls.Add(this.speMaxMRUCount);
			this.gbxSQLRecall.Controls.Add(this.lblMaxMRUCount);
			this.helpTopicProvider.SetHelpFile(this.gbxSQLRecall, "");
			this.helpTopicProvider.SetHelpTopic(this.gbxSQLRecall, "");
			resources.ApplyResources(this.gbxSQLRecall, "gbxSQLRecall");
			this.gbxSQLRecall.Name = "gbxSQLRecall";
			// 
			// speMaxMRUCount
			// 
			resources.ApplyResources(this.speMaxMRUCount, "speMaxMRUCount");
			this.helpTopicProvider.SetHelpFile(this.speMaxMRUCount, "");
			this.helpTopicProvider.SetHelpTopic(this.speMaxMRUCount, "");
			this.speMaxMRUCount.Name = "speMaxMRUCount";
			this.speMaxMRUCount.Properties.Appearance.Options.UseTextOptions = true;
			this.speMaxMRUCount.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.speMaxMRUCount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.speMaxMRUCount.Properties.IsFloatValue = false;
			this.speMaxMRUCount.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("speMaxMRUCount.Properties.Mask.BeepOnError")));
			this.speMaxMRUCount.Properties.Mask.EditMask = resources.GetString("speMaxMRUCount.Properties.Mask.EditMask");
			this.speMaxMRUCount.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("speMaxMRUCount.Properties.Mask.MaskType")));
			this.speMaxMRUCount.Properties.MaxValue = new decimal(new int[] {
            1316134911,
            2328,
            0,
            0});
			this.speMaxMRUCount.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.speMaxMRUCount.ToolTipController = this.toolTip;

			// 
			// lblMaxMRUCount
			// 
			this.globalImageListManager.SetGlobalImages(this.lblMaxMRUCount, null);
			this.helpTopicProvider.SetHelpFile(this.lblMaxMRUCount, "");
			this.helpTopicProvider.SetHelpTopic(this.lblMaxMRUCount, "");
			resources.ApplyResources(this.lblMaxMRUCount, "lblMaxMRUCount");
			this.lblMaxMRUCount.Name = "lblMaxMRUCount";
			this.lblMaxMRUCount.Resize += new System.EventHandler(this.lblMaxMRUCount_Resize);
			// 
			// gbxObjectDetails
			// 
			this.gbxObjectDetails.Controls.Add(this.toadLabel1);
			this.gbxObjectDetails.Controls.Add(this.speMaxObjPaletteObjs);
			this.helpTopicProvider.SetHelpFile(this.gbxObjectDetails, "");
			this.helpTopicProvider.SetHelpTopic(this.gbxObjectDetails, "");
			resources.ApplyResources(this.gbxObjectDetails, "gbxObjectDetails");
			this.gbxObjectDetails.Name = "gbxObjectDetails";
			// 
			// toadLabel1
			// 
			this.globalImageListManager.SetGlobalImages(this.toadLabel1, null);
			this.helpTopicProvider.SetHelpFile(this.toadLabel1, "");
			this.helpTopicProvider.SetHelpTopic(this.toadLabel1, "");
			resources.ApplyResources(this.toadLabel1, "toadLabel1");
			this.toadLabel1.Name = "toadLabel1";
			// 
			// speMaxObjPaletteObjs
			// 
			resources.ApplyResources(this.speMaxObjPaletteObjs, "speMaxObjPaletteObjs");
			this.helpTopicProvider.SetHelpFile(this.speMaxObjPaletteObjs, "");
			this.helpTopicProvider.SetHelpTopic(this.speMaxObjPaletteObjs, "");
			this.speMaxObjPaletteObjs.Name = "speMaxObjPaletteObjs";
			this.speMaxObjPaletteObjs.Properties.Appearance.Options.UseTextOptions = true;
			this.speMaxObjPaletteObjs.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.speMaxObjPaletteObjs.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.speMaxObjPaletteObjs.Properties.IsFloatValue = false;
			this.speMaxObjPaletteObjs.Properties.Mask.EditMask = resources.GetString("speMaxObjPaletteObjs.Properties.Mask.EditMask");
			this.speMaxObjPaletteObjs.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("speMaxObjPaletteObjs.Properties.Mask.MaskType")));
			this.speMaxObjPaletteObjs.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
			this.speMaxObjPaletteObjs.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.speMaxObjPaletteObjs.ToolTipController = this.toolTip;

			// 
			// gbxScriptResults
			// 
			this.gbxScriptResults.Controls.Add(this.chkClearBeforeScript);
			this.gbxScriptResults.Controls.Add(this.cmbExplainType);
			this.gbxScriptResults.Controls.Add(this.toadLabel2);
			this.helpTopicProvider.SetHelpFile(this.gbxScriptResults, "");
			this.helpTopicProvider.SetHelpTopic(this.gbxScriptResults, "");
			resources.ApplyResources(this.gbxScriptResults, "gbxScriptResults");
			this.gbxScriptResults.Name = "gbxScriptResults";
			// 
			// cmbExplainType
			// 
			this.helpTopicProvider.SetHelpFile(this.cmbExplainType, "");
			this.helpTopicProvider.SetHelpTopic(this.cmbExplainType, "");
			resources.ApplyResources(this.cmbExplainType, "cmbExplainType");
			this.cmbExplainType.Name = "cmbExplainType";
			this.cmbExplainType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbExplainType.Properties.Buttons"))))});
			this.cmbExplainType.Properties.Items.AddRange(new object[] {
            resources.GetString("cmbExplainType.Properties.Items"),
            resources.GetString("cmbExplainType.Properties.Items1"),
            resources.GetString("cmbExplainType.Properties.Items2"),
            resources.GetString("cmbExplainType.Properties.Items3"),
            resources.GetString("cmbExplainType.Properties.Items4")});
			this.cmbExplainType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// toadLabel2
			// 
			resources.ApplyResources(this.toadLabel2, "toadLabel2");
			this.globalImageListManager.SetGlobalImages(this.toadLabel2, null);
			this.helpTopicProvider.SetHelpFile(this.toadLabel2, "");
			this.helpTopicProvider.SetHelpTopic(this.toadLabel2, "");
			this.toadLabel2.Name = "toadLabel2";
			// 
			// rgViewObjectAtCursor
			// 
			resources.ApplyResources(this.rgViewObjectAtCursor, "rgViewObjectAtCursor");
			this.helpTopicProvider.SetHelpFile(this.rgViewObjectAtCursor, "");
			this.helpTopicProvider.SetHelpTopic(this.rgViewObjectAtCursor, "");
			this.rgViewObjectAtCursor.Name = "rgViewObjectAtCursor";
			this.rgViewObjectAtCursor.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgViewObjectAtCursor.Properties.Items"), resources.GetString("rgViewObjectAtCursor.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgViewObjectAtCursor.Properties.Items2"), resources.GetString("rgViewObjectAtCursor.Properties.Items3"))});
			// 
			// toadLabel3
			// 
			this.globalImageListManager.SetGlobalImages(this.toadLabel3, null);
			this.helpTopicProvider.SetHelpFile(this.toadLabel3, "");
			this.helpTopicProvider.SetHelpTopic(this.toadLabel3, "");
			resources.ApplyResources(this.toadLabel3, "toadLabel3");
			this.toadLabel3.Name = "toadLabel3";
			// 
			// chkShowScriptMap
			// 
			this.helpTopicProvider.SetHelpFile(this.chkShowScriptMap, "");
			this.helpTopicProvider.SetHelpTopic(this.chkShowScriptMap, "");
			resources.ApplyResources(this.chkShowScriptMap, "chkShowScriptMap");
			this.chkShowScriptMap.Name = "chkShowScriptMap";
			this.chkShowScriptMap.Properties.AutoWidth = true;
			this.chkShowScriptMap.Properties.Caption = resources.GetString("chkShowScriptMap.Properties.Caption");
			// 
			// chkAutoSyntaxCheck
			// 
			this.helpTopicProvider.SetHelpFile(this.chkAutoSyntaxCheck, "");
			this.helpTopicProvider.SetHelpTopic(this.chkAutoSyntaxCheck, "");
			resources.ApplyResources(this.chkAutoSyntaxCheck, "chkAutoSyntaxCheck");
			this.chkAutoSyntaxCheck.Name = "chkAutoSyntaxCheck";
			this.chkAutoSyntaxCheck.Properties.Caption = resources.GetString("chkAutoSyntaxCheck.Properties.Caption");
			// 
			// EditorToolsConfigControl
			// 
			resources.ApplyResources(this, "$this");

			this.Controls.Add(this.chkShowScriptMap);
			this.Controls.Add(this.chkAutoSyntaxCheck);
			this.Controls.Add(this.toadLabel3);
			this.Controls.Add(this.rgViewObjectAtCursor);
			this.Controls.Add(this.gbxScriptResults);
			this.Controls.Add(this.gbxObjectDetails);
			this.Controls.Add(this.gbxSQLRecall);
			this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
			this.helpTopicProvider.SetHelpTopic(this, "90");
			this.Name = "EditorToolsConfigControl";
			((System.ComponentModel.ISupportInitialize)(this.chkClearBeforeScript.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gbxSQLRecall)).EndInit();
			this.gbxSQLRecall.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.speMaxMRUCount.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gbxObjectDetails)).EndInit();
			this.gbxObjectDetails.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.speMaxObjPaletteObjs.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gbxScriptResults)).EndInit();
			this.gbxScriptResults.ResumeLayout(false);
			this.gbxScriptResults.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cmbExplainType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rgViewObjectAtCursor.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShowScriptMap.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAutoSyntaxCheck.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private DevExpress.XtraEditors.GroupControl gbxSQLRecall;
		private System.Windows.Forms.Label lblMaxMRUCount;
		private Quest.Toad.Controls.ToadSpinEdit speMaxMRUCount;
		private Quest.Toad.Controls.ToadSpinEdit speMaxObjPaletteObjs;
		private Quest.Toad.Controls.ToadLabel toadLabel1;
		private DevExpress.XtraEditors.GroupControl gbxScriptResults;
		private DevExpress.XtraEditors.RadioGroup rgViewObjectAtCursor;
		private Quest.Toad.Controls.ToadLabel toadLabel3;
		private DevExpress.XtraEditors.GroupControl gbxObjectDetails;
		private DevExpress.XtraEditors.CheckEdit chkShowScriptMap;
		private DevExpress.XtraEditors.CheckEdit chkAutoSyntaxCheck;
		private DevExpress.XtraEditors.ComboBoxEdit cmbExplainType;
		private Quest.Toad.Controls.ToadLabel toadLabel2;
		private DevExpress.XtraEditors.CheckEdit chkClearBeforeScript;
	}
}
