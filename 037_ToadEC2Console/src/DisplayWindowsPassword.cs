/*
 * Shows the Windows administrator password of one machine instance. When the user picks a key
 * file, its whole text and the stored region endpoint go to the instance's GetWindowsPassword, and
 * the result fills the read-only password box. If reading or decrypting throws, an error
 * confirmation appears instead.
 */
using System;
using System.IO;
using System.Windows.Forms;
using TelroRia.ModelExtensions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;

namespace Toad.EC2.Console
{
    public partial class DisplayWindowsPassword : BaseForm
	{
		MachineInstance _instance;
		string _regionEndPoint;

		/// <summary>
		/// The instance and endpoint are only stored here; nothing is fetched until a key file is
		/// chosen.
		/// </summary>
		public DisplayWindowsPassword(MachineInstance instance, string regionEndPoint)
		{
			InitializeComponent();
			_instance = instance;
			_regionEndPoint = regionEndPoint;
		}

		private void btnGetPEMFile_Click(object sender, EventArgs e) {
			var dlg = new OpenFileDialog();
			dlg.Filter = "PEM files (*.pem)|*.pem|Text files (*.txt)|*.txt|All files (*.*)|*.*";
			if (dlg.ShowDialog() == DialogResult.OK) {
				// The path is shown before decryption, so it stays visible even when decryption
				// fails.
				txtPemFile.Text = dlg.FileName;
				try {
					string key = File.ReadAllText(dlg.FileName);
					txtWindowsAdminPassword.Text = _instance.GetWindowsPassword(key, _regionEndPoint);
				}
				catch (Exception) {
					// Any exception, whether from reading the file or from decryption, ends here,
					// and the password box keeps its earlier text.
					ConfirmationForm.Show(Global.GetString(typeof (DisplayWindowsPassword), @"Could not decrypt the password, perhaps the wrong PEM file was used."), new ConfCaption(Global.GetString(typeof (DisplayWindowsPassword), @"Could not decrypt password.")), new ConfButtons(), new ConfIcon(MessageBoxIcon.Error));
				}
			}
		}

		private void btnClose_Click(object sender, EventArgs e) {
			// Setting DialogResult on a modal form closes it.
			DialogResult = DialogResult.OK;
		}

		private void leExplain_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e) {
			WindowsPasswordExplainDlg dlg = new WindowsPasswordExplainDlg();
			dlg.ShowDialog();
		}
	}
}
