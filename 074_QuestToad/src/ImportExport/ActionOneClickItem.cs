/*
 * Builds a toolbar split button that exports data, with a drop-down menu of related export
 * targets. The format type given to the constructor sets the button's caption, image and hint, and
 * which export runs when the button itself is clicked. It also decides which entries fill the
 * drop-down. The menu is built lazily, the first time it is about to pop up, or earlier when
 * IsMasterDetail needs its entries. Every menu entry stores its FileFormatType in Tag, and one
 * shared handler turns that tag into a call on OneClickActions. IsMasterDetail and
 * IsCloudConnection switch the button or its entries on and off according to the data being
 * exported.
 */
using System.ComponentModel;
using Quest.Toad.ActionManagement;
using Quest.Toad.Util;
using Quest.Toad.Map;
using Quest.Toad.Trl;
using DevExpress.XtraBars;


namespace Quest.Toad.ImportExport
{
	
	/// <summary>
	/// A toolbar item created only through the static Create methods, because the constructor is
	/// private. GetUIActionEntry returns the action entry it was built with.
	/// </summary>
	public sealed class ActionOneClickItem : BarButtonItem, IActionControl
	{
		/// <summary>
		/// The action entry passed in at construction; this class only stores it and returns it
		/// from GetUIActionEntry.
		/// </summary>
		private UIActionEntry entry;
		/// <summary>
		/// The drop-down attached to this button. It starts empty and both populate methods and the
		/// IsMasterDetail setter fill it; an empty ItemLinks collection is what marks it as not yet
		/// built.
		/// </summary>
		private PopupMenu menu;
        /// <summary>
        /// The format this button was created for. It chooses the caption in the constructor, the
        /// menu layout in PopulateData, the export run on a direct click, and which rules the two
        /// property setters apply.
        /// </summary>
        private FileFormatType baseFormatType;
		/// <summary>
		/// Backing value for IsMasterDetail; it only changes when the item is not a submenu
		/// control.
		/// </summary>
		private bool isMasterDetail;
		/// <summary>
		/// Backing value for IsCloudConnection; it is stored for every format, but it only changes
		/// the Enabled state of ExcelInstanceQuery buttons.
		/// </summary>
		private bool isCloudConnection;
		/// <summary>
		/// True for CreateSubMenuControl items. It picks the nested-submenu layout and makes the
		/// IsMasterDetail setter do nothing.
		/// </summary>
		private bool submenu;

        /// <summary>
        /// The base constructor is given a null caption, and the switch below sets one. The format
        /// is stored both in Tag, which DoRootAction reads, and in baseFormatType, which the
        /// handlers and setters read.
        /// </summary>
        private ActionOneClickItem(FileFormatType formatType, UIActionEntry entry, BarManager manager, bool subMenu) : base(manager, null)
		{
			this.submenu = subMenu;
			base.Tag = formatType;
			this.baseFormatType = formatType;
            // Only the five formats used by the factories have a case. Any other value leaves the
            // caption, image and hint unset.
            switch (baseFormatType)
            {
                case FileFormatType.ExcelFile:
                // Undefined is the format of the "all" and submenu controls, and it looks like the
                // Excel File button; DoAction likewise exports to an Excel file for it.
                case FileFormatType.Undefined:
		            Caption = Global.GetString(typeof(ActionOneClickItem), "Excel File");
		            ImageIndex = 467;
		            Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to an Excel file");
		            break;

                case FileFormatType.ExcelInstance:
		            Caption = Global.GetString(typeof(ActionOneClickItem), "Excel Instance");
		            ImageIndex = 468;
		            Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to a new Excel instance");
		            break;

                case FileFormatType.ExcelInstancePivot:
		            Caption = Global.GetString(typeof(ActionOneClickItem), "Excel Instance Pivot Table");
		            ImageIndex = 469;
		            Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to a new Excel instance and start a pivot table");
		            break;

                case FileFormatType.ExcelInstanceQuery:
		            Caption = Global.GetString(typeof(ActionOneClickItem), "Excel Instance Linked Query");
		            ImageIndex = 470;
		            Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to a new Excel instance as a query");
		            break;

                case FileFormatType.ExcelInstanceColumnChart:
		            Caption = Global.GetString(typeof(ActionOneClickItem), "Excel Instance Chart");
		            ImageIndex = 753;
		            Hint = Global.GetString(typeof(ActionOneClickItem), "Export data and chart to an Excel instance");
		            break;
            }
			

			// Both branches create the same kind of popup and differ only in the handler that
			// fills it, so one control never mixes the flat and the nested layout.
			if (subMenu)
			{
				this.menu = new PopupMenu();
				menu.BeforePopup +=submenu_BeforePopup;
			}
			else
			{
				this.menu = new PopupMenu();
				menu.BeforePopup +=menu_BeforePopup;
			}
			this.entry = entry;
			// The caption shows only when the item sits in a menu. DropDown style with
			// ActAsDropDown false makes a split button: clicking the main part raises ItemClick,
			// and the arrow opens the menu.
			PaintStyle = BarItemPaintStyle.CaptionInMenu;
			ButtonStyle = BarButtonStyle.DropDown;
			ActAsDropDown = false;
			DropDownControl = menu;
			ItemClick +=ActionOneClickItem_ItemClick;
		}

