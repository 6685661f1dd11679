/*
 * Maps TRL strings to browser TRLs. File TRLs that name an existing directory and all ftp TRLs
 * become list TRLs, and everything else becomes a plain browser TRL. Names pass through quoting,
 * unquoting and display resolution unchanged, and no connection is needed.
 */
using System;
using System.IO;
using System.Web;
using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.WebBrowser
{
	public sealed class WebTrlScheme : TrlScheme
	{
		public WebTrlScheme()
		{
		}
		#region ITrlScheme Members

		public override ITrl ImplementTrl(string trl, IConnection conn)
		{
			string scheme = TrlParser.GetScheme(trl);
			if (scheme == "file")
			{
				// An absolute path with forward slashes ("file:////tmp/x") is kept whole, as one segment.
				if (trl.StartsWith("file:////"))
					trl = "file:///" + TrlParser.Encode(trl.Substring(8));
				// DecodePath URL-decodes the path and turns slashes into backslashes, so
				// Directory.Exists gets a local path: "a%20b/c" becomes "a b\c".
				if (Directory.Exists(DecodePath(trl)))
					return new BrowserListTrl(trl);
			}
			else if (scheme == "ftp")
			{
				return new BrowserListTrl(trl);
			}

			// This is also reached by file TRLs whose path is not an existing directory.
			return new BrowserTrl(trl);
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

		public override bool NeedConnection
		{
			get { return false; }
		}

		#endregion

		public static string DecodePath(string trl)
		{
			return HttpUtility.UrlDecode(TrlParser.GetPath(trl)).Replace('/', '\\');
		}
	}
}
