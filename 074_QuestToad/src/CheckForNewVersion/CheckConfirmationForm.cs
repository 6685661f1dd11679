/*
 * Adds a check box for stopping further checks to the update notice, and turns the check setting
 * off when it is ticked.
 */
using System.Windows.Forms;
using Quest.Toad.Util;

namespace Quest.Toad.CheckForNewVersion
{
	/// <summary>
	/// Tells the user that a newer version is available and lets them stop the checks.
	/// </summary>
	public class CheckConfirmationForm : UpdateAvailableConfirmationForm
	{
		private readonly CheckBox stopChecking = new CheckBox();

		private CheckConfirmationForm(string name, string applicationType, string address, string message)
			: base(name, applicationType, address, message)
		{
			stopChecking.Text = Global.GetString(typeof(CheckConfirmationForm), "Do not check for new versions");
			stopChecking.AutoSize = true;
			buttonPanel.Controls.Add(stopChecking);
		}

		/// <summary>
		/// Hides the base InformUser with the same signature. The box is read after the dialog
		/// closes, whichever way it was closed, and here the setting is only ever turned off.
		/// </summary>
		public static new void InformUser(string name, string applicationType, string address, string hash, string message)
		{
			using (CheckConfirmationForm form = new CheckConfirmationForm(name, applicationType, address, message))
			{
				form.ShowDialog(Global.MainForm);
				if (form.stopChecking.Checked)
				{
					Global.Settings.CheckNewVersion = false;
				}
			}
		}
	}
}
