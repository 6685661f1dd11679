namespace Toad.EC2.Console
{
    partial class StartEC2InstanceForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartEC2InstanceForm));
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.txtImageID = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.txtManifestLocation = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.txtArchitecture = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.txtPlatform = new DevExpress.XtraEditors.TextEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.lstKeyPair = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.lstSize = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.seMinInstances = new Quest.Toad.Controls.ToadSpinEdit();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.seMaxInstances = new Quest.Toad.Controls.ToadSpinEdit();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.tcMain = new DevExpress.XtraTab.XtraTabControl();
            this.tpImages = new DevExpress.XtraTab.XtraTabPage();
            this.pnlImageList = new DevExpress.XtraEditors.PanelControl();
            this.chkAllImages = new DevExpress.XtraEditors.CheckEdit();
            this.chkMyImages = new DevExpress.XtraEditors.CheckEdit();
            this.chkFavorites = new DevExpress.XtraEditors.CheckEdit();
            this.ttlImages = new Quest.Toad.TreeList.ToadTreeList();
            this.colManifest = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colImageID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colOwner = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.btnSearch = new DevExpress.XtraEditors.SimpleButton();
            this.txtSearch = new DevExpress.XtraEditors.TextEdit();
            this.pnlLoading = new DevExpress.XtraEditors.PanelControl();
            this.marqueeProgressBarControl1 = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.btnAddToFavourites = new DevExpress.XtraEditors.SimpleButton();
            this.lstGroups = new DevExpress.XtraEditors.ListBoxControl();
            this.btnAddGroup = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.txtInstanceName = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.txtImageID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtManifestLocation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtArchitecture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPlatform.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstKeyPair.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMinInstances.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMaxInstances.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcMain)).BeginInit();
            this.tcMain.SuspendLayout();
            this.tpImages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlImageList)).BeginInit();
            this.pnlImageList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkAllImages.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMyImages.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFavorites.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ttlImages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSearch.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlLoading)).BeginInit();
            this.pnlLoading.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstGroups)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInstanceName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // globalImageListManager
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.helpTopicProvider.SetHelpFile(this.labelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl1, "");
            this.labelControl1.Name = "labelControl1";
            // 
            // txtImageID
            // 
            resources.ApplyResources(this.txtImageID, "txtImageID");
            this.helpTopicProvider.SetHelpFile(this.txtImageID, "");
            this.helpTopicProvider.SetHelpTopic(this.txtImageID, "");
            this.txtImageID.Name = "txtImageID";
            this.txtImageID.Properties.ReadOnly = true;
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.helpTopicProvider.SetHelpFile(this.labelControl2, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl2, "");
            this.labelControl2.Name = "labelControl2";
            // 
            // txtManifestLocation
            // 
            resources.ApplyResources(this.txtManifestLocation, "txtManifestLocation");
            this.helpTopicProvider.SetHelpFile(this.txtManifestLocation, "");
            this.helpTopicProvider.SetHelpTopic(this.txtManifestLocation, "");
            this.txtManifestLocation.Name = "txtManifestLocation";
            this.txtManifestLocation.Properties.ReadOnly = true;
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.helpTopicProvider.SetHelpFile(this.labelControl3, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl3, "");
            this.labelControl3.Name = "labelControl3";
            // 
            // txtArchitecture
            // 
            resources.ApplyResources(this.txtArchitecture, "txtArchitecture");
            this.helpTopicProvider.SetHelpFile(this.txtArchitecture, "");
            this.helpTopicProvider.SetHelpTopic(this.txtArchitecture, "");
            this.txtArchitecture.Name = "txtArchitecture";
            this.txtArchitecture.Properties.ReadOnly = true;
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.helpTopicProvider.SetHelpFile(this.labelControl4, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl4, "");
            this.labelControl4.Name = "labelControl4";
            // 
            // txtPlatform
            // 
            resources.ApplyResources(this.txtPlatform, "txtPlatform");
            this.helpTopicProvider.SetHelpFile(this.txtPlatform, "");
            this.helpTopicProvider.SetHelpTopic(this.txtPlatform, "");
            this.txtPlatform.Name = "txtPlatform";
            this.txtPlatform.Properties.ReadOnly = true;
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.helpTopicProvider.SetHelpFile(this.labelControl5, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl5, "");
            this.labelControl5.Name = "labelControl5";
            // 
            // lstKeyPair
            // 
            resources.ApplyResources(this.lstKeyPair, "lstKeyPair");
            this.helpTopicProvider.SetHelpFile(this.lstKeyPair, "");
            this.helpTopicProvider.SetHelpTopic(this.lstKeyPair, "");
            this.lstKeyPair.Name = "lstKeyPair";
            this.lstKeyPair.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lstKeyPair.Properties.Buttons"))))});
            this.lstKeyPair.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.helpTopicProvider.SetHelpFile(this.labelControl6, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl6, "");
            this.labelControl6.Name = "labelControl6";
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.helpTopicProvider.SetHelpFile(this.labelControl7, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl7, "");
            this.labelControl7.Name = "labelControl7";
            // 
            // lstSize
            // 
            resources.ApplyResources(this.lstSize, "lstSize");
            this.helpTopicProvider.SetHelpFile(this.lstSize, "");
            this.helpTopicProvider.SetHelpTopic(this.lstSize, "");
            this.lstSize.Name = "lstSize";
            this.lstSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lstSize.Properties.Buttons"))))});
            this.lstSize.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.helpTopicProvider.SetHelpFile(this.labelControl8, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl8, "");
            this.labelControl8.Name = "labelControl8";
            // 
            // seMinInstances
            // 
            resources.ApplyResources(this.seMinInstances, "seMinInstances");
            this.helpTopicProvider.SetHelpFile(this.seMinInstances, "");
            this.helpTopicProvider.SetHelpTopic(this.seMinInstances, "");
            this.seMinInstances.Name = "seMinInstances";
            this.seMinInstances.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.seMinInstances.Properties.IsFloatValue = false;
            this.seMinInstances.Properties.Mask.EditMask = resources.GetString("seMinInstances.Properties.Mask.EditMask");
            this.seMinInstances.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("seMinInstances.Properties.Mask.MaskType")));
            this.seMinInstances.Properties.MaxValue = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.seMinInstances.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.helpTopicProvider.SetHelpFile(this.labelControl9, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl9, "");
            this.labelControl9.Name = "labelControl9";
            // 
            // seMaxInstances
            // 
            resources.ApplyResources(this.seMaxInstances, "seMaxInstances");
            this.helpTopicProvider.SetHelpFile(this.seMaxInstances, "");
            this.helpTopicProvider.SetHelpTopic(this.seMaxInstances, "");
            this.seMaxInstances.Name = "seMaxInstances";
            this.seMaxInstances.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.seMaxInstances.Properties.IsFloatValue = false;
            this.seMaxInstances.Properties.Mask.EditMask = resources.GetString("seMaxInstances.Properties.Mask.EditMask");
            this.seMaxInstances.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("seMaxInstances.Properties.Mask.MaskType")));
            this.seMaxInstances.Properties.MaxValue = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            this.seMaxInstances.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.globalImageListManager.SetGlobalImages(this.btnCancel, null);
            this.helpTopicProvider.SetHelpFile(this.btnCancel, "");
            this.helpTopicProvider.SetHelpTopic(this.btnCancel, "");
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.globalImageListManager.SetGlobalImages(this.btnOK, null);
            this.helpTopicProvider.SetHelpFile(this.btnOK, "");
            this.helpTopicProvider.SetHelpTopic(this.btnOK, "");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tcMain
            // 
            resources.ApplyResources(this.tcMain, "tcMain");
            this.globalImageListManager.SetGlobalImages(this.tcMain, null);
            this.helpTopicProvider.SetHelpFile(this.tcMain, "");
            this.helpTopicProvider.SetHelpTopic(this.tcMain, "");
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedTabPage = this.tpImages;
            this.tcMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpImages});
            // 
            // tpImages
            // 
            this.tpImages.Controls.Add(this.pnlImageList);
            this.tpImages.Controls.Add(this.pnlLoading);
            this.helpTopicProvider.SetHelpFile(this.tpImages, "");
            this.helpTopicProvider.SetHelpTopic(this.tpImages, "");
            this.tpImages.Name = "tpImages";
            resources.ApplyResources(this.tpImages, "tpImages");
            // 
            // pnlImageList
            // 
            this.pnlImageList.Controls.Add(this.chkAllImages);
            this.pnlImageList.Controls.Add(this.chkMyImages);
            this.pnlImageList.Controls.Add(this.chkFavorites);
            this.pnlImageList.Controls.Add(this.ttlImages);
            this.pnlImageList.Controls.Add(this.panelControl1);
            this.helpTopicProvider.SetHelpFile(this.pnlImageList, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlImageList, "");
            resources.ApplyResources(this.pnlImageList, "pnlImageList");
            this.pnlImageList.Name = "pnlImageList";
            // 
            // chkAllImages
            // 
            resources.ApplyResources(this.chkAllImages, "chkAllImages");
            this.helpTopicProvider.SetHelpFile(this.chkAllImages, "");
            this.helpTopicProvider.SetHelpTopic(this.chkAllImages, "");
            this.chkAllImages.Name = "chkAllImages";
            this.chkAllImages.Properties.Caption = resources.GetString("chkAllImages.Properties.Caption");
            this.chkAllImages.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.chkAllImages.Properties.RadioGroupIndex = 1;
            this.chkAllImages.CheckedChanged += new System.EventHandler(this.chkAllImages_CheckedChanged);
            // 
            // chkMyImages
            // 
            this.helpTopicProvider.SetHelpFile(this.chkMyImages, "");
            this.helpTopicProvider.SetHelpTopic(this.chkMyImages, "");
            resources.ApplyResources(this.chkMyImages, "chkMyImages");
            this.chkMyImages.Name = "chkMyImages";
            this.chkMyImages.Properties.Caption = resources.GetString("chkMyImages.Properties.Caption");
            this.chkMyImages.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.chkMyImages.Properties.RadioGroupIndex = 1;
            this.chkMyImages.TabStop = false;
            this.chkMyImages.CheckedChanged += new System.EventHandler(this.chkAllImages_CheckedChanged);
            // 
            // chkFavorites
            // 
            this.helpTopicProvider.SetHelpFile(this.chkFavorites, "");
            this.helpTopicProvider.SetHelpTopic(this.chkFavorites, "");
            resources.ApplyResources(this.chkFavorites, "chkFavorites");
            this.chkFavorites.Name = "chkFavorites";
            this.chkFavorites.Properties.Caption = resources.GetString("chkFavorites.Properties.Caption");
            this.chkFavorites.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.chkFavorites.Properties.RadioGroupIndex = 1;
            this.chkFavorites.TabStop = false;
            this.chkFavorites.CheckedChanged += new System.EventHandler(this.chkAllImages_CheckedChanged);
            // 
            // ttlImages
            // 
            resources.ApplyResources(this.ttlImages, "ttlImages");
            this.ttlImages.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colManifest,
            this.colImageID,
            this.colOwner});
            this.globalImageListManager.SetGlobalImages(this.ttlImages, null);
            this.helpTopicProvider.SetHelpFile(this.ttlImages, "");
            this.helpTopicProvider.SetHelpTopic(this.ttlImages, "");
            this.ttlImages.Name = "ttlImages";
            this.ttlImages.OptionsBehavior.AllowIncrementalSearch = true;
            this.ttlImages.OptionsBehavior.AutoNodeHeight = false;
            this.ttlImages.OptionsBehavior.Editable = false;
            this.ttlImages.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.ttlImages.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            this.ttlImages.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.ttlImages_FocusedNodeChanged);
            // 
            // colManifest
            // 
            resources.ApplyResources(this.colManifest, "colManifest");
            this.colManifest.FieldName = "Manifest";
            this.colManifest.Name = "colManifest";
            // 
            // colImageID
            // 
            resources.ApplyResources(this.colImageID, "colImageID");
            this.colImageID.FieldName = "Image ID";
            this.colImageID.Name = "colImageID";
            // 
            // colOwner
            // 
            resources.ApplyResources(this.colOwner, "colOwner");
            this.colOwner.FieldName = "Owner Id";
            this.colOwner.Name = "colOwner";
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.btnSearch);
            this.panelControl1.Controls.Add(this.txtSearch);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.helpTopicProvider.SetHelpFile(this.panelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.panelControl1, "");
            this.panelControl1.Name = "panelControl1";
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.globalImageListManager.SetGlobalImages(this.btnSearch, null);
            this.helpTopicProvider.SetHelpFile(this.btnSearch, "");
            this.helpTopicProvider.SetHelpTopic(this.btnSearch, "");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // txtSearch
            // 
            resources.ApplyResources(this.txtSearch, "txtSearch");
            this.helpTopicProvider.SetHelpFile(this.txtSearch, "");
            this.helpTopicProvider.SetHelpTopic(this.txtSearch, "");
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyDown);
            // 
            // pnlLoading
            // 
            this.pnlLoading.Controls.Add(this.marqueeProgressBarControl1);
            this.pnlLoading.Controls.Add(this.labelControl10);
            this.helpTopicProvider.SetHelpFile(this.pnlLoading, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlLoading, "");
            resources.ApplyResources(this.pnlLoading, "pnlLoading");
            this.pnlLoading.Name = "pnlLoading";
            // 
            // marqueeProgressBarControl1
            // 
            resources.ApplyResources(this.marqueeProgressBarControl1, "marqueeProgressBarControl1");
            this.helpTopicProvider.SetHelpFile(this.marqueeProgressBarControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.marqueeProgressBarControl1, "");
            this.marqueeProgressBarControl1.Name = "marqueeProgressBarControl1";
            // 
            // labelControl10
            // 
            this.helpTopicProvider.SetHelpFile(this.labelControl10, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl10, "");
            resources.ApplyResources(this.labelControl10, "labelControl10");
            this.labelControl10.Name = "labelControl10";
            // 
            // btnAddToFavourites
            // 
            resources.ApplyResources(this.btnAddToFavourites, "btnAddToFavourites");
            this.globalImageListManager.SetGlobalImages(this.btnAddToFavourites, null);
            this.helpTopicProvider.SetHelpFile(this.btnAddToFavourites, "");
            this.helpTopicProvider.SetHelpTopic(this.btnAddToFavourites, "");
            this.btnAddToFavourites.Name = "btnAddToFavourites";
            this.btnAddToFavourites.Click += new System.EventHandler(this.btnAddToFavourites_Click);
            // 
            // lstGroups
            // 
            resources.ApplyResources(this.lstGroups, "lstGroups");
            this.helpTopicProvider.SetHelpFile(this.lstGroups, "");
            this.helpTopicProvider.SetHelpTopic(this.lstGroups, "");
            this.lstGroups.Name = "lstGroups";
            // 
            // btnAddGroup
            // 
            resources.ApplyResources(this.btnAddGroup, "btnAddGroup");
            this.globalImageListManager.SetGlobalImages(this.btnAddGroup, null);
            this.helpTopicProvider.SetHelpFile(this.btnAddGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.btnAddGroup, "");
            this.btnAddGroup.Name = "btnAddGroup";
            this.btnAddGroup.Click += new System.EventHandler(this.btnAddGroup_Click);
            // 
            // labelControl11
            // 
            resources.ApplyResources(this.labelControl11, "labelControl11");
            this.helpTopicProvider.SetHelpFile(this.labelControl11, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl11, "");
            this.labelControl11.Name = "labelControl11";
            // 
            // txtInstanceName
            // 
            resources.ApplyResources(this.txtInstanceName, "txtInstanceName");
            this.helpTopicProvider.SetHelpFile(this.txtInstanceName, "");
            this.helpTopicProvider.SetHelpTopic(this.txtInstanceName, "");
            this.txtInstanceName.Name = "txtInstanceName";
            // 
            // StartEC2InstanceForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.txtInstanceName);
            this.Controls.Add(this.labelControl11);
            this.Controls.Add(this.btnAddGroup);
            this.Controls.Add(this.lstGroups);
            this.Controls.Add(this.btnAddToFavourites);
            this.Controls.Add(this.tcMain);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.seMaxInstances);
            this.Controls.Add(this.labelControl9);
            this.Controls.Add(this.seMinInstances);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.lstSize);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.lstKeyPair);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.txtPlatform);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.txtArchitecture);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.txtManifestLocation);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.txtImageID);
            this.Controls.Add(this.labelControl1);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StartEC2InstanceForm";
            ((System.ComponentModel.ISupportInitialize)(this.txtImageID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtManifestLocation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtArchitecture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPlatform.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstKeyPair.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMinInstances.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMaxInstances.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcMain)).EndInit();
            this.tcMain.ResumeLayout(false);
            this.tpImages.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlImageList)).EndInit();
            this.pnlImageList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkAllImages.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMyImages.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFavorites.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ttlImages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtSearch.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlLoading)).EndInit();
            this.pnlLoading.ResumeLayout(false);
            this.pnlLoading.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstGroups)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInstanceName.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit txtImageID;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit txtManifestLocation;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit txtArchitecture;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit txtPlatform;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.ComboBoxEdit lstKeyPair;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.ComboBoxEdit lstSize;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private Quest.Toad.Controls.ToadSpinEdit seMinInstances;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private Quest.Toad.Controls.ToadSpinEdit seMaxInstances;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraTab.XtraTabControl tcMain;
        private DevExpress.XtraTab.XtraTabPage tpImages;
        private DevExpress.XtraEditors.PanelControl pnlLoading;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.PanelControl pnlImageList;
        private DevExpress.XtraEditors.MarqueeProgressBarControl marqueeProgressBarControl1;
        private Quest.Toad.TreeList.ToadTreeList ttlImages;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colManifest;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colImageID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colOwner;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton btnSearch;
        private DevExpress.XtraEditors.TextEdit txtSearch;
        private DevExpress.XtraEditors.SimpleButton btnAddToFavourites;
        private DevExpress.XtraEditors.CheckEdit chkMyImages;
        private DevExpress.XtraEditors.CheckEdit chkFavorites;
        private DevExpress.XtraEditors.CheckEdit chkAllImages;
        private DevExpress.XtraEditors.ListBoxControl lstGroups;
        private DevExpress.XtraEditors.SimpleButton btnAddGroup;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.TextEdit txtInstanceName;

    }
}
