namespace Quest.JobManagement.UI.Console
{
	partial class SQLServers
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLServers));
			this.cmMenu_OLD = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.createNewJobToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this.showMaintenanceWindowToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.treeListName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColChecked = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.m_treeList = new InternalXtraTreeList();
			this.treeListJMObj = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.bar3 = new DevExpress.XtraBars.Bar();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.cmMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_treeList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmMenu)).BeginInit();
			this.SuspendLayout();
			// 
			// cmMenu_OLD
			// 
			this.cmMenu_OLD.Name = "cmMenu_OLD";
			resources.ApplyResources(this.cmMenu_OLD, "cmMenu_OLD");
			// 
			// createNewJobToolStripMenuItem
			// 
			resources.ApplyResources(this.createNewJobToolStripMenuItem, "createNewJobToolStripMenuItem");
			this.createNewJobToolStripMenuItem.Enabled = false;
			this.createNewJobToolStripMenuItem.Id = 0;
			this.createNewJobToolStripMenuItem.Name = "createNewJobToolStripMenuItem";
			this.createNewJobToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.createNewJobToolStripMenuItem_Click);
			// 
			// showMaintenanceWindowToolStripMenuItem
			// 
			resources.ApplyResources(this.showMaintenanceWindowToolStripMenuItem, "showMaintenanceWindowToolStripMenuItem");
			this.showMaintenanceWindowToolStripMenuItem.Enabled = false;
			this.showMaintenanceWindowToolStripMenuItem.Id = 1;
			this.showMaintenanceWindowToolStripMenuItem.Name = "showMaintenanceWindowToolStripMenuItem";
			this.showMaintenanceWindowToolStripMenuItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.showMaintenanceWindowToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.showMaintenanceWindowToolStripMenuItem_Click);
			// 
			// imageList2
			// 
			this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList2.Images.SetKeyName(0, "");
			this.imageList2.Images.SetKeyName(1, "");
			this.imageList2.Images.SetKeyName(2, "mixed.gif");
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "sqlagent_stop_16.png");
			this.imageList1.Images.SetKeyName(1, "sqlagent_run_16.png");
			this.imageList1.Images.SetKeyName(2, "server_error_16.png");
			this.imageList1.Images.SetKeyName(3, "servers_group.ico");
			// 
			// repositoryItemCheckEdit1
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			// 
			// treeListName
			// 
			resources.ApplyResources(this.treeListName, "treeListName");
			this.treeListName.FieldName = "Name";
			this.treeListName.Name = "treeListName";
			this.treeListName.OptionsColumn.AllowEdit = false;
			this.treeListName.OptionsColumn.AllowMove = false;
			this.treeListName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListName.OptionsColumn.AllowSize = false;
			this.treeListName.OptionsColumn.AllowSort = false;
			this.treeListName.OptionsColumn.ReadOnly = true;
			this.treeListName.OptionsColumn.ShowInCustomizationForm = false;
			this.treeListName.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
			// 
			// treeListColChecked
			// 
			this.treeListColChecked.FieldName = "Checked";
			this.treeListColChecked.Name = "treeListColChecked";
			this.treeListColChecked.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
			resources.ApplyResources(this.treeListColChecked, "treeListColChecked");
			// 
			// m_treeList
			// 
			this.m_treeList.Appearance.EvenRow.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_treeList.Appearance.EvenRow.Options.UseForeColor = true;
			this.m_treeList.Appearance.FocusedCell.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_treeList.Appearance.FocusedCell.Options.UseForeColor = true;
			this.m_treeList.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_treeList.Appearance.FocusedRow.Options.UseForeColor = true;
			this.m_treeList.Appearance.HideSelectionRow.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_treeList.Appearance.HideSelectionRow.Options.UseForeColor = true;
			this.m_treeList.Appearance.OddRow.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_treeList.Appearance.OddRow.Options.UseForeColor = true;
			this.m_treeList.Appearance.Row.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_treeList.Appearance.Row.Options.UseForeColor = true;
			this.m_treeList.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_treeList.Appearance.SelectedRow.Options.UseForeColor = true;
			this.m_treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
				this.treeListName,
				this.treeListColChecked,
				this.treeListJMObj});
			resources.ApplyResources(this.m_treeList, "m_treeList");
			this.m_treeList.IsToad = false;
			this.m_treeList.Name = "m_treeList";
			this.m_treeList.OptionsBehavior.AutoNodeHeight = false;
			this.m_treeList.OptionsSelection.InvertSelection = true;
			this.m_treeList.OptionsView.ShowColumns = false;
			this.m_treeList.OptionsView.ShowHorzLines = false;
			this.m_treeList.OptionsView.ShowIndicator = false;
			this.m_treeList.OptionsView.ShowVertLines = false;
			this.m_treeList.SelectImageList = this.imageList2;
			this.m_treeList.StateImageList = this.imageList1;
			this.m_treeList.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
			this.m_treeList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_treeList_MouseDown);
			this.m_treeList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_treeList_MouseUp);
			this.m_treeList.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.m_treeList_AfterFocusNode);
			this.m_treeList.SelectImageClick += new DevExpress.XtraTreeList.NodeClickEventHandler(this.m_treeList_SelectImageClick);
			this.m_treeList.BeforeFocusNode += new DevExpress.XtraTreeList.BeforeFocusNodeEventHandler(this.m_treeList_BeforeFocusNode);
			this.m_treeList.GetStateImage += new DevExpress.XtraTreeList.GetStateImageEventHandler(this.m_treeList_GetStateImage);
			this.m_treeList.GetSelectImage += new DevExpress.XtraTreeList.GetSelectImageEventHandler(this.m_treeList_GetSelectImage);
			// 
			// treeListJMObj
			// 
			this.treeListJMObj.FieldName = "JMObjWraper";
			this.treeListJMObj.Name = "treeListJMObj";
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
				this.bar1,
				this.bar2,
				this.bar3});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
				this.createNewJobToolStripMenuItem,
				this.showMaintenanceWindowToolStripMenuItem});
			this.barManager1.MainMenu = this.bar2;
			this.barManager1.MaxItemId = 2;
			this.barManager1.StatusBar = this.bar3;
			// 
			// bar1
			// 
			this.bar1.BarName = "Tools";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 1;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			resources.ApplyResources(this.bar1, "bar1");
			this.bar1.Visible = false;
			// 
			// bar2
			// 
			this.bar2.BarName = "Main menu";
			this.bar2.DockCol = 0;
			this.bar2.DockRow = 0;
			this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar2.OptionsBar.MultiLine = true;
			this.bar2.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar2, "bar2");
			this.bar2.Visible = false;
			// 
			// bar3
			// 
			this.bar3.BarName = "Status bar";
			this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
			this.bar3.DockCol = 0;
			this.bar3.DockRow = 0;
			this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
			this.bar3.OptionsBar.AllowQuickCustomization = false;
			this.bar3.OptionsBar.DrawDragBorder = false;
			this.bar3.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar3, "bar3");
			this.bar3.Visible = false;
			// 
			// cmMenu
			// 
			this.cmMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.createNewJobToolStripMenuItem),
				new DevExpress.XtraBars.LinkPersistInfo(this.showMaintenanceWindowToolStripMenuItem)});
			this.cmMenu.Manager = this.barManager1;
			this.cmMenu.Name = "cmMenu";
			this.cmMenu.Popup += new System.EventHandler(this.cmMenu_Opening);
			// 
			// SQLServers
			// 
			this.Appearance.BackColor = System.Drawing.SystemColors.Control;
			this.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_treeList);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "SQLServers";
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_treeList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmMenu)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		protected DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		protected System.Windows.Forms.ImageList imageList1;
		protected System.Windows.Forms.ImageList imageList2;
		protected System.Windows.Forms.ContextMenuStrip cmMenu_OLD;
		protected DevExpress.XtraBars.PopupMenu cmMenu;
		protected DevExpress.XtraBars.BarButtonItem createNewJobToolStripMenuItem;
		protected DevExpress.XtraTreeList.Columns.TreeListColumn treeListName;
		protected DevExpress.XtraTreeList.Columns.TreeListColumn treeListColChecked;
		protected InternalXtraTreeList m_treeList;
		protected DevExpress.XtraTreeList.Columns.TreeListColumn treeListJMObj;
		protected DevExpress.XtraBars.BarButtonItem showMaintenanceWindowToolStripMenuItem;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraBars.Bar bar3;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
	}
}
