/*
 * Attribute that records a column name for SQL filtering and, optionally, a second name exposed as
 * LowerColumnName. The one-argument constructor leaves LowerColumnName null, so readers must allow
 * for that. Both getters are virtual, so subclasses can return other values.
 */
using System;

namespace Quest.Toad.Filter
{
    public class SqlFilterColumnAttribute : System.Attribute
    {
        private string columnName;
        private string lowerColumnName;

        public SqlFilterColumnAttribute(string columnName, string lowerColumnName)
        {
            this.columnName = columnName;
            this.lowerColumnName = lowerColumnName;
        }

        public SqlFilterColumnAttribute(string columnName)
        {
            this.columnName = columnName;
        }

        public virtual string ColumnName
        {
            get
            {
                return this.columnName;
            }
        }

        public virtual string LowerColumnName
        {
            get
            {
                return this.lowerColumnName;
            }
        }
    }

}
