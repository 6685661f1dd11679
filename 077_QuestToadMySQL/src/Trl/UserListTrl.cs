/*
 * Lists the user accounts of a MySQL server as a browsable node whose children are individual
 * users. Init fills the query used for Clustrix connections and adds MySQL variants to the shared
 * user and grantee queries, and the constructor reads that query, so Init must run before any
 * instance is built. Each result row becomes a child UserTrl.
 */
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.FastData;

namespace Quest.Toad.MySQL.Trl
{
	public sealed class UserListTrl : SqlTrl, ITrlList, ITrlImages, ITrlType, ITrlHelpTopic
	{
		private static Sql ListUserClustrixTrl;

		public UserListTrl(string trl, IConnection conn) : base(trl, conn)
		{
			Description = Global.GetString(typeof (UserListTrl), "Users");
			
			// The cast throws if the connection is not a MySQLConnection.
			if (((MySQLConnection)conn).IsClustrix)
				Sql = ListUserClustrixTrl;
			else
				Sql = CommonSql.ListUsers;
		}

		public override string Name
		{
			get{ return Global.GetString(typeof (UserListTrl), "Users"); }
		}

		protected override object EncapsulateData(object data)
		{
			return new LiveCache.UserListCache(this, data);
		}

		protected override ITrl CreateTrl(FastRow row)
		{
			// Columns follow the SELECT order (user, then host), so the child path puts the host
			// segment before the user segment, each encoded separately.
			return new UserTrl(Location + "/" + TrlParser.Encode(row[1]) + "/" + TrlParser.Encode(row[0]), Connection);
		}

		public static new void Init()
		{
			ListUserClustrixTrl = new Sql(typeof (UserListTrl), "ListClustrixUser", "List host entries on a server instance",
				"SELECT {{Count(Start)}} username,host {{Count(End)}}" +
				" FROM system.users", "MySQL", "3.0");
			CommonSql.ListUsers.Add("SELECT {{Count(Start)}} user,host {{Count(End)}}" +
				" FROM mysql.user", "MySQL", "3.14");
			// Each grantee row is a single quoted 'user'@'host' string.
			CommonSql.ListGrantees.Add("SELECT {{Count(Start)}} CONCAT('''', user, '''@''', host, '''') {{Count(End)}}" +
				" FROM mysql.user", "MySQL", "3.14");
		}

		#region  trl image indices

		public int ImageIndex
		{
			get { return 114; }
		}

		public int SelectedImageIndex
		{
			// The node shows the same image whether selected or not.
			get { return ImageIndex; }
		}

		public int StateImageIndex
		{
			get { return -1; }
		}


		public bool InSchema
		{
			get { return false; }
		}

		public string ParentDescription
		{
			get { return null; }
		}

		public string SubFolder
		{
			get { return null; }
		}

		public string HelpTopic
		{
			get { return "Users\\Users.htm"; }
		}

		public string HelpFile
		{
			get { return "TS10.chm"; }
		}

		#endregion
	}
}
