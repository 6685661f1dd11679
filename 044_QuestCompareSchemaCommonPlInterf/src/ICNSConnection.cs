/*
 * Declares a database connection wrapper that can be cloned. It covers connect, disconnect and
 * test, database changes, queries, non-query commands, and listing databases, schemas and objects
 * by SQLObject type.
 */
using System;
using System.Collections;
using System.Data;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    public interface ICNSConnection : ICloneable
    {
        ConnectionOptions Parameters { get; }
        void SetPath(string sPath);
        IDbConnection Connection { get; }
        void SetConnectionOptions(ConnectionOptions connectionOptions);
        void ChangeDatabase(string Database);
        void Connect();
        void Disconnect();
        bool TestConnection(out string Message);
        /// <summary>
        /// The SQL text is passed by ref, so an implementation can replace the caller's string;
        /// ExecuteNonQuery returns a string rather than a row count.
        /// </summary>
        DataTable ExecuteQuery(ref string sQuery);
        DataTable ExecuteQuery(ref string sQuery, SortedList slParameters);
        string ExecuteNonQuery(ref string sCommand);
        string ExecuteNonQuery(ref string sCommand, IDbTransaction iTransaction);
        string[] GetDBsList();
        string[] GetSchemasList();
        ArrayList GetList(SQLObject type);
    }
}
