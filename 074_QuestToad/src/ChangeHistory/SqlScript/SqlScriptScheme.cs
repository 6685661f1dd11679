/*
 * Turns SQL script TRLs into script or folder TRL objects and builds a readable label for a
 * script's path. ImplementTrl keeps the caller's connection; when none is given and the TRL has a
 * host/port part, it resolves a connection from that part instead. A trailing slash selects a
 * folder TRL. Names pass through quoting unchanged and never need quotes in SQL.
 */
using System;
using System.Text;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.ChangeHistory.SqlScript
{
	public sealed class SqlScriptScheme : TrlScheme
	{
		public override bool NeedConnection
		{
			get { return false; }
		}

		public override ITrl ImplementTrl(string trl, IConnection conn)
		{
			var parser = new TrlParser(trl);
			IConnection newconn = conn;
			// A connection is resolved only when the caller passes none. An empty host/port leaves
			// newconn null, and the TRL is still built without a connection.
			if (newconn == null)
			{
				string hostPort = parser.HostPort;
				if (!string.IsNullOrEmpty(hostPort))
				{
					newconn = TrlScheme.ResolveConnection(hostPort, true);
					// A host/port that cannot be resolved gives no TRL at all, not a TRL without a
					// connection.
					if (newconn == null)
						return null;
				}
			}
			// For example, a TRL ending in "scripts/" becomes a folder TRL, and one ending in
			// "a.sql" becomes a script TRL.
			if (trl.EndsWith("/"))
				return new SqlScriptFolderTrl(parser, newconn);
			return new SqlScriptTrl(parser, newconn);
		}

		public override string Quote(IConnection conn, string name, bool objectName)
		{
			return name;
		}

		public override string Unquote(IConnection conn, string name, bool objectName)
		{
			return name;
		}

		public override bool NeedsQuoteInSql(IConnection conn, String name)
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

        public static string GetPath(ITrl trl)
        {
            string result = TrlParser.GetPath(trl);
            // Substring(4) keeps the leading slash: "/SQL/a/b.sql" becomes "/a/b.sql", and
            // "/a/dir/" then loses its trailing slash to become "/a/dir".
            if (result.StartsWith("/SQL/"))
                result = result.Substring(4);

            if (result.EndsWith("/"))
                result = result.Substring(0, result.Length - 1);

            string hostPort = trl.Parser.HostPort;
            if (string.IsNullOrEmpty(hostPort))
            {
                return Global.GetString(typeof(SqlScriptScheme), "Repository script {0}", result);
            }

            TrlParser hostParser = new TrlParser(hostPort);
            // A host/port with no part gives a repository label, one with a schema part gives a
            // plain script label, and any other gives a server label.
            if (hostParser.Schema != null)
            {
                return Global.GetString(typeof(SqlScriptScheme), "Script {0}", result);
            }
            else
            {
                return Global.GetString(typeof(SqlScriptScheme), "Server script {0}", result);
            }
        }

      public override string GetObjectName(ITrl trl, ITrlScheme quotingScheme) {
	      return trl.Name;
        }
      }
}
