using Quest.Toad.Controls;
namespace Quest.Toad.Automation.AutomationTours.TourControls
{
    partial class ChooseFileDestinationControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseFileDestinationControl));
            this.panelFileName = new DevExpress.XtraEditors.PanelControl();
            this.lblParagraph = new DevExpress.XtraEditors.LabelControl();
            this.grpcExportFile = new DevExpress.XtraEditors.GroupControl();
            this.cmbsSuffix = new DevExpress.XtraEditors.ComboBoxEdit();
            this.tlblSuffix = new ToadLabel();
            this.chkeOverwrite = new DevExpress.XtraEditors.CheckEdit();
            this.beExportFile = new DevExpress.XtraEditors.ButtonEdit();
            this.tlblName = new ToadLabel();
            this.cbtnHTML = new DevExpress.XtraEditors.CheckButton();
            this.cbtnCSV = new DevExpress.XtraEditors.CheckButton();
            this.cbtnExcel = new DevExpress.XtraEditors.CheckButton();
            this.tlblType = new ToadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.panelFileName)).BeginInit();
            this.panelFileName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpcExportFile)).BeginInit();
            this.grpcExportFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbsSuffix.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeOverwrite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beExportFile.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelFileName
            // 
            this.panelFileName.Controls.Add(this.lblParagraph);
            this.helpTopicProvider.SetHelpFile(this.panelFileName, "");
            this.helpTopicProvider.SetHelpTopic(this.panelFileName, "");
            resources.ApplyResources(this.panelFileName, "panelFileName");
            this.panelFileName.Name = "panelFileName";
            // 
            // lblParagraph
            // 
            this.lblParagraph.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.lblParagraph.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.lblParagraph, "lblParagraph");
            this.helpTopicProvider.SetHelpFile(this.lblParagraph, "");
            this.helpTopicProvider.SetHelpTopic(this.lblParagraph, "");
            this.lblParagraph.Name = "lblParagraph";
            // 
            // grpcExportFile
            // 
            resources.ApplyResources(this.grpcExportFile, "grpcExportFile");
            this.grpcExportFile.Controls.Add(this.cmbsSuffix);
            this.grpcExportFile.Controls.Add(this.tlblSuffix);
            this.grpcExportFile.Controls.Add(this.chkeOverwrite);
            this.grpcExportFile.Controls.Add(this.beExportFile);
            this.grpcExportFile.Controls.Add(this.tlblName);
            this.grpcExportFile.Controls.Add(this.cbtnHTML);
            this.grpcExportFile.Controls.Add(this.cbtnCSV);
            this.grpcExportFile.Controls.Add(this.cbtnExcel);
            this.grpcExportFile.Controls.Add(this.tlblType);
            this.helpTopicProvider.SetHelpFile(this.grpcExportFile, "");
            this.helpTopicProvider.SetHelpTopic(this.grpcExportFile, "");
            this.grpcExportFile.Name = "grpcExportFile";
            // 
            // cmbsSuffix
            // 
            this.helpTopicProvider.SetHelpFile(this.cmbsSuffix, "");
            this.helpTopicProvider.SetHelpTopic(this.cmbsSuffix, "");
            resources.ApplyResources(this.cmbsSuffix, "cmbsSuffix");
            this.cmbsSuffix.Name = "cmbsSuffix";
            this.cmbsSuffix.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbsSuffix.Properties.Buttons")))),
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbsSuffix.Properties.Buttons1"))), resources.GetString("cmbsSuffix.Properties.Buttons2"), ((int)(resources.GetObject("cmbsSuffix.Properties.Buttons3"))), ((bool)(resources.GetObject("cmbsSuffix.Properties.Buttons4"))), ((bool)(resources.GetObject("cmbsSuffix.Properties.Buttons5"))), ((bool)(resources.GetObject("cmbsSuffix.Properties.Buttons6"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("cmbsSuffix.Properties.Buttons7"))), ((System.Drawing.Image)(resources.GetObject("cmbsSuffix.Properties.Buttons8"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), resources.GetString("cmbsSuffix.Properties.Buttons9"), resources.GetObject("cmbsSuffix.Properties.Buttons10"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("cmbsSuffix.Properties.Buttons11"))), ((bool)(resources.GetObject("cmbsSuffix.Properties.Buttons12"))))});
            this.cmbsSuffix.Properties.Items.AddRange(new object[] {
            resources.GetString("cmbsSuffix.Properties.Items"),
            resources.GetString("cmbsSuffix.Properties.Items1")});
            this.cmbsSuffix.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cmbsSuffix_ButtonClick);
            this.cmbsSuffix.EditValueChanged += new System.EventHandler(this.cmbsSuffix_EditValueChanged);
            // 
            // tlblSuffix
            // 
            resources.ApplyResources(this.tlblSuffix, "tlblSuffix");
            this.helpTopicProvider.SetHelpFile(this.tlblSuffix, "");
            this.helpTopicProvider.SetHelpTopic(this.tlblSuffix, "");
            this.tlblSuffix.Name = "tlblSuffix";
            // 
            // chkeOverwrite
            // 
            this.helpTopicProvider.SetHelpFile(this.chkeOverwrite, "");
            this.helpTopicProvider.SetHelpTopic(this.chkeOverwrite, "");
            resources.ApplyResources(this.chkeOverwrite, "chkeOverwrite");
            this.chkeOverwrite.Name = "chkeOverwrite";
            this.chkeOverwrite.Properties.AutoWidth = true;
            this.chkeOverwrite.Properties.Caption = resources.GetString("chkeOverwrite.Properties.Caption");
            this.chkeOverwrite.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("chkeOverwrite.Properties.GlyphAlignment")));
            this.chkeOverwrite.CheckedChanged += new System.EventHandler(this.chkeOverwrite_CheckedChanged);
            // 
            // beExportFile
            // 
            resources.ApplyResources(this.beExportFile, "beExportFile");
            this.helpTopicProvider.SetHelpFile(this.beExportFile, "");
            this.helpTopicProvider.SetHelpTopic(this.beExportFile, "");
            this.beExportFile.Name = "beExportFile";
            this.beExportFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("beExportFile.Properties.Buttons"))), resources.GetString("beExportFile.Properties.Buttons1"), ((int)(resources.GetObject("beExportFile.Properties.Buttons2"))), ((bool)(resources.GetObject("beExportFile.Properties.Buttons3"))), ((bool)(resources.GetObject("beExportFile.Properties.Buttons4"))), ((bool)(resources.GetObject("beExportFile.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("beExportFile.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("beExportFile.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), resources.GetString("beExportFile.Properties.Buttons8"), resources.GetObject("beExportFile.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("beExportFile.Properties.Buttons10"))), ((bool)(resources.GetObject("beExportFile.Properties.Buttons11"))))});
            this.beExportFile.Properties.EditValueChangedDelay = 1000;
            this.beExportFile.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.beExportFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beExportFile_ButtonClick);
            this.beExportFile.EditValueChanged += new System.EventHandler(this.beExportFile_EditValueChanged);
            // 
            // tlblName
            // 
            resources.ApplyResources(this.tlblName, "tlblName");
            this.helpTopicProvider.SetHelpFile(this.tlblName, "");
            this.helpTopicProvider.SetHelpTopic(this.tlblName, "");
            this.tlblName.Name = "tlblName";
            // 
            // cbtnHTML
            // 
            this.cbtnHTML.GroupIndex = 1;
            this.helpTopicProvider.SetHelpFile(this.cbtnHTML, "");
            this.helpTopicProvider.SetHelpTopic(this.cbtnHTML, "");
            resources.ApplyResources(this.cbtnHTML, "cbtnHTML");
            this.cbtnHTML.Name = "cbtnHTML";
            this.cbtnHTML.TabStop = false;
            this.cbtnHTML.CheckedChanged += new System.EventHandler(this.cbtnHTML_CheckedChanged);
            // 
            // cbtnCSV
            // 
            this.cbtnCSV.GroupIndex = 1;
            this.helpTopicProvider.SetHelpFile(this.cbtnCSV, "");
            this.helpTopicProvider.SetHelpTopic(this.cbtnCSV, "");
            resources.ApplyResources(this.cbtnCSV, "cbtnCSV");
            this.cbtnCSV.Name = "cbtnCSV";
            this.cbtnCSV.TabStop = false;
            this.cbtnCSV.CheckedChanged += new System.EventHandler(this.cbtnCSV_CheckedChanged);
            // 
            // cbtnExcel
            // 
            this.cbtnExcel.GroupIndex = 1;
            this.helpTopicProvider.SetHelpFile(this.cbtnExcel, "");
            this.helpTopicProvider.SetHelpTopic(this.cbtnExcel, "");
            resources.ApplyResources(this.cbtnExcel, "cbtnExcel");
            this.cbtnExcel.Name = "cbtnExcel";
            this.cbtnExcel.TabStop = false;
            this.cbtnExcel.CheckedChanged += new System.EventHandler(this.cbtnExcel_CheckedChanged);
            // 
            // tlblType
            // 
            resources.ApplyResources(this.tlblType, "tlblType");
            this.helpTopicProvider.SetHelpFile(this.tlblType, "");
            this.helpTopicProvider.SetHelpTopic(this.tlblType, "");
            this.tlblType.Name = "tlblType";
            // 
            // ChooseFileDestinationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpcExportFile);
            this.Controls.Add(this.panelFileName);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ChooseFileDestinationControl";
            ((System.ComponentModel.ISupportInitialize)(this.panelFileName)).EndInit();
            this.panelFileName.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpcExportFile)).EndInit();
            this.grpcExportFile.ResumeLayout(false);
            this.grpcExportFile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbsSuffix.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeOverwrite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beExportFile.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraEditors.PanelControl panelFileName;
        private DevExpress.XtraEditors.LabelControl lblParagraph;
        private DevExpress.XtraEditors.GroupControl grpcExportFile;
        private ToadLabel tlblSuffix;
        private DevExpress.XtraEditors.CheckEdit chkeOverwrite;
        private DevExpress.XtraEditors.ButtonEdit beExportFile;
        private ToadLabel tlblName;
        private DevExpress.XtraEditors.CheckButton cbtnHTML;
        private DevExpress.XtraEditors.CheckButton cbtnCSV;
        private DevExpress.XtraEditors.CheckButton cbtnExcel;
        private ToadLabel tlblType;
        private DevExpress.XtraEditors.ComboBoxEdit cmbsSuffix;
    }
}
