using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.VersionControl.SqlScript
{
	/// <summary>
	/// The "sql" scheme of the version-controlled SQL scripts: "sql://{connection trl}/SQL/..."
	/// names a script, and with a trailing '/' a folder of scripts.
	/// </summary>
	public sealed class SqlScriptScheme : TrlScheme
	{
		public override bool NeedConnection
		{
			get { return false; }
		}

		/// <summary>Without a connection, the one named by the host part is used; null when none resolves.</summary>
		public override ITrl ImplementTrl(string trl, IConnection conn)
		{
			TrlParser parser = new TrlParser(trl);
			if (conn == null && !string.IsNullOrEmpty(parser.HostPort))
			{
				conn = TrlScheme.ResolveConnection(parser.HostPort, true);
				if (conn == null)
					return null;
			}
			if (trl.EndsWith("/"))
				return new SqlScriptFolderTrl(parser, conn);
			return new SqlScriptTrl(parser, conn);
		}

		public override string Quote(IConnection conn, string name, bool objectName)
		{
			return name;
		}

		public override string Unquote(IConnection conn, string name, bool objectName)
		{
			return name;
		}

		public override bool NeedsQuoteInSql(IConnection conn, string name)
		{
			return false;
		}

		public override string ResolveTrlName(IConnection connection, ToadObjectType type)
		{
			return null;
		}

		public override string ResolveDisplayName(IConnection connection, string type)
		{
			return type;
		}

		public override string GetObjectName(ITrl trl, ITrlScheme quotingScheme)
		{
			return trl.Name;
		}

		/// <summary>
		/// Description of a script or folder by its path under "/SQL": a database script when
		/// the connection trl names a schema, a server script when not.
		/// </summary>
		public static string GetPath(ITrl trl)
		{
			string result = TrlParser.GetPath(trl);
			if (result.StartsWith("/SQL/"))
				result = result.Substring(4);
			if (result.EndsWith("/"))
				result = result.Substring(0, result.Length - 1);

			string hostPort = trl.Parser.HostPort;
			if (string.IsNullOrEmpty(hostPort))
				return Global.GetString(typeof(SqlScriptScheme), "Repository script {0}", result);
			if (new TrlParser(hostPort).Schema != null)
				return Global.GetString(typeof(SqlScriptScheme), "Script {0}", result);
			return Global.GetString(typeof(SqlScriptScheme), "Server script {0}", result);
		}
	}
}
