/*
 * Modal dialog that asks for a username and password for a server and writes them back into a
 * provider setting. ShowUserPassword builds it and fills the fields from the setting, decrypting
 * the stored password into a box masked with bullets. It then shows the dialog, and only on OK
 * stores the typed username and the re-encrypted password.
 */
using System;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.ComponentModel;
using Quest.VersionControl.Common;

namespace Quest.VersionControl.Controls {
	public class UserPasswordInputForm : VersionControlDialogForm {

		#region InitializeComponent
		private ButtonPanelControl buttonPanelControl1;
		private TextEdit textEdit;
		private LabelControl label;
		private LabelControl labelControl2;
		private TextEdit teUsername;
		private LabelControl labelControl4;

		/// <summary>
		/// Setting DialogResult before closing makes ShowDialog return OK, which is what lets
		/// ShowUserPassword save the typed values.
		/// </summary>
		private void buttonPanelControl1_OkButtonClicked(object sender, EventArgs e) {
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonPanelControl1_HelpButtonClicked(object sender, EventArgs e) {
			OnHelpRequested(new HelpEventArgs(new System.Drawing.Point(0, 0)));
		}
		#endregion

		#region ctor
		protected UserPasswordInputForm() {
			InitializeComponent();
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region InitializeComponent
		private Container components = null;

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserPasswordInputForm));
			this.buttonPanelControl1 = new Quest.VersionControl.Controls.ButtonPanelControl();
			this.textEdit = new DevExpress.XtraEditors.TextEdit();
			this.label = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.teUsername = new DevExpress.XtraEditors.TextEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.textEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teUsername.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonPanelControl1
			// 
			this.buttonPanelControl1.ButtonDistance = 8;
			this.buttonPanelControl1.ButtonMargin = 4;
			this.buttonPanelControl1.ButtonOkExtendedSizeOn = false;
			this.buttonPanelControl1.ButtonType = Quest.VersionControl.Controls.ButtonPanelType.OkCancel;
			this.buttonPanelControl1.DefaultResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonPanelControl1, "buttonPanelControl1");
			this.buttonPanelControl1.DrawSeparator = true;
			this.buttonPanelControl1.Expanded = false;
			this.buttonPanelControl1.Name = "buttonPanelControl1";
			this.buttonPanelControl1.OKButtonClick += new System.EventHandler(buttonPanelControl1_OkButtonClicked);
			this.buttonPanelControl1.HelpButtonClick += new System.EventHandler(this.buttonPanelControl1_HelpButtonClicked);
			// 
			// textEdit
			// 
			resources.ApplyResources(this.textEdit, "textEdit");
			this.textEdit.Name = "textEdit";
			// 
			// label
			// 
			resources.ApplyResources(this.label, "label");
			this.label.Name = "label";
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// teUsername
			// 
			resources.ApplyResources(this.teUsername, "teUsername");
			this.teUsername.Name = "teUsername";
			// 
			// labelControl4
			// 
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.Name = "labelControl4";
			// 
			// UserPasswordInputForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.label);
			this.Controls.Add(this.textEdit);
			this.Controls.Add(this.buttonPanelControl1);
			this.Controls.Add(this.labelControl4);
			this.Controls.Add(this.teUsername);
			this.Name = "UserPasswordInputForm";
			((System.ComponentModel.ISupportInitialize)(this.textEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teUsername.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		public static DialogResult ShowUserPassword(string caption, IProviderSetting setting, string server) {
			using (UserPasswordInputForm f = new UserPasswordInputForm()) {
				f.textEdit.Properties.PasswordChar = '\u25CF';
				f.label.Text = Util.GetString(typeof(UserPasswordInputForm), "Please specify a username and password for \"{0}\"", server);
				f.Text = caption;
				f.teUsername.Text = setting.Username;
				f.textEdit.Text = Util.Decrypt(setting.Password);
				DialogResult r = f.ShowDialog();
				// Any other result, such as Cancel or closing the window, leaves the setting
				// untouched.
				if (r == DialogResult.OK) {
					setting.Username = f.teUsername.Text;
					setting.Password = Util.Encrypt(f.textEdit.Text);
				}
				return r;
			}
		}

		#endregion
	}
}
