/*
 * Reads the schema of one SQL Server database into an object model for comparison, in two passes.
 * FillDBDataSet runs a series of catalog queries and stores each result as a named table in a
 * DataSet. Each query uses either the older system tables or the newer catalog views, chosen by
 * server major version and compatibility level, and can be narrowed to a list of owner and name
 * pairs. That method also records compatibility level, case sensitivity and read time, and lifts
 * the query governor cost limit while it reads, restoring the limit afterwards. FillDBModel then
 * walks those tables in dependency order, building owners, then tables and views keyed by
 * owner-qualified name, then columns, indexes, foreign keys and triggers attached to parents found
 * by those keys.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;
using System.Collections.Generic;
using Quest.DataCompare.PL.Helpers;
using System.Threading;

namespace Quest.DataCompare.PLMSSQL
{
    /// <summary>
    /// SQL Server implementation of the Database base class. Its two protected overrides share
    /// state through CompatibilityLevel, ServerCaseSensitive, ServerVersion and the cached
    /// user-type dictionary, so FillDBModel depends on values set by FillDBDataSet on the same
    /// instance.
    /// </summary>
    public class MSSQLDatabase : Quest.DataCompare.PL.Database
    {
        /// <summary>
        /// Compatibility level read from the database row in FillDBDataSet. At 90 and above, both
        /// passes look up owners among schemas instead of users and read the schema and DDL trigger
        /// tables.
        /// </summary>
        private byte m_nCompatibilityLevel;
        /// <summary>
        /// True when the database collation treats 'A' and 'a' as different; set once per read from
        /// the parameters query and logged.
        /// </summary>
        private bool m_ServerCaseSensitive;

        /// <summary>
        /// Builds the raw DataSet named "DB", one table per object kind, for FillDBModel to
        /// consume. Any failure inside the main block restores the cost limit, closes the
        /// connection and rethrows, so no partial DataSet is returned.
        /// </summary>
        protected override System.Data.DataSet FillDBDataSet(Quest.DataCompare.PL.Progress.ICommandProgress plProgress, List<Quest.DataCompare.PL.DatabaseObject> ObjectList)
        {
            // Builds an OR-ed list of owner and name conditions with {0} and {1} placeholders,
            // filled later by String.Format with each query's own owner expression and name
            // column. Example: items (dbo, Orders) and (sales, O'Brien) give "( ( {0} = 'dbo' AND
            // {1} = 'Orders') OR ( {0} = 'sales' AND {1} = 'O''Brien')) ". A null or empty list
            // leaves the string empty, and every query then reads all objects.
            string sObjectFilter = String.Empty; ;
            if (ObjectList!=null && ObjectList.Count > 0)
            {
                sObjectFilter += "(";
                // Stays false only for the first item, so every later condition is preceded by "
                // OR ".
                bool bOr = false;
                foreach (var objectItem in ObjectList)
                {
                    if (bOr)
                    {
                        sObjectFilter += " OR ";
                    }

                    // Single quotes are doubled because the names are placed inside SQL string
                    // literals; DatabaseName supplies the owner part of the condition.
                    string owner = objectItem.DatabaseName.Replace("'", "''");
                    string objectName = objectItem.ObjectName.Replace("'", "''");
                    sObjectFilter += @" ( {0} = '" + owner + @"' AND {1} = '" + objectName + @"')";

                    bOr = true;
                }

                sObjectFilter += ") ";
            }
            
            string sSQLString;
            DataSet dsDatabase = new DataSet("DB");
            DataTable dM;
            // Cleared so that getUserType reloads the user-defined type list during this read
            // rather than reusing rows cached by an earlier one.
            dUserDefinedTypes = null;
            Settings.LogInfo(Settings.Log__ReadingStarted);
            Settings.LogInfo(">>> " + Parent.NameQuoted + '.' + NameQuoted + " <<<");

            #region Disabling or Incrementing QUERY GOVERNOR COST LIMIT value to execute extended queries
            // Stays 0 when the server is Azure or the configuration query fails; restoreCostLimit
            // then sends nothing back to the server.
            int serverThreshold = 0;
            if (!IsAzure)
            {
                try
                {
                    // One batch reads the current configuration value as serverthreshold and then
                    // sets the query governor cost limit to 0 so the long catalog queries below
                    // are not refused. The value read here is what restoreCostLimit writes back as
                    // the limit once reading ends.
                    string getServerThreshold = " SELECT [value] as serverthreshold FROM master..syscurconfigs WHERE config = 1545 " +
                                           " EXEC sp_configure 'query governor cost limit', '0' " +
                                           " RECONFIGURE WITH OVERRIDE ";
                    DataTable dataTable = Connection.ExecuteQuery(getServerThreshold);
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        // Only the first row is read; an empty or null result leaves
                        // serverThreshold at 0.
                        serverThreshold = Convert.ToInt32(dataTable.Rows[0]["serverthreshold"]);
                    }
                }
                catch
                {
                    // A failure here is only logged as a warning; loading continues with
                    // serverThreshold at 0.
                    Settings.LogWarning("Database " + NameQuoted + ". \"sp_configure 'query governor cost limit'\" was failed");
                }
            }
            #endregion

            #region Fill dsDatabase with loaded objects

            // Each query below adds one table to dsDatabase under a SQLDataTables name, and
            // FillDBModel later fetches the tables by those same names.
            try
            {
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Connecting"));

                Settings.LogInfo(Settings.Log__ReadingServerParameters);

                string sVersion = string.Empty;
                sSQLString = " SELECT SERVERPROPERTY('productversion') ";

                // The first cell holds the product version string; the cast assumes the query
                // returns at least one row.
                dM = Connection.ExecuteQuery(sSQLString);
                sVersion = (string)dM.Rows[0][0];
                // ServerVersion.Major, which every version branch below tests, is taken from this
                // version string.
                ServerVersion.Value = sVersion;

                // Major version 10 and above reads sys.databases; older servers read
                // master..sysdatabases, where the level column is cmptlevel. Both forms return
                // read time, level and the case test in the same column order.
                if (ServerVersion.Major >= 10)
                {
                    sSQLString = " SELECT getdate() AS readtime, " +
                                 " db.compatibility_level, " +
                                 " CONVERT (bit, (CASE WHEN (N'A' != N'a') THEN 1 ELSE 0 END)) AS casesensitive " +
                                 " FROM sys.databases db " +
                                 " WHERE db.name = N'" + Name.Replace("'", "''") + "' ";
                }
                else
                {
                    sSQLString = " SELECT getdate() AS readtime, " +
                                " db.cmptlevel, " +
                                " CONVERT (bit, (CASE WHEN (N'A' != N'a') THEN 1 ELSE 0 END)) AS casesensitive " +
                                " FROM master..sysdatabases db " +
                                " WHERE db.name = N'" + Name.Replace("'", "''") + "' ";
                }

                // The result is kept in the DataSet as DB_Parameters as well as being read into
                // properties here.
                dM = Connection.ExecuteQuery(sSQLString);
                dM.TableName = SQLDataTables.DB_Parameters.ToString();
                dsDatabase.Tables.Add(dM);

                // Cells are read by position 0, 1 and 2, matching readtime, the level column and
                // casesensitive in either query form.
                ReadTime = (DateTime)dM.Rows[0][0];
                CompatibilityLevel = (byte)dM.Rows[0][1];
                // The casesensitive column compares N'A' with N'a' under the database collation,
                // so it is 1 only when that collation tells the two apart.
                ServerCaseSensitive = (bool)dM.Rows[0][2];
                // Below 65 loading stops; the throw is caught by the catch at the end of this
                // block, which restores the cost limit, disconnects, logs and rethrows.
                if (CompatibilityLevel < 65)
                {
                    throw new Exception("Database compatibility level is " + CompatibilityLevel +
                                        ".\r\nCannot compare databases with compatibility level less than 65");
                }

                Settings.LogInfo(String.Format(ResStrHelper.GetResString("Log_Server_Version"), ServerVersion.Value));
                Settings.LogInfo(">>>DB parameters: Compatibility level is " + CompatibilityLevel);
                Settings.LogInfo(">>>DB parameters: Case Sensitive is " + ServerCaseSensitive);

                // Owner function used by the index, foreign key and trigger filters, applied to
                // each query's uid column: SCHEMA_NAME for level 90 and above, USER_NAME below.
                // Example: level 100 turns the index filter owner into " SCHEMA_NAME(o.uid)".
                string sCompatSchemaColumn = CompatibilityLevel >= 90 ? " SCHEMA_NAME" : " USER_NAME";
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Users"));
                plProgress.CurrentStep = 2;
                Settings.LogInfo(Settings.Log__ReadingUsers);

                // Both forms keep logins that are not aliased and have database access, plus every
                // SQL user, sorted by name. Only the older form also joins the login name from
                // master.dbo.syslogins.
                if (ServerVersion.Major >= 9)
                {
                    sSQLString = "SELECT u.name,\r\n" +
                                 "CONVERT(bit, u.isntuser) AS [isntuser], \r\n" +
                                 "CONVERT(bit, u.issqluser) AS [issqluser],\r\n" +
                                 "CONVERT(bit, u.hasdbaccess) AS [hasdbaccess]\r\n" +
    @"
FROM sysusers u 
WHERE (u.islogin = 1 and u.isaliased = 0 and u.hasdbaccess = 1) OR issqluser = 1
ORDER BY u.name";
                }
                else
                {
                    sSQLString = @"
SELECT u.name,
l.loginname, 
CONVERT(bit, u.isntuser) AS [isntuser], 
CONVERT(bit, u.issqluser) AS [issqluser],
CONVERT(bit, u.hasdbaccess) AS [hasdbaccess]

FROM sysusers u 
LEFT OUTER JOIN master.dbo.syslogins l ON l.sid = u.sid 
WHERE (u.islogin = 1 and u.isaliased = 0 and u.hasdbaccess = 1) OR issqluser = 1
ORDER BY u.name";
                }

                dM = Connection.ExecuteQuery(sSQLString);
                dM.TableName = SQLDataTables.DB_Users.ToString();
                dsDatabase.Tables.Add(dM);

                // Schemas are read only at level 90 and above; otherwise DB_Schemas is absent from
                // the DataSet, and FillDBModel finds no table and skips that stage.
                if (CompatibilityLevel >= 90)
                {
                    plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Schemas"));
                    plProgress.CurrentStep = 15;
                    Settings.LogInfo(Settings.Log__ReadingSchemas);
                    sSQLString = @"
SELECT s.name,
USER_NAME(s.principal_id) AS [principal] 
FROM sys.schemas s";

                    dM = Connection.ExecuteQuery(sSQLString);
                    dM.TableName = SQLDataTables.DB_Schemas.ToString();
                    dsDatabase.Tables.Add(dM);
                }

                // CurrentIndex grows by 80 across this method and by 20 more in FillDBModel, 100
                // in all on a full run. CurrentStep is set before each stage and the caption names
                // the stage being read.
                plProgress.CurrentIndex += 2;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Tables"));
                plProgress.CurrentStep = 10;
                Settings.LogInfo(Settings.Log__ReadingTables);

                
                // The newer form ends its WHERE with 1=1 so each optional clause can be appended
                // with a leading AND. Without ShowSystemObjects only user tables that are not
                // shipped with the server are kept.
                if (ServerVersion.Major >= 9)
                {
                    sSQLString = @"SELECT DISTINCT t.name,
   SCHEMA_NAME(t.schema_id) AS [owner]
FROM sys.tables t WHERE 1=1";
                    if (!Settings.ShowSystemObjects)
                    {
                        sSQLString += " AND t.type = 'U' AND t.is_ms_shipped = 0";
                    }

                    if (!string.IsNullOrEmpty(sObjectFilter))
                    {
                        // Example: with one item (dbo, Orders) this appends " AND ( (
                        // SCHEMA_NAME(t.schema_id) = 'dbo' AND t.name = 'Orders')) ".
                        sSQLString += " AND" + String.Format(sObjectFilter, "SCHEMA_NAME(t.schema_id)", "t.name");
                    }
                }
                else
                {
                    // Excludes fake tables always, and shipped tables unless ShowSystemObjects is
                    // set.
                    sSQLString = @"SELECT DISTINCT o.name,
USER_NAME(o.uid) AS [owner]
FROM sysobjects o
WHERE OBJECTPROPERTY(o.id, N'IsTable')=1
AND OBJECTPROPERTY(o.id, N'TableIsFake')=0";

                    if (!Settings.ShowSystemObjects)
                    {
                        sSQLString += " AND OBJECTPROPERTY(o.id, N'IsMSShipped')=0";
                    }

                    if (!string.IsNullOrEmpty(sObjectFilter))
                    {
                        sSQLString += " AND" + String.Format(sObjectFilter, "USER_NAME(o.uid)", "o.name"); 
                    }
                }

                dM = Connection.ExecuteQuery(sSQLString);
                dM.TableName = SQLDataTables.DB_Tables.ToString();
                dsDatabase.Tables.Add(dM);
                plProgress.CurrentIndex += 12;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Views"));
                plProgress.CurrentStep = 8;
                Settings.LogInfo(Settings.Log__ReadingViews);
               
                // The newer form reads sys.all_objects, so system views are included unless the
                // object_id > 0 test is added. The left join to dbo.sysobjects can leave owner
                // null, which FillDBModel maps to the sys schema.
                if (ServerVersion.Major >= 9)
                {
                    sSQLString = @"
SELECT 
o.name,
SCHEMA_NAME(o2.uid) AS [owner]
from sys.all_objects o 
LEFT OUTER JOIN dbo.sysobjects o2 ON o2.id = o.object_id
where o.type='V'";

                    if (!Settings.ShowSystemObjects)
                    {
                        sSQLString += " AND o.object_id > 0";
                    }
                    if (!string.IsNullOrEmpty(sObjectFilter))
                    {
                        sSQLString += " AND" + String.Format(sObjectFilter, "SCHEMA_NAME(o2.uid)", "o.name");
                    }
                }
                else
                {
                    // The older form joins sysusers to the owner uid and keeps objects that
                    // OBJECTPROPERTY reports as views.
                    sSQLString = @"
SELECT
o.name,
USER_NAME(o.uid) AS [owner]
FROM sysobjects o
INNER JOIN sysusers u ON u.uid=o.uid
WHERE
OBJECTPROPERTY(o.id, N'IsView')=1";

                    if (!Settings.ShowSystemObjects)
                    {
                        sSQLString += " AND OBJECTPROPERTY(o.id, N'IsMSShipped')=0";
                    }

                    if (!string.IsNullOrEmpty(sObjectFilter))
                    {
                        sSQLString += " AND" + String.Format(sObjectFilter, "USER_NAME(o.uid)", "o.name");
                    }
                }

                // Stored as DB_Views; FillDBModel reads name and owner from each row.
                dM = Connection.ExecuteQuery(sSQLString);
                dM.TableName = SQLDataTables.DB_Views.ToString();
                dsDatabase.Tables.Add(dM);
                plProgress.CurrentIndex += 6;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Columns"));
                plProgress.CurrentStep = 29;
                Settings.LogInfo(Settings.Log__ReadingColumns);
                
                // Reads the columns of tables and views along with type, size, nullability,
                // identity, default text and computed flag. The newer form's WHERE opens an outer
                // parenthesis that stays open while the optional filter and shipped-object test
                // are appended.
                if (ServerVersion.Major >= 9)
                {
                    // For system type ids 231 and 239, max_length is halved unless it is -1; a
                    // max_length of 100 yields a length of 50, and -1 stays -1. Other types keep
                    // max_length as it is.
                    sSQLString = @"
SELECT 
c.object_id,
c.name, 
c.column_id as [colid],
o1.name as [parent],  
o1.type, 
c.precision, 
c.scale, 
c.is_nullable as [nullable], 
st.user_type_id as [xusertype], 
st.name as [xusertypename],
c.system_type_id as [xtype], 
c.is_identity as [identity],
SCHEMA_NAME(o2.uid) AS [parentowner],
constr.definition AS [defaulttext],
CONVERT(bit, ISNULL(COLUMNPROPERTY(c.object_id, c.name, N'IsComputed'), 0)) AS [iscomputed],
CONVERT(bit, OBJECTPROPERTY(o1.object_id, N'IsTable')) AS [istable],
CONVERT(bit, OBJECTPROPERTY(o1.object_id, N'IsView')) AS [isview],
CAST(
  case when (c.system_type_id in (231, 239)) and (c.max_length <> -1)
       then c.max_length / 2
       else c.max_length
  end AS int
) AS [length]

FROM sys.all_columns c
INNER JOIN sys.all_objects o1 ON o1.object_id = c.object_id
LEFT OUTER JOIN sys.types st ON st.user_type_id = c.user_type_id
LEFT OUTER JOIN dbo.sysobjects o2 ON o2.id = c.object_id
LEFT OUTER JOIN sys.default_constraints constr 
  ON constr.parent_object_id = c.object_id AND constr.parent_column_id = c.column_id

WHERE 
((o1.type='U' OR o1.type='V')AND
((OBJECTPROPERTY(o1.object_id, N'IsTable') = 1			
AND OBJECTPROPERTY(o1.object_id, N'TableIsFake') = 0)		
OR OBJECTPROPERTY(o1.object_id, N'IsView') = 1				
OR OBJECTPROPERTY(o1.object_id, N'IsProcedure') = 1		
OR OBJECTPROPERTY(o1.object_id, N'IsReplProc') = 1
OR OBJECTPROPERTY(o1.object_id, N'IsScalarFunction') = 1		
OR OBJECTPROPERTY(o1.object_id, N'IsInlineFunction') = 1		
OR OBJECTPROPERTY(o1.object_id, N'IsTableFunction') = 1)";
                    // Placeholders are filled with SCHEMA_NAME of the sysobjects uid and the
                    // object name from sys.all_objects.
                    if (!string.IsNullOrEmpty(sObjectFilter))
                    {
                        sSQLString += " AND" + String.Format(sObjectFilter, "SCHEMA_NAME(o2.uid)", "o1.name");
                    }

                    if (!Settings.ShowSystemObjects)
                    {
                        sSQLString += " AND o1.is_ms_shipped = 0";
                    }
 
                    // Closes the outer parenthesis opened after WHERE, once the filter and the
                    // shipped test are inside it.
                    sSQLString += ")";
                }
                else
                {
                    // {0} receives the shipped-object test inside the table branch only. Empty
                    // column names come back as a single space, and for the listed xtype ids the
                    // length is taken from prec instead of length.
                    sSQLString = string.Format(@"
SELECT o1.name AS [parent],
USER_NAME(o1.uid) AS [parentowner],
CASE WHEN c.name = '' THEN ' ' ELSE c.name END AS [name],
c.colid,
c.xusertype,
st.name as [xusertypename],
c.xtype,
CAST(
  case when (c.xtype in (175, 167, 173, 165, 239, 231))
       then c.prec
       else c.length
  end AS int
) AS [length],
ISNULL(COLUMNPROPERTY(c.id, c.name, N'Precision'), 0) AS [precision],
ISNULL(COLUMNPROPERTY(c.id, c.name, N'Scale'), 0) AS [scale],
CONVERT(bit, ISNULL(COLUMNPROPERTY(c.id, c.name, N'AllowsNull'), 0)) AS [nullable],
CONVERT(bit, ISNULL(COLUMNPROPERTY(c.id, c.name, N'IsIdentity'), 0)) AS [identity],
com1.text AS [defaulttext],
CONVERT(bit, ISNULL(COLUMNPROPERTY(c.id, c.name, N'IsComputed'), 0)) AS [iscomputed],
CONVERT(bit, OBJECTPROPERTY(o1.id, N'IsTable')) AS [istable],
CONVERT(bit, OBJECTPROPERTY(o1.id, N'IsView')) AS [isview]

FROM dbo.syscolumns c
INNER JOIN dbo.sysobjects o1 ON o1.id = c.id
LEFT OUTER JOIN dbo.systypes st ON c.xusertype = st.xusertype
LEFT OUTER JOIN dbo.sysobjects o2 ON o2.id = c.cdefault
LEFT OUTER JOIN dbo.sysobjects o3 ON o3.id = c.domain
LEFT OUTER JOIN dbo.syscomments com1 ON com1.id = c.cdefault

WHERE ((OBJECTPROPERTY(o1.id, N'IsTable') = 1			
AND OBJECTPROPERTY(o1.id, N'TableIsFake') = 0
{0})
OR OBJECTPROPERTY(o1.id, N'IsView') = 1				
OR OBJECTPROPERTY(o1.id, N'IsProcedure') = 1		
OR OBJECTPROPERTY(o1.id, N'IsReplProc') = 1
OR OBJECTPROPERTY(o1.id, N'IsScalarFunction') = 1		
OR OBJECTPROPERTY(o1.id, N'IsInlineFunction') = 1		
OR OBJECTPROPERTY(o1.id, N'IsTableFunction') = 1",
 Settings.ShowSystemObjects  ? "" :" AND OBJECTPROPERTY(o1.id, N'IsMSShipped')=0");

                    // Both branches close the outer parenthesis left open after WHERE, the first
                    // after adding the filter, so ORDER BY lands outside it.
                    if (!string.IsNullOrEmpty(sObjectFilter))
                    {
                        sSQLString += " AND" + String.Format(sObjectFilter, "USER_NAME(o1.uid)", "o1.name") + ")";
                    }
                    else
                    {
                        sSQLString += ") ";
                    }

                    // Rows come out grouped by object and in column order within each object.
                    sSQLString += "ORDER BY o1.id, c.colorder";
                }
                
                dM = Connection.ExecuteQuery(sSQLString);
                dM.TableName = SQLDataTables.DB_Columns.ToString();
                dsDatabase.Tables.Add(dM);
                // Columns carry the largest progress share, 40 of the 80 this method adds.
                plProgress.CurrentIndex += 40;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Indexes"));
                plProgress.CurrentStep = 28;
                Settings.LogInfo(Settings.Log__ReadingIndexes);

                // One row per index key or included column. {0} adds the filter definition as
                // Filter only on major version 10 and above; {1} and {2} add the Filegroup column
                // and its sys.data_spaces join only off Azure. Statistics and hypothetical indexes
                // are excluded, and a fill factor of 0 is reported as 100.
                if (ServerVersion.Major >= 9)
                {
                    sSQLString = String.Format(@"
SELECT o.name AS parent,
SCHEMA_NAME(o.uid) AS parentowner,
i.name,
c.name AS [column],
CONVERT(bit,INDEXPROPERTY(i.object_id, i.name, 'IsUnique')) AS [unique],
CONVERT(bit, INDEXPROPERTY(i.object_id, i.name, N'IsClustered')) AS [clustered],
CONVERT(bit, OBJECTPROPERTY(i.object_id, N'IsTable')) AS [istable],
CONVERT(bit, OBJECTPROPERTY(i.object_id, N'IsView')) AS [isview],
CAST(INDEXPROPERTY(i.object_id, i.name, N'IsPadIndex') AS bit) AS [PadIndex],
	CASE when(i.fill_factor = 0) then 100 else i.fill_factor end AS [FillFactor],
	i.ignore_dup_key AS [IgnoreDuplKeys],
	s.no_recompute AS [StatsNorecompute],
  CONVERT(bit, CASE WHEN i.allow_page_locks = 1 THEN 0 ELSE 1 END) AS [DisallowPageLocks],
	CONVERT(bit, CASE WHEN i.allow_row_locks = 1 THEN 0 ELSE 1 END) AS [DisallowRowLocks],
 {0} 
{1}
ik.is_descending_key as [desc],
ik.is_included_column as [IsIncluded],
i.is_unique_constraint as [isUniqueKey],
i.is_primary_key as [isPrimaryKey]
FROM sys.indexes i
INNER JOIN sys.index_columns ik ON ik.object_id = i.object_id AND ik.index_id = i.index_id
INNER JOIN syscolumns c ON c.colid = ik.column_id AND c.id = i.object_id
INNER JOIN sysobjects o ON o.id = i.object_id
INNER JOIN sys.stats s ON s.stats_id = i.index_id AND s.object_id = i.object_id
{2}

WHERE ((OBJECTPROPERTY(o.id, N'IsTable')=1		
AND OBJECTPROPERTY(o.id, N'TableIsFake')=0)	
OR OBJECTPROPERTY(o.id, N'IsView')=1)		
AND INDEXPROPERTY(i.object_id, i.name, N'IsStatistics') = 0
AND INDEXPROPERTY(i.object_id, i.name, N'IsHypothetical') = 0
",
ServerVersion.Major >= 10 ? "COALESCE (i.filter_definition, '') as [Filter]," : string.Empty,
IsAzure ? string.Empty : 
" \tCASE WHEN N'FG' COLLATE database_default = dsi.type COLLATE database_default\r\n\tTHEN dsi.name ELSE N'' END COLLATE database_default AS [Filegroup],",
IsAzure ? string.Empty : "INNER JOIN sys.data_spaces AS dsi ON dsi.data_space_id = i.data_space_id");
                }
                else
                {
                    // The older form takes flags from INDEXPROPERTY and from bit tests on
                    // sysindexes.status; the filegroup comes from a left join to sysfilegroups and
                    // may be null.
                    sSQLString = @"
SELECT o.name AS parent,
USER_NAME(o.uid) AS parentowner,
i.name,
c.name AS [column],
CONVERT(bit,INDEXPROPERTY(i.id, i.name, 'IsUnique')) AS [unique],
CONVERT(bit, INDEXPROPERTY(i.id, i.name, N'IsClustered')) AS [clustered],
CONVERT(bit, OBJECTPROPERTY(i.id, N'IsTable')) AS [istable],
CONVERT(bit, OBJECTPROPERTY(i.id, N'IsView')) AS [isview],
 CONVERT(bit, INDEXPROPERTY(i.id, i.name, N'IsPadIndex')) AS [PadIndex], 
CASE when(INDEXPROPERTY(o.id, i.name, 'IndexFillFactor') = 0) then 100 else INDEXPROPERTY(o.id, i.name, 'IndexFillFactor') end AS [FillFactor],
CONVERT(bit, CASE WHEN (i.status & 0x01)=0 THEN 0 ELSE 1 END) AS [IgnoreDuplKeys],
CONVERT(bit, CASE WHEN (i.status & 0x1000000)=0 THEN 0 ELSE 1 END) AS [StatsNorecompute],
CAST(INDEXKEY_PROPERTY(ik.id, ik.indid, ik.keyno, N'IsDescending') AS bit) AS [desc],
fg.groupname AS [Filegroup],
CONVERT(bit, i.status & 4096) AS [isUniqueKey],
CONVERT(bit, i.status & 2048) AS [isPrimaryKey],
CAST(INDEXPROPERTY(i.id, i.name, N'IsPageLockDisallowed') AS bit) AS [DisallowPageLocks],
CAST(INDEXPROPERTY(i.id, i.name, N'IsRowLockDisallowed') AS bit) AS [DisallowRowLocks],
CAST(INDEXPROPERTY(i.id, i.name, N'IsDisabled') AS bit) AS [Disabled]  
FROM sysindexes i
INNER JOIN sysindexkeys ik ON ik.id = i.id AND ik.indid = i.indid
INNER JOIN syscolumns c ON c.colid = ik.colid AND c.id = i.id
INNER JOIN sysobjects o ON o.id = i.id
LEFT OUTER JOIN sysfilegroups fg ON fg.groupid = i.groupid

WHERE ((OBJECTPROPERTY(o.id, N'IsTable')=1		
AND OBJECTPROPERTY(o.id, N'TableIsFake')=0)	
OR OBJECTPROPERTY(o.id, N'IsView')=1)		

AND INDEXPROPERTY(i.id, i.name, N'IsStatistics') = 0
AND INDEXPROPERTY(i.id, i.name, N'IsHypothetical') = 0
";
                }

                // The filter is applied to the parent object, using the owner function chosen by
                // compatibility level.
                if (!string.IsNullOrEmpty(sObjectFilter))
                {
                    sSQLString += " AND" + String.Format(sObjectFilter, sCompatSchemaColumn + "(o.uid)", "o.name");;
                }

                // Ordering by object, index and key position keeps each index's rows together, so
                // FillDBModel adds columns to each index in key order.
                if (ServerVersion.Major >= 9)
                {
                    sSQLString += " ORDER BY o.id, i.index_id, ik.key_ordinal";
                }
                else
                {
                    sSQLString += " ORDER BY o.id, i.indid, ik.keyno";
                }
                
                dM = Connection.ExecuteQuery(sSQLString);
                dM.TableName = SQLDataTables.DB_Indexes.ToString();
                dsDatabase.Tables.Add(dM);
                plProgress.CurrentIndex += 12;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_ForeignKeys"));
                plProgress.CurrentStep = 33;
                Settings.LogInfo(Settings.Log__ReadingForeignKeys);
                
                // One row per column pair of each foreign key: referencing table and owner,
                // constraint name, referenced table and owner, the two column names and the
                // disabled flag.
                if (ServerVersion.Major >= 9)
                {
                    sSQLString = @"
SELECT o1.name AS [parent],
 SCHEMA_NAME(o1.uid) AS [parentowner],
o.name,
o2.name AS [reftablename],
 SCHEMA_NAME(o2.uid) AS [reftableowner],
c1.name AS [column],
c2.name AS [refcolumn],
CONVERT(bit, OBJECTPROPERTY(constraint_object_id, 'CnstIsDisabled')) AS [disabled]

FROM sys.foreign_key_columns  fk
INNER JOIN sysobjects o ON o.id = fk.constraint_object_id
INNER JOIN sysobjects o1 ON o1.id = fk.parent_object_id
INNER JOIN sysobjects o2 ON o2.id = fk.referenced_object_id
INNER JOIN syscolumns c1 ON c1.colid = fk.parent_column_id AND c1.id = fk.parent_object_id
INNER JOIN syscolumns c2 ON c2.colid = fk.referenced_column_id AND c2.id = fk.referenced_object_id 
";
                }
                else
                {
                    sSQLString = @"
SELECT o1.name AS [parent],
USER_NAME(o1.uid) AS [parentowner],
o.name,
o2.name AS [reftablename],
USER_NAME(o2.uid) AS [reftableowner],
c1.name AS [column],
c2.name AS [refcolumn],
CONVERT(bit, OBJECTPROPERTY(constid, 'CnstIsDisabled')) AS [disabled]

FROM sysforeignkeys fk
INNER JOIN sysobjects o ON o.id = fk.constid
INNER JOIN sysobjects o1 ON o1.id = fk.fkeyid
INNER JOIN sysobjects o2 ON o2.id = fk.rkeyid
INNER JOIN syscolumns c1 ON c1.colid = fk.fkey AND c1.id = fk.fkeyid
INNER JOIN syscolumns c2 ON c2.colid = fk.rkey AND c2.id = fk.rkeyid";
                }

                // The filter is applied to the referencing table o1.
                if (!string.IsNullOrEmpty(sObjectFilter))
                {
                    sSQLString += " AND" + String.Format(sObjectFilter, sCompatSchemaColumn + "(o1.uid)", "o1.name");;
                }

                // Rows are ordered by constraint and then by column position within it.
                if (ServerVersion.Major >= 9)
                {
                    sSQLString += "ORDER BY o.id, fk.constraint_column_id";
                }
                else
                {
                    sSQLString += " ORDER BY o.id, fk.keyno";
                }
                
                dM = Connection.ExecuteQuery(sSQLString);
                dM.TableName = SQLDataTables.DB_ForeignKeys.ToString();
                dsDatabase.Tables.Add(dM);
                plProgress.CurrentIndex += 4;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Triggers"));
                plProgress.CurrentStep = 11;
                Settings.LogInfo(Settings.Log__ReadingTriggers);

                // Rows list each trigger with its parent's name, owner and kind. The join to
                // module text keeps only triggers that have text rows, and DISTINCT collapses the
                // repeats that join can produce.
                if (ServerVersion.Major >= 9)
                {
                    sSQLString = @"
SELECT DISTINCT o.id,
o2.name AS [parent],
 SCHEMA_NAME(o2.uid) AS [parentowner],
o.name,
 SCHEMA_NAME(o.uid) AS [owner],
CONVERT(bit, ISNULL(OBJECTPROPERTY(o.id, 'ExecIsTriggerDisabled'), 0)) AS [isdisabled],
CONVERT(bit, OBJECTPROPERTY(o2.id, 'IsTable')) AS [istable],
CONVERT(bit, OBJECTPROPERTY(o2.id, 'IsView')) AS [isview]

FROM sysobjects o
INNER JOIN sysobjects o2  ON o2.id=o.parent_obj
INNER JOIN sys.sql_modules com ON com.object_id = o.id
WHERE OBJECTPROPERTY(o.id, 'IsTrigger') = 1";
                }
                else
                {
                    sSQLString = @"
SELECT DISTINCT o.id,
o2.name AS [parent],
USER_NAME(o2.uid) AS [parentowner],
o.name,
USER_NAME(o.uid) AS [owner],
CONVERT(bit, ISNULL(OBJECTPROPERTY(o.id, 'ExecIsTriggerDisabled'), 0)) AS [isdisabled],
CONVERT(bit, OBJECTPROPERTY(o2.id, 'IsTable')) AS [istable],
CONVERT(bit, OBJECTPROPERTY(o2.id, 'IsView')) AS [isview]

FROM sysobjects o
INNER JOIN sysobjects o2  ON o2.id=o.parent_obj
INNER JOIN syscomments com ON com.id = o.id
WHERE OBJECTPROPERTY(o.id, 'IsTrigger') = 1";
                }

                // The filter matches the trigger's parent object o2, not the trigger itself.
                if (!string.IsNullOrEmpty(sObjectFilter))
                {
                    sSQLString += " AND" + String.Format(sObjectFilter, sCompatSchemaColumn + "(o2.uid)", "o2.name");;
                }

                dM = Connection.ExecuteQuery(sSQLString);
                dM.TableName = SQLDataTables.DB_Triggers.ToString();
                dsDatabase.Tables.Add(dM);
                plProgress.CurrentIndex += 2;

                // Database-level DDL triggers are read only at level 90 and above. The query keeps
                // enabled ones that fire on ALTER_TABLE or DROP_INDEX, one row per matching event.
                if (CompatibilityLevel >= 90)
                {
                    plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Triggers"));
                    plProgress.CurrentStep = 11;
                    Settings.LogInfo(Settings.Log__ReadingTriggers + "ddl");
                    sSQLString = @"
  SELECT t.object_id AS [id], t.name, te.type_desc AS [event],
  CONVERT(bit, CASE WHEN m.definition IS NULL THEN 1 ELSE 0 END) AS [encrypted],
  CASE WHEN m.definition IS NULL THEN '' ELSE m.definition END AS [text], 
  m.execute_as_principal_id, USER_NAME(m.execute_as_principal_id) AS [executename],
  m.uses_quoted_identifier AS [QUOTED_IDENTIFIER],
  m.uses_ansi_nulls AS [ANSI_NULLS],
  t.is_disabled AS [isdisabled]
  FROM sys.triggers t
  INNER JOIN sys.sql_modules m ON m.object_id = t.object_id
  INNER JOIN sys.trigger_events te ON t.object_id = te.object_id
  WHERE t.parent_class = 0 AND t.type = N'TR' 
  AND t.is_disabled = 0 AND (te.type_desc='ALTER_TABLE' OR te.type_desc='DROP_INDEX')";

                    dM = Connection.ExecuteQuery(sSQLString);
                    dM.TableName = SQLDataTables.DB_DDLTriggers.ToString();
                    dsDatabase.Tables.Add(dM);
                }
                // Added whether or not DDL triggers were read, so the total for this method stays
                // 80.
                plProgress.CurrentIndex += 2;
            }
            catch (ThreadAbortException)
            {
                // A thread abort restores the cost limit and closes the connection, then is
                // rethrown without logging.
                restoreCostLimit(serverThreshold);
                Connection.Disconnect();
                throw;
            }
            catch (Exception e)
            {
                // Any other failure, including the compatibility check above, restores the cost
                // limit and disconnects before logging and rethrowing.
                restoreCostLimit(serverThreshold);
                Connection.Disconnect();

                // Progress is reset to step 1 before the error is logged.
                plProgress.CurrentStep = 1;

                Settings.LogError(Settings.Log__FatalReadingError);
                Settings.LogException(e);

                throw;
            }
            #endregion
            // Normal completion also restores the limit; the connection is left open for later
            // use.
            restoreCostLimit(serverThreshold);
            Settings.LogInfo(Settings.Log__ReadingCompleted);
            return dsDatabase;
        }

        /// <summary>
        /// Read from the server's connection on each use; that connection must be an
        /// MSSQLConnection or the cast throws.
        /// </summary>
        private bool IsAzure
        {
            get { return ((MSSQLConnection) Server.Connection).IsAzure; }
        }

        /// <summary>
        /// Writes the saved limit back with sp_configure and RECONFIGURE. Nothing is sent when the
        /// saved value is 0 or below, which covers an Azure server, a failed read, and a limit that
        /// was already 0 before reading began.
        /// </summary>
        private void restoreCostLimit(int serverThreshold)
        {
            if (serverThreshold > 0 && !IsAzure)
            {
                string restoreCostLimitCommand = " EXEC sp_configure 'query governor cost limit', '" + serverThreshold +
                                                 "' RECONFIGURE WITH OVERRIDE ";
                Connection.ExecuteQuery(restoreCostLimitCommand);
            }
        }

        /// <summary>
        /// Turns the DataSet from FillDBDataSet into model objects. Each row is handled in its own
        /// try block, so a bad row is logged with its data and skipped while the others continue.
        /// Stages run in dependency order: owners before tables and views, those before columns,
        /// and columns before indexes and foreign keys, because each stage looks up objects built
        /// by earlier ones.
        /// </summary>
        protected override void FillDBModel(System.Data.DataSet dsDatabase,
            Quest.DataCompare.PL.Progress.ICommandProgress plProgress)
        {
            Settings.LogInfo(Settings.Log__ExtractingStarted);
            Settings.LogInfo(">>> " + Parent.NameQuoted + '.' + NameQuoted + " <<<");
            /////////////////////////////////////////////////////////////////////////////////
            //   parameters
            /////////////////////////////////////////////////////////////////////////////////
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Parameters"));
            Settings.LogInfo(Settings.Log__ExtractingParameters);
            // The parameters table is fetched, but only the already known server version is logged
            // from this stage.
            System.Data.DataTable dM = dsDatabase.Tables[SQLDataTables.DB_Parameters.ToString()];

            Settings.LogInfo(String.Format(ResStrHelper.GetResString("Log_Server_Version"), ServerVersion.Value));

            /////////////////////////////////////////////////////////////////////////////////
            //  Users
            /////////////////////////////////////////////////////////////////////////////////
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Users"));
            plProgress.CurrentStep = 2;

            Settings.LogInfo(Settings.Log__ExtractingUsers);
            dM = dsDatabase.Tables[SQLDataTables.DB_Users.ToString()];
            // Every row becomes an MSSQLServerUser parented to this database; below level 90 these
            // users also act as owners of tables and views.
            if (dM != null)
            {
                for (int i = 0; i < dM.Rows.Count; i++)
                {
                    try
                    {
                        MSSQLServerUser otemp = new MSSQLServerUser();
                        this.InitEntity(otemp, (string)dM.Rows[i]["name"]);
                        otemp.Parent = this;
                        this.m_itreecollServerUsers.Add(otemp);
                    }
                    catch (Exception ex)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(dM.Rows[i]);
                        Settings.LogException(ex);
                    }
                }
            }
            /////////////////////////////////////////////////////////////////////////////////
            //  Schemas
            /////////////////////////////////////////////////////////////////////////////////
            dM = dsDatabase.Tables[SQLDataTables.DB_Schemas.ToString()];
            // Null below level 90, because FillDBDataSet adds no schema table there;
            // DataSet.Tables returns null for a missing name.
            if (dM != null)
            {
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Schemas"));
                plProgress.CurrentStep = 15;

                Settings.LogInfo(Settings.Log__ExtractingSchemas);
                for (int i = 0; i < dM.Rows.Count; i++)
                {
                    try
                    {
                        MSSQLSchema otemp = new MSSQLSchema();
                        // Schemas are added to m_itreecollSchemas under their names, which later
                        // stages use to resolve owner columns.
                        this.InitEntity(otemp, (string)dM.Rows[i]["NAME"]);
                        otemp.Parent = this;
                        this.m_itreecollSchemas.Add(otemp);
                    }
                    catch (Exception ex)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(dM.Rows[i]);
                        Settings.LogException(ex);
                    }
                }
            }
            /////////////////////////////////////////////////////////////////////////////////
            //   tables
            /////////////////////////////////////////////////////////////////////////////////
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Tables"));
            plProgress.CurrentStep = 10;

            Settings.LogInfo(Settings.Log__ExtractingTables);
            dM = dsDatabase.Tables[SQLDataTables.DB_Tables.ToString()];
            for (int i = 0; i < dM.Rows.Count; i++)
            {
                try
                {
                    MSSQLTable otemp;
                    // On Azure tables are built as AzureTable, which is stored wherever an
                    // MSSQLTable is expected.
                    if (IsAzure)
                    {
                        otemp = new AzureTable();
                    }
                    else
                    {
                        otemp = new MSSQLTable();
                    }
                    this.InitEntity(otemp, (string)dM.Rows[i]["NAME"]);

                    string sFullName = null;
                    // The owner resolves to a schema at level 90 and above and to a user below
                    // that; the table joins that owner's Tables and takes it as Parent.
                    if (CompatibilityLevel >= 90)
                    {
                        MSSQLSchema oSchema = (MSSQLSchema)m_itreecollSchemas[(string)dM.Rows[i]["owner"]];
                        if (oSchema != null)
                        {
                            sFullName = oSchema.Name + '.' + otemp.Name;
                            oSchema.Tables.Add(otemp);
                            otemp.Parent = oSchema;
                        }
                    }
                    else
                    {
                        MSSQLServerUser oUser = (MSSQLServerUser)m_itreecollServerUsers[(string)dM.Rows[i]["owner"]];
                        if (oUser != null)
                        {
                            sFullName = oUser.Name + '.' + otemp.Name;
                            oUser.Tables.Add(otemp);
                            otemp.Parent = oUser;
                        }
                    }

                    // Tables are keyed as owner.name, for example dbo.Orders. When no owner is
                    // found the bare name is used, and the table has no owner parent. Columns,
                    // indexes, keys and triggers later find tables by the same key.
                    this.m_itreecollTables.Add(sFullName != null ? sFullName : otemp.Name, otemp);
                }
                catch (Exception ex)
                {
                    Settings.LogWarning(Settings.Log__ExtractionError);
                    Settings.LogDataRow(dM.Rows[i]);
                    Settings.LogException(ex);
                }
            }

            plProgress.CurrentIndex += 2;
            /////////////////////////////////////////////////////////////////////////////////
            //   views
            /////////////////////////////////////////////////////////////////////////////////
            dM = dsDatabase.Tables[SQLDataTables.DB_Views.ToString()];
            if (dM != null)
            {
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Views"));
                plProgress.CurrentStep = 8;

                Settings.LogInfo(Settings.Log__ExtractingViews);
                for (int i = 0; i < dM.Rows.Count; i++)
                {
                    try
                    {
                        MSSQLView otemp = new MSSQLView();
                        this.InitEntity(otemp, (string)dM.Rows[i]["name"]);

                        string sFullName = null;
                        if (CompatibilityLevel >= 90)
                        {
                            MSSQLSchema oSchema;
                            // A null owner comes from the left join in the newer views query
                            // finding no row in dbo.sysobjects; such views are placed under the
                            // sys schema.
                            if(dM.Rows[i]["owner"].GetType() == typeof(DBNull))
                            {
                                oSchema = (MSSQLSchema) m_itreecollSchemas["sys"];
                            }
                            else
                            {
                                oSchema =
                                    (MSSQLSchema) m_itreecollSchemas[(string) dM.Rows[i]["owner"]];
                            }

                            if (oSchema != null)
                            {
                                sFullName = oSchema.Name + '.' + otemp.Name;
                                oSchema.Views.Add(otemp);
                                otemp.Parent = oSchema;
                            }
                        }
                        else
                        {
                            MSSQLServerUser oUser = (MSSQLServerUser)m_itreecollServerUsers[(string)dM.Rows[i]["owner"]];
                            if (oUser != null)
                            {
                                sFullName = oUser.Name + '.' + otemp.Name;
                                oUser.Views.Add(otemp);
                                otemp.Parent = oUser;
                            }
                        }
                        // Views use the same owner.name key as tables; sFullName stays null when
                        // no owner matched.
                        m_itreecollViews.Add(sFullName, otemp);
                    }
                    catch (Exception ex)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(dM.Rows[i]);
                        Settings.LogException(ex);
                    }
                }
            }
            plProgress.CurrentIndex += 1;
            /////////////////////////////////////////////////////////////////////////////////
            //  Columns
            /////////////////////////////////////////////////////////////////////////////////
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Columns"));

            Settings.LogInfo(Settings.Log__ExtractingColumns);
            dM = dsDatabase.Tables[SQLDataTables.DB_Columns.ToString()];
            if (dM != null)
            {
                for (int i = 0; i < dM.Rows.Count; i++)
                {
                    // Each row describes one column; a failure on one column skips only that
                    // column.
                    System.Data.DataRow c = dM.Rows[i];
                    try
                    {
                        MSSQLColumn otemp = new MSSQLColumn();
                        this.InitEntity(otemp, (string)c["name"]);
                        otemp.Name = (string)c["name"];
                        otemp.ColID = Convert.ToInt32(c["colid"]);
                        otemp.XUserType = Convert.ToInt32(c["xusertype"]);
                        otemp.XUserTypeName = c["xusertypename"].ToString();
                        otemp.XType = Convert.ToByte(c["xtype"]);
                        otemp.Length = Convert.ToInt32(c["length"]);
                        otemp.Scale = Convert.ToInt32(c["scale"]);
                        otemp.IsInPrimaryKey = false;
                        otemp.IsNullable = (bool)c["nullable"];
                        otemp.Identity = (bool)c["identity"];
                        // A null default leaves DataDefault unchanged.
                        if (c["defaulttext"] != DBNull.Value)
                            otemp.DataDefault = (string)c["defaulttext"];
                        otemp.IsComputed = (bool)c["iscomputed"];

                        string sParentFullName = null;
                        // A null owner means the join found no sysobjects row. On major version 9
                        // and above the parent is assumed to be in sys, giving a key such as
                        // sys.name; older servers use the bare name, the same fallback key used
                        // for tables without an owner.
                        if (c["parentowner"] == DBNull.Value)
                        {
                            if (this.ServerVersion.Major >= 9)
                            {
                                sParentFullName = "sys.";
                            }
                            sParentFullName += (string)c["parent"];
                        }
                        else
                        {
                            sParentFullName = (string)c["parentowner"] + "." + (string)c["parent"];
                        }

                        // istable and isview choose which dictionary is searched. A column of any
                        // other object kind, or one whose parent was not loaded, gets no parent
                        // and is attached nowhere.
                        MSSQLObjectWithColumns tempParent = (bool)c["istable"]
                                                                    ? (MSSQLObjectWithColumns)m_itreecollTables[sParentFullName]
                                                                    : ((bool)c["isview"]
                                                                           ? (MSSQLObjectWithColumns)m_itreecollViews[sParentFullName]
                                                                           : null);
                        if (tempParent != null)
                        {
                            otemp.Parent = tempParent;
                            tempParent.Columns.Add(otemp.Name, otemp);
                        }
                        // A differing XUserType is treated as a user-defined type, which then gets
                        // a schema name and, when present, an assembly class.
                        if (otemp.XType != otemp.XUserType)
                        {
                            // At level 90 and above the schema and assembly class come from the
                            // list cached by getUserType. Below that the type's schema is taken to
                            // be the owner of the column's parent, which requires the parent found
                            // above.
                            if (this.CompatibilityLevel >= 90)
                            {
                                DataRow dr = getUserType(otemp.XUserType);
                                if (dr != null)
                                {
                                    otemp.XUserTypeSchema = dr["schema_type_name"].ToString();
                                    if (dr["assembly_class"] != null)
                                    {
                                        otemp.XUserTypeAssembly = dr["assembly_class"].ToString();
                                    }
                                }
                            }
                            else
                            {
                                otemp.XUserTypeSchema = otemp.Parent.Parent.Name;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(c);
                        Settings.LogException(ex);
                    }
                }
            }
            plProgress.CurrentIndex += 12;
            /////////////////////////////////////////////////////////////////////////////////
            //  Indexes
            /////////////////////////////////////////////////////////////////////////////////
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Indexes"));

            Settings.LogInfo(Settings.Log__ExtractingIndexes);
            dM = dsDatabase.Tables[SQLDataTables.DB_Indexes.ToString()];
            if (dM != null)
            {
                for (int i = 0; i < dM.Rows.Count; i++)
                {
                    System.Data.DataRow c = dM.Rows[i];
                    try
                    {
                        MSSQLIndex otemp = new MSSQLIndex();
                        // Rows repeat per index column, so several rows can produce objects for
                        // the same index before they are merged below.
                        this.InitEntity(otemp, (string)c["Name"]);
                        otemp.IsUnique = (bool)c["Unique"];
                        otemp.IsClustered = (bool)c["Clustered"];
                        otemp.IsPrimaryKey = (bool)c["isPrimaryKey"];
                        otemp.IsUniqueKey = (bool)c["isUniqueKey"];

                        // The parent's owner is looked up among schemas or users depending on
                        // level. With no owner found, sIndexParent is empty and the index is not
                        // attached, though its settings below are still read.
                        DictionaryList dicUsers = this.CompatibilityLevel >= 90 ? (DictionaryList)m_itreecollSchemas : (DictionaryList)m_itreecollServerUsers;
                        Database oOwner = (Database)dicUsers[(string)c["parentowner"]];
                        string sIndexParent = oOwner != null ? oOwner.Name + '.' + (string)c["parent"] : String.Empty;

                        if (sIndexParent != String.Empty)
                        {
                            bool bIsTable = (bool) c["istable"];
                            bool bIsView = (bool) c["isview"];
                            MSSQLObjectWithColumns tempParent = bIsTable
                                                                    ? (MSSQLObjectWithColumns)m_itreecollTables[sIndexParent]
                                                                    : bIsView
                                                                          ? (MSSQLObjectWithColumns)
                                                                            m_itreecollViews[sIndexParent]
                                                                          : null;
                            if (tempParent != null)
                            {
                                otemp.Parent = tempParent;
                                // An index already on the parent is taken back out, extended with
                                // this row's column and re-added. Example: IX_A over (a, b) gives
                                // two rows; the first adds IX_A with column a, and the second
                                // finds IX_A, removes it, adds b and re-adds it.
                                if (tempParent.Indexes.ContainsKey(otemp.FullName))
                                {
                                    otemp = (MSSQLIndex) tempParent.Indexes[otemp.FullName];
                                    tempParent.Indexes.Remove(otemp.FullName);
                                }

                                // The indexed column is flagged HasIndex with its sort direction,
                                // Unique when the index is unique, and IsInPrimaryKey when the
                                // index is a primary key.
                                if (dM.Rows[i]["column"] != DBNull.Value)
                                {
                                    string colName = c["column"].ToString();
                                    MSSQLColumn oCol = (MSSQLColumn)tempParent.Columns[colName];
                                    otemp.IndexedColumns.Add(colName, oCol);
                                    oCol.HasIndex = true;
                                    oCol.Desc = Convert.ToBoolean(c["desc"]);
                                    if (otemp.IsUnique)
                                    {
                                        oCol.Unique = true;
                                    }
                                    if (otemp.IsPrimaryKey)
                                    {
                                        oCol.IsInPrimaryKey = true;
                                    }
                                    // The version test comes first so IsIncluded, a column only
                                    // the newer query returns, is never read for older servers.
                                    if ((this.ServerVersion.Major >= 9) && Convert.ToBoolean(c["IsIncluded"]))
                                    {
                                        otemp.IncludedColumns.Add(colName, oCol);
                                    }
                                }

                                tempParent.Indexes.Add(otemp);
                            }
                        }
                        
                        // These settings repeat on every row of an index, so re-reading them for a
                        // merged index sets the same values.
                        otemp.IndexPadding = Convert.ToBoolean(c["PadIndex"]);
                        otemp.FillFactor = Convert.ToInt32(c["FillFactor"]);
                        otemp.IgnoreDuplKeys = Convert.ToBoolean(c["IgnoreDuplKeys"]);
                        otemp.DisallowPageLock = Convert.ToBoolean(c["DisallowPageLocks"]);
                        otemp.DisallowRowLock = Convert.ToBoolean(c["DisallowRowLocks"]);
                        otemp.StatsNoRecompute = Convert.ToBoolean(c["StatsNorecompute"]);
                        // The Azure test comes first because the Azure query has no Filegroup
                        // column; in the same way, Filter is read only on major version 10 and
                        // above, where the query returns it.
                        if (!IsAzure && c["Filegroup"] != DBNull.Value)
                        {
                            otemp.FileGroup = c["Filegroup"].ToString();
                        }
                        if (this.ServerVersion.Major >= 10)
                        {
                            otemp.Filer = c["Filter"] == null ? string.Empty : c["Filter"].ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(c);
                        Settings.LogException(ex);
                    }
                }
            }
            /////////////////////////////////////////////////////////////////////////////////
            //   Foreign keys
            /////////////////////////////////////////////////////////////////////////////////
            plProgress.CurrentIndex += 3;
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Foreign_Keys"));

            Settings.LogInfo(Settings.Log__ExtractingForeign_Keys);
            dM = dsDatabase.Tables[SQLDataTables.DB_ForeignKeys.ToString()];
            if (dM != null)
            {
                for (int i = 0; i < dM.Rows.Count; i++)
                {
                    try
                    {
                        // The referencing table is found by its owner.name key. If the owner or
                        // the table is not found, continue skips the row.
                        string parentName = String.Empty;
                        if (CompatibilityLevel >= 90)
                        {
                            MSSQLSchema parentUser = (MSSQLSchema)m_itreecollSchemas[(string)dM.Rows[i]["parentowner"]];
                            if (parentUser != null)
                            {
                                parentName = parentUser.Name + '.' + (string)dM.Rows[i]["parent"];
                            }
                        }
                        else
                        {
                            MSSQLServerUser parentUser = (MSSQLServerUser)m_itreecollServerUsers[(string)dM.Rows[i]["parentowner"]];
                            if (parentUser != null)
                            {
                                parentName = parentUser.Name + '.' + (string)dM.Rows[i]["parent"];
                            }
                        }

                        MSSQLTable otemp = (MSSQLTable)m_itreecollTables[parentName];
                    
                        if (otemp == null)
                            continue;
                        
                        // Each row yields its own constraint object with at most one column,
                        // registered under the constraint name in the table's KeysForeign and
                        // typed as a foreign key.
                        MSSQLConstraint otempFK = new MSSQLConstraint();
                        this.InitEntity(otempFK, (string)dM.Rows[i]["name"]);

                        // The referencing column is flagged IsInForeignKey and added to the
                        // constraint's column list.
                        if (dM.Rows[i]["column"] != DBNull.Value)
                        {
                            ((MSSQLColumn)otemp.Columns[dM.Rows[i]["column"].ToString()]).IsInForeignKey = true;
                            otempFK.Columns.Add(otemp.Columns[dM.Rows[i]["column"].ToString()]);
                        }

                        otempFK.SetType(SQLObject.mssqlfKey);
                        otempFK.Parent = otemp;
                        otemp.KeysForeign.Add(otempFK.Name, otempFK);
                        // Enabled is the inverse of the disabled column from the query.
                        otempFK.IsEnabled = !(bool) dM.Rows[i]["disabled"];
                        // The referenced table's owner is resolved with the same schema or user
                        // lookup; if none is found, sRefTbSchema stays empty and the reference is
                        // stored with an empty schema.
                        if (dM.Rows[i]["reftablename"] != DBNull.Value)
                        {
                            string sRefTbSchema = String.Empty;
                            if (CompatibilityLevel >= 90)
                            {
                                MSSQLSchema tbSchema = (MSSQLSchema) m_itreecollSchemas[(string) dM.Rows[i]["reftableowner"]];
                                if (tbSchema != null)
                                {
                                    sRefTbSchema = tbSchema.Name;
                                }
                            }
                            else
                            {
                                MSSQLServerUser tbSchema = (MSSQLServerUser)m_itreecollServerUsers[(string)dM.Rows[i]["reftableowner"]];
                                if (tbSchema != null)
                                {
                                    sRefTbSchema = tbSchema.Name;
                                }
                            }

                            otempFK.RefTable.Name = (string) dM.Rows[i]["reftablename"];
                            otempFK.RefTable.Schema = sRefTbSchema;
                            otempFK.RefColumns.Add((string) dM.Rows[i]["refcolumn"]);
                            // When the referenced table was loaded, it records the constraint in
                            // FKeysFrom, so keys pointing at a table can be found from that table.
                            MSSQLTable reftable = (MSSQLTable) m_itreecollTables[sRefTbSchema + '.' + otempFK.RefTable.Name];
                            if (reftable != null)
                            {
                                reftable.FKeysFrom.Add(otempFK);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(dM.Rows[i]);
                        Settings.LogException(ex);
                    }
                }
            }
            plProgress.CurrentIndex += 1;
            /////////////////////////////////////////////////////////////////////////////////
            //   DML triggers
            /////////////////////////////////////////////////////////////////////////////////
            dM = dsDatabase.Tables[SQLDataTables.DB_Triggers.ToString()];
            if (dM != null)
            {
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Triggers"));
                plProgress.CurrentStep = 11;

                Settings.LogInfo(Settings.Log__ExtractingTriggers);
                for (int i = 0; i < dM.Rows.Count; i++)
                {
                    try
                    {
                        MSSQLTrigger otemp = new MSSQLTrigger();
                        this.InitEntity(otemp, (string)dM.Rows[i]["name"]);

                        string triggerParentName = String.Empty;
                        if (CompatibilityLevel >= 90)
                        {
                            MSSQLSchema parentUser = (MSSQLSchema)m_itreecollSchemas[(string)dM.Rows[i]["parentowner"]];
                            if (parentUser != null)
                            {
                                triggerParentName = parentUser.Name + '.' + (string)dM.Rows[i]["parent"];
                            }
                        }
                        else
                        {
                            MSSQLServerUser parentUser = (MSSQLServerUser)m_itreecollServerUsers[(string)dM.Rows[i]["parentowner"]];
                            if (parentUser != null)
                            {
                                triggerParentName = parentUser.Name + '.' + (string)dM.Rows[i]["parent"];
                            }
                        }

                        // istable and isview decide whether the trigger attaches to a table or a
                        // view. When the parent is not found, the trigger is built but attached
                        // nowhere.
                        bool bIsTable = (bool) dM.Rows[i]["istable"];
                        bool bIsView = (bool) dM.Rows[i]["isview"];
                        otemp.Enabled = !(bool) dM.Rows[i]["isdisabled"];
                        if (bIsTable)
                        {
                            MSSQLTable parent = (MSSQLTable) m_itreecollTables[triggerParentName];
                            if (parent != null)
                            {
                                otemp.Parent = parent;
                                parent.Triggers.Add(otemp.Name, otemp);
                            }
                        }
                        else if (bIsView)
                        {
                            MSSQLView parent = (MSSQLView) m_itreecollViews[triggerParentName];
                            if (parent != null)
                            {
                                otemp.Parent = parent;
                                parent.Triggers.Add(otemp.Name, otemp);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(dM.Rows[i]);
                        Settings.LogException(ex);
                    }
                }
            }
            /////////////////////////////////////////////////////////////////////////////////
            //   DDL triggers
            /////////////////////////////////////////////////////////////////////////////////
            if (CompatibilityLevel >= 90)
            {
                // Read only at level 90 and above, matching FillDBDataSet, which adds
                // DB_DDLTriggers only under the same condition.
                dM = dsDatabase.Tables[SQLDataTables.DB_DDLTriggers.ToString()];
                if (dM != null)
                {
                    plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Triggers"));
                    plProgress.CurrentStep = 11;

                    Settings.LogInfo(Settings.Log__ExtractingTriggers + "ddl");
                    for (int i = 0; i < dM.Rows.Count; i++)
                    {
                        MSSQLTrigger otemp = new MSSQLTrigger();
                        this.InitEntity(otemp, (string)dM.Rows[i]["name"]);
                        // Database-level triggers are parented to this database and tagged with
                        // the mssqlDDLTrigger string in Description; the two script methods below
                        // select triggers by that tag.
                        otemp.Parent = this;
                        otemp.Description = SQLObject.mssqlDDLTrigger.ToString();
                        this.m_itreecollTriggers.Add(otemp);
                    }
                }
            }
            plProgress.CurrentIndex += 1;

            Settings.LogInfo(Settings.Log__ExtractingCompleted);
        }

        /// <summary>
        /// Returns the row for a user-defined type id, or null when the id is not in the list. On
        /// first use in a read, all user-defined types are loaded with their schema name and any
        /// assembly class and cached in dUserDefinedTypes until FillDBDataSet clears the cache.
        /// </summary>
        private DataRow getUserType(int xUserTypeId)
        {
            if(dUserDefinedTypes == null)
            {
                dUserDefinedTypes = new Dictionary<int, DataRow>();
                string sSQLString = @"
SELECT 
t.user_type_id as [type_id],
t.name as [type_name],
s.name as [schema_type_name],
a.assembly_class
FROM
sys.types t
LEFT OUTER JOIN sys.schemas s ON t.schema_id = s.schema_id
LEFT OUTER JOIN sys.assembly_types a ON t.user_type_id = a.user_type_id
where CONVERT (bit,t.is_user_defined) = 1";
                // The left joins keep types that have no schema row or no assembly row; those
                // columns come back null.
                DataTable dataTable = Connection.ExecuteQuery(sSQLString);
                if (dataTable != null)
                {
                    dUserDefinedTypes = new Dictionary<int, DataRow>();
                    foreach (System.Data.DataRow row in dataTable.Rows)
                    {
                        // Rows are keyed by user_type_id, the value that FillDBModel compares
                        // against each column's XUserType.
                        dUserDefinedTypes.Add(Convert.ToInt32(row["type_id"]), row);
                    }
                }
            }

            DataRow dr;
            if (dUserDefinedTypes.TryGetValue(xUserTypeId, out dr))
            {
                return dr;
            }

            return null;
        }

        /// <summary>
        /// Null until getUserType first runs in a read; FillDBDataSet resets it to null at the
        /// start of each read.
        /// </summary>
        private Dictionary<int, DataRow> dUserDefinedTypes;

        /// <summary>
        /// Produces one "DISABLE TRIGGER name ON DATABASE;" line, ending in a newline, for each
        /// trigger in m_itreecollTriggers tagged as DDL by FillDBModel. Returns an empty list when
        /// there are none.
        /// </summary>
        public override List<string> ScriptDisableDDLTriggers()
        {
            List<string> sList = new List<string>();
            foreach (MSSQLTrigger ddlTrigger in m_itreecollTriggers)
            {
                if (ddlTrigger.Description == SQLObject.mssqlDDLTrigger.ToString())
                    sList.Add("DISABLE TRIGGER " + ddlTrigger.NameQuoted + " ON DATABASE;"+ Environment.NewLine);
            }

            return sList;
        }

        /// <summary>
        /// Mirror of ScriptDisableDDLTriggers: emits ENABLE TRIGGER statements for the same tagged
        /// triggers, in the same order.
        /// </summary>
        public override List<string> ScriptEnableDDLTriggers()
        {
            List<string> sList = new List<string>();
            foreach (MSSQLTrigger ddlTrigger in m_itreecollTriggers)
            {
                if (ddlTrigger.Description == SQLObject.mssqlDDLTrigger.ToString())
                    sList.Add("ENABLE TRIGGER " + ddlTrigger.NameQuoted + " ON DATABASE;" + Environment.NewLine);
            }

            return sList;
        }

        /// <summary>
        /// Set from the parameters query in FillDBDataSet; the 65, 90 thresholds in both passes are
        /// compared against this value.
        /// </summary>
        public virtual byte CompatibilityLevel
        {
            get { return m_nCompatibilityLevel; }
            set { m_nCompatibilityLevel = value; }
        }

        /// <summary>
        /// Set from the casesensitive column of the parameters query.
        /// </summary>
        public bool ServerCaseSensitive
        {
            get { return m_ServerCaseSensitive; }
            set { m_ServerCaseSensitive = value; }
        }

    }
}
