/*
 * Character sets are listed as tree nodes, each a CollationListTrl at Location plus "/" plus the
 * set name. From MySQL 4.1.0 the nodes come from SHOW CHARACTER SET and are sorted by name. Older
 * servers, or a null connection, get a fixed latin1 and utf8 pair. Init must run before any
 * constructor, because the constructor copies the static Sql field.
 */
using System.Collections;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.FastData;
using System.Collections.Generic;

namespace Quest.Toad.MySQL.Trl
{
	public sealed class CharacterSetListTrl : SqlTrl
	{
		static Sql CharacterSetListSql;

		private bool useSql;
		public CharacterSetListTrl(string uri, IConnection conn)
			: base(uri, conn)
		{
			Sql = CharacterSetListSql;

			if (conn != null && conn.Version >= new DatabaseVersion("4.1.0"))
				useSql = true;
		}

		protected override ITrl CreateTrl(FastRow row)
		{
			// The set name in the first column is encoded before it is appended as a path segment.
			return new CollationListTrl(Location + "/" + TrlParser.Encode(row[0]), Connection);
		}

		public override TrlCollection GetTrls()
		{
			// Keying the SortedList by Name orders the nodes with its default comparer. Where two
			// nodes share a name, the later one replaces the earlier.
			if (useSql)
			{
				// Kludge to sort them correctly in the tree view.
				SortedList som = new SortedList();
				foreach (ITrl trl in base.GetTrls())
					som[trl.Name] = trl;

				TrlCollection trls = new TrlCollection();
				foreach (ITrl trl in som.Values)
					trls.Add(trl);

				return trls;
			}
			else
			{
				// Without the query, the two fixed nodes are built directly on the current
				// connection.
				IConnection conn = Connection;
				return new TrlCollection(
					new ITrl[] {
						new CollationListTrl(Location + "/latin1", conn),
						new CollationListTrl(Location + "/utf8", conn)
					});
			}
		}

		public static void Init()
		{
			CharacterSetListSql = new Sql(
				typeof(CharacterSetListTrl), "CharacterSetList",
				"List the available supported character sets",
				"SHOW CHARACTER SET",
				"MySQL", "4.1.0");
		}
	}
}
