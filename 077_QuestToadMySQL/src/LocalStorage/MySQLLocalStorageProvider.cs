/*
 * Keeps local-storage tables in a MySQL database. It builds tables and snapshots from FastTable
 * column metadata, bulk-loads rows in chunked inserts, records objects in _TOADLS.OBJECTTABLE and
 * source definitions in _TOADLS.DEFINITIONTABLE, and turns star-schema requests into grouped
 * SELECT statements. Each database method borrows a connection with AllocConnection and returns it
 * with ReleaseConnection in a finally block. A snapshot's definition row is created empty by
 * CreateSnapshot, filled by SetObjectDefinition only once that row exists, and read back by
 * RefreshObject to rebuild the source and reload the table. RefreshObject and its Done handler
 * share the done flag.
 */
using System;
using System.Globalization;
using System.Text;
using System.Data;
using System.Xml.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Threading;

using Quest.Toad.Db;
using Quest.Toad.Doe;
using Quest.Toad.Trl;
using Quest.Toad.LocalStorage;
using Quest.Toad.LocalStorage.Grouping;
using Quest.Toad.LocalStorage.Dialogs;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;
using Quest.FastData;
using Quest.Toad.Cache;

namespace Quest.Toad.MySQL.LocalStorage
{
    /// <summary>
    /// Supplies the MySQL statements and column mapping for the base class's create, load and
    /// catalog steps. The state it adds is the static statement set and the per-instance done flag.
    /// </summary>
    public class MySQLLocalStorageProvider : BaseLocalStorageProvider
    {
        /// <summary>
        /// Builds each catalog statement once per process. Every statement has a single MySQL text,
        /// tagged with version 5.0.3, and callers read it back through String(Connection).
        /// </summary>
        static MySQLLocalStorageProvider()
        {
            listObjectsSql = new Sql(typeof(MySQLLocalStorageProvider), "ListObjects", "List objects in local storage");
            updateAccessSql = new Sql(typeof(MySQLLocalStorageProvider), "UpdateAccess", "Update access to a specific object");
            dropObjectSql = new Sql(typeof(MySQLLocalStorageProvider), "DropObject", "Drop an object in local storage");
            insertObjectSql = new Sql(typeof(MySQLLocalStorageProvider), "InsertObject", "Insert an object into local storage");
            setDefinitionSql = new Sql(typeof(MySQLLocalStorageProvider), "SetDefinition", "Set a definition into local storage");
            existsDefinitionSql = new Sql(typeof (MySQLLocalStorageProvider), "ExistsDefinition", "Exists a definition in local storage");
            deleteDefinitionSql = new Sql(typeof (MySQLLocalStorageProvider), "DeleteDefinition", "Delete a definition from local storage");
            fetchDefinitionSql = new Sql(typeof(MySQLLocalStorageProvider), "FetchDefinition", "Fetch a definition from local storage");
            insertDefinitionSql = new Sql(typeof(MySQLLocalStorageProvider), "InsertDefinition", "Insert a definition into local storage");

            // The ? markers are positional and are bound in order from the extra arguments of
            // Connection.Query or Execute. Each call must pass its values in the column order
            // written here; for example, setDefinition takes the definition, then db, then id.
            listObjectsSql.Add("SELECT id, created, lastaccess, description FROM _TOADLS.OBJECTTABLE", "MySQL", "5.0.3");
            updateAccessSql.Add("UPDATE _TOADLS.OBJECTTABLE SET lastaccess = NOW() WHERE id = ?", "MySQL", "5.0.3");
            // Two statements run in one call. The first ? is the catalog id used to delete the
            // row. The second ? goes through Unquote to name the table that is dropped.
            dropObjectSql.Add("DELETE FROM _TOADLS.OBJECTTABLE WHERE id = ?; DROP TABLE IF EXISTS {{Unquote(?)}}", "MySQL", "5.0.3");
            insertObjectSql.Add("INSERT INTO _TOADLS.OBJECTTABLE (id, description) VALUES (?,?)", "MySQL", "5.0.3");
            setDefinitionSql.Add("UPDATE _TOADLS.DEFINITIONTABLE SET definition = ? WHERE db = ? AND id = ?", "MySQL", "5.0.3");
            existsDefinitionSql.Add("SELECT 'X' FROM _TOADLS.DEFINITIONTABLE WHERE db = ? AND id = ?", "MySQL", "5.0.3");
            deleteDefinitionSql.Add("DELETE FROM _TOADLS.DEFINITIONTABLE WHERE db = ? AND id = ?", "MySQL", "5.0.3");
            fetchDefinitionSql.Add("SELECT definition FROM _TOADLS.DEFINITIONTABLE WHERE db = ? AND id = ?", "MySQL", "5.0.3");
            // The definition is always written as an empty string, and an existing (db, id) key is
            // reset to that same empty value. Re-creating a snapshot therefore clears any
            // definition stored earlier.
            insertDefinitionSql.Add("INSERT INTO _TOADLS.DEFINITIONTABLE (db, id, definition) VALUES (?, ?, '') ON DUPLICATE KEY UPDATE definition = VALUES(definition)", "MySQL", "5.0.3");
        }

        public static void Init()
        {
            // ok just for calling the static constructer
        }

        #region Constructors

        /// <summary>
        /// All setup is left to the base constructor.
        /// </summary>
        public MySQLLocalStorageProvider(IConnectMediator connectMediator)
            : base(connectMediator)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reports whether a definition row exists for the database and identifier. RefreshObject
        /// reloads an object only when such a row is found. Only the row's existence is checked,
        /// not its contents.
        /// </summary>
        public override bool CanRefreshObject(string database, string identifier)
        {
            // Each public entry point takes its own long-type connection and gives it back in
            // finally, even when the query throws.
            IDbConnection dbConnection = AllocConnection(ConnectionType.Long);

            try
            {
                // Reading a single row is enough to decide; the reader is disposed before the
                // connection is released.
                using (IDataReader reader = Connection.Query(dbConnection, existsDefinitionSql.String(Connection), database, identifier))
                {
                    if (reader.Read())
                        return true;
                }
            }
            finally
            {
                ReleaseConnection(dbConnection);
            }

            return false;
        }

