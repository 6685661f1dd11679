/*
 * Edits the stored user token. The text box starts with the value from the settings, and Save is
 * enabled only when the trimmed text is exactly 32 characters long. Save stores the trimmed text
 * and closes the slider; Cancel closes it without saving.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Controls;
using Quest.Toad.Util;

namespace Quest.Toad.ProjectLucy
{
	/// <summary>
	/// Asks for the Project Lucy user token (32 characters, from the user's profile page on the
	/// portal; a new user signs up there first). Save stores it in the settings and closes the
	/// slider; the form reads it back when the slider closes.
	/// </summary>
	public class UserTokenDialog : BaseUserImageListControl
	{
		private const int TokenLength = 32;

		private LabelControl lblPrompt;
		private TextEdit txtToken;
		private HyperLinkEdit linkSignUp;
		private HyperLinkEdit linkProfile;
		private SimpleButton btnSave;
		private SimpleButton btnCancel;

		public UserTokenDialog()
		{
			InitializeComponent();
			BackColor = ProjectLucyForm.GetBackColor(true);
			txtToken.Text = ProjectLucySettings.Instance.UserToken;
		}

		private void InitializeComponent()
		{
			this.lblPrompt = new LabelControl();
			this.txtToken = new TextEdit();
			this.linkSignUp = new HyperLinkEdit();
			this.linkProfile = new HyperLinkEdit();
			this.btnSave = new SimpleButton();
			this.btnCancel = new SimpleButton();
			this.SuspendLayout();
			// 
			// lblPrompt
			// 
			this.lblPrompt.Location = new Point(10, 12);
			this.lblPrompt.Name = "lblPrompt";
			this.lblPrompt.Size = new Size(520, 16);
			this.lblPrompt.Text = Global.GetString(typeof(UserTokenDialog), "User Token (32 characters, shown on your profile page):");
			// 
			// txtToken
			// 
			this.txtToken.Location = new Point(10, 34);
			this.txtToken.Name = "txtToken";
			this.txtToken.Properties.MaxLength = TokenLength;
			this.txtToken.Size = new Size(520, 20);
			this.txtToken.TabIndex = 0;
			this.txtToken.TextChanged += new EventHandler(this.txtToken_TextChanged);
			// 
			// linkSignUp
			// 
			this.linkSignUp.EditValue = Global.GetString(typeof(UserTokenDialog), "Sign up for Project Lucy");
			this.linkSignUp.Location = new Point(10, 64);
			this.linkSignUp.Name = "linkSignUp";
			this.linkSignUp.OpenLink += (s, e) => e.EditValue = ProjectLucyController.ProjectLucySignUpPage;
			this.linkSignUp.Size = new Size(250, 20);
			this.linkSignUp.TabIndex = 3;
			// 
			// linkProfile
			// 
			this.linkProfile.EditValue = Global.GetString(typeof(UserTokenDialog), "Open your profile page");
			this.linkProfile.Location = new Point(280, 64);
			this.linkProfile.Name = "linkProfile";
			this.linkProfile.OpenLink += (s, e) => e.EditValue = ProjectLucyController.ProjectLucyProfilePage;
			this.linkProfile.Size = new Size(250, 20);
			this.linkProfile.TabIndex = 4;
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.Location = new Point(354, 96);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new Size(85, 23);
			this.btnSave.TabIndex = 1;
			this.btnSave.Text = Global.GetString(typeof(UserTokenDialog), "Save");
			this.btnSave.Click += new EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new Point(445, 96);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(85, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = Global.GetString(typeof(UserTokenDialog), "Cancel");
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// UserTokenDialog
			// 
			this.Controls.Add(this.lblPrompt);
			this.Controls.Add(this.txtToken);
			this.Controls.Add(this.linkSignUp);
			this.Controls.Add(this.linkProfile);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCancel);
			this.Name = "UserTokenDialog";
			this.Size = new Size(540, 128);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The slider this dialog is shown in, closed by Save and Cancel.
		/// </summary>
		public Slider Slider { get; set; }

		private void txtToken_TextChanged(object sender, EventArgs e)
		{
			// Surrounding spaces do not count toward the length. For example, 31 characters plus a
			// trailing space leaves Save disabled.
			btnSave.Enabled = txtToken.Text != null && txtToken.Text.Trim().Length == TokenLength;
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			ProjectLucySettings.Instance.UserToken = txtToken.Text.Trim();
			// Slider must be assigned before Save or Cancel is clicked, because both handlers
			// dereference it.
			Slider.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Slider.Close();
		}
	}
}
