using System;
using System.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using Quest.Toad.ActionManagement;
using Quest.Toad.Util;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// Single toolbar box naming the user the editor's statements run as (Sybase "setuser"); one
	/// instance is created through CreateControl and shared through the static members, like
	/// <see cref="ActionBarDatabases"/>.
	/// </summary>
	public sealed class ActionBarSetUser : BarEditItem, IActionControl
	{
		private UIActionEntry entry;
		private static ActionBarSetUser instance;

		private ActionBarSetUser(UIActionEntry entry, BarManager manager)
		{
			this.entry = entry;
			this.Manager = manager;
			this.Edit = new RepositoryItemComboBox();
			Width = 150;
			EditValueChanged += delegate { UIActionEntry.Invoke(this, new ItemClickEventArgs(this, null)); };
		}

		public static BarItem CreateControl(UIActionEntry entry, BarManager manager)
		{
			if (instance == null)
			{
				instance = new ActionBarSetUser(entry, manager);
			}
			return instance;
		}

		public UIActionEntry GetUIActionEntry()
		{
			return entry;
		}

		/// <summary>The user named in the box, or null.</summary>
		internal static string Text
		{
			get { return instance == null ? null : instance.EditValue as string; }
		}

		/// <summary>True when a user is named for a Sybase connection.</summary>
		internal static bool RequiresSetUser
		{
			get
			{
				return !string.IsNullOrEmpty(Text) && Global.CurrentConnection != null
					&& Global.CurrentConnection.Type.Equals("Sybase", StringComparison.InvariantCultureIgnoreCase);
			}
		}

		/// <summary>
		/// Makes the connection run as the named user; with resetFirst it first goes back to its
		/// own login (setuser with no name), as a second setuser needs.
		/// </summary>
		internal static void SetUser(IDbConnection connection, bool resetFirst)
		{
			using (IDbCommand cmd = connection.CreateCommand())
			{
				if (resetFirst)
				{
					cmd.CommandText = "setuser";
					cmd.ExecuteNonQuery();
				}
				cmd.CommandText = string.Format("setuser '{0}'", Text.Replace("'", "''"));
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>Empties the box.</summary>
		internal static void ResetUser()
		{
			if (instance != null)
			{
				instance.EditValue = null;
			}
		}
	}
}
