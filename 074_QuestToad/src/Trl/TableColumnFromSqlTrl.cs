using System;

using Quest.FastData;
using Quest.Toad.Db;

namespace Quest.Toad.Trl
{
    /// <summary>
    /// A column of the result of a SQL statement, named by its caption or alias.
    /// </summary>
    public sealed class TableColumnFromSqlTrl : BaseTrl
    {
        private readonly FastColumn column;

        public TableColumnFromSqlTrl(string location, IConnection connection)
            : base(location, connection)
        {
        }

        public TableColumnFromSqlTrl(string location, IConnection connection, FastColumn column, string name)
            : base(location, connection)
        {
            this.column = column;
            Name = name;
        }

        /// <summary>The result column; null when only the locator is known.</summary>
        public FastColumn Column
        {
            get { return column; }
        }
    }
}
