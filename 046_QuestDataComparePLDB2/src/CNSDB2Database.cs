/*
 * Reads DB2 catalog metadata for one schema and turns it into an object model of tables, views,
 * columns, indexes, key constraints, foreign keys and triggers. FillDBDataSet connects, records
 * the server version and OS type in the static CNSDB2SQLQueries state, and runs one catalog query
 * per object kind into a named DataTable. Each query can be narrowed to a given list of object
 * names by a filter spliced in after its first "where". FillDBModel then walks those DataTables in
 * a fixed order. Tables and views are created first, columns are attached to them by name, and
 * indexes, keys and triggers then look up those tables and columns. Most row-handling steps branch
 * on whether the server is zOS or LUW, because the two return differently shaped rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Helpers;
using Quest.DataCompare.PL.Progress;
using Quest.DataCompare.PL.Enumerators;
using System.Data.Common;


namespace Quest.DataCompare.PLDB2
{
    /// <summary>
    /// DB2 database node. OnCreated prepares the child collections, FillDBDataSet reads the catalog
    /// into a DataSet, and FillDBModel builds child objects from that DataSet into the collections.
    /// </summary>
    public class CNSDB2Database : Database
    {
        /// <summary>
        /// Set during FillDBDataSet. On LUW it is true only when the database codeset starts with
        /// "UTF-". On zOS it is always true.
        /// </summary>
        public bool SupportsUnicode { get; set; }

        /// <summary>
        /// Creates one keyed collection per object kind. FillDBModel later adds to the tables and
        /// views collections and looks entries up by name with the string indexer, so these must
        /// exist before any load runs.
        /// </summary>
        public override void OnCreated()
        {
            base.OnCreated();

            this.m_itreecollTables = new DictionaryList(SQLObject.Tables, true);
            this.m_itreecollSchemas = new DictionaryList(SQLObject.Users, true); // a list of users?
            this.m_itreecollFunctions = new DictionaryList(SQLObject.Functions, true);
            this.m_itreecollProcedures = new DictionaryList(SQLObject.Procedures, true);
            this.m_itreecollViews = new DictionaryList(SQLObject.Views, true);
            this.m_itreecollTriggers = new DictionaryList(SQLObject.Triggers, true);

            // The server-level collections are created empty here. Nothing in this class adds to
            // them.
            this.m_itreecollServerEngines = new DictionaryList(SQLObject.ServerEngines, true);
            this.m_itreecollServerCharsets = new DictionaryList(SQLObject.ServerCharsets, true);
            this.m_itreecollServerCollations = new DictionaryList(SQLObject.ServerCollations, true);
            this.m_itreecollServerVariables = new DictionaryList(SQLObject.ServerVariables, true);
            this.m_itreecollServerUsers = new DictionaryList(SQLObject.DatabaseUsers, true);
        }

        #region CNSDB2Database Members
        /// <summary>
        /// Runs seven catalog queries in a fixed order: tables, views, columns, indexes,
        /// primary/unique keys, foreign keys and triggers. Each result table is renamed to its
        /// SQLDataTables name, which is the key FillDBModel uses to find it. Any failure
        /// disconnects and rethrows, so no partial DataSet is returned.
        /// </summary>
        protected override DataSet FillDBDataSet(ICommandProgress plProgress, List<DatabaseObject> ObjectList)
        {
            // Builds a filter template with a {0} placeholder for the name column. For names A and
            // O'B the result is "( ( {0} = 'A') OR  ( {0} = 'O''B')) ". If ObjectList is null or
            // empty, the template stays empty and no query is filtered.
            string strObjDefSQLPref = string.Empty;
            if (ObjectList != null && ObjectList.Count > 0)
            {
                // Despite its name, the flag starts false so the first term gets no " OR " prefix.
                // It is set true after each term so every later term is joined with OR.
                bool bFirst = false;
                strObjDefSQLPref += "(";
                foreach (DatabaseObject dbo in ObjectList)
                {
                    if (bFirst)
                        strObjDefSQLPref += " OR ";
                    // Doubling single quotes keeps each name inside its SQL string literal.
                    strObjDefSQLPref += " ( {0} = '" + dbo.ObjectName.Replace("'", "''") + "')";
                    bFirst = true;
                }
                strObjDefSQLPref += ") ";
            }

            DataSet dsDatabase = new DataSet("DB");

            Settings.LogInfo(Settings.Log__ReadingStarted);
            Settings.LogInfo(string.Format(">>> {0}.{1} <<<", this.Parent.Name, this.Name));
            try
            {
                // The static query state is reset and then given the version and OS type before
                // any GetSQLQuery call below. Those calls and FillDBModel's zOS/LUW branches rely
                // on this state.
                CNSDB2SQLQueries.ResetInit();
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Connecting"));
                plProgress.CurrentStep = 0;
                Settings.LogInfo(Settings.Log__ReadingServerParameters);

                CNSDB2Connection conn = ((CNSDB2Connection)Connection);
                conn.Connect();
                ServerVersion sVersion = new ServerVersion(conn.Connection.ServerVersion);
                // The schema name is quote-doubled because string.Format puts it into each query
                // template as {0}.
                string schemaName = this.Name.Replace("'", "''");

                CNSDB2SQLQueries.iVersion = sVersion;
                CNSDB2SQLQueries.ServerType = conn.ServerOSType;

                ReadTime = DateTime.Now;
                Settings.LogInfo(string.Format(ResStrHelper.GetResString("Log_Server_Version"), ServerVersion.Value));

                // On LUW the codeset comes from SYSIBMADM.DBCFG; a value such as "UTF-8" sets
                // SupportsUnicode. An empty result or any exception leaves it false instead of
                // stopping the load.
                if (conn.ServerOSType == ServerOS.LUW)
                {
                    try
                    {
                        DataTable dt = this.Connection.ExecuteQuery("select value from SYSIBMADM.DBCFG where name = 'codeset'");
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            this.SupportsUnicode = ((string)dt.Rows[0]["value"]).StartsWith("UTF-");
                        }
                        else
                        {
                            this.SupportsUnicode = false;
                        }
                    }
                    catch
                    {
                        this.SupportsUnicode = false;
                    }
                }
                else // zOS
                    SupportsUnicode = true;

                // Across this method CurrentIndex grows by 1+10+6+40+8+8+6+1 = 80, and across
                // FillDBModel by 20, for 100 in all. Each phase sets CurrentStep and the caption
                // before its query runs.
                plProgress.CurrentIndex += 1;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Tables"));
                plProgress.CurrentStep = 10;
                Settings.LogInfo(Settings.Log__ReadingTables);
                // The filter goes right after the first "where", found case-insensitively, plus
                // one more character. For "... where tabschema = 'S'" and name A, the query
                // becomes "... where ( ( tabname = 'A')) AND tabschema = 'S'". Each template is
                // therefore expected to contain "where" followed by a single separator.
                string strQ = string.Format(CNSDB2SQLQueries.GetSQLQuery(CNSDB2DataTables.Tables), schemaName);
                if (!string.IsNullOrEmpty(strObjDefSQLPref))
                {
                    // The name column depends on the catalog in use: t.name on zOS and tabname on
                    // LUW.
                    string objNameField = "tabname";
                    if (CNSDB2SQLQueries.ServerType == ServerOS.zOS)
                        objNameField = "t.name";
                    else
                        objNameField = "tabname";
                    strQ = strQ.Insert(strQ.ToLowerInvariant().IndexOf("where") + 6, string.Format(strObjDefSQLPref, objNameField) + " AND ");
                }
                // Renaming the result table to its SQLDataTables name is what lets FillDBModel
                // fetch it from the DataSet.
                DataTable tables = this.Connection.ExecuteQuery(strQ);
                tables.TableName = SQLDataTables.Tables.ToString();
                dsDatabase.Tables.Add(tables);

                plProgress.CurrentIndex += 10;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Views"));
                plProgress.CurrentStep = 8;
                Settings.LogInfo(Settings.Log__ReadingViews);
                // Views are filtered on the view name column: v.name on zOS and v.viewname on LUW.
                strQ = string.Format(CNSDB2SQLQueries.GetSQLQuery(CNSDB2DataTables.Views), schemaName);
                if (!string.IsNullOrEmpty(strObjDefSQLPref))
                {
                    string objNameField = "v.viewname";
                    if (CNSDB2SQLQueries.ServerType == ServerOS.zOS)
                        objNameField = "v.name";
                    strQ = strQ.Insert(strQ.ToLowerInvariant().IndexOf("where") + 6, string.Format(strObjDefSQLPref, objNameField) + " AND ");
                }
                DataTable views = this.Connection.ExecuteQuery(strQ);
                views.TableName = SQLDataTables.Views.ToString();
                dsDatabase.Tables.Add(views);

                plProgress.CurrentIndex += 6;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Columns"));
                plProgress.CurrentStep = 29;
                Settings.LogInfo(Settings.Log__ReadingColumns);
                // Columns are filtered by their owning table or view name, so passing a table name
                // keeps all of its columns.
                strQ = string.Format(CNSDB2SQLQueries.GetSQLQuery(CNSDB2DataTables.Columns), schemaName);
                if (!string.IsNullOrEmpty(strObjDefSQLPref))
                {
                    if (CNSDB2SQLQueries.ServerType == ServerOS.zOS)
                        strQ = strQ.Insert(strQ.ToLowerInvariant().IndexOf("where") + 6, string.Format(strObjDefSQLPref, "c.tbname") + " AND ");
                    else
                        strQ = strQ.Insert(strQ.ToLowerInvariant().IndexOf("where") + 6, string.Format(strObjDefSQLPref, "cs.tabname") + " AND ");
                }
                DataTable columns = this.Connection.ExecuteQuery(strQ);
                columns.TableName = SQLDataTables.Columns.ToString();
                dsDatabase.Tables.Add(columns);

                plProgress.CurrentIndex += 40;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Indexes"));
                plProgress.CurrentStep = 28;
                Settings.LogInfo(Settings.Log__ReadingIndexes);
                // Indexes are filtered by the name of the table they belong to, not by the index
                // name.
                strQ = string.Format(CNSDB2SQLQueries.GetSQLQuery(CNSDB2DataTables.Indexes), schemaName);
                if (!string.IsNullOrEmpty(strObjDefSQLPref))
                {
                    if (CNSDB2SQLQueries.ServerType == ServerOS.zOS)
                        strQ = strQ.Insert(strQ.ToLowerInvariant().IndexOf("where") + 6, string.Format(strObjDefSQLPref, "i.tbname") + " AND ");
                    else
                        strQ = strQ.Insert(strQ.ToLowerInvariant().IndexOf("where") + 6, string.Format(strObjDefSQLPref, "i.tabname") + " AND ");
                }
                DataTable indexes = this.Connection.ExecuteQuery(strQ);
                indexes.TableName = SQLDataTables.Indexes.ToString();
                dsDatabase.Tables.Add(indexes);

                plProgress.CurrentIndex += 8;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_PrimaryKeys"));
                plProgress.CurrentStep = 31;
                Settings.LogInfo(Settings.Log__ReadingPrimaryKeys);
                // Key constraints are also filtered by owning table name, through the tc alias.
                strQ = string.Format(CNSDB2SQLQueries.GetSQLQuery(CNSDB2DataTables.PrimaryKeys), schemaName);
                if (!string.IsNullOrEmpty(strObjDefSQLPref))
                {
                    if (CNSDB2SQLQueries.ServerType == ServerOS.zOS)
                        strQ = strQ.Insert(strQ.ToLowerInvariant().IndexOf("where") + 6, string.Format(strObjDefSQLPref, "tc.tbname") + " AND ");
                    else
                        strQ = strQ.Insert(strQ.ToLowerInvariant().IndexOf("where") + 6, string.Format(strObjDefSQLPref, "tc.tabname") + " AND ");
                }
                DataTable primaryKeys = this.Connection.ExecuteQuery(strQ);
                primaryKeys.TableName = SQLDataTables.PrimaryKeys.ToString();
                dsDatabase.Tables.Add(primaryKeys);

                plProgress.CurrentIndex += 8;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_ForeignKeys"));
                plProgress.CurrentStep = 33;
                Settings.LogInfo(Settings.Log__ReadingForeignKeys);
                // Foreign keys are filtered on fk.tbname on zOS but on rf.tabname on LUW, each
                // following that query's own aliases.
                strQ = string.Format(CNSDB2SQLQueries.GetSQLQuery(CNSDB2DataTables.ForeignKeys), schemaName);
                if (!string.IsNullOrEmpty(strObjDefSQLPref))
                {
                    if (CNSDB2SQLQueries.ServerType == ServerOS.zOS)
                        strQ = strQ.Insert(strQ.ToLowerInvariant().IndexOf("where") + 6, string.Format(strObjDefSQLPref, "fk.tbname") + " AND ");
                    else
                        strQ = strQ.Insert(strQ.ToLowerInvariant().IndexOf("where") + 6, string.Format(strObjDefSQLPref, "rf.tabname") + " AND ");
                }
                DataTable foreignKeys = this.Connection.ExecuteQuery(strQ);
                foreignKeys.TableName = SQLDataTables.ForeignKeys.ToString();
                dsDatabase.Tables.Add(foreignKeys);

                plProgress.CurrentIndex += 6;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Triggers"));
                plProgress.CurrentStep = 11;
                Settings.LogInfo(Settings.Log__ReadingTriggers);
                // Triggers are filtered by the table they are defined on, so a filtered load keeps
                // every trigger of each listed table.
                strQ = string.Format(CNSDB2SQLQueries.GetSQLQuery(CNSDB2DataTables.Triggers), schemaName);
                if (!string.IsNullOrEmpty(strObjDefSQLPref))
                {
                    string objNameField = CNSDB2SQLQueries.ServerType == ServerOS.zOS ? "tr.tbname" : "tr.tabname";
                    strQ = strQ.Insert(strQ.ToLowerInvariant().IndexOf("where") + 6, string.Format(strObjDefSQLPref, objNameField) + " AND ");
                }
                DataTable triggers = this.Connection.ExecuteQuery(strQ);
                triggers.TableName = SQLDataTables.Triggers.ToString();
                dsDatabase.Tables.Add(triggers);

                plProgress.CurrentIndex += 1;

            }
            catch (System.Threading.ThreadAbortException)
            {
                this.Connection.Disconnect();
                throw;
            }
            catch (Exception Exc)
            {
                // Other failures disconnect, set the progress step to 1, log the fatal error and
                // exception, then rethrow. The caller never receives a partly filled DataSet.
                this.Connection.Disconnect();
                plProgress.CurrentStep = 1;
                Settings.LogError(Settings.Log__FatalReadingError);
                Settings.LogException(Exc);
                throw;
            }

            Settings.LogInfo(Settings.Log__ReadingCompleted);
            return dsDatabase;
        }




        /// <summary>
        /// Builds the model in dependency order. Tables and views come first, then columns attached
        /// by TABNAME, then indexes, keys, foreign keys and triggers, which look tables and columns
        /// up by name. Each row sits in its own try/catch, so a row that fails a cast or lookup is
        /// logged with its data and skipped while the rest continue. The tables and columns result
        /// tables are read without a null check, unlike the others.
        /// </summary>
        protected override void FillDBModel(DataSet dsDatabase, ICommandProgress plProgress)
        {
            Settings.LogInfo(Settings.Log__ExtractingStarted);
            Settings.LogInfo(string.Format(">>> {0}.{1} <<<", this.Parent.NameQuoted, this.NameQuoted));
            // True only for zOS. It chooses between the two row layouts in the columns, indexes,
            // keys, foreign keys and triggers sections.
            bool bZIsServerOs = ((CNSDB2Connection)this.Connection).ServerOSType == ServerOS.zOS;

            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Tables"));
            plProgress.CurrentStep = 10;
            Settings.LogInfo(Settings.Log__ExtractingTables);
            DataTable dt = dsDatabase.Tables[SQLDataTables.Tables.ToString()];
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                DataRow dr = dt.Rows[j];
                try
                {
                    CNSDB2Table table = new CNSDB2Table();

                    // Tables are registered by name here. Later sections find them through
                    // m_itreecollTables or this.Tables using the TABNAME or tabname values of
                    // their own rows.
                    InitEntity(table, (string)dr["TABNAME"]);
                    table.Parent = this;
                    this.m_itreecollTables.Add(table);
                }
                catch (Exception Exc)
                {
                    Settings.LogWarning(Settings.Log__ExtractionError);
                    Settings.LogDataRow(dr);
                    Settings.LogException(Exc);
                }
            }

            plProgress.CurrentIndex += 2;
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Views"));
            plProgress.CurrentStep = 8;
            Settings.LogInfo(Settings.Log__ExtractingViews);
            // Views go into their own collection. The column section reaches them only when a
            // row's parentsqltype equals SQLObject.View.
            dt = dsDatabase.Tables[SQLDataTables.Views.ToString()];
            if (dt != null)
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                DataRow dr = dt.Rows[j];
                try
                {
                    CNSDB2View view = new CNSDB2View();

                    InitEntity(view, (string)dr["VIEWNAME"]);
                    view.Parent = this;
                    this.m_itreecollViews.Add(view);
                }
                catch (Exception Exc)
                {
                    Settings.LogWarning(Settings.Log__ExtractionError);
                    Settings.LogDataRow(dr);
                    Settings.LogException(Exc);
                }
            }


            plProgress.CurrentIndex += 1;
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Columns"));
            plProgress.CurrentStep = 29;
            Settings.LogInfo(Settings.Log__ExtractingColumns);
            dt = dsDatabase.Tables[SQLDataTables.Columns.ToString()];
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                DataRow dr = dt.Rows[j];
                try
                {
                    CNSDB2Column column;
                    column = new CNSDB2Column();

                    // NULLS equal to 0 means not nullable; any other value means nullable. NULLS
                    // and SCALE are unboxed as short, so a different column type throws and the
                    // row is logged and skipped.
                    InitEntity(column, (string)dr["COLNAME"]);

                    column.IsNullable = (short)dr["NULLS"] == 0 ? false : true;
                    column.Scale = (short)dr["SCALE"];
                    // On zOS this value is always replaced by TRUELENGTH further down. On LUW it
                    // stays unless the distinct-type lookup overrides it.
                    column.Length = Convert.ToInt32(dr["LENGTH"]);
                    if (bZIsServerOs)
                    {// this is zOS
                        int iColType;
                        // METATYPE "T" marks a distinct type. Its numeric type code comes from
                        // SOURCETYPEID, and length and scale are looked up in sysibm.sysdatatypes
                        // by TYPEID.
                        if ((string)dr["METATYPE"] == "T")
                        {
                            iColType = (int)dr["SOURCETYPEID"];
                            string sqlQuery = "SELECT SCALE, LENGTH FROM sysibm.sysdatatypes WHERE TYPEID = " + dr["TYPEID"];
                            DataTable returnedTable = new DataTable();
                            // A failed lookup, including an empty result where Rows[0] throws, is
                            // only logged. The column keeps the values read from its own row and
                            // is still marked as a distinct type.
                            try
                            {
                                returnedTable = Connection.ExecuteQuery(sqlQuery);
                                column.Length = Convert.ToInt32(returnedTable.Rows[0]["LENGTH"]);
                                column.Scale = Convert.ToInt32(returnedTable.Rows[0]["SCALE"]);
                            }
                            catch (Exception Exc)
                            {
                                Settings.LogWarning(Settings.Log__ExtractionError);
                                Settings.LogException(Exc);
                            }

                            column.DistinctType = true;
                        }
                        else
                        {
                            iColType = (int)dr["TYPEID"];
                            column.DistinctType = false;
                        }
                        // Every zOS column ends with Length from TRUELENGTH, replacing both LENGTH
                        // and any lookup value. Only Scale can still come from the type lookup.
                        column.Length = Convert.ToInt32(dr["TRUELENGTH"]);
                        string strColType;
                        CNSDB2DataType iDataType;
                        // Maps the numeric type code to CNSDB2DataType; for example, 448 gives
                        // Varchar. Both 456 and 460 give Long_varchar. Code 0 falls back to the
                        // COLTYPE name through ZOSColTypeToDatatype, and any unlisted code becomes
                        // Reference.
                        switch (iColType)
                        {
                            case 0: // This means that we must get the data type from the type name of the column.
                                strColType = dr["COLTYPE"].ToString();
                                iDataType = ZOSColTypeToDatatype(strColType);
                                break;
                            case 500:
                                iDataType = CNSDB2DataType.Smallint;
                                break;
                            case 496:
                                iDataType = CNSDB2DataType.Integer;
                                break;
                            case 492:
                                iDataType = CNSDB2DataType.Bigint;
                                break;
                            case 480:
                                iDataType = CNSDB2DataType.Real;
                                break;
                            case 996:
                                iDataType = CNSDB2DataType.Decfloat;
                                break;
                            case 484:
                                iDataType = CNSDB2DataType.Decimal;
                                break;
                            case 384:
                                iDataType = CNSDB2DataType.Date;
                                break;
                            case 388:
                                iDataType = CNSDB2DataType.Time;
                                break;
                            case 392:
                                iDataType = CNSDB2DataType.Timestamp;
                                break;
                            case 452:
                                iDataType = CNSDB2DataType.Character;
                                break;
                            case 448:
                                iDataType = CNSDB2DataType.Varchar;
                                break;
                            case 456:
                                iDataType = CNSDB2DataType.Long_varchar;
                                break;
                            case 460:
                                iDataType = CNSDB2DataType.Long_varchar;
                                break;
                            case 408:
                                iDataType = CNSDB2DataType.Clob;
                                break;
                            case 412:
                                iDataType = CNSDB2DataType.DBClob;
                                break;
                            case 912:
                                iDataType = CNSDB2DataType.Binary;
                                break;
                            case 908:
                                iDataType = CNSDB2DataType.VarBinary;
                                break;
                            case 404:
                                iDataType = CNSDB2DataType.Blob;
                                break;
                            case 988:
                                iDataType = CNSDB2DataType.Xml;
                                break;
                            case 468:
                                iDataType = CNSDB2DataType.Graphic;
                                break;
                            case 464:
                                iDataType = CNSDB2DataType.Vargraphic;
                                break;
                            case 472:
                                iDataType = CNSDB2DataType.Long_vargraphic;
                                break;
                            case 904:
                                iDataType = CNSDB2DataType.RowID;
                                break;
                            default:
                                iDataType = CNSDB2DataType.Reference;
                                break;
                        }

                        // The enum value is stored as a byte in DataType, the same field the LUW
                        // branch fills straight from TYPEID.
                        column.DataType = (byte)iDataType;

                        if (dr["DEFAULT"] != DBNull.Value)
                        {
                            string defaultType = dr["DEFAULT"].ToString();
                            switch (defaultType)
                            { // Check this link out for more information http://publib.boulder.ibm.com/infocenter/db2luw/v9r7/index.jsp?topic=%2Fcom.ibm.db2.udb.doc%2Fadmin%2Fr0001045.htm
                                case "A":
                                case "E":
                                case "F":
                                    column.GeneratedValue = true;
                                    break;
                                case "I":
                                    column.GeneratedValue = true;
                                    column.Identity = true;
                                    break;
                                case "J":
                                    column.Identity = true;
                                    break;
                                case "1":
                                case "2":
                                case "3":
                                case "4":
                                case "5":
                                case "6":
                                case "7":
                                case "8":
                                case "9":
                                case "S":
                                case "U":
                                case "L":
                                    column.DataDefault = dr["DEFAULTVALUE"].ToString();
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // On LUW only GENERATED = "A" marks a generated value. The increment is
                        // read only for identity columns, so INCREMENT may be null on other rows.
                        if (dr["GENERATED"].ToString() == "A")
                            column.GeneratedValue = true;

                        column.Identity = Convert.ToBoolean(dr["IDENTITY"]);

                        if (column.Identity)
                        {
                            column.SetIncrement(Convert.ToInt32(dr["INCREMENT"]));
                        }

                        column.DistinctType = false;

                        // TYPEID and SOURCETYPEID are converted to byte. A value above 255 makes
                        // Convert.ToByte throw, and the row is logged and skipped.
                        if ((string)dr["METATYPE"] == "S")
                        { // This means that the type of the column is a standardized one.
                            column.DataType = Convert.ToByte(dr["TYPEID"]);
                        } else if ((string)dr["METATYPE"] == "T")
                        { // This means that it's a distinct type column, which is a CLR UDT. Strongly typed columns.
                            // This mirrors the zOS lookup but reads SYSCAT.DATATYPES. Here the
                            // looked-up LENGTH and SCALE are kept, because nothing later
                            // overwrites them.
                            string sqlQuery = "SELECT SCALE, LENGTH FROM SYSCAT.DATATYPES WHERE TYPEID = " + dr["TYPEID"];
                            DataTable returnedTable = new DataTable();
                            try
                            {
                                returnedTable = Connection.ExecuteQuery(sqlQuery);
                                column.Length = Convert.ToInt32(returnedTable.Rows[0]["LENGTH"]);
                                column.Scale = Convert.ToInt32(returnedTable.Rows[0]["SCALE"]);
                            }
                            catch (Exception Exc)
                            {
                                Settings.LogWarning(Settings.Log__ExtractionError);
                                Settings.LogException(Exc);
                            }
                            column.DataType = Convert.ToByte(dr["SOURCETYPEID"]);
                            column.DistinctType = true;
                        }
                        else
                        { // The type is composite (ro row?) -> It's a LUW only data type.
                            // Any METATYPE other than S or T gets the generic ROW_TYPE code, and
                            // no length or scale lookup is made.
                            column.DataType = SQLDataTypes.ROW_TYPE;
                        }

                        // On LUW, DEFAULT already holds the default expression text, so it is
                        // copied as it is.
                        if (dr["DEFAULT"] != DBNull.Value)
                            column.DataDefault = dr["DEFAULT"].ToString();
                    }

                    // ForBitData is true only for "Y". A DBNull here fails the string cast, and
                    // the whole column row is skipped.
                    column.ForBitData = (string)dr["FOR_BIT_DATA"] == "Y";

                    // The parent is resolved by name in the tables or views collection, chosen by
                    // parentsqltype. For any other kind, or when the lookup is not an
                    // ObjectWithColumns, owc is null and the column is built but attached to
                    // nothing, without a log entry.
                    string strTabName = (string)dr["TABNAME"];
                    ObjectWithColumns owc;
                    switch ((int)dr["parentsqltype"])
                    {
                        case (int)SQLObject.Table:
                            owc = this.m_itreecollTables[strTabName] as ObjectWithColumns;
                            break;
                        case (int)SQLObject.View:
                            owc = this.m_itreecollViews[strTabName] as ObjectWithColumns;
                            break;

                        default:
                            owc = null;
                            break;
                    }

                    if (owc != null)
                    {
                        column.Parent = owc;
                        owc.Columns.Add(column);
                    }

                }
                catch (Exception Exc)
                {
                    Settings.LogWarning(Settings.Log__ExtractionError);
                    Settings.LogDataRow(dr);
                    Settings.LogException(Exc);
                }
            }

            plProgress.CurrentIndex += 12;
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Indexes"));
            plProgress.CurrentStep = 28;
            Settings.LogInfo(Settings.Log__ExtractingIndexes);
            dt = dsDatabase.Tables[SQLDataTables.Indexes.ToString()];
            if (dt != null)
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                DataRow dr = dt.Rows[j];
                try
                {
                    CNSDB2Index index;
                    index = new CNSDB2Index();

                    // Maps uniquerule codes to index types: P gives PrimaryKey, C gives UniqueKey,
                    // and U, G and R give UniqueIndex. N gives UniqueWhereNotNull, and every other
                    // code, such as D, gives a plain Index.
                    InitEntity(index, (string)dr["indname"]);

                    // In Mainframe, it is a character column which has three possible values, P, D and U.
                    // In LUW, it is a boolean acknowledging if it is unique or not (duplicate).
                    switch ((string)dr["uniquerule"])
                    {
                        case "P":
                            index.Type = DB2IndexType.PrimaryKey;
                            break;
                        case "C":
                            index.Type = DB2IndexType.UniqueKey;
                            break;
                        case "U":
                        case "G":
                        case "R":
                            index.Type = DB2IndexType.UniqueIndex;
                            break;
                        case "N":
                            index.Type = DB2IndexType.UniqueWhereNotNull;
                            break;
                        default:
                            index.Type = DB2IndexType.Index;
                            break;
                    }

                    CNSDB2Table table;
                    // When the owning table is not in the model, the row is skipped before the
                    // index is attached anywhere.
                    table = (CNSDB2Table)this.Tables[(string)dr["tabname"]];
                    if (table == null)
                        continue;

                    // The index joins the table before its columns are read. Parent is set only
                    // when colcount is above zero.
                    table.Indexes.Add(index);
                    int colCount;
                    colCount = (short)dr["colcount"];

                    if (colCount > 0)
                    {
                        // On zOS each index column is its own row, and rows of one index are
                        // consecutive. The loop reads colname from row j and advances j colcount-1
                        // times. For colcount 3 starting at row 5, it reads rows 5, 6 and 7, and
                        // the outer loop resumes at row 8. This branch does not set the key or
                        // unique flags on columns.
                        if (bZIsServerOs)
                        {
                            int totalColumns = (short)dr["colcount"];

                            do
                            {
                                string columnName = (string)dsDatabase.Tables[SQLDataTables.Indexes.ToString()].Rows[j]["colname"];
                                index.Columns.Add(table.Columns[columnName]);

                                totalColumns--;

                                if (totalColumns == 0)
                                {
                                    break;
                                }
                                else
                                    j += 1;
                            }
                                while (true);
                        }
                        else
                        {
                            // On LUW, Colnames packs every key column into one string, each name
                            // preceded by '+' or '-'.
                            string strColNames = (string)dr["Colnames"];

                            if (!string.IsNullOrEmpty(strColNames))
                            {
                                for (int i = 0; i < colCount; i++)
                                {
                                    // Trace for "+ID-NAME" with colcount 2. First, the next sign
                                    // is at index 3, so nextPlus is 2 and the name is "ID"; the
                                    // remainder is "-NAME". Second, no sign follows, so
                                    // IndexOfAny-1 is -2 and nextPlus becomes 5-1 = 4, giving
                                    // "NAME". The search starts at 1 to skip the current name's
                                    // own sign.
                                    int nextPlus = strColNames.IndexOfAny(new char[] { '+', '-' }, 1) - 1;
                                    if (nextPlus < 0)
                                        nextPlus = strColNames.Length - 1;
                                    string Column = strColNames.Substring(1, nextPlus);

                                    // Primary-key indexes mark their columns IsInPrimaryKey.
                                    // Unique keys and unique indexes mark them Unique.
                                    // UniqueWhereNotNull and plain indexes leave the column flags
                                    // alone.
                                    if (index.Type == DB2IndexType.PrimaryKey)
                                        ((CNSDB2Column)table.Columns[Column]).IsInPrimaryKey = true;
                                    if (index.Type == DB2IndexType.UniqueKey || index.Type == DB2IndexType.UniqueIndex)
                                        ((CNSDB2Column)table.Columns[Column]).Unique = true;
                                    index.Columns.Add(table.Columns[Column]);

                                    strColNames = strColNames.Substring(nextPlus + 1);
                                }
                            }
                        }
                        index.Parent = table;
                    }
                }
                catch (Exception Exc)
                {
                    Settings.LogWarning(Settings.Log__ExtractionError);
                    Settings.LogDataRow(dr);
                    Settings.LogException(Exc);
                }
            }

            plProgress.CurrentIndex += 1;
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_PrimaryKeys"));
            plProgress.CurrentStep = 31;
            Settings.LogInfo(Settings.Log__ExtractingPrimaryKeys);
            // Each row is one column of a primary or unique key, ordered by constraint and then
            // colseq. Type "P" gives PrimaryKey; any other type gives UniqueKey.
            dt = dsDatabase.Tables[SQLDataTables.PrimaryKeys.ToString()];
            if (dt != null)
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                DataRow dr = dt.Rows[j];
                try
                {
                    CNSDB2Constraint constraint;
                    constraint = new CNSDB2Constraint();

                    InitEntity(constraint, (string)dr["constname"]);

                    constraint.ConstraintType = (string)dr["type"] == "P" ? SQLObject.PrimaryKey : SQLObject.UniqueKey;

                    CNSDB2Table tParent;
                    tParent = (CNSDB2Table)this.Tables[(string)dr["tabname"]];
                    // A constraint whose name is already on the table is not added a second time.
                    if (!tParent.Constraints.ContainsKey(constraint.Name))
                        tParent.Constraints.Add(constraint);

                    string strColName = (string)dr["colname"];
                    // The first row's colname is split on '+', so a single name such as "ID"
                    // yields one entry.
                    string[] colNames = strColName.Split('+');
                    foreach (string cn in colNames)
                    {
                        constraint.Columns.Add(tParent.Columns[cn]);
                    }

                    if (constraint.ConstraintType == SQLObject.PrimaryKey)
                        ((CNSDB2Column)tParent.Columns[strColName]).IsInPrimaryKey = true;
                    if (constraint.ConstraintType == SQLObject.UniqueKey)
                        ((CNSDB2Column)tParent.Columns[strColName]).Unique = true;

                    // On LUW a constraint whose index schema is present is marked as unnamed.
                    if (!bZIsServerOs && dr["indschema"] != DBNull.Value)
                        constraint.Unnamed = true;

                    // Following rows with colseq above 1 belong to the same constraint and are
                    // consumed here by advancing j. Rows with colseq 1, 2, 3 for one key and then
                    // 1 for the next are handled as: j=0 takes rows 1 and 2, and the outer loop
                    // moves on to row 3. This depends on the query returning rows in that order.
                    while (j < dt.Rows.Count - 1 && (short)dt.Rows[j + 1]["colseq"] > 1)
                    {
                        j += 1;
                        dr = dt.Rows[j];

                        strColName = (string)dr["colname"];

                        if (constraint.ConstraintType == SQLObject.PrimaryKey)
                            ((CNSDB2Column)tParent.Columns[strColName]).IsInPrimaryKey = true;

                        if (constraint.ConstraintType == SQLObject.UniqueKey)
                            ((CNSDB2Column)tParent.Columns[strColName]).Unique = true;
                        constraint.Columns.Add(tParent.Columns[strColName]);
                    }
                }
                catch (Exception Exc)
                {
                    Settings.LogWarning(Settings.Log__ExtractionError);
                    Settings.LogDataRow(dr);
                    Settings.LogException(Exc);
                }
            }

            plProgress.CurrentIndex += 2;
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Foreign_Keys"));
            Settings.LogInfo(Settings.Log__ExtractingForeign_Keys);
            dt = dsDatabase.Tables[SQLDataTables.ForeignKeys.ToString()];
            if (dt != null)
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                DataRow dr = dt.Rows[j];
                try
                {
                    CNSDB2Constraint constraint;
                    constraint = new CNSDB2Constraint();

                    // The referenced schema falls back to this database's own name when
                    // reftabschema is null.
                    InitEntity(constraint, (string)dr["constname"]);

                    CNSDB2Table tParent;
                    tParent = (CNSDB2Table)this.Tables[(string)dr["tabname"]];
                    constraint.Parent = tParent;

                    constraint.ConstraintType = SQLObject.ForeignKey;

                    if (dr["reftabschema"] != DBNull.Value)
                    {
                        constraint.RefTableSchemaName = dr["reftabschema"].ToString();
                    }
                    else
                    {
                        constraint.RefTableSchemaName = this.Name;
                    }
                    constraint.RefTableName = (string)dr["reftabname"];
                    constraint.Enforced = (string)dr["enforced"] == "Y";

                    // deleterule A gives NoAction, C gives Cascade and S gives SetNull. Every
                    // other code falls to Restrict.
                    if ((string)dr["deleterule"] == "A")
                        constraint.fkOnDelete = ForeignKeyOnDelete.NoAction;
                    else if ((string)dr["deleterule"] == "C")
                        constraint.fkOnDelete = ForeignKeyOnDelete.Cascade;
                    else if ((string)dr["deleterule"] == "S")
                        constraint.fkOnDelete = ForeignKeyOnDelete.SetNull;
                    else
                        constraint.fkOnDelete = ForeignKeyOnDelete.Restrict;

                    // On zOS, EnableQueryOpt is always true and the update rule is always
                    // NoAction. Each column pair is a separate row with refcolname and colname.
                    // Like the zOS index rows, colcount consecutive rows are consumed, and each
                    // child column is looked up in this table and marked IsInForeignKey.
                    if (bZIsServerOs)
                    {
                        constraint.EnableQueryOpt = true;
                        constraint.fkOnUpdate = ForeignKeyOnUpdate.NoAction;
                        int totalColumns = (short)dr["colcount"];
                        do
                        {
                            string parentColName = (string)dr["refcolname"];
                            constraint.RefColumns.Add(parentColName);

                            CNSDB2Column parentColumn = (CNSDB2Column)tParent.Columns[parentColName];

                            parentColName = (string)dr["colname"];
                            CNSDB2Column childColumn = (CNSDB2Column)tParent.Columns[parentColName];
                            childColumn.IsInForeignKey = true;
                            constraint.Columns.Add(childColumn);

                            totalColumns--;

                            if (totalColumns == 0)
                            {
                                break;
                            }
                            else
                            {
                                j += 1;
                                dr = dt.Rows[j];
                            }
                        }
                            while (true);
                    }
                    else
                    {
                        // On LUW, enablequeryopt "Y" turns query optimization on. updaterule A
                        // gives NoAction and anything else gives Restrict.
                        constraint.EnableQueryOpt = (string)dr["enablequeryopt"] == "Y";

                        if ((string)dr["updaterule"] == "A")
                            constraint.fkOnUpdate = ForeignKeyOnUpdate.NoAction;
                        else
                            constraint.fkOnUpdate = ForeignKeyOnUpdate.Restrict;

                        constraint.ConstraintType = SQLObject.ForeignKey;

                        // pk_colnames is a space-separated list of referenced column names. A '\n'
                        // is appended after each trim so IndexOfAny always finds a terminator, and
                        // the loop stops when only that sentinel is left. Trace for " A B ": "A
                        // B\n" yields "A", then "B\n" yields "B", then "\n" ends the loop. An
                        // empty or blank value adds no columns.
                        string strPK_ColNames = (string)dr["pk_colnames"];
                        strPK_ColNames = strPK_ColNames.Trim();
                        strPK_ColNames = strPK_ColNames + '\n';
                        while (strPK_ColNames != "\n")
                        {
                            string strColName = strPK_ColNames.Substring(0, strPK_ColNames.IndexOfAny(new char[] { ' ', '\0', '\n' }));
                            constraint.RefColumns.Add(strColName);

                            strPK_ColNames = strPK_ColNames.Substring(strColName.Length);
                            strPK_ColNames = strPK_ColNames.Trim();
                            strPK_ColNames = strPK_ColNames + '\n';
                        }
                        // fk_colnames is parsed the same way, but each name must resolve to a
                        // column of this table. A missing name gives null, the property assignment
                        // throws, and the whole row is skipped.
                        string strFK_ColNames = (string)dr["fk_colnames"];
                        strFK_ColNames = strFK_ColNames.Trim();
                        strFK_ColNames = strFK_ColNames + '\n';
                        while (strFK_ColNames != "\n")
                        {
                            string strColName = strFK_ColNames.Substring(0, strFK_ColNames.IndexOfAny(new char[] { ' ', '\0', '\n' }));
                            CNSDB2Column cd2c = (CNSDB2Column)tParent.Columns[strColName];
                            cd2c.IsInForeignKey = true;
                            constraint.Columns.Add(cd2c);

                            strFK_ColNames = strFK_ColNames.Substring(strColName.Length);
                            strFK_ColNames = strFK_ColNames.Trim();
                            strFK_ColNames = strFK_ColNames + '\n';
                        }
                    }
                    // Unlike primary and unique keys, foreign keys are added without checking
                    // whether the table already has that name.
                    tParent.Constraints.Add(constraint);
                }
                catch (Exception Exc)
                {
                    Settings.LogWarning(Settings.Log__ExtractionError);
                    Settings.LogDataRow(dr);
                    Settings.LogException(Exc);
                }
            }

            plProgress.CurrentIndex += 1;

            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Foreign_Keys"));
            Settings.LogInfo(Settings.Log__ExtractingForeign_Keys);
            // Triggers attach to the table named in TABNAME and are read only after tables exist.
            // Enabled is always true on zOS, and on LUW only when VALID is "Y".
            dt = dsDatabase.Tables[SQLDataTables.Triggers.ToString()];
            if (dt != null)
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    DataRow dr = dt.Rows[j];
                    try
                    {
                        CNSDB2Trigger trigger;
                        trigger = new CNSDB2Trigger();

                        InitEntity(trigger, (string)dr["TRIGNAME"]);

                        trigger.Text = (string)dr["TEXT"];

                        trigger.Parent = m_itreecollTables[(string)dr["TABNAME"]];

                        ((CNSDB2Table)trigger.Parent).Triggers.Add(trigger);
                        trigger.Enabled = bZIsServerOs || (string)dr["VALID"] == "Y";
                    }
                    catch (Exception Exc)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(dr);
                        Settings.LogException(Exc);
                    }
                }

            // This final step brings the combined progress increments of both methods to 100.
            plProgress.CurrentIndex += 1;
        }

        /// <summary>
        /// Maps zOS column type names, spelled as the catalog abbreviates them (TIMESTMP, LONGVAR,
        /// VARBIN, VARG, LONGVARG), to CNSDB2DataType by exact, case-sensitive match. FLOAT maps to
        /// Real. Any other name returns Reference, the same fallback the numeric type-code switch
        /// uses.
        /// </summary>
        private CNSDB2DataType ZOSColTypeToDatatype(string colType)
        {
            switch (colType)
            {
                case "SMALLINT":
                    return CNSDB2DataType.Smallint;
                case "INTEGER":
                    return CNSDB2DataType.Integer;
                case "BIGINT":
                    return CNSDB2DataType.Bigint;
                case "FLOAT":
                    return CNSDB2DataType.Real;
                case "DECIMAL":
                    return CNSDB2DataType.Decimal;
                case "DECFLOAT":
                    return CNSDB2DataType.Decfloat;
                case "DATE":
                    return CNSDB2DataType.Date;
                case "TIME":
                    return CNSDB2DataType.Time;
                case "TIMESTMP":
                    return CNSDB2DataType.Timestamp;
                case "CHAR":
                    return CNSDB2DataType.Character;
                case "VARCHAR":
                    return CNSDB2DataType.Varchar;
                case "LONGVAR":
                    return CNSDB2DataType.Long_varchar;
                case "CLOB":
                    return CNSDB2DataType.Clob;
                case "DBCLOB":
                    return CNSDB2DataType.DBClob;
                case "BLOB":
                    return CNSDB2DataType.Blob;
                case "BINARY":
                    return CNSDB2DataType.Binary;
                case "VARBIN":
                    return CNSDB2DataType.VarBinary;
                case "XML":
                    return CNSDB2DataType.Xml;
                case "GRAPHIC":
                    return CNSDB2DataType.Graphic;
                case "VARG":
                    return CNSDB2DataType.Vargraphic;
                case "LONGVARG":
                    return CNSDB2DataType.Long_vargraphic;
                case "ROWID":
                    return CNSDB2DataType.RowID;
                default:
                    return CNSDB2DataType.Reference;
            }
        }
        #endregion
    }
}
