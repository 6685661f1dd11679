/*
 * Shows a modal notice that a version is available. It has a message label, a link that opens the
 * address through the shell, and a right-to-left button panel holding OK. Derived forms reuse this
 * layout through the protected constructor and add their own controls to buttonPanel.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.CheckForNewVersion
{
	/// <summary>
	/// Tells the user that a newer version is available, with its message and a link to its
	/// download page.
	/// </summary>
	public class UpdateAvailableConfirmationForm : BaseDialogForm
	{
		private readonly Label messageLabel = new Label();
		private readonly LinkLabel addressLink = new LinkLabel();
		protected readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel();

		protected UpdateAvailableConfirmationForm(string name, string applicationType, string address, string message)
		{
			Text = Global.GetString(typeof(UpdateAvailableConfirmationForm), "New version available");
			messageLabel.Dock = DockStyle.Fill;
			messageLabel.Text = Global.GetString(typeof(UpdateAvailableConfirmationForm), "{0} ({1}) is available.", name, applicationType)
				+ Environment.NewLine + Environment.NewLine + message;
			addressLink.Dock = DockStyle.Bottom;
			addressLink.Text = address;
			addressLink.LinkClicked += delegate
			{
				try
				{
					// A failure of Process.Start is caught and ignored, so the dialog simply stays
					// open.
					Process.Start(address);
				}
				catch (Exception)
				{
				}
			};
			buttonPanel.Dock = DockStyle.Bottom;
			// Right-to-left flow keeps OK at the right edge, and controls added later line up to
			// its left.
			buttonPanel.FlowDirection = FlowDirection.RightToLeft;
			buttonPanel.Height = 36;
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(UpdateAvailableConfirmationForm), "OK");
			ok.DialogResult = DialogResult.OK;
			buttonPanel.Controls.Add(ok);
			AcceptButton = ok;
			// Docking lays out the last-added control first: buttonPanel takes the bottom edge,
			// addressLink sits above it, and messageLabel fills the rest.
			Controls.Add(messageLabel);
			Controls.Add(addressLink);
			Controls.Add(buttonPanel);
			ClientSize = new Size(420, 200);
			StartPosition = FormStartPosition.CenterParent;
		}

		public static void InformUser(string name, string applicationType, string address, string hash, string message)
		{
			using (UpdateAvailableConfirmationForm form = new UpdateAvailableConfirmationForm(name, applicationType, address, message))
			{
				// Shows the dialog modally over Global.MainForm and disposes it once closed.
				form.ShowDialog(Global.MainForm);
			}
		}
	}
}
