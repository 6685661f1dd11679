namespace Quest.Toad.Workflow.Activities
{
    partial class FtpOperationForm
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.fileMaskGroup = new DevExpress.XtraEditors.GroupControl();
            this.fileMaskEdit = new DevExpress.XtraEditors.ButtonEdit();
            this.toDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.fromDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.tlblTo = new Quest.Toad.Controls.ToadLabel();
            this.tlblFrom = new Quest.Toad.Controls.ToadLabel();
            this.customCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.monthCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.weekCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.noneCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.tlblDateRange = new Quest.Toad.Controls.ToadLabel();
            this.tlblFileMask = new Quest.Toad.Controls.ToadLabel();
            this.operationGroup = new DevExpress.XtraEditors.GroupControl();
            this.moveFilesCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.useFileMaskCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.comboBoxEdit1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.tlblOperation = new Quest.Toad.Controls.ToadLabel();
            this.localFileGroup = new DevExpress.XtraEditors.GroupControl();
            this.btnActivityFiles = new DevExpress.XtraEditors.SimpleButton();
            this.directoryButtonEdit = new DevExpress.XtraEditors.ButtonEdit();
            this.tlblLocalDir = new Quest.Toad.Controls.ToadLabel();
            this.localFileBrowser = new Quest.Toad.FTP.FileBrowser();
            this.remoteFileGroup = new DevExpress.XtraEditors.GroupControl();
            this.remoteButtonEdit = new DevExpress.XtraEditors.ButtonEdit();
            this.toadLabel8 = new Quest.Toad.Controls.ToadLabel();
            this.remoteFileBrowser = new Quest.Toad.FTP.FileBrowser();
            this.filesGroup = new DevExpress.XtraEditors.GroupControl();
            this.filesTreeList = new Quest.Toad.TreeList.ToadTreeList();
            this.fileNameColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.operationColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.localDirectoryColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.remoteDirectoryColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.removeButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.fileMaskGroup)).BeginInit();
            this.fileMaskGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileMaskEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toDateEdit.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromDateEdit.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.monthCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.weekCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.noneCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.operationGroup)).BeginInit();
            this.operationGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.moveFilesCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.useFileMaskCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.localFileGroup)).BeginInit();
            this.localFileGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.directoryButtonEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.remoteFileGroup)).BeginInit();
            this.remoteFileGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.remoteButtonEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.filesGroup)).BeginInit();
            this.filesGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.filesTreeList)).BeginInit();
            this.SuspendLayout();
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // fileMaskGroup
            // 
            this.fileMaskGroup.Controls.Add(this.fileMaskEdit);
            this.fileMaskGroup.Controls.Add(this.toDateEdit);
            this.fileMaskGroup.Controls.Add(this.fromDateEdit);
            this.fileMaskGroup.Controls.Add(this.tlblTo);
            this.fileMaskGroup.Controls.Add(this.tlblFrom);
            this.fileMaskGroup.Controls.Add(this.customCheckEdit);
            this.fileMaskGroup.Controls.Add(this.monthCheckEdit);
            this.fileMaskGroup.Controls.Add(this.weekCheckEdit);
            this.fileMaskGroup.Controls.Add(this.noneCheckEdit);
            this.fileMaskGroup.Controls.Add(this.tlblDateRange);
            this.fileMaskGroup.Controls.Add(this.tlblFileMask);
            this.fileMaskGroup.Enabled = false;
            this.helpTopicProvider.SetHelpFile(this.fileMaskGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.fileMaskGroup, "");
            this.fileMaskGroup.Location = new System.Drawing.Point(12, 341);
            this.fileMaskGroup.Name = "fileMaskGroup";
            this.fileMaskGroup.Size = new System.Drawing.Size(764, 110);
            this.fileMaskGroup.TabIndex = 2;
            this.fileMaskGroup.Text = "File Mask";
            this.fileMaskGroup.Visible = false;
            // 
            // fileMaskEdit
            // 
            this.fileMaskEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.fileMaskEdit.EditValue = "*.*";
            this.helpTopicProvider.SetHelpFile(this.fileMaskEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.fileMaskEdit, "");
            this.fileMaskEdit.Location = new System.Drawing.Point(86, 50);
            this.fileMaskEdit.Name = "fileMaskEdit";
            this.fileMaskEdit.Size = new System.Drawing.Size(288, 20);
            this.fileMaskEdit.TabIndex = 17;
            this.fileMaskEdit.TextChanged += new System.EventHandler(this.updateFileMaskOptions);
            // 
            // toDateEdit
            // 
            this.toDateEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toDateEdit.EditValue = null;
            this.toDateEdit.Enabled = false;
            this.helpTopicProvider.SetHelpFile(this.toDateEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.toDateEdit, "");
            this.toDateEdit.Location = new System.Drawing.Point(643, 76);
            this.toDateEdit.Name = "toDateEdit";
            this.toDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.toDateEdit.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.toDateEdit.Size = new System.Drawing.Size(104, 20);
            this.toDateEdit.TabIndex = 16;
            this.toDateEdit.DateTimeChanged += new System.EventHandler(this.updateFileMaskOptions);
            // 
            // fromDateEdit
            // 
            this.fromDateEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.fromDateEdit.EditValue = null;
            this.fromDateEdit.Enabled = false;
            this.helpTopicProvider.SetHelpFile(this.fromDateEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.fromDateEdit, "");
            this.fromDateEdit.Location = new System.Drawing.Point(643, 50);
            this.fromDateEdit.Name = "fromDateEdit";
            this.fromDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.fromDateEdit.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.fromDateEdit.Size = new System.Drawing.Size(104, 20);
            this.fromDateEdit.TabIndex = 15;
            this.fromDateEdit.DateTimeChanged += new System.EventHandler(this.updateFileMaskOptions);
            // 
            // tlblTo
            // 
            this.tlblTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tlblTo.AutoSize = true;
            this.globalImageListManager.SetGlobalImages(this.tlblTo, null);
            this.helpTopicProvider.SetHelpFile(this.tlblTo, "");
            this.helpTopicProvider.SetHelpTopic(this.tlblTo, "");
            this.tlblTo.Location = new System.Drawing.Point(606, 79);
            this.tlblTo.Name = "tlblTo";
            this.tlblTo.Size = new System.Drawing.Size(19, 13);
            this.tlblTo.TabIndex = 14;
            this.tlblTo.Text = "To";
            this.tlblTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblFrom
            // 
            this.tlblFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tlblFrom.AutoSize = true;
            this.globalImageListManager.SetGlobalImages(this.tlblFrom, null);
            this.helpTopicProvider.SetHelpFile(this.tlblFrom, "");
            this.helpTopicProvider.SetHelpTopic(this.tlblFrom, "");
            this.tlblFrom.Location = new System.Drawing.Point(606, 53);
            this.tlblFrom.Name = "tlblFrom";
            this.tlblFrom.Size = new System.Drawing.Size(31, 13);
            this.tlblFrom.TabIndex = 13;
            this.tlblFrom.Text = "From";
            this.tlblFrom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // customCheckEdit
            // 
            this.customCheckEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpTopicProvider.SetHelpFile(this.customCheckEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.customCheckEdit, "");
            this.customCheckEdit.Location = new System.Drawing.Point(587, 25);
            this.customCheckEdit.Name = "customCheckEdit";
            this.customCheckEdit.Properties.Caption = "Custom";
            this.customCheckEdit.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.customCheckEdit.Properties.RadioGroupIndex = 1;
            this.customCheckEdit.Size = new System.Drawing.Size(95, 19);
            this.customCheckEdit.TabIndex = 12;
            this.customCheckEdit.TabStop = false;
            this.customCheckEdit.CheckedChanged += new System.EventHandler(this.updateFileMaskOptions);
            // 
            // monthCheckEdit
            // 
            this.monthCheckEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpTopicProvider.SetHelpFile(this.monthCheckEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.monthCheckEdit, "");
            this.monthCheckEdit.Location = new System.Drawing.Point(486, 75);
            this.monthCheckEdit.Name = "monthCheckEdit";
            this.monthCheckEdit.Properties.Caption = "Last month";
            this.monthCheckEdit.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.monthCheckEdit.Properties.RadioGroupIndex = 1;
            this.monthCheckEdit.Size = new System.Drawing.Size(95, 19);
            this.monthCheckEdit.TabIndex = 11;
            this.monthCheckEdit.TabStop = false;
            this.monthCheckEdit.CheckedChanged += new System.EventHandler(this.updateFileMaskOptions);
            // 
            // weekCheckEdit
            // 
            this.weekCheckEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpTopicProvider.SetHelpFile(this.weekCheckEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.weekCheckEdit, "");
            this.weekCheckEdit.Location = new System.Drawing.Point(486, 50);
            this.weekCheckEdit.Name = "weekCheckEdit";
            this.weekCheckEdit.Properties.Caption = "Last week";
            this.weekCheckEdit.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.weekCheckEdit.Properties.RadioGroupIndex = 1;
            this.weekCheckEdit.Size = new System.Drawing.Size(95, 19);
            this.weekCheckEdit.TabIndex = 10;
            this.weekCheckEdit.TabStop = false;
            this.weekCheckEdit.CheckedChanged += new System.EventHandler(this.updateFileMaskOptions);
            // 
            // noneCheckEdit
            // 
            this.noneCheckEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.noneCheckEdit.EditValue = true;
            this.helpTopicProvider.SetHelpFile(this.noneCheckEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.noneCheckEdit, "");
            this.noneCheckEdit.Location = new System.Drawing.Point(486, 25);
            this.noneCheckEdit.Name = "noneCheckEdit";
            this.noneCheckEdit.Properties.Caption = "None";
            this.noneCheckEdit.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.noneCheckEdit.Properties.RadioGroupIndex = 1;
            this.noneCheckEdit.Size = new System.Drawing.Size(95, 19);
            this.noneCheckEdit.TabIndex = 9;
            this.noneCheckEdit.CheckedChanged += new System.EventHandler(this.updateFileMaskOptions);
            // 
            // tlblDateRange
            // 
            this.tlblDateRange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tlblDateRange.AutoSize = true;
            this.globalImageListManager.SetGlobalImages(this.tlblDateRange, null);
            this.helpTopicProvider.SetHelpFile(this.tlblDateRange, "");
            this.helpTopicProvider.SetHelpTopic(this.tlblDateRange, "");
            this.tlblDateRange.Location = new System.Drawing.Point(410, 27);
            this.tlblDateRange.Name = "tlblDateRange";
            this.tlblDateRange.Size = new System.Drawing.Size(61, 13);
            this.tlblDateRange.TabIndex = 4;
            this.tlblDateRange.Text = "Date range";
            this.tlblDateRange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblFileMask
            // 
            this.tlblFileMask.AutoSize = true;
            this.globalImageListManager.SetGlobalImages(this.tlblFileMask, null);
            this.helpTopicProvider.SetHelpFile(this.tlblFileMask, "");
            this.helpTopicProvider.SetHelpTopic(this.tlblFileMask, "");
            this.tlblFileMask.Location = new System.Drawing.Point(7, 53);
            this.tlblFileMask.Name = "tlblFileMask";
            this.tlblFileMask.Size = new System.Drawing.Size(50, 13);
            this.tlblFileMask.TabIndex = 1;
            this.tlblFileMask.Text = "File mask";
            this.tlblFileMask.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // operationGroup
            // 
            this.operationGroup.Controls.Add(this.moveFilesCheckEdit);
            this.operationGroup.Controls.Add(this.useFileMaskCheckEdit);
            this.operationGroup.Controls.Add(this.comboBoxEdit1);
            this.operationGroup.Controls.Add(this.tlblOperation);
            this.helpTopicProvider.SetHelpFile(this.operationGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.operationGroup, "");
            this.operationGroup.Location = new System.Drawing.Point(12, 14);
            this.operationGroup.Name = "operationGroup";
            this.operationGroup.Size = new System.Drawing.Size(764, 69);
            this.operationGroup.TabIndex = 3;
            this.operationGroup.Text = "Operation";
            // 
            // moveFilesCheckEdit
            // 
            this.helpTopicProvider.SetHelpFile(this.moveFilesCheckEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.moveFilesCheckEdit, "");
            this.moveFilesCheckEdit.Location = new System.Drawing.Point(528, 34);
            this.moveFilesCheckEdit.Name = "moveFilesCheckEdit";
            this.moveFilesCheckEdit.Properties.Caption = "Move files";
            this.moveFilesCheckEdit.Size = new System.Drawing.Size(111, 19);
            this.moveFilesCheckEdit.TabIndex = 22;
            this.moveFilesCheckEdit.CheckedChanged += new System.EventHandler(this.moveFilesCheckEdit_CheckedChanged);
            // 
            // useFileMaskCheckEdit
            // 
            this.helpTopicProvider.SetHelpFile(this.useFileMaskCheckEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.useFileMaskCheckEdit, "");
            this.useFileMaskCheckEdit.Location = new System.Drawing.Point(411, 34);
            this.useFileMaskCheckEdit.Name = "useFileMaskCheckEdit";
            this.useFileMaskCheckEdit.Properties.Caption = "Use file mask";
            this.useFileMaskCheckEdit.Size = new System.Drawing.Size(111, 19);
            this.useFileMaskCheckEdit.TabIndex = 21;
            this.useFileMaskCheckEdit.CheckedChanged += new System.EventHandler(this.checkEdit1_CheckedChanged);
            // 
            // comboBoxEdit1
            // 
            this.comboBoxEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEdit1.EditValue = "Download";
            this.helpTopicProvider.SetHelpFile(this.comboBoxEdit1, "");
            this.helpTopicProvider.SetHelpTopic(this.comboBoxEdit1, "");
            this.comboBoxEdit1.Location = new System.Drawing.Point(86, 34);
            this.comboBoxEdit1.Name = "comboBoxEdit1";
            this.comboBoxEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit1.Properties.Items.AddRange(new object[] {
            "Download",
            "Upload"});
            this.comboBoxEdit1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEdit1.Size = new System.Drawing.Size(288, 20);
            this.comboBoxEdit1.TabIndex = 20;
            this.comboBoxEdit1.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit1_SelectedIndexChanged);
            // 
            // tlblOperation
            // 
            this.tlblOperation.AutoSize = true;
            this.globalImageListManager.SetGlobalImages(this.tlblOperation, null);
            this.helpTopicProvider.SetHelpFile(this.tlblOperation, "");
            this.helpTopicProvider.SetHelpTopic(this.tlblOperation, "");
            this.tlblOperation.Location = new System.Drawing.Point(7, 37);
            this.tlblOperation.Name = "tlblOperation";
            this.tlblOperation.Size = new System.Drawing.Size(55, 13);
            this.tlblOperation.TabIndex = 1;
            this.tlblOperation.Text = "Operation";
            this.tlblOperation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // localFileGroup
            // 
            this.localFileGroup.Controls.Add(this.btnActivityFiles);
            this.localFileGroup.Controls.Add(this.directoryButtonEdit);
            this.localFileGroup.Controls.Add(this.tlblLocalDir);
            this.localFileGroup.Controls.Add(this.localFileBrowser);
            this.helpTopicProvider.SetHelpFile(this.localFileGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.localFileGroup, "");
            this.localFileGroup.Location = new System.Drawing.Point(12, 89);
            this.localFileGroup.Name = "localFileGroup";
            this.localFileGroup.Size = new System.Drawing.Size(379, 246);
            this.localFileGroup.TabIndex = 4;
            this.localFileGroup.Text = "Local Files";
            // 
            // btnActivityFiles
            // 
            this.globalImageListManager.SetGlobalImages(this.btnActivityFiles, null);
            this.helpTopicProvider.SetHelpFile(this.btnActivityFiles, "");
            this.helpTopicProvider.SetHelpTopic(this.btnActivityFiles, "");
            this.btnActivityFiles.Location = new System.Drawing.Point(353, 35);
            this.btnActivityFiles.Name = "btnActivityFiles";
            this.btnActivityFiles.Size = new System.Drawing.Size(22, 20);
            this.btnActivityFiles.TabIndex = 5;
            this.btnActivityFiles.Text = "+";
            this.btnActivityFiles.ToolTip = "Add files from other Automation activities";
            this.btnActivityFiles.Click += new System.EventHandler(this.btnActivityFiles_Click);
            // 
            // directoryButtonEdit
            // 
            this.directoryButtonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.helpTopicProvider.SetHelpFile(this.directoryButtonEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.directoryButtonEdit, "");
            this.directoryButtonEdit.Location = new System.Drawing.Point(86, 35);
            this.directoryButtonEdit.Name = "directoryButtonEdit";
            this.directoryButtonEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.directoryButtonEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.directoryButtonEdit.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.directoryButtonEdit_Properties_ButtonClick);
            this.directoryButtonEdit.Size = new System.Drawing.Size(265, 20);
            this.directoryButtonEdit.TabIndex = 4;
            // 
            // tlblLocalDir
            // 
            this.tlblLocalDir.AutoSize = true;
            this.globalImageListManager.SetGlobalImages(this.tlblLocalDir, null);
            this.helpTopicProvider.SetHelpFile(this.tlblLocalDir, "");
            this.helpTopicProvider.SetHelpTopic(this.tlblLocalDir, "");
            this.tlblLocalDir.Location = new System.Drawing.Point(7, 38);
            this.tlblLocalDir.Name = "tlblLocalDir";
            this.tlblLocalDir.Size = new System.Drawing.Size(77, 13);
            this.tlblLocalDir.TabIndex = 3;
            this.tlblLocalDir.Text = "Local directory";
            this.tlblLocalDir.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // localFileBrowser
            // 
            this.helpTopicProvider.SetHelpFile(this.localFileBrowser, "");
            this.helpTopicProvider.SetHelpTopic(this.localFileBrowser, "");
            this.localFileBrowser.Location = new System.Drawing.Point(5, 61);
            this.localFileBrowser.Name = "localFileBrowser";
            this.localFileBrowser.Size = new System.Drawing.Size(369, 180);
            this.localFileBrowser.TabIndex = 1;
            // 
            // remoteFileGroup
            // 
            this.remoteFileGroup.Controls.Add(this.remoteButtonEdit);
            this.remoteFileGroup.Controls.Add(this.toadLabel8);
            this.remoteFileGroup.Controls.Add(this.remoteFileBrowser);
            this.helpTopicProvider.SetHelpFile(this.remoteFileGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.remoteFileGroup, "");
            this.remoteFileGroup.Location = new System.Drawing.Point(397, 89);
            this.remoteFileGroup.Name = "remoteFileGroup";
            this.remoteFileGroup.Size = new System.Drawing.Size(379, 246);
            this.remoteFileGroup.TabIndex = 5;
            this.remoteFileGroup.Text = "Remote Files";
            // 
            // remoteButtonEdit
            // 
            this.remoteButtonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.helpTopicProvider.SetHelpFile(this.remoteButtonEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.remoteButtonEdit, "");
            this.remoteButtonEdit.Location = new System.Drawing.Point(103, 35);
            this.remoteButtonEdit.Name = "remoteButtonEdit";
            this.remoteButtonEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.remoteButtonEdit.Size = new System.Drawing.Size(271, 20);
            this.remoteButtonEdit.TabIndex = 6;
            // 
            // toadLabel8
            // 
            this.toadLabel8.AutoSize = true;
            this.globalImageListManager.SetGlobalImages(this.toadLabel8, null);
            this.helpTopicProvider.SetHelpFile(this.toadLabel8, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel8, "");
            this.toadLabel8.Location = new System.Drawing.Point(6, 38);
            this.toadLabel8.Name = "toadLabel8";
            this.toadLabel8.Size = new System.Drawing.Size(90, 13);
            this.toadLabel8.TabIndex = 5;
            this.toadLabel8.Text = "Remote directory";
            this.toadLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // remoteFileBrowser
            // 
            this.helpTopicProvider.SetHelpFile(this.remoteFileBrowser, "");
            this.helpTopicProvider.SetHelpTopic(this.remoteFileBrowser, "");
            this.remoteFileBrowser.Location = new System.Drawing.Point(9, 61);
            this.remoteFileBrowser.Name = "remoteFileBrowser";
            this.remoteFileBrowser.Size = new System.Drawing.Size(365, 180);
            this.remoteFileBrowser.TabIndex = 2;
            // 
            // filesGroup
            // 
            this.filesGroup.Controls.Add(this.filesTreeList);
            this.helpTopicProvider.SetHelpFile(this.filesGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.filesGroup, "");
            this.filesGroup.Location = new System.Drawing.Point(12, 341);
            this.filesGroup.Name = "filesGroup";
            this.filesGroup.Size = new System.Drawing.Size(764, 110);
            this.filesGroup.TabIndex = 6;
            this.filesGroup.Text = "Files";
            // 
            // filesTreeList
            // 
            this.filesTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.fileNameColumn,
            this.operationColumn,
            this.localDirectoryColumn,
            this.remoteDirectoryColumn});
            this.filesTreeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.globalImageListManager.SetGlobalImages(this.filesTreeList, null);
            this.helpTopicProvider.SetHelpFile(this.filesTreeList, "");
            this.helpTopicProvider.SetHelpTopic(this.filesTreeList, "");
            this.filesTreeList.Location = new System.Drawing.Point(2, 22);
            this.filesTreeList.Name = "filesTreeList";
            this.filesTreeList.OptionsBehavior.AllowIncrementalSearch = true;
            this.filesTreeList.OptionsBehavior.AutoNodeHeight = false;
            this.filesTreeList.OptionsBehavior.Editable = false;
            this.filesTreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.filesTreeList.OptionsView.ShowIndicator = false;
            this.filesTreeList.RowHeight = 16;
            this.filesTreeList.Size = new System.Drawing.Size(760, 86);
            this.filesTreeList.TabIndex = 2;
            this.filesTreeList.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            this.filesTreeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.filesTreeList_FocusedNodeChanged);
            // 
            // fileNameColumn
            // 
            this.fileNameColumn.Caption = "File Name";
            this.fileNameColumn.FieldName = "File Name";
            this.fileNameColumn.Name = "fileNameColumn";
            this.fileNameColumn.Visible = true;
            this.fileNameColumn.VisibleIndex = 0;
            // 
            // operationColumn
            // 
            this.operationColumn.Caption = "Operation";
            this.operationColumn.FieldName = "Operation";
            this.operationColumn.Name = "operationColumn";
            this.operationColumn.Visible = true;
            this.operationColumn.VisibleIndex = 1;
            // 
            // localDirectoryColumn
            // 
            this.localDirectoryColumn.Caption = "Local Directory";
            this.localDirectoryColumn.FieldName = "Local Directory";
            this.localDirectoryColumn.Name = "localDirectoryColumn";
            this.localDirectoryColumn.Visible = true;
            this.localDirectoryColumn.VisibleIndex = 2;
            // 
            // remoteDirectoryColumn
            // 
            this.remoteDirectoryColumn.Caption = "Remote Directory";
            this.remoteDirectoryColumn.FieldName = "Remote Directory";
            this.remoteDirectoryColumn.Name = "remoteDirectoryColumn";
            this.remoteDirectoryColumn.Visible = true;
            this.remoteDirectoryColumn.VisibleIndex = 3;
            // 
            // simpleButton1
            // 
            this.simpleButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.globalImageListManager.SetGlobalImages(this.simpleButton1, null);
            this.helpTopicProvider.SetHelpFile(this.simpleButton1, "");
            this.helpTopicProvider.SetHelpTopic(this.simpleButton1, "");
            this.simpleButton1.Location = new System.Drawing.Point(701, 462);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(75, 23);
            this.simpleButton1.TabIndex = 7;
            this.simpleButton1.Text = "OK";
            // 
            // simpleButton2
            // 
            this.simpleButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.globalImageListManager.SetGlobalImages(this.simpleButton2, null);
            this.helpTopicProvider.SetHelpFile(this.simpleButton2, "");
            this.helpTopicProvider.SetHelpTopic(this.simpleButton2, "");
            this.simpleButton2.Location = new System.Drawing.Point(619, 462);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new System.Drawing.Size(75, 23);
            this.simpleButton2.TabIndex = 8;
            this.simpleButton2.Text = "Cancel";
            // 
            // removeButton
            // 
            this.removeButton.Enabled = false;
            this.globalImageListManager.SetGlobalImages(this.removeButton, null);
            this.helpTopicProvider.SetHelpFile(this.removeButton, "");
            this.helpTopicProvider.SetHelpTopic(this.removeButton, "");
            this.removeButton.Location = new System.Drawing.Point(22, 462);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(75, 23);
            this.removeButton.TabIndex = 9;
            this.removeButton.Text = "Remove";
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // FtpOperationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(788, 497);
            this.Controls.Add(this.fileMaskGroup);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.filesGroup);
            this.Controls.Add(this.remoteFileGroup);
            this.Controls.Add(this.localFileGroup);
            this.Controls.Add(this.operationGroup);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "FtpOperationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FTP Options";
            this.Load += new System.EventHandler(this.FtpOperationForm_Load);
            this.Shown += new System.EventHandler(this.FtpOperationForm_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FtpOperationForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.fileMaskGroup)).EndInit();
            this.fileMaskGroup.ResumeLayout(false);
            this.fileMaskGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileMaskEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toDateEdit.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromDateEdit.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.monthCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.weekCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.noneCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.operationGroup)).EndInit();
            this.operationGroup.ResumeLayout(false);
            this.operationGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.moveFilesCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.useFileMaskCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.localFileGroup)).EndInit();
            this.localFileGroup.ResumeLayout(false);
            this.localFileGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.directoryButtonEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.remoteFileGroup)).EndInit();
            this.remoteFileGroup.ResumeLayout(false);
            this.remoteFileGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.remoteButtonEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.filesGroup)).EndInit();
            this.filesGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.filesTreeList)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.GroupControl fileMaskGroup;
        private DevExpress.XtraEditors.ButtonEdit fileMaskEdit;
        private DevExpress.XtraEditors.DateEdit toDateEdit;
        private DevExpress.XtraEditors.DateEdit fromDateEdit;
        private Quest.Toad.Controls.ToadLabel tlblTo;
        private Quest.Toad.Controls.ToadLabel tlblFrom;
        private DevExpress.XtraEditors.CheckEdit customCheckEdit;
        private DevExpress.XtraEditors.CheckEdit monthCheckEdit;
        private DevExpress.XtraEditors.CheckEdit weekCheckEdit;
        private DevExpress.XtraEditors.CheckEdit noneCheckEdit;
        private Quest.Toad.Controls.ToadLabel tlblDateRange;
        private Quest.Toad.Controls.ToadLabel tlblFileMask;
        private DevExpress.XtraEditors.GroupControl operationGroup;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit1;
        private Quest.Toad.Controls.ToadLabel tlblOperation;
        private DevExpress.XtraEditors.GroupControl localFileGroup;
        private DevExpress.XtraEditors.ButtonEdit directoryButtonEdit;
        private Quest.Toad.Controls.ToadLabel tlblLocalDir;
        private Quest.Toad.FTP.FileBrowser localFileBrowser;
        private DevExpress.XtraEditors.GroupControl remoteFileGroup;
        private DevExpress.XtraEditors.ButtonEdit remoteButtonEdit;
        private Quest.Toad.Controls.ToadLabel toadLabel8;
        private Quest.Toad.FTP.FileBrowser remoteFileBrowser;
        private DevExpress.XtraEditors.GroupControl filesGroup;
        private Quest.Toad.TreeList.ToadTreeList filesTreeList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn fileNameColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn operationColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn localDirectoryColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn remoteDirectoryColumn;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.CheckEdit useFileMaskCheckEdit;
        private System.Windows.Forms.FolderBrowserDialog folderBrowser;
        private DevExpress.XtraEditors.SimpleButton removeButton;
        private DevExpress.XtraEditors.CheckEdit moveFilesCheckEdit;
        private DevExpress.XtraEditors.SimpleButton btnActivityFiles;
    }
}
