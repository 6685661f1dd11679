/*
 * Shows the rows of MySQL's SHOW INDEX for a table, or for one named index of it. With more than
 * one extra segment in the location, the first segment is taken as the index name, and rows of
 * other indexes are dropped after the query. Otherwise every index of the table is listed. After
 * the query, byte-array columns are decoded to strings and the first column is hidden. Each grid
 * row becomes a child that links to an IndexTrl.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.FastData;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.MySQL.Trl
{
    /// <summary>
    /// Trl to show index columns in view.
    /// </summary>
    public sealed class IndexColumnViewTrl : ShowListTrl
    {
		/// <summary>
		/// The index name to keep. It is set only in the single-index case, which is also the only
		/// case that subscribes the QueryDone filter.
		/// </summary>
		string name;

        /// <summary>
        /// Trl to show index columns.
        /// </summary>
        /// <param name="description"></param>
        /// <param name="trl"></param>
        /// <param name="connection"></param>
        public IndexColumnViewTrl(string description, string trl, IConnection connection)
			: base(trl, connection, new ShowTrlCallback(CreateControl), new CreateTrlCallback(CreateChildTrl))
        {
			TrlParser parser = new TrlParser(this);
			if (parser.Extra.Length > 1)
			{
				HelpFile = "TS10.chm";
				HelpTopic = @"Indexes\Indexes.htm";

				Name = Global.GetString(typeof(IndexColumnViewTrl), "Columns");
				name = parser.Extra[0];
				QueryDone += new EventHandler(IndexColumnViewTrl_QueryDone);
			}
			else
			{
				HelpFile = "TS10.chm";
				HelpTopic = @"Tables\Tables.htm";
				Name = Global.GetString(typeof(IndexColumnViewTrl), "Indexes");
			}
			Sql = CommonSql.DescribeIndexColumns;

			Description = description;
			// The order matches the two Quote(?) placeholders registered in Init: the table object
			// first, then the schema.
			Parameters = new object[] { parser.DatabaseObject, parser.Schema };
		}

		void IndexColumnViewTrl_QueryDone(object sender, EventArgs e)
		{
			FastTable t = FastTable;
			// Column 2 of SHOW INDEX is Key_name. Rows are compared with name after raw decoding,
			// and the filtering and decoding run only when the table has more than two columns.
			if (t != null && t.Columns.Count > 2)
			{
                //filtering rows to belong only to one index
				foreach (FastRow row in new IterIsolate(t.Rows))
				{
					if (MySQLConnection.DecodeRaw(Connection, row, 2) != name)
					{
						t.Rows.Remove(row);
					}
				}

                //decoding byte[] columns
                for (int col = 0; col < t.Columns.Count; col++)
                {
                    FastColumn column = t.Columns[col];
                    // Each byte-array column is retyped to string, and each of its cells is
                    // replaced with its decoded text.
                    if (column.DataType == typeof(byte[]))
                    {
                        column.DataType = typeof(string);
                        for (int rc = 0; rc < t.Rows.Count; rc++)
                        {
                            FastRow row = t.Rows[rc];
                            row[col] = MySQLConnection.DecodeRaw(Connection, row, col);
                        }
                    }
                }
			}

            //hide the first column
            if (t != null)
                FastUtil.HideColumn(t, t.Columns[0].ColumnName);

		}

        /// <summary>
        /// Create trl.
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="conn"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public static ITrl CreateTrl(string uri, IConnection conn, string description)
        {
            return new IndexColumnViewTrl(description, uri, conn);
        }

        /// <summary>
        /// Create control.
        /// </summary>
        /// <param name="trl"></param>
        /// <param name="oldControl"></param>
        /// <returns></returns>
        public static System.Windows.Forms.Control CreateControl(ShowTrl trl, System.Windows.Forms.Control oldControl)
        {
			Quest.Toad.Dov.BaseGridViewControl control = Quest.Toad.Dov.BaseGridViewControl.CheckControl(trl, oldControl, new CreateTrlCallback(CreateChildTrl));
            control.Trl = trl;
            return control;
        }

        /// <summary>
        /// Init trl.
        /// </summary>
        public static void Init()
        {
            // Registers the SHOW INDEX statement for MySQL from version 3.23 onward. Its two
            // placeholders take the Parameters set in the constructor.
            CommonSql.DescribeIndexColumns.Add("SHOW INDEX FROM {{Quote(?)}} FROM {{Quote(?)}}", "MySQL", "3.23");
        }
		private static ITrl CreateChildTrl(ITrl parent,FastRow row)
		{
			// The child's location is this node plus the encoded column 4 (Column_name), and its
			// index name is the decoded column 2 (Key_name).
			return new ChildTrl(parent.Location + "/" + TrlParser.Encode(MySQLConnection.DecodeRaw(parent.Connection,row,4)),MySQLConnection.DecodeRaw(parent.Connection,row,2),parent.Connection);
		}
		private sealed class ChildTrl : BaseTrl, ITrlObjectLink
		{
			string indexName;
			public ChildTrl(string trl,string indexName,IConnection connection)
				: base(trl, connection)
			{
				this.indexName = indexName;
			}
			#region ITrlObjectLink Members

			public ITrl GetLinkObjectTrl()
			{
				TrlParser parser = new TrlParser(this);
				// A link is returned only when the location is not already of type INDEX. The
				// location is retyped to INDEX, with the index name as its only extra segment.
				if (parser.Type != "INDEX")
				{
					parser.Type = "INDEX";
					parser.Extra = new string[] { indexName };
					return new IndexTrl(88, parser.Trl, Connection);
				}
				return null;
			}

			#endregion
		}

    }
}
