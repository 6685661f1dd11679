/*
 * Provides the editor for creating, altering or renaming a MySQL user account, and builds the SQL
 * that revokes a user's grants and drops the user. The form has two pages: a properties page
 * showing user info and an access page showing privileges. GetScript checks that a username and
 * hostname are present. For an existing user whose name or host changed, it first adds a drop
 * script from GenerateDropUserSql, then a create or alter script built from both controls. Init
 * must run before GenerateDropUserSql, because it is the only place the three static Sql templates
 * are assigned.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Text;
using System.ComponentModel;

using Quest.Toad.ActionManagement;
using Quest.Toad.Db;
using Quest.Toad.Doe;
using Quest.Toad.Doe.Base;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.MySQL;
using Quest.Toad.MySQL.Dov;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;

using Quest.FastData;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Quest.Toad.MySQL.Doe
{
	public sealed class UserEditForm : MySQLDoeForm
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Page declarations 

		/// <summary>
		/// Placeholder query that lists the account's grants. GenerateDropUserSql fills it with
		/// username then hostname.
		/// </summary>
		private static Sql ShowAllPrivSql;
		private static Sql DropGrantPrivSql;
		private static Sql DropUserSql;

		private Quest.Toad.Doe.Base.DoePageControl propertiesPage;
		private Quest.Toad.Doe.Base.DoePageControl accessPage;
		private Quest.Toad.MySQL.Dov.UserAccessViewControl userAccess;
		private Quest.Toad.MySQL.Dov.UserInfoViewControl userInfo;

		#endregion

		public static void Init() 
		{
			ShowAllPrivSql = new Sql(typeof(UserEditForm), "DropAllPrivileges",
				"Revoke all priveleges for a user", "SHOW GRANTS FOR {{Quote(?)}}@{{Quote(?)}}", "MySQL", "3.12");
			// Both templates take the username as {0} and the hostname as {1}, inside backticks.
			// Callers pass them through EscapeQuotedName first.
			DropGrantPrivSql = new Sql(typeof(UserEditForm), "DropGrantPrivileges",
				"Revoke grant priveleges for a user", "REVOKE GRANT OPTION ON *.* FROM `{0}`@`{1}`", "MySQL", "3.12");
			DropUserSql = new Sql(typeof(UserEditForm), "DropUser",
				"Drop user", "DROP USER `{0}`@`{1}`", "MySQL", "3.12");
		}

		public UserEditForm( )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Replaces the empty username set by InitializeComponent with a localized placeholder.
			userInfo.Username = Global.GetString(typeof(UserEditForm), "unknown");
            FormHelpTopic = "Users\\Defining_User_Properties.htm";
            FormHelpFile = "TS10.chm";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserEditForm));
			this.propertiesPage = new Quest.Toad.Doe.Base.DoePageControl();
			this.userInfo = new Quest.Toad.MySQL.Dov.UserInfoViewControl();
			this.accessPage = new Quest.Toad.Doe.Base.DoePageControl();
			this.userAccess = new Quest.Toad.MySQL.Dov.UserAccessViewControl();
			this.propertiesPage.SuspendLayout();
			this.accessPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// propertiesPage
			// 
			this.propertiesPage.Controls.Add(this.userInfo);
			resources.ApplyResources(this.propertiesPage, "propertiesPage");
			this.helpTopicProvider.SetHelpFile(this.propertiesPage, "TS10.chm");
			this.helpTopicProvider.SetHelpTopic(this.propertiesPage, "Users\\Defining_User_Properties.htm");
			this.propertiesPage.ImageIndex = 44;
			this.propertiesPage.Name = "propertiesPage";
			this.propertiesPage.ShowLabel = true;
			this.propertiesPage.ShowPage = true;
			this.toolTip.SetSuperTip(this.propertiesPage, null);
			// 
			// userInfo
			// 
			resources.ApplyResources(this.userInfo, "userInfo");
			this.helpTopicProvider.SetHelpFile(this.userInfo, "");
			this.helpTopicProvider.SetHelpTopic(this.userInfo, "");
			this.userInfo.Name = "userInfo";
			this.userInfo.ReadOnly = false;
			this.toolTip.SetSuperTip(this.userInfo, null);
			this.userInfo.Username = "";
			// 
			// accessPage
			// 
			this.accessPage.Controls.Add(this.userAccess);
			resources.ApplyResources(this.accessPage, "accessPage");
			this.helpTopicProvider.SetHelpFile(this.accessPage, "TS10.chm");
			this.helpTopicProvider.SetHelpTopic(this.accessPage, "Users\\Setting_User_Access.htm");
			this.accessPage.ImageIndex = 44;
			this.accessPage.Name = "accessPage";
			this.accessPage.ShowLabel = true;
			this.accessPage.ShowPage = true;
			this.toolTip.SetSuperTip(this.accessPage, null);
			// 
			// userAccess
			// 
			this.userAccess.AutoCommit = false;
			resources.ApplyResources(this.userAccess, "userAccess");
			this.helpTopicProvider.SetHelpFile(this.userAccess, "");
			this.helpTopicProvider.SetHelpTopic(this.userAccess, "");
			this.userAccess.Name = "userAccess";
			this.toolTip.SetSuperTip(this.userAccess, null);
			// 
			// UserEditForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.propertiesPage);
			this.Controls.Add(this.accessPage);
			this.helpTopicProvider.SetHelpFile(this, "TS10.chm");
			this.helpTopicProvider.SetHelpTopic(this, "Users\\Defining_User_Properties.htm");
			this.Name = "UserEditForm";
			this.Pages.AddRange(new Quest.Toad.Doe.Base.DoePageControl[] {
            this.propertiesPage,
            this.accessPage});
			this.ShowRefresh = false;
			this.ShowSqlPage = true;
			this.toolTip.SetSuperTip(this, null);
			this.Controls.SetChildIndex(this.accessPage, 0);
			this.Controls.SetChildIndex(this.propertiesPage, 0);
			this.propertiesPage.ResumeLayout(false);
			this.accessPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		protected override System.Type TrlType
		{
			get { return typeof(Trl.UserTrl); }
		}

		public override ScriptInfo GetScript()
		{
			ScriptInfo script = new ScriptInfo();

			if(userInfo.Username == null || userInfo.Username.Length == 0)
			{
				script.Errors.Add(new ScriptError(Global.GetString(typeof(UserEditForm), "No username"), 
					Global.GetString(typeof(UserEditForm), "Must specify username"), 
					propertiesPage, userInfo.UsernameEdit));
			}
			if(userInfo.Hostname == null || userInfo.Hostname.Length == 0)
			{
				script.Errors.Add(new ScriptError(Global.GetString(typeof(UserEditForm), "No hostname"), 
					Global.GetString(typeof(UserEditForm), "Must specify hostname"), 
					propertiesPage, userInfo.HostnameEdit));
			}

			NotificationInfo notify;
			// A new user is always created rather than altered. A rename of an existing user is
			// treated the same way further down.
			bool dropUser = this.IsCreate;

			if (!dropUser && !this.IsCreateLike)
			{
				TrlParser trlp = new TrlParser(this.Trl);

				// The user's identity is stored with the host in Schema and the name in
				// DatabaseObject. A change to either one cannot be done by ALTER, so the old
				// account is dropped and a new one created.
				if (userInfo.Hostname != trlp.Schema || userInfo.Username != trlp.DatabaseObject) 
				{
					notify = new NotificationInfo(ObjectActivity.DropAndCreate, this.Trl);
					notify.Append(GenerateDropUserSql(this.Trl));
					script.NotificationInfo.Add(notify);
					dropUser = true;
				}
			}

			// Builds the identity under the new name and host, whichever notification type is
			// chosen below.
			TrlParser newTrlp = new TrlParser(this.Connection.TypeTrl);
			newTrlp.Type = "USER";
			newTrlp.Schema = userInfo.Hostname;
			newTrlp.DatabaseObject = userInfo.Username;

			if (dropUser)
			{
				notify = new NotificationInfo(ObjectActivity.Create, TrlScheme.CreateTrl(newTrlp.Trl, Connection));
			}
			else 
			{
				notify = new NotificationInfo(ObjectActivity.Alter, TrlScheme.CreateTrl(newTrlp.Trl, Connection));
			}

			// User properties go into the main script, while the grants from the access page are
			// appended to the same create or alter notification.
			script.Append(userInfo.GetScript(this.propertiesPage, notify));

			notify.Append(userAccess.GetScript(userInfo.Username, userInfo.Hostname, this.propertiesPage));

			script.NotificationInfo.Add(notify);

			if (script.Errors.Count > 0)
			{
				return script;
			}

			return script;
		}

		protected override void Initialize()
		{
			// A brand-new user has no Trl yet, so the connection's type-level Trl is used instead.
			ITrl trl = Trl ?? Connection.TypeTrl;

			this.userInfo.IsLike = this.IsCreateLike;
			this.userInfo.Trl = trl;
			this.userAccess.Trl = trl;

			// Copying an existing user keeps its settings but clears its identity, so the new
			// account must get its own name and host.
			if (IsCreateLike)
			{
				userInfo.UsernameEdit.EditValue = null;
				userInfo.HostnameEdit.EditValue = null;
			}
		}

		/// <summary>
		/// Group 1 is the privilege list with its ON target, and group 2 is the grantee. For
		/// example, "GRANT SELECT ON `db`.* TO `bob`@`%`" becomes "REVOKE SELECT ON `db`.* FROM
		/// `bob`@`%`".
		/// </summary>
		private static string ReplaceGrantTo(Match match)
		{
			return "REVOKE " + match.Groups[1].Value + " FROM " + match.Groups[2].Value;
		}

		/// <summary>
		/// Doubles backticks so that a name like a`b stays one identifier inside backtick quotes,
		/// as a``b.
		/// </summary>
		private static string EscapeQuotedName(string name)
		{
			return name == null ? null : name.Replace("`", "``");
		}

		internal static string GenerateDropUserSql(ITrl trl)
		{
			TrlParser trlp = new TrlParser(trl);
			FastTable grants = new FastTable();
			
			trl.Connection.Adapter(ShowAllPrivSql.String(trl.Connection), trlp.DatabaseObject, trlp.Schema).Fill(grants);

			// The trailing .* discards anything after the grantee, such as a WITH GRANT OPTION
			// clause. Lines that do not match are returned unchanged and are filtered out below.
			Regex regex = new Regex(@"^GRANT (.*? ON .*?) TO ((?:`[^`]*`@`[^`]*`)|\S+).*");
			StringBuilder sb = new StringBuilder();
			string grant;
			string revoke;

			// revoke each grant to user
			foreach (FastRow row in grants.Rows) 
			{
				grant = (string)row[0];
				// ignore "grant usage on *.* to user"...
				if (!grant.StartsWith("GRANT USAGE")) 
				{
					revoke = regex.Replace(grant, new MatchEvaluator(ReplaceGrantTo));
					// make sure did real grant
					if (revoke.StartsWith("REVOKE")) 
					{
						sb.Append(revoke + ";\n");
					}
				}
			}
	
			// revoke grant option of user
			sb.Append(string.Format(DropGrantPrivSql.String(trl.Connection), EscapeQuotedName(trlp.DatabaseObject), EscapeQuotedName(trlp.Schema)) + ";\n");
			// drop user
			sb.Append(string.Format(DropUserSql.String(trl.Connection), EscapeQuotedName(trlp.DatabaseObject), EscapeQuotedName(trlp.Schema)) + ";\n");

			return sb.ToString();
		}

		/// <summary>
		/// Disables the action while its context connection is a Clustrix server and enables it
		/// otherwise. If the item has no action entry, its state is left as it is.
		/// </summary>
		public static void IsClustrix(BarItem item)
		{
			UIActionEntry entry = UIActionEntry.GetUIActionEntry(item);
			if (entry != null)
			{
				ITrl trl = UIActionEntry.GetContextTrl(entry);

				if (trl != null && ((MySQLConnection)trl.Connection).IsClustrix)
				{
					item.Enabled = false;
					return;
				}
				item.Enabled = true;
			}
		}
	}
}
