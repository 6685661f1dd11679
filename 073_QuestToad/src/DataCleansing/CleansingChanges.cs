using System.Windows.Forms;

namespace Quest.Toad.DataCleansing
{
    /// <summary>
    /// Provides a container for the Undo/Redo events.
    /// </summary>
    public sealed class CleansingChanges
    {
        /// <summary>
        /// One recorded cell edit, holding the row, the column and the value before and after the
        /// change.
        /// </summary>
        private long rownumber;
        private string columnname = string.Empty;
        private string oldvalue = string.Empty;
        private string newvalue = string.Empty;

        /// <summary>
        /// CleansingChanges constructor
        /// </summary>
        public CleansingChanges(long rownum, string col, string oldval, string newval)
        {
            // The constructor overwrites the empty-string field defaults, so a null argument
            // leaves the matching property null.
            rownumber = rownum;
            columnname = col;
            oldvalue = oldval;
            newvalue = newval;
        }

        /// <summary>
        /// Gets or sets Row Number.
        /// </summary>
        public long RowNumber
        {
            get { return rownumber; }
            set { rownumber = value; }
        }
        
        /// <summary>
        /// Gets or sets Column Name.
        /// </summary>
        public string ColumnName
        {
            get { return columnname; }
            set { columnname = value; }
        }

        /// <summary>
        /// Gets or sets Old Value.
        /// </summary>
        public string OldValue
        {
            get { return oldvalue; }
            set { oldvalue = value; }
        }

        /// <summary>
        /// Gets or sets New Value.
        /// </summary>
        public string NewValue
        {
            get { return newvalue; }
            set { newvalue = value; }
        }


    }
}
