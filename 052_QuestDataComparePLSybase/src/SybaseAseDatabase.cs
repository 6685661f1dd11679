/*
 * Reads the schema of one Sybase ASE database from its system catalog tables and builds an
 * in-memory model of owners, tables, views, columns, indexes, foreign keys and triggers.
 * FillDBDataSet runs one catalog query per object kind, optionally narrowed to a list of object
 * names, and returns the results as named DataTables in a DataSet. FillDBModel then walks those
 * tables in a fixed order. It creates entity objects and links each one to a parent found by an
 * "owner.name" key in the collections that OnCreated sets up. Both stages report through the same
 * ICommandProgress and the Settings log. In the second stage a row that fails is logged and
 * skipped rather than stopping the load.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Helpers;
using Quest.DataCompare.PL.Progress;
using Enumerators = Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLSybase
{
    /// <summary>
    /// Database provider for Sybase ASE. Its parsed owners, tables and views live in the
    /// DictionaryList collections created in OnCreated and filled by FillDBModel.
    /// </summary>
    public class SybaseAseDatabase : Database
    {
        /// <summary>
        /// Creates the keyed collections that FillDBModel adds owners, tables and views to. They
        /// must exist before that method runs, since every extraction step looks objects up in
        /// them.
        /// </summary>
        public override void OnCreated()
        {
            // The schemas collection is created with the Server object kind; FillDBModel does not
            // add anything to it.
            m_itreecollSchemas = 
                new DictionaryList(Enumerators.SQLObject.Server, true);
            // Holds one SybaseAseServerUser per sysusers row, keyed by user name. Later steps
            // resolve table, view and index owners through that name.
            m_itreecollServerUsers =
                new DictionaryList(Enumerators.SQLObject.ServerUser, true);
            // Tables are keyed as "owner.table" when their owner is found. Columns, indexes,
            // foreign keys and triggers rebuild that same key to find their parent.
            m_itreecollTables =
                new DictionaryList(Enumerators.SQLObject.Table, true);
            m_itreecollViews = 
                new DictionaryList(Enumerators.SQLObject.View, true);

        }

        #region Base overriden members
        /// <summary>
        /// Runs the catalog queries one after another on Connection and stores each result as a
        /// DataTable named after an SQLDataTables value; FillDBModel reads them back by those
        /// names. A non-empty ObjectList limits the queries, except the user query, to objects
        /// whose names are in the list. A null or empty list reads everything.
        /// </summary>
        protected override DataSet FillDBDataSet(
            ICommandProgress plProgress, List<DatabaseObject> ObjectList)
        {
            // strFilter is a template with a {0} placeholder for the name expression, because the
            // queries filter on different expressions (so.name, so2.name,
            // object_name(sr.tableid)).
            String strFilter = String.Empty;
            // A null or empty list leaves strFilter empty, and every later query checks for that
            // to skip filtering.
            if (ObjectList != null && ObjectList.Count > 0)
            {
                Boolean firstAppned = false;
                // Names are OR-ed inside one outer pair of parentheses. For names A and O'B the
                // template becomes "( ( {0} = 'A') OR  ( {0} = 'O''B')) ", and string.Format later
                // turns each {0} into the column expression.
                strFilter += "(";
                foreach (DatabaseObject curObj in ObjectList)
                {
                    // firstAppned is false only for the first name, so " OR " goes between entries
                    // and never before the first.
                    if (firstAppned) strFilter += " OR ";
                    // Single quotes in a name are doubled so the name stays inside the SQL string
                    // literal.
                    strFilter += " ( {0} = '" + curObj.ObjectName.Replace("'", "''") + "')";
                    firstAppned = true;
                }
                strFilter += ") ";
            }


            // CREATE LOCAL DATASET
            DataSet dsDatabase =
                new DataSet("DB");

            // LOG
            Settings.LogInfo(Settings.Log__ReadingStarted);
            // Writes the parent and database names so the messages that follow can be tied to this
            // database.
            Settings.LogInfo(String.Format(
                ">>> {0}.{1} <<<", Parent.Name, Name));

            String strCommandtext;
            DataTable dtTable;
            // Any failing query ends the whole read; the DataSet is returned only when every query
            // succeeded.
            try
            {
                plProgress.SetCaption(
                    ResStrHelper.GetResString("Loader_msg_Reading_Users"));
                // CurrentStep is set at the start of each phase, and CurrentIndex advances after
                // each query by 2, 10, 6, 40, 2 and 4; nothing is added after the trigger query.
                plProgress.CurrentStep = 15;

                // СХЕМЫ
                Settings.LogInfo(Settings.Log__ReadingSchemas);
                // All users are read without the name filter, because FillDBModel needs every
                // owner to attach tables, views and indexes.
                strCommandtext =
                    @"select name from sysusers";
                dtTable = Connection.ExecuteQuery(strCommandtext);
                // The table name is what FillDBModel uses to fetch this result, so the two methods
                // must use the same SQLDataTables names.
                dtTable.TableName = SQLDataTables.ServerUsers.ToString();
                dsDatabase.Tables.Add(dtTable);
                plProgress.CurrentIndex += 2;

                plProgress.SetCaption(
                    ResStrHelper.GetResString("Loader_msg_Reading_Tables"));
                plProgress.CurrentStep = 10;

                // ТАБЛИЦЫ
                Settings.LogInfo(Settings.Log__ReadingTables);
                // Selects user tables (type 'U') with their owner name; FillDBModel combines the
                // two to build the "owner.table" key.
                strCommandtext = 
                    @"select so.name, su.name as owner, so.type from sysobjects so, sysusers su where so.uid = su.uid and so.type = 'U' order by so.name";
                if (!string.IsNullOrEmpty(strFilter))
                {
                    // Inserts the filter right after the WHERE keyword: IndexOf finds "where", and
                    // +6 skips its five letters plus the following space. For one name A the text
                    // becomes "where ( ( so.name = 'A'))  AND so.uid = su.uid ...". The ORDER BY
                    // stays at the end of the query.
                    strCommandtext = strCommandtext.Insert(
                        strCommandtext.ToLowerInvariant().IndexOf("where") + 6, string.Format(strFilter, "so.name")  + " AND ");
                }

                dtTable = Connection.ExecuteQuery(strCommandtext);
                dtTable.TableName =
                    SQLDataTables.Tables.ToString();
                dsDatabase.Tables.Add(dtTable);
                plProgress.CurrentIndex += 10;

                plProgress.SetCaption(
                    ResStrHelper.GetResString("Loader_msg_Reading_Views"));
                plProgress.CurrentStep = 8;

                // ПРЕДСТАВЛЕНИЯ
                Settings.LogInfo(Settings.Log__ReadingViews);
                // Views are read with their owner but without a type column. FillDBModel maps a
                // null owner to dbo.
                strCommandtext =
                    @"SELECT 
so.name as name, 
su.name as owner 
FROM sysobjects so, sysusers su 
WHERE so.uid = su.uid and so.type = 'V'";
                if (!string.IsNullOrEmpty(strFilter))
                {
                    // ToLowerInvariant lets the search find this query's upper-case WHERE; the
                    // filter is then inserted the same way as for tables.
                    strCommandtext = strCommandtext.Insert(
                        strCommandtext.ToLowerInvariant().IndexOf("where") + 6, string.Format(strFilter, "so.name")  + " AND ");
                }

                dtTable = Connection.ExecuteQuery(strCommandtext);
                dtTable.TableName = SQLDataTables.Views.ToString();
                dsDatabase.Tables.Add(dtTable);
                plProgress.CurrentIndex += 6;

                plProgress.SetCaption(
                    ResStrHelper.GetResString("Loader_msg_Reading_Columns"));
                plProgress.CurrentStep = 29;
            
                // ПОЛЯ
                Settings.LogInfo(Settings.Log__ReadingColumns);
                // One row per column of every object, with owner_name and so.type so FillDBModel
                // can tell whether the parent is a table or a view. onPrimaryKey compares the
                // column name with key positions 1 through 16 of the sysindexes row joined with
                // indid 1 and status bit 2048, so only those 16 positions are checked. *= is the
                // legacy Transact-SQL left outer join syntax.
                strCommandtext =
                @"select  
        	sc.name as Column_Name, 
        	convert(bit, sc.status & 8) as Nullable, 
        	convert(bit, sc.status &128) as Is_Identity, 
          sc.colid,
        	st.usertype as Datatype, 
        	sc.prec as 'Precision', 
        	sc.scale as Scale, 
        	st.variable, 
          sc.length as Datatype_Length,
          so.name Object_name,
          user_name(so.uid) as owner_name,
        	convert(bit, 
        	case 
        	when index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id),si.indid,1) = sc.name then 1 
        	when index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id),si.indid,2) = sc.name then 1 
        	when index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id),si.indid,3) = sc.name then 1 
        	when index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id),si.indid,4) = sc.name then 1 
        	when index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id),si.indid,5) = sc.name then 1 
        	when index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id),si.indid,6) = sc.name then 1 
        	when index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id),si.indid,7) = sc.name then 1 
        	when index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id),si.indid,8) = sc.name then 1 
        	when index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id),si.indid,9) = sc.name then 1 
        	when index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id),si.indid,10) = sc.name then 1 
        	when index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id),si.indid,11) = sc.name then 1 
        	when index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id),si.indid,12) = sc.name then 1 
        	when index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id),si.indid,13) = sc.name then 1 
        	when index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id),si.indid,14) = sc.name then 1 
        	when index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id),si.indid,15) = sc.name then 1 
        	when index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id),si.indid,16)  = sc.name then 1 
        	else 0 
        	end) onPrimaryKey,
          so.type 
        from  
        	syscolumns sc,  
        	sysobjects so, 
        	systypes st, 
        	sysindexes si 
        where  
        	sc.id = so.id  
        	and sc.usertype = st.usertype  
        	and so.id *= si.id 
        	and si.indid = 1 
        	and convert(bit, si.status & 2048) = 1 
        ";
                if (!string.IsNullOrEmpty(strFilter))
                {
                    // This query already ends in WHERE conditions, so the filter is appended with
                    // AND. It has to come before the ORDER BY, which is why that clause is added
                    // on the next step.
                    strCommandtext = strCommandtext + " AND" + string.Format(strFilter, "so.name");
                }
                // Ordering by colid means each object's columns reach FillDBModel in definition
                // order.
                strCommandtext = strCommandtext + " order by sc.colid";
                dtTable = Connection.ExecuteQuery(strCommandtext);
                dtTable.TableName = 
                    SQLDataTables.Columns.ToString();
                dsDatabase.Tables.Add(dtTable);
                plProgress.CurrentIndex += 40;

                plProgress.SetCaption(
                    ResStrHelper.GetResString("Loader_msg_Reading_Indexes"));
                plProgress.CurrentStep = 28;

                // ИНДЕКСЫ
                Settings.LogInfo(Settings.Log__ReadingIndexes);
                // Returns one row per index key position. Rows from syscolumns with colid up to
                // keycnt serve only as position numbers for index_col, which returns the key
                // column's name at that position. For an index with keycnt 3 on a five-column
                // table, colids 1, 2 and 3 yield its three key columns. indid >= 1 skips the indid
                // 0 row.
                strCommandtext =
                @"select 
si.name as index_name, 
index_col(db_name() + '.' + user_name(so.uid) + '.' + object_name (si.id), si.indid, sc.colid) as column_name, 
convert(bit, si.status & 2) unique_index, 
convert(bit, si.status2 & 2) on_unique_constraint, 
convert(bit, si.status & 16) clustered_index, 
convert(bit, si.status & 2048) on_primary_key, 
convert(bit, si.status & 32768) suspect_index, 
convert(bit, si.status2 & 4) includes_identity, 
convert(bit, si.status2 & 8) name_not_specified,
so.name as parent,
user_name(so.uid) as parentowner,
si.maxrowsperpage,
si.fill_factor,
si.res_page_gap,
so.type
from 
sysindexes si, sysobjects so, syscolumns sc 
where 
si.id = sc.id and 
sc.colid <= si.keycnt and 
si.indid >= 1 and 
si.id = so.id
";
                if (!string.IsNullOrEmpty(strFilter))
                {
                    // Appended with AND after the existing conditions. With no ORDER BY, rows of
                    // one index can arrive in any order, and FillDBModel merges them by index
                    // name.
                    strCommandtext = strCommandtext + " AND" + string.Format(strFilter, "so.name");
                }
                dtTable = Connection.ExecuteQuery(strCommandtext);
                dtTable.TableName =
                    SQLDataTables.Indexes.ToString();
                dsDatabase.Tables.Add(dtTable);
                plProgress.CurrentIndex += 2;

                plProgress.SetCaption(
                    ResStrHelper.GetResString("Loader_msg_Reading_ForeignKeys"));
                plProgress.CurrentStep = 33;

                // ВНЕШНИЕ КЛЮЧИ
                Settings.LogInfo(Settings.Log__ReadingForeignKeys);
                // One row per foreign key. The referencing and referenced columns are each packed
                // into a ';'-separated string built from 16 key slots. Only keys where either
                // side's database equals this object's Name are kept; a side with no database name
                // defaults to db_name() through isnull. Name has its quotes doubled before being
                // formatted into the '{0}' literal.
                strCommandtext =
               String.Format(
@"select  
object_name(sc.constrid) name,  
object_name(sr.tableid) referencing_table,  
user_name(so.uid) referencing_owner,  
isnull(sr.frgndbname, db_name()) referencing_database,  
rtrim(  
col_name(sr.tableid, fokey1) + ';' +   
col_name(sr.tableid, fokey2) + ';' +  
col_name(sr.tableid, fokey3) + ';' +  
col_name(sr.tableid, fokey4) + ';' +  
col_name(sr.tableid, fokey5) + ';' +  
col_name(sr.tableid, fokey6) + ';' +  
col_name(sr.tableid, fokey7) + ';' +  
col_name(sr.tableid, fokey8) + ';' +  
col_name(sr.tableid, fokey9) + ';' +  
col_name(sr.tableid, fokey10) + ';' +  
col_name(sr.tableid, fokey11) + ';' +  
col_name(sr.tableid, fokey12) + ';' +  
col_name(sr.tableid, fokey13) + ';' +  
col_name(sr.tableid, fokey14) + ';' +  
col_name(sr.tableid, fokey15) + ';' +  
col_name(sr.tableid, fokey16)) referencing_columns,  
object_name(sr.reftabid, sr.pmrydbid) referenced_table,  
case when sr.pmrydbname is null then (select user_name(so3.uid) from sysobjects so3 where so3.id = sr.reftabid) else user_name(so2.uid) end referenced_owner,  
isnull(sr.pmrydbname, db_name()) referenced_database,  
rtrim(  
col_name(sr.reftabid, refkey1, sr.pmrydbid) + ';' +   
col_name(sr.reftabid, refkey2, sr.pmrydbid) + ';' +  
col_name(sr.reftabid, refkey3, sr.pmrydbid) + ';' +  
col_name(sr.reftabid, refkey4, sr.pmrydbid) + ';' +  
col_name(sr.reftabid, refkey5, sr.pmrydbid) + ';' +  
col_name(sr.reftabid, refkey6, sr.pmrydbid) + ';' +  
col_name(sr.reftabid, refkey7, sr.pmrydbid) + ';' +  
col_name(sr.reftabid, refkey8, sr.pmrydbid) + ';' +  
col_name(sr.reftabid, refkey9, sr.pmrydbid) + ';' +  
col_name(sr.reftabid, refkey10, sr.pmrydbid) + ';' +  
col_name(sr.reftabid, refkey11, sr.pmrydbid) + ';' +  
col_name(sr.reftabid, refkey12, sr.pmrydbid) + ';' +  
col_name(sr.reftabid, refkey13, sr.pmrydbid) + ';' +  
col_name(sr.reftabid, refkey14, sr.pmrydbid) + ';' +  
col_name(sr.reftabid, refkey15, sr.pmrydbid) + ';' +  
col_name(sr.reftabid, refkey16, sr.pmrydbid)) referenced_columns,  
sr.keycnt number_of_columns  
from  
sysconstraints sc, sysreferences sr, sysobjects so, sysobjects so2  
where  
sc.constrid = sr.constrid and  
sr.tableid = so.id and  
sr.tableid = so2.id and
(isnull(sr.pmrydbname, db_name()) = '{0}' OR
isnull(sr.frgndbname, db_name()) = '{0}')",
  Name == null ? Name : Name.Replace("'", "''"));
                if (!string.IsNullOrEmpty(strFilter))
                {
                    // Filters on the referencing table's name, which is also the table FillDBModel
                    // attaches the key to.
                    strCommandtext = strCommandtext + " AND" + string.Format(strFilter, "object_name(sr.tableid)");
                }
                dtTable = Connection.ExecuteQuery(strCommandtext);
                dtTable.TableName =
                    SQLDataTables.ForeignKeys.ToString();
                dsDatabase.Tables.Add(dtTable);
                plProgress.CurrentIndex += 4;

                plProgress.SetCaption(
                    ResStrHelper.GetResString("Loader_msg_Reading_Triggers"));
                plProgress.CurrentStep = 11;

                // ТРИГГЕРЫ
                Settings.LogInfo(Settings.Log__ReadingTriggers);
                // Pairs each trigger (type 'TR') with a table from so2 through that table's
                // trigger-id columns and takes the trigger's owner from sysusers. FillDBModel uses
                // the owner and table_name to find the parent table.
                strCommandtext = 
@"
select so.name as 'trigger_name', 
su.name as 'user_name', 
so.crdate as 'create_date',
so2.name as 'table_name'
from sysobjects so, sysobjects so2, sysusers su 
where so.type = 'TR' and 
so.uid = su.uid and 
(so.deltrig = so2.id or so.updtrig = so2.id or so.instrig = so2.id or so.seltrig = so.id)
";
                if (!string.IsNullOrEmpty(strFilter))
                {
                    // Filtered on the table name so2.name, so the name list selects the triggers
                    // of the listed tables.
                    strCommandtext = strCommandtext + " AND" + string.Format(strFilter, "so2.name");
                }
                dtTable = Connection.ExecuteQuery(strCommandtext);
                dtTable.TableName =
                    SQLDataTables.Triggers.ToString();
                dsDatabase.Tables.Add(dtTable);

            }
            catch (ThreadAbortException)
            {
                // A thread abort closes the connection and is rethrown without any logging.
                Connection.Disconnect();
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure disconnects, logs and rethrows the original exception, so the
                // caller never receives a partly filled DataSet.
                Connection.Disconnect();

                // The progress step is reset to 1 before the fatal error is logged.
                plProgress.CurrentStep = 1;
                Settings.LogError(Settings.Log__FatalReadingError);
                Settings.LogException(ex);

                throw;
            }


            // LOG
            Settings.LogInfo(Settings.Log__ReadingCompleted);
            // The tables are in query order: ServerUsers, Tables, Views, Columns, Indexes,
            // ForeignKeys, Triggers.
            return dsDatabase;

        }

        /// <summary>
        /// Turns the DataSet from FillDBDataSet into entity objects, and the step order matters.
        /// Owners come first because tables, views and indexes look them up. Tables and views come
        /// before columns, and columns before indexes and foreign keys, which mark them. Triggers
        /// come last. Each row is handled in its own try block, so a failed cast or lookup logs
        /// that row and moves on.
        /// </summary>
        protected override void FillDBModel(
            DataSet dsDatabase, ICommandProgress plProgress)
        {
            // LOG
            Settings.LogInfo(Settings.Log__ExtractingStarted);
            // This message uses the quoted names, while FillDBDataSet logs the plain ones.
            Settings.LogInfo(String.Format(
                ">>> {0}.{1} <<<", Parent.NameQuoted, NameQuoted));

            DataTable dtTemp;

            // The DataTableCollection indexer returns null for a missing table, and the check
            // below skips the step in that case.
            dtTemp =
                dsDatabase.Tables[SQLDataTables.ServerUsers.ToString()];
            if (dtTemp != null)
            {
                plProgress.SetCaption(
                    ResStrHelper.GetResString("Loader_msg_Extracting_Users"));
                plProgress.CurrentStep = 2;


                // LOG
                Settings.LogInfo(Settings.Log__ExtractingSchemas);

                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    try
                    {
                        SybaseAseServerUser svrUser = new SybaseAseServerUser();
                        // The sysusers name is passed to InitEntity. Each owner is then added to
                        // the server-user collection, so later lookups by owner name can find it.
                        InitEntity(svrUser, (string)dtTemp.Rows[i]["name"]);
                        svrUser.Parent = this;
                        m_itreecollServerUsers.Add(svrUser);
                    }
                    catch (Exception ex)
                    {
                        // LOG
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(dtTemp.Rows[i]);
                        Settings.LogException(ex);
                    }

                }
            }

            plProgress.SetCaption(
               ResStrHelper.GetResString("Loader_msg_Extracting_Tables"));
            plProgress.CurrentStep = 10;

            // LOG
            Settings.LogInfo(Settings.Log__ExtractingTables);           

            dtTemp =
                dsDatabase.Tables[SQLDataTables.Tables.ToString()];
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                try
                {
                    SybaseAseTable tbl = new SybaseAseTable();
                    InitEntity(tbl, (string)dtTemp.Rows[i]["name"]);

                    String keyTable = null;
                    // Looks up the row's owner name among the users added in the previous step.
                    SybaseAseServerUser own = (SybaseAseServerUser)m_itreecollServerUsers[(string)dtTemp.Rows[i]["owner"]];
                    if (own != null)
                    {
                        // With an owner found, the key is "owner.table" (dbo and orders give
                        // dbo.orders) and the table is linked to its owner both ways. Without one,
                        // the table has no parent and is keyed by its bare name, so later
                        // "owner.name" lookups will not find it.
                        keyTable = own.Name + "." + tbl.Name;
                        own.Tables.Add(tbl);
                        tbl.Parent = own;
                    }
                    m_itreecollTables.Add(keyTable != null ? keyTable : tbl.Name, tbl);
                }
                catch (Exception ex)
                {
                    // LOG
                    Settings.LogWarning(Settings.Log__ExtractionError);
                    Settings.LogDataRow(dtTemp.Rows[i]);
                    Settings.LogException(ex);
                }
            }

            plProgress.CurrentIndex += 2;

            dtTemp =
                dsDatabase.Tables[SQLDataTables.Views.ToString()];
            if (dtTemp != null)
            {
                plProgress.SetCaption(
                   ResStrHelper.GetResString("Loader_msg_Extracting_Views"));
                plProgress.CurrentStep = 8;

                // LOG
                Settings.LogInfo(Settings.Log__ExtractingViews);

                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    try
                    {
                        SybaseAseView vw = new SybaseAseView();

                        InitEntity(vw, (string)dtTemp.Rows[i]["name"]);

                        String keyView = null;
                        SybaseAseServerUser own;
                        // A DBNull owner falls back to the dbo user.
                        if (dtTemp.Rows[i]["owner"].GetType() == typeof(System.DBNull))
                            own = (SybaseAseServerUser)m_itreecollServerUsers["dbo"];
                        else
                            own = (SybaseAseServerUser)m_itreecollServerUsers[(string)dtTemp.Rows[i]["owner"]];
                        if (own != null)
                        {
                            // Views use the same "owner.view" key as tables, and the column and
                            // index steps rebuild that key from their rows.
                            keyView = own.Name + "." + vw.Name;
                            own.Views.Add(vw);
                            vw.Parent = own;
                        }
                        m_itreecollViews.Add(keyView, vw);
                    }
                    catch (Exception ex)
                    {
                        // LOG
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(dtTemp.Rows[i]);
                        Settings.LogException(ex);
                    }
                }
            }
            plProgress.CurrentIndex += 1;

            plProgress.SetCaption(
                ResStrHelper.GetResString("Loader_msg_Extracting_Columns"));


            // LOG
            Settings.LogInfo(Settings.Log__ExtractingColumns);
            dtTemp =
                dsDatabase.Tables[SQLDataTables.Columns.ToString()];
            if (dtTemp != null)
            {
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    // Each row describes one column together with the name and owner of the object
                    // it belongs to.
                    DataRow dr =
                        dtTemp.Rows[i];
                    try
                    {
                        SybaseAseColumn myColumn =
                            new SybaseAseColumn();

                        InitEntity(myColumn, (string)dr["Column_Name"]);
                        myColumn.Name =
                            (string)dr["Column_Name"];
                        myColumn.ColID =
                            Convert.ToInt32(dr["colid"]);
                        // Datatype holds systypes.usertype. Convert.ToByte throws for values above
                        // 255, and the catch then logs and skips the row.
                        myColumn.XType =
                            Convert.ToByte(dr["Datatype"]);
                        // Precision and Scale are DBNull for types without them; the properties
                        // then keep their defaults.
                        if (dr["Precision"] != DBNull.Value)
                            myColumn.Precision =
                                Convert.ToInt32(dr["Precision"]);
                        if (dr["Scale"] != DBNull.Value)
                            myColumn.Scale =
                                Convert.ToInt32(dr["Scale"]);
                        // Nullable, Is_Identity and onPrimaryKey are converted to bit in the SQL
                        // and arrive as Boolean, which the direct casts rely on.
                        myColumn.IsNullable =
                            (Boolean)dr["Nullable"];
                        myColumn.IsIdentity =
                            (Boolean)dr["Is_Identity"];
                        myColumn.Length =
                            Convert.ToInt32(dr["Datatype_Length"]);
                        myColumn.IsInPrimaryKey =
                            (Boolean)dr["onPrimaryKey"];

                        // Rebuilds the "owner.object" key: owner_name dbo with Object_name orders
                        // gives dbo.orders.
                        String tempOwnerName = (string)dr["owner_name"] + "." + (string)dr["Object_name"];
                        SybaseAseObjectWithColumns t = null;
                        // Trim removes padding from the type code so that it can equal "V", "S" or
                        // "U". V is looked up among views, S and U among tables, and any other
                        // type leaves the column without a parent.
                        var strType = dr["type"].ToString().Trim();
                        if (strType == "V")
                            t = (SybaseAseObjectWithColumns)m_itreecollViews[tempOwnerName];
                        else if (strType == "S" || strType == "U")
                            t = (SybaseAseObjectWithColumns)m_itreecollTables[tempOwnerName];
                        else
                            t = null;
                        // A column whose parent was not found is dropped without a log entry.
                        if (t != null)
                        {
                            myColumn.Parent = t;
                            // Stored under the column name, which the index and foreign key steps
                            // use to find it again.
                            t.Columns.Add(myColumn.Name, myColumn);
                        }
                    }
                    catch (Exception ex)
                    {
                        // LOG
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(dr);
                        Settings.LogException(ex);
                    }
                }
            }
            plProgress.CurrentIndex += 12;

            plProgress.SetCaption(
                ResStrHelper.GetResString("Loader_msg_Extracting_Indexes"));


            // LOG
            Settings.LogInfo(Settings.Log__ExtractingIndexes);
            dtTemp =
                dsDatabase.Tables[SQLDataTables.Indexes.ToString()];
            if (dtTemp != null)
            {
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    DataRow dr = 
                        dtTemp.Rows[i];
                    try
                    {
                        SybaseAseIndex myIndex = 
                            new SybaseAseIndex();

                        // Several rows can describe the same index, one per key column. Each row
                        // starts as a new object, which is merged with any earlier one below.
                        InitEntity(myIndex, (string)dr["index_name"]);
                        myIndex.IsUnique =
                            (Boolean)dr["unique_index"];
                        myIndex.IsClustered =
                            (Boolean)dr["clustered_index"];
                        myIndex.OnPrimaryKey =
                            (Boolean)dr["on_primary_key"];
                        myIndex.OnUniqueConstraint =
                            (Boolean)dr["on_unique_constraint"];

                        myIndex.MaxRowsPerPage =
                            (Int16)dr["maxrowsperpage"];
                        if (dr["fill_factor"] != null)
                            myIndex.FillFactor =
                                (Int16)dr["fill_factor"];
                        if (dr["res_page_gap"] != null)
                            myIndex.ReservePageGap =
                                (Int16)dr["res_page_gap"];

                        DictionaryList dl = m_itreecollServerUsers;
                        // The owner is looked up in the server-user collection. With no match,
                        // tempParentName is empty and the row is skipped without a log entry.
                        Database parentDbUser = (Database)dl[(string)dr["parentowner"]];

                        string tempParentName = parentDbUser != null ? parentDbUser.Name + '.' +
                             (string)dr["parent"] : string.Empty;
                        if (tempParentName != string.Empty)
                        {
                            // The parent is chosen the same way as in the column step: V means
                            // views, S or U means tables.
                            SybaseAseObjectWithColumns t = null;
                            var strType = dr["type"].ToString().Trim();
                            if (strType == "V")
                                t = (SybaseAseObjectWithColumns)m_itreecollViews[tempParentName];
                            else if (strType == "S" || strType == "U")
                                t = (SybaseAseObjectWithColumns)m_itreecollTables[tempParentName];
                            else
                                t = null;
                            if (t != null)
                            {
                                // Parent is set before the FullName lookup below.
                                myIndex.Parent = t;

                                // Merges the rows of one index. If the parent already holds an
                                // index with this FullName, the stored object replaces the new one
                                // and is removed, then re-added with one more column. For ix1 on
                                // columns a and b, the first row adds ix1 with a; the second finds
                                // it, removes it, adds b and re-adds it. Flag values from later
                                // rows are not applied.
                                if (t.Indexes.ContainsKey(myIndex.FullName))
                                {
                                    SybaseAseIndex st = (SybaseAseIndex)t.Indexes[myIndex.FullName];
                                    myIndex = st;
                                    t.Indexes.Remove(myIndex.FullName);
                                }

                                // Rows whose column_name is DBNull add no column to the index.
                                if (dtTemp.Rows[i]["column_name"] != DBNull.Value)
                                {
                                    var strColumName = dr["column_name"].ToString();
                                    // The column must already exist on the parent from the column
                                    // step. It is marked as indexed, and also as unique when the
                                    // index is unique.
                                    SybaseAseColumn tempCode = (SybaseAseColumn)t.Columns[strColumName];
                                    tempCode.HasIndex = true;
                                    if (myIndex.IsUnique)
                                        tempCode.Unique = true;
                                    myIndex.IndexedColumns.Add(strColumName, tempCode);
                                }
                                // The index is added, or re-added after a merge, for every row
                                // whose parent was found.
                                t.Indexes.Add(myIndex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // LOG
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(dr);
                        Settings.LogException(ex);
                    }
                }
            }
            plProgress.CurrentIndex += 1;

            plProgress.SetCaption(
                ResStrHelper.GetResString("Loader_msg_Extracting_Foreign_Keys"));

            // LOG
            Settings.LogInfo(Settings.Log__ExtractingForeign_Keys);
            dtTemp =
                dsDatabase.Tables[SQLDataTables.ForeignKeys.ToString()];
            // Each foreign key row is handled on its own; a failure is logged and the loop
            // continues.
            if (dtTemp != null)
                foreach (DataRow dr in dtTemp.Rows)
                {
                    try
                    {
                        // Splits on ';' and is used for both column lists of this key.
                        Regex regex = new Regex(";");
                        SybaseAseForeignKey myKey =
                            new SybaseAseForeignKey();

                        InitEntity(myKey, (string)dr["name"]);

                        myKey.ReferencingOwner =
                            (String)dr["referencing_owner"];
                        myKey.ReferencingTableName =
                            (String)dr["referencing_table"];
                        myKey.ReferencingDatabaseName =
                            (String)dr["referencing_database"];

                        // Splitting "a;b;" gives "a", "b" and an empty string. The Where drops the
                        // empty pieces, leaving only column names in key order.
                        var cols = regex.Split((String)dr["referencing_columns"]).Where(colName => !string.IsNullOrEmpty(colName));
                        foreach (var col in cols)
                        {
                            myKey.ReferencingColumns.Add(col);
                        }

                        // referenced_owner comes from the query's CASE, which uses a sysobjects
                        // subquery when pmrydbname is null.
                        myKey.ReferencedOwner =
                            (String)dr["referenced_owner"];
                        myKey.ReferencedDatabaseName =
                            (String)dr["referenced_database"];
                        myKey.ReferencedTableName =
                            (String)dr["referenced_table"];

                        cols = regex.Split(
                            (String)dr["referenced_columns"]).Where(colName => !string.IsNullOrEmpty(colName));
                        foreach (var col in cols)
                        {
                            myKey.ReferencedColumns.Add(col);
                        }

                        // The key is attached only to its referencing table, looked up by
                        // "owner.table". A key whose table was not loaded is dropped.
                        SybaseAseTable tbl =
                            (SybaseAseTable)Tables[myKey.ReferencingOwner + '.' + myKey.ReferencingTableName];
                        if (tbl != null)
                        {
                            // Marks each referencing column as part of a foreign key. A name
                            // missing from the table's columns makes the dereference throw, so the
                            // row is logged and the key is not added.
                            foreach (String strColumnName in
                                myKey.ReferencingColumns)
                            {
                                ((SybaseAseColumn)tbl.Columns[strColumnName]).IsInForeignKey = true;
                            }
                            tbl.ForeignKeys.Add(myKey);
                        }
                    }
                    catch (Exception ex)
                    {
                        // LOG
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(dr);
                        Settings.LogException(ex);
                    }
                }
            plProgress.CurrentIndex += 1;

            plProgress.SetCaption(
                ResStrHelper.GetResString("Loader_msg_Extracting_Triggers"));

            // LOG
            Settings.LogInfo(Settings.Log__ExtractingTriggers);
            dtTemp =
                dsDatabase.Tables[SQLDataTables.Triggers.ToString()];
            if (dtTemp != null)
                foreach (DataRow dr in dtTemp.Rows)
                {
                    try
                    {
                        SybaseAseTrigger myTrigger =
                            new SybaseAseTrigger();
                        InitEntity(myTrigger, (String)dr["trigger_name"]);
                        // The owner is taken from the trigger's own sysusers row.
                        myTrigger.Owner = (string)dr["user_name"];

                        // The parent key joins the trigger's owner with the table name. A trigger
                        // is attached only when a table exists under that key; all others are
                        // dropped without a log entry.
                        SybaseAseTable tbl =
                            (SybaseAseTable)Tables[myTrigger.Owner + '.' + (string)dr["table_name"]];
                        if (tbl != null) 
                        {
                            tbl.Triggers.Add(myTrigger);
                        }
                    }
                    catch (Exception ex)
                    {
                        // LOG
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(dr);
                        Settings.LogException(ex);
                    }
                }

            // LOG
            Settings.LogInfo(Settings.Log__ExtractingCompleted);
        }
        #endregion
    }
}
