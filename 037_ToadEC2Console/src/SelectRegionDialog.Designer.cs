namespace Toad.EC2.Console {
	partial class SelectRegionDialog {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectRegionDialog));
			this.ttlRegions = new Quest.Toad.TreeList.ToadTreeList();
			this.colRegionName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.colRegionEndpoint = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.ttlRegions)).BeginInit();
			this.SuspendLayout();
			this.globalImageListManager.SetGlobalImages(this.toolTip, null);
			// 
			// ttlRegions
			// 
			resources.ApplyResources(this.ttlRegions, "ttlRegions");
			this.ttlRegions.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colRegionName,
            this.colRegionEndpoint});
			this.globalImageListManager.SetGlobalImages(this.ttlRegions, null);
			this.helpTopicProvider.SetHelpFile(this.ttlRegions, "");
			this.helpTopicProvider.SetHelpTopic(this.ttlRegions, "");
			this.ttlRegions.Name = "ttlRegions";
			this.ttlRegions.OptionsBehavior.AllowIncrementalSearch = true;
			this.ttlRegions.OptionsBehavior.AutoNodeHeight = false;
			this.ttlRegions.OptionsBehavior.Editable = false;
			this.ttlRegions.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.ttlRegions.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
			// 
			// colRegionName
			// 
			resources.ApplyResources(this.colRegionName, "colRegionName");
			this.colRegionName.FieldName = "Region";
			this.colRegionName.Name = "colRegionName";
			// 
			// colRegionEndpoint
			// 
			resources.ApplyResources(this.colRegionEndpoint, "colRegionEndpoint");
			this.colRegionEndpoint.FieldName = "Endpoint";
			this.colRegionEndpoint.Name = "colRegionEndpoint";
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
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.globalImageListManager.SetGlobalImages(this.btnCancel, null);
			this.helpTopicProvider.SetHelpFile(this.btnCancel, "");
			this.helpTopicProvider.SetHelpTopic(this.btnCancel, "");
			this.btnCancel.Name = "btnCancel";
			// 
			// SelectRegionDialog
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.ttlRegions);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectRegionDialog";
			((System.ComponentModel.ISupportInitialize)(this.ttlRegions)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private Quest.Toad.TreeList.ToadTreeList ttlRegions;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colRegionName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colRegionEndpoint;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
	}
}
