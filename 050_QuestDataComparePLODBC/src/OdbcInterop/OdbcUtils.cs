using System.Data;

namespace Quest.DataCompare.PLODBC.OdbcInterop
{
    public static class OdbcUtils
    {
        /// <summary>
        /// Gives a catalog result's column its ODBC 3 name, whatever the driver called it (ODBC 2
        /// drivers say TABLE_QUALIFIER, TABLE_OWNER...). A missing column is left alone.
        /// </summary>
        public static void AssignColumnName(DataTable table, int index, string name)
        {
            if (index < table.Columns.Count)
                table.Columns[index].ColumnName = name;
        }
    }
}
