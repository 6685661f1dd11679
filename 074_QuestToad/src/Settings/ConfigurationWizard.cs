/*
 * A modal wizard that walks through the settings pages as steps. At construction it sorts the
 * setting categories by name and collects their pages into one flat list. ShowStep creates each
 * page only when it is first reached, caches it, and brings it to the front. Back and Next move
 * the index by one step. Finish calls SaveConfig on every page created so far, raises the
 * settings-changed notification and closes the wizard. Pages never reached are not saved. The only
 * entry point is ShowConfigurationWizard.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Notification;
using Quest.Toad.Util;
using Quest.Toad.Util.Facilities;

namespace Quest.Toad.Settings
{
	/// <summary>
	/// The Configuration wizard of the Options drop-down (ActionOptionsItem): the pages of the
	/// options dialog (facilities of type SettingControl in the SettingCategory groups), one step
	/// after another, in the order of their names. Finish saves every page that was shown and
	/// announces the change of settings, as the options dialog's OK does.
	/// </summary>
	public sealed class ConfigurationWizard : Form
	{
		/// <summary>
		/// Every page in display order. Index current points into this list, and is -1 while no
		/// step has been shown.
		/// </summary>
		private readonly List<Facility> steps = new List<Facility>();
		/// <summary>
		/// Pages created so far, keyed by their facility. Finish saves exactly these pages.
		/// </summary>
		private readonly Dictionary<Facility, Control> pages = new Dictionary<Facility, Control>();
		private readonly Panel pagePanel = new Panel();
		private readonly Label stepLabel = new Label();
		private readonly Button back = new Button();
		private readonly Button next = new Button();
		private readonly Button finish = new Button();
		private int current = -1;

		private ConfigurationWizard()
		{
			Text = Global.GetString(typeof(ConfigurationWizard), "Configuration Wizard");
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			ClientSize = new Size(600, 520);
			stepLabel.Dock = DockStyle.Top;
			stepLabel.Height = 28;
			stepLabel.Font = new Font(Font, FontStyle.Bold);
			stepLabel.TextAlign = ContentAlignment.MiddleLeft;
			pagePanel.Dock = DockStyle.Fill;
			Panel buttons = new Panel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 40;
			back.Text = Global.GetString(typeof(ConfigurationWizard), "< &Back");
			back.SetBounds(270, 8, 75, 25);
			back.Click += delegate { ShowStep(current - 1); };
			next.Text = Global.GetString(typeof(ConfigurationWizard), "&Next >");
			next.SetBounds(351, 8, 75, 25);
			next.Click += delegate { ShowStep(current + 1); };
			finish.Text = Global.GetString(typeof(ConfigurationWizard), "&Finish");
			finish.SetBounds(432, 8, 75, 25);
			finish.Click += finish_Click;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(ConfigurationWizard), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(513, 8, 75, 25);
			buttons.Controls.AddRange(new Control[] { back, next, finish, cancel });
			// pagePanel is added first so it is docked last and fills the space between the step
			// label and the button bar.
			Controls.AddRange(new Control[] { pagePanel, stepLabel, buttons });
			CancelButton = cancel;

			List<FacilityGroup> categories = new List<FacilityGroup>(FacilityFactory.GetGroups("SettingCategory"));
			// Ordinal comparison of names, so a numeric prefix controls the order: "01General"
			// comes before "02Editor".
			categories.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
			foreach (FacilityGroup category in categories)
				steps.AddRange(category.GetFacilitiesByType("SettingControl"));
			// With no pages at all, ShowStep(0) returns straight away and nothing is shown.
			ShowStep(0);
		}

		/// <summary>The name without the digits that order it.</summary>
		private static string Caption(string name)
		{
			// Trims only leading digits. For example, "02Editor" becomes "Editor", while "Editor2"
			// is left unchanged.
			return name.TrimStart('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
		}

		private void ShowStep(int index)
		{
			// Indexes outside the list are ignored, so Back on the first step and Next on the last
			// step do nothing.
			if (index < 0 || index >= steps.Count)
				return;
			current = index;
			Facility facility = steps[index];
			Control page;
			if (!pages.TryGetValue(facility, out page))
			{
				// Every facility in this list must create a Control that also implements
				// IConfigControl, because Finish casts each cached page to IConfigControl.
				page = (Control)facility.CreateInstance();
				page.Dock = DockStyle.Fill;
				pages[facility] = page;
				pagePanel.Controls.Add(page);
			}
			// Earlier pages remain in the panel, so this keeps their state; bringing the page to
			// the front is what makes it visible.
			page.BringToFront();
			stepLabel.Text = Global.GetString(typeof(ConfigurationWizard), "Step {0} of {1}: {2} - {3}",
				index + 1, steps.Count, Caption(facility.Parent.Name), Caption(facility.Name));
			back.Enabled = index > 0;
			next.Enabled = index < steps.Count - 1;
			// Enter moves to the next step, and on the last step it finishes the wizard.
			AcceptButton = next.Enabled ? next : finish;
		}

		private void finish_Click(object sender, EventArgs e)
		{
			// Saves every page that was opened, whether or not the user changed it.
			foreach (IConfigControl page in pages.Values)
				page.SaveConfig();
			// Raises the same notification the options dialog raises on OK, so listeners pick up
			// the new values.
			NotificationManager.SettingChanged(this);
			DialogResult = DialogResult.OK;
		}

		public static void ShowConfigurationWizard()
		{
			// The form is disposed once the dialog closes; this also disposes the cached pages,
			// which are its child controls.
			using (ConfigurationWizard form = new ConfigurationWizard())
				form.ShowDialog(Global.MainForm);
		}
	}
}
