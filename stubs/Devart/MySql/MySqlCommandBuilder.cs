// Stand-in for Devart dotConnect for MySQL: builds the insert, update and delete commands of an
// adapter from its select command (the .NET command builder with MySQL's quotes and @ names).
using System;
using System.Data;
using System.Data.Common;

namespace Devart.Data.MySql
{
    public class MySqlCommandBuilder : DbCommandBuilder
    {
        public MySqlCommandBuilder(MySqlDataAdapter adapter)
        {
            QuotePrefix = "`";
            QuoteSuffix = "`";
            DataAdapter = adapter;
        }

        /// <summary>
        /// Names are quoted (the quotes are always written).
        /// </summary>
        public bool Quoted { get; set; }

        /// <summary>
        /// The columns (separated by ;) the commands set; kept for the caller.
        /// </summary>
        public string UpdatingFields { get; set; }

        public new MySqlCommand GetInsertCommand()
        {
            return (MySqlCommand)base.GetInsertCommand();
        }

        public MySqlCommand GetInsertCommand(string[] fields, bool useColumnsForParameterNames)
        {
            return (MySqlCommand)base.GetInsertCommand(useColumnsForParameterNames);
        }

        public new MySqlCommand GetUpdateCommand()
        {
            return (MySqlCommand)base.GetUpdateCommand();
        }

        public new MySqlCommand GetDeleteCommand()
        {
            return (MySqlCommand)base.GetDeleteCommand();
        }

        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
        }

        protected override string GetParameterName(int parameterOrdinal)
        {
            return "@p" + parameterOrdinal;
        }

        protected override string GetParameterName(string parameterName)
        {
            return "@" + parameterName;
        }

        protected override string GetParameterPlaceholder(int parameterOrdinal)
        {
            return "@p" + parameterOrdinal;
        }

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            MySqlDataAdapter mySqlAdapter = (MySqlDataAdapter)adapter;
            if (mySqlAdapter == DataAdapter)
                mySqlAdapter.RowUpdating -= OnRowUpdating;
            else
                mySqlAdapter.RowUpdating += OnRowUpdating;
        }

        private void OnRowUpdating(object sender, RowUpdatingEventArgs e)
        {
            RowUpdatingHandler(e);
        }
    }
}
