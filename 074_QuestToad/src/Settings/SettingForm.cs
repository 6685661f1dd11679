using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad.Notification;
using Quest.Toad.Util;
using Quest.Toad.Util.Facilities;

namespace Quest.Toad.Settings
{
	/// <summary>
	/// The options dialog. Its pages are the facilities of type SettingControl (each a
	/// control that is an IConfigControl) in the facility groups of type SettingCategory that plug-ins offer;
	/// a page path names one ("SettingCategory:200Editor/SettingControl:008Application Code").
	/// The digits that begin a name only order the entries. OK saves every page that was opened
	/// and announces the change of settings.
	/// </summary>
	public sealed class SettingForm : Form
	{
		private readonly TreeView tree = new TreeView();
		private readonly Panel pagePanel = new Panel();
		private readonly Dictionary<Facility, Control> pages = new Dictionary<Facility, Control>();

		private SettingForm(string pagePath)
		{
			Text = Global.GetString(typeof(SettingForm), "Options");
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			// Wide and high enough for the largest pages (564 x 440 as designed) as they scale with
			// the font (about 7/6 under Mono): a page docked smaller squeezes its right-anchored
			// fields onto their labels.
			ClientSize = new Size(860, 560);
			tree.Dock = DockStyle.Left;
			tree.Width = 200;
			tree.HideSelection = false;
			tree.AfterSelect += tree_AfterSelect;
			pagePanel.Dock = DockStyle.Fill;
			Panel buttons = new Panel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Size = new Size(ClientSize.Width, 40);
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(SettingForm), "OK");
			ok.SetBounds(ClientSize.Width - 168, 8, 75, 25);
			ok.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			ok.Click += ok_Click;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(SettingForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(ClientSize.Width - 87, 8, 75, 25);
			cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttons.Controls.AddRange(new Control[] { ok, cancel });
			Controls.AddRange(new Control[] { pagePanel, tree, buttons });
			AcceptButton = ok;
			CancelButton = cancel;

			TreeNode selected = null;
			List<FacilityGroup> categories = new List<FacilityGroup>(FacilityFactory.GetGroups("SettingCategory"));
			categories.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
			foreach (FacilityGroup category in categories)
			{
				TreeNode categoryNode = tree.Nodes.Add(Caption(category.Name));
				foreach (Facility page in category.GetFacilitiesByType("SettingControl"))
				{
					TreeNode pageNode = categoryNode.Nodes.Add(Caption(page.Name));
					pageNode.Tag = page;
					if (selected == null && (pagePath == null || pagePath == category.Address + "/" + page.Address))
						selected = pageNode;
				}
			}
			tree.ExpandAll();
			tree.SelectedNode = selected;
		}

		/// <summary>The name without the digits that order it.</summary>
		private static string Caption(string name)
		{
			return name.TrimStart('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
		}

		private void tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			Facility facility = e.Node.Tag as Facility;
			if (facility == null)
				return;
			Control page;
			if (!pages.TryGetValue(facility, out page))
			{
				page = (Control)facility.CreateInstance();
				page.Dock = DockStyle.Fill;
				pages[facility] = page;
				pagePanel.Controls.Add(page);
			}
			page.BringToFront();
		}

		private void ok_Click(object sender, EventArgs e)
		{
			foreach (IConfigControl page in pages.Values)
				page.SaveConfig();
			NotificationManager.SettingChanged(this);
			DialogResult = DialogResult.OK;
		}

		public static void ShowOptions()
		{
			ShowOptionsDialog(null);
		}

		public static void ShowOptions(string pagePath)
		{
			ShowOptionsDialog(pagePath);
		}

		/// <summary>
		/// Shows the options with the page of that path (the first page when null).
		/// </summary>
		public static void ShowOptionsDialog(string pagePath)
		{
			using (SettingForm form = new SettingForm(pagePath))
				form.ShowDialog(Global.MainForm);
		}

		/// <summary>
		/// Lets the user choose which toolbars the main window shows.
		/// </summary>
		public static void ShowCustomize()
		{
			using (Form form = new Form())
			{
				form.Text = Global.GetString(typeof(SettingForm), "Customize");
				form.StartPosition = FormStartPosition.CenterParent;
				form.ShowInTaskbar = false;
				form.ClientSize = new Size(300, 320);
				CheckedListBox list = new CheckedListBox();
				list.SetBounds(12, 12, 276, 260);
				BarManager manager = Global.MainForm.BarManager;
				foreach (Bar bar in manager.Bars)
					list.Items.Add(bar.Text, bar.Visible);
				Button ok = new Button();
				ok.Text = Global.GetString(typeof(SettingForm), "OK");
				ok.DialogResult = DialogResult.OK;
				ok.SetBounds(213, 284, 75, 25);
				form.Controls.AddRange(new Control[] { list, ok });
				form.AcceptButton = ok;
				if (form.ShowDialog(Global.MainForm) == DialogResult.OK)
				{
					for (int i = 0; i < manager.Bars.Count; i++)
						manager.Bars[i].Visible = list.GetItemChecked(i);
				}
			}
		}
	}
}
