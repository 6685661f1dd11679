/*
 * A toolbar button that steps backward or forward through the history of whichever history view is
 * current, with a drop-down menu listing the entries reachable in that direction.
 * CreateBackwardControl and CreateForwardControl build the two variants. Clicking the button calls
 * NextItem. Opening the drop-down rebuilds the menu from HistoryList, starting one step past
 * HistoryIndex. ShowHistoryIdle is handed the bar item to update its enabled state and drop-down
 * style, and the history source is looked up again on each access unless one was assigned.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Quest.Toad.ActionManagement;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.WebBrowser;

using DevExpress.XtraBars;

using DropDownButton=DevExpress.XtraBars.BarButtonItem;

namespace Quest.Toad.Actions
{		
	sealed public class ActionHistoryItem : BarButtonItem, IActionControl
	{
		private UIActionEntry	entry;
		private bool			forward;
		private PopupMenu		menu;
		private IHistoryControl  historyControl;

		/// <summary>
		/// Without an assigned control, each read checks the active document and then the opened
		/// ObjectPaletteControl tool window, and caches neither. The target therefore follows the
		/// active document, and the result is null when neither implements IHistoryControl.
		/// </summary>
		public IHistoryControl HistoryControl
		{
			get
			{
				if (historyControl == null) 
				{
					IHistoryControl ihc = Global.MainForm.ActiveDocument as IHistoryControl;
					if (ihc == null) 
					{
						ihc = Global.MainForm.FindOpenedToolWin(typeof(ObjectPaletteControl)) as IHistoryControl;
					}
					return ihc;
				}
				return historyControl;
			}
			set
			{
				historyControl = value;
			}
		}

		/// <summary>
		/// Reached only through the two static factories. The forward flag decides the caption, the
		/// direction NextItem moves, the order the menu lists entries in, and which flag
		/// ShowHistoryIdle uses for Enabled.
		/// </summary>
		private ActionHistoryItem(bool forward, UIActionEntry entry, BarManager manager)
			: base(manager, null)
		{
			menu = new PopupMenu();
			menu.BeforePopup += new CancelEventHandler(menu_BeforePopup);
			this.forward	= forward;
			this.entry		= entry;			
			this.PaintStyle	= BarItemPaintStyle.CaptionInMenu;
			ActAsDropDown	= false;
			DropDownControl	= menu;
			ItemClick		+= new ItemClickEventHandler(ActionHistoryItem_ItemClick);			

			if(forward) {
				this.Caption = Global.GetString(typeof(ActionHistoryItem), "Next");
			}
			else {
				this.Caption = Global.GetString(typeof(ActionHistoryItem), "Back");
			}
		}

		private void menu_BeforePopup(object sender, CancelEventArgs e)
		{
			PopulateData(null, null);
		}
		
		private void ActionHistoryItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			NextItem();
		}

		/// <summary>
		/// Rebuilt on every popup so the menu matches the current history. Back walks to higher
		/// indexes and forward to lower ones. With HistoryIndex 2 and five entries, back lists 3
		/// and 4, while forward lists 1 and 0.
		/// </summary>
		private void PopulateData(object sender, EventArgs e)
		{
			BarItemLink link;
			BarItem oldItem;
			// Each popup creates new items, so the old links are removed and their items disposed
			// first; otherwise items would pile up on each opening.
			while(menu.ItemLinks.Count > 0) {
				link = menu.ItemLinks[0];
				oldItem = link.Item;
				menu.RemoveLink(link);
				oldItem.Dispose();
			}

			IHistoryControl history = HistoryControl;
			if (history == null) {
				return;
			}

			ArrayList list = history.HistoryList;
			int step = forward ? -1 : 1;
			int index = history.HistoryIndex;
			// A negative index is treated as 0. Back then starts at entry 1, while forward starts
			// at -1 and lists nothing.
			if(index < 0) index = 0;
			index += step;
			while(index >= 0 && index < list.Count) {
				object data = list[index];
				ITrl trl = data as ITrl;
				int imageIndex = -1;
				string caption;
				if(trl != null) {
					ITrlImages images = trl as ITrlImages;
					if(images != null) {
						imageIndex = images.ImageIndex;
					}
					caption = trl.Description;
				}
				else {
					caption = data.ToString();
				}
				BarButtonItem item = new BarButtonItem(Manager, caption, imageIndex);
				// ClickedHistory reads the list index back from this Tag to jump straight to that
				// entry.
				item.Tag = index;
				item.ItemClick += new ItemClickEventHandler(ClickedHistory);
				item.Visibility = BarItemVisibility.OnlyInRuntime;
				menu.AddItem(item);
				index += step;
			}
			// A placeholder without a click handler is shown so an empty menu still displays
			// something.
			if(menu.ItemLinks.Count == 0) {
				BarStaticItem item = new BarStaticItem();
				item.Caption	= Global.GetString(typeof(ActionHistoryItem), "None available");
				item.Manager	= this.Manager;
				item.Visibility = BarItemVisibility.OnlyInRuntime;
				menu.AddItem(item);
			}
		}

		private void ClickedHistory(object sender, ItemClickEventArgs e)
		{
			int index = (int)e.Item.Tag;
			IHistoryControl history = HistoryControl;
			if(history != null) {
				history.HistoryIndex = index;
			}
		}

		#region UI Interface
		public Quest.Toad.ActionManagement.UIActionEntry GetUIActionEntry()
		{
			return entry;
		}

		public static BarItem CreateForwardControl(UIActionEntry entry, BarManager manager)
		{
			ActionHistoryItem control = new ActionHistoryItem(true, entry, manager);
			return control;
		}

		public static BarItem CreateBackwardControl(UIActionEntry entry, BarManager manager)
		{
			ActionHistoryItem control = new ActionHistoryItem(false, entry, manager);
			return control;
		}
		#endregion

		#region Action Interface

		private void NextItem()
		{
			IHistoryControl history = HistoryControl;
			if(history != null) {
				if(forward) {
					history.HistoryGoForward();
				}
				else {
					history.HistoryGoBackward();
				}
			}
		}

		public static void ShowHistory(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			ActionHistoryItem h = e.Item as ActionHistoryItem;
			if(h != null) {
				h.NextItem();
			}
		}

		/// <summary>
		/// With no history source the button is disabled and shows no arrow. Otherwise the arrow
		/// appears only when HistoryHasList is set, and Enabled follows the flag for this button's
		/// direction.
		/// </summary>
		public static void ShowHistoryIdle(BarItem baritem)
		{
			ActionHistoryItem h = baritem as ActionHistoryItem;
			if (h != null) {
				IHistoryControl history = h.HistoryControl;
				if (history == null) {
					h.Enabled = false;
					h.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Default;
					return;
				}
                if (history.HistoryHasList) {
					h.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
                }
                else {
					h.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Default;
                }
				if (h.forward) 
				{
					h.Enabled = history.HistoryCanGoForward;
				}
				else {
					h.Enabled = history.HistoryCanGoBack;
				}
			}
		}
		#endregion
	}
}
