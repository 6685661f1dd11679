namespace Quest.Toad.QueryBuilder
{
    /// <summary>
    /// This enumeration is to set type of the generating SQL Statement.
    /// </summary>
    public enum StatementTypeEnum
    {
        /// <summary>
        /// A <code>SELECT</code> Statement
        /// </summary>
        Select,

        /// <summary>
        /// An <code>INSERT</code> Statement.
        /// </summary>
        Insert,

        /// <summary>
        /// An <code>UPDATE</code> Statement.
        /// </summary>
        Update,

        /// <summary>
        /// A <code>DELETE</code> Statement.
        /// </summary>
        Delete,

        /// <summary>
        /// A <code>CREATE ... </code> Statement.
        /// </summary>
        CreateAsSelect,

        /// <summary>
        /// A <code>CREATE VIEW ...)</code> Statement.
        /// </summary>
        CreateView,

    }
}
