/*
 * A WinForms control that shows a MySQL account's user name, host, password and SSL/X509
 * requirements and turns the edits into one GRANT USAGE statement. Setting Trl loads the account
 * row through UserAccessViewControl.GetUserAccess, takes host and user from the TrlParser, and
 * reveals only the SSL edits whose columns that row has. GetScript then either appends the
 * statement to the notification's StringBuilder or returns a ScriptError. A null host or user
 * marks a new account, and both ReadOnly and the Trl setter use that to choose between
 * always-shown password fields and the specifyPassword tick box. IsLike has to be set before Trl,
 * because the Trl setter reads it.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.FastData;
using Quest.Toad.Controls;
using Quest.Toad.Doe;
using Quest.Toad.Doe.Base;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL.Dov {
	public sealed class UserInfoViewControl : Quest.Toad.Controls.BaseUserControl {
		/// <summary>
		/// The account's columns; only its first row is read, and when it has none the edits keep
		/// their defaults.
		/// </summary>
		private FastTable userInfo;
		/// <summary>
		/// Stays null when the parser yields no schema, which the control treats as a new account,
		/// as it does a null user.
		/// </summary>
		private string host = null;
		private string user = null;
		/// <summary>
		/// The stored "password" column value, written back with IDENTIFIED BY PASSWORD when an
		/// account is renamed without a new password.
		/// </summary>
		private string oldPassword;
		private ITrl trl;
		/// <summary>
		/// When true, GetScript refuses to run unless the name or host differs from the loaded
		/// account.
		/// </summary>
		private bool isLike;
		private ToadLabel userNameLabel;
		private ToadLabel hostNameLabel;
		private ToadLabel passwordLabel;
		private ToadLabel sslCipherLabel;
		private ToadLabel issuerLabel;
		private ToadLabel subjectLabel;
		private DevExpress.XtraEditors.CheckEdit requireSSL;
		private DevExpress.XtraEditors.TextEdit userName;
		private DevExpress.XtraEditors.TextEdit hostName;
		private DevExpress.XtraEditors.TextEdit password;
		private DevExpress.XtraEditors.TextEdit sslCipher;
		private DevExpress.XtraEditors.TextEdit issuer;
		private DevExpress.XtraEditors.CheckEdit requireX509;
		private DevExpress.XtraEditors.TextEdit repeatPassword;
		private Quest.Toad.Controls.ToadLabel repeatLabel;
		private DevExpress.XtraEditors.CheckEdit specifyPassword;
		private DevExpress.XtraEditors.TextEdit subject;

		/// <summary>
		/// The getter reads only userName, which is valid because the setter assigns the same
		/// ReadOnly value to every edit; before any set it returns the designer's true.
		/// </summary>
		public bool ReadOnly {
			set {
				password.Visible = repeatLabel.Visible = repeatPassword.Visible = !value;
				((DevExpress.XtraEditors.Repository.RepositoryItem)userName.Properties).ReadOnly = ((DevExpress.XtraEditors.Repository.RepositoryItem)hostName.Properties).ReadOnly = ((DevExpress.XtraEditors.Repository.RepositoryItem)password.Properties).ReadOnly = ((DevExpress.XtraEditors.Repository.RepositoryItem)repeatPassword.Properties).ReadOnly = ((DevExpress.XtraEditors.Repository.RepositoryItem)sslCipher.Properties).ReadOnly = ((DevExpress.XtraEditors.Repository.RepositoryItem)requireX509.Properties).ReadOnly = ((DevExpress.XtraEditors.Repository.RepositoryItem)requireSSL.Properties).ReadOnly = ((DevExpress.XtraEditors.Repository.RepositoryItem)subject.Properties).ReadOnly = ((DevExpress.XtraEditors.Repository.RepositoryItem)issuer.Properties).ReadOnly = value;
				if (host == null || user == null) {
					passwordLabel.Visible = !value;
					((DevExpress.XtraEditors.Repository.RepositoryItem)password.Properties).Enabled = ((DevExpress.XtraEditors.Repository.RepositoryItem)repeatPassword.Properties).Enabled = !value;
				} else {
					// For an existing account the password edits open only when specifyPassword is
					// ticked.
					specifyPassword.Visible = !value;
					passwordLabel.Visible = false;
					((DevExpress.XtraEditors.Repository.RepositoryItem)password.Properties).Enabled = ((DevExpress.XtraEditors.Repository.RepositoryItem)repeatPassword.Properties).Enabled = !value && specifyPassword.Checked;
				}
			}

			get {
				return ((DevExpress.XtraEditors.Repository.RepositoryItem)userName.Properties).ReadOnly;
			}
		}

        /// <summary>
        /// Example: loaded `bob`@`localhost`, nothing renamed, password not ticked, SSL off gives
        /// "GRANT USAGE ON *.* TO `bob`@`localhost` REQUIRE NONE;" followed by a newline.
        /// </summary>
        public ScriptInfo GetScript(DoePageControl propertiesPage, NotificationInfo info) {
			ScriptInfo script = new ScriptInfo();
			System.Text.StringBuilder s = info.Statement;
			bool isRename = false;
			if (host != null && user != null) {
				// String operands, so these are value comparisons; any change of name or host
				// counts as a rename.
				if (host != (string) hostName.EditValue || user != (string) userName.EditValue) {
					isRename = true;
				}
			}
			if (!isRename && isLike) {
				script.Errors.Add(new ScriptError(Global.GetString(typeof (UserInfoViewControl), "Same username"), Global.GetString(typeof (UserInfoViewControl), "Need a new username or hostname"), propertiesPage, userName, null));
				return script;
			}
			// Backticks are doubled so names containing them stay inside the quoted identifier.
			s.Append("GRANT USAGE ON *.* TO `" + Convert.ToString(userName.EditValue).Replace("`", "``") + "`@`" + Convert.ToString(hostName.EditValue).Replace("`", "``") + "`");
			// A new account (no host or no user yet) always sets a password,
			// while an existing one sets it only when specifyPassword is ticked.
			if (host == null || user == null || specifyPassword.Checked) {
				if ((string) password.EditValue != (string) repeatPassword.EditValue) {
					script.Errors.Add(new ScriptError(Global.GetString(typeof (UserInfoViewControl), "Passwords don't match"), Global.GetString(typeof (UserInfoViewControl), "The two passwords don't match"), propertiesPage, password, null));
					return script;
				}
				// Single quotes are doubled so the password stays one SQL string literal.
				s.Append(" IDENTIFIED BY '" + ((string) password.EditValue).Replace("'", "''") + "'");
			} else if (isRename) {
				s.Append(" IDENTIFIED BY PASSWORD '" + oldPassword + "'");
			}
			if (requireSSL.Checked) {
				if (requireX509.Checked) {
					s.Append(" REQUIRE X509");
				} else {
					s.Append(" REQUIRE SSL");
				}
				// Joins the cipher, issuer and subject clauses with AND; for example, an empty
				// cipher with issuer "A" and subject "B" yields " ISSUER 'A' AND SUBJECT 'B'".
				bool wasPrevious = false;
				if (((string) this.sslCipher.EditValue).Length > 0) {
					s.Append(" CIPHER '" + ((string) sslCipher.EditValue).Replace("'", "''") + "'");
					wasPrevious = true;
				}
				if (((string) issuer.EditValue).Length > 0) {
					if (wasPrevious) {
						s.Append(" AND");
					} else {
						wasPrevious = true;
					}
					s.Append(" ISSUER '" + ((string) issuer.EditValue).Replace("'", "''") + "'");
				}
				if (((string) subject.EditValue).Length > 0) {
					if (wasPrevious) {
						s.Append(" AND");
					} else {
						wasPrevious = true;
					}
					s.Append(" SUBJECT '" + ((string) subject.EditValue).Replace("'", "''") + "'");
				}
			} else {
				s.Append(" REQUIRE NONE");
			}
			s.Append(";\n");
			return script;
		}

		public string Username {
			get {
				return (string) userName.EditValue;
			}

			set {
				userName.EditValue = value;
			}
		}

		/// <summary>
		/// Read by the Trl setter, so it takes effect only if assigned first.
		/// </summary>
		public bool IsLike {
			set {
				isLike = value;
			}
		}

		public DevExpress.XtraEditors.TextEdit UsernameEdit {
			get {
				return userName;
			}
		}

		public string Hostname {
			get {
				return (string) hostName.EditValue;
			}
		}

		public DevExpress.XtraEditors.TextEdit HostnameEdit {
			get {
				return hostName;
			}
		}

		public UserInfoViewControl() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// Order matters: host and user are set before the visibility choice below, and ReadOnly
        /// should already hold its final value.
        /// </summary>
        internal ITrl Trl {
			set {
				trl = value;
				userInfo = UserAccessViewControl.GetUserAccess(trl);
				TrlParser parser = new TrlParser(trl);
				host = parser.Schema;
				user = parser.DatabaseObject;
				if (host == null) {
					// A new account defaults its host to "localhost".
					hostName.EditValue = "localhost";
				} else {
					hostName.EditValue = host;
				}
				userName.EditValue = user;
				if ((host == null || user == null) && !isLike) {
					passwordLabel.Visible = password.Visible = repeatPassword.Visible = repeatLabel.Visible = true;
					specifyPassword.Visible = false;
				} else {
					// The designer starts every edit read-only, so this branch runs only when
					// ReadOnly was set to false before Trl.
					if (!ReadOnly) {
						passwordLabel.Visible = false;
						specifyPassword.Visible = true;
						((DevExpress.XtraEditors.Repository.RepositoryItem)password.Properties).Enabled = ((DevExpress.XtraEditors.Repository.RepositoryItem)repeatPassword.Properties).Enabled = specifyPassword.Checked;
					}
				}
				// The handler is attached here, not in InitializeComponent, so it sees no changes
				// made before Trl is set.
				requireSSL.CheckedChanged += requireSSL_CheckedChanged;
				// Populate edits
				FastRow u = null;
				if (userInfo.Rows.Count > 0) {
					u = userInfo.Rows[0];
				}
				foreach (FastColumn c in userInfo.Columns) {
					// Column names are lowered, so any letter case matches; columns outside these
					// five are ignored.
					switch (c.ColumnName.ToLower()) {
						case "ssl_type":
							requireSSL.Visible = true;
							// Called directly to sync the enabled state first; later Checked
							// assignments raise it through the subscription.
							requireSSL_CheckedChanged(null, null);
							requireX509.Visible = true;
							if (u != null) {
								// Any non-empty ssl_type counts as SSL required; X509 is matched
								// without regard to case.
								requireSSL.Checked = u[c] != null && u[c].ToString().Length > 0;
								requireX509.Checked = u[c] != null && String.Compare(u[c].ToString(), "X509", true) == 0;
							}
							break;
						case "ssl_cipher":
							sslCipher.Visible = true;
							sslCipherLabel.Visible = true;
							if (u != null) {
								sslCipher.EditValue = ColumnText(u[c]);
							}
							break;
						case "x509_issuer":
							issuer.Visible = true;
							issuerLabel.Visible = true;
							if (u != null) {
								issuer.EditValue = ColumnText(u[c]);
							}
							break;
						case "x509_subject":
							subject.Visible = true;
							subjectLabel.Visible = true;
							if (u != null) {
								subject.EditValue = ColumnText(u[c]);
							}
							break;
						case "password":
							if (u != null) {
								oldPassword = (string) u[c];
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// An SSL column of the account: a blob in MySQL's mysql.user, text in MariaDB's (a view).
		/// </summary>
		private static string ColumnText(object value) {
			// Byte arrays are decoded as ASCII, anything else goes through Convert.ToString, which
			// turns null into an empty string, so GetScript's Length checks see text.
			byte[] bytes = value as byte[];
			return bytes != null ? System.Text.Encoding.ASCII.GetString(bytes) : Convert.ToString(value);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserInfoViewControl));
            this.userNameLabel = new Quest.Toad.Controls.ToadLabel();
            this.hostNameLabel = new Quest.Toad.Controls.ToadLabel();
            this.passwordLabel = new Quest.Toad.Controls.ToadLabel();
            this.sslCipherLabel = new Quest.Toad.Controls.ToadLabel();
            this.issuerLabel = new Quest.Toad.Controls.ToadLabel();
            this.subjectLabel = new Quest.Toad.Controls.ToadLabel();
            this.requireSSL = new DevExpress.XtraEditors.CheckEdit();
            this.userName = new DevExpress.XtraEditors.TextEdit();
            this.hostName = new DevExpress.XtraEditors.TextEdit();
            this.password = new DevExpress.XtraEditors.TextEdit();
            this.sslCipher = new DevExpress.XtraEditors.TextEdit();
            this.issuer = new DevExpress.XtraEditors.TextEdit();
            this.subject = new DevExpress.XtraEditors.TextEdit();
            this.requireX509 = new DevExpress.XtraEditors.CheckEdit();
            this.repeatPassword = new DevExpress.XtraEditors.TextEdit();
            this.repeatLabel = new Quest.Toad.Controls.ToadLabel();
            this.specifyPassword = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.requireSSL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hostName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.password.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sslCipher.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.issuer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.subject.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requireX509.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repeatPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.specifyPassword.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // userNameLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.userNameLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.userNameLabel, "");
            resources.ApplyResources(this.userNameLabel, "userNameLabel");
            this.userNameLabel.Name = "userNameLabel";
            // 
            // hostNameLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.hostNameLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.hostNameLabel, "");
            resources.ApplyResources(this.hostNameLabel, "hostNameLabel");
            this.hostNameLabel.Name = "hostNameLabel";
            // 
            // passwordLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.passwordLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.passwordLabel, "");
            resources.ApplyResources(this.passwordLabel, "passwordLabel");
            this.passwordLabel.Name = "passwordLabel";
            // 
            // sslCipherLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.sslCipherLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.sslCipherLabel, "");
            resources.ApplyResources(this.sslCipherLabel, "sslCipherLabel");
            this.sslCipherLabel.Name = "sslCipherLabel";
            // 
            // issuerLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.issuerLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.issuerLabel, "");
            resources.ApplyResources(this.issuerLabel, "issuerLabel");
            this.issuerLabel.Name = "issuerLabel";
            // 
            // subjectLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.subjectLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.subjectLabel, "");
            resources.ApplyResources(this.subjectLabel, "subjectLabel");
            this.subjectLabel.Name = "subjectLabel";
            // 
            // requireSSL
            // 
            this.helpTopicProvider.SetHelpFile(this.requireSSL, "");
            this.helpTopicProvider.SetHelpTopic(this.requireSSL, "");
            resources.ApplyResources(this.requireSSL, "requireSSL");
            this.requireSSL.Name = "requireSSL";
            this.requireSSL.Properties.Caption = resources.GetString("requireSSL.Properties.Caption");
            this.requireSSL.Properties.ReadOnly = true;
            // 
            // userName
            // 
            resources.ApplyResources(this.userName, "userName");
            this.helpTopicProvider.SetHelpFile(this.userName, "");
            this.helpTopicProvider.SetHelpTopic(this.userName, "");
            this.userName.Name = "userName";
            this.userName.Properties.ReadOnly = true;
            // 
            // hostName
            // 
            resources.ApplyResources(this.hostName, "hostName");
            this.helpTopicProvider.SetHelpFile(this.hostName, "");
            this.helpTopicProvider.SetHelpTopic(this.hostName, "");
            this.hostName.Name = "hostName";
            this.hostName.Properties.ReadOnly = true;
            // 
            // password
            // 
            resources.ApplyResources(this.password, "password");
            this.helpTopicProvider.SetHelpFile(this.password, "");
            this.helpTopicProvider.SetHelpTopic(this.password, "");
            this.password.Name = "password";
            this.password.Properties.PasswordChar = '*';
            this.password.Properties.ReadOnly = true;
            // 
            // sslCipher
            // 
            resources.ApplyResources(this.sslCipher, "sslCipher");
            this.helpTopicProvider.SetHelpFile(this.sslCipher, "");
            this.helpTopicProvider.SetHelpTopic(this.sslCipher, "");
            this.sslCipher.Name = "sslCipher";
            this.sslCipher.Properties.ReadOnly = true;
            // 
            // issuer
            // 
            resources.ApplyResources(this.issuer, "issuer");
            this.helpTopicProvider.SetHelpFile(this.issuer, "");
            this.helpTopicProvider.SetHelpTopic(this.issuer, "");
            this.issuer.Name = "issuer";
            this.issuer.Properties.ReadOnly = true;
            // 
            // subject
            // 
            resources.ApplyResources(this.subject, "subject");
            this.helpTopicProvider.SetHelpFile(this.subject, "");
            this.helpTopicProvider.SetHelpTopic(this.subject, "");
            this.subject.Name = "subject";
            this.subject.Properties.ReadOnly = true;
            // 
            // requireX509
            // 
            resources.ApplyResources(this.requireX509, "requireX509");
            this.helpTopicProvider.SetHelpFile(this.requireX509, "");
            this.helpTopicProvider.SetHelpTopic(this.requireX509, "");
            this.requireX509.Name = "requireX509";
            this.requireX509.Properties.Caption = resources.GetString("requireX509.Properties.Caption");
            this.requireX509.Properties.ReadOnly = true;
            // 
            // repeatPassword
            // 
            resources.ApplyResources(this.repeatPassword, "repeatPassword");
            this.helpTopicProvider.SetHelpFile(this.repeatPassword, "");
            this.helpTopicProvider.SetHelpTopic(this.repeatPassword, "");
            this.repeatPassword.Name = "repeatPassword";
            this.repeatPassword.Properties.PasswordChar = '*';
            this.repeatPassword.Properties.ReadOnly = true;
            // 
            // repeatLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.repeatLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.repeatLabel, "");
            resources.ApplyResources(this.repeatLabel, "repeatLabel");
            this.repeatLabel.Name = "repeatLabel";
            // 
            // specifyPassword
            // 
            this.helpTopicProvider.SetHelpFile(this.specifyPassword, "");
            this.helpTopicProvider.SetHelpTopic(this.specifyPassword, "");
            resources.ApplyResources(this.specifyPassword, "specifyPassword");
            this.specifyPassword.Name = "specifyPassword";
            this.specifyPassword.Properties.Caption = resources.GetString("specifyPassword.Properties.Caption");
            this.specifyPassword.CheckedChanged += new System.EventHandler(this.specifyPassword_CheckedChanged);
            // 
            // UserInfoViewControl
            // 
            this.Controls.Add(this.specifyPassword);
            this.Controls.Add(this.repeatPassword);
            this.Controls.Add(this.repeatLabel);
            this.Controls.Add(this.requireX509);
            this.Controls.Add(this.subject);
            this.Controls.Add(this.issuer);
            this.Controls.Add(this.sslCipher);
            this.Controls.Add(this.password);
            this.Controls.Add(this.hostName);
            this.Controls.Add(this.userName);
            this.Controls.Add(this.requireSSL);
            this.Controls.Add(this.subjectLabel);
            this.Controls.Add(this.issuerLabel);
            this.Controls.Add(this.sslCipherLabel);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.hostNameLabel);
            this.Controls.Add(this.userNameLabel);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "UserInfoViewControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.requireSSL.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hostName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sslCipher.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.issuer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.subject.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requireX509.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repeatPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.specifyPassword.Properties)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The X509, cipher, issuer and subject edits are usable only while SSL is required.
		/// </summary>
		private void requireSSL_CheckedChanged(object sender, System.EventArgs e) {
			requireX509.Enabled = ((DevExpress.XtraEditors.Repository.RepositoryItem)issuer.Properties).Enabled = ((DevExpress.XtraEditors.Repository.RepositoryItem)subject.Properties).Enabled = ((DevExpress.XtraEditors.Repository.RepositoryItem)sslCipher.Properties).Enabled = requireSSL.Checked;
		}

		private void specifyPassword_CheckedChanged(object sender, System.EventArgs e) {
			((DevExpress.XtraEditors.Repository.RepositoryItem)password.Properties).Enabled = ((DevExpress.XtraEditors.Repository.RepositoryItem)repeatPassword.Properties).Enabled = specifyPassword.Checked;
		}

        /// <summary>
        /// A node named "Credentials" whose Show builds a fresh control on each call.
        /// </summary>
        internal sealed class UserInfoTrl : BaseTrl, ITrlShow, ITrlHelpTopic {
			public UserInfoTrl(string location, Toad.Db.IConnection connection) : base(location, connection) {
				Name = Global.GetString(typeof (UserInfoViewControl), "Credentials");
			}

			public Control Show() {
				UserInfoViewControl control = new UserInfoViewControl();
				// Trl is assigned before the help settings, so the control is filled by the time
				// it is returned.
				control.Trl = this;
				control.helpTopicProvider.SetHelpTopic(control, HelpTopic);
				control.helpTopicProvider.SetHelpFile(control, HelpFile);
				return control;
			}

			public string HelpTopic {
				get {
					return @"Users\Users.htm";
				}
			}

			public string HelpFile {
				get {
					return "TS10.chm";
				}
			}
		}
	}
}
