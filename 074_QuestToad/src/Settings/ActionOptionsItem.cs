/*
 * Provides a drop-down toolbar button. Clicking the button runs a default settings action, and its
 * menu offers Options, Configuration Wizard and Customize. The menu is built on its first popup.
 * In the analysts application the wizard is the starting default and comes first in the menu, and
 * picking a menu item makes it the default for later button clicks; otherwise Options stays the
 * default. Instances come only from CreateOptionsControl, because the constructor is private.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Quest.Toad.ActionManagement;
using Quest.Toad.Map;
using Quest.Toad.Util;

namespace Quest.Toad.Settings
{
	public sealed class ActionOptionsItem : BarButtonItem, IActionControl
	{
		#region Constructors

		private UIActionEntry entry;
		private PopupMenu menu;
		/// <summary>
		/// Action run by a plain button click and by ShowOptions; only ClickedItem changes it after
		/// construction, and only in the analysts application.
		/// </summary>
		private OptionType defaultAction;

		private ActionOptionsItem(UIActionEntry entry, BarManager manager) :
			base(manager,null)
		{
			this.menu = new PopupMenu();
			this.menu.BeforePopup += new CancelEventHandler(menu_BeforePopup);
			this.entry = entry;
			if (MapValidation.IsAnalystsApp())
			{
				this.Caption = Global.GetString(typeof(ActionOptionsItem), "Con&figuration");
				this.Hint = Global.GetString(typeof(ActionOptionsItem), "Run the Configuration wizard");
				this.defaultAction = OptionType.ConfigurationWizard;
			}
			else
			{
				this.defaultAction = OptionType.Options;
				this.Caption = entry.InvocationPoint.Action.Caption;
			}
			this.PaintStyle = BarItemPaintStyle.CaptionInMenu;
			this.ButtonStyle = BarButtonStyle.DropDown;
			this.ActAsDropDown = false;
			// With ActAsDropDown off, a click on the button body raises ItemClick and runs the
			// default action, while the arrow opens the menu.
			this.DropDownControl = this.menu;
			ItemClick += new ItemClickEventHandler(ActionOptionsItem_ItemClick);
		}

		#endregion
		#region Methods

		void menu_BeforePopup(object sender, CancelEventArgs e)
		{
			// Items are added only once; without this check every popup would append another three
			// entries.
			if (this.menu.ItemLinks.Count > 0)
			{
				return;
			}
			PopulateData();
		}

		private void ActionOptionsItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			DoAction(this.defaultAction);
		}

		#endregion

		#region Methods

		void PopulateData()
		{
			BarButtonItem options = new BarButtonItem(Manager, Global.GetString(typeof(ActionOptionsItem), "&Options..."), 13);
			options.Tag = OptionType.Options;
			// Copies this button's hint as it stands at the first popup, since the menu is never
			// rebuilt.
			options.Hint = Hint;
			options.ItemClick += new ItemClickEventHandler(ClickedItem);
			options.Visibility = BarItemVisibility.OnlyInRuntime;

			var config = new BarButtonItem(Manager, Global.GetString(typeof(ActionOptionsItem), "Con&figuration Wizard..."));
			config.Tag = OptionType.ConfigurationWizard;
			config.Hint = Global.GetString(typeof(ActionOptionsItem), "Run the Configuration wizard");
			config.ItemClick += new ItemClickEventHandler(ClickedItem);
			config.Visibility = BarItemVisibility.OnlyInRuntime;

			var customize = new BarButtonItem(Manager, Global.GetString(typeof(ActionOptionsItem), "&Customize..."));
			customize.Tag = OptionType.Customize;
			customize.Hint = Global.GetString(typeof(ActionOptionsItem), "Customize toolbars and menus");
			customize.ItemClick += new ItemClickEventHandler(ClickedItem);
			customize.Visibility = BarItemVisibility.OnlyInRuntime;

			if (MapValidation.IsAnalystsApp())
			{
				this.menu.AddItem(config);
				this.menu.AddItem(options);
				this.menu.AddItem(customize);
			}
			else
			{
				this.menu.AddItem(options);
				this.menu.AddItem(config);
				this.menu.AddItem(customize);
			}
		}

		internal enum OptionType
		{
			Options,
			ConfigurationWizard,
			Customize,
		}

		private void ClickedItem(object sender, ItemClickEventArgs e)
		{
			if (MapValidation.IsAnalystsApp())
			{
				// Tag holds the OptionType assigned in PopulateData. Storing it makes plain button
				// clicks repeat this choice; for example, picking Customize turns later clicks
				// from the wizard into Customize.
				this.defaultAction = (OptionType)e.Item.Tag;
				this.Hint = e.Item.Hint;
			}
			DoAction((OptionType)e.Item.Tag);
		}

		static void DoAction(OptionType optionType)
		{
			// Each known OptionType opens its own dialog; any other value matches no case and does
			// nothing.
			switch (optionType)
			{
				case OptionType.Options:
					SettingForm.ShowOptions();
					break;
				case OptionType.Customize:
					SettingForm.ShowCustomize();
					break;

				case OptionType.ConfigurationWizard:
					ConfigurationWizard.ShowConfigurationWizard();
					break;
			}
		}

		public static BarItem CreateOptionsControl(UIActionEntry entry, BarManager manager)
		{
			return new ActionOptionsItem(entry, manager);
		}

		/// <summary>
		/// Handler for use outside this class: it runs the clicked item's default action only when
		/// that item is an ActionOptionsItem and ignores the click otherwise.
		/// </summary>
		public static void ShowOptions(object sender, ItemClickEventArgs e)
		{
			var opt = e.Item as ActionOptionsItem;
			if (opt != null)
			{
				DoAction(opt.defaultAction);
			}
		}

		#endregion

		#region IActionControl Members

		public UIActionEntry GetUIActionEntry()
		{
			return entry;
		}

		#endregion
	}
}
