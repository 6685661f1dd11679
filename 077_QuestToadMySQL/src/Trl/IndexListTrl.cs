/*
 * Lists the indexes of one table, or of every table in a schema, by running SHOW INDEX once per
 * table and turning each distinct index into an IndexTrl child. When the location names a table,
 * that name is the whole table list. Otherwise a TableListTrl loads first, possibly in the
 * background, and tabletrl_Updated copies its names and starts the chain. Done walks the tables
 * through currentTable, one query per call. After the last table it converts byte-array columns to
 * strings and calls CompletelyDone.
 */
using System;
using System.Collections;

using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL.Trl
{
	/// <summary>
	/// List Trl for indexes on a table
	/// </summary>
	public sealed class IndexListTrl : SqlTrl, ITrlImages, ITrlHelpTopic, ITrlExtraColumnsAvailable
	{
		#region Sql Statements

		[SQLTemplate("List indexes of a table", "MySQL", null,
			"MySQL", "3.12", @"SHOW INDEX FROM {{Quote(?)}} FROM {{Quote(?)}}")]

		#endregion

		private TableListTrl tabletrl;
        private string schema;
        private int currentTable;
        object[] tables;
		/// <summary>
		/// Holds the table/key-name pairs that already produced a child. It is created lazily in
		/// CreateTrl and dropped in Done once listing ends.
		/// </summary>
		private Hashtable dupCheck;

		public IndexListTrl(string trl, IConnection conn)
			: base(trl, conn)
		{
			Sql = CommonSql.ListIndexes;

			TrlParser parser = new TrlParser(this);
            parser.Type = "TABLE";
            schema = parser.Schema;
            if (parser.DatabaseObject != null)
            {
                tables = new object[] { parser.DatabaseObject };
            }
            else
            {
                tabletrl = new TableListTrl(parser.Trl, parser, conn);
            }

            // There really isn't an actual functional limitting
            // So we're rockin' the oracle limitting anyway
            // ITrlExtraColumnsAvailable.ExtraColumnsAvailable
            SupportRangeAvailable = false;

            Description = Global.GetString(typeof(IndexListTrl), "Indexes {0}", parser.Schema);
		}

        protected override object EncapsulateData(object data)
        {
            return new LiveCache.IndexListCache(this, data);
        }

		public override string Name
		{
			get	{ return Global.GetString(typeof(IndexListTrl), "Indexes");	}
		}

		protected override void Execute()
		{
			if (tabletrl != null)
			{
				tabletrl.BackgroundProcessing = BackgroundProcessing;
				tabletrl.NeedType = false;
				if (BackgroundProcessing)
					tabletrl.Updated += new EventHandler(tabletrl_Updated);
                // Access data, causing it to load (explicitly or in the background)
                object crapForWarnings = tabletrl.FastTable;
                // Outside background mode the handler was never subscribed, and a background load
                // that has already finished will not raise Updated again, so the handler is called
                // directly.
                if (!BackgroundProcessing || !tabletrl.Processing)
                    tabletrl_Updated(tabletrl, null);
			}
			else
				Done(null, null);
		}

		protected override void Done(object sender, EventArgs args)
		{
			// The check against Disposed will avoid problematic calls to
			// server if trl is disposed.
            if (!Disposed && currentTable < tables.Length)
            {
                // Each call queries the next table, with parameters in template order (table, then
                // schema), and advances currentTable. For example, with tables {a, b}, two calls
                // query a and b, and the third call takes the else branch.
                Parameters = new object[] { tables[currentTable++], schema };
                ExecuteQuery();
            }
            else
            {
                tables = null;
                if (tabletrl != null)
                    tabletrl.Updated -= new EventHandler(tabletrl_Updated);
                dupCheck = null;

                // SHOW INDEX values can arrive as byte arrays, so each such column is retyped to
                // string and every row's cell is rewritten through DecodeRaw.
                FastTable table = FastTable;
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    FastColumn column = table.Columns[i];
                    if (column.DataType == typeof(byte[]))
                    {
                        column.DataType = typeof(string);
                        for (int j = 0; j < table.Rows.Count; j++)
                        {
                            FastRow row = table.Rows[j];
                            row[i] = MySQLConnection.DecodeRaw(Connection, row, i);
                        }
                    }
                }

                CompletelyDone();
            }
		}

		public override bool Processing
		{
			// Stays true while the table list loads, a query runs, or tables remain to be queried,
			// so callers see one continuous operation.
			get { return (tabletrl != null && tabletrl.Processing) || base.Processing || (tables != null && currentTable < tables.Length); }
		}

		protected override ITrl CreateTrl(FastRow row)
		{
			if (dupCheck == null)
				dupCheck = new Hashtable();

			// CREATE UNIQUE INDEX foo ON bar (TextField (255),NumField);
			// When accessing an index via any key (ie; PRIMARY, or field name)
			// It doesn't distinguish between NumField and TextField.
			// therefore we create a fiction key (ie; NumType, TextType, PRIMARY)
            string trlValue = TrlParser.Encode(MySQLConnection.DecodeRaw(Connection, row, 0)) + "/" + TrlParser.Encode(MySQLConnection.DecodeRaw(Connection, row, 2));
			string trl = Location + "/" + trlValue;
			// In SHOW INDEX output, column 0 is the table, 1 is Non_unique and 2 is Key_name, and
			// each row is one indexed column. Only the first row of a given table/key pair creates
			// a child; later rows return null.
			if (!dupCheck.Contains(trlValue))
			{
				int index;
                string keyName = MySQLConnection.DecodeRaw(Connection, row, 2);
				// PRIMARY gets its own image index. Other keys pick one of two image indexes by
				// Non_unique, where "0" means unique.
				if (keyName == "PRIMARY")
				{
                    index = 58;
				}
				else
				{
                    string uniqueStr = MySQLConnection.DecodeRaw(Connection, row, 1);
					if (uniqueStr == "0")
					{
						index = 56;
					}
					else
					{
						index = 57;
					}
				}
				dupCheck[trlValue] = null;
				return new IndexTrl(index, trl, Connection);			
			}
			else
				return null;
		}

		#region ITrlImages Members

        public int ImageIndex
        {
            get { return 88; }
        }

        public int SelectedImageIndex
        {
            get { return ImageIndex; }
        }

        public int StateImageIndex
        {
            get { return -1; }
        }

		#endregion

		public static void Init()
		{
			// Adds the MySQL text to the shared CommonSql.ListIndexes entry, which the constructor
			// assigns as Sql.
			CommonSql.ListIndexes.Add(@"SHOW INDEX FROM {{Quote(?)}} FROM {{Quote(?)}}", "MySQL", "3.12");
		}

		
		#region Events

		private void tabletrl_Updated(object sender, EventArgs e)
		{
			if (!tabletrl.Processing)
			{
				// Rebuilds the table array from the finished table list, decoding column 0 of each
				// row as the name, and restarts the per-table loop at zero.
				tables = new object[tabletrl.FastTable.Rows.Count];
				int i = 0;
				foreach (FastRow row in tabletrl.FastTable.Rows)
				{
                    tables[i++] = MySQLConnection.DecodeRaw(Connection, row, 0);
				}
				currentTable = 0;
                Done(null, null);
			}
		}

		#endregion

        #region ITrlHelpTopic Members

        public string HelpTopic
        {
            get { return @"Indexes\Indexes.htm"; }
        }

        public string HelpFile
        {
            get { return "TS10.chm"; }
        }

        #endregion

		#region ITrlExtraColumnsAvailable Members

		public System.Collections.Generic.List<TrlExtraColumn> ExtraColumnsAvailable
		{
			get	{ return new System.Collections.Generic.List<TrlExtraColumn>(new TrlExtraColumn[] { new SimpleExtraColumn(Global.GetString(typeof(IndexListTrl), "Table"), "0", false) }); }
		}

		#endregion
    }
}
