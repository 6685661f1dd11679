/*
 * Adapts the shared language dialect to MySQL, passing true and the XML definition to the base and
 * unquoting names through the connection's quoting scheme.
 */
using System.Xml;
using Quest.Toad.CodeInsight;
using Quest.Toad.Util;
using ActiproSoftware.SyntaxEditor;
using Quest.Toad.Db;

namespace Quest.Toad.MySQL
{
	public class MySQLLanguageDialect : LanguageDialect
	{
		public MySQLLanguageDialect(XmlDocument doc)
			: base(true, doc)
		{
		}

		protected override string UnquotedName(IConnection connection, string s)
		{
			return QuotingScheme(connection).Unquote(connection, s, true);
		}
	}
}
