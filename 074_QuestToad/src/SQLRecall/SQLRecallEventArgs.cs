/*
 * Carries one DataRow to event handlers; the row sits in a private field that is read and replaced
 * through EventDataRow.
 */
using System;
using System.Data;

namespace Quest.Toad.SQLRecall
{
    /// <summary>
    /// Wrapper for the args used during the SQLRecallSelected event.
    /// </summary>
    public sealed class SQLRecallEventArgs : EventArgs
    {
        private DataRow dataRow;
        public DataRow EventDataRow
        {
            get
            {
                return dataRow;
            }
            set
            {
                // Only the reference is stored, so the handler and the sender share one row
                // object, and null is accepted.
                dataRow = value;
            }
        }
    }
}