		/// <summary>
		/// Lazy builder for the flat menu. Because of the count check below, entries are added
		/// once, however many times the menu opens.
		/// </summary>
		void menu_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A non-empty menu was built by an earlier popup or by the IsMasterDetail setter.
			// Rebuilding it would add the entries a second time and would undo the Enabled states
			// that setter applied.
			if (menu.ItemLinks.Count > 0) return;
			PopulateData(baseFormatType);
		}

		/// <summary>
		/// Same lazy, build-once rule as menu_BeforePopup, but for the nested layout used by
		/// submenu controls.
		/// </summary>
		void submenu_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (menu.ItemLinks.Count > 0) return;
			PopulateSubMenuData(baseFormatType);
		}

		/// <summary>
		/// A click on the main part of the split button runs the export for the button's own
		/// format, without opening the menu.
		/// </summary>
		void ActionOneClickItem_ItemClick(object sender, ItemClickEventArgs e)
		{
            DoAction(baseFormatType);
		}

		/// <summary>
		/// Appends the entries that belong to one format group to the flat menu. Each entry carries
		/// its format in Tag and routes clicks to ClickedItem. Undefined calls this method again
		/// for four groups, so entries pile up in one menu. Visibility OnlyInRuntime keeps the
		/// generated entries out of design-time views.
		/// </summary>
		private void PopulateData(FileFormatType fileFormatType)
		{
		    string groupCaption = Global.GetString(typeof (ActionOneClickItem), "Existing instance at active cell");
            switch (fileFormatType)
            {
                case FileFormatType.ExcelFile:
                    {
                        BarButtonItem item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel File"), 467);
                        item.Tag = FileFormatType.ExcelFile;
                        item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to an Excel file");
                        item.ItemClick +=ClickedItem;
                        item.Visibility = BarItemVisibility.OnlyInRuntime;
                        menu.AddItem(item);

                        item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "CSV File"), 466);
                        item.Tag = FileFormatType.CommaSeperatedValues;
                        item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to a CSV file");
                        item.ItemClick +=ClickedItem;
                        item.Visibility = BarItemVisibility.OnlyInRuntime;
                        menu.AddItem(item);

                        item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "HTML File"), 465);
                        item.Tag = FileFormatType.HtmlTable;
                        item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to an HTML file");
                        item.ItemClick +=ClickedItem;
                        item.Visibility = BarItemVisibility.OnlyInRuntime;
                        // In the freeware edition the HTML entry is added but disabled. The
                        // IsMasterDetail setter keeps it disabled when it re-enables the other
                        // entries.
                        if (MapValidation.IsAnalystFreeware()) item.Enabled = false;
                        menu.AddItem(item);

                        break;
                    }
                case FileFormatType.ExcelInstance:
                    {
                        BarButtonItem item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Instance"), 468);
                        item.Tag = FileFormatType.ExcelInstance;
                        item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to a new Excel instance");
                        item.ItemClick +=ClickedItem;
                        item.Visibility = BarItemVisibility.OnlyInRuntime;
                        menu.AddItem(item);

                            // The two entries that export to an existing Excel instance are
                            // disabled in the freeware edition. The plain new-instance entry above
                            // stays enabled.
                            item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Instance at active cell"), 471);
                        item.Tag = FileFormatType.ExcelInstanceActive;
                        item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to an existing Excel instance at the active cell");
                        item.ItemClick +=ClickedItem;
                        item.Visibility = BarItemVisibility.OnlyInRuntime;
                        if (MapValidation.IsAnalystFreeware()) item.Enabled = false;
                        menu.AddItem(item);

                            item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Instance in new sheet"), 468);
                        item.Tag = FileFormatType.ExcelInstanceActiveNewSheet;
                        item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to an existing Excel instance in new sheet");
                        item.ItemClick +=ClickedItem;
                        item.Visibility = BarItemVisibility.OnlyInRuntime;
                        if (MapValidation.IsAnalystFreeware()) item.Enabled = false;
                        menu.AddItem(item);

                        break;
                    }
                case FileFormatType.ExcelInstancePivot:
                    {
                        BarButtonItem item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Pivot Table"), 469);
                        item.Tag = FileFormatType.ExcelInstancePivot;
                        item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to a new Excel instance and start a pivot table");
                        item.ItemClick +=ClickedItem;
                        item.Visibility = BarItemVisibility.OnlyInRuntime;
                        menu.AddItem(item);

                            item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Pivot Table at active cell"), 469);
                        item.Tag = FileFormatType.ExcelInstancePivotActive;
                        item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to an existing Excel instance at the active cell with a pivot table");
                        item.ItemClick +=ClickedItem;
                        item.Visibility = BarItemVisibility.OnlyInRuntime;
                        menu.AddItem(item);

                        break;
                    }
                case FileFormatType.ExcelInstanceQuery:
                    {
                        BarButtonItem item =
                            new BarButtonItem(
                                Manager,
                                Global.GetString(typeof (ActionOneClickItem), "Excel Linked Query"),
                                470);
                        item.Tag = FileFormatType.ExcelInstanceQuery;
                        item.Hint =
                            Global.GetString(typeof (ActionOneClickItem), "Export data to a new Excel instance as a query");
                        item.ItemClick += ClickedItem;
                        item.Visibility = BarItemVisibility.OnlyInRuntime;
                        menu.AddItem(item);

                        item = new BarButtonItem(Manager,
                                                 Global.GetString(typeof (ActionOneClickItem),
                                                                  "Excel Linked Query at active cell"),
                                                 470);
                        item.Tag = FileFormatType.ExcelInstanceQueryActive;
                        item.Hint =
                            Global.GetString(typeof (ActionOneClickItem),
                                             "Export data to an existing Excel instance as a query");
                        item.ItemClick += ClickedItem;
                        item.Visibility = BarItemVisibility.OnlyInRuntime;
                        menu.AddItem(item);

                        item = new BarButtonItem(Manager,
                                                 Global.GetString(typeof (ActionOneClickItem),
                                                                  "Excel Linked Query with pivot table"),
                                                 470);
                        item.Tag = FileFormatType.ExcelInstanceQueryPivot;
                        item.Hint =
                            Global.GetString(typeof (ActionOneClickItem),
                                             "Export data to a new Excel instance as a query with a pivot table");
                        item.ItemClick += ClickedItem;
                        item.Visibility = BarItemVisibility.OnlyInRuntime;
                        menu.AddItem(item);

                        item = new BarButtonItem(Manager,
                                                 Global.GetString(typeof (ActionOneClickItem),
                                                                  "Excel Linked Query at active cell with pivot table"),
                                                 470);
                        item.Tag = FileFormatType.ExcelInstanceQueryPivotActive;
                        item.Hint =
                            Global.GetString(typeof (ActionOneClickItem),
                                             "Export data to an existing Excel instance as a query at the active cell with a pivot table");
                        item.ItemClick += ClickedItem;
                        item.Visibility = BarItemVisibility.OnlyInRuntime;
                        menu.AddItem(item);

                        break;
                    }
                case FileFormatType.ExcelInstanceColumnChart:
                    {
                        BarButtonItem item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Column Chart"), 753);
                        item.Tag = FileFormatType.ExcelInstanceColumnChart;
                        item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data and chart to an Excel instance");
                        item.ItemClick +=ClickedItem;
                        item.Visibility = BarItemVisibility.OnlyInRuntime;
                        if (MapValidation.IsAnalystFreeware()) item.Enabled = false;
                        menu.AddItem(item);

                        break;
                    }
                // Builds the combined menu by calling this method for four groups in turn; the
                // chart group is not included. For example, ExcelFile adds 3 links, then
                // ExcelInstance adds 3 more starting at index 3, Pivot adds 2 starting at index 6,
                // and Query adds 4 starting at index 8, giving 12 in all.
                case FileFormatType.Undefined:
                    PopulateData(FileFormatType.ExcelFile);
                    int firstcount = menu.ItemLinks.Count;
                    PopulateData(FileFormatType.ExcelInstance);
                    // Sets a separator before the first link of the group just added. firstcount
                    // was read before the call, so it is that link's index. This needs every
                    // nested call to add at least one link, or the index equals Count.
                    menu.ItemLinks[firstcount].BeginGroup = true;

                    firstcount = menu.ItemLinks.Count;
                    PopulateData(FileFormatType.ExcelInstancePivot);
                    menu.ItemLinks[firstcount].BeginGroup = true;

                    firstcount = menu.ItemLinks.Count;
                    PopulateData(FileFormatType.ExcelInstanceQuery);
                    menu.ItemLinks[firstcount].BeginGroup = true;
                    break;
            }

			//if no items added create static item saying that no more actions are available
			if (menu.ItemLinks.Count == 0)
			{
				// Reached only when baseFormatType matched no case above. In the Undefined case
				// the nested calls each find a non-empty menu, so none of them adds this entry.
				BarStaticItem item = new BarStaticItem();
				item.Caption = Global.GetString(typeof(ActionOneClickItem), "More actions not available");
				item.Manager = Manager;
                item.Visibility = BarItemVisibility.OnlyInRuntime;
				menu.AddItem(item);
			}
		}

		/// <summary>
		/// Builds the nested layout. Five top-level sub-items (file, instance, pivot, linked query,
		/// chart) are added to the menu, and each holds its own leaf buttons wired to ClickedItem.
		/// The layout is the same for every call. No freeware edition checks are applied in this
		/// layout.
		/// </summary>
		private void PopulateSubMenuData(FileFormatType fileFormatType)
		{
            string groupCaption = Global.GetString(typeof(ActionOneClickItem), "Existing instance at active cell");
            // Each sub-item is added to the menu before its leaf buttons are added to it, so the
            // top-level order is the order of these blocks.
            BarSubItem fileSubItem = new BarSubItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Export to Excel"), 467);
			menu.AddItem(fileSubItem);

			BarButtonItem item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel File"), 467);
            item.Tag = FileFormatType.ExcelFile;
            item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to an Excel file");
            item.ItemClick += ClickedItem;
            item.Visibility = BarItemVisibility.OnlyInRuntime;
            fileSubItem.AddItem(item);

            item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "CSV File"), 466);
            item.Tag = FileFormatType.CommaSeperatedValues;
            item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to a CSV file");
            item.ItemClick += ClickedItem;
            item.Visibility = BarItemVisibility.OnlyInRuntime;
            fileSubItem.AddItem(item);

            item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "HTML File"), 465);
            item.Tag = FileFormatType.HtmlTable;
            item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to an HTML file");
            item.ItemClick += ClickedItem;
            item.Visibility = BarItemVisibility.OnlyInRuntime;
            fileSubItem.AddItem(item);

		    BarSubItem instanceSubItem = new BarSubItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel instance"), 468);
			menu.AddItem(instanceSubItem);

            item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel instance"), 468);
            item.Tag = FileFormatType.ExcelInstance;
            item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to a new Excel instance");
            item.ItemClick += ClickedItem;
            item.Visibility = BarItemVisibility.OnlyInRuntime;
            instanceSubItem.AddItem(item);

            item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel instance at active cell"), 471);
            item.Tag = FileFormatType.ExcelInstanceActive;
            item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to an existing Excel instance at the active cell");
            item.ItemClick +=ClickedItem;
            item.Visibility = BarItemVisibility.OnlyInRuntime;
            instanceSubItem.AddItem(item);

                // This leaf exports to a new sheet of an existing instance; its Tag and hint
                // decide the export, not its caption.
                item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel instance"), 468);
            item.Tag = FileFormatType.ExcelInstanceActiveNewSheet;
            item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to an existing Excel instance in new sheet");
            item.ItemClick +=ClickedItem;
            item.Visibility = BarItemVisibility.OnlyInRuntime;
            instanceSubItem.AddItem(item);

		    BarSubItem pivotSubItem = new BarSubItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Pivot Table"), 469);
			menu.AddItem(pivotSubItem);

            item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Pivot Table"), 469);
            item.Tag = FileFormatType.ExcelInstancePivot;
            item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to a new Excel instance and start a pivot table");
            item.ItemClick += ClickedItem;
            item.Visibility = BarItemVisibility.OnlyInRuntime;
            pivotSubItem.AddItem(item);

            item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Pivot Table at active cell"), 469);
            item.Tag = FileFormatType.ExcelInstancePivotActive;
            item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to an existing Excel instance at the active cell with a pivot table");
            item.ItemClick +=ClickedItem;
            item.Visibility = BarItemVisibility.OnlyInRuntime;
            pivotSubItem.AddItem(item);

		    BarSubItem linkedQuerySubItem = new BarSubItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Linked Query"), 470);
			menu.AddItem(linkedQuerySubItem);

            item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Linked Query"), 470);
            item.Tag = FileFormatType.ExcelInstanceQuery;
            item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to a new Excel instance as a query");
            item.ItemClick += ClickedItem;
            item.Visibility = BarItemVisibility.OnlyInRuntime;
            linkedQuerySubItem.AddItem(item);

            item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Linked Query at active cell"), 470);
            item.Tag = FileFormatType.ExcelInstanceQueryActive;
            item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to an existing Excel instance as a query");
            item.ItemClick +=ClickedItem;
            item.Visibility = BarItemVisibility.OnlyInRuntime;
            linkedQuerySubItem.AddItem(item);

            item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Linked Query with pivot table"), 470);
            item.Tag = FileFormatType.ExcelInstanceQueryPivot;
            item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to a new Excel instance as a query with a pivot table");
            item.ItemClick += ClickedItem;
            item.Visibility = BarItemVisibility.OnlyInRuntime;
            linkedQuerySubItem.AddItem(item);

            item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Linked Query at active cell with pivot table"), 470);
            item.Tag = FileFormatType.ExcelInstanceQueryPivotActive;
            item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data to an existing Excel instance as a query at the active cell with a pivot table");
            item.ItemClick +=ClickedItem;
            item.Visibility = BarItemVisibility.OnlyInRuntime;
            linkedQuerySubItem.AddItem(item);

		    BarSubItem chartSubItem = new BarSubItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Instance Chart"), 753);
			menu.AddItem(chartSubItem);

            item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Column Chart"), 753);
            item.Tag = FileFormatType.ExcelInstanceColumnChart;
            item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data and column chart to an Excel instance");
            item.ItemClick += ClickedItem;
            item.Visibility = BarItemVisibility.OnlyInRuntime;
            chartSubItem.AddItem(item);

            // The pie-chart export is offered only in this nested layout; the flat menu and the
            // chart button offer only the column chart.
            item = new BarButtonItem(Manager, Global.GetString(typeof(ActionOneClickItem), "Excel Pie Chart"), 753);
            item.Tag = FileFormatType.ExcelInstancePieChart;
            item.Hint = Global.GetString(typeof(ActionOneClickItem), "Export data and chart to an Excel instance");
            item.ItemClick += ClickedItem;
            item.Visibility = BarItemVisibility.OnlyInRuntime;
            chartSubItem.AddItem(item);

			//if no items added create static item saying that no more actions are available
			if (menu.ItemLinks.Count == 0)
			{
				BarStaticItem item1 = new BarStaticItem();
				item1.Caption = Global.GetString(typeof(ActionOneClickItem), "More actions not available");
				item1.Manager = Manager;
                item1.Visibility = BarItemVisibility.OnlyInRuntime;
				menu.AddItem(item1);
			}

		}

		/// <summary>
		/// Shared click handler for every generated entry. The cast expects each entry's Tag to
		/// hold a FileFormatType, which every populate path sets.
		/// </summary>
		private void ClickedItem(object sender, ItemClickEventArgs e)
		{
	        DoAction((FileFormatType)e.Item.Tag);
		}

		/// <summary>
		/// Runs the export for the format stored in Tag by the constructor; ShowOptions uses this.
		/// </summary>
		internal void DoRootAction()
		{
			DoAction((FileFormatType)Tag);
		}

		/// <summary>
		/// Maps a format to the matching OneClickActions call. Undefined is handled like ExcelFile.
		/// A format with no case returns without doing anything.
		/// </summary>
		private static void DoAction(FileFormatType fileFormatType)
		{
			switch (fileFormatType)
			{
				case FileFormatType.ExcelFile:
                case FileFormatType.Undefined:
					// The cast to ITrl[] selects the overload of ExportToExcelFile that takes
					// ITrl[]; a bare null would not pick one overload. ExportToExcelInstance below
					// uses the same cast.
					OneClickActions.ExportToExcelFile(null, (ITrl[])null);
					return;
				case FileFormatType.CommaSeperatedValues:
					OneClickActions.ExportToCSVFile(null, null);
					return;
				case FileFormatType.HtmlTable:
					OneClickActions.ExportToHTMLFile(null, null);
					return;
				case FileFormatType.ExcelInstance:
					OneClickActions.ExportToExcelInstance(null, (ITrl[])null);
					return;
				case FileFormatType.ExcelInstanceActive:
					OneClickActions.ExportToExcelActive(null, null);
					return;
                case FileFormatType.ExcelInstanceActiveNewSheet:
                    OneClickActions.ExportToExcelActiveNewSheet(null, null);
                    return;
                case FileFormatType.ExcelInstancePivot:
					OneClickActions.ExportToExcelPivot();
					return;
				case FileFormatType.ExcelInstancePivotActive:
					OneClickActions.ExportToExcelPivotActive();
					return;
				case FileFormatType.ExcelInstanceQuery:
					OneClickActions.ExportToExcelQuery();
					return;
				case FileFormatType.ExcelInstanceQueryActive:
					OneClickActions.ExportToExcelQueryActive();
					return;
				case FileFormatType.ExcelInstanceQueryPivot:
					OneClickActions.ExportToExcelQueryPivot();
					return;
				case FileFormatType.ExcelInstanceQueryPivotActive:
					OneClickActions.ExportToExcelQueryPivotActive();
					return;
				case FileFormatType.ExcelInstanceColumnChart:
					OneClickActions.ExportToExcelInstanceColumnChart();
					return;
				case FileFormatType.ExcelInstancePieChart:
					OneClickActions.ExportToExcelInstancePieChart();
					return;
			}
		}

		/// <summary>
		/// The setter stores the value for every item, but only a button built for
		/// ExcelInstanceQuery changes state: true disables it and false enables it.
		/// </summary>
		internal bool IsCloudConnection
		{
			get
			{
				return this.isCloudConnection;
			}
			set
			{
				this.isCloudConnection = value;
			
				// The IsMasterDetail setter also changes Enabled on this format; false there
				// enables the button again, so the last setter called decides the final state.
				if (this.baseFormatType == FileFormatType.ExcelInstanceQuery)
				{
					if (this.isCloudConnection)
					{
						if (this.Enabled)
						{
							this.Enabled = false;
						}
					}
					else if (!this.isCloudConnection)
					{
						if (!this.Enabled)
						{
							this.Enabled = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Applies master-detail rules to the button and, for the Excel File format, to its menu
		/// entries. Submenu controls ignore the setter completely; the value is not even stored.
		/// </summary>
		internal bool IsMasterDetail
		{
			get
			{
				return this.isMasterDetail;
			}
			set
			{
				if (!this.submenu)
				{
					this.isMasterDetail = value;
					if (this.isMasterDetail)
					{
						switch (this.baseFormatType)
						{
							case FileFormatType.ExcelFile:
							{
							    // The menu is built here if it has never opened, so the per-entry
							    // states below can be set. BeforePopup then finds a non-empty menu
							    // and keeps these entries as they are.
							    if (menu.ItemLinks.Count == 0)
                                {
                                    PopulateData(baseFormatType);
                                }

								if (!this.Enabled)
								{
									this.Enabled = true;
								}

                                //only first item should be enabled
						        if (menu.ItemLinks.Count > 0)
						        {
						            menu.ItemLinks[0].Item.Enabled = true; //file item
						        }

                                // With isMasterDetail true, every entry after the first that is
                                // enabled gets disabled, so only the Excel File entry stays
                                // usable. For example, in a three-entry menu the CSV and HTML
                                // entries are turned off.
                                for (int i = 1; i < menu.ItemLinks.Count; i++)
                                {
                                  DevExpress.XtraBars.BarItemLink link = menu.ItemLinks[i];
                                  if (link.Item.Enabled == this.isMasterDetail)
                                  {
                                      link.Item.Enabled = !this.isMasterDetail;
                                  }
                                }

                                break;
							}
							
                            // For the query and pivot formats the whole button is disabled while
                            // master-detail is on, because Enabled is set to the opposite of
                            // isMasterDetail.
                            case FileFormatType.ExcelInstanceQuery:
                            case FileFormatType.ExcelInstancePivot:
							{
							    if (this.Enabled == this.isMasterDetail)
							    {
                                    this.Enabled = !this.isMasterDetail;
							    }
						        break;
							}
							
                            // Every other format, including Undefined, stays enabled under
                            // master-detail; the entries of the combined menu are not changed.
                            case FileFormatType.ExcelInstance:
                            default:
							{
								if (!this.Enabled)
								{
									this.Enabled = true;
								}
								
								break;
							}
						}
					}
					// Turning master-detail off enables the button for every format. For the Excel
					// File format it also restores the entries that the true branch disabled.
					if (!isMasterDetail)
					{
						if (!this.Enabled)
						{
							this.Enabled = true;
						}
                        // The menu is built here too if it has not been built yet, for the same
                        // reason as in the true branch.
                        if (baseFormatType == FileFormatType.ExcelFile)
                        {
                            if (menu.ItemLinks.Count == 0)
                            {
                                PopulateData(baseFormatType);
                            }

                            //all items should be enabled unless restricted by the edition
                            if (menu.ItemLinks.Count > 0)
                            {
                                menu.ItemLinks[0].Item.Enabled = true; //file item
                            }
                            for (int i = 1; i < menu.ItemLinks.Count; i++)
                            {
                                DevExpress.XtraBars.BarItemLink link = menu.ItemLinks[i];
                                // Entries are re-enabled, except that in freeware the HTML entry
                                // disabled by the edition check in PopulateData stays disabled
                                // after master-detail is cleared.
                                if (!link.Item.Enabled && (!MapValidation.IsAnalystFreeware() || !FileFormatType.HtmlTable.Equals(link.Item.Tag)))
                                {
                                    link.Item.Enabled = true;
                                }
                            }
                        }
					}
				}
			}
		}
		
		/// <summary>
		/// Creates the Excel File button. Its flat menu holds the Excel, CSV and HTML file entries.
		/// </summary>
		public static BarItem CreateFileControl(UIActionEntry entry, BarManager manager)
		{
			return new ActionOneClickItem(FileFormatType.ExcelFile, entry, manager, false);
		}

        /// <summary>
        /// Creates the combined button: it has the Excel File caption and action, and its flat menu
        /// holds four separated groups.
        /// </summary>
        public static BarItem CreateAllControl(UIActionEntry entry, BarManager manager)
        {
            return new ActionOneClickItem(FileFormatType.Undefined, entry, manager, false);
        }

		public static BarItem CreateInstanceControl(UIActionEntry entry, BarManager manager)
		{
			return new ActionOneClickItem(FileFormatType.ExcelInstance, entry, manager, false);
		}

		public static BarItem CreatePivotControl(UIActionEntry entry, BarManager manager)
		{
			return new ActionOneClickItem(FileFormatType.ExcelInstancePivot, entry, manager, false);
		}

		public static BarItem CreateQueryControl(UIActionEntry entry, BarManager manager)
		{
			return new ActionOneClickItem(FileFormatType.ExcelInstanceQuery, entry, manager, false);
		}

		public static BarItem CreateChartControl(UIActionEntry entry, BarManager manager)
		{
			return new ActionOneClickItem(FileFormatType.ExcelInstanceColumnChart, entry, manager, false);
		}

		/// <summary>
		/// Creates a button with the same Undefined format as the combined one, but its menu uses
		/// the nested layout and it ignores IsMasterDetail.
		/// </summary>
		public static BarItem CreateSubMenuControl(UIActionEntry entry, BarManager manager)
		{
			return new ActionOneClickItem(FileFormatType.Undefined, entry, manager, true);
		}

		/// <summary>
		/// Static click handler that can be attached to any bar item. It runs the root export only
		/// when the clicked item is an ActionOneClickItem and does nothing for other items.
		/// </summary>
		public static void ShowOptions(object sender, ItemClickEventArgs e)
		{
			var item = e.Item as ActionOneClickItem;
			if (item != null) item.DoRootAction();
		}

		/// <summary>
		/// Returns the action entry passed to the factory method that created this item.
		/// </summary>
		public UIActionEntry GetUIActionEntry()
		{
			return entry;
		}
	}
}