        /// <summary>
        /// Rebuilds a snapshot from its stored definition. The XML is turned back into a storage
        /// source, the table is created again from the source's initial table, and its rows are
        /// filled in the background while this thread waits. When no definition row exists, nothing
        /// happens.
        /// </summary>
        public override void RefreshObject(string database, string identifier, bool inAutomation)
        {
            IDbConnection dbConnection = AllocConnection(ConnectionType.Long);
            try
            {
                string definition = null;
                using (IDataReader reader = Connection.Query(dbConnection, fetchDefinitionSql.String(Connection), database, identifier))
                {
                    if (reader.Read())
                    {
                        // Column 0 is the definition text selected by fetchDefinitionSql.
                        definition = reader.GetString(0);
                    }
                }
                if (definition != null)
                {
                    // The stored definition carries a Type attribute, written by
                    // SetObjectDefinition, naming the source's class.
                    IActiveStorageSource storageSource = Quest.Toad.LocalStorage.LocalStorage.RecreateSource(XElement.Parse(definition));
                    // UsedByAutomation is set through reflection because IActiveStorageSource does
                    // not expose it. Sources without that property are left unchanged.
                    PropertyInfo inAutomationProp = storageSource.GetType().GetProperty("UsedByAutomation");
                    if (inAutomationProp != null)
                        inAutomationProp.SetValue(storageSource, inAutomation, null);
                    // done is cleared before the handler is attached, so a flag left over from an
                    // earlier refresh can't count for this one.
                    done = false;
                    storageSource.Done += storageRefreshDone;

                    // The initial table supplies the column layout used both to create the table
                    // and to fill it.
                    FastTable initialTable = storageSource.GetInitialTable();

                    CreateObject(database, identifier, storageSource.Connection, initialTable, true, LocalStorageAction.NewTable);

                    // The fill runs in the background; the returned IAsyncResult is the only thing
                    // the wait loop checks.
                    IAsyncResult res = BackgroundFillObject(database, identifier, initialTable, storageSource, true);

                    // The loop polls at most 120 times at 500 ms each, about 60 seconds, and pumps
                    // Windows Forms messages between polls so the UI keeps responding. If the fill
                    // is still running after that, the method goes on anyway. The lock lets only
                    // one thread at a time run this wait on the instance.
                    int cnt = 0;
                    lock(this)
                    {
                        while (!res.IsCompleted && ++cnt <= 120)
                        {
                            System.Threading.Thread.Sleep(500);
                            System.Windows.Forms.Application.DoEvents();
                        }
                        // The handler is detached inside the lock, so it does not stay attached to
                        // the source after the wait ends.
                        storageSource.Done -= storageRefreshDone;
                    }
                    // Cached snapshot data is invalidated only when the source raised Done. After
                    // a timeout without that signal, the cache is kept.
                    if (done)
                    {
                        Quest.Toad.LocalStorage.LocalStorage.InvalidateObjectDataTrl("SNAPSHOT", database, identifier);
                    }
                }
            }
            finally
            {
                ReleaseConnection(dbConnection);
            }
        }

        /// <summary>
        /// Handler for the source's Done event. It only sets the flag that RefreshObject reads
        /// after its wait.
        /// </summary>
        void storageRefreshDone(object sender, EventArgs e)
        {
            done = true;
        }


        /// <summary>
        /// Builds and runs one CREATE TABLE statement. The column clauses come from
        /// CreateObjectColumn, key, index and unique clauses from CreateExtraColumnScript, and
        /// engine options from CreateExtraTableScript. With dropTable set, the old table and its
        /// definition row are removed first.
        /// </summary>
        protected override void CreateTable(string databaseName, string identifier, IConnection connection, FastTable fastTable, bool dropTable)
        {
            IDbConnection dbConnection = AllocConnection(ConnectionType.Long);
            try
            {
                // These lists feed CreateExtraColumnScript. A column can sit in all three if it is
                // unique, indexed and flagged PK.
                List<FastColumn> indexes = new List<FastColumn>();
                List<FastColumn> uniqueColumns = new List<FastColumn>();
                List<FastColumn> primaryKeys = new List<FastColumn>();
                string columnDef;
                foreach (FastColumn column in fastTable.Columns)
                {
                    columnDef = GetColumnMappedDataType(connection, column);
                    // Columns that map to BLOB or TEXT are kept out of every key list, so no key
                    // or index is built over them. For example, a string column of size 300 maps
                    // to TEXT, and its PK flag is ignored here.
                    if (columnDef != "BLOB" && columnDef != "TEXT")
                    {
                        if (column.Unique)
                            uniqueColumns.Add(column);

                        if (column.ExtendedProperties.ContainsKey("Index"))
                            indexes.Add(column);

                        if (column.ExtendedProperties.ContainsKey("PK"))
                            primaryKeys.Add(column);
                    }
                }
                StringBuilder sql = new StringBuilder();
                // Without a database name, IdentifierToObject supplies the full object name, which
                // is used unquoted.
                if (String.IsNullOrEmpty(databaseName))
                {
                    string objectName = IdentifierToObject(identifier);
                    if (dropTable)
                    {
                        // The name is split on '.', and the code reads parts 0 and 1. The object
                        // name must therefore contain a dot; its two parts are the db and id keys
                        // of the definition row.
                        string[] schemaAndFileName = objectName.Split('.');
                        DeleteDefinition(dbConnection, schemaAndFileName[0], schemaAndFileName[1]);
                        Connection.Execute(dbConnection, string.Format("DROP TABLE IF EXISTS {0}", objectName));
                    }
                    // The statement head comes from the virtual CreateTableSql, so a subclass can
                    // change it for this path.
                    sql.AppendFormat("{0} {1}", CreateTableSql(), objectName);
                }
                else
                {
                    // The target database is created if it is missing. Database and table names
                    // are quoted through the scheme here, unlike the branch above.
                    Connection.Execute(dbConnection, string.Format("CREATE DATABASE IF NOT EXISTS {0}", Connection.Scheme.Quote(Connection, databaseName, true)));
                    if (dropTable)
                    {
                        DeleteDefinition(dbConnection, databaseName, identifier);
                        Connection.Execute(dbConnection, string.Format("DROP TABLE IF EXISTS {0}.{1}", 
                                                         Connection.Scheme.Quote(Connection, databaseName, true), Connection.Scheme.Quote(Connection, identifier, true)));
                    }
                                                     
                    sql.AppendFormat("{0} {1}.{2}", CreateTableSql(), Connection.Scheme.Quote(Connection, databaseName, true), Connection.Scheme.Quote(Connection, identifier, true));
                }
                sql.Append(" (");
                // needComma records whether any column text has been written, so a column that
                // yields an empty script adds no stray separator.
                bool needComma = false;
                foreach (FastColumn column in fastTable.Columns)
                {
                    string sqlScript = CreateObjectColumn(connection, fastTable, column);
                    if (!string.IsNullOrEmpty(sqlScript))
                    {
                        if (needComma)
                            sql.Append(", ");
                        else
                            needComma = true;
                        sql.Append(sqlScript);
                    }
                }

                // process unique columns
                string extra = CreateExtraColumnScript(fastTable, primaryKeys, indexes, uniqueColumns);
                // Key and index clauses go inside the parentheses after the columns. A comma is
                // added only if at least one column was written.
                if (!string.IsNullOrEmpty(extra))
                {
                    if (needComma)
                        sql.Append(", ");
                    sql.Append(extra);
                }
                // The parenthesised column list must be closed before the table options are
                // appended after it.
                sql.Append(")");

                // create extra options for table

                extra = CreateExtraTableScript(fastTable);
                if (!string.IsNullOrEmpty(extra))
                {
                    sql.Append(extra);
                }

                // Pending work on this connection, including the drops above, is committed before
                // the CREATE TABLE statement is sent as a single command.
                Connection.CommitConnection(dbConnection);
                Connection.Execute(dbConnection, sql.ToString());

            }
            finally
            {
                ReleaseConnection(dbConnection);
            }
        }

        /// <summary>
        /// Removes the definition row for the database and identifier; a missing row is not an
        /// error. It is virtual, so a subclass can keep definitions elsewhere.
        /// </summary>
        protected virtual void DeleteDefinition(IDbConnection dbConnection, string databaseName, string identifier)
        {
            Connection.Execute(dbConnection, deleteDefinitionSql.String(Connection), databaseName, identifier);
        }

