/*
 * Shows the services in ServiceManager.Instance as a flat tree list with one node per service,
 * each node holding its Service in Tag. The user can add, edit, start, stop, pause and remove
 * services from a toolbar, a context menu or the Delete key. UpdateList rebuilds every node and
 * runs at construction, on timer ticks, on ServiceManager's ServicesUpdated event and on refresh.
 * After each rebuild, treeList_FocusedNodeChanged works out which buttons are enabled from the
 * focused service's state. The IEditControl members are mostly fixed flags and empty methods; only
 * copy, delete, refresh and print do any work.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;

using Quest.Toad;
using Quest.Toad.Gui;
using Quest.Toad.Util;
using Quest.Toad.TreeList;

namespace Quest.Toad.ServiceManager
{
        #region Class Definition
        public sealed class ServiceManagerControl : ToolWinControl, IEditControl, IEditControlOpen
        {

        	/// <summary>
        	/// Required designer variable.
        	/// </summary>
        	private System.ComponentModel.IContainer components;
        	private ToadTreeList treeList;
        	private DevExpress.XtraBars.BarManager barManager;
        	private DevExpress.XtraBars.BarDockControl barDockControlTop;
        	private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        	private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        	private DevExpress.XtraBars.BarDockControl barDockControlRight;
        	private DevExpress.XtraBars.Bar bar;
        	private DevExpress.XtraTreeList.Columns.TreeListColumn serviceColumn;
        	private DevExpress.XtraBars.BarButtonItem newServiceItem;
        	private DevExpress.XtraBars.PopupMenu popupMenu;
        	private DevExpress.XtraBars.BarButtonItem propertiesItem;
        	private DevExpress.XtraBars.BarButtonItem startItem;
        	private DevExpress.XtraBars.BarButtonItem stopItem;
        	private DevExpress.XtraBars.BarButtonItem removeItem;
        	private System.Windows.Forms.Timer timer;
        	private DevExpress.XtraBars.BarButtonItem pauseServiceItem;


        	/// <summary>
        	/// Removing the handler from the long-lived ServiceManager.Instance stops it from
        	/// calling UpdateList on a disposed control. A freshly built delegate removes the
        	/// earlier one because delegates compare equal by target and method.
        	/// </summary>
        	protected override void Dispose( bool disposing ) 
        	{
        		if( disposing && components != null ) 
        		{
        			components.Dispose();
        			ServiceManager.Instance.ServicesUpdated -= new EventHandler(UpdateList);
        		}
        		base.Dispose( disposing );
        	}


        	#region Component Designer generated code
        	/// <summary>
        	/// Required method for Designer support - do not modify
        	/// the contents of this method with the code editor.
        	/// </summary>
        	private void InitializeComponent() 
        	{
        		this.components = new System.ComponentModel.Container();
        		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceManagerControl));
        		this.treeList = new Quest.Toad.TreeList.ToadTreeList();
        		this.serviceColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
        		this.barManager = new DevExpress.XtraBars.BarManager(this.components);
        		this.bar = new DevExpress.XtraBars.Bar();
        		this.newServiceItem = new DevExpress.XtraBars.BarButtonItem();
        		this.propertiesItem = new DevExpress.XtraBars.BarButtonItem();
        		this.startItem = new DevExpress.XtraBars.BarButtonItem();
        		this.stopItem = new DevExpress.XtraBars.BarButtonItem();
        		this.pauseServiceItem = new DevExpress.XtraBars.BarButtonItem();
        		this.removeItem = new DevExpress.XtraBars.BarButtonItem();
        		this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
        		this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
        		this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
        		this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
        		this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
        		this.timer = new System.Windows.Forms.Timer(this.components);
        		((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
        		((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
        		((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
        		this.SuspendLayout();
        		// 
        		// treeList
        		// 
        		this.treeList.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.InactiveCaption;
        		this.treeList.Appearance.FocusedCell.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
        		this.treeList.Appearance.FocusedCell.Options.UseBackColor = true;
        		this.treeList.Appearance.FocusedCell.Options.UseForeColor = true;
        		this.treeList.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.InactiveCaption;
        		this.treeList.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
        		this.treeList.Appearance.FocusedRow.Options.UseBackColor = true;
        		this.treeList.Appearance.FocusedRow.Options.UseForeColor = true;
        		this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
						this.serviceColumn});
        		resources.ApplyResources(this.treeList, "treeList");
        		this.globalImageListManager.SetGlobalImageList(this.treeList, ((System.Collections.Specialized.StringCollection)(resources.GetObject("treeList.GlobalImageList"))));
        		this.helpTopicProvider.SetHelpFile(this.treeList, "");
        		this.helpTopicProvider.SetHelpTopic(this.treeList, "");
        		this.treeList.MenuManager = this.barManager;
        		this.treeList.Name = "treeList";
        		this.treeList.OptionsBehavior.Editable = false;
        		this.treeList.OptionsMenu.EnableColumnMenu = false;
        		this.treeList.OptionsMenu.EnableFooterMenu = false;
        		this.treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
        		this.treeList.OptionsView.ShowButtons = false;
        		this.treeList.OptionsView.ShowColumns = false;
        		this.treeList.OptionsView.ShowIndicator = false;
        		this.treeList.OptionsView.ShowRoot = false;
        		this.treeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeList_FocusedNodeChanged);
        		// 
        		// serviceColumn
        		// 
        		resources.ApplyResources(this.serviceColumn, "serviceColumn");
        		this.serviceColumn.FieldName = "service";
        		this.serviceColumn.Name = "serviceColumn";
        		// 
        		// barManager
        		// 
        		this.barManager.AllowQuickCustomization = false;
        		this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
						this.bar});
        		this.barManager.DockControls.Add(this.barDockControlTop);
        		this.barManager.DockControls.Add(this.barDockControlBottom);
        		this.barManager.DockControls.Add(this.barDockControlLeft);
        		this.barManager.DockControls.Add(this.barDockControlRight);
        		this.barManager.Form = this;
        		this.globalImageListManager.SetGlobalImageList(this.barManager, ((System.Collections.Specialized.StringCollection)(resources.GetObject("barManager.GlobalImageList"))));
        		this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
						this.newServiceItem,
						this.propertiesItem,
						this.startItem,
						this.stopItem,
						this.pauseServiceItem,
						this.removeItem});
        		this.barManager.MaxItemId = 8;
        		// 
        		// bar
        		// 
        		this.bar.BarName = "Service Manager";
        		this.bar.DockCol = 0;
        		this.bar.DockRow = 0;
        		this.bar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
        		this.bar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
						new DevExpress.XtraBars.LinkPersistInfo(this.newServiceItem, true),
						new DevExpress.XtraBars.LinkPersistInfo(this.propertiesItem),
						new DevExpress.XtraBars.LinkPersistInfo(this.startItem, true),
						new DevExpress.XtraBars.LinkPersistInfo(this.stopItem),
						new DevExpress.XtraBars.LinkPersistInfo(this.pauseServiceItem),
						new DevExpress.XtraBars.LinkPersistInfo(this.removeItem, true)});
        		this.bar.OptionsBar.AllowQuickCustomization = false;
        		this.bar.OptionsBar.DisableClose = true;
        		this.bar.OptionsBar.DisableCustomization = true;
        		this.bar.OptionsBar.DrawDragBorder = false;
        		this.bar.OptionsBar.UseWholeRow = true;
        		resources.ApplyResources(this.bar, "bar");
        		// 
        		// newServiceItem
        		// 
        		resources.ApplyResources(this.newServiceItem, "newServiceItem");
        		this.newServiceItem.Id = 0;
        		this.newServiceItem.ImageIndex = 333;
        		this.newServiceItem.Name = "newServiceItem";
        		this.newServiceItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.newServiceItem_ItemClick);
        		// 
        		// propertiesItem
        		// 
        		resources.ApplyResources(this.propertiesItem, "propertiesItem");
        		this.propertiesItem.Id = 1;
        		this.propertiesItem.ImageIndex = 44;
        		this.propertiesItem.Name = "propertiesItem";
        		this.propertiesItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.propertiesItem_ItemClick);
        		// 
        		// startItem
        		// 
        		resources.ApplyResources(this.startItem, "startItem");
        		this.startItem.Id = 2;
        		this.startItem.ImageIndex = 215;
        		this.startItem.Name = "startItem";
        		this.startItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.startItem_ItemClick);
        		// 
        		// stopItem
        		// 
        		resources.ApplyResources(this.stopItem, "stopItem");
        		this.stopItem.Id = 3;
        		this.stopItem.ImageIndex = 214;
        		this.stopItem.Name = "stopItem";
        		this.stopItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.stopItem_ItemClick);
        		// 
        		// pauseServiceItem
        		// 
        		resources.ApplyResources(this.pauseServiceItem, "pauseServiceItem");
        		this.pauseServiceItem.Id = 6;
        		this.pauseServiceItem.ImageIndex = 342;
        		this.pauseServiceItem.Name = "pauseServiceItem";
        		this.pauseServiceItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.pauseItem_ItemClick);
        		// 
        		// removeItem
        		// 
        		resources.ApplyResources(this.removeItem, "removeItem");
        		this.removeItem.Id = 7;
        		this.removeItem.ImageIndex = 7;
        		this.removeItem.Name = "removeItem";
        		this.removeItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.removeItem_ItemClick);
        		// 
        		// barDockControlTop
        		// 
        		this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
        		this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
        		// 
        		// barDockControlBottom
        		// 
        		this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
        		this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
        		// 
        		// barDockControlLeft
        		// 
        		this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
        		this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
        		// 
        		// barDockControlRight
        		// 
        		this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
        		this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
        		// 
        		// popupMenu
        		// 
        		this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
						new DevExpress.XtraBars.LinkPersistInfo(this.startItem),
						new DevExpress.XtraBars.LinkPersistInfo(this.stopItem),
						new DevExpress.XtraBars.LinkPersistInfo(this.pauseServiceItem),
						new DevExpress.XtraBars.LinkPersistInfo(this.newServiceItem, true),
						new DevExpress.XtraBars.LinkPersistInfo(this.propertiesItem),
						new DevExpress.XtraBars.LinkPersistInfo(this.removeItem, true)});
        		this.popupMenu.Manager = this.barManager;
        		this.popupMenu.Name = "popupMenu";
        		// 
        		// timer
        		// 
        		this.timer.Interval = 5000;
        		this.timer.Tick += new System.EventHandler(this.UpdateList);
        		// 
        		// ServiceManagerControl
        		// 
        		resources.ApplyResources(this, "$this");
        		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        		this.Controls.Add(this.treeList);
        		this.Controls.Add(this.barDockControlLeft);
        		this.Controls.Add(this.barDockControlRight);
        		this.Controls.Add(this.barDockControlBottom);
        		this.Controls.Add(this.barDockControlTop);
        		this.helpTopicProvider.SetHelpFile(this, "");
        		this.helpTopicProvider.SetHelpTopic(this, "Service_Manager\\Associate_Services_with_Connections.htm");
        		this.Name = "ServiceManagerControl";
        		((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
        		((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
        		((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
        		this.ResumeLayout(false);

        	}
        	#endregion
        	
        	/// <summary>
        	/// InitializeComponent must run first, because UpdateList and the handler calls below
        	/// use the tree list and the bar items it creates.
        	/// </summary>
        	public ServiceManagerControl()
        	{
        		//
        		// Required for Windows Form Designer support
        		//
        		InitializeComponent();
        		UpdateList(null,null);
        		// The handler reads only treeList.FocusedNode, so null arguments are fine; with no
        		// focused node it leaves every service-specific button disabled.
        		if(treeList.FocusedNode == null)
        			treeList_FocusedNodeChanged(null,null);
        		treeList.KeyDown += new KeyEventHandler(treeList_KeyDown);
        		barManager.SetPopupContextMenu(treeList,popupMenu);
        		// The control subscribes only after the list and buttons are built, so an external
        		// update can't reach a half-made control; Dispose removes this subscription.
        		ServiceManager.Instance.ServicesUpdated += new EventHandler(UpdateList);
        	}

        	/// <summary>
        	/// Delete follows the same path as the Remove button; the null arguments are fine
        	/// because removeItem_ItemClick never reads them.
        	/// </summary>
        	private void treeList_KeyDown(object sender, KeyEventArgs e)
        	{
        		switch(e.KeyCode)
        		{
        			case Keys.Delete:
        				removeItem_ItemClick(null,null);
        				break;
        		}
        	}

        	/// <summary>
        	/// Keeps the focused Service by reference, rebuilds all nodes from
        	/// ServiceManager.Instance.Services, puts focus back on the node that holds the same
        	/// instance, and then recomputes the button states once.
        	/// </summary>
        	private void UpdateList(object sender, EventArgs args)
        	{
        		Service currentSelection = null;
        		if(treeList.FocusedNode != null)
        			currentSelection = treeList.FocusedNode.Tag as Service;
        		treeList.BeginUnboundLoad();
        		// The focus handler is detached while nodes are cleared and refocused, so the
        		// intermediate focus changes don't each recompute the buttons; it is attached
        		// again and called once at the end.
        		treeList.FocusedNodeChanged -= new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeList_FocusedNodeChanged);
        		treeList.Nodes.Clear();
        		foreach(Service s in ServiceManager.Instance.Services)
        		{
        			// The node's only column value is the definition's Name; the Service itself
        			// goes into Tag below.
        			TreeListNode node = treeList.AppendNode(new object[]{s.ServiceDefinition.Name},null);
        			try
        			{
        				// Running shows image 215 and paused shows 342, the same images as the
        				// Start and Pause buttons; any other state shows 214, the Stop image.
        				if(s.ServiceDefinition.Running)
        					node.ImageIndex = node.SelectImageIndex = 215;
        				else if(s.ServiceDefinition.Paused)
        					node.ImageIndex = node.SelectImageIndex = 342;
        				else
        					node.ImageIndex = node.SelectImageIndex = 214;
        				
        			}
        			catch
        			{
        				// If reading the state throws, the node shows no image, and the rest of
        				// the list still loads.
        				node.ImageIndex = node.SelectImageIndex = -1;
        			}
        			node.Tag = s;
        			// Focus returns only to the very same Service object, so a service removed
        			// from the collection leaves focus wherever the tree list puts it.
        			if(s == currentSelection)
        				treeList.FocusedNode = node;
        		}
        		// An empty collection shows one hint node with no Tag, so every `Tag as Service`
        		// check treats it as "nothing selected".
        		if(treeList.Nodes.Count == 0)
        		{
        			TreeListNode node = treeList.AppendNode(new object[]{Global.GetString(typeof(ServiceManagerControl),"Add services to manage from toolbar")},null);
        			node.ImageIndex = node.SelectImageIndex = -1;
        		}
        		treeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeList_FocusedNodeChanged);
        		treeList.EndUnboundLoad();
        		treeList_FocusedNodeChanged(null, null);
        	}

        	/// <summary>
        	/// Ignores its arguments and reads the focused node directly, which is why callers pass
        	/// null. Each state read has its own try, so one failing read disables only its own
        	/// button.
        	/// </summary>
        	private void treeList_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        	{
        		TreeListNode node = treeList.FocusedNode;
        		bool focusedNotNull = node != null;
        		Service currentSelection=null;
        		if(node!=null)
        			currentSelection = node.Tag as Service;
        		propertiesItem.Enabled = currentSelection != null;
        		try
        		{
        			if(focusedNotNull && currentSelection !=null)
        			{
        				// Stop needs CanStop and a running or paused service; for example, a
        				// running service with CanStop false leaves Stop disabled.
        				stopItem.Enabled = currentSelection.ServiceDefinition.CanStop && (currentSelection.ServiceDefinition.Running || currentSelection.ServiceDefinition.Paused);
        			}
        			else
        			{
        				stopItem.Enabled = false;
        			}
        		}
        		catch
        		{
        			stopItem.Enabled = false;
        		}
        		try
        		{
        			if(focusedNotNull && currentSelection !=null)
        			{
        				// Start is enabled whenever the service is not running, and that includes
        				// a paused service.
        				startItem.Enabled = !currentSelection.ServiceDefinition.Running;
        			}
        			else
        			{
        				startItem.Enabled = false;
        			}
        		}
        		catch
        		{
        			startItem.Enabled = false;
        		}
        		try
        		{
        			if(focusedNotNull && currentSelection !=null)
        			{
        				// Pause needs both CanPause and a running service, so it is disabled while
        				// the service is already paused.
        				pauseServiceItem.Enabled = currentSelection.ServiceDefinition.CanPause && currentSelection.ServiceDefinition.Running;
        			}
        			else
        			{
        				pauseServiceItem.Enabled = false;
        			}
        		}
        		catch
        		{
        			pauseServiceItem.Enabled = false;
        		}
        		if(currentSelection!=null)
        		{
        			removeItem.Enabled = true;
        		}
        		else
        		{
        			removeItem.Enabled = false;
        		}
        	}

        	private void newServiceItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        	{
        		// Opens the properties form with no service, shown modeless, so the list stays
        		// usable while it is open.
        		new ServicePropertiesForm().Show();
        	}

        	private void propertiesItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        	{
        		if(treeList.FocusedNode != null)
        		{
        			Service service = treeList.FocusedNode.Tag as Service;
        			if(service != null)
        				new ServicePropertiesForm(service).Show();
        		}
        	}

        	/// <summary>
        	/// The cast relies on Start being enabled only when the focused node's Tag is a
        	/// Service, as set by treeList_FocusedNodeChanged; the same holds for Pause and Stop
        	/// below.
        	/// </summary>
        	private void startItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        	{
        		ServiceManager.Instance.StartService(((Service)treeList.FocusedNode.Tag).ServiceDefinition);
        	}

        	private void pauseItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        	{
        		ServiceManager.Instance.PauseService(((Service)treeList.FocusedNode.Tag).ServiceDefinition);
        	}

        	private void stopItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        	{
        		ServiceManager.Instance.StopService(((Service)treeList.FocusedNode.Tag).ServiceDefinition);
        	}

        	/// <summary>
        	/// Removes the service from the shared collection and saves it at once; this method
        	/// doesn't touch the nodes, so the list changes on the next UpdateList.
        	/// </summary>
        	private void removeItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        	{
        		if(treeList.FocusedNode != null)
        		{
        			Service service = treeList.FocusedNode.Tag as Service;
        			if(service != null)
        			{
        				ServiceManager.Instance.Services.Remove(service);
        				ServiceManager.Instance.SaveServices();
        			}
        		}
        	}

        	#region IEditControl Members

        	public bool CanCut
        	{
        		get
        		{
        			return false;
        		}
        	}

        	public bool CanCopy
        	{
        		get
        		{
        			// True only for a real service node, never for the hint node shown when the
        			// list is empty.
        			return((treeList.FocusedNode != null) && (treeList.FocusedNode.Tag is Service));
        		}
        	}

        	public bool CanPaste
        	{
        		get
        		{
        			return false;
        		}
        	}

        	public bool CanDelete
        	{
        		get
        		{
        			// Delete uses the same condition as Copy, which matches the guard in
        			// removeItem_ItemClick.
        			return CanCopy;
        		}
        	}

        	public bool CanSaveFile
        	{
        		get
        		{
        			return false;
        		}
        	}

        	public bool CanSaveFileAs
        	{
        		get
        		{
        			return false;
        		}
        	}

        	public bool CanClose
        	{
        		get
        		{
        			return true;
        		}
        	}

        	public bool CanUndo
        	{
        		get
        		{
        			return false;
        		}
        	}

        	public bool CanRedo
        	{
        		get
        		{
        			return false;
        		}
        	}

        	public bool CanFind
        	{
        		get
        		{
        			return false;
        		}
        	}

        	public bool CanReplace
        	{
        		get
        		{
        			return false;
        		}
        	}

        	public bool CanRefresh
        	{
        		get
        		{
        			return true;
        		}
        	}

        	public bool CanSelectAll
        	{
        		get
        		{
        			return false;
        		}
        	}

        	public bool CanPrint
        	{
        		get
        		{
        			return true;
        		}
        	}

        	public bool CanRename
        	{
        		get
        		{
        			return false;
        		}
        	}

        	public bool IsModified
        	{
        		get
        		{
        			return false;
        		}
        	}

        	public bool Passthrough
        	{
        		get
        		{
        			return false;
        		}
        	}

        	public string FilterForSave
        	{
        		get
        		{
        			return null;
        		}
        	}

        	public string FileName
        	{
        		get
        		{
        			return null;
        		}
        	}

        	public void UpdateStatus()
        	{
        	}

        	public void DoCut()
        	{
        	}

        	/// <summary>
        	/// Copies the focused cell's text, which is the service name in the only column;
        	/// passing true to SetDataObject keeps the text on the clipboard after the application
        	/// exits.
        	/// </summary>
        	public void DoCopy()
        	{
        		if(treeList.FocusedNode != null)
        		{
        			object val = treeList.FocusedNode.GetValue(treeList.FocusedColumn);
        			if(val != null)
        				Clipboard.SetDataObject(val.ToString(),true);
        		}
        	}

        	public void DoPaste()
        	{
        	}

        	public void DoDelete()
        	{
        		removeItem_ItemClick(null,null);
        	}

        	public void DoRename()
        	{
        	}

        	public void DoFileOpen(string file)
        	{
        	}

        	public void DoFileSave(string file)
        	{
        	}

        	public void DoFileSaveAs(string file)
        	{
        	}

        	public void DoUndo()
        	{
        	}

        	public void DoRedo()
        	{
        	}

        	public void DoFind()
        	{
        	}

        	public void DoFindNext()
        	{
        	}

        	public void DoReplace()
        	{
        	}

        	public void DoRefresh()
        	{
        		UpdateList(null,null);
        	}

        	public void DoSelectAll()
        	{
        	}

        	/// <summary>
        	/// The prompt flag is ignored, so print and print preview both go through the same
        	/// PrintDevExPrintable call on the tree list.
        	/// </summary>
        	public void DoPrint(bool prompt)
        	{
        		Quest.Toad.Printing.PrintServices.PrintDevExPrintable(treeList);
        	}

        	public void DoPrintPreview()
        	{
        		DoPrint(true);
        	}

        	public System.Drawing.Printing.PrintDocument GetPrintDocument()
        	{
        		return null;
        	}

        	/// <summary>
        	/// Handlers are accepted and dropped, so StatusChanged never fires.
        	/// </summary>
        	public event EventHandler StatusChanged
        	{
        		add {}
        		remove {}
        	}
        	#endregion

        }
        #endregion
}
