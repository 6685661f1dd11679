namespace Toad.EC2.Console {
	partial class ManageTagsDialog {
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageTagsDialog));
			this.ttlTags = new Quest.Toad.TreeList.ToadTreeList();
			this.colResourceID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.colResourceType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.colKey = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.colValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
			this.btnClose = new DevExpress.XtraEditors.SimpleButton();
			this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
			this.btnEdit = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.ttlTags)).BeginInit();
			this.SuspendLayout();
			this.globalImageListManager.SetGlobalImages(this.toolTip, null);
			// 
			// ttlTags
			// 
			resources.ApplyResources(this.ttlTags, "ttlTags");
			this.ttlTags.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colResourceID,
            this.colResourceType,
            this.colKey,
            this.colValue});
			this.globalImageListManager.SetGlobalImages(this.ttlTags, null);
			this.helpTopicProvider.SetHelpFile(this.ttlTags, "");
			this.helpTopicProvider.SetHelpTopic(this.ttlTags, "");
			this.ttlTags.Name = "ttlTags";
			this.ttlTags.OptionsBehavior.AllowIncrementalSearch = true;
			this.ttlTags.OptionsBehavior.AutoNodeHeight = false;
			this.ttlTags.OptionsBehavior.Editable = false;
			this.ttlTags.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.ttlTags.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
			// 
			// colResourceID
			// 
			resources.ApplyResources(this.colResourceID, "colResourceID");
			this.colResourceID.FieldName = "Resource ID";
			this.colResourceID.Name = "colResourceID";
			// 
			// colResourceType
			// 
			resources.ApplyResources(this.colResourceType, "colResourceType");
			this.colResourceType.FieldName = "Resource Type";
			this.colResourceType.Name = "colResourceType";
			// 
			// colKey
			// 
			resources.ApplyResources(this.colKey, "colKey");
			this.colKey.FieldName = "Key";
			this.colKey.Name = "colKey";
			// 
			// colValue
			// 
			resources.ApplyResources(this.colValue, "colValue");
			this.colValue.FieldName = "Value";
			this.colValue.Name = "colValue";
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.globalImageListManager.SetGlobalImages(this.btnDelete, null);
			this.helpTopicProvider.SetHelpFile(this.btnDelete, "");
			this.helpTopicProvider.SetHelpTopic(this.btnDelete, "");
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.globalImageListManager.SetGlobalImages(this.btnClose, null);
			this.helpTopicProvider.SetHelpFile(this.btnClose, "");
			this.helpTopicProvider.SetHelpTopic(this.btnClose, "");
			this.btnClose.Name = "btnClose";
			// 
			// btnAdd
			// 
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.globalImageListManager.SetGlobalImages(this.btnAdd, null);
			this.helpTopicProvider.SetHelpFile(this.btnAdd, "");
			this.helpTopicProvider.SetHelpTopic(this.btnAdd, "");
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnEdit
			// 
			resources.ApplyResources(this.btnEdit, "btnEdit");
			this.globalImageListManager.SetGlobalImages(this.btnEdit, null);
			this.helpTopicProvider.SetHelpFile(this.btnEdit, "");
			this.helpTopicProvider.SetHelpTopic(this.btnEdit, "");
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// ManageTagsDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.ttlTags);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ManageTagsDialog";
			((System.ComponentModel.ISupportInitialize)(this.ttlTags)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private Quest.Toad.TreeList.ToadTreeList ttlTags;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colResourceID;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colResourceType;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colKey;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colValue;
		private DevExpress.XtraEditors.SimpleButton btnDelete;
		private DevExpress.XtraEditors.SimpleButton btnClose;
		private DevExpress.XtraEditors.SimpleButton btnAdd;
		private DevExpress.XtraEditors.SimpleButton btnEdit;
	}
}
