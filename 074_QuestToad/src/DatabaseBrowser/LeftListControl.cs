using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using Quest.Toad.TreeList;
using Quest.Toad.Util;

namespace Quest.Toad.DatabaseBrowser
{
	/// <summary>
	/// The left side of the database browser: the tree or list of objects, its toolbar and
	/// context menu, with the items that switch the view (tree, flat tree, connection tree, drop
	/// down, tabs) and show icons, details and extra columns.
	/// </summary>
	public class LeftListControl : Quest.Toad.Controls.BaseUserControl
	{
		private readonly BarManager barManager = new BarManager();
		private readonly Bar toolbar;
		private readonly PopupMenu popupMenu = new PopupMenu();
		private readonly ToadTreeList list = new ToadTreeList();
		private readonly Panel filteredPanel = new Panel();
		private readonly BarSubItem optionsItem = new BarSubItem();
		private readonly BarSubItem extraColumnItem = new BarSubItem();
		private readonly BarCheckItem showIconItem = new BarCheckItem();
		private readonly BarCheckItem detailsItem = new BarCheckItem();
		private readonly BarCheckItem treeItem = new BarCheckItem();
		private readonly BarCheckItem flatTreeItem = new BarCheckItem();
		private readonly BarCheckItem connectionTreeItem = new BarCheckItem();
		private readonly BarCheckItem dropDownItem = new BarCheckItem();
		private readonly BarCheckItem tabbedSinglelineItem = new BarCheckItem();
		private readonly BarCheckItem tabbedMultilineItem = new BarCheckItem();
		private readonly List<KeyValuePair<string, SortOrder>> sorting = new List<KeyValuePair<string, SortOrder>>();

		public LeftListControl()
		{
			barManager.Form = this;
			toolbar = new Bar(barManager, "LeftListToolbar");
			toolbar.DockStyle = BarDockStyle.Top;
			popupMenu.Manager = barManager;
			optionsItem.Caption = Global.GetString(typeof(LeftListControl), "Options");
			extraColumnItem.Caption = Global.GetString(typeof(LeftListControl), "Extra Columns");
			showIconItem.Caption = Global.GetString(typeof(LeftListControl), "Show Icons");
			detailsItem.Caption = Global.GetString(typeof(LeftListControl), "Details");
			treeItem.Caption = Global.GetString(typeof(LeftListControl), "Tree");
			flatTreeItem.Caption = Global.GetString(typeof(LeftListControl), "Flat Tree");
			connectionTreeItem.Caption = Global.GetString(typeof(LeftListControl), "Connection Tree");
			dropDownItem.Caption = Global.GetString(typeof(LeftListControl), "Drop Down");
			tabbedSinglelineItem.Caption = Global.GetString(typeof(LeftListControl), "Tabs");
			tabbedMultilineItem.Caption = Global.GetString(typeof(LeftListControl), "Multiline Tabs");
			barManager.Items.AddRange(new BarItem[] { optionsItem, extraColumnItem, showIconItem, detailsItem, treeItem, flatTreeItem,
				connectionTreeItem, dropDownItem, tabbedSinglelineItem, tabbedMultilineItem });
			optionsItem.AddItems(new BarItem[] { treeItem, flatTreeItem, connectionTreeItem, dropDownItem, tabbedSinglelineItem, tabbedMultilineItem,
				showIconItem, extraColumnItem });
			toolbar.AddItem(optionsItem);
			popupMenu.AddItem(detailsItem);
			// The context menu of the list: the details item and the actions of the
			// "DatabaseBrowser" module for the selected objects' type.
			barManager.SetPopupContextMenu(list, popupMenu);
			// The objects' names: the first column, which stays when the list is cleared; the
			// details view adds its columns after it.
			list.Columns.AddVisible("Name", Global.GetString(typeof(LeftListControl), "Name"));
			filteredPanel.Dock = DockStyle.Top;
			filteredPanel.Height = 20;
			filteredPanel.Visible = false;
			list.Dock = DockStyle.Fill;
			Controls.Add(list);
			Controls.Add(filteredPanel);
		}

		public ToadTreeList List { get { return list; } }
		public BarManager BarManager { get { return barManager; } }
		public Bar Toolbar { get { return toolbar; } }
		public PopupMenu PopupMenu { get { return popupMenu; } }

		/// <summary>Shown above the list while a filter narrows it.</summary>
		public Panel FilteredPanel { get { return filteredPanel; } }

		public BarSubItem OptionsItem { get { return optionsItem; } }
		public BarSubItem ExtraColumnItem { get { return extraColumnItem; } }
		public BarCheckItem ShowIconItem { get { return showIconItem; } }
		public BarCheckItem DetailsItem { get { return detailsItem; } }
		public BarCheckItem TreeItem { get { return treeItem; } }
		public BarCheckItem FlatTreeItem { get { return flatTreeItem; } }
		public BarCheckItem ConnectionTreeItem { get { return connectionTreeItem; } }
		public BarCheckItem DropDownItem { get { return dropDownItem; } }
		public BarCheckItem TabbedSinglelineItem { get { return tabbedSinglelineItem; } }
		public BarCheckItem TabbedMultilineItem { get { return tabbedMultilineItem; } }

		/// <summary>Drops the list's objects and the columns beyond the first.</summary>
		public void Clear()
		{
			list.Nodes.Clear();
			for (int i = list.Columns.Count - 1; i > 0; i--)
				list.Columns.RemoveAt(i);
		}

		/// <summary>Remembers how the list is sorted, before it is filled anew.</summary>
		public void SaveSortingParameters()
		{
			sorting.Clear();
			foreach (TreeListColumn column in list.Columns)
				if (column.SortOrder != SortOrder.None)
					sorting.Add(new KeyValuePair<string, SortOrder>(column.FieldName, column.SortOrder));
		}

		/// <summary>Sorts the filled list as it was sorted before.</summary>
		public void LoadSortingParameters()
		{
			foreach (KeyValuePair<string, SortOrder> sort in sorting)
			{
				TreeListColumn column = list.Columns.ColumnByFieldName(sort.Key);
				if (column != null)
					column.SortOrder = sort.Value;
			}
		}
	}
}
