/*
 * Writes exported rows into an Excel 2007 workbook through the ACE OLE DB provider, sending one
 * SQL INSERT per row into worksheets named sheet1, sheet2 and so on. WriteHeader must run first,
 * because it opens the connection that WriteRow reuses, and it inserts the column names as literal
 * text. Every insert passes through CheckWorkSheet, which counts rows on the current sheet and
 * moves to the next sheet number once that count reaches the limit. WriteRow binds each cell value
 * as a positional parameter, and WriteFooter closes the connection.
 */
using System;
using System.Linq;
using System.Text;
using Quest.Toad.Trl;
using Quest.FastData;
using System.Data.OleDb;
using System.Data;

namespace Quest.Toad.ImportExport.Writers
{
    public class WriterExcel2007OleDB : WriterBase
    {
        public WriterExcel2007OleDB(ITrl table, object tableObject, ExportOptions options)
            : base(table, tableObject, options) { }

        /// <summary>
        /// rowCount counts the rows inserted into the current sheet, header included; sheetCount is
        /// the number in the current sheet name and stays 0 until the first check.
        /// </summary>
        private int rowCount = 0;
        private int sheetCount = 0;
        /// <summary>
        /// This starts true so that the first CheckWorkSheet call moves sheetCount from 0 to 1,
        /// which makes the first target sheet1.
        /// </summary>
        private bool createSheet = true;
        private OleDbConnection conn;

        public override void WriteHeader(object tableObject)
        {
            // WriteRow uses the connection opened here, so WriteHeader has to run before any row
            // is written.
            OpenConnection();
            CheckWorkSheet();

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("INSERT INTO [sheet{0}$] VALUES (", this.sheetCount);

            // len marks where the value list begins, and the helper compares the builder length
            // against it to decide whether a comma is needed.
            int len = builder.Length;

            // Column names are embedded as quoted literals with each single quote doubled, so
            // O'Neil becomes 'O''Neil'.
            AddHeaderValuesClause(tableObject, builder, len);

            builder.Append(")");

            using (OleDbCommand cmd = new OleDbCommand(builder.ToString(), conn))
            {
                cmd.ExecuteNonQuery();
            }
        }

        protected override bool WriteRow(object row)
        {
            var fastRow = row as FastRow;
            var dataRow = row as DataRow;

            CheckWorkSheet();   // Starts a new worksheet once the row count reaches the worksheet limit (1048576)

            bool isUsingBinds = true;

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("INSERT INTO [sheet{0}$] VALUES (", this.sheetCount);

            int len = builder.Length;

            // The call returns the row's cell values in column order, and these are then bound to
            // the @pN placeholders it wrote into the builder.
            var values = AddValuesClause(fastRow, dataRow, isUsingBinds, builder, len);

            builder.Append(")");


            using (OleDbCommand cmd = new OleDbCommand(builder.ToString(), conn))
            {
                if (isUsingBinds)
                {
                    int i = 0;

                    foreach (var val in values)
                    {
                        var p = cmd.CreateParameter();
                        // The OLE DB provider binds parameters by position rather than by name, so
                        // the values must be added in the same order as the placeholders.
                        p.ParameterName = string.Format("@p{0}", i++);
                        p.Value = val;
                        cmd.Parameters.Add(p);
                    }
                }

                cmd.ExecuteNonQuery();
            }

            return true;
        }



        public override void WriteFooter(object tableObject)
        {
            if (this.conn != null)
            {
                // Setting the field to null means a repeated footer call skips the close.
                conn.Close();
                this.conn = null;
            }
        }

        private void OpenConnection()
        {
            OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();
            builder.Provider = "Microsoft.ACE.OLEDB.12.0";
            builder.DataSource = this.FinalFileName;

            // HDR tells the provider whether the first row of the sheet holds column names.
            if (options.HeaderRow)
            {
                builder.Add("Extended Properties", "Excel 12.0;HDR=YES");
            }
            else
            {
                builder.Add("Extended Properties", "Excel 12.0;HDR=NO");
            }

            conn = new OleDbConnection(builder.ConnectionString);
            conn.Open();
        }

        /// <summary>
        /// For example, with rowCount at 1048576 on sheet1, the next call sets sheetCount to 2,
        /// resets rowCount to 0 and then counts the current row as 1.
        /// </summary>
        private void CheckWorkSheet()
        {
            if (this.rowCount >= 1048576)
            {
                this.createSheet = true;
            }

            if (this.createSheet)
            {
                this.sheetCount++;

                this.createSheet = false;
                this.rowCount = 0;
            }

            // This increment runs on every call, so the row about to be written is counted before
            // it is inserted.
            this.rowCount++;
        }

        private static object[] AddValuesClause(FastRow fastRow, DataRow dataRow, bool useBinds, StringBuilder builder, int len)
        {
            int i = 0;

            if (fastRow != null)
            {
                foreach (var val in fastRow.ItemArray)
                {
                    // The builder length only equals len before the first value is added, so only
                    // the first entry has no leading comma; three columns give "@p0, @p1, @p2".
                    if (len == builder.Length)
                    {
                        if (useBinds)
                        {
                            builder.AppendFormat("@p{0}", i++);
                        }
                        else
                        {
                            // Without binds, each value is written as a quoted string literal with
                            // its single quotes doubled.
                            builder.AppendFormat("'{0}'", val.ToString().Replace("'", "''"));
                        }
                    }
                    else if (useBinds)
                    {
                        builder.AppendFormat(", @p{0}", i++);
                    }
                    else
                    {
                        builder.AppendFormat(", '{0}'", val.ToString().Replace("'", "''"));
                    }
                }

                // FastRow input returns here, while the DataRow path falls through to the final
                // return.
                return fastRow.ItemArray;
            }
            else if (dataRow != null)
            {
                foreach (var val in dataRow.ItemArray)
                {
                    if (len == builder.Length)
                    {
                        if (useBinds)
                        {
                            builder.AppendFormat("@p{0}", i++);
                        }
                        else
                        {
                            builder.AppendFormat("'{0}'", val.ToString().Replace("'", "''"));
                        }
                    }
                    else if (useBinds)
                    {
                        builder.AppendFormat(", @p{0}", i++);
                    }
                    else
                    {
                        builder.AppendFormat(", '{0}'", val.ToString().Replace("'", "''"));
                    }
                }
            }

            return dataRow.ItemArray;
        }

        private static object[] AddHeaderValuesClause(object tableObject, StringBuilder builder, int len)
        {
            var fastTable = tableObject as FastTable;
            var dataTable = tableObject as DataTable;

            if (fastTable != null)
            {
                foreach (FastColumn col in fastTable.Columns)
                {
                    if (len == builder.Length)
                    {
                        builder.AppendFormat("'{0}'", col.ColumnName.Replace("'", "''"));
                    }
                    else
                    {
                        builder.AppendFormat(", '{0}'", col.ColumnName.Replace("'", "''"));
                    }
                }
            }
            else if (dataTable != null)
            {
                foreach (DataColumn col in dataTable.Columns)
                {
                    if (len == builder.Length)
                    {
                        builder.AppendFormat("'{0}'", col.ColumnName.Replace("'", "''"));
                    }
                    else
                    {
                        builder.AppendFormat(", '{0}'", col.ColumnName.Replace("'", "''"));
                    }
                }
            }

            return null;
        }
    }
}
