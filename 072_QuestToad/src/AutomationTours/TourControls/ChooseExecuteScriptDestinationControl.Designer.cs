namespace Quest.Toad.AutomationTours.TourControls
	{
	partial class ChooseExecuteScriptDestinationControl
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
			this.grpToLocalStorage = new System.Windows.Forms.GroupBox();
			this.chkeTeamServer = new DevExpress.XtraEditors.CheckEdit();
			this.chkeLocalStorage = new DevExpress.XtraEditors.CheckEdit();
			this.pnlcLocalStorage = new DevExpress.XtraEditors.PanelControl();
			this.chkeTable = new DevExpress.XtraEditors.CheckEdit();
			this.chkeSnapshot = new DevExpress.XtraEditors.CheckEdit();
			this.chkeOverwriteExistingTable = new DevExpress.XtraEditors.CheckEdit();
			this.tlblDatabase = new Quest.Toad.Controls.ToadLabel();
			this.cmbeeTable = new Quest.Toad.Workflow.Activities.ComboBoxEditEx();
			this.cmbeeDatabase = new Quest.Toad.Workflow.Activities.ComboBoxEditEx();
			this.pnlcTeamServer = new DevExpress.XtraEditors.PanelControl();
			this.cmbConnTS = new Quest.Toad.Workflow.Activities.Database.DatabaseConnectionComboBox();
			this.chkeOverwriteExistingDataset = new DevExpress.XtraEditors.CheckEdit();
			this.tlblDataset = new Quest.Toad.Controls.ToadLabel();
			this.cmbeeDataset = new Quest.Toad.Workflow.Activities.ComboBoxEditEx();
			this.grpToLocalStorage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkeTeamServer.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkeLocalStorage.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pnlcLocalStorage)).BeginInit();
			this.pnlcLocalStorage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkeTable.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkeSnapshot.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkeOverwriteExistingTable.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbeeTable.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbeeDatabase.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pnlcTeamServer)).BeginInit();
			this.pnlcTeamServer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkeOverwriteExistingDataset.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbeeDataset.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// grpToLocalStorage
			// 
			this.grpToLocalStorage.Controls.Add(this.chkeTeamServer);
			this.grpToLocalStorage.Controls.Add(this.chkeLocalStorage);
			this.grpToLocalStorage.Controls.Add(this.pnlcLocalStorage);
			this.grpToLocalStorage.Controls.Add(this.pnlcTeamServer);
			this.grpToLocalStorage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.grpToLocalStorage, "");
            this.helpTopicProvider.SetHelpTopic(this.grpToLocalStorage, "");
			this.grpToLocalStorage.Location = new System.Drawing.Point(0, 0);
			this.grpToLocalStorage.Name = "grpToLocalStorage";
			this.grpToLocalStorage.Size = new System.Drawing.Size(474, 144);
			this.grpToLocalStorage.TabIndex = 6;
			this.grpToLocalStorage.TabStop = false;
			this.grpToLocalStorage.Text = "Export to Local Storage/Intelligence Central";
			// 
			// chkeTeamServer
			// 
			this.chkeTeamServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpTopicProvider.SetHelpFile(this.chkeTeamServer, "");
            this.helpTopicProvider.SetHelpTopic(this.chkeTeamServer, "");
			this.chkeTeamServer.Location = new System.Drawing.Point(332, 20);
			this.chkeTeamServer.Name = "chkeTeamServer";
			this.chkeTeamServer.Properties.AutoWidth = true;
			this.chkeTeamServer.Properties.Caption = "Intelligence Central";
			this.chkeTeamServer.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.chkeTeamServer.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.chkeTeamServer.Properties.RadioGroupIndex = 1;
			this.chkeTeamServer.Size = new System.Drawing.Size(116, 19);
			this.chkeTeamServer.TabIndex = 6;
			this.chkeTeamServer.TabStop = false;
			// 
			// chkeLocalStorage
			// 
			this.chkeLocalStorage.EditValue = true;
            this.helpTopicProvider.SetHelpFile(this.chkeLocalStorage, "");
            this.helpTopicProvider.SetHelpTopic(this.chkeLocalStorage, "");
			this.chkeLocalStorage.Location = new System.Drawing.Point(13, 20);
			this.chkeLocalStorage.Name = "chkeLocalStorage";
			this.chkeLocalStorage.Properties.AutoWidth = true;
			this.chkeLocalStorage.Properties.Caption = "Local Storage";
			this.chkeLocalStorage.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.chkeLocalStorage.Properties.RadioGroupIndex = 1;
			this.chkeLocalStorage.Size = new System.Drawing.Size(88, 19);
			this.chkeLocalStorage.TabIndex = 5;
			this.chkeLocalStorage.CheckedChanged += new System.EventHandler(this.chkeLocalStorage_CheckedChanged);
			// 
			// pnlcLocalStorage
			// 
			this.pnlcLocalStorage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlcLocalStorage.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.pnlcLocalStorage.Controls.Add(this.chkeTable);
			this.pnlcLocalStorage.Controls.Add(this.chkeSnapshot);
			this.pnlcLocalStorage.Controls.Add(this.chkeOverwriteExistingTable);
			this.pnlcLocalStorage.Controls.Add(this.tlblDatabase);
			this.pnlcLocalStorage.Controls.Add(this.cmbeeTable);
			this.pnlcLocalStorage.Controls.Add(this.cmbeeDatabase);
            this.helpTopicProvider.SetHelpFile(this.pnlcLocalStorage, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlcLocalStorage, "");
			this.pnlcLocalStorage.Location = new System.Drawing.Point(3, 50);
			this.pnlcLocalStorage.Name = "pnlcLocalStorage";
			this.pnlcLocalStorage.Size = new System.Drawing.Size(468, 91);
			this.pnlcLocalStorage.TabIndex = 7;
			// 
			// chkeTable
			// 
            this.helpTopicProvider.SetHelpFile(this.chkeTable, "");
            this.helpTopicProvider.SetHelpTopic(this.chkeTable, "");
			this.chkeTable.Location = new System.Drawing.Point(10, 60);
			this.chkeTable.Name = "chkeTable";
			this.chkeTable.Properties.AutoWidth = true;
			this.chkeTable.Properties.Caption = "Table:";
			this.chkeTable.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.chkeTable.Properties.RadioGroupIndex = 2;
			this.chkeTable.Size = new System.Drawing.Size(53, 19);
			this.chkeTable.TabIndex = 10;
			this.chkeTable.TabStop = false;
			// 
			// chkeSnapshot
			// 
			this.chkeSnapshot.EditValue = true;
            this.helpTopicProvider.SetHelpFile(this.chkeSnapshot, "");
            this.helpTopicProvider.SetHelpTopic(this.chkeSnapshot, "");
			this.chkeSnapshot.Location = new System.Drawing.Point(10, 34);
			this.chkeSnapshot.Name = "chkeSnapshot";
			this.chkeSnapshot.Properties.AutoWidth = true;
			this.chkeSnapshot.Properties.Caption = "Snapshot:";
			this.chkeSnapshot.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.chkeSnapshot.Properties.RadioGroupIndex = 2;
			this.chkeSnapshot.Size = new System.Drawing.Size(72, 19);
			this.chkeSnapshot.TabIndex = 9;
			this.chkeSnapshot.CheckedChanged += new System.EventHandler(this.chkeSnapshot_CheckedChanged);
			// 
			// chkeOverwriteExistingTable
			// 
			this.chkeOverwriteExistingTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpTopicProvider.SetHelpFile(this.chkeOverwriteExistingTable, "");
            this.helpTopicProvider.SetHelpTopic(this.chkeOverwriteExistingTable, "");
			this.chkeOverwriteExistingTable.Location = new System.Drawing.Point(287, 60);
			this.chkeOverwriteExistingTable.Name = "chkeOverwriteExistingTable";
			this.chkeOverwriteExistingTable.Properties.AutoWidth = true;
			this.chkeOverwriteExistingTable.Properties.Caption = "Overwrite existing snapshot";
			this.chkeOverwriteExistingTable.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.chkeOverwriteExistingTable.Size = new System.Drawing.Size(158, 19);
			this.chkeOverwriteExistingTable.TabIndex = 12;
			this.chkeOverwriteExistingTable.CheckedChanged += new System.EventHandler(this.chkeOverwriteExistingTable_CheckedChanged);
			// 
			// tlblDatabase
			// 
			this.tlblDatabase.AutoSize = true;
			this.tlblDatabase.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpTopicProvider.SetHelpFile(this.tlblDatabase, "");
            this.helpTopicProvider.SetHelpTopic(this.tlblDatabase, "");
			this.tlblDatabase.Location = new System.Drawing.Point(10, 9);
			this.tlblDatabase.Name = "tlblDatabase";
			this.tlblDatabase.Size = new System.Drawing.Size(56, 13);
			this.tlblDatabase.TabIndex = 46;
			this.tlblDatabase.Text = "Database:";
			this.tlblDatabase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbeeTable
			// 
			this.cmbeeTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbeeTable.EditValue = "";
            this.helpTopicProvider.SetHelpFile(this.cmbeeTable, "");
            this.helpTopicProvider.SetHelpTopic(this.cmbeeTable, "");
			this.cmbeeTable.Interval = 0;
			this.cmbeeTable.Location = new System.Drawing.Point(99, 33);
			this.cmbeeTable.Name = "cmbeeTable";
			this.cmbeeTable.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Select a table", null, null, true)});
			this.cmbeeTable.Properties.Sorted = true;
			this.cmbeeTable.Size = new System.Drawing.Size(346, 20);
			this.cmbeeTable.TabIndex = 11;
			this.cmbeeTable.IntervalExpired += new System.EventHandler(this.cmbeeTable_IntervalExpired);
			this.cmbeeTable.Enter += new System.EventHandler(this.cmbeeTable_Enter);
			this.cmbeeTable.Leave += new System.EventHandler(this.cmbeeTable_IntervalExpired);
			// 
			// cmbeeDatabase
			// 
			this.cmbeeDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpTopicProvider.SetHelpFile(this.cmbeeDatabase, "");
            this.helpTopicProvider.SetHelpTopic(this.cmbeeDatabase, "");
			this.cmbeeDatabase.Interval = 0;
			this.cmbeeDatabase.Location = new System.Drawing.Point(99, 5);
			this.cmbeeDatabase.Name = "cmbeeDatabase";
			this.cmbeeDatabase.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Select a database", null, null, true)});
			this.cmbeeDatabase.Properties.Sorted = true;
			this.cmbeeDatabase.Size = new System.Drawing.Size(346, 20);
			this.cmbeeDatabase.TabIndex = 8;
			this.cmbeeDatabase.IntervalExpired += new System.EventHandler(this.cmbeeDatabase_IntervalExpired);
			this.cmbeeDatabase.SelectedValueChanged += new System.EventHandler(this.cmbeeDatabase_SelectedValueChanged);
			this.cmbeeDatabase.Enter += new System.EventHandler(this.cmbeeDatabase_Enter);
			this.cmbeeDatabase.Leave += new System.EventHandler(this.cmbeeDatabase_IntervalExpired);
			// 
			// pnlcTeamServer
			// 
			this.pnlcTeamServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlcTeamServer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.pnlcTeamServer.Controls.Add(this.cmbConnTS);
			this.pnlcTeamServer.Controls.Add(this.chkeOverwriteExistingDataset);
			this.pnlcTeamServer.Controls.Add(this.tlblDataset);
			this.pnlcTeamServer.Controls.Add(this.cmbeeDataset);
            this.helpTopicProvider.SetHelpFile(this.pnlcTeamServer, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlcTeamServer, "");
			this.pnlcTeamServer.Location = new System.Drawing.Point(3, 50);
			this.pnlcTeamServer.Name = "pnlcTeamServer";
			this.pnlcTeamServer.Size = new System.Drawing.Size(468, 91);
			this.pnlcTeamServer.TabIndex = 42;
			// 
			// cmbConnTS
			// 
			this.cmbConnTS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbConnTS.BackColor = System.Drawing.SystemColors.Control;
			this.cmbConnTS.CurrentActivity = null;
            this.helpTopicProvider.SetHelpFile(this.cmbConnTS, "");
            this.helpTopicProvider.SetHelpTopic(this.cmbConnTS, "");
			this.cmbConnTS.InitialText = "Select a destination";			
			this.cmbConnTS.Location = new System.Drawing.Point(13, 5);
			this.cmbConnTS.Name = "cmbConnTS";
			this.cmbConnTS.Size = new System.Drawing.Size(432, 20);
			this.cmbConnTS.TabIndex = 47;
			// 
			// chkeOverwriteExistingDataset
			// 
			this.chkeOverwriteExistingDataset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpTopicProvider.SetHelpFile(this.chkeOverwriteExistingDataset, "");
            this.helpTopicProvider.SetHelpTopic(this.chkeOverwriteExistingDataset, "");
			this.chkeOverwriteExistingDataset.Location = new System.Drawing.Point(294, 60);
			this.chkeOverwriteExistingDataset.Name = "chkeOverwriteExistingDataset";
			this.chkeOverwriteExistingDataset.Properties.AutoWidth = true;
			this.chkeOverwriteExistingDataset.Properties.Caption = "Overwrite existing dataset";
			this.chkeOverwriteExistingDataset.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.chkeOverwriteExistingDataset.Size = new System.Drawing.Size(151, 19);
			this.chkeOverwriteExistingDataset.TabIndex = 45;
			this.chkeOverwriteExistingDataset.CheckedChanged += new System.EventHandler(this.chkeOverwriteExistingDataset_CheckedChanged);
			// 
			// tlblDataset
			// 
			this.tlblDataset.AutoSize = true;
			this.tlblDataset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpTopicProvider.SetHelpFile(this.tlblDataset, "");
            this.helpTopicProvider.SetHelpTopic(this.tlblDataset, "");
			this.tlblDataset.Location = new System.Drawing.Point(10, 37);
			this.tlblDataset.Name = "tlblDataset";
			this.tlblDataset.Size = new System.Drawing.Size(47, 13);
			this.tlblDataset.TabIndex = 46;
			this.tlblDataset.Text = "Dataset:";
			this.tlblDataset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbeeDataset
			// 
			this.cmbeeDataset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbeeDataset.EditValue = "";
            this.helpTopicProvider.SetHelpFile(this.cmbeeDataset, "");
            this.helpTopicProvider.SetHelpTopic(this.cmbeeDataset, "");
			this.cmbeeDataset.Interval = 0;
			this.cmbeeDataset.Location = new System.Drawing.Point(99, 33);
			this.cmbeeDataset.Name = "cmbeeDataset";
			this.cmbeeDataset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Select a table", null, null, true)});
			this.cmbeeDataset.Properties.Sorted = true;
			this.cmbeeDataset.Size = new System.Drawing.Size(346, 20);
			this.cmbeeDataset.TabIndex = 44;
			this.cmbeeDataset.IntervalExpired += new System.EventHandler(this.cmbeeDataset_IntervalExpired);
			this.cmbeeDataset.Enter += new System.EventHandler(this.cmbeeDataset_Enter);
			this.cmbeeDataset.Leave += new System.EventHandler(this.cmbeeDataset_IntervalExpired);
			// 
			// ChooseExecuteScriptDestinationControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grpToLocalStorage);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "ChooseExecuteScriptDestinationControl";
			this.Size = new System.Drawing.Size(474, 144);
			this.grpToLocalStorage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chkeTeamServer.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkeLocalStorage.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pnlcLocalStorage)).EndInit();
			this.pnlcLocalStorage.ResumeLayout(false);
			this.pnlcLocalStorage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkeTable.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkeSnapshot.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkeOverwriteExistingTable.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbeeTable.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbeeDatabase.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pnlcTeamServer)).EndInit();
			this.pnlcTeamServer.ResumeLayout(false);
			this.pnlcTeamServer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkeOverwriteExistingDataset.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbeeDataset.Properties)).EndInit();
			this.ResumeLayout(false);

			}

		#endregion

		private System.Windows.Forms.GroupBox grpToLocalStorage;
		private DevExpress.XtraEditors.CheckEdit chkeTeamServer;
		private DevExpress.XtraEditors.CheckEdit chkeLocalStorage;
		private DevExpress.XtraEditors.PanelControl pnlcLocalStorage;
		private DevExpress.XtraEditors.CheckEdit chkeTable;
		private DevExpress.XtraEditors.CheckEdit chkeSnapshot;
		private DevExpress.XtraEditors.CheckEdit chkeOverwriteExistingTable;
		private Quest.Toad.Controls.ToadLabel tlblDatabase;
		private Quest.Toad.Workflow.Activities.ComboBoxEditEx cmbeeTable;
		private Quest.Toad.Workflow.Activities.ComboBoxEditEx cmbeeDatabase;
		private DevExpress.XtraEditors.PanelControl pnlcTeamServer;
		private Quest.Toad.Workflow.Activities.Database.DatabaseConnectionComboBox cmbConnTS;
		private DevExpress.XtraEditors.CheckEdit chkeOverwriteExistingDataset;
		private Quest.Toad.Controls.ToadLabel tlblDataset;
		private Quest.Toad.Workflow.Activities.ComboBoxEditEx cmbeeDataset;
		}
	}
