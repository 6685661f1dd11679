/*
 * A WinForms control where the user arranges the columns of a VisualizationDocument into
 * dimensions, measurements and unused columns in a tree, edits the focused item in a property
 * grid, and picks a visualization type from a popup of buttons. Setting Document rebuilds the tree
 * through UpdateNodes and listens for the star schema's RefreshDone. Drag and drop reorders
 * document.Columns, changes each moved column's ColumnType and then raises DocumentChanged.
 * Property edits on the object shown in the grid reach DocumentChanged through
 * columnObject_PropertiesUpdated. UpdateCurrentDimensions fills visibleDimensions, which controls
 * bold drawing and decides which column stores the chosen visualization. RefreshSchema pushes the
 * current dimensions and measurements into the star schema and refreshes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Quest.Toad.Util;
using NJFLib.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;
using DevExpress.Utils;
using Quest.FastData;
using Quest.Toad.LocalStorage;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using System.ComponentModel;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Quest.Toad.DatabaseBrowser;
using DevExpress.XtraTreeList;
using DevExpress.XtraLayout.Registrator;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Actions;

namespace Quest.Toad.Visualization
{
	/// <summary>
	/// Summary description for VisualizationSetupControl.
	/// </summary>
	public class VisualizationSetupControl : Quest.Toad.Controls.BaseUserControl, Quest.Toad.Notification.ILazyIdleEventSink
	{
		private System.ComponentModel.IContainer components;
		private Quest.Toad.TreeList.ToadTreeList treeList;
		private Quest.Toad.GlobalizedProperties.LivePropertyGrid propertyGrid;
		private NJFLib.Controls.CollapsibleSplitter splitter;
        private DevExpress.XtraTreeList.Columns.TreeListColumn columnColumn;
        private BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private Bar bar;
        private DevExpress.XtraBars.BarEditItem visualizationTypePopupItem;
        private RepositoryItemPopupContainerEdit visualizationItemPopupContainerEdit;
        /// <summary>
        /// The root nodes are created once in the constructor and are never removed; UpdateNodes
        /// clears and refills their children.
        /// </summary>
        private TreeListNode unusedNode;
        private TreeListNode dimensionNode;
        private TreeListNode measurementNode;
        private VisualizationDocument document;
        private ActionHistoryItem backwardItem;
        private ActionHistoryItem forwardItem;
        /// <summary>
        /// Shown under the Visualization Options node; a PropertiesUpdated event from this object
        /// is reported as a change to displayColumn.
        /// </summary>
        private GlobalizedObject displayOptions;
        private DevExpress.XtraTreeList.Nodes.TreeListNode displayNode;
        private ColumnObject displayColumn;
        private PopupContainerControl visualizationContainer;
        /// <summary>
        /// Mirrors the checkbox in the visualization popup and is read through CascadeTypes; it is
        /// false until the user ticks the box.
        /// </summary>
        private bool cascadeChartType;
        
        public event EventHandler DimensionChanged;
		/// <summary>
		/// Handlers are kept in the component's Events list under DocumentChangedEvent. The event
		/// is raised with a null column for whole-document changes and with the edited column for
		/// property changes.
		/// </summary>
		public event VisualizationDocumentChangedHandler DocumentChanged
		{
			add
			{
				Events.AddHandler(DocumentChangedEvent, value);
			}
			remove
			{
				Events.RemoveHandler(DocumentChangedEvent, value);
			}
		}
		private static object DocumentChangedEvent = new object();

		/// <summary>
		/// Wraps a Facility as the popup's edit value. ToString supplies the text shown in the bar
		/// item. Equality and hashing use only Facility.Path, so a wrapper built here and one built
		/// later in UpdateCurrentDimensions compare equal when they hold the same facility.
		/// </summary>
		private class VisualizerItem : IComparable
		{
			public readonly Facility Facility;
            public VisualizerItem(Facility facility)
			{
				Facility = facility;
			}
			public override string ToString()
			{
				return Facility.Description;
			}
			public int CompareTo(object obj)
			{
				return Facility.CompareTo(((VisualizerItem)obj).Facility);
			}
			public override bool Equals(object obj)
			{
                VisualizerItem other = obj as VisualizerItem;
                return other != null && Facility.Path == other.Facility.Path;
			}
			public override int GetHashCode()
			{
				return Facility.Path.GetHashCode();
			}
		}
		/// <summary>
		/// Names of the visible dimension columns, counted up to the current output's maximum.
		/// UpdateCurrentDimensions refills it, and it is read for bold drawing and for choosing
		/// where a picked visualization is stored.
		/// </summary>
		private List<string> visibleDimensions = new List<string>();

		public VisualizationSetupControl()
		{
			InitializeComponent();
			if (!Util.Global.InDesignMode)
			{
                barManager.Images = Util.Global.ImageList;
                visualizationContainer = new PopupContainerControl();
                Dictionary<string, LayoutControlGroup> group_map = new Dictionary<string, LayoutControlGroup>();
                LayoutControl visualizationLayout = new LayoutControl();
                visualizationLayout.Dock = DockStyle.Fill;
                visualizationLayout.AutoScroll = false;
                visualizationLayout.AllowCustomizationMenu = false;
                visualizationContainer.Controls.Add(visualizationLayout);
                this.visualizationItemPopupContainerEdit.PopupControl = visualizationContainer;
                // Each facility under Module/Visualize becomes one button in the popup, grouped by
                // its parent's description. The first facility becomes the initial edit value. The
                // change handler is attached only after that assignment, so the initial value does
                // not write anything to a document.
                foreach (Facility facility in Util.FacilityFactory.GetFacilities("Module/Visualize"))
				{
                    VisualizerItem vis_item = new VisualizerItem(facility);
                    if (visualizationTypePopupItem.EditValue == null)
                    {
                        visualizationTypePopupItem.EditValue = vis_item;
                        visualizationTypePopupItem.EditValueChanged += new EventHandler(visualizationTypePopupItem_EditValueChanged);
                    }
                    string parent_name = facility.Parent.Description;
                    LayoutControlGroup parent;
                    // group_map keeps exactly one layout group per parent description, even when
                    // facilities of one parent are not adjacent.
                    if( !group_map.TryGetValue(parent_name,out parent))
                    {
                        group_map[parent_name] = parent = visualizationLayout.AddGroup(parent_name);
                        parent.TextLocation = Locations.Top;
                        parent.AppearanceGroup.Font = new System.Drawing.Font(parent.AppearanceItemCaption.Font, System.Drawing.FontStyle.Bold);
                        parent.AppearanceGroup.TextOptions.HAlignment = HorzAlignment.Center;
                    }
                    LayoutControlItem item = parent.AddItem();
                    item.SizeConstraintsType = SizeConstraintsType.Custom;
                    item.MaxSize = new System.Drawing.Size(130, 100);
                    item.MinSize = new System.Drawing.Size(130, 100);
                    DevExpress.XtraEditors.SimpleButton new_button = new DevExpress.XtraEditors.SimpleButton();
					new_button.Text = facility.Description;
					// The cast requires every visualize facility's Instance to implement
					// IVisualizationOutput; any other instance throws InvalidCastException here.
					new_button.Image = ((IVisualizationOutput)facility.Instance).VisualizationThumbnail;
                    new_button.ImageLocation = ImageLocation.TopCenter;
					new_button.Tag = vis_item;
                    new_button.Click += new EventHandler(button_Click);
                    item.Control = new_button;
                    // A layout group stacks new items vertically, so every item after the first is
                    // moved to the right of the previous one (Items[Count - 2]) to keep a group's
                    // buttons in one row.
                    if (parent.Items.Count > 1)
                    {
                        item.Move(parent.Items[parent.Items.Count - 2], InsertType.Right);
                    }
				}
                {
                    CheckEdit checkEdit = new CheckEdit();
                    checkEdit.Checked = cascadeChartType;
                    checkEdit.Text = "Use same chart type during drill down to next dimension";
 				    checkEdit.CheckedChanged += checkbox_CheckedChanged;                   
                    visualizationLayout.AddItem("Use same chart type during drill down to next dimension",checkEdit);
                    {
                        // Size it so that everything fits.
                        System.Drawing.Size size = visualizationLayout.PreferredSize;
                        // Pad for the popup edit borders.
                        size.Height += 20;
                        // Pad a more for the scroll bar that always shows even when it is not needed. 
                        size.Width += 20;
                        // The popup is sized from the layout's preferred size before the trailing
                        // empty space item is added.
                        visualizationContainer.Size = size;
                        // Set up the treelist.
                        {
                            EmptySpaceItem emptySpaceItem = new EmptySpaceItem();
                            visualizationLayout.AddItem(emptySpaceItem);
                        }
                        // checkIfDragIsValid and treeList_DragOver identify the display root and
                        // the measurement root by node Id 0 and 2. That depends on these four
                        // roots being the first nodes appended, in this order.
                        displayNode = this.treeList.AppendNode(new object[] { Quest.Toad.Util.Global.GetString(typeof(VisualizationSetupControl), "Visualization Options"), 0 }, null);
                        displayNode.ImageIndex = displayNode.SelectImageIndex = 421;
                        dimensionNode = this.treeList.AppendNode(new object[] { Quest.Toad.Util.Global.GetString(typeof(VisualizationSetupControl), "Dimensions"), 1 }, null);
                        measurementNode = this.treeList.AppendNode(new object[] { Quest.Toad.Util.Global.GetString(typeof(VisualizationSetupControl), "Measurements"), 2 }, null);
                        unusedNode = this.treeList.AppendNode(new object[] { Quest.Toad.Util.Global.GetString(typeof(VisualizationSetupControl), "Unused Columns"), 3 }, null);
                        this.treeList.SelectImageList = Quest.Toad.Util.Global.ImageList;
                        dimensionNode.SelectImageIndex = dimensionNode.ImageIndex = measurementNode.SelectImageIndex = measurementNode.ImageIndex = unusedNode.SelectImageIndex = unusedNode.ImageIndex = 36;
                        // A null history control is passed for both buttons; the HistoryControl
                        // setter supplies the real one later.
                        backwardItem = (ActionHistoryItem)ActionHistoryItem.CreateBackwardControl(null, barManager);
                        backwardItem.ImageIndex = 340;
                        forwardItem = (ActionHistoryItem)ActionHistoryItem.CreateForwardControl(null, barManager);
                        forwardItem.ImageIndex = 341;
                        // ForceLinkCreate makes bar.ItemLinks exist before indexing [0]. The popup
                        // item's link then starts a group, so a separator appears after the back
                        // and forward buttons inserted in front of it.
                        barManager.ForceLinkCreate();
                        bar.ItemLinks[0].BeginGroup = true;
                        bar.ItemLinks.Insert(0, forwardItem);
                        bar.ItemLinks.Insert(0, backwardItem);
                        // The subscription drives LazyIdle, which refreshes the history buttons;
                        // Dispose removes it again.
                        Notification.NotificationManager.AddSubscriber( this );
                    }
                }
			}
		}

		private void checkbox_CheckedChanged(object sender, EventArgs e)
		{
			cascadeChartType = ((CheckEdit)sender).Checked;
		}

        /// <summary>
        /// Setting EditValue fires visualizationTypePopupItem_EditValueChanged, which stores the
        /// clicked facility on the first visible dimension.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
		{
			SimpleButton button = (SimpleButton)sender;
			treeList.Focus();
			visualizationTypePopupItem.EditValue = button.Tag;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            this.treeList = new Quest.Toad.TreeList.ToadTreeList();
            this.columnColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.propertyGrid = new Quest.Toad.GlobalizedProperties.LivePropertyGrid();
            this.splitter = new NJFLib.Controls.CollapsibleSplitter();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.bar = new DevExpress.XtraBars.Bar();
            this.visualizationTypePopupItem = new DevExpress.XtraBars.BarEditItem();
            this.visualizationItemPopupContainerEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.visualizationItemPopupContainerEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // treeList
            // 
            this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.columnColumn});
            this.treeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeList.DragNodesMode = DevExpress.XtraTreeList.TreeListDragNodesMode.Advanced;
            this.helpTopicProvider.SetHelpFile(this.treeList, "");
            this.helpTopicProvider.SetHelpTopic(this.treeList, "");
            this.treeList.Location = new System.Drawing.Point(0, 29);
            this.treeList.Name = "treeList";
            this.treeList.OptionsBehavior.AllowIncrementalSearch = true;
            this.treeList.OptionsBehavior.AutoNodeHeight = false;
            this.treeList.OptionsBehavior.DragNodes = true;
            this.treeList.OptionsBehavior.Editable = false;
            this.treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.treeList.OptionsSelection.MultiSelect = true;
            this.treeList.OptionsView.ShowColumns = false;
            this.treeList.OptionsView.ShowHorzLines = false;
            this.treeList.OptionsView.ShowIndicator = false;
            this.treeList.OptionsView.ShowVertLines = false;
            this.treeList.RowHeight = 16;
            this.treeList.Size = new System.Drawing.Size(390, 342);
            this.treeList.TabIndex = 0;
            this.treeList.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Solid;
            this.treeList.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.treeList_CustomDrawNodeCell);
            this.treeList.DragOver += new System.Windows.Forms.DragEventHandler(this.treeList_DragOver);
            this.treeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeList_FocusedNodeChanged);
            this.treeList.BeforeDragNode += new DevExpress.XtraTreeList.BeforeDragNodeEventHandler(this.treeList_BeforeDragNode);
            this.treeList.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeList_DragDrop);
            // 
            // columnColumn
            // 
            this.columnColumn.Caption = "Column";
            this.columnColumn.FieldName = "Column";
            this.columnColumn.Name = "columnColumn";
            this.columnColumn.Visible = true;
            this.columnColumn.VisibleIndex = 0;
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpTopicProvider.SetHelpFile(this.propertyGrid, "");
            this.helpTopicProvider.SetHelpTopic(this.propertyGrid, "");
            this.propertyGrid.Location = new System.Drawing.Point(0, 380);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid.Size = new System.Drawing.Size(390, 228);
            this.propertyGrid.TabIndex = 1;
            // 
            // splitter
            // 
            this.splitter.AnimationDelay = 20;
            this.splitter.AnimationStep = 20;
            this.splitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.splitter.ControlToHide = this.propertyGrid;
            this.splitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter.ExpandParentForm = false;
            this.helpTopicProvider.SetHelpFile(this.splitter, "");
            this.helpTopicProvider.SetHelpTopic(this.splitter, "");
            this.splitter.HotColor = System.Drawing.Color.Lavender;
            this.splitter.Location = new System.Drawing.Point(0, 371);
            this.splitter.Name = "label2";
            this.splitter.TabIndex = 2;
            this.splitter.TabStop = false;
            this.splitter.UseAnimations = false;
            this.splitter.VisualStyle = NJFLib.Controls.VisualStyles.Mozilla;
            // 
            // barManager
            // 
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.visualizationTypePopupItem});
            this.barManager.MaxItemId = 5;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.visualizationItemPopupContainerEdit});
            // 
            // bar
            // 
            this.bar.BarName = "Tools";
            this.bar.DockCol = 0;
            this.bar.DockRow = 0;
            this.bar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.visualizationTypePopupItem)});
            this.bar.OptionsBar.AllowQuickCustomization = false;
            this.bar.OptionsBar.DisableClose = true;
            this.bar.OptionsBar.DrawDragBorder = false;
            this.bar.OptionsBar.UseWholeRow = true;
            this.bar.Text = "Tools";
            // 
            // visualizationTypePopupItem
            // 
            this.visualizationTypePopupItem.Caption = "barEditItem1";
            this.visualizationTypePopupItem.Edit = this.visualizationItemPopupContainerEdit;
            this.visualizationTypePopupItem.Id = 4;
            this.visualizationTypePopupItem.Name = "visualizationTypePopupItem";
            this.visualizationTypePopupItem.Width = 150;
            // 
            // visualizationItemPopupContainerEdit
            // 
            this.visualizationItemPopupContainerEdit.AutoHeight = false;
            this.visualizationItemPopupContainerEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.visualizationItemPopupContainerEdit.Name = "visualizationItemPopupContainerEdit";
            this.visualizationItemPopupContainerEdit.PopupSizeable = false;
            this.visualizationItemPopupContainerEdit.ShowPopupCloseButton = false;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(390, 29);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 608);
            this.barDockControlBottom.Size = new System.Drawing.Size(390, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 29);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 579);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
            this.barDockControlRight.Location = new System.Drawing.Point(390, 29);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 579);
            // 
            // VisualizationSetupControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeList);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "VisualizationSetupControl";
            this.Size = new System.Drawing.Size(390, 608);
            ((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.visualizationItemPopupContainerEdit)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Quest.Toad.WebBrowser.IHistoryControl HistoryControl
		{
			// Write-only; one history control is shared by the back and forward buttons.
			set
			{ 
				backwardItem.HistoryControl = forwardItem.HistoryControl = value;
			}
		}

		/// <summary>
		/// Both handlers are removed so that neither the document's star schema nor the object
		/// shown in the grid keeps calling back into a disposed control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
            Notification.NotificationManager.RemoveSubscriber(this);
			if (disposing)
			{
				visualizationContainer.Dispose();
				if (document != null)
				{
					document.StarSchema.RefreshDone -= new EventHandler(document_RefreshDone);
				}
                GlobalizedObject new_object = (GlobalizedObject)propertyGrid.SelectedObject;
                if (new_object != null)
				{
					new_object.PropertiesUpdated -= new EventHandler(columnObject_PropertiesUpdated);
				}
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Reflects the popup checkbox at the moment of the call; no event is raised when it
        /// changes.
        /// </summary>
        public bool CascadeTypes { get { return cascadeChartType; } }

		// The document that we are setting up.
		public VisualizationDocument Document
		{
			get { return document; }
			set
			{
				// The old document's RefreshDone handler is removed first, so a refresh that
				// finishes late cannot raise DocumentChanged for a document that is no longer
				// shown. When the new schema is alive, DocumentChanged is raised later by
				// document_RefreshDone; otherwise it is raised at once with a null column.
				if (document != value)
				{
					if (document != null)
					{
						document.StarSchema.RefreshDone -= new EventHandler(document_RefreshDone);
					}
					document = value;
					// UpdateNodes clears the column nodes and, when document is null, adds none.
					UpdateNodes(null);
					if (document != null && document.StarSchema.IsAlive)
					{
						document.StarSchema.RefreshDone += new EventHandler(document_RefreshDone);
					}
					else
					{
						VisualizationDocumentChangedHandler vdc = (VisualizationDocumentChangedHandler)Events[DocumentChangedEvent];
						if (vdc != null)
						{
							vdc(document, new VisualizationDocumentChangedArgs(null));
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the column nodes from document.Columns in list order. Each dimension becomes a
		/// child of the previous dimension, forming a drill-down chain. Example: columns D1, M1,
		/// D2, U give D1 under Dimensions, M1 under Measurements, D2 under D1 and U under Unused
		/// Columns. The second cell holds the column's position in the list.
		/// </summary>
		private void UpdateNodes(ColumnObject selObj)
		{
			int id = 0;
			dimensionNode.Nodes.Clear();
			measurementNode.Nodes.Clear();
			unusedNode.Nodes.Clear();
			// The display node is updated before the null check, so it is shown or hidden
			// correctly even when no document is set.
			displayNode.Tag = displayOptions;
			displayNode.Visible = (displayOptions != null);
			TreeListNode parent = dimensionNode;
			if (document == null)
			{
				return;
			}
			foreach (ColumnObject column in document.Columns)
			{
				TreeListNode t;
				switch (column.ColumnType)
				{
					case ColumnTypeEnum.Dimension: t = parent; break;
					case ColumnTypeEnum.Measurement: t = measurementNode; break;
					default: t = unusedNode; break;
				}
				TreeListNode n = treeList.AppendNode(new object[] { column.Caption, id++ }, t, column);
				if (column.ColumnType == ColumnTypeEnum.Dimension)
				{
					parent = n;
				}
				t.Expanded = true;
				var col = n.Tag as ColumnObject;
				// The image is chosen by data type; string columns get one image as dimensions and
				// another in any other role.
				int imgidx = 157;
				if (col != null)
				{
					if (col.ColumnDataType == ColumnDatatypeEnum.DateTime)
					{
						imgidx = 729;
					}
					else if (col.ColumnDataType == ColumnDatatypeEnum.None)
					{
						imgidx = 728;
					}
					else if (col.ColumnDataType == ColumnDatatypeEnum.Numerical)
					{
						imgidx = 731;
					}
					else if (col.ColumnDataType == ColumnDatatypeEnum.String)
					{
						if (col.ColumnType == ColumnTypeEnum.Dimension)
						{
							imgidx = 730;
						}
						else
						{
							imgidx = 732;
						}
					}
				}
				n.ImageIndex = n.SelectImageIndex = imgidx;
				// Restores focus to the given column after the rebuild; a null selObj leaves the
				// focus wherever the tree puts it.
				if (selObj == column)
				{
					treeList.FocusedNode = n;
				}
			}
		}

		/// <summary>
		/// Walks the columns in document order and collects visible dimensions until the output's
		/// maximum is reached. Example: with a maximum of 2 and visible dimensions A, B and C,
		/// visibleDimensions becomes {A, B}. A maximum of 0 or less never reaches 0 after
		/// decrementing, so every visible dimension is collected.
		/// </summary>
		public void UpdateCurrentDimensions(VisualizationDocument document, IVisualizationOutput output, GlobalizedObject displayOptions)
		{
            int max_dimensions = output.MaximumDimensions(document);
            // We need the original max_dimension value to get the outputs icons.
            int check_max_dimensions = max_dimensions;
            visibleDimensions.Clear();
			foreach (ColumnObject c in document.Columns)
			{
                if (c.Visible && c.ColumnType == ColumnTypeEnum.Dimension)
                {
                    // This holds only before the first decrement, so only the first visible
                    // dimension's VisualizationFacility sets the popup. The handler is detached
                    // around the assignment so that showing the value does not write it back.
                    if (check_max_dimensions == max_dimensions)
                    {
                        visualizationTypePopupItem.EditValueChanged -= new EventHandler(visualizationTypePopupItem_EditValueChanged);
                        visualizationTypePopupItem.EditValue = new VisualizerItem(FacilityFactory.GetFacility(c.VisualizationFacility));
                        visualizationTypePopupItem.EditValueChanged += new EventHandler(visualizationTypePopupItem_EditValueChanged);
                    }
                    visibleDimensions.Add(c.ColumnName);
                    --max_dimensions;
                    if( max_dimensions == 0 )
                        break;
                }
			}
            // The old options object is unhooked here. The new one is hooked only when its node
            // gains focus, and treeList_FocusedNodeChanged is re-run below when that node already
            // has focus.
            if (this.displayOptions != null)
			{
				this.displayOptions.PropertiesUpdated -= new EventHandler(columnObject_PropertiesUpdated);
			}
            this.displayOptions = displayOptions;
            displayColumn = document.VisualizedColumn;
			displayNode.Tag = displayOptions;
			displayNode.Visible = (displayOptions != null);
			if (displayNode.Focused)
			{
				treeList_FocusedNodeChanged(this, new FocusedNodeChangedEventArgs(displayNode, displayNode));
			}
			// Redraws the tree so that the bold state follows the new visibleDimensions.
			treeList.Refresh();
		}

		/// <summary>
		/// Returns null when the grid shows the display options or when a root node is focused.
		/// </summary>
		public ColumnObject SelectedColumn
		{
			get
			{
                return propertyGrid.SelectedObject as ColumnObject;
			}
		}

		/// <summary>
		/// Holds the pending asynchronous DimensionChanged call. A new call is posted only after
		/// the previous one has completed, so rapid focus changes raise at most one outstanding
		/// event.
		/// </summary>
		private IAsyncResult dimensionChangedSignal;
		/// <summary>
		/// Moves the PropertiesUpdated subscription from the object previously in the grid to the
		/// newly focused node's Tag, so only the displayed object reports edits. Root nodes other
		/// than the display node have no Tag and clear the grid.
		/// </summary>
		private void treeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			TreeListNode node = e.Node;
            GlobalizedObject old_object = (GlobalizedObject)propertyGrid.SelectedObject;
			if (old_object != null)
			{
				old_object.PropertiesUpdated -= new EventHandler(columnObject_PropertiesUpdated);
			}
			if (node != null)
			{
				propertyGrid.SelectedObject = node.Tag;
			}
			else
			{
                propertyGrid.SelectedObject = null;
			}
            old_object = propertyGrid.SelectedObject as GlobalizedObject;
			if (old_object != null)
			{
				old_object.PropertiesUpdated += new EventHandler(columnObject_PropertiesUpdated);
				ColumnObject c = old_object as ColumnObject;
				if (c != null)
				{
					if (c.ColumnType == ColumnTypeEnum.Dimension && DimensionChanged != null)
					{
						if (dimensionChangedSignal == null || dimensionChangedSignal.IsCompleted)
						{
							dimensionChangedSignal = Util.Global.BeginInvoke(DimensionChanged, new object[] { this, EventArgs.Empty });
						}
					}
				}
			}
		}

		/// <summary>
		/// An edit to displayOptions is reported as a change to displayColumn, the document's
		/// visualized column recorded by the last UpdateCurrentDimensions. Senders that are not a
		/// ColumnObject are reported with a null column.
		/// </summary>
		private void columnObject_PropertiesUpdated(object sender, EventArgs e)
		{
			if (sender == displayOptions)
			{
				sender = displayColumn;
			}
			VisualizationDocumentChangedHandler vdc = (VisualizationDocumentChangedHandler)Events[DocumentChangedEvent];
			if (vdc != null)
			{
				vdc(document, new VisualizationDocumentChangedArgs(sender as ColumnObject));
			}
		}

		/// <summary>
		/// Only nodes that carry a ColumnObject with a data type other than None can move. This
		/// excludes every root node and any column whose type is None.
		/// </summary>
		private static bool ValidNodeForMove(TreeListNode node)
		{
			ColumnObject column = node.Tag as ColumnObject;
			if (column == null)
			{
				return false;
			}
			if (column.ColumnDataType == ColumnDatatypeEnum.None)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Dragging starts when at least one selected node or the dragged node itself is movable;
		/// ValidNodeForMove filters out the other nodes again on drop.
		/// </summary>
		private void treeList_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
		{
            bool canDrag = false;
            foreach (TreeListNode node in this.treeList.Selection)
            {
                canDrag |= ValidNodeForMove(node);
            }
            canDrag |= ValidNodeForMove(e.Node);
            e.CanDrag = canDrag;
		}

		/// <summary>
		/// Posted through BeginInvoke from the drop handler, so the tree is rebuilt only after the
		/// drag operation has finished; focus then returns to the given column.
		/// </summary>
		private void afterAfterDrag(object sender, NodeEventArgs e)
		{
			// Any column will do when setting things up for multiple columns.
			UpdateNodes((ColumnObject)e.Node.Tag);

		}

		/// <summary>
		/// Takes the source column out of document.Columns and sets its ColumnType from the target.
		/// The type becomes Measurement for a measurement column, the Measurements root or a direct
		/// child of that root, and NotIncluded for the unused equivalents; any other target makes
		/// it a Dimension. The column is then inserted right after the target column, or at index 0
		/// when the target has no column. Example: a drop on the Unused Columns root gives
		/// NotIncluded at index 0.
		/// </summary>
		private void dropNode(TreeListNode sourceNode, TreeListNode targetNode)
		{
			ColumnObject sourceObj = sourceNode.Tag as ColumnObject;
			ColumnObject targetObj = targetNode.Tag as ColumnObject;
			if (sourceObj != null)
			{
				document.Columns.Remove(sourceObj);
				if (targetObj != null &&
					targetObj.ColumnType == ColumnTypeEnum.Measurement ||
					targetObj == null &&
					(targetNode == measurementNode || targetNode.ParentNode == measurementNode))
				{
					sourceObj.ColumnType = ColumnTypeEnum.Measurement;
					sourceObj.OnPropertiesUpdated(sourceObj, EventArgs.Empty);
				}
				else if (targetObj != null && targetObj.ColumnType == ColumnTypeEnum.NotIncluded ||
					targetObj == null &&
					(targetNode == unusedNode || targetNode.ParentNode == unusedNode))
				{
					sourceObj.ColumnType = ColumnTypeEnum.NotIncluded;
					sourceObj.OnPropertiesUpdated(sourceObj, EventArgs.Empty);
				}
				else
				{
					sourceObj.ColumnType = ColumnTypeEnum.Dimension;
					sourceObj.OnPropertiesUpdated(sourceObj, EventArgs.Empty);
				}
				// IndexOf runs after the source was removed, so the computed slot is correct even
				// when the source stood before the target.
				if (targetObj != null)
				{
					int loc = document.Columns.IndexOf(targetObj);
					document.Columns.Insert(loc + 1, sourceObj);
				}
				else
				{
					document.Columns.Insert(0, sourceObj);
				}
			}
		}

		/// <summary>
		/// Collects the movable selected nodes plus the dragged node without duplicates. They are
		/// sorted by visible position so the on-screen order is kept, and each collapsed node
		/// brings along its hidden descendants.
		/// </summary>
		private void treeList_DragDrop(object sender, DragEventArgs e)
		{
          Point screen_p = treeList.PointToClient(new Point(e.X,e.Y));
            List<TreeListNode> multiplenodes = new List<TreeListNode>();
            foreach( TreeListNode node in treeList.Selection )
            {
                if(ValidNodeForMove(node))
                {
                    multiplenodes.Add(node);
                }
            }
			TreeListNode selectedNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            if (ValidNodeForMove(selectedNode) && !multiplenodes.Contains(selectedNode))
            {
            multiplenodes.Add(selectedNode);
            }
			TreeListNode targetNode = treeList.CalcHitInfo(screen_p).Node;
			if (targetNode != null && multiplenodes.Count > 0)
			{
                List<TreeListNode> sortedNodes = new List<TreeListNode>(from l in multiplenodes orderby treeList.GetVisibleIndexByNode(l) select l);
                List<TreeListNode> sourceNodes = new List<TreeListNode>();
                foreach (TreeListNode node in sortedNodes)
                {
                    sourceNodes.Add(node);
                    if (!node.Expanded)
                        processChildren(sourceNodes,node);
                }
                if (checkIfDragIsValid(sourceNodes, targetNode))
                {
                    // Each dropped node becomes the target for the next one, so the group lands
                    // consecutively. Example: dropping A then B onto X gives X, A, B.
                    foreach (TreeListNode node in sourceNodes)
                    {
                        dropNode(node, targetNode);
                        targetNode = node;
                    }
                }
                document.ColumnMoved = true;
                // The rebuild is deferred, and focus goes to the dragged node's column, or to the
                // first collected node's column when there is no dragged node.
                Global.BeginInvoke(new NodeEventHandler(afterAfterDrag), new object[] { this, new NodeEventArgs(selectedNode ?? multiplenodes[0]) });
                VisualizationDocumentChangedHandler vdc = (VisualizationDocumentChangedHandler)Events[DocumentChangedEvent];
                if (vdc != null)
                {
                    vdc(document, new VisualizationDocumentChangedArgs(null));
                }
			}
		}

        /// <summary>
        /// Appends every descendant depth-first, parent before children. With nested dimensions,
        /// this carries the whole drill-down chain below a collapsed node.
        /// </summary>
        private void processChildren(List<TreeListNode> sortedNodes, TreeListNode parent)
        {
            if (parent.HasChildren)
            {
                foreach (TreeListNode child in parent.Nodes)
                {
                    sortedNodes.Add(child);
                    processChildren(sortedNodes, child);
                }
            }
        }

        /// <summary>
        /// Refuses to put DateTime or String columns into measurements, whether the target is a
        /// measurement column or the Measurements root (Id 2). It also refuses drops onto the
        /// display root (Id 0) and allows every other combination.
        /// </summary>
        private bool checkIfDragIsValid(List<TreeListNode> sortedNodes, TreeListNode targetNode)
        {
            ColumnObject col;
            ColumnObject targetCol = targetNode.Tag as ColumnObject;
            if (targetCol != null && targetCol.ColumnType == ColumnTypeEnum.Measurement)
            {
                foreach (TreeListNode node in sortedNodes)
                {
                    col = node.Tag as ColumnObject;
                    if (col.ColumnDataType == ColumnDatatypeEnum.DateTime || col.ColumnDataType == ColumnDatatypeEnum.String)
                        return false;
                }
                return true;
            }
            else if (targetCol == null && targetNode.Id == 2) // Measurement Node
            {
                foreach (TreeListNode node in sortedNodes)
                {
                    col = node.Tag as ColumnObject;
                    if (col.ColumnDataType == ColumnDatatypeEnum.DateTime || col.ColumnDataType == ColumnDatatypeEnum.String)
                        return false;
                }
                return true;
            }
            else if (targetCol == null && targetNode.Id == 0)  // Root Node
            {
                return false;
            }
            return true;
        }

		/// <summary>
		/// Shows a move cursor over any node except the dragged node itself and the display root.
		/// The target is taken from the current mouse position.
		/// </summary>
		private void treeList_DragOver(object sender, DragEventArgs e)
		{
			TreeListNode node = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
			Point p = treeList.PointToClient(Control.MousePosition);
			TreeListNode targetNode = treeList.CalcHitInfo(p).Node;
			if (node != null &&
                targetNode != null &&
                (node != targetNode) &&
                targetNode.Id != 0)
			{
				e.Effect = DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Acts once per subscription: it removes itself and then raises DocumentChanged with a
		/// null column. RefreshSchema and the Document setter subscribe it again when needed.
		/// </summary>
		private void document_RefreshDone(object sender, EventArgs e)
		{
			if (document != null)
			{
				document.StarSchema.RefreshDone -= new EventHandler(document_RefreshDone);
				VisualizationDocumentChangedHandler vdc = (VisualizationDocumentChangedHandler)Events[DocumentChangedEvent];
				if (vdc != null)
				{
					vdc(document, new VisualizationDocumentChangedArgs(null));
				}
			}
		}

		/// <summary>
		/// Stores the chosen facility's path on the first dimension column, in document order,
		/// whose name is in visibleDimensions. It then reports that as an edit of the column;
		/// nothing is stored when no such column exists.
		/// </summary>
		private void visualizationTypePopupItem_EditValueChanged(object sender, EventArgs e)
		{
            VisualizerItem visualizerItem = visualizationTypePopupItem.EditValue as VisualizerItem;
            if (visualizerItem != null && document != null)
            {
                 ColumnObject col = (from c in document.Columns
                                                 where c.ColumnType == ColumnTypeEnum.Dimension && visibleDimensions.Contains(c.ColumnName)
                                                 select c).FirstOrDefault();
                if( col != null )
                {
                col.VisualizationFacility = visualizerItem.Facility.Path;
                columnObject_PropertiesUpdated(col,EventArgs.Empty);
                }
            }
		}

		// Called when the document says they need to get re-queried.
		public void RefreshSchema()
		{
			// Builds parallel arrays that keep document order. Dimensions are included when they
			// are visible or marked Range, and each specification is forced visible. Measurements
			// are always included, each with its MeasurementType.
			List<FastColumn> dimensions = new List<FastColumn>();
			List<DimensionSpecification> dimensionSpecifications = new List<DimensionSpecification>();
            List<FastColumn> measurements = new List<FastColumn>();
            List<MeasurementTypeEnum> measurementSpecifications = new List<MeasurementTypeEnum>();
			foreach (ColumnObject c in document.Columns)
			{
				if (c.ColumnType == ColumnTypeEnum.Dimension)
				{
					if (c.Visible || c.Range)
					{
						dimensions.Add(c.GetFastColumn(document.StarSchema));
						DimensionSpecification ds = c.GetDimensionSpecification(true);
						ds.Visible = true;
						dimensionSpecifications.Add(ds);
					}
				}
				else if (c.ColumnType == ColumnTypeEnum.Measurement)
				{
					measurements.Add(c.GetFastColumn(document.StarSchema));
                    measurementSpecifications.Add(c.MeasurementType);
				}
			}
			document.StarSchema.SetDimensions(dimensions.ToArray(), dimensionSpecifications.ToArray());
			document.StarSchema.SetMeasurements(measurements.ToArray(), measurementSpecifications.ToArray());
			document.StarSchema.Refresh();
			document.StarSchema.RefreshDone -= new EventHandler(document_RefreshDone); // Otherwise we may get multiple events.
			document.StarSchema.RefreshDone += new EventHandler(document_RefreshDone);
		}

		internal void RefreshPropertyGrid()
		{
			propertyGrid.Refresh();
		}

		/// <summary>
		/// Visible dimensions are drawn in bold over the normal background; setting Handled stops
		/// the default drawing of that cell.
		/// </summary>
		private void treeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
		{
			var col = e.Node.Tag as ColumnObject;
			if (col != null && visibleDimensions.Contains(col.ColumnName))
			{
				e.Graphics.FillRectangle(e.Appearance.GetBackBrush(e.Cache), e.Bounds);
				e.Graphics.DrawString( e.CellText,  new System.Drawing.Font( e.Appearance.Font, System.Drawing.FontStyle.Bold),
									   e.Appearance.GetForeBrush(e.Cache), e.Bounds, e.Appearance.GetStringFormat() );
				e.Handled = true;
			}
		}

        #region "LazyIdle Implementation. For Drilldown History"
        /// <summary>
        /// Runs on idle notifications and updates both drill-down history buttons.
        /// </summary>
        public void LazyIdle(object sender, EventArgs args)
        {
            ActionHistoryItem.ShowHistoryIdle(forwardItem);
            ActionHistoryItem.ShowHistoryIdle(backwardItem);
        }
        #endregion
	}
}
