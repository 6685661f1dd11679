using System;
using System.Collections.Generic;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// The table aliases found in the statement at the caret (EditorParser.ParseForTableAliases):
	/// alias, table name; names compare without case, and a later pair replaces an earlier one.
	/// </summary>
	public static class Aliases
	{
		private static readonly Dictionary<string, string> aliases = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);

		public static void AddAlias(string alias, string tableName)
		{
			lock (aliases)
			{
				aliases[alias] = tableName;
			}
		}
	}
}
