namespace Quest.Toad.Workflow.Activities {
	using Editor;

	partial class BaseSQLEntryControl {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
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
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseSQLEntryControl));
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
			this.DBConnectionComboBox = new Workflow.Activities.Database.DatabaseConnectionComboBox();
			this.chkeLinkFile = new System.Windows.Forms.CheckBox();
			this.ecSqlText = new Quest.Toad.Editor.EditorControl();
      this.cmbeeSqlFile = new Quest.Toad.Workflow.Activities.ComboBoxEditEx();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cmbeeSqlFile.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // DBConnectionComboBox
      // 
      this.DBConnectionComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.DBConnectionComboBox.BackColor = System.Drawing.SystemColors.Control;
      this.DBConnectionComboBox.Location = new System.Drawing.Point(0, 0);
      this.DBConnectionComboBox.Name = "DBConnectionComboBox";
      this.DBConnectionComboBox.Size = new System.Drawing.Size(519, 22);
      this.DBConnectionComboBox.TabIndex = 1;
      // 
      // chkeLinkFile
      // 
      this.chkeLinkFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.chkeLinkFile.AutoSize = true;
      this.chkeLinkFile.Location = new System.Drawing.Point(433, 31);
      this.chkeLinkFile.Name = "chkeLinkFile";
      this.chkeLinkFile.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.chkeLinkFile.Size = new System.Drawing.Size(86, 17);
      this.chkeLinkFile.TabIndex = 4;
      this.chkeLinkFile.Text = "Link SQL file";
      this.chkeLinkFile.UseVisualStyleBackColor = true;
      this.chkeLinkFile.CheckedChanged += new System.EventHandler(this.chkeLinkFile_CheckedChanged);
      // 
      // ecSqlText
      // 
      this.ecSqlText.AllowDrop = true;
      this.ecSqlText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.ecSqlText.AutoList = true;
      this.ecSqlText.EditorForm = null;
      this.ecSqlText.Encoding = null;
      this.ecSqlText.HighPerformanceMode = false;
      this.ecSqlText.Location = new System.Drawing.Point(0, 56);
      this.ecSqlText.Name = "ecSqlText";
      this.ecSqlText.ReadOnly = false;
      this.ecSqlText.Size = new System.Drawing.Size(519, 136);
      this.ecSqlText.TabIndex = 3;
      // 
      // cmbeeSqlFile
      // 
      this.cmbeeSqlFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cmbeeSqlFile.EditValue = "Browse to select SQL file";
      this.cmbeeSqlFile.EnterMoveNextControl = true;
      this.cmbeeSqlFile.Interval = 1000;
      this.cmbeeSqlFile.Location = new System.Drawing.Point(0, 28);
      this.cmbeeSqlFile.Name = "cmbeeSqlFile";
      this.cmbeeSqlFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "Choose from files in project manager", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "Browse for SQL file", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, ((System.Drawing.Image)(resources.GetObject("cmbeeSqlFile.Properties.Buttons"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, "Send SQL to editor", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, ((System.Drawing.Image)(resources.GetObject("cmbeeSqlFile.Properties.Buttons1"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, "Preview SQL", null, null, true)});
      this.cmbeeSqlFile.Properties.Name = "gProperties";
      this.cmbeeSqlFile.Size = new System.Drawing.Size(409, 22);
      this.cmbeeSqlFile.TabIndex = 6;
      this.cmbeeSqlFile.ToolTipController = this.toolTipController;
      this.cmbeeSqlFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cmbeeSqlFile_ButtonClick);
      this.cmbeeSqlFile.Enter += new System.EventHandler(this.cmbeeSqlFile_Enter);
      this.cmbeeSqlFile.Leave += new System.EventHandler(this.cmbeeSqlFile_IntervalExpired);
      this.cmbeeSqlFile.IntervalExpired += new System.EventHandler(this.cmbeeSqlFile_IntervalExpired);
      this.cmbeeSqlFile.SelectedValueChanged += new System.EventHandler(this.cmbeeSqlFile_SelectedValueChanged);
      // 
      // BaseSQLEntryControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.cmbeeSqlFile);
      this.Controls.Add(this.DBConnectionComboBox);
      this.Controls.Add(this.chkeLinkFile);
      this.Controls.Add(this.ecSqlText);
      this.Name = "BaseSQLEntryControl";
      this.Padding = new System.Windows.Forms.Padding(0, 0, 30, 0);
      this.Size = new System.Drawing.Size(519, 192);
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cmbeeSqlFile.Properties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

		}

		#endregion

		private Database.DatabaseConnectionComboBox DBConnectionComboBox;
		private System.Windows.Forms.CheckBox chkeLinkFile;
		private EditorControl ecSqlText;
    private ComboBoxEditEx cmbeeSqlFile;
	}
}
