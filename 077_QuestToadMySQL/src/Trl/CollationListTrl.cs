using System;
using System.Collections.Generic;

using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.Cache;
using Quest.FastData;

namespace Quest.Toad.MySQL.Trl
{
	/// <summary>
	/// Lists the collations for one character set. Servers older than 4.1.0 get a fixed latin1 and
	/// utf8 pair instead of a query.
	/// </summary>
	public sealed class CollationListTrl : SqlTrl
	{
		// Collation List -> list availeble collations
		// Sql for getting list of collations for current characterset
		private static Sql CollationListSql;
		bool useSql;
		// Keeps current characterset
		string characterset;

		// Database Collations
		public CollationListTrl(string uri, IConnection conn)
			: base(uri, conn)
		{
			Sql = CollationListSql;
			// A null connection leaves useSql false, so the fixed list is returned.
			if (conn != null && conn.Version >= new DatabaseVersion("4.1.0"))
				useSql = true;
		}

		public override TrlCollection GetTrls()
		{
			// for server version < 4.1 hardcode collations to latin1 and utf8
			if (useSql)
			{
				// If the property characterset is not set - get current characterset 
				// of the database. Otherwise it's the current characterset of a table 
				// and we already have this value
				if (characterset == null)
				{
					TrlParser tp = new TrlParser(Location);
					// The schema segment of Location is used as the character set name when none
					// was assigned.
					characterset = tp.Schema;
				}
				// Do Execute() and get the result FastTable of SHOW COLLATION command
				FastTable ft = FastTable;
				TrlCollection ret = new TrlCollection();
				// If we have any collations
				if (ft.Columns.Count > 0)
				{
					// Iterate through the collations
					foreach (FastRow row in ft.Rows)
					{
						// Skip all collations except for current characterset
						if (characterset != (string)row[1])
							continue;
						string collation = row[0] as string;
						string isdefault = row[3] as string;
						// Move the collation to the first position in case of is default
						if (isdefault != null && isdefault.Length > 0)
							ret.Insert(0, new BaseTrl(Location + "/" + TrlParser.Encode(collation), Connection));
						else
							ret.Add(new BaseTrl(Location + "/" + TrlParser.Encode(collation), Connection));
					}
				}
				return ret;
			}
			else
			{
				IConnection conn = Connection;
				return new TrlCollection(
							new ITrl[] {
								new TableTypeTrl(true, Location + "/latin1", conn), 
								new TableTypeTrl(false, Location + "/utf8", conn)
			});
			}
		}

		public static void Init()
		{
			CollationListSql = new Sql
				(
				typeof(CollationListTrl),
				"CollationList",
				"List the available supported collations",
				"SHOW COLLATION",
				"MySQL", // Provider
				"4.1.0"	 // Version
			);
		}
	}
}