        /// <summary>
        /// Used only by CreateTable. CreateSnapshot writes CREATE TABLE itself, so overriding this
        /// does not change snapshots.
        /// </summary>
        protected virtual string CreateTableSql()
        {
            return "CREATE TABLE";
        }

        /// <summary>
        /// Builds the statement the same way as CreateTable, with three differences. The table is
        /// always dropped first. BLOB and TEXT columns are not filtered out of the key lists. An
        /// empty definition row is written afterwards, which is what later lets SetObjectDefinition
        /// store the source and RefreshObject reload it.
        /// </summary>
        protected override void CreateSnapshot(string databaseName, string identifier, IConnection connection, FastTable fastTable)
        {
            IDbConnection dbConnection = AllocConnection(ConnectionType.Long);
            try
            {
                List<FastColumn> indexes = new List<FastColumn>();
                List<FastColumn> uniqueColumns = new List<FastColumn>();
                List<FastColumn> primaryKeys = new List<FastColumn>();

                foreach (FastColumn column in fastTable.Columns)
                {
                    if (column.Unique)
                        uniqueColumns.Add(column);

                    if (column.ExtendedProperties.ContainsKey("Index"))
                        indexes.Add(column);

                    if (column.ExtendedProperties.ContainsKey("PK"))
                        primaryKeys.Add(column);
                }
                StringBuilder sql = new StringBuilder();
                if (String.IsNullOrEmpty(databaseName))
                {
                    string objectName = IdentifierToObject(identifier);
                    // No definition row is deleted here; InsertDefinition below resets it to empty
                    // instead.
                    Connection.Execute(dbConnection, string.Format("DROP TABLE IF EXISTS {0}", objectName));
                    sql.AppendFormat("CREATE TABLE {0}", objectName);
                }
                else
                {
                    // CREATE DATABASE IF NOT EXISTS lets the first snapshot in a new database name
                    // succeed.
                    Connection.Execute(dbConnection, string.Format("CREATE DATABASE IF NOT EXISTS {0}", Connection.Scheme.Quote(Connection, databaseName, true)));
                    Connection.Execute(dbConnection, string.Format("DROP TABLE IF EXISTS {0}.{1}", Connection.Scheme.Quote(Connection, databaseName, true),
                                                                                                   Connection.Scheme.Quote(Connection, identifier, true)));
                    sql.AppendFormat("CREATE TABLE {0}.{1}", Connection.Scheme.Quote(Connection, databaseName, true), Connection.Scheme.Quote(Connection, identifier, true));
                }
                sql.Append(" (");
                bool needComma = false;
                foreach (FastColumn column in fastTable.Columns)
                {
                    string sqlScript = CreateObjectColumn(connection, fastTable, column);
                    if (!string.IsNullOrEmpty(sqlScript))
                    {
                        if (needComma)
                            sql.Append(", ");
                        else
                            needComma = true;
                        sql.Append(sqlScript);
                    }
                }

                // process unique columns
                string extra = CreateExtraColumnScript(fastTable, primaryKeys, indexes, uniqueColumns);
                if (!string.IsNullOrEmpty(extra))
                {
                    if (needComma)
                        sql.Append(", ");
                    sql.Append(extra);
                }
                sql.Append(")");

                // create extra options for table

                extra = CreateExtraTableScript(fastTable);
                if (!string.IsNullOrEmpty(extra))
                {
                    sql.Append(extra);
                }

                Connection.CommitConnection(dbConnection);
                Connection.Execute(dbConnection, sql.ToString());
                // InsertDefinition runs only after CREATE TABLE has succeeded, so a failed create
                // adds no new definition row. This row is what makes CanRefreshObject return true.
                InsertDefinition(dbConnection, databaseName, identifier);
            }
            finally
            {
                ReleaseConnection(dbConnection);
            }
        }

        /// <summary>
        /// Writes or resets the empty definition row for the database and identifier; it is
        /// virtual, like DeleteDefinition.
        /// </summary>
        protected virtual void InsertDefinition(IDbConnection dbConnection, string databaseName, string identifier)
        {
            Connection.Execute(dbConnection, insertDefinitionSql.String(Connection), databaseName, identifier);
        }

        /// <summary>
        /// Iterates over the object catalog. Because the method uses yield, the connection is taken
        /// only when enumeration starts. It is released when enumeration ends or the enumerator is
        /// disposed, which a foreach that breaks early still does.
        /// </summary>
        public override IEnumerable<ILocalObjectInfo> GetAvailableObjects()
        {
            IDbConnection dbConnection = AllocConnection(ConnectionType.Long);
            try
            {
                using (IDataReader reader = Connection.Query(dbConnection, listObjectsSql.String(Connection)))
                {
                    while (reader.Read())
                    {
                        // Columns are read by position from listObjectsSql: 0 is id, 1 is created,
                        // 2 is lastaccess and 3 is description. A NULL lastaccess falls back to
                        // the creation time.
                        ILocalObjectInfo objectInfo = new LocalObjectInfo(reader.GetString(0), reader.GetString(3), reader.GetDateTime(1), reader.IsDBNull(2) ? reader.GetDateTime(1) : reader.GetDateTime(2));
                        yield return objectInfo;
                    }
                }
            }
            finally
            {
                ReleaseConnection(dbConnection);
            }
        }

        /// <summary>
        /// Removes the catalog row and drops the table in one call. The identifier fills the id
        /// parameter, and IdentifierToObject(identifier, false) fills the table name. Definition
        /// rows are not touched here.
        /// </summary>
        public override void DropObject(string identifier)
        {
            IDbConnection dbConnection = AllocConnection(ConnectionType.Long);
            try
            {
                Connection.Execute(dbConnection, dropObjectSql.String(Connection), identifier, IdentifierToObject(identifier, false));
            }
            finally
            {
                ReleaseConnection(dbConnection);
            }
        }

        /// <summary>
        /// Stores the source's XML definition only when a definition row already exists, as created
        /// by CreateSnapshot. Otherwise, or when the source or its definition is null, the row is
        /// deleted. CanRefreshObject takes a second connection while this one is held.
        /// </summary>
        protected override void SetObjectDefinition(string database, string identifier, IActiveStorageSource source)
        {
            IDbConnection dbConnection = AllocConnection(ConnectionType.Long);
            try
            {
                XElement element = null;
                if (source != null)
                    element = source.Definition;

                if (element != null && CanRefreshObject(database, identifier))
                {
                    // The source's assembly-qualified type name is written into a Type attribute
                    // on the root element before the XML is saved.
                    element.SetAttributeValue("Type", source.GetType().AssemblyQualifiedName);
                    // The argument order follows setDefinitionSql: definition text, then db, then
                    // id.
                    Connection.Execute(dbConnection, setDefinitionSql.String(Connection), element.ToString(), database, identifier);
                }
                else
                {
                    Connection.Execute(dbConnection, deleteDefinitionSql.String(Connection), database, identifier);
                }
            }
            finally
            {
                ReleaseConnection(dbConnection);
            }
        }

