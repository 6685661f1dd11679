/*
 * Lists the columns of a MySQL table or view and turns each result row into a child column node.
 * CreateTrl sets up a ShowListTrl with the shared column-describing SQL, a grid control factory
 * and a child factory. When the query finishes, byte-array columns are decoded to strings in
 * place. Init adds the SHOW COLUMNS statements to that shared SQL set.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Devart.Data.MySql;
using Quest.Toad.Db;
using Quest.Toad.Dov;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL.Trl
{
	public static class ColumnListTrl
	{
		public static ITrl CreateTrl(string uri, IConnection conn, string description)
		{
			TrlParser parser = new TrlParser(uri);
			ShowTrl showTrl = new ShowListTrl(
				uri, 
				conn, 
				CreateControl, 
                CreateChildTrl);
            showTrl.Name = Global.GetString(typeof(ColumnListTrl), "Columns");
            showTrl.Sql = CommonSql.DescribeTableColumns;
            showTrl.Description = description;
			showTrl.QueryDone += trl_QueryDone;
            showTrl.HelpFile = "TS10.chm";
			// Any parsed type other than "TABLE" gets the views help topic.
			if (parser.Type == "TABLE")
			{
				showTrl.HelpTopic = "Tables\\Tables.htm";
			}
			else
			{
				showTrl.HelpTopic = "Views\\Views.htm";
			}
			// The order is object first, then schema, which fills the two Quote(?) placeholders in
			// "FROM table FROM database".
			showTrl.Parameters = new object[] { parser.DatabaseObject, parser.Schema };
			return showTrl;
		}

        static void trl_QueryDone(object sender, EventArgs e)
        {
            ShowTrl trl = (ShowTrl)sender;
            Quest.FastData.FastTable table = trl.FastTable;
            for (int i = 0; i < table.Columns.Count; i++)
            {
                Quest.FastData.FastColumn column = table.Columns[i];
                // The column's type is switched to string and then every row's value at that index
                // is replaced with its decoded text, so the grid shows text rather than raw bytes.
                if (column.DataType == typeof(byte[]))
                {
                    column.DataType = typeof(string);
                    for (int k = 0; k < table.Rows.Count; k++)
                    {
                        Quest.FastData.FastRow row = table.Rows[k];
                        row[i] = MySQLConnection.DecodeRaw(trl.Connection, row, i);
                    }
                }
            }
        }

		private static Control CreateControl(ShowTrl trl, Control oldControl)
		{
			// The previous control is passed in so CheckControl can decide whether to reuse it.
			BaseGridViewControl ctrl = BaseGridViewControl.CheckControl(trl, oldControl, null);
			ctrl.Trl = trl;
			return ctrl;
		}

		private class InsertIdValue : IGeneratedValue
		{
			#region IGeneratedValue Members

			/// <summary>
			/// Queries last_insert_id() on the given connection; a query failure or an empty result
			/// both yield null.
			/// </summary>
			public object ActualValue(IConnection connection, IDbConnection dbConnection, Quest.FastData.IFastRow postedRow)
			{
                try
                {
                    using (IDataReader rs = connection.Query(dbConnection, "select last_insert_id()"))
                    {
                        if (rs.Read())
                        {
                            return rs.GetValue(0);
                        }
                    }
                }
                catch
                {
                }
				return null;
			}

			#endregion

			/// <summary>
			/// Returning null keeps the generated default from showing as text.
			/// </summary>
			public override string ToString()
			{
				// Don't display anything to the user.
				return null;
			}
		}

		private static ITrl CreateChildTrl(ITrl parent, Quest.FastData.FastRow row)
		{
			string charLength = MySQLConnection.DecodeRaw(parent.Connection, row, 6);
			object defaultValue;
			// Position 6 holding "auto_increment" makes the default a value fetched after insert;
			// otherwise position 5 is used, and an empty or null string becomes a null default.
			if (charLength == "auto_increment")
			{
				defaultValue = new InsertIdValue();
			}
			else 
			{
				string value = MySQLConnection.DecodeRaw(parent.Connection, row, 5);
				if (!string.IsNullOrEmpty(value))
				{
					defaultValue = value;
				}
				else
				{
					defaultValue = null;
				}
			}
			// The child's location is the parent's location plus "/" and the encoded column name.
			return new ColumnTrl(
				parent.Location + "/" + TrlParser.Encode(MySQLConnection.DecodeRaw(parent.Connection, row, 0)), // Name
				MySQLConnection.DecodeRaw(parent.Connection, row, row.ItemArray.Length - 1), // Type
				MySQLConnection.DecodeRaw(parent.Connection, row, 1), // Data type
				MySQLConnection.DecodeRaw(parent.Connection, row, 3).Equals("YES"), // Allow null
				MySQLConnection.DecodeRaw(parent.Connection, row, 4).Equals("PRI"), // Primary
				parent.Connection, 
			    Global.GetString(typeof(ColumnListTrl), "Column {0}", new object[]{MySQLConnection.DecodeRaw(parent.Connection, row, 0)}),
				defaultValue
				);
			
		}
		
        public static void Init()
        {
            // Each statement is registered with a version; the FULL form is tied to 3.23.32 and
            // the plain form to 2.0.
            CommonSql.DescribeTableColumns.Add("SHOW COLUMNS FROM {{Quote(?)}} FROM {{Quote(?)}}", "MySQL", "2.0");
            CommonSql.DescribeTableColumns.Add("SHOW FULL COLUMNS FROM {{Quote(?)}} FROM {{Quote(?)}}", "MySQL", "3.23.32");
        }
	}
}
