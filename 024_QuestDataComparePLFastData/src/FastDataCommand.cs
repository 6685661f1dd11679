/*
 * Presents a FastTable as a DbCommand so the comparison layer can read it like a query result.
 * Only ExecuteDbDataReader does work: it turns the table into a DataTable, sorts it by every
 * column flagged through GetStringForOrderBy, and returns a FastDataReader over the view. The
 * other members return fixed values, and their setters ignore input.
 */
using System.Data;
using System.Data.Common;
using Quest.DataCompare.PL;
using Quest.FastData;

namespace Quest.DataCompare.PLFastData
{
    public class FastDataCommand : DbCommand
    {
        private FastTable m_table;
        private DictionaryList m_columns;

        public FastDataCommand(FastTable table, DictionaryList columns)
        {
            m_table = table;
            m_columns = columns;
        }

        #region IDbCommand members

        public override string CommandText
        {
            get { return string.Empty; }
            set { }
        }

        public override CommandType CommandType
        {
            get { return CommandType.Text; }
            set { }
        }

        protected override DbConnection DbConnection
        {
            get { return null; }
            set { }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            // CommandText is not consulted, and the whole table is read on each call.
            DataTable result = m_table.GetDataTable(new SystemDatatypeConversion());
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < m_columns.Count; i++)
            {
                // Every entry of the column list must be a FastDataColumn, or the cast throws.
                FastDataColumn col = (FastDataColumn) m_columns[i];
                if (col.IsComparisonKeyColumn)
                {
                    if (sb.Length > 0)
                        sb.Append(", ");
                    // Each name is wrapped in brackets as the DataView sort syntax needs, and
                    // entries are comma-separated in column-list order, so two key columns give a
                    // string of the form "[first], [second]". With no key columns the sort string
                    // stays empty.
                    sb.Append("[");
                    sb.Append(Quest.Toad.Util.Global.PrepareForSelectParameter(col.Name));
                    sb.Append("]");
                }
            }
            // A null row filter keeps all rows, but the Unchanged row state shows only rows in
            // that state, so rows left Added or Modified in the DataTable are not returned.
            DataView view = new DataView(result, null, sb.ToString(), DataViewRowState.Unchanged);

            return new FastDataReader(view);
        }

        public override int CommandTimeout
        {
            get { return 0;}
            set { }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return null; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return null; }
            set { }
        }

        public override bool DesignTimeVisible
        {
            get { return false; }
            set { }
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return UpdateRowSource.None; }
            set { }
        }


        public override void Cancel()
        {
        }


        protected override DbParameter CreateDbParameter()
        {
            return null;
        }


        public override int ExecuteNonQuery()
        {
            return -1;
        }


        public override object ExecuteScalar()
        {
            return null;
        }


        public override void Prepare()
        {
        }

        #endregion
    }
}
