using Quest.Toad.Doe.Base;

namespace Quest.Toad.MySQL.Doe
{
	partial class FlushEditForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlushEditForm));
			this.doePageControl1 = new Quest.Toad.Doe.Base.DoePageControl();
			this.dontLogCheckbox = new System.Windows.Forms.CheckBox();
			this.localCheckBox = new System.Windows.Forms.CheckBox();
			this.radioGroup2 = new DevExpress.XtraEditors.RadioGroup();
			this.radioGroup1 = new DevExpress.XtraEditors.RadioGroup();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.doePageControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioGroup2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radioGroup1.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// doePageControl1
			// 
			this.doePageControl1.Controls.Add(this.dontLogCheckbox);
			this.doePageControl1.Controls.Add(this.localCheckBox);
			this.doePageControl1.Controls.Add(this.radioGroup2);
			this.doePageControl1.Controls.Add(this.radioGroup1);
			this.doePageControl1.Controls.Add(this.label1);
			this.doePageControl1.Controls.Add(this.label2);
			resources.ApplyResources(this.doePageControl1, "doePageControl1");
			this.helpTopicProvider.SetHelpFile(this.doePageControl1, "");
			this.helpTopicProvider.SetHelpTopic(this.doePageControl1, "");
			this.doePageControl1.ImageIndex = 44;
			this.doePageControl1.Name = "doePageControl1";
			this.doePageControl1.ShowLabel = true;
			this.doePageControl1.ShowPage = true;
			// 
			// dontLogCheckbox
			// 
			resources.ApplyResources(this.dontLogCheckbox, "dontLogCheckbox");
			this.helpTopicProvider.SetHelpFile(this.dontLogCheckbox, "");
			this.helpTopicProvider.SetHelpTopic(this.dontLogCheckbox, "");
			this.dontLogCheckbox.Name = "dontLogCheckbox";
			this.dontLogCheckbox.UseVisualStyleBackColor = true;
			this.dontLogCheckbox.CheckedChanged += new System.EventHandler(this.dontLogCheckbox_CheckedChanged);
			// 
			// localCheckBox
			// 
			resources.ApplyResources(this.localCheckBox, "localCheckBox");
			this.helpTopicProvider.SetHelpFile(this.localCheckBox, "");
			this.helpTopicProvider.SetHelpTopic(this.localCheckBox, "");
			this.localCheckBox.Name = "localCheckBox";
			this.localCheckBox.UseVisualStyleBackColor = true;
			this.localCheckBox.CheckedChanged += new System.EventHandler(this.localCheckBox_CheckedChanged);
			// 
			// radioGroup2
			// 
			resources.ApplyResources(this.radioGroup2, "radioGroup2");
			this.helpTopicProvider.SetHelpFile(this.radioGroup2, "");
			this.helpTopicProvider.SetHelpTopic(this.radioGroup2, "");
			this.radioGroup2.Name = "radioGroup2";
			this.radioGroup2.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("RESET MASTER", Quest.Toad.Util.Global.GetString(typeof(Quest.Toad.MySQL.Doe.FlushEditForm), "ResetMasterDesc", "MASTER - Reset master (Refer to MySQL documentation for details)")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("RESET QUERY CACHE", Quest.Toad.Util.Global.GetString(typeof(Quest.Toad.MySQL.Doe.FlushEditForm), "ResetQueryCacheDesc", "QUERY CACHE - Removes all entries from the query cache")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("RESET SLAVE", Quest.Toad.Util.Global.GetString(typeof(Quest.Toad.MySQL.Doe.FlushEditForm), "ResetSlaveDesc", "SLAVE - Makes the slave forget its replication position"))});
			this.radioGroup2.SelectedIndexChanged += new System.EventHandler(this.radioGroup2_SelectedIndexChanged);
			// 
			// radioGroup1
			// 
			resources.ApplyResources(this.radioGroup1, "radioGroup1");
			this.helpTopicProvider.SetHelpFile(this.radioGroup1, "");
			this.helpTopicProvider.SetHelpTopic(this.radioGroup1, "");
			this.radioGroup1.Name = "radioGroup1";
			this.radioGroup1.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("FLUSH {0}HOSTS", Quest.Toad.Util.Global.GetString(typeof(Quest.Toad.MySQL.Doe.FlushEditForm), "FlushHostsDesc", "HOSTS - Empties the host cache")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("FLUSH {0}DES_KEY_FILE", Quest.Toad.Util.Global.GetString(typeof(Quest.Toad.MySQL.Doe.FlushEditForm), "FlushDesKeyFileDesc", "DES_KEY_FILE - Reloads server DES keys")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("FLUSH {0}LOGS", Quest.Toad.Util.Global.GetString(typeof(Quest.Toad.MySQL.Doe.FlushEditForm), "FlushLogsDesc", "LOGS - Close and reopen all log files")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("FLUSH {0}PRIVILEGES", Quest.Toad.Util.Global.GetString(typeof(Quest.Toad.MySQL.Doe.FlushEditForm), "FlushPrivilegesDesc", "PRIVILEGES - Reload privileges from database tables")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("FLUSH {0}QUERY CACHE", Quest.Toad.Util.Global.GetString(typeof(Quest.Toad.MySQL.Doe.FlushEditForm), "FlushQueryCacheDesc", "QUERY CACHE - Defragment memory cache")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("FLUSH {0}STATUS", Quest.Toad.Util.Global.GetString(typeof(Quest.Toad.MySQL.Doe.FlushEditForm), "FlushStatusDesc", "STATUS - Reset most status values to zero")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("FLUSH {0}TABLES", Quest.Toad.Util.Global.GetString(typeof(Quest.Toad.MySQL.Doe.FlushEditForm), "FlushTablesDesc", "TABLES - Close and reopen all tables")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("FLUSH {0}TABLES WITH READ LOCK", Quest.Toad.Util.Global.GetString(typeof(Quest.Toad.MySQL.Doe.FlushEditForm), "FlushTablesWithReadLockDesc", "TABLES WITH READ LOCK - Flush and get read lock. VERY DANGEROUS!")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("FLUSH {0}USER_RESOURCES", Quest.Toad.Util.Global.GetString(typeof(Quest.Toad.MySQL.Doe.FlushEditForm), "FlushUserResourcesDesc", "USER_RESOURCES - Resets all per hour user resources to zero"))});
			this.radioGroup1.SelectedIndexChanged += new System.EventHandler(this.radioGroup1_SelectedIndexChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.helpTopicProvider.SetHelpFile(this.label1, "");
			this.helpTopicProvider.SetHelpTopic(this.label1, "");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.helpTopicProvider.SetHelpFile(this.label2, "");
			this.helpTopicProvider.SetHelpTopic(this.label2, "");
			this.label2.Name = "label2";
			// 
			// FlushEditForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.doePageControl1);
			this.DatabaseType = null;
			this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
			this.helpTopicProvider.SetHelpTopic(this, "Advanced_Admin/Flush_and_Reset.htm");
			this.Name = "FlushEditForm";
			this.Pages.AddRange(new Quest.Toad.Doe.Base.DoePageControl[] {
            this.doePageControl1});
			this.ShowRefresh = false;
			this.ShowSqlPage = true;
			this.Controls.SetChildIndex(this.doePageControl1, 0);
			this.doePageControl1.ResumeLayout(false);
			this.doePageControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioGroup2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radioGroup1.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private DoePageControl doePageControl1;
		private DevExpress.XtraEditors.RadioGroup radioGroup2;
		private DevExpress.XtraEditors.RadioGroup radioGroup1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox dontLogCheckbox;
		private System.Windows.Forms.CheckBox localCheckBox;
	}
}
