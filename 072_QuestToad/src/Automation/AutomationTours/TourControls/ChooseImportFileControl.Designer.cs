namespace Quest.Toad.Automation.AutomationTours.TourControls {
  partial class ChooseImportFileControl {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseImportFileControl));
      this.lblParagraph = new DevExpress.XtraEditors.LabelControl();
      this.simpleButtonAddFile = new DevExpress.XtraEditors.SimpleButton();
      this.txtFileName = new DevExpress.XtraEditors.TextEdit();
      this.gridPreviewMulti = new DevExpress.XtraGrid.GridControl();
      this.gridViewMulti = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.gcMultiSources = new DevExpress.XtraEditors.GroupControl();
      this.clbSourceNames = new DevExpress.XtraEditors.CheckedListBoxControl();
      this.groupControlFomatType = new DevExpress.XtraEditors.GroupControl();
      this.checkEditOther = new DevExpress.XtraEditors.CheckEdit();
      this.checkEditTab = new DevExpress.XtraEditors.CheckEdit();
      this.checkEditSemicolon = new DevExpress.XtraEditors.CheckEdit();
      this.checkEditComma = new DevExpress.XtraEditors.CheckEdit();
      this.textEditDelimiter = new DevExpress.XtraEditors.TextEdit();
      ((System.ComponentModel.ISupportInitialize)(this.txtFileName.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridPreviewMulti)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewMulti)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gcMultiSources)).BeginInit();
      this.gcMultiSources.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.clbSourceNames)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControlFomatType)).BeginInit();
      this.groupControlFomatType.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditOther.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditTab.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditSemicolon.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditComma.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditDelimiter.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // lblParagraph
      // 
      this.lblParagraph.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
      this.lblParagraph.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this.lblParagraph.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
      this.helpTopicProvider.SetHelpFile(this.lblParagraph, "");
      this.helpTopicProvider.SetHelpTopic(this.lblParagraph, "");
      this.lblParagraph.Location = new System.Drawing.Point(4, 8);
      this.lblParagraph.Name = "lblParagraph";
      this.lblParagraph.Size = new System.Drawing.Size(498, 72);
      this.lblParagraph.TabIndex = 0;
      this.lblParagraph.Text = resources.GetString("lblParagraph.Text");
      // 
      // simpleButtonAddFile
      // 
      this.simpleButtonAddFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.helpTopicProvider.SetHelpFile(this.simpleButtonAddFile, "");
      this.helpTopicProvider.SetHelpTopic(this.simpleButtonAddFile, "");
      this.simpleButtonAddFile.Location = new System.Drawing.Point(4, 82);
      this.simpleButtonAddFile.Name = "simpleButtonAddFile";
      this.simpleButtonAddFile.Size = new System.Drawing.Size(88, 25);
      this.simpleButtonAddFile.TabIndex = 7;
      this.simpleButtonAddFile.Text = "Add File...";
      this.simpleButtonAddFile.Click += new System.EventHandler(this.simpleButtonAddFile_Click);
      // 
      // txtFileName
      // 
      this.helpTopicProvider.SetHelpFile(this.txtFileName, "");
      this.helpTopicProvider.SetHelpTopic(this.txtFileName, "");
      this.txtFileName.Location = new System.Drawing.Point(110, 86);
      this.txtFileName.Name = "txtFileName";
      this.txtFileName.Properties.ReadOnly = true;
      this.txtFileName.Size = new System.Drawing.Size(392, 20);
      this.txtFileName.TabIndex = 8;
      this.txtFileName.EditValueChanged += new System.EventHandler(this.txtFileName_EditValueChanged);
      // 
      // gridPreviewMulti
      // 
      this.helpTopicProvider.SetHelpFile(this.gridPreviewMulti, "");
      this.helpTopicProvider.SetHelpTopic(this.gridPreviewMulti, "");
      this.gridPreviewMulti.Location = new System.Drawing.Point(110, 113);
      this.gridPreviewMulti.MainView = this.gridViewMulti;
      this.gridPreviewMulti.Name = "gridPreviewMulti";
      this.gridPreviewMulti.Size = new System.Drawing.Size(392, 228);
      this.gridPreviewMulti.TabIndex = 32;
      this.gridPreviewMulti.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewMulti});
      // 
      // gridViewMulti
      // 
      this.gridViewMulti.GridControl = this.gridPreviewMulti;
      this.gridViewMulti.GroupFormat = "{0}: {1} {2}";
      this.gridViewMulti.GroupPanelText = "Drag a column header here to group by that column";
      this.gridViewMulti.Name = "gridViewMulti";
      this.gridViewMulti.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
      this.gridViewMulti.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
      this.gridViewMulti.OptionsBehavior.AllowFixedGroups = DevExpress.Utils.DefaultBoolean.False;
      this.gridViewMulti.OptionsBehavior.AutoSelectAllInEditor = false;
      this.gridViewMulti.OptionsBehavior.AutoUpdateTotalSummary = false;
      this.gridViewMulti.OptionsBehavior.Editable = false;
      this.gridViewMulti.OptionsBehavior.KeepGroupExpandedOnSorting = false;
      this.gridViewMulti.OptionsBehavior.ReadOnly = true;
      this.gridViewMulti.OptionsCustomization.AllowColumnMoving = false;
      this.gridViewMulti.OptionsCustomization.AllowFilter = false;
      this.gridViewMulti.OptionsCustomization.AllowGroup = false;
      this.gridViewMulti.OptionsCustomization.AllowQuickHideColumns = false;
      this.gridViewMulti.OptionsCustomization.AllowSort = false;
      this.gridViewMulti.OptionsMenu.EnableColumnMenu = false;
      this.gridViewMulti.OptionsMenu.EnableFooterMenu = false;
      this.gridViewMulti.OptionsMenu.EnableGroupPanelMenu = false;
      this.gridViewMulti.OptionsNavigation.UseTabKey = false;
      this.gridViewMulti.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.gridViewMulti.OptionsView.ColumnAutoWidth = false;
      this.gridViewMulti.OptionsView.ShowDetailButtons = false;
      this.gridViewMulti.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
      this.gridViewMulti.OptionsView.ShowGroupPanel = false;
      this.gridViewMulti.OptionsView.ShowIndicator = false;
      // 
      // gcMultiSources
      // 
      this.gcMultiSources.Controls.Add(this.clbSourceNames);
      this.helpTopicProvider.SetHelpFile(this.gcMultiSources, "");
      this.helpTopicProvider.SetHelpTopic(this.gcMultiSources, "");
      this.gcMultiSources.Location = new System.Drawing.Point(4, 113);
      this.gcMultiSources.Name = "gcMultiSources";
      this.gcMultiSources.Size = new System.Drawing.Size(100, 228);
      this.gcMultiSources.TabIndex = 31;
      this.gcMultiSources.Text = "Sheets";
      // 
      // clbSourceNames
      // 
      this.clbSourceNames.Dock = System.Windows.Forms.DockStyle.Fill;
      this.helpTopicProvider.SetHelpFile(this.clbSourceNames, "");
      this.helpTopicProvider.SetHelpTopic(this.clbSourceNames, "");
      this.clbSourceNames.Location = new System.Drawing.Point(2, 21);
      this.clbSourceNames.Name = "clbSourceNames";
      this.clbSourceNames.Size = new System.Drawing.Size(96, 205);
      this.clbSourceNames.TabIndex = 2;
      this.clbSourceNames.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.clbSourceNames_ItemCheck);
      this.clbSourceNames.SelectedIndexChanged += new System.EventHandler(this.clbSourceNames_SelectedIndexChanged);
      // 
      // groupControlFomatType
      // 
      this.groupControlFomatType.Controls.Add(this.checkEditOther);
      this.groupControlFomatType.Controls.Add(this.checkEditTab);
      this.groupControlFomatType.Controls.Add(this.checkEditSemicolon);
      this.groupControlFomatType.Controls.Add(this.checkEditComma);
      this.groupControlFomatType.Controls.Add(this.textEditDelimiter);
      this.helpTopicProvider.SetHelpFile(this.groupControlFomatType, "");
      this.helpTopicProvider.SetHelpTopic(this.groupControlFomatType, "");
      this.groupControlFomatType.Location = new System.Drawing.Point(6, 50);
      this.groupControlFomatType.Name = "groupControlFomatType";
      this.groupControlFomatType.ShowCaption = false;
      this.groupControlFomatType.Size = new System.Drawing.Size(485, 30);
      this.groupControlFomatType.TabIndex = 33;
      this.groupControlFomatType.Visible = false;
      // 
      // checkEditOther
      // 
      this.helpTopicProvider.SetHelpFile(this.checkEditOther, "");
      this.helpTopicProvider.SetHelpTopic(this.checkEditOther, "");
      this.checkEditOther.Location = new System.Drawing.Point(386, 6);
      this.checkEditOther.Name = "checkEditOther";
      this.checkEditOther.Properties.Caption = "Other";
      this.checkEditOther.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Select;
      this.checkEditOther.Properties.RadioGroupIndex = 1;
      this.checkEditOther.Size = new System.Drawing.Size(58, 19);
      this.checkEditOther.TabIndex = 30;
      this.checkEditOther.TabStop = false;
      // 
      // checkEditTab
      // 
      this.helpTopicProvider.SetHelpFile(this.checkEditTab, "");
      this.helpTopicProvider.SetHelpTopic(this.checkEditTab, "");
      this.checkEditTab.Location = new System.Drawing.Point(268, 5);
      this.checkEditTab.Name = "checkEditTab";
      this.checkEditTab.Properties.Caption = "Tab";
      this.checkEditTab.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Select;
      this.checkEditTab.Properties.RadioGroupIndex = 1;
      this.checkEditTab.Size = new System.Drawing.Size(85, 19);
      this.checkEditTab.TabIndex = 29;
      this.checkEditTab.TabStop = false;
      // 
      // checkEditSemicolon
      // 
      this.helpTopicProvider.SetHelpFile(this.checkEditSemicolon, "");
      this.helpTopicProvider.SetHelpTopic(this.checkEditSemicolon, "");
      this.checkEditSemicolon.Location = new System.Drawing.Point(143, 6);
      this.checkEditSemicolon.Name = "checkEditSemicolon";
      this.checkEditSemicolon.Properties.Caption = "Semicolon (;)";
      this.checkEditSemicolon.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Select;
      this.checkEditSemicolon.Properties.RadioGroupIndex = 1;
      this.checkEditSemicolon.Size = new System.Drawing.Size(85, 19);
      this.checkEditSemicolon.TabIndex = 28;
      this.checkEditSemicolon.TabStop = false;
      // 
      // checkEditComma
      // 
      this.helpTopicProvider.SetHelpFile(this.checkEditComma, "");
      this.helpTopicProvider.SetHelpTopic(this.checkEditComma, "");
      this.checkEditComma.Location = new System.Drawing.Point(5, 6);
      this.checkEditComma.Name = "checkEditComma";
      this.checkEditComma.Properties.Caption = "Comma (,)";
      this.checkEditComma.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Select;
      this.checkEditComma.Properties.RadioGroupIndex = 1;
      this.checkEditComma.Size = new System.Drawing.Size(85, 19);
      this.checkEditComma.TabIndex = 27;
      this.checkEditComma.TabStop = false;
      // 
      // textEditDelimiter
      // 
      this.textEditDelimiter.Enabled = false;
      this.helpTopicProvider.SetHelpFile(this.textEditDelimiter, "");
      this.helpTopicProvider.SetHelpTopic(this.textEditDelimiter, "");
      this.textEditDelimiter.Location = new System.Drawing.Point(445, 5);
      this.textEditDelimiter.Name = "textEditDelimiter";
      this.textEditDelimiter.Size = new System.Drawing.Size(20, 20);
      this.textEditDelimiter.TabIndex = 1;
      // 
      // ChooseImportFileControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupControlFomatType);
      this.Controls.Add(this.gridPreviewMulti);
      this.Controls.Add(this.gcMultiSources);
      this.Controls.Add(this.txtFileName);
      this.Controls.Add(this.simpleButtonAddFile);
      this.Controls.Add(this.lblParagraph);
      this.helpTopicProvider.SetHelpFile(this, "");
      this.helpTopicProvider.SetHelpTopic(this, "");
      this.Name = "ChooseImportFileControl";
      this.Size = new System.Drawing.Size(503, 344);
      ((System.ComponentModel.ISupportInitialize)(this.txtFileName.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridPreviewMulti)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewMulti)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gcMultiSources)).EndInit();
      this.gcMultiSources.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.clbSourceNames)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControlFomatType)).EndInit();
      this.groupControlFomatType.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.checkEditOther.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditTab.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditSemicolon.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditComma.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditDelimiter.Properties)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private DevExpress.XtraEditors.LabelControl lblParagraph;
    private DevExpress.XtraEditors.SimpleButton simpleButtonAddFile;
    private DevExpress.XtraEditors.TextEdit txtFileName;
    private DevExpress.XtraGrid.GridControl gridPreviewMulti;
    private DevExpress.XtraGrid.Views.Grid.GridView gridViewMulti;
    private DevExpress.XtraEditors.GroupControl gcMultiSources;
    private DevExpress.XtraEditors.CheckedListBoxControl clbSourceNames;
    private DevExpress.XtraEditors.GroupControl groupControlFomatType;
    private DevExpress.XtraEditors.CheckEdit checkEditOther;
    private DevExpress.XtraEditors.CheckEdit checkEditTab;
    private DevExpress.XtraEditors.CheckEdit checkEditSemicolon;
    private DevExpress.XtraEditors.CheckEdit checkEditComma;
    private DevExpress.XtraEditors.TextEdit textEditDelimiter;
  }
}
