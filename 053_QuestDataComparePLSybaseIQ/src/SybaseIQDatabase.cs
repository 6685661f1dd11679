/*
 * Reads a Sybase IQ or SQL Anywhere catalog into a DataSet, then builds an object model of server
 * users, tables, views, columns, indexes, foreign keys and triggers from it. FillDBDataSet runs
 * one catalog query per object kind, choosing newer (systab, systabcol) or older (systable,
 * syscolumn) system tables by server kind and version, and can narrow each query to a list of
 * object names. Each result is stored under a SQLDataTables name. FillDBModel reads those tables
 * back in a fixed order, because each later stage looks up objects that earlier stages put into
 * the keyed collections created in OnCreated. Rows that fail to convert are logged and skipped,
 * while a failure during reading disconnects and rethrows.
 */
namespace Quest.DataCompare.PLSybaseIQ
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Quest.DataCompare.PL;
    using Quest.DataCompare.PL.Enumerators;
    using Quest.DataCompare.PL.Helpers;
    using Quest.DataCompare.PL.Progress;
    using iAnywhere.Data.SQLAnywhere;

    /// <summary>
    /// Database subclass that overrides the creation hook and the two fill stages. Objects are
    /// shared between stages through collections keyed as "owner.name".
    /// </summary>
    public class SybaseIQDatabase : Database
    {
        /// <summary>
        /// Splits on every comma. It breaks the index column list and the foreign key column-pair
        /// list into entries, and callers drop any empty entries.
        /// </summary>
        private readonly Regex regex = new Regex(",");

        /// <summary>
        /// Creates the keyed collections that FillDBModel fills and searches: server users by name,
        /// tables and views by "owner.name".
        /// </summary>
        public override void OnCreated()
        {
            m_itreecollSchemas = new DictionaryList(SQLObject.SYBASE_SCHEMA, true);
            m_itreecollServerUsers = new DictionaryList(SQLObject.SYBASE_SERVERUSER, true);
            m_itreecollTables = new DictionaryList(SQLObject.TABLE, true);
            m_itreecollViews = new DictionaryList(SQLObject.VIEW, true);
        }

        /// <summary>
        /// Builds the "DB" DataSet from six catalog queries, run in order and stopping at the first
        /// failure: users, tables, views, columns, indexes, foreign keys, then triggers. When
        /// ObjectList is null or empty, no filter is built and every object is read. FillDBModel
        /// reads the tables back using the same SQLDataTables names.
        /// </summary>
        protected override DataSet FillDBDataSet(ICommandProgress plProgress, System.Collections.Generic.List<DatabaseObject> ObjectList)
        {
            // Filter template with a {0} placeholder. Each query formats it with the column name
            // it filters on.
            string sObjectList = string.Empty;
            if (ObjectList != null && ObjectList.Count > 0)
            {
                // Starts false and turns true after the first object, so " OR " is written before
                // every object except the first.
                bool isFirstObject = false;
                sObjectList += "(";
                foreach (DatabaseObject dbObject in ObjectList)
                {
                    if (isFirstObject) sObjectList += " OR ";
                    // Single quotes are doubled so a name such as O'B becomes the SQL literal
                    // 'O''B'.
                    sObjectList += " ( {0} = '" + dbObject.ObjectName.Replace("'", "''") + "')";
                    isFirstObject = true;
                }
                // For objects A and B the template ends up as "( ( {0} = 'A') OR  ( {0} = 'B')) ",
                // which is still unformatted.
                sObjectList += ") ";
            }

            var ds = new DataSet("DB");

            Settings.LogInfo(Settings.Log__ReadingStarted);
            Settings.LogInfo(string.Format(">>> {0}.{1} <<<", Parent.Name, Name));

            // Users
            string siqquery;
            DataTable m_dtab;
            try
            {
                // Connects only when there is no driver connection yet, so an existing open
                // connection is reused.
                if (Connection.Connection == null)
                    Connection.Connect();
                // The cast requires the underlying connection to be an SAConnection. The Major
                // part of this version drives the catalog choice for tables, views and columns
                // below.
                ServerVersion.Value = ((SAConnection)Connection.Connection).ServerVersion;
                //
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Users"));
                // Before each section CurrentStep is set, and after it CurrentIndex is advanced by
                // a fixed amount.
                plProgress.CurrentStep = 15;
                Settings.LogInfo(Settings.Log__ReadingSchemas);
                // Users are rows of sysusers whose uid differs from gid, sorted by name. The
                // object list never narrows this query.
                siqquery = "select name from sysusers where uid <> gid order by name";
                m_dtab = Connection.ExecuteQuery(siqquery);
                m_dtab.TableName = SQLDataTables.SYBASE_USERS.ToString();
                ds.Tables.Add(m_dtab);
                plProgress.CurrentIndex += 2;
                // tables
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Tables"));
                plProgress.CurrentStep = 10;
                Settings.LogInfo(Settings.Log__ReadingTables);

                // we check here both for SQL Anywhere and IQ just to make it safe.
                if (((SybaseIQConnection)this.Server.Connection).IsSQLAnywhere && ServerVersion.Major >= 10 || ServerVersion.Major >= 15)
                {
                    // Because && binds tighter than ||, the condition above reads as (SQL Anywhere
                    // and major >= 10) or major >= 15. For example, SQL Anywhere 11 or any server
                    // at 15 and up reads systab with numeric table_type values 1, 3 and 4, while
                    // an IQ server at major 12 takes the systable branch.
                    siqquery = @"SELECT  table_name AS name,
                    user_name (creator) AS owner,
                    CASE WHEN creator IN (0, 3) THEN 'S' ELSE 'U' END AS type
            FROM systab
            WHERE  type = 'U' and table_type in (1, 3, 4) and owner !='rs_systabgroup'
            ORDER BY name";
                }
                else
                {
                    // Older catalog: systable, where base tables have table_type 'BASE'. Both
                    // branches return name, owner, and type 'S' for creators 0 and 3, otherwise
                    // 'U'.
                    siqquery = @"SELECT  table_name AS name,
                    user_name (creator) AS owner,
                    CASE WHEN creator IN (0, 3) THEN 'S' ELSE 'U' END AS type
            FROM systable
            WHERE  type = 'U' and table_type = 'BASE' and owner !='rs_systabgroup'
            ORDER BY name";
                }

                if (!string.IsNullOrEmpty(sObjectList))
                {
                    // Splices the filter in right after the first "where". IndexOf on the
                    // lowercased text finds "WHERE", and +6 skips its five letters plus one space,
                    // so the filter and " AND " go in front of the existing conditions. Example:
                    // "WHERE  type = 'U'" becomes roughly "WHERE ( ( table_name = 'A')) AND type =
                    // 'U'". This works only because no earlier word in the query contains "where".
                    siqquery = siqquery.Insert(siqquery.ToLowerInvariant().IndexOf("where") + 6, string.Format(sObjectList, "table_name") + " AND ");
                }
                m_dtab = Connection.ExecuteQuery(siqquery);
                m_dtab.TableName = SQLDataTables.SYBASE_TABLES.ToString();
                ds.Tables.Add(m_dtab);
                plProgress.CurrentIndex += 10;
                //views
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Views"));
                plProgress.CurrentStep = 8;
                Settings.LogInfo(Settings.Log__ReadingViews);

                // we check here both for SQL Anywhere and IQ just to make it safe.
			    if (((SybaseIQConnection)this.Server.Connection).IsSQLAnywhere && ServerVersion.Major >= 10 || ServerVersion.Major >= 15)
                {
                    // Newer catalog views have table_type 2 or 21. The table_type column is
                    // returned along with name, owner and type.
                    siqquery = @"SELECT table_name AS name,
       user_name (creator) AS owner,
       CASE WHEN creator IN (0, 3) THEN 'S' ELSE 'U' END AS type,
       table_type
  FROM systab
 WHERE table_type in (2, 21) and type = 'U'
ORDER BY name";
                }
                else
                {
                    // Older catalog views have table_type 'VIEW'.
                    siqquery = @"SELECT table_name AS name,
       user_name (creator) AS owner,
       CASE WHEN creator IN (0, 3) THEN 'S' ELSE 'U' END AS type,
       table_type
  FROM systable
 WHERE table_type = 'VIEW' and type = 'U'
ORDER BY name";
                }

                if (!string.IsNullOrEmpty(sObjectList))
                {
                    // Same splice as for tables, but the filter is formatted on the "name" alias.
                    siqquery = siqquery.Insert(siqquery.ToLowerInvariant().IndexOf("where") + 6, string.Format(sObjectList, "name") + " AND ");
                }

                m_dtab = Connection.ExecuteQuery(siqquery);
                m_dtab.TableName = SQLDataTables.SYBASE_VIEWS.ToString();
                ds.Tables.Add(m_dtab);
                plProgress.CurrentIndex += 6;
                // columns
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Columns"));
                plProgress.CurrentStep = 29;
                Settings.LogInfo(Settings.Log__ReadingColumns);

                // we check here both for SQL Anywhere and IQ just to make it safe.
		        if (((SybaseIQConnection)this.Server.Connection).IsSQLAnywhere && ServerVersion.Major >= 10 || ServerVersion.Major >= 15)
                {
                    // Returns one row per column: nullability, autoincrement identity, the user
                    // type name or else the domain name, precision, scale, a variable-type flag,
                    // width, owning object and owner, and onPrimaryKey. onPrimaryKey is true when
                    // a matching sysidxcol row exists for index_id 0. table_type_str tells
                    // FillDBModel whether the owner is a view or a base table. The text has no
                    // WHERE, so a filter must be appended at the end.
                    siqquery = @"select  
        	col.column_name as Column_Name, 
        	convert(bit, case when (col.nulls = 'Y') then 1 else 0 end) as Nullable,
          convert(bit, case when (col.""default"" = 'autoincrement' ) then 1 else 0 end) as Is_Identity,        	
          col.column_id as colid, 
        	isnull(sut.type_name, dom.domain_name) as Datatype, 
          dom.domain_name,
        	dom.[precision] as 'Precision', 
        	col.scale as Scale,  
          convert(bit, case when dom.domain_id in (7, 8, 9, 11, 28, 30, 33, 34, 35) then 1 else 0 end) as 'variable',
          col.width as Datatype_Length,
          tab.table_name Object_name,
          u.user_name as owner_name,
        	if ixcol.sequence is null then convert(bit, 0) else convert(bit, 1) endif as onPrimaryKey,
          tab.table_type_str
       from sys.systabcol as col           
            left outer join sys.sysidxcol as ixcol on(col.table_id = ixcol.table_id and col.column_id = ixcol.column_id and ixcol.index_id = 0) 
            join sys.systab as tab on(tab.table_id = col.table_id) 
            join sys.sysdomain as dom on(dom.domain_id = col.domain_id)
            join sys.sysuser as u on u.user_id = tab.creator 
            left outer join sys.sysusertype as sut on (sut.type_id = col.user_type)
            left outer join (select con.ref_object_id, ch.check_defn from sysconstraint con, syscheck ch where con.constraint_id = ch.check_id) chc on chc.ref_object_id = col.object_id     
        ";
                }
                else
                {
                    // Older catalog version of the column query. The owner comes from dbo.sysusers
                    // by uid, and table_type is aliased as table_type_str so FillDBModel reads the
                    // same column name from either branch.
                    siqquery = @"select  
        	col.column_name as Column_Name, 
        	convert(bit, case when (col.nulls = 'Y') then 1 else 0 end) as Nullable,
          convert(bit, case when (col.""default"" = 'autoincrement' ) then 1 else 0 end) as Is_Identity,        	
          col.column_id as colid, 
        	isnull(sut.type_name, dom.domain_name) as Datatype, 
          dom.domain_name,
        	dom.[precision] as 'Precision', 
        	col.scale as Scale,  
          convert(bit, case when dom.domain_id in (7, 8, 9, 11, 28, 30, 33, 34, 35) then 1 else 0 end) as 'variable',
          col.width as Datatype_Length,
          tab.table_name Object_name,
          u.name as owner_name,
        	if ixcol.sequence is null then convert(bit, 0) else convert(bit, 1) endif as onPrimaryKey,
          tab.table_type as table_type_str
       from sys.syscolumn as col           
            left outer join sys.sysixcol as ixcol on(col.table_id = ixcol.table_id and col.column_id = ixcol.column_id and ixcol.index_id = 0) 
            join sys.systable as tab on(tab.table_id = col.table_id) 
            join sys.sysdomain as dom on(dom.domain_id = col.domain_id)
            join dbo.sysusers as u on u.uid = tab.creator 
            left outer join sys.sysusertype as sut on (sut.type_id = col.user_type)
            left outer join (select con.ref_object_id, ch.check_defn from sysconstraint con, syscheck ch where con.constraint_id = ch.check_id) chc on chc.ref_object_id = col.object_id     
        ";
                }

                if (!string.IsNullOrEmpty(sObjectList))
                {
                    // With an object list, a new WHERE on the Object_name alias is appended,
                    // followed by ordering by column_id. Without a list the query runs with
                    // neither.
                    siqquery += @"where " + string.Format(sObjectList, "Object_name") + " order by col.column_id";
                }
                    
                m_dtab = Connection.ExecuteQuery(siqquery);
                m_dtab.TableName = SQLDataTables.SYBASE_COLUMNS.ToString();
                ds.Tables.Add(m_dtab);
                plProgress.CurrentIndex += 40;
                // indexes
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Indexes"));
                plProgress.CurrentStep = 28;
                Settings.LogInfo(Settings.Log__ReadingIndexes);
                // Index rows come from sysindexes for three index types. colnames arrives as one
                // comma-separated string, which FillDBModel splits.
                siqquery = @"SELECT  iname AS index_name, 
                          colnames AS columns_name,
                          indextype,
                          tname as parent,
                          creator as parentowner
                  FROM sys.sysindexes
                  WHERE indextype IN ('Non-unique', 'Unique', 'Primary Key')";

                if (!string.IsNullOrEmpty(sObjectList))
                {
                    // The filter begins with "(", so the text becomes "... 'Primary Key') AND( (
                    // parent = 'A')) ".
                    siqquery +=
                    " AND" + string.Format(sObjectList, "parent");

                }

                m_dtab = Connection.ExecuteQuery(siqquery);
                m_dtab.TableName = SQLDataTables.SYBASE_INDEXES.ToString();
                ds.Tables.Add(m_dtab);
                plProgress.CurrentIndex += 2;

                // foreign keys
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_ForeignKeys"));
                plProgress.CurrentStep = 33;
                Settings.LogInfo(Settings.Log__ReadingForeignKeys);
                // fk.columns is read later as a comma list of "referencing IS referenced" pairs.
                // The referenced owner comes from joining systab by table name and owner.
                siqquery = @"select  role  name,
                    fk.foreign_tname referencing_table,
                    fk.foreign_creator referencing_owner, 
                    fk.primary_tname referenced_table,
                    u.user_name referenced_owner,
                    fk.columns referencing_columns
             from sysforeignkeys fk 
                inner join systab tab on fk.primary_tname = tab.table_name
                inner join sys.sysuser as u on u.user_id = tab.creator and u.user_name = fk.primary_creator ";

                if (!string.IsNullOrEmpty(sObjectList))
                {
                    // The foreign key query has no WHERE of its own, so the filter starts one, on
                    // the referencing_table alias.
                    siqquery +=
                      " Where " + string.Format(sObjectList, "referencing_table");
                }

                m_dtab = Connection.ExecuteQuery(siqquery);
                m_dtab.TableName = SQLDataTables.SYBASE_FOREIGNKEYS.ToString();
                ds.Tables.Add(m_dtab);
                plProgress.CurrentIndex += 4;

                // triggers
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Triggers"));
                plProgress.CurrentStep = 11;
                Settings.LogInfo(Settings.Log__ReadingTriggers);
                // Reads triggers whose foreign_key_id is null, each joined to its table and that
                // table's creator. The table type and name let FillDBModel attach each trigger to
                // its table.
                siqquery = @"SELECT   G.trigger_name,                            
                             U.user_name,
                             T.table_type,
                             T.table_name,                           
                             G.trigger_time, 
                             G.trigger_order                             
                      FROM SYS.SYSTRIGGER G 
                             JOIN SYS.SYSTAB T ON T.table_id = G.table_id 
                             JOIN SYS.SYSUSER U ON U.user_id = T.creator 
                             LEFT OUTER JOIN dbo.EXCLUDEOBJECT E ON E.""name"" = G.trigger_name 
                              AND E.""type"" = 'T' 
                              AND U.user_name = 'dbo' 
                      WHERE G.foreign_key_id IS NULL ";

                if (!string.IsNullOrEmpty(sObjectList))
                {
                    // Appended with AND after the foreign_key_id condition, filtering on
                    // T.table_name.
                    siqquery +=
                    " AND" + string.Format(sObjectList, "T.table_name");

                }

                m_dtab = Connection.ExecuteQuery(siqquery);
                m_dtab.TableName = SQLDataTables.SYBASE_TRIGGERS.ToString();
                ds.Tables.Add(m_dtab);
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Caught before the general handler, which would also match it, so an abort
                // disconnects and propagates without being logged as a reading error.
                Connection.Disconnect();
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure disconnects, sets the progress step to 1, logs the error and
                // exception, and rethrows, so the caller never gets a partly filled DataSet.
                Connection.Disconnect();
                plProgress.CurrentStep = 1;
                Settings.LogError(Settings.Log__FatalReadingError);
                Settings.LogException(ex);
                throw;
            }

            Settings.LogInfo(Settings.Log__ReadingCompleted);
            // On success the connection is left open.
            return ds;
        }

        /// <summary>
        /// Turns the DataSet into objects in dependency order. Users come first so tables and views
        /// can find their owner. Tables and views come before columns, and columns before indexes
        /// and foreign keys, which mark columns. Triggers come last. Each row has its own try
        /// block, so a bad row is logged with its data and skipped while the rest continue.
        /// </summary>
        protected override void FillDBModel(DataSet dsDatabase, ICommandProgress plProgress)
        {
            Settings.LogInfo(Settings.Log__ExtractingStarted);
            Settings.LogInfo(string.Format(">>> {0}.{1} <<<", Parent.NameQuoted, NameQuoted));

            // users
            DataTable dtUsers = dsDatabase.Tables[SQLDataTables.SYBASE_USERS.ToString()];
            // When the users table is absent no server users are created, and the owner lookups
            // below have nothing to match.
            if (dtUsers != null)
            {
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Users"));
                plProgress.CurrentStep = 2;
                Settings.LogInfo(Settings.Log__ExtractingSchemas);
                for (int i = 0; i < dtUsers.Rows.Count; i++)
                {
                    try
                    {
                        var o = new SybaseIQServerUser();
                        // The casts to string throw on DBNull, and that row is then logged and
                        // skipped.
                        InitEntity(o, (string)dtUsers.Rows[i]["name"]);
                        o.Parent = this;
                        m_itreecollServerUsers.Add(o);
                    }
                    catch (Exception e)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(dtUsers.Rows[i]);
                        Settings.LogException(e);
                    }
                }
            }

            // tables
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Tables"));
            plProgress.CurrentStep = 10;
            Settings.LogInfo(Settings.Log__ExtractingTables);
            DataTable dtTables = dsDatabase.Tables[SQLDataTables.SYBASE_TABLES.ToString()];
            for (int i = 0; i < dtTables.Rows.Count; i++)
            {
                try
                {
                    var dbObject = new SybaseIQTable();
                    InitEntity(dbObject, (string)dtTables.Rows[i]["name"]);
                    string owner = null;
                    // The owner column is matched against server user names. When found, the table
                    // joins that user's Tables and takes the user as Parent.
                    var o = (SybaseIQServerUser)m_itreecollServerUsers[(string)dtTables.Rows[i]["owner"]];
                    if (o != null)
                    {
                        owner = o.Name + "." + dbObject.Name;
                        o.Tables.Add(dbObject);
                        dbObject.Parent = o;
                    }
                    // Key is "owner.name", for example user dba and table t1 give "dba.t1".
                    // Without a matching user the bare table name is used. Columns, indexes,
                    // foreign keys and triggers below all look tables up by "owner.name".
                    m_itreecollTables.Add(owner ?? dbObject.Name, dbObject);
                }
                catch (Exception e)
                {
                    Settings.LogWarning(Settings.Log__ExtractionError);
                    Settings.LogDataRow(dtTables.Rows[i]);
                    Settings.LogException(e);
                }
            }
            plProgress.CurrentIndex += 2;

            // views
            DataTable dtViews = dsDatabase.Tables[SQLDataTables.SYBASE_VIEWS.ToString()];
            if (dtViews != null)
            {
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Views"));
                plProgress.CurrentStep = 8;
                Settings.LogInfo(Settings.Log__ExtractingViews);
                for (int i = 0; i < dtViews.Rows.Count; i++)
                {
                    try
                    {
                        var dbObject = new SybaseIQView();
                        InitEntity(dbObject, (string)dtViews.Rows[i]["name"]);
                        string owner = null;
                        // Views resolve their owner the same way as tables.
                        var o = (SybaseIQServerUser)m_itreecollServerUsers[(string)dtViews.Rows[i]["owner"]];
                        if (o != null)
                        {
                            owner = o.Name + "." + dbObject.Name;
                            o.Views.Add(dbObject);
                            dbObject.Parent = o;
                        }
                        // Views are keyed by "owner.name" so column rows with table_type_str
                        // "VIEW" can find them.
                        m_itreecollViews.Add(owner, dbObject);
                    }
                    catch (Exception e)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(dtViews.Rows[i]);
                        Settings.LogException(e);
                    }
                }
            }
            plProgress.CurrentIndex += 1;

            // columns
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Columns"));
            Settings.LogInfo(Settings.Log__ExtractingColumns);
            DataTable dtColumns = dsDatabase.Tables[SQLDataTables.SYBASE_COLUMNS.ToString()];
            if (dtColumns != null)
            {
                for (int i = 0; i < dtColumns.Rows.Count; i++)
                {
                    DataRow row = dtColumns.Rows[i];
                    try
                    {
                        var dbObject = new SybaseIQColumn();
                        InitEntity(dbObject, (string)row["Column_Name"]);
                        dbObject.Name = (string)row["Column_Name"];
                        dbObject.ColID = Convert.ToInt32(row["colid"]);
                        dbObject.DataType = (string)row["Datatype"];
                        dbObject.SysDatatype = (string)row["domain_name"];
                        // Precision and Scale are set only when not DBNull. Otherwise they keep
                        // whatever SybaseIQColumn starts with.
                        if (row["Precision"] != DBNull.Value)
                        {
                            dbObject.Precision = Convert.ToInt32(row["Precision"]);
                        }
                        if (row["Scale"] != DBNull.Value)
                        {
                            dbObject.Scale = Convert.ToInt32(row["Scale"]);
                        }
                        // These direct bool casts depend on the query returning the flags through
                        // convert(bit, ...).
                        dbObject.IsNullable = (bool)row["Nullable"];
                        dbObject.IsIdentity = (bool)row["Is_Identity"];
                        dbObject.Length = Convert.ToInt32(row["Datatype_Length"]);
                        dbObject.IsInPrimaryKey = (bool)row["onPrimaryKey"];

                        // Built the same way as the table and view keys, for example "dba.t1".
                        string owner = (string)row["owner_name"] + "." + (string)row["Object_name"];
                        SybaseIQObjectWithColumns dbParentObject = null;
                        // The trimmed type picks the collection: "VIEW" searches views and "BASE"
                        // searches tables. Any other value leaves the column unattached, and it is
                        // dropped without a log entry.
                        var rType = row["table_type_str"].ToString().Trim();
                        if (rType == "VIEW")
                        {
                            dbParentObject = (SybaseIQObjectWithColumns)m_itreecollViews[owner];
                        }
                        else if (rType == "BASE")
                        {
                            dbParentObject = (SybaseIQObjectWithColumns)m_itreecollTables[owner];
                        }
                        else
                        {
                            dbParentObject = null;
                        }
                        if (dbParentObject != null)
                        {
                            dbObject.Parent = dbParentObject;
                            // Columns are keyed by name in the parent. The index and foreign key
                            // stages below look them up by that name.
                            dbParentObject.Columns.Add(dbObject.Name, dbObject);
                        }

                    }
                    catch (Exception e)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(row);
                        Settings.LogException(e);
                    }
                }
            }
            plProgress.CurrentIndex += 12;

            // indexes
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Indexes"));
            Settings.LogInfo(Settings.Log__ExtractingIndexes);
            DataTable dtIndexes = dsDatabase.Tables[SQLDataTables.SYBASE_INDEXES.ToString()];
            if (dtIndexes != null)
            {
                for (int i = 0; i < dtIndexes.Rows.Count; i++)
                {
                    DataRow row = dtIndexes.Rows[i];
                    try
                    {
                        SybaseIQIndex dbObject = new SybaseIQIndex();
                        InitEntity(dbObject, (string)row["index_name"]);

                        var indextype = row["indextype"].ToString();
                        // Compared case-insensitively, so the query's 'Primary Key' matches.
                        // 'Non-unique' sets none of the three flags.
                        if (indextype.Equals("Primary key", System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            dbObject.OnPrimaryKey = true;
                        }
                        else if (indextype.Equals("Unique Constraint", System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            dbObject.OnUniqueConstraint = true;
                        }
                        else if (indextype.Equals("Unique", System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            dbObject.IsUnique = true;
                        }

                        // The parent owner is matched against server users and the key becomes
                        // "owner.table". With no matching user the index is dropped silently.
                        var o = (SybaseIQServerUser)m_itreecollServerUsers[(string)row["parentowner"]];
                        string sParent = o != null ? o.Name + "." + (string)row["parent"] : string.Empty;

                        if (sParent != string.Empty)
                        {
                            SybaseIQObjectWithColumns dbParent = null;
                            // Only tables are searched, so an index whose parent is not in the
                            // table collection is not attached.
                            dbParent = (SybaseIQObjectWithColumns)m_itreecollTables[sParent];

                            if (dbParent != null)
                            {
                                dbObject.Parent = dbParent;
                                // If the parent already holds an index with this FullName, that
                                // instance is reused and removed. It is re-added at the end with
                                // the new columns added, so repeated rows for one index merge into
                                // a single object.
                                if (dbParent.Indexes.ContainsKey(dbObject.FullName))
                                {
                                    dbObject = (SybaseIQIndex)dbParent.Indexes[dbObject.FullName];
                                    dbParent.Indexes.Remove(dbObject.FullName);
                                }

                                if (dtIndexes.Rows[i]["columns_name"] != DBNull.Value)
                                {
                                    // For example "id ASC,name DESC" splits into "id ASC" and
                                    // "name DESC".
                                    var valCols = regex
                                        .Split((string)row["columns_name"])
                                        .Where(c => !string.IsNullOrEmpty(c));
                                    foreach (string name in valCols)
                                    {
                                        // Strips " ASC" when present, otherwise " DESC", so the
                                        // two entries above become "id" and "name". Names that
                                        // match no column of the parent are skipped.
                                        string cName = name.Contains(" ASC") ? name.Replace(" ASC", string.Empty) : name.Replace(" DESC", string.Empty);
                                        var col = (SybaseIQColumn)dbParent.Columns[cName];
                                        if (col != null)
                                        {
                                            col.HasIndex = true;
                                            // Only the "Unique" type marks columns Unique. Primary
                                            // key indexes set HasIndex but not Unique.
                                            if (dbObject.IsUnique)
                                                col.Unique = true;
                                            dbObject.IndexedColumns.Add(cName, col);
                                        }
                                    }
                                }
                                // Attached even when none of its listed columns matched.
                                dbParent.Indexes.Add(dbObject);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(row);
                        Settings.LogException(e);
                    }
                }
            }
            plProgress.CurrentIndex += 1;

            // foreignkeys
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Foreign_Keys"));
            Settings.LogInfo(Settings.Log__ExtractingForeign_Keys);
            DataTable dtForeignKeys = dsDatabase.Tables[SQLDataTables.SYBASE_FOREIGNKEYS.ToString()];
            if (dtForeignKeys != null)
            {
                foreach (DataRow row in dtForeignKeys.Rows)
                {
                    try
                    {
                        var dbObject = new SybaseIQForeignKey();
                        InitEntity(dbObject, (string)row["name"]);

                        // Both database names are set to this database, so each key refers to
                        // tables inside it.
                        dbObject.ReferencingOwner = (string)row["referencing_owner"];
                        dbObject.ReferencingTableName = (string)row["referencing_table"];
                        dbObject.ReferencingDatabaseName = this.Name;

                        // For example "c1 IS p1,c2 IS p2" gives referencing columns c1, c2 and
                        // referenced columns p1, p2, in that order.
                        var valCols = regex
                            .Split((string)row["referencing_columns"])
                            .Where(colPair => !string.IsNullOrEmpty(colPair));

                        foreach (string colPair in valCols)
                        {
                            // Each pair looks like "a IS b", which splits on " IS " into a and b,
                            // then trimmed. A pair without " IS " throws at cols[1], and the
                            // whole key is skipped.
                            var cols = colPair.Split(new[] { " IS " }, StringSplitOptions.None);
                            dbObject.ReferencingColumns.Add(cols[0].Trim());
                            dbObject.ReferencedColumns.Add(cols[1].Trim());
                        }

                        // The referenced owner comes from the user name joined in the query, not
                        // from sysforeignkeys.
                        dbObject.ReferencedOwner = (string)row["referenced_owner"];
                        dbObject.ReferencedDatabaseName = this.Name;
                        dbObject.ReferencedTableName = (string)row["referenced_table"];

                        // The key hangs on its referencing table, found by "owner.table" as stored
                        // in the table stage.
                        var dbParent = (SybaseIQTable)m_itreecollTables[dbObject.ReferencingOwner + "." + dbObject.ReferencingTableName];

                        // Each referencing column is marked IsInForeignKey before the key is
                        // added. If marking throws, the key is logged and never added, because the
                        // Add follows the loop.
                        if (dbParent != null)
                        {
                            // set column as InForeignKey
                            foreach (string colName in dbObject.ReferencingColumns)
                            {
                                ((SybaseIQColumn)dbParent.Columns[colName]).IsInForeignKey = true;
                            }
                            // add this fk to parent
                            dbParent.ForeignKeys.Add(dbObject);
                        }
                    }
                    catch (Exception e)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(row);
                        Settings.LogException(e);
                    }
                }
            }
            plProgress.CurrentIndex += 1;

            // triggers
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Triggers"));
            Settings.LogInfo(Settings.Log__ExtractingTriggers);
            DataTable dtTriggers = dsDatabase.Tables[SQLDataTables.SYBASE_TRIGGERS.ToString()];
            if (dtTriggers != null)
            {
                foreach (DataRow row in dtTriggers.Rows)
                {
                    try
                    {
                        var dbObject = new SybaseIQTrigger();
                        InitEntity(dbObject, (string)row["trigger_name"]);

                        dbObject.Owner = (string)row["user_name"];
                        // The trigger is attached to the table found in Tables by
                        // "user_name.table_name". A trigger with no matching table is dropped.
                        var dbTable = (SybaseIQTable)Tables[dbObject.Owner + "." + (string)row["table_name"]];
                        if (dbTable != null)
                        {
                            dbTable.Triggers.Add(dbObject);
                        }
                    }
                    catch (Exception e)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(row);
                        Settings.LogException(e);
                    }
                }
            }

            Settings.LogInfo(Settings.Log__ExtractingCompleted);
        }
    }
}
