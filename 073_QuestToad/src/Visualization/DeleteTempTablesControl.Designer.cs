namespace Quest.Toad.Visualization
{
	partial class DeleteTempTablesControl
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
            this.calcEdit = new DevExpress.XtraEditors.CalcEdit();
            this.toadLabel2 = new Quest.Toad.Controls.ToadLabel();
            this.dateEdit = new DevExpress.XtraEditors.DateEdit();
            this.toadGridControl1 = new Quest.Toad.Grid.ToadGridControl();
            this.DeleteAllEdit = new DevExpress.XtraEditors.CheckEdit();
            this.DeleteBeforeEdit = new DevExpress.XtraEditors.CheckEdit();
            this.DeleteLargerThanEdit = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.calcEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEdit.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DeleteAllEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DeleteBeforeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DeleteLargerThanEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // calcEdit
            // 
            this.helpTopicProvider.SetHelpFile(this.calcEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.calcEdit, "");
            this.calcEdit.Location = new System.Drawing.Point(170, 58);
            this.calcEdit.Name = "calcEdit";
            this.calcEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.calcEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.calcEdit.Properties.DisplayFormat.FormatString = "d";
            this.calcEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.calcEdit.Properties.EditFormat.FormatString = "d";
            this.calcEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.calcEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.None;
            this.calcEdit.Size = new System.Drawing.Size(163, 20);
            this.calcEdit.TabIndex = 0;
            // 
            // toadLabel2
            // 
            this.toadLabel2.AutoSize = true;
            this.helpTopicProvider.SetHelpFile(this.toadLabel2, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel2, "");
            this.toadLabel2.Location = new System.Drawing.Point(339, 65);
            this.toadLabel2.Name = "toadLabel2";
            this.toadLabel2.Size = new System.Drawing.Size(19, 13);
            this.toadLabel2.TabIndex = 5;
            this.toadLabel2.Text = "KB";
            this.toadLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dateEdit
            // 
            this.dateEdit.EditValue = null;
            this.helpTopicProvider.SetHelpFile(this.dateEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.dateEdit, "");
            this.dateEdit.Location = new System.Drawing.Point(195, 32);
            this.dateEdit.Name = "dateEdit";
            this.dateEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.dateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateEdit.Properties.DisplayFormat.FormatString = "G";
            this.dateEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.dateEdit.Properties.Mask.EditMask = "G";
            this.dateEdit.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
            this.dateEdit.Properties.VistaEditTime = DevExpress.Utils.DefaultBoolean.True;
            this.dateEdit.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dateEdit.Size = new System.Drawing.Size(163, 20);
            this.dateEdit.TabIndex = 3;
            // 
            // toadGridControl1
            // 
            this.toadGridControl1.AllowCardView = false;
            this.toadGridControl1.AllowDataHistogram = false;
            this.toadGridControl1.AllowDeleteRow = false;
            this.toadGridControl1.AllowFilter = Quest.Toad.Grid.SettingOverride.Disable;
            this.toadGridControl1.AllowFooter = Quest.Toad.Grid.SettingOverride.Disable;
            this.toadGridControl1.AllowGroup = Quest.Toad.Grid.SettingOverride.Disable;
            this.toadGridControl1.AllowInsertRow = false;
            this.toadGridControl1.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.toadGridControl1.ConfirmationRowDeletion = true;
            this.toadGridControl1.Connection = null;
            this.toadGridControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpTopicProvider.SetHelpFile(this.toadGridControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.toadGridControl1, "");
            this.toadGridControl1.Location = new System.Drawing.Point(0, 88);
            this.toadGridControl1.Name = "toadGridControl1";
            this.toadGridControl1.ShowContextMenu = false;
            this.toadGridControl1.ShowNavigatorPanelEditButtons = true;
            this.toadGridControl1.Size = new System.Drawing.Size(393, 214);
            this.toadGridControl1.TabIndex = 6;
            this.toadGridControl1.UseEmbeddedNavigator = false;
            // 
            // DeleteAllEdit
            // 
            this.helpTopicProvider.SetHelpFile(this.DeleteAllEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.DeleteAllEdit, "");
            this.DeleteAllEdit.Location = new System.Drawing.Point(31, 8);
            this.DeleteAllEdit.Name = "DeleteAllEdit";
            this.DeleteAllEdit.Properties.Caption = "Delete All";
            this.DeleteAllEdit.Size = new System.Drawing.Size(75, 19);
            this.DeleteAllEdit.TabIndex = 7;
            this.DeleteAllEdit.CheckedChanged += new System.EventHandler(this.DeleteAllEdit_CheckedChanged);
            // 
            // DeleteBeforeEdit
            // 
            this.helpTopicProvider.SetHelpFile(this.DeleteBeforeEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.DeleteBeforeEdit, "");
            this.DeleteBeforeEdit.Location = new System.Drawing.Point(31, 33);
            this.DeleteBeforeEdit.Name = "DeleteBeforeEdit";
            this.DeleteBeforeEdit.Properties.Caption = "Delete All Accessed Before";
            this.DeleteBeforeEdit.Size = new System.Drawing.Size(158, 19);
            this.DeleteBeforeEdit.TabIndex = 8;
            this.DeleteBeforeEdit.CheckedChanged += new System.EventHandler(this.DeleteBeforeEdit_CheckedChanged);
            // 
            // DeleteLargerThanEdit
            // 
            this.helpTopicProvider.SetHelpFile(this.DeleteLargerThanEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.DeleteLargerThanEdit, "");
            this.DeleteLargerThanEdit.Location = new System.Drawing.Point(31, 58);
            this.DeleteLargerThanEdit.Name = "DeleteLargerThanEdit";
            this.DeleteLargerThanEdit.Properties.Caption = "Delete All Larger Than";
            this.DeleteLargerThanEdit.Size = new System.Drawing.Size(133, 19);
            this.DeleteLargerThanEdit.TabIndex = 9;
            this.DeleteLargerThanEdit.CheckedChanged += new System.EventHandler(this.DeleteLargerThanEdit_CheckedChanged);
            // 
            // DeleteTempTablesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.DeleteLargerThanEdit);
            this.Controls.Add(this.DeleteBeforeEdit);
            this.Controls.Add(this.DeleteAllEdit);
            this.Controls.Add(this.toadGridControl1);
            this.Controls.Add(this.calcEdit);
            this.Controls.Add(this.toadLabel2);
            this.Controls.Add(this.dateEdit);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "DeleteTempTablesControl";
            this.Size = new System.Drawing.Size(393, 302);
            ((System.ComponentModel.ISupportInitialize)(this.calcEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEdit.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DeleteAllEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DeleteBeforeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DeleteLargerThanEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        private DevExpress.XtraEditors.CalcEdit calcEdit;
        private Quest.Toad.Controls.ToadLabel toadLabel2;
        private DevExpress.XtraEditors.DateEdit dateEdit;
        private Quest.Toad.Grid.ToadGridControl toadGridControl1;
        private DevExpress.XtraEditors.CheckEdit DeleteAllEdit;
        private DevExpress.XtraEditors.CheckEdit DeleteBeforeEdit;
        private DevExpress.XtraEditors.CheckEdit DeleteLargerThanEdit;
	}

}