        /// <summary>
        /// Builds a grouped SELECT over a prebuilt star schema. The measurement table is aliased m,
        /// and each requested dimension's table is left-joined as d0, d1, and so on, in request
        /// order. Grouped dimension values are selected as ad0, ad1, and so on, and aggregates as
        /// b1, b2, and so on. Unknown dimensions or measurements, groupings the stored ones can't
        /// serve, and types the schema does not hold all throw StarSchemaRebuildException. The
        /// method returns the adapter built from the SQL.
        /// </summary>
        public override ToadDataAdapter StarSchemaQuery(ResultStarSchema starSchema, FastColumn[] dimensions, DimensionSpecification[] specifications, FastColumn[] measurements, MeasurementTypeEnum[] measurementTypes)
        {
            // A schema that is still being refreshed (not Clean) is refused before any SQL is
            // built.
            if (!starSchema.Clean)
                throw new StarSchemaRebuildException(Global.GetString(typeof(MySQLLocalStorageProvider), "Still refreshing StarSchema"));

            StringBuilder sql = new StringBuilder("SELECT ");
            Dictionary<string, string> objectToAlias = new Dictionary<string, string>();
            string[] dimIds = new string[dimensions.Length];
            objectToAlias.Add(starSchema.MeasurementIdentifier, "m");
            TrlScheme scheme = (TrlScheme)Connection.Scheme;
            StringBuilder from = new StringBuilder(" FROM ");
            from.AppendFormat("{0} m", IdentifierToObject(starSchema.MeasurementIdentifier));
            StringBuilder groupby = new StringBuilder(" GROUP BY ");
            // dimIx is the position in the request and picks the alias. The inner ix is the
            // position in the schema and picks the join key and the stored specification.
            for (int dimIx = 0; dimIx < dimensions.Length; dimIx++)
            {
                FastColumn dim = dimensions[dimIx];
                bool found = false;
                for (int ix = 0; ix < starSchema.Dimensions.Length; ix++)
                {
                    // Dimensions are matched by column name, ignoring case.
                    if (String.Compare(dim.ColumnName, starSchema.Dimensions[ix].ColumnName, true) == 0)
                    {
                        string alias = "d" + dimIx;
                        // Measurement rows link to schema dimension ix through column id{ix+1};
                        // for example, the third dimension joins on m.id3. The dimension table's
                        // key is id, or tid when the dimension column itself is named id, so the
                        // two don't clash.
                        string otherKey = "id";
                        if (string.Compare(dim.ColumnName, "id", true) == 0)
                        {
                            otherKey = "tid";
                        }
                        string id;
                        if (scheme.NeedsQuoteInSql(Connection, dim.ColumnName))
                        {
                            id = scheme.Quote(Connection, dim.ColumnName, true);
                        }
                        else {
                            id = dim.ColumnName;
                        }
                        // dimIds keeps the alias-qualified raw column, for example d0.region, for
                        // the WHERE clause built later.
                        id = string.Format("{0}.{1}", alias, id);
                        dimIds[dimIx] = id;
                        from.AppendFormat(" LEFT JOIN {0} {1} ON m.{2} = {1}.{3}",
                            IdentifierToObject(starSchema.DimensionIdentifiers[ix]), alias, string.Format("id{0}", ix + 1), otherKey);

                        if (dimIx > 0)
                        {
                            sql.Append(", ");
                            groupby.Append(", ");
                        }
                        objectToAlias.Add(starSchema.DimensionIdentifiers[ix], "d" + dimIx);
                        DimensionSpecification newDim = specifications[dimIx];
                        DimensionSpecification origDim = starSchema.DimensionSpecifications[ix];

                        IDimensionGrouping newGroup = newDim != null ? newDim.Grouping : null;
                        IDimensionGrouping origGroup = origDim != null ? origDim.Grouping : null;
                        // With no stored grouping, any request is allowed. Otherwise the stored
                        // grouping's CanGroupBy must accept the new one. A missing new grouping,
                        // or one equal to the stored one, selects the column as it is.
                        if (origGroup == null || origGroup.CanGroupBy(newGroup))
                        {
                            if (newGroup == null || newGroup.Equals(origGroup))
                            {
                                // Select aliases are "a" plus the join alias, for example ad0, and
                                // GROUP BY uses the same name.
                                sql.AppendFormat("{0} as a{1}", id, alias);
                            }
                            else
                            {
                                if (newGroup is DateTimeGrouping)
                                {
                                    DateTimeGrouping dtgrp = newGroup as DateTimeGrouping;
                                    // When the stored values are already grouped by day, the
                                    // column is used directly. Otherwise DATE() first drops the
                                    // time of day.
                                    bool dt2dt = origGroup is DateTimeDayGrouping;
                                    if (dtgrp is DateTimeYearGrouping)
                                    {
                                        if (dt2dt)
                                        {
                                            // Subtracting DAYOFYEAR - 1 days lands on the first
                                            // day of the year; a value on day 45 moves back 44
                                            // days.
                                            sql.AppendFormat("{0} - INTERVAL (DAYOFYEAR({0}) - 1) DAY as a{1}", id, alias);
                                        }
                                        else
                                        {
                                            sql.AppendFormat("DATE({0}) - INTERVAL (DAYOFYEAR({0}) - 1) DAY as a{1}", id, alias);
                                        }
                                    }
                                    else if (dtgrp is DateTimeMonthGrouping)
                                    {
                                        if (dt2dt)
                                        {
                                            // Subtracting DAYOFMONTH - 1 days gives the first of
                                            // the month; the 17th moves back 16 days.
                                            sql.AppendFormat("{0} - INTERVAL (DAYOFMONTH({0}) - 1) DAY as a{1}", id, alias);
                                        }
                                        else
                                        {
                                            sql.AppendFormat("DATE({0}) - INTERVAL (DAYOFMONTH({0}) - 1) DAY as a{1}", id, alias);
                                        }
                                    }
                                    else if (dtgrp is DateTimeWeekGrouping)
                                    {
                                        if (dt2dt)
                                        {
                                            // MySQL's DAYOFWEEK runs from 1 for Sunday to 7 for
                                            // Saturday, so (DAYOFWEEK + 6) % 7 is 0 on Sunday and
                                            // 3 on Wednesday. Each value moves back to the Sunday
                                            // that starts its week.
                                            sql.AppendFormat("{0} - INTERVAL ((DAYOFWEEK({0}) + 6) % 7) DAY as a{1}", id, alias);
                                        }
                                        else
                                        {
                                            sql.AppendFormat("DATE({0}) - INTERVAL ((DAYOFWEEK({0}) + 6) % 7) DAY as a{1}", id, alias);
                                        }
                                    }
                                    else if (dtgrp is DateTimeDayGrouping)
                                    {
                                        // Day grouping always strips the time with DATE().
                                        sql.AppendFormat("DATE({0}) as a{1}", id, alias);
                                    }
                                    else if (dtgrp is DateTimeSecondGrouping)
                                    {
                                        // Second grouping keeps the column as it is.
                                        sql.AppendFormat("{0} as a{1}", id, alias);
                                    }
                                    else
                                    {
                                        // Any other DateTime grouping rounds down to a multiple of
                                        // Interval seconds since the Unix epoch. With Interval
                                        // 3600, a timestamp of 7300 becomes 7200.
                                        sql.AppendFormat("FROM_UNIXTIME(FLOOR(UNIX_TIMESTAMP({0})/{1})*{1}) as a{2}", id, dtgrp.Interval, alias);
                                    }
                                }
                                else if (newGroup is IntegerGrouping)
                                {
                                    // FLOOR drops fractions, so 7.1 and 7.9 fall in the same group
                                    // 7.
                                    sql.AppendFormat("FLOOR({0}) as a{1}", id, alias);
                                }
                                else if (newGroup is NumberIntervalGrouping)
                                {
                                    NumberIntervalGrouping numgrp = newGroup as NumberIntervalGrouping;
                                    sql.AppendFormat("FLOOR({0}/{1}) * {1} as a{2}", id, numgrp, alias);
                                }
                                else if (newGroup is FirstCharacterGrouping)
                                {
                                    // Groups by the first character of the value.
                                    sql.AppendFormat("SUBSTR({0},1,1) as a{1}", id, alias);
                                }
                                else
                                {
                                    SubstringGrouping grp = newGroup as SubstringGrouping;
                                    if (grp != null)
                                    {
                                        // When the stored values are already substrings starting
                                        // at orgStart, the new start is made relative to them, and
                                        // SUBSTR's 1-based start adds 1. With orgStart 2 and Start
                                        // 5, SUBSTR starts at 4; with no stored substring, Start 0
                                        // becomes 1.
                                        SubstringGrouping orgGrp = origGroup as SubstringGrouping;
                                        int orgStart;
                                        if (orgGrp != null)
                                        {
                                            orgStart = orgGrp.Start;
                                        }
                                        else
                                        {
                                            orgStart = 0;
                                        }
                                        sql.AppendFormat("SUBSTR({0},{1},{2}) as a{3}", id, grp.Start - orgStart + 1, grp.Length, alias);
                                    }
                                    else
                                    {
                                        throw new Exception("Unsupported grouping");
                                    }
                                }
                            }
                        }
                        else
                        {
                            throw new StarSchemaRebuildException(Global.GetString(typeof(MySQLLocalStorageProvider), "Incompatible groupings"));
                        }

                        // GROUP BY names the select alias, so rows are grouped on the grouped
                        // expression, not the raw column.
                        groupby.AppendFormat("a{0}", alias);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    // A requested dimension that the schema lacks cannot be answered without a
                    // rebuild.
                    throw new StarSchemaRebuildException(Global.GetString(typeof(MySQLLocalStorageProvider), "Incompatible dimensions"));
                }
            }
            // aliasIdx is pre-incremented, so outputs are named b1, b2, and so on. Within each
            // measurement they follow a fixed order: count, max, min, sum, average, sum of
            // squares, standard deviation.
            int aliasIdx = 0;
            for (int miix = 0; miix < measurements.Length; miix++)
            {
                FastColumn measurement = measurements[miix];
                bool found = false;
                for (int ix = 0; ix < starSchema.Measurements.Length; ix++)
                {
                    if (String.Compare(measurement.ColumnName, starSchema.Measurements[ix].ColumnName, true) == 0)
                    {
                        // A stored StdDev also counts as having the sum-of-squares, raw-value and
                        // count columns, because the deviation is computed from them.
                        MeasurementTypeEnum mType = starSchema.MeasurementTypes[ix];
                        if ((mType & MeasurementTypeEnum.StdDev) == MeasurementTypeEnum.StdDev)
                        {
                            mType |= MeasurementTypeEnum.SumOfSquare | MeasurementTypeEnum.RawValue | MeasurementTypeEnum.Count;
                        }
                        if((mType & MeasurementTypeEnum.StdDev) == MeasurementTypeEnum.StdDev)
                        {
                            mType |= MeasurementTypeEnum.SumOfSquare | MeasurementTypeEnum.RawValue | MeasurementTypeEnum.Count;
                        }
                        // The requested types must be a subset of the stored ones. For a schema
                        // storing Sum and Max, a request for Sum, or for Sum and Max, passes,
                        // while a request for Min throws.
                        MeasurementTypeEnum mtype = measurementTypes[miix];
                        // not subset
                        if ((mtype & mType) != mtype)
                        {
                            throw new StarSchemaRebuildException(Global.GetString(typeof(MySQLLocalStorageProvider), "Incompatible measurements for {0}", measurement.ColumnName));
                        }
                        if ((mtype & MeasurementTypeEnum.Count) == MeasurementTypeEnum.Count)
                        {
                            // The aggregate columns on m are named with a one-letter prefix on the
                            // measurement name: c for count, a for max, i for min, t for total and
                            // s for sum of squares. Counts are summed because the c column already
                            // holds counts.
                            sql.AppendFormat(", SUM(m.{0}) AS b{1}", Quote("c" + measurement.ColumnName), ++aliasIdx);
                        }
                        if ((mtype & MeasurementTypeEnum.Max) == MeasurementTypeEnum.Max)
                        {
                            sql.AppendFormat(", MAX(m.{0}) AS b{1}", Quote("a" + measurement.ColumnName), ++aliasIdx);
                        }
                        if ((mtype & MeasurementTypeEnum.Min) == MeasurementTypeEnum.Min)
                        {
                            sql.AppendFormat(", MIN(m.{0}) AS b{1}", Quote("i" + measurement.ColumnName), ++aliasIdx);
                        }
                        if ((mtype & MeasurementTypeEnum.Sum) == MeasurementTypeEnum.Sum)
                        {
                            sql.AppendFormat(", SUM(m.{0}) AS b{1}", Quote("t" + measurement.ColumnName), ++aliasIdx);
                        }
                        if ((mtype & MeasurementTypeEnum.Average) == MeasurementTypeEnum.Average)
                        {
                            // Average is the summed total over the summed count across the group's
                            // rows. Totals 10 and 20 with counts 2 and 3 give 30/5 = 6, not the
                            // mean of per-row averages.
                            sql.AppendFormat(", SUM(m.{0})/SUM(m.{1}) AS b{2}", Quote("t" + measurement.ColumnName), Quote("c" + measurement.ColumnName), ++aliasIdx);
                        }
                        if ((mtype & MeasurementTypeEnum.SumOfSquare) == MeasurementTypeEnum.SumOfSquare)
                        {
                            sql.AppendFormat(", SUM(m.{0}) AS b{1}", Quote("s" + measurement.ColumnName), ++aliasIdx);
                        }
                        if ((mtype & MeasurementTypeEnum.StdDev) == MeasurementTypeEnum.StdDev)
                        {
                            // This is sqrt(n*Σx² − (Σx)²)/n, built from the count (c), sum of
                            // squares (s) and total (t) columns. With n=2, Σx²=10 and Σx=4 it
                            // gives sqrt(2*10-16)/2 = 1.
                            sql.AppendFormat(", SQRT(SUM(m.{0}) * SUM(m.{1}) - SUM(m.{2}) * SUM(m.{2})) / SUM(m.{0}) AS b{3}", Quote("c" + measurement.ColumnName),
                                                                                                Quote("s" + measurement.ColumnName), Quote("t" + measurement.ColumnName), ++aliasIdx);
                        }
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    throw new StarSchemaRebuildException(Global.GetString(typeof(MySQLLocalStorageProvider), "Incompatible measurements {0}", measurement.ColumnName));
                }
            }
            // FROM, with its joins, follows the select list; WHERE and GROUP BY come after it.
            sql.Append(from);
            // Filters use the raw dimension column, not the grouped value. The minimum is
            // inclusive and the maximum exclusive, and equal bounds become one equality. Min 10
            // and max 20 give d0.x >= 10 AND d0.x < 20, and each filtered dimension gets its own
            // parenthesised group joined by AND.
            if (specifications != null)
            {
                bool first = true;
                for (int ix = 0; ix < dimensions.Length; ix++)
                {
                   
                    DimensionSpecification spec = specifications[ix];
                    if (spec != null)
                    {
                        if (spec.MinimumValue != null || spec.MaximumValue != null)
                        {
                            if (first)
                            {

                                first = false;
                                sql.Append(" WHERE (");
                            }
                            else
                            {
                                sql.Append(") AND (");
                            }
                            string dimId = dimIds[ix];
                            if (spec.MinimumValue != null && spec.MinimumValue.Equals(spec.MaximumValue))
                            {
                                sql.Append(dimId);
                                sql.Append(" = ");
                                sql.Append(WhereValue(spec.MinimumValue));
                            }
                            else
                            {
                                if (spec.MinimumValue != null)
                                {
                                    sql.Append(dimId);
                                    sql.Append(" >= ");
                                    sql.Append(WhereValue(spec.MinimumValue));
                                    if (spec.MaximumValue != null)
                                    {
                                        sql.Append(" AND ");
                                    }
                                }
                                if (spec.MaximumValue != null)
                                {
                                    sql.Append(dimId);
                                    sql.Append(" < ");
                                    sql.Append(WhereValue(spec.MaximumValue));
                                }
                            }
                        }
                    }
                }
                // Closes the last group only if a WHERE was opened.
                if (!first)
                {
                    sql.Append(") ");
                }
            }

            sql.Append(groupby);
            // The cast to the concrete Connection is what gives access to Adapter.
            return ((Connection)Connection).Adapter(ConnectionType.Long, sql.ToString());
        }

        /// <summary>
        /// Turns a bound into SQL literal text. Doubles use the invariant culture, so 1.5 never
        /// becomes 1,5. A DateTime is written in the sortable "u" form inside quotes. Anything else
        /// goes through ToString, inside quotes, with single quotes doubled, so it's becomes
        /// 'it''s' and an integer 5 becomes '5'.
        /// </summary>
        private static string WhereValue(object value)
        {
            if (value is double)
            {
                return ((double)value).ToString(CultureInfo.InvariantCulture);
            }
            if (value is DateTime)
            {
                return String.Format("'{0}'", ((DateTime)value).ToString("u"));
            }
            return String.Format("'{0}'", value.ToString().Replace("'", "''"));
        }

        /// <summary>
        /// Quotes a name only when the scheme says it needs quoting, so plain names stay bare in
        /// the generated SQL.
        /// </summary>
        private string Quote(string name)
        {
            if (Connection.Scheme.NeedsQuoteInSql(Connection, name))
                return Connection.Scheme.Quote(Connection, name, true);
            return name;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Makes sure the catalog tables exist. Scripts for the missing tables are joined into one
        /// batch and run once, then the live cache is cleared before the existence checks are
        /// repeated. If a table that was missing still can't be found, IgnoredException is thrown;
        /// otherwise the stored-query tables are checked next.
        /// </summary>
        protected override void InitializeLocalStorage(IConnection connection)
        {

            bool foundStorageObject = ObjectTableObject.Instance.ExistingVersion(connection) != null;
            bool foundDefinitionStorage = DefinitionTableObject.Instance.ExistingVersion(connection) != null;
            if (!foundStorageObject || !foundDefinitionStorage)
            {
                StringBuilder sql = new StringBuilder();
                ScriptInfo info;
                if (!foundDefinitionStorage && !foundStorageObject)
                {
                    // The schema script is added only when both tables are missing and the schema
                    // itself does not exist.
                    if (ObjectSchemaObject.Instance.ExistingVersion(connection) == null)
                    {
                        object customization = ObjectSchemaObject.Instance.GetCustomizationObject(connection);
                        // Each script is requested for version 1.0 of its object, with that
                        // object's own customization.
                        info = ObjectSchemaObject.Instance.GetScript(customization, new DatabaseVersion(1, 0), connection);
                        sql.AppendLine(info.ToString());
                    }
                }

                if (!foundStorageObject)
                {
                    object customization = ObjectTableObject.Instance.GetCustomizationObject(connection);
                    info = ObjectTableObject.Instance.GetScript(customization, new DatabaseVersion(1, 0), connection);
                    sql.AppendLine(info.ToString());
                }

                if (!foundDefinitionStorage)
                {
                    object customization = DefinitionTableObject.Instance.GetCustomizationObject(connection);
                    info = DefinitionTableObject.Instance.GetScript(customization, new DatabaseVersion(1, 0), connection);
                    sql.AppendLine(info.ToString());
                }
            

                // All gathered scripts run as one batch on the IConnection, not on a borrowed
                // IDbConnection.
                connection.Execute(sql.ToString());
                Cache.LiveCache.ClearCache(false);

                // Only tables that were missing before are checked again; && binds tighter than
                // ||, so each half tests one table.
                if (!foundStorageObject && ObjectTableObject.Instance.ExistingVersion(connection) == null ||
                    !foundDefinitionStorage && DefinitionTableObject.Instance.ExistingVersion(connection) == null)
                {
                    throw new IgnoredException("Missing local storage table");
                }
            }

            InitializeSSASStoredQueryStorage(connection);
        }

        /// <summary>
        /// Applies the same check, build, run and re-check sequence to the two stored-query tables.
        /// No schema script is added here.
        /// </summary>
        private void InitializeSSASStoredQueryStorage(IConnection connection)
        {
            bool foundStoredQueryStorageObject = StoredQueryObject.Instance.ExistingVersion(connection) != null;
            bool foundStoredQueryColumnsStorageObject = StoredQueryColumnsObject.Instance.ExistingVersion(connection) != null;
            if (!foundStoredQueryStorageObject || !foundStoredQueryColumnsStorageObject)
            {
                StringBuilder sql = new StringBuilder();
                ScriptInfo info;

                if (!foundStoredQueryStorageObject)
                {
                    object customization = StoredQueryObject.Instance.GetCustomizationObject(connection);
                    info = StoredQueryObject.Instance.GetScript(customization, new DatabaseVersion(1, 0), connection);
                    sql.AppendLine(info.ToString());
                }

                if (!foundStoredQueryColumnsStorageObject)
                {
                    object customization = StoredQueryColumnsObject.Instance.GetCustomizationObject(connection);
                    info = StoredQueryColumnsObject.Instance.GetScript(customization, new DatabaseVersion(1, 0), connection);
                    sql.AppendLine(info.ToString());
                }

                connection.Execute(sql.ToString());
                Cache.LiveCache.ClearCache(false);

                if ((!foundStoredQueryStorageObject && StoredQueryObject.Instance.ExistingVersion(connection) == null) ||
                    (!foundStoredQueryColumnsStorageObject && StoredQueryColumnsObject.Instance.ExistingVersion(connection) == null))
                {
                    throw new IgnoredException("Missing SSAS Stored Query tables");
                }
            }
        }

        /// <summary>
        /// Sets lastaccess to the server's NOW() on the catalog row; an unknown identifier updates
        /// no rows.
        /// </summary>
        protected override void RecordObjectAccess(string identifier)
        {
            IDbConnection dbConnection = AllocConnection(ConnectionType.Long);
            try
            {
                Connection.Execute(dbConnection, updateAccessSql.String(Connection), identifier);
            }
            finally
            {
                ReleaseConnection(dbConnection);
            }
        }

        /// <summary>
        /// Adds the catalog row with its id and description only; created and lastaccess are not
        /// supplied here.
        /// </summary>
        protected override void RecordCreatedObject(string identifier, string description)
        {
            IDbConnection dbConnection = AllocConnection(ConnectionType.Long);
            try
            {
                Connection.Execute(dbConnection, insertObjectSql.String(Connection), identifier, description);
            }
            finally
            {
                ReleaseConnection(dbConnection);
            }
        }

        /// <summary>
        /// Decides from a failed create whether the base class should retry. A DatabaseException
        /// wrapper is unwrapped one level, then both MySql.Data and Devart MySQL exceptions are
        /// checked for error number 1050. Any other exception, including null, returns false.
        /// </summary>
        protected override bool ShouldRetryCreate(Exception exc)
        {
            DatabaseException ex = exc as DatabaseException;
            if (ex != null)
            {
                exc = ex.InnerException;
            }

            MySql.Data.MySqlClient.MySqlException mySqlClientException = exc as MySql.Data.MySqlClient.MySqlException;
            if (mySqlClientException != null)
                return mySqlClientException.Number == 1050;

            Devart.Data.MySql.MySqlException devartMySQLException = exc as Devart.Data.MySql.MySqlException;
            return devartMySQLException != null && devartMySQLException.Code == 1050;
        }

        /// <summary>
        /// Produces one column clause: the name, the mapped type, then NULL or NOT NULL from
        /// AllowDBNull. For example, a nullable integer column qty gives "qty BIGINT NULL".
        /// </summary>
        protected override string CreateObjectColumn(IConnection connection, FastTable table, FastColumn column)
        {
            ITrlScheme scheme = Connection.Scheme;
            string columnName;

            if (scheme.NeedsQuoteInSql(Connection, column.ColumnName))
                columnName = scheme.Quote(Connection, column.ColumnName, true);
            else
                columnName = column.ColumnName;

            return string.Format("{0} {1} {2}", columnName, GetColumnMappedDataType(connection, column), column.AllowDBNull ? "NULL" : "NOT NULL");
        }

        /// <summary>
        /// Returns an inline single-column index clause, UNIQUE INDEX (col) or INDEX (col), quoting
        /// the name only when needed.
        /// </summary>
        protected override string CreateObjectIndex(bool unique, FastColumn indexColumn)
        {

            ITrlScheme scheme = Connection.Scheme;
            string columnName;
            if (scheme.NeedsQuoteInSql(Connection, indexColumn.ColumnName))
                columnName = scheme.Quote(Connection, indexColumn.ColumnName, true);
            else
                columnName = indexColumn.ColumnName;

            if (unique)
                return string.Format("UNIQUE INDEX ({0})", columnName);

            return string.Format("INDEX ({0})", columnName);
        }

        /// <summary>
        /// Joins the key columns into PRIMARY KEY (...) in list order. An empty list returns null.
        /// </summary>
        protected override string CreateObjectPrimaryKey(List<FastColumn> columns)
        {
            if (columns.Count <= 0)
                return null;

            int ix = 0;
            ITrlScheme scheme = Connection.Scheme;
            StringBuilder primarySQL = new StringBuilder("PRIMARY KEY (");
            bool first = true;
            foreach (FastColumn column in columns)
            {
                // At most the first 16 columns are used; any later ones are left out of the key.
                if (ix == 16)
                    break;


                if (first)
                    first = false;
                else
                    primarySQL.Append(", ");

                if (scheme.NeedsQuoteInSql(Connection, column.ColumnName))
                    primarySQL.Append(scheme.Quote(Connection, column.ColumnName, true));
                else
                    primarySQL.Append(column.ColumnName);

                ix++;
            }
            primarySQL.Append(")");
            return primarySQL.ToString();
        }

        /// <summary>
        /// The clause is appended after the closing parenthesis, hence the leading space. Every
        /// table gets MyISAM storage and utf8 with utf8_general_ci.
        /// </summary>
        protected override string CreateExtraTableScript(FastTable table)
        {
            return " ENGINE = MyISAM ROW_FORMAT = DEFAULT CHARACTER SET utf8 COLLATE utf8_general_ci";
        }

        protected override void ProcessLoadChunk(string identifier, IDbConnection dbConnection, FastTable importTable, FastTable sourceTable, int[] measurementColumns, MeasurementTypeEnum[] measurementTypes)
        {
            string identifierExt = identifier;
            // An identifier without a dot is turned into the object name; one with a dot is used
            // as given.
            if (!identifier.Contains("."))
            {
                identifierExt = IdentifierToObject(identifier, false);
            }

            StringBuilder insertSQL = new StringBuilder();
            insertSQL.AppendFormat("insert ignore into {0} (", identifierExt);
            IConnection connection = Connection;
            ITrlScheme connectionScheme = (ITrlScheme)connection.Scheme;
            insertSQL.Append(") values ");
            string primaryKeySQL = String.Empty;
            // The merge clause is built once for all chunks. Min keeps the smaller of the old and
            // new values, Max keeps the larger, and any other type adds them. With an old 3 and a
            // new 5, Min keeps 3, Max takes 5 and a sum becomes 8.
            if (measurementColumns != null)
            {
                for (int ix = 0; ix < measurementColumns.Length; ix++)
                {
                    if (primaryKeySQL.Length == 0)
                    {
                        primaryKeySQL = " ON DUPLICATE KEY UPDATE";
                    }
                    else
                    {
                        primaryKeySQL += ",";
                    }
                    // measurementColumns holds column positions in importTable, and
                    // measurementTypes is read at the same index.
                    var colName = connectionScheme.Quote(connection, importTable.Columns[measurementColumns[ix]].ColumnName, true);
                    if (measurementTypes[ix] == MeasurementTypeEnum.Min)
                    {
                        primaryKeySQL += String.Format(" {0} = IF({0}<VALUES({0}),{0},VALUES({0}))", colName);
                    }
                    else if (measurementTypes[ix] == MeasurementTypeEnum.Max)
                    {
                        primaryKeySQL += String.Format(" {0} = IF({0}>VALUES({0}),{0},VALUES({0}))", colName);
                    }
                    else
                    {
                        primaryKeySQL += String.Format(" {0} = {0} + VALUES({0})", colName);
                    }
                }
            }
            // This is the length of the fixed statement head; each chunk truncates the builder
            // back to it instead of building a new one.
            int insertSQLLength = insertSQL.Length;
            List<object> values = new List<object>();
            int valuesLength = 0;
            bool firstValue = true;
            int chunkDataLines = 0;
            int colCount = importTable.Columns.Count;
            // Every row writes all colCount values in column order.
            foreach (FastRow row in importTable)
            {
                // At the start of a chunk, the text, parameter list and size counters are reset.
                if (chunkDataLines == 0)
                {
                    insertSQL.Length = insertSQLLength;
                    values.Clear();
                    valuesLength = 0;
                    firstValue = true;
                }

                if (firstValue)
                    insertSQL.Append("(");
                else
                    insertSQL.Append(", (");

                firstValue = false;
                bool first = true;
                for (int colIx = 0; colIx < colCount; colIx++)
                {
                    var colValue = row[colIx];
                    if (!first)
                        insertSQL.Append(",");

                    // Both null and DBNull become the literal null.
                    if ((colValue == null) || (colValue == DBNull.Value))
                    {
                        first = false;
                        insertSQL.Append("null");
                    }
                    else
                    {
                        // A DateTimeOffset keeps its clock time and loses its offset.
                        if (colValue is DateTimeOffset)
                        {
                            colValue = ((DateTimeOffset)colValue).DateTime;
                        }

                        bool quote;
                        string sValue;
                        if (colValue is DateTime)
                        {
                            // The "u" format ends in 'Z'; cutting the last character leaves a
                            // plain date and time text.
                            sValue = ((DateTime)colValue).ToString("u", CultureInfo.InvariantCulture);
                            sValue = sValue.Substring(0, sValue.Length - 1);
                            quote = true;
                        }
                        else if ((sValue = colValue as string) != null)
                        {
                            quote = true;
                        }
                        else if (colValue is Guid || colValue is byte[])
                        {
                            sValue = colValue.ToString();
                            quote = true;
                        }
                        else
                        {
                            // Numbers and other IConvertible values are written inline in the
                            // invariant culture, so 2.5 stays 2.5 rather than 2,5.
                            IConvertible iconv = colValue as IConvertible;
                            if (iconv != null)
                            {
                                sValue = iconv.ToString(CultureInfo.InvariantCulture);
                                quote = false;
                            }
                            else
                            {
                                sValue = colValue.ToString();
                                quote = true;
                            }
                        }

                        first = false;
                        if (quote)
                        {
                            // Every quoted value, not only strings, is cut to 255 characters
                            // and passed as a parameter.
                            if (sValue.Length > 255)
                                sValue = sValue.Substring(0, 255); // Mysql send Out of range value for column if the value has more than 255
                            // Parameter names follow values.Count, so the N-th quoted value in a
                            // chunk is @pN. valuesLength adds the parameter text to the size
                            // limit, because that text never appears in insertSQL.
                            insertSQL.Append("@p" + values.Count);
                            values.Add(sValue);
                            valuesLength += sValue.Length;
                        }
                        else
                        {
                            insertSQL.Append(sValue);
                        }
                    }
                }
                insertSQL.Append(")");

                chunkDataLines++;

                // A chunk is sent after 2000 rows, 2000 parameters (the driver adds each parameter
                // in time that grows with their number) or once the statement with its values
                // passes 262144 characters, whichever comes first; the row that crosses a limit is
                // still included, so one statement can run past it by up to a row. The ON DUPLICATE
                // KEY clause is appended only now, because the row list ends where the clause begins.
                if (chunkDataLines == 2000 || values.Count >= 2000 || insertSQL.Length + valuesLength > 262144)
                {
                    insertSQL.Append(primaryKeySQL);
                    ExecuteChunkSql(dbConnection, insertSQL.ToString(), values, sourceTable);
                    // Resetting the row count makes the next row start a new chunk, which also
                    // clears the text and values.
                    chunkDataLines = 0;
                }
            }

            // Sends the last, partial chunk; an empty importTable sends nothing.
            if (chunkDataLines > 0)
            {
                insertSQL.Append(primaryKeySQL);
                ExecuteChunkSql(dbConnection, insertSQL.ToString(), values, sourceTable);
            }
        }

        /// <summary>
        /// Runs one chunk's insert with its values bound to the parameters @p0, @p1, ... in order.
        /// The base class's SQL queue carries text only, so the insert runs here, on the chunk
        /// worker; a failure is stored on the table and reported as the queue does, and loading
        /// goes on with the next insert.
        /// </summary>
        private void ExecuteChunkSql(IDbConnection dbConnection, string sql, List<object> values, FastTable sourceTable)
        {
            try
            {
                using (IDbCommand command = Connection.CreateCommand(dbConnection, sql))
                {
                    for (int ix = 0; ix < values.Count; ix++)
                    {
                        IDbDataParameter parameter = command.CreateParameter();
                        parameter.ParameterName = "@p" + ix;
                        parameter.Value = values[ix];
                        command.Parameters.Add(parameter);
                    }
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception exc)
            {
                AddScheduledException(true, sourceTable, exc);
            }
        }

        /// <summary>
        /// Maps a column to a MySQL type: BIGINT, DOUBLE, DATETIME, BLOB, TEXT or VARCHAR(n). It
        /// returns an empty string when SystemDatatypeConversion gives no column. It may write
        /// ColumnSize into the original column's properties.
        /// </summary>
        public override string GetColumnMappedDataType(IConnection connection, FastColumn originalColumn)
        {
            string columnType = string.Empty;
            FastColumn newColumn = SystemDatatypeConversion.ConvertColumn(originalColumn);
            if (newColumn != null)
            {
                bool originalColumnHasSize = true;
                string sType = "VARCHAR";
                // A column without ColumnSize gets 255 written into its own properties, so the
                // column itself changes and later calls see a size.
                if (!originalColumn.ExtendedProperties.Contains("ColumnSize"))
                {
                    originalColumn.ExtendedProperties["ColumnSize"] = 255;
                    originalColumnHasSize = false;
                }

                // The integer, numeric and date checks run first, and the first match wins.
                // Anything that matches none of them and is not byte[] stays VARCHAR.
                if (Quest.Toad.Db.Connection.IsIntegerColumn(originalColumn, connection))
                {
                    sType = "BIGINT";
                }
                else if (Quest.Toad.Db.Connection.IsNumericColumn(originalColumn, connection))
                {
                    sType = "DOUBLE";
                }
                else if (Quest.Toad.Db.Connection.IsDateTimeColumn(originalColumn, connection))
                {
                    sType = "DATETIME";
                }
                else if (newColumn.DataType == typeof(byte[]))
                {
                    sType = "BLOB";
                }
                else if (newColumn.DataType != typeof(string))
                {
                    // Non-string types that reach this point keep VARCHAR. If they had their own
                    // size, it is doubled and written back, so 100 becomes VARCHAR(200).
                    if (originalColumnHasSize)
                    {
                        originalColumn.ExtendedProperties["ColumnSize"] = Convert.ToInt32(originalColumn.ExtendedProperties["ColumnSize"]) * 2;
                    }
                }
                // Any size above 255 turns the chosen type into TEXT, integer and BLOB included,
                // unless the column's type name contains DB2ToadDecimal. A string of size 300
                // becomes TEXT; one of size 100 becomes VARCHAR(100).
                if (Convert.ToInt32(originalColumn.ExtendedProperties["ColumnSize"]) > 255 && !originalColumn.DataType.Name.Contains("DB2ToadDecimal"))
                {
                    sType = "TEXT";
                }

                // Only VARCHAR carries a length.
                columnType = sType.Equals("VARCHAR") ? string.Format("{0}({1})", sType, Convert.ToInt32(originalColumn.ExtendedProperties["ColumnSize"])) : sType;
            }

            return columnType;
        }
        #endregion

        #region private variables
        /// <summary>
        /// Set by storageRefreshDone and read by RefreshObject after its wait.
        /// </summary>
        private bool done;

        /// <summary>
        /// These statements are shared by all instances and are set once by the static constructor.
        /// </summary>
        private static readonly Sql listObjectsSql;
        private static readonly Sql updateAccessSql;
        private static readonly Sql dropObjectSql;
        private static readonly Sql insertObjectSql;
        private static readonly Sql setDefinitionSql;
        private static readonly Sql existsDefinitionSql;
        private static readonly Sql deleteDefinitionSql;
        private static readonly Sql fetchDefinitionSql;
        private static readonly Sql insertDefinitionSql;
        #endregion
    }
}
