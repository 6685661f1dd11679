using System;
using System.Collections.Specialized;
using System.Data;
using Quest.FastData;
using Quest.Toad.Trl;
using Quest.Toad.VersionControl;

namespace Quest.Toad.Db
{
    /// <summary>
    /// Summary description for IConnection.
    /// </summary>
    public interface IConnection
    {
        // Capabilities
        ConnectionCapabilities Capabilities { get; }

        // Provider
        IProvider Provider { get; }

        // Scheme
        ITrlScheme Scheme { get; }

        /// <summary>
        /// The settings this connection was made from.
        /// </summary>
        IConnectMediator ConnectOptions { get; }

        string DefaultSchema { get; }
        /// <summary>
        /// Schema last chosen by the user, which can differ from DefaultSchema.
        /// </summary>
        string LastSchema { get; set; }

        bool Active { get; }
        bool AutoCommit { get; set; }

        #region Description

        string Name { get; }
        string Description { get; }

        string Hint { get; }

        ITrl TypeTrl { get; }
        ITrl SchemaTrl { get; }

        /// <summary>
        /// Database type
        /// </summary>
        string Type { get; }

        string SqlType { get; }
        #endregion

        #region Server Info & Version
        /// <summary>
        /// Connected reports the server link; Active is a separate flag and the two need not agree.
        /// </summary>
        bool Connected { get; }

        DatabaseVersion Version { get; }

        string ServerDescription { get; }

        string ClientVersion { get; }

        /// <summary>
        /// Type of database used when connecting directly into database (Oracle: ORACLE, SQL Server: MSSQLSERVER, ...)
        /// Therefore show display name in options and db type for connecting do database.
        /// </summary>
        string DbType { get; }

        #endregion

        #region Sql
        StringCollection SqlCategory { get; }
        /// <summary>
        /// Terminator between statements; BatchTerminator separates batches and applies only when
        /// BatchSupported is true.
        /// </summary>
        string StatementTerminator { get; set; }
        bool BatchSupported { get; }
        string BatchTerminator { get; set; }

        string ExternalExecutionCaption { get; }
        string ExternalExecutionCommand { get; }
        string ExternalExecutionCommandParameters { get; }
        /// <summary>
        /// Index into the tool's image list; ImageOverlayIndex is drawn on top of it.
        /// </summary>
        int ImageIndex { get; set; }
        int ImageOverlayIndex { get; set; }

        #endregion

        #region Commands 

        /// <summary>
        /// Asks the given ADO.NET connection for its current schema instead of using LastSchema.
        /// </summary>
        string CurrentSchema(IDbConnection connection);
        void Cancel(IDbCommand command);
        void ChangeSchema(IDbConnection conn, string database);
        /// <summary>
        /// Statements run when a connection is opened; RemoveStartupSql takes the same text back
        /// out.
        /// </summary>
        void AddStartupSql(string sql);
        void RemoveStartupSql(string sql);
        void Connect();

        /// <summary>
        /// True when open transactions exist, so callers can ask for commit or rollback before
        /// Close.
        /// </summary>
        bool CheckForTransactions();
        /// <summary>
        /// Zavre connection a release vsechny nastavene locky
        /// </summary>
        bool Close();

        /// <summary>
        /// Generates an identifier for the connection.
        /// This identifier has to be unique among connections established 
        /// from the same computer with the same version and leaves the object 
        /// unaltered.
        /// </summary>
        /// <param name="dbConnection">Connection that the identifier should be generated for</param>
        string ConnectionIdentifier(IDbConnection dbConnection);

        #region Metadata/DataTypes

        IDataParameter CreateParameterEx(Trl.ITrl trl, DataRow row);
        IDataParameter CreateParameter(string datatype, string other);
        /// <summary>
        /// Placeholder text for the positional parameter at this index, in the database's own
        /// binding syntax.
        /// </summary>
        string UnnamedBinding(int index);
        IDataParameter CloneParameter(IDataParameter parameter);
        string ParameterName(string fieldName);
        string[] GetDataTypeNames();
        string GetDataTypeName(IDataParameter parameter);
        string GetOtherInformation(IDataParameter parameter);
        void PrepareCommandBuilder(object commandBuilder);
        string GetSimpleStringDatatype(int size);

