/*
 * A dialog that collects a SQL entry's name together with a database type, version and category.
 * The constructor fills the database combo from the registered providers plus "Any", then presets
 * the fields from the current connection if there is one. The SqlName setter fixes an existing
 * name and makes it read-only. SqlVersion reads the three group fields back as one Sql.SqlVersion.
 * The version text is validated when focus leaves its editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Quest.Toad.Gui;
using Quest.Toad.Util;
using Quest.Toad.Controls;
using DevExpress.XtraEditors;

namespace Quest.Toad.Db
{
	sealed internal class SqlConfigNewForm : BaseDialogForm
	{
		private TextEdit nameEdit;
		private System.Windows.Forms.Label label1;
		private CheckEdit newEntry;
		private GroupControl groupBox1;
		private TextEdit categoryEdit;
		private ComboBoxEdit databaseEdit;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private ButtonPanelControl buttonPanelControl1;
		private TextEdit versionEdit;

		private System.ComponentModel.Container components = null;

		public SqlConfigNewForm()
		{		
			InitializeComponent();

            foreach (Facility f in Provider.GetProviders())
				databaseEdit.Properties.Items.Add(f.Name);

			// "Any" goes after every provider name, so it is always the last choice.
			databaseEdit.Properties.Items.Add("Any");

			if (Global.CurrentConnection != null)
			{
                this.databaseEdit.EditValue = Global.CurrentConnection.Type;
                // Only the connection's first category is used as the default.
                if (Global.CurrentConnection.SqlCategory.Count > 0)
                {
                    this.categoryEdit.EditValue = Global.CurrentConnection.SqlCategory[0];
                }
				this.versionEdit.EditValue = Global.CurrentConnection.Version.ToString();
			}
			else 
			{
				// With no connection, the version and category fields start empty.
				this.databaseEdit.EditValue = "Any";
			}
		}

        protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlConfigNewForm));
            this.nameEdit = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.newEntry = new DevExpress.XtraEditors.CheckEdit();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.categoryEdit = new DevExpress.XtraEditors.TextEdit();
            this.databaseEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonPanelControl1 = new Quest.Toad.Controls.ButtonPanelControl();
            this.versionEdit = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.nameEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.newEntry.Properties)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.categoryEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.databaseEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.versionEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // nameEdit
            // 
            resources.ApplyResources(this.nameEdit, "nameEdit");
            this.helpTopicProvider.SetHelpFile(this.nameEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.nameEdit, "");
            this.nameEdit.Name = "nameEdit";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.helpTopicProvider.SetHelpFile(this.label1, "");
            this.helpTopicProvider.SetHelpTopic(this.label1, "");
            this.label1.Name = "label1";
            // 
            // newEntry
            // 
            resources.ApplyResources(this.newEntry, "newEntry");
            this.helpTopicProvider.SetHelpFile(this.newEntry, "");
            this.helpTopicProvider.SetHelpTopic(this.newEntry, "");
            this.newEntry.Name = "newEntry";
            this.newEntry.Properties.Caption = resources.GetString("newEntry.Properties.Caption");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.versionEdit);
            this.groupBox1.Controls.Add(this.categoryEdit);
            this.groupBox1.Controls.Add(this.databaseEdit);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.helpTopicProvider.SetHelpFile(this.groupBox1, "");
            this.helpTopicProvider.SetHelpTopic(this.groupBox1, "");
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // categoryEdit
            // 
            this.helpTopicProvider.SetHelpFile(this.categoryEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.categoryEdit, "");
            resources.ApplyResources(this.categoryEdit, "categoryEdit");
            this.categoryEdit.Name = "categoryEdit";
            // 
            // databaseEdit
            // 
            this.helpTopicProvider.SetHelpFile(this.databaseEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.databaseEdit, "");
            resources.ApplyResources(this.databaseEdit, "databaseEdit");
            this.databaseEdit.Name = "databaseEdit";
            this.databaseEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.databaseEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.helpTopicProvider.SetHelpFile(this.label4, "");
            this.helpTopicProvider.SetHelpTopic(this.label4, "");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.helpTopicProvider.SetHelpFile(this.label3, "");
            this.helpTopicProvider.SetHelpTopic(this.label3, "");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.helpTopicProvider.SetHelpFile(this.label2, "");
            this.helpTopicProvider.SetHelpTopic(this.label2, "");
            this.label2.Name = "label2";
            // 
            // buttonPanelControl1
            // 
            this.buttonPanelControl1.ButtonDistance = 8;
            this.buttonPanelControl1.ButtonMargin = 4;
            this.buttonPanelControl1.ButtonType = Quest.Toad.Controls.ButtonPanelType.OkCancelHelp;
            this.buttonPanelControl1.DefaultResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonPanelControl1, "buttonPanelControl1");
            this.buttonPanelControl1.DrawSeparator = true;
            this.buttonPanelControl1.Expanded = false;
            this.helpTopicProvider.SetHelpFile(this.buttonPanelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.buttonPanelControl1, "");
            this.buttonPanelControl1.Name = "buttonPanelControl1";
            // 
            // versionEdit
            // 
            resources.ApplyResources(this.versionEdit, "versionEdit");
            this.helpTopicProvider.SetHelpFile(this.versionEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.versionEdit, "");
            this.versionEdit.Name = "versionEdit";
            this.versionEdit.Validating += new System.ComponentModel.CancelEventHandler(this.versionEdit_Validating);
            // 
            // SqlConfigNewForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonPanelControl1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.newEntry);
            this.Controls.Add(this.nameEdit);
            this.Controls.Add(this.label1);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "SqlConfigNewForm";
            ((System.ComponentModel.ISupportInitialize)(this.nameEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.newEntry.Properties)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.categoryEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.databaseEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.versionEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion
	
		internal string SqlName
		{
			get { return (string)this.nameEdit.EditValue; }
			// Setting a name locks nameEdit and re-enables the newEntry check box in its unchecked
			// state, so the dialog edits an existing entry unless the user ticks it.
			set
			{
				this.newEntry.Checked = false;
				this.newEntry.Enabled = true;
				this.nameEdit.EditValue = value;
				this.nameEdit.Enabled = false;
			}
		}

		internal Sql.SqlVersion SqlVersion
		{
			get
			{
				// Each field's EditValue is cast straight to string, so an untouched field passes
				// whatever the editor holds, possibly null.
				return new Sql.SqlVersion(null, (string)this.databaseEdit.EditValue, 
                    (string)this.versionEdit.EditValue, (string)this.categoryEdit.EditValue);
			}
		}

		private void versionEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			DatabaseVersion dbVersion = new DatabaseVersion((string)this.versionEdit.EditValue);
			// A negative Major is taken as text that did not parse as a version.
			if (dbVersion.Major < 0)
			{
				Gui.Confirmations.ConfirmationForm.Show(Toad.Util.Global.GetString(typeof(SqlConfigNewForm),
					"Version should be of the form {Major}.{Minor} (Or optionally {Major}.{Minor}.{Build}"),
					new Gui.Confirmations.ConfParam[0]);
				// Cancelling validation keeps focus in the version field until the text is
				// corrected.
				e.Cancel = true;
			}
		}
	}
}
