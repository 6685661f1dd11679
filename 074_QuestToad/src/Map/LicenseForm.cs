/*
 * A fixed dialog that shows the current licence state and takes a new key, either typed or loaded
 * from a file. The constructor builds the controls and fills the status line from MapValidation.
 * Apply asks MapValidation to accept the key; only after it does is the key appended to the key
 * file and the status refreshed. Load only fills the text box. The StartUp flag shows an Exit
 * button whose Abort result lets the caller end the program; Continue returns OK either way.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Quest.Toad.Util;

namespace Quest.Toad.Map
{
	/// <summary>
	/// Shows the licence in force and takes a new key. At start (StartUp) it can also end the
	/// program: Exit returns Abort; Continue goes on with what is licensed (nothing without a
	/// key). A key entered here is checked and, when valid, added to license.key in the user's
	/// application data folder.
	/// </summary>
	public sealed class LicenseForm : Form
	{
		private readonly Label status;
		private readonly TextBox keyBox;
		private readonly Button exitButton;
		private bool startUp;

		public LicenseForm()
		{
			Text = Global.GetString(typeof(LicenseForm), "Licensing");
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(480, 230);
			StartPosition = FormStartPosition.CenterParent;

			status = new Label();
			status.SetBounds(12, 12, 456, 48);
			keyBox = new TextBox();
			keyBox.Multiline = true;
			keyBox.ScrollBars = ScrollBars.Vertical;
			keyBox.SetBounds(12, 84, 456, 90);
			Label keyLabel = new Label();
			keyLabel.Text = Global.GetString(typeof(LicenseForm), "License key:");
			keyLabel.SetBounds(12, 64, 300, 18);

			Button apply = new Button();
			apply.Text = Global.GetString(typeof(LicenseForm), "&Apply key");
			apply.SetBounds(12, 190, 100, 27);
			apply.Click += new EventHandler(Apply_Click);
			Button load = new Button();
			load.Text = Global.GetString(typeof(LicenseForm), "&Load file...");
			load.SetBounds(118, 190, 100, 27);
			load.Click += new EventHandler(Load_Click);
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(LicenseForm), "Continue");
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(287, 190, 85, 27);
			exitButton = new Button();
			exitButton.Text = Global.GetString(typeof(LicenseForm), "E&xit");
			exitButton.DialogResult = DialogResult.Abort;
			exitButton.SetBounds(383, 190, 85, 27);
			// Exit stays hidden unless StartUp is set after construction.
			exitButton.Visible = false;

			Controls.AddRange(new Control[] { status, keyLabel, keyBox, apply, load, ok, exitButton });
			AcceptButton = ok;
			// The status is set once here and refreshed only after a key is applied successfully.
			UpdateStatus();
		}

		/// <summary>Shown while the program starts: offers to exit.</summary>
		public bool StartUp
		{
			get { return startUp; }
			set
			{
				startUp = value;
				exitButton.Visible = value;
			}
		}

		private void UpdateStatus()
		{
			// The "not licensed" text shows only for freeware that can expire. No-expire freeware
			// and licensed copies show the edition name.
			if (MapValidation.IsAppFreeware() && !MapValidation.isNoExpireFreeware())
				status.Text = Global.GetString(typeof(LicenseForm), "{0} is not licensed. Enter a license key, or continue without one: the features that need a license stay disabled.", MapValidation.ApplicationShortName);
			else
				status.Text = Global.GetString(typeof(LicenseForm), "{0}: {1} license.", MapValidation.ApplicationShortName, MapValidation.ApplicationIdentityStr);
		}

		private void Apply_Click(object sender, EventArgs e)
		{
			string key = keyBox.Text.Trim();
			// An empty key is rejected without calling ApplyKey.
			if (key.Length == 0 || !MapValidation.ApplyKey(key))
			{
				MessageBox.Show(this, Global.GetString(typeof(LicenseForm), "The license key is not valid."), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			string file = Path.Combine(Global.ApplicationDataDirectory, MapValidation.KeyFileName);
			// The key is appended on its own line, so earlier keys stay in the file. AppendAllText
			// creates the file when it does not exist.
			File.AppendAllText(file, key + Environment.NewLine);
			// The box is cleared only on success, so a rejected key stays there to be corrected.
			keyBox.Clear();
			UpdateStatus();
		}

		private void Load_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = Global.GetString(typeof(LicenseForm), "License keys (*.key)|*.key|All files (*.*)|*.*");
				if (dialog.ShowDialog(this) == DialogResult.OK)
					keyBox.Text = File.ReadAllText(dialog.FileName);
			}
		}
	}
}
