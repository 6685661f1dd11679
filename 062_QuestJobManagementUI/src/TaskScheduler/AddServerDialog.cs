/*
 * Dialog that collects a server name and either the current credentials or an explicit login and
 * password, exposing them through IBaseAddServerDialog. Text-change and radio handlers call
 * EnableBtnOK, so OK is enabled only when the server name is non-empty and, for specified
 * credentials, the login is also non-empty. Switching credential modes stashes or restores the
 * typed login and password. Domain is derived from the login text and falls back to ServerName.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using DevExpress.XtraEditors;


namespace Quest.JobManagement.UI.TaskScheduler
{
	public class AddServerDialog : XtraForm, IBaseAddServerDialog
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lServerNameCaption;
		private System.Windows.Forms.TextBox tbServerName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblImage;
		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.CheckBox cbSaveCred;
		private System.Windows.Forms.RadioButton rbCurrentCred;
		private System.Windows.Forms.RadioButton rbSpecCred;
		private System.Windows.Forms.TextBox tbLogin;
		private System.Windows.Forms.TextBox tbPassword;
		private System.Windows.Forms.Label lblLogin;
		private System.Windows.Forms.Label lblPassword;

		/// <summary>
		/// Holds what the login and password boxes contained when specified credentials were
		/// chosen, and puts it back when current credentials are chosen again.
		/// </summary>
		private string m_login = "";
		private string m_password = "";

		public AddServerDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void AddServerDialog_Load(object sender, System.EventArgs e)
		{
			// Takes the parent form's icon only when a parent form exists; otherwise the icon is
			// left as it was set.
			if ( ParentForm != null )
				Icon = this.ParentForm.Icon;
		}

		#region IBaseAddServerDialog Members

		public string ServerName
		{
			get { return tbServerName.Text; }
			set { tbServerName.Text = value; }
		}

		public bool IsReadOnlyServerName
		{
			// Read-only is expressed by disabling the text box, so this getter is the inverse of
			// Enabled.
			get { return !tbServerName.Enabled; }
			set { tbServerName.Enabled = !value; }
		}

		public bool IsCurrentCredential
		{
			get { return rbCurrentCred.Checked; }
			set
			{
				rbCurrentCred.Checked = value;
				rbSpecCred.Checked = !value;
			}
		}

		public bool IsSavePassword
		{
			get { return cbSaveCred.Checked; }
			set { cbSaveCred.Checked = value; }
		}

		public string Login
		{
			get { return this.GetLogin(); }
			set { tbLogin.Text = value; }
		}

		public string Password
		{
			get { return tbPassword.Text; }
			set { tbPassword.Text = value; }
		}

		#endregion

		protected string GetLogin()
		{
			return tbLogin.Text;
		}

		protected string GetDomain()
		{
			//If login has domain we'd return domain from login otherwise we'd return server name
			int iIndex = tbLogin.Text.IndexOf("\\");
			if (iIndex != -1 && iIndex > 0)
			{
				return tbLogin.Text.Substring(0, iIndex);
			}
			iIndex = tbLogin.Text.IndexOf("@");
			// At least two characters must follow the @: "u@ab" yields "ab", while "u@a" falls
			// through to ServerName.
			if (iIndex != -1 && tbLogin.Text.Length > iIndex+2)
			{
				return tbLogin.Text.Substring(iIndex+1);
			}
			return ServerName;
		}

		#region IBaseAddServerDialog Members

		public string Domain
		{
			get
			{
				// Computed from the current login text on every read via GetDomain.
				return this.GetDomain();
			}
			set
			{
			}
		}

		#endregion

		private void tbServerName_TextChanged(object sender, System.EventArgs e)
		{
			//Enable ButtonOK only when server name is not empty and login isn't empty if required specified credential.
			this.EnableBtnOK();
		}

		private void tbServerName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Pressing Enter in the server-name box sets DialogResult to OK, which closes the
			// dialog when it is shown modally.
			if (e.KeyCode == Keys.Return)
			{
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Wired only to rbSpecCred's CheckedChanged, so it runs on either transition and tests
		/// rbCurrentCred to tell which way the selection went.
		/// </summary>
		private void radioButton1_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rbCurrentCred.Checked)
			{
				tbLogin.Text = m_login;
				tbPassword.Text = m_password;
				lblLogin.Enabled = false;
				lblPassword.Enabled = false;
				tbLogin.Enabled = false;
				tbPassword.Enabled = false;
				cbSaveCred.Enabled = false;
			}
			else
			{
				// Saves what the boxes held before clearing them, so that switching back to
				// current credentials restores it.
				m_login = tbLogin.Text;
				m_password = tbPassword.Text;
				tbLogin.Text = String.Empty;
				tbPassword.Text = String.Empty;
				lblLogin.Enabled = true;
				lblPassword.Enabled = true;
				tbLogin.Enabled = true;
				tbPassword.Enabled = true;
				cbSaveCred.Enabled = true;
			}
			EnableBtnOK();
		}

		private void tbLogin_TextChanged(object sender, System.EventArgs e)
		{
			//Enable ButtonOK only when server name is not empty and login isn't empty if required specified credential.
			this.EnableBtnOK();
		}

		private void EnableBtnOK()
		{
			//Enable ButtonOK only when server name is not empty and login isn't empty if required specified credential.
			btnOK.Enabled = this.CheckServerName() && this.CheckLogin();
		}

		private bool CheckServerName()
		{
			return tbServerName.Text.Length>0;
		}

		private bool CheckLogin()
		{
			// A login is required only when specified credentials are chosen; with current
			// credentials this check passes.
			return (!rbSpecCred.Checked || tbLogin.Text.Length>0);
		}
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddServerDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lServerNameCaption = new System.Windows.Forms.Label();
            this.tbServerName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblImage = new System.Windows.Forms.Label();
            this.lblCaption = new System.Windows.Forms.Label();
            this.cbSaveCred = new System.Windows.Forms.CheckBox();
            this.rbCurrentCred = new System.Windows.Forms.RadioButton();
            this.rbSpecCred = new System.Windows.Forms.RadioButton();
            this.tbLogin = new System.Windows.Forms.TextBox();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.lblLogin = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Name = "label1";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lServerNameCaption
            // 
            resources.ApplyResources(this.lServerNameCaption, "lServerNameCaption");
            this.lServerNameCaption.Name = "lServerNameCaption";
            // 
            // tbServerName
            // 
            resources.ApplyResources(this.tbServerName, "tbServerName");
            this.tbServerName.Name = "tbServerName";
            this.tbServerName.TextChanged += new System.EventHandler(this.tbServerName_TextChanged);
            this.tbServerName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbServerName_KeyDown);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Name = "label2";
            // 
            // lblImage
            // 
            resources.ApplyResources(this.lblImage, "lblImage");
            this.lblImage.Name = "lblImage";
            // 
            // lblCaption
            // 
            resources.ApplyResources(this.lblCaption, "lblCaption");
            this.lblCaption.Name = "lblCaption";
            // 
            // cbSaveCred
            // 
            resources.ApplyResources(this.cbSaveCred, "cbSaveCred");
            this.cbSaveCred.Name = "cbSaveCred";
            this.cbSaveCred.UseVisualStyleBackColor = true;
            // 
            // rbCurrentCred
            // 
            resources.ApplyResources(this.rbCurrentCred, "rbCurrentCred");
            this.rbCurrentCred.Checked = true;
            this.rbCurrentCred.Name = "rbCurrentCred";
            this.rbCurrentCred.TabStop = true;
            this.rbCurrentCred.UseVisualStyleBackColor = true;
            // 
            // rbSpecCred
            // 
            resources.ApplyResources(this.rbSpecCred, "rbSpecCred");
            this.rbSpecCred.Name = "rbSpecCred";
            this.rbSpecCred.UseVisualStyleBackColor = true;
            this.rbSpecCred.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // tbLogin
            // 
            resources.ApplyResources(this.tbLogin, "tbLogin");
            this.tbLogin.Name = "tbLogin";
            this.tbLogin.TextChanged += new System.EventHandler(this.tbLogin_TextChanged);
            // 
            // tbPassword
            // 
            resources.ApplyResources(this.tbPassword, "tbPassword");
            this.tbPassword.Name = "tbPassword";
            // 
            // lblLogin
            // 
            resources.ApplyResources(this.lblLogin, "lblLogin");
            this.lblLogin.Name = "lblLogin";
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // AddServerDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblLogin);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.tbLogin);
            this.Controls.Add(this.rbSpecCred);
            this.Controls.Add(this.rbCurrentCred);
            this.Controls.Add(this.cbSaveCred);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.lblImage);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbServerName);
            this.Controls.Add(this.lServerNameCaption);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddServerDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AddServerDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region IBaseAddServerDialog Members

		/// <summary>
		/// These explicit interface members forward to the Form's own DialogResult and ShowDialog,
		/// so callers holding only the interface can show the dialog modally, with or without an
		/// owner window.
		/// </summary>
		DialogResult IBaseAddServerDialog.DialogResult
		{
			get
			{
				return this.DialogResult;
			}
		}

		DialogResult IBaseAddServerDialog.ShowDialog()
		{
			return this.ShowDialog();
		}

		DialogResult IBaseAddServerDialog.ShowDialog(IWin32Window parentControl)
		{
			return this.ShowDialog(parentControl);
		}

		#endregion
	}
}
