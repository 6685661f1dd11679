using System;

namespace Quest.Toad.Trl
{
    /// <summary>
    /// Handles Trls and name quoting for one database scheme.
    /// </summary>
    public interface ITrlScheme
    {
        #region Trl operations

        /// <summary>
        /// Create ITrl
        /// </summary>
        ITrl ImplementTrl(string trl, Toad.Db.IConnection conn);

        #endregion

        /// <summary>
        /// Quote name depending on connection/scheme
        /// </summary>
        /// <param name="objectName">Should be true if name is object name, false if named node</param>
        string Quote(Toad.Db.IConnection conn, string name, bool objectName = true);

        /// <summary>
        /// Unquote name depending on connection/scheme
        /// </summary>
        /// <param name="objectName">Should be true if name is object name, false if named node</param>
        string Unquote(Toad.Db.IConnection conn, string name, bool objectName);

        /// <summary>
        /// Should identifier be quoted to be used in sql
        /// </summary>
        bool NeedsQuoteInSql(Toad.Db.IConnection conn, string name);

        #region Metadata

        /// <summary>
        /// Display name for a type on this connection.
        /// </summary>
        string ResolveDisplayName(Toad.Db.IConnection conn, string type);

        /// <summary>
        /// Name as written in SQL; NeedConnection means a connection is required.
        /// </summary>
        string GetSqlName(Toad.Db.IConnection conn, string name);
        bool NeedConnection { get; }

        #endregion

        /// <summary>
        /// Name quoted with the rules of quotingSchema, which may differ from this scheme.
        /// </summary>
        string GetObjectName(ITrl trl, ITrlScheme quotingSchema);

        #region Obsolete

        [Obsolete("Use method where scheme is passed in")]
        string GetObjectName(ITrl trl);

        /// <summary>
        /// Label used for schemas in this scheme.
        /// </summary>
        string SchemaLabel { get; }

        #endregion
    }
}