        #endregion

        string TypeTrlPath { get; }

        #endregion

        #region Data Access

        /// <summary>
        /// Runs the statement on every underlying connection, not just one ConnectionType.
        /// </summary>
        void ExecuteAll(string sql, params object[] parameter);
        /// <summary>
        /// The params values are bound in order to the statement's parameters; overloads differ
        /// only in which connection runs it.
        /// </summary>
        int Execute(ConnectionType type, string sql, params object[] parameter);
        int Execute(IDbConnection connection, string sql, params object[] parameter);
        int Execute(string sql, params object[] parameter);
        IDbCommand CreateCommand(IDbConnection connection, string sql, params object[] parameter);
        IDbCommand CreateCommand(string sql, params object[] parameter);

        /// <summary>
        /// The returned reader holds its connection until disposed, so dispose it before running
        /// more on that connection.
        /// </summary>
        IDataReader Query(ConnectionType type, string sql, params object[] parameter);
        IDataReader Query(IDbConnection connection, string sql, params object[] parameter);
        IDataReader Query(string sql, params object[] parameter);

        IFastDataAdapter Adapter(ConnectionType type, string sql, params object[] parameter);
        IFastDataAdapter Adapter(IDbConnection connection, string sql, params object[] parameter);
        IFastDataAdapter Adapter(string sql, params object[] parameter);

        /// <summary>
        /// Commit and Rollback act on the connection's transaction; CommitConnection and
        /// RollbackConnection act on one given connection.
        /// </summary>
        void Commit();

        void Rollback();

        /// <summary>
        /// Hands back a connection obtained from Db so it can be reused or closed.
        /// </summary>
        void Release(IDbConnection connection);

        void Cancel(IDbConnection dbconnection);

        #region IDbConnections

        /// <summary>
        /// Db() uses the default connection; DbWithoutTransaction gives one where commands are not
        /// enlisted in a transaction.
        /// </summary>
        IDbConnection Db();
        IDbConnection DbWithoutTransaction();
        IDbConnection Db(ConnectionType type);

        /// <summary>
        /// Sets auto-commit on a single connection without changing the AutoCommit property of this
        /// object.
        /// </summary>
        void SetConnectionAutoCommit(IDbConnection conn, bool defaultAutoCommit);
        bool AutoCommitEnabled(IDbConnection conn);

        #endregion

        void CommitConnection(IDbConnection connection);

        void RollbackConnection(IDbConnection connection);

        /// <summary>
        /// Identifies this connection among open connections.
        /// </summary>
        string UniqueID { get; }

        /// <summary>
        /// The names are parts of an object name, and the result is the object's type as named by
        /// the database.
        /// </summary>
        string GetDbObjectType(params string[] names);

        /// <summary>
        /// Enhance a database exception with database specific dialog.
        /// </summary>
        /// <param name="exception">Exception raised by execution.</param>
        /// <param name="link">Additional link</param>
        /// <returns>Enhanced exception</returns>
        string EnhanceDbErrorMessage(Exception exception, out string link);

        #endregion

        /// <summary>
        /// Used by get_ddl (DBMS_METADATA.GET_DDL) package to generate ddl of source
        /// </summary>
        bool UseUnChunkParser { get; set; }

        /// <summary>
        /// Returns true if connection is able to change password
        /// </summary>
        bool CanChangePassword { get;  }

        /// <summary>
        /// Opens database dialog to change password
        /// </summary>
        bool ChangePassword();

        /// <summary>
        /// Gets the version control extension to the connection.
        /// </summary>
        /// <returns>The version control extension to the connection, or <see langword="null"/> if version control
        /// is not supported for the connection.</returns>
        IVersionControlExtension GetVersionControlExtension();

        /// <summary>
        /// Gets the name under which a database object will be registered in the VCS database.
        /// </summary>
        /// <param name="schema">Schema of the object</param>
        /// <param name="schemaSpecific">Set to <see langword="true"/>, if the object has the same name (in the stored case) as the schema,
        /// and is therefore specific to the schema</param>
        /// <returns>Name under which a database object will be registered in the VCS database or <see langword="null"/>
        /// if the scheme is not supported for VCS integration</returns>
        string GetPublishingName(string schema, out bool schemaSpecific);
    }
}
