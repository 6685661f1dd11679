/*
 * Builds one FLUSH or RESET statement from two radio groups and two checkboxes. Each group's
 * change handler clears the other group, and each checkbox clears the other, so GetScript sees at
 * most one chosen statement and one modifier. GetScript fills any "{0}" with the modifier and
 * queues the text plus ";" as a notification. With nothing chosen it records an error that points
 * at radioGroup1 instead.
 */
using System;
using System.Windows.Forms;
using Quest.Toad.Doe;
using Quest.Toad.Util;
using Quest.Toad.Gui.Confirmations;

namespace Quest.Toad.MySQL.Doe
{
	/// <summary>
	/// Summary description for FlushEditForm.
	/// </summary>
	public sealed partial class FlushEditForm : MySQLDoeForm
	{
		public FlushEditForm()
		{
			InitializeComponent();
		}

		private void radioGroup2_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The handler is detached while the other group is cleared, so that clearing it does
			// not fire radioGroup1_SelectedIndexChanged and wipe this group in turn.
			this.radioGroup1.SelectedIndexChanged -= new System.EventHandler(this.radioGroup1_SelectedIndexChanged);
			this.radioGroup1.EditValue = null;
			this.radioGroup1.SelectedIndexChanged += new System.EventHandler(this.radioGroup1_SelectedIndexChanged);
		}

		private void radioGroup1_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.radioGroup2.SelectedIndexChanged -= new System.EventHandler(this.radioGroup2_SelectedIndexChanged);
			this.radioGroup2.EditValue = null;
			this.radioGroup2.SelectedIndexChanged += new System.EventHandler(this.radioGroup2_SelectedIndexChanged);
		}

		public override ScriptInfo GetScript()
		{
			ScriptInfo info = new ScriptInfo();
			string order = null;
			if (this.radioGroup1.EditValue != null)
			{
				// radioGroup1 wins if both hold a value, though the handlers normally leave only
				// one set.
				order = this.radioGroup1.EditValue.ToString();
			}
			else if (this.radioGroup2.EditValue != null)
			{
				order = this.radioGroup2.EditValue.ToString();
			}
			else
			{
				info.Errors.Add(new ScriptError(
					Global.GetString(typeof(FlushEditForm), "Missing type"),
					Global.GetString(typeof(FlushEditForm), "You need to specify the type of flush or reset to perform"),
					this.doePageControl1,
					this.radioGroup1, null
					));
			}
			if (order != null)
			{
				NotificationInfo notif = new NotificationInfo(Notification.ObjectActivity.Changed, Connection.TypeTrl);
				// Only the FLUSH items contain "{0}", and the RESET items are used as they stand.
				// For example, "FLUSH {0}LOGS" becomes "FLUSH LOCAL LOGS" with local checked, or
				// "FLUSH LOGS" with neither box checked.
				if (order.Contains("{0}"))
				{
					string loc = "";
					// LOCAL takes precedence if both boxes are checked. The trailing space keeps
					// the modifier apart from the keyword that follows.
					if (localCheckBox.Checked)
					{
						loc = "LOCAL ";
					}
					else if (dontLogCheckbox.Checked)
					{
						loc = "NO_WRITE_TO_BINLOG ";
					}
					order = string.Format(order, loc);
				}
				notif.Append(order);
				notif.Append(";");
				info.NotificationInfo.Add(notif);
			}
			return info;
		}

		protected override void NotifySuccess()
		{
			ConfirmationForm.Show(Confirmations.FlushResetSuccess,ConfirmationButtons.OK,Global.ApplicationTitle,
				Global.GetString(typeof(FlushEditForm),"Operation performed successfully"));
		}

		private void localCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (this.localCheckBox.Checked)
			{
				this.dontLogCheckbox.Checked = false;
			}
		}

		private void dontLogCheckbox_CheckedChanged(object sender, EventArgs e)
		{
			if (this.dontLogCheckbox.Checked)
			{
				this.localCheckBox.Checked = false;
			}
		}
	}
}
