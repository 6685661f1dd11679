/*
 * Loads database metadata through the ODBC catalog functions and turns it into an in-memory object
 * tree for comparison. FillDBDataSet queries tables and views with SQLTablesW and can narrow them
 * to a requested object list. It returns both result sets in one DataSet. FillDBModel then walks
 * that DataSet to build table and view entities under schema entities that CreateParentSchema
 * creates on demand. It then issues one statement per object for columns, indexes, primary keys
 * and foreign keys, and these regions must run in that order because later ones look up columns
 * and indexes made by earlier ones. Jet, Visual FoxPro, Recital and Oracle connections get changed
 * arguments or filtered results along the way.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Quest.DataCompare.PLODBC.OdbcInterop;
using System.Data.Common;

namespace Quest.DataCompare.PLODBC
{
	/// <summary>
	/// Keeps the schema tree in the inherited m_itreecollSchemas, m_itreecollTables and
	/// m_itreecollViews collections. Every ODBC call here gets a fresh statement handle created
	/// from the connection's handle.
	/// </summary>
	public class OdbcDatabase : Quest.DataCompare.PL.Database
	{

		/// <summary>Gets the data set with the description of the database objects using ODBC.</summary>
		/// <param name="plProgress">The Progress Info.</param>
		/// <param name="ObjectList">The Objects that will be read.</param>
		protected override DataSet FillDBDataSet(Quest.DataCompare.PL.Progress.ICommandProgress plProgress, List<Quest.DataCompare.PL.DatabaseObject> ObjectList)
		{
			DataTable dt;
			// The DataSet named "DB" ends up holding two tables, one for tables and one for views,
			// keyed by the SQLDataTables names set below.
			DataSet ds = new DataSet("DB");
			string tableName = string.Empty;

			Quest.DataCompare.PL.Settings.LogInfo(Quest.DataCompare.PL.Settings.Log__ReadingStarted);
			// Logs the parent's and this database's quoted names as a header for the reading
			// phase.
			Quest.DataCompare.PL.Settings.LogInfo(string.Format(">>> {0}.{1} <<<", Parent.NameQuoted, NameQuoted));

			try
			{
				// dt starts as an empty table, so a failed SQLTablesW call leaves a table with no
				// rows rather than null.
				dt = new DataTable();

                //Check if the driver has catalog functions support or not!
                bool hasCatalogSupport = (Connection as OdbcConnection).HasCatalogSupport;

				plProgress.SetCaption(Quest.DataCompare.PL.Helpers.ResStrHelper.GetResString("Loader_msg_Reading_Tables"));
				plProgress.CurrentStep = (int)Quest.DataCompare.PL.Progress.ECommandProgressStep.Tables;		

				Quest.DataCompare.PL.Settings.LogInfo(Quest.DataCompare.PL.Settings.Log__ReadingTables);

				// Statement handle for the table query; it is disposed once its result has been
				// read into dt and added to the DataSet.
				OdbcHandle stmtHandle = OdbcAPIManager.CreateStatementHandle((Connection as OdbcConnection).ConnectionHandle);
                // With catalog support, the database name is the catalog and "%" matches every
                // schema; without it, the catalog is null and the database name itself is passed
                // as the schema. Jet and Visual FoxPro get a null schema instead.
                string catalogName = hasCatalogSupport ? Name : null;
                if (((OdbcConnection)Connection).IsJetEngineConnection || IsVisualFoxPro)
                {
                    tableName = null;
                }
                else
                {
                    tableName = hasCatalogSupport ? "%" : Name;
                }

                // The table type argument is a quoted, comma-separated list of types.
                string tableTypeName = "'TABLE'";
                if (((OdbcConnection)Connection).IsRecital)
                {
                    // Recital takes the type unquoted: "'TABLE'" becomes " TABLE " and then
                    // "TABLE". Its schema argument is reset to the database name even when catalog
                    // support would have given "%".
                    tableTypeName = tableTypeName.Replace('\'', ' ').Trim();
                    tableName = Name;
                }

                if (Quest.DataCompare.PL.Settings.ShowSystemObjects)
                {
					// Appended after the Recital step, so for Recital with system objects shown
					// the list becomes "TABLE, 'SYSTEM TABLE'".
					tableTypeName = tableTypeName + ", 'SYSTEM TABLE'";
				}
                    
                // Arguments follow SQLTables order: catalog, schema, table name and table type,
                // each marked as null-terminated by SQL_NTS; "%" as the table name matches every
                // table.
                OdbcAPI.RETURNCODE rc = OdbcAPI.SQLTablesW(
                    stmtHandle,
                    catalogName,
                    OdbcAPI.SQL_NTS,
                    tableName,
                    OdbcAPI.SQL_NTS,
                    "%",
                    OdbcAPI.SQL_NTS,
                    tableTypeName,
                    OdbcAPI.SQL_NTS);

                // Zero is plain success, and success with info is accepted too; any other code
                // keeps the empty table.
                if ((short)rc == 0 || rc == OdbcAPI.RETURNCODE.SUCCESS_WITH_INFO)
				{
					dt = OdbcAPIManager.ObtainResultSet((Connection as OdbcConnection), stmtHandle, "Tables"); 
				}		

				// For a DBMS whose name contains "Oracle" in any case, CleanOracleTableList drops
				// rows by a name pattern before any narrowing.
				if (dt != null && ((OdbcConnection)Connection).DbmsInfo.DBMSName.IndexOf("Oracle", StringComparison.InvariantCultureIgnoreCase) >= 0)
				{
					dt = CleanOracleTableList(dt);
				}

				// When an object list is given, only rows whose TABLE_NAME equals one of its names
				// are kept; a null or empty list keeps all rows. For example, with the list {A, B}
				// and rows A and C, only A stays.
				if (ObjectList != null && ObjectList.Count > 0)
				{
					// Rows are collected first and removed after the loop, because changing the
					// Rows collection while enumerating it throws.
					List<DataRow> objRemoveList = new List<DataRow>();
					if (dt != null && dt.Rows.Count > 0)
					{
						foreach (DataRow row in dt.Rows)
						{
							bool bSkipRow = false;
							foreach (Quest.DataCompare.PL.DatabaseObject dboCheck in ObjectList)
							{
								if (row["TABLE_NAME"].ToString().CompareTo(dboCheck.ObjectName) == 0)
								{
									bSkipRow = true;
									break;
								}
							}

							if (!bSkipRow)
								objRemoveList.Add(row);
						}
					}

					foreach (DataRow row in objRemoveList)
					{
						dt.Rows.Remove(row);
					}
				}

				// FillDBModel finds this table again by this name, so both must stay in step.
				dt.TableName = Quest.DataCompare.PL.SQLDataTables.Tables.ToString();
				ds.Tables.Add(dt);
				// Disposed only after the result set has been copied into dt.
				stmtHandle.Dispose();

				// Progress advances by fixed amounts per phase.
				plProgress.CurrentIndex += 10;
				plProgress.SetCaption(Quest.DataCompare.PL.Helpers.ResStrHelper.GetResString("Loader_msg_Reading_Views"));
				plProgress.CurrentStep = (int)Quest.DataCompare.PL.Progress.ECommandProgressStep.Views;

				Quest.DataCompare.PL.Settings.LogInfo(Quest.DataCompare.PL.Settings.Log__ReadingViews);

				// Fresh table and handle for the view query. The catalog and schema arguments
				// follow the same rules as for tables, with the type fixed to 'VIEW'. There is no
				// Recital or system-object handling for views.
				dt = new DataTable();
				stmtHandle = OdbcAPIManager.CreateStatementHandle((Connection as OdbcConnection).ConnectionHandle);
                catalogName = hasCatalogSupport ? Name : null;
                if (((OdbcConnection)Connection).IsJetEngineConnection || IsVisualFoxPro)
                {
                    tableName = null;
                }
                else
                {
                    tableName = hasCatalogSupport ? "%" : Name;
                }

                rc = OdbcAPI.SQLTablesW(
                    stmtHandle,
                    catalogName,
                    OdbcAPI.SQL_NTS,
                    tableName,
                    OdbcAPI.SQL_NTS,
                    "%",
                    OdbcAPI.SQL_NTS,
                    "'VIEW'",
                    OdbcAPI.SQL_NTS);

                if ((short)rc == 0 || rc == OdbcAPI.RETURNCODE.SUCCESS_WITH_INFO)
				{
					dt = OdbcAPIManager.ObtainResultSet((Connection as OdbcConnection), stmtHandle, "Views");
				}

				// Same narrowing by the object list as for tables.
				if (ObjectList != null && ObjectList.Count > 0)
				{
					List<DataRow> objRemoveList = new List<DataRow>();
					if (dt != null && dt.Rows.Count > 0)
					{
						foreach (DataRow row in dt.Rows)
						{
							bool bSkipRow = false;
							foreach (Quest.DataCompare.PL.DatabaseObject dboCheck in ObjectList)
							{
								if (row["TABLE_NAME"].ToString() == dboCheck.ObjectName)
								{
									bSkipRow = true;
									break;
								}
							}

							if (!bSkipRow)
								objRemoveList.Add(row);
						}
					}

					foreach(DataRow row in objRemoveList)
					{
						dt.Rows.Remove(row);
					}
				}

				// Key under which FillDBModel looks up the views.
				dt.TableName = Quest.DataCompare.PL.SQLDataTables.Views.ToString();
				ds.Tables.Add(dt);
				stmtHandle.Dispose();

				plProgress.CurrentIndex += 10;
				plProgress.SetCaption(Quest.DataCompare.PL.Helpers.ResStrHelper.GetResString("Loader_msg_Reading_Columns"));
				plProgress.CurrentStep = (int)Quest.DataCompare.PL.Progress.ECommandProgressStep.Columns;

				// The step moves to Columns here, while the column queries themselves run per
				// object in FillDBModel.
				Quest.DataCompare.PL.Settings.LogInfo(Quest.DataCompare.PL.Settings.Log__ReadingColumns);
			}
			catch(System.Threading.ThreadAbortException)
			{
				Connection.Disconnect();

				throw;
			}
			catch(Exception e)
			{
                // Other failures reset the progress step, log the error and rethrow, so the caller
                // never receives a partial DataSet.
                plProgress.CurrentStep = (int)Quest.DataCompare.PL.Progress.ECommandProgressStep.Nothing;

				Quest.DataCompare.PL.Settings.LogError(Quest.DataCompare.PL.Settings.Log__FatalReadingError);
				Quest.DataCompare.PL.Settings.LogException(e);

				throw;
			}
				
			return ds;
		}

		/// <summary>
		/// Builds the entity tree from the DataSet made by FillDBDataSet, then queries columns,
		/// indexes, primary keys and foreign keys object by object. In every region except foreign
		/// keys, a failing row or object is logged and skipped so the rest still loads.
		/// </summary>
		protected override void FillDBModel(DataSet dsDatabase, Quest.DataCompare.PL.Progress.ICommandProgress plProgress)
		{
			Quest.DataCompare.PL.Settings.LogInfo(Quest.DataCompare.PL.Settings.Log__ExtractingStarted);
			Quest.DataCompare.PL.Settings.LogInfo(string.Format(">>> {0}.{1} <<<", Parent.NameQuoted, NameQuoted));

			DataTable dt;
			// Reused across regions: each loop pass creates a new handle and disposes it in a
			// finally.
			OdbcHandle stmtHandle = null;
			string paramSchema;

            //Check if the driver has catalog functions support or not!
            bool hasCatalogSupport = (Connection as OdbcConnection).HasCatalogSupport;

			#region ***** First of all we need TABLES and VIEWS *****
			plProgress.SetCaption(Quest.DataCompare.PL.Helpers.ResStrHelper.GetResString("Loader_msg_Extracting_Tables"));
			plProgress.CurrentStep = (int)Quest.DataCompare.PL.Progress.ECommandProgressStep.Tables;

			Quest.DataCompare.PL.Settings.LogInfo(Quest.DataCompare.PL.Settings.Log__ExtractingTables);

			// Looked up by the name set in FillDBDataSet; a missing table skips this phase.
			dt = dsDatabase.Tables[Quest.DataCompare.PL.SQLDataTables.Tables.ToString()];
			if (dt != null)
			{
				for (int row = 0; row < dt.Rows.Count; row++)
				{
					try
					{
						OdbcTable tbl = new OdbcTable();
						// A TABLE_NAME that is not a string, such as DBNull, fails the cast; the
						// row is then logged and skipped by the catch below.
						InitEntity(tbl, (string)dt.Rows[row]["TABLE_NAME"]);

                        // With catalog support, the row's TABLE_SCHEM picks the schema. An empty
                        // value, or no catalog support, falls back to the database name, so such
                        // objects share one schema named after the database.
                        if (hasCatalogSupport)
                        {
                            string table_schem = dt.Rows[row]["TABLE_SCHEM"].ToString();
                            if (!string.IsNullOrEmpty(table_schem))
                            {
                                paramSchema = table_schem;
                            }
                            else
                            {
                                paramSchema = base.Name;
                            }
                        }
                        else
                        {
                            paramSchema = base.Name;
                        }

                        // Returns an existing schema with that name, or creates and registers a
                        // new one, so rows with the same schema name share one entity.
                        Quest.DataCompare.PL.DatabaseEntity dseParent = CreateParentSchema(paramSchema);
						if (dseParent is OdbcSchema)
						{
							((OdbcSchema)dseParent).Tables.Add(tbl);
						}
						else if (dseParent is OdbcDatabase)
						{
							((OdbcDatabase)dseParent).Tables.Add(tbl);
						}
						else
						{
							m_itreecollTables.Add(tbl);
						}

						tbl.Parent = dseParent;
					}
					catch(Exception e)
					{
						Quest.DataCompare.PL.Settings.LogWarning(Quest.DataCompare.PL.Settings.Log__ExtractionError);
						Quest.DataCompare.PL.Settings.LogDataRow(dt.Rows[row]);
						Quest.DataCompare.PL.Settings.LogException(e);
					}
				}
			}

			plProgress.CurrentIndex += 4;
			plProgress.SetCaption(Quest.DataCompare.PL.Helpers.ResStrHelper.GetResString("Loader_msg_Extracting_Views")) ;
			plProgress.CurrentStep = (int)Quest.DataCompare.PL.Progress.ECommandProgressStep.Views;		

			Quest.DataCompare.PL.Settings.LogInfo(Quest.DataCompare.PL.Settings.Log__ExtractingViews);

			dt = dsDatabase.Tables[Quest.DataCompare.PL.SQLDataTables.Views.ToString()];
			if (dt != null)
			{
				for (int row = 0; row < dt.Rows.Count; row++)
				{
					try
					{
						OdbcView vw = new OdbcView();
						InitEntity(vw, (string)dt.Rows[row]["TABLE_NAME"]);

                        // Same schema choice as for tables.
                        if (hasCatalogSupport)
                        {
                            string table_schem = dt.Rows[row]["TABLE_SCHEM"].ToString();
                            if (!string.IsNullOrEmpty(table_schem))
                            {
                                paramSchema = table_schem;
                            }
                            else
                            {
                                paramSchema = base.Name;
                            }
                        }
                        else
                        {
                            paramSchema = base.Name;
                        }

                        Quest.DataCompare.PL.DatabaseEntity dseParent = CreateParentSchema(paramSchema);
						if (dseParent is OdbcSchema)
						{
							((OdbcSchema)dseParent).Views.Add(vw);
						}
						else if (dseParent is OdbcDatabase)
						{
							((OdbcDatabase)dseParent).Views.Add(vw); 
						}
						else
						{
							m_itreecollViews.Add(vw);
						}

						vw.Parent = dseParent;
					}
					catch(Exception e)
					{
						Quest.DataCompare.PL.Settings.LogWarning(Quest.DataCompare.PL.Settings.Log__ExtractionError);
						Quest.DataCompare.PL.Settings.LogDataRow(dt.Rows[row]);
						Quest.DataCompare.PL.Settings.LogException(e);
					}
				}
			}

			plProgress.CurrentIndex += 2;
			plProgress.SetCaption(Quest.DataCompare.PL.Helpers.ResStrHelper.GetResString("Loader_msg_Extracting_Columns"));
			plProgress.CurrentStep = (int)Quest.DataCompare.PL.Progress.ECommandProgressStep.Columns;

			Quest.DataCompare.PL.Settings.LogInfo(Quest.DataCompare.PL.Settings.Log__ExtractingColumns);
			#endregion

			#region ***** MetaSchema Columns *****
			// Iterates the schemas registered by CreateParentSchema above, so tables and views
			// must be extracted first.
			foreach (Quest.DataCompare.PL.Database schema in m_itreecollSchemas)
			{
				// Tables and views are merged into one list so both get their columns the same
				// way.
				List <OdbcObjectWithColumns> col = new List<OdbcObjectWithColumns>();
				foreach(OdbcObjectWithColumns tbl in schema.Tables)
				{
					col.Add(tbl);
				}

				foreach(OdbcObjectWithColumns view in schema.Views)
				{
					col.Add(view);
				}

				foreach(OdbcObjectWithColumns tblvw in col)
				{
					// A new handle per object; the finally below disposes it whether or not the
					// call succeeds.
					stmtHandle = OdbcAPIManager.CreateStatementHandle((Connection as OdbcConnection).ConnectionHandle);
					try
					{
						dt = new DataTable();
						// With catalog support, the database name is passed as the catalog and
						// again as the schema; without it, the catalog is null and only the schema
						// gets the name. An empty name moves to the catalog and the schema becomes
						// null.
						string tblSchemaName = hasCatalogSupport ? Name : null;
						string tblName = Name;
						if (hasCatalogSupport && string.IsNullOrEmpty(tblSchemaName))
						{
							tblSchemaName = tblName;
							tblName = null;
						}

						// Jet and Visual FoxPro always get a null schema argument here.
						if (IsVisualFoxPro || ((OdbcConnection)Connection).IsJetEngineConnection)
						{
							tblName = null;
						}

						OdbcAPI.RETURNCODE rc;

						if (hasCatalogSupport)
						{
							// The object name is exact, and "%" matches all of its columns.
							rc = OdbcAPI.SQLColumnsW(
								stmtHandle,
								tblSchemaName,
								OdbcAPI.SQL_NTS,
								tblName,
								OdbcAPI.SQL_NTS,
								tblvw.Name,
								OdbcAPI.SQL_NTS,
								"%",
								OdbcAPI.SQL_NTS);
						}
						else
						{
							rc = OdbcAPI.SQLColumnsW(
								stmtHandle,
								null,
								OdbcAPI.SQL_NTS,
								tblName,
								OdbcAPI.SQL_NTS,
								tblvw.Name,
								OdbcAPI.SQL_NTS,
								"%",
								OdbcAPI.SQL_NTS);
						}

						// On any other return code, dt stays the new empty table and adds no
						// columns.
						if ((short)rc == 0 || rc == OdbcAPI.RETURNCODE.SUCCESS_WITH_INFO)
						{
							dt = OdbcAPIManager.ObtainResultSet((Connection as OdbcConnection), stmtHandle, "Columns");
						}
					}
					finally
					{
						stmtHandle.Dispose();
					}

					if (dt != null)
					{
						// Columns are renamed by position to the standard SQLColumns names, so the
						// code below can read them by name whatever the driver called them.
						if (dt.Columns.Count > 0)
						{
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 0, "TABLE_CAT");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 1, "TABLE_SCHEM");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 2, "TABLE_NAME");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 3, "COLUMN_NAME");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 4, "DATA_TYPE");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 5, "TYPE_NAME");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 6, "COLUMN_SIZE");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 7, "BUFFER_LENGTH");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 8, "DECIMAL_DIGITS");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 9, "NUM_PREC_RADIX");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 10, "NULLABLE");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 11, "REMARKS");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 12, "COLUMN_DEF");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 13, "SQL_DATA_TYPE");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 14, "SQL_DATETIME_SUB");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 15, "CHAR_OCTET_LENGTH");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 16, "ORDINAL_POSITION");
							OdbcInterop.OdbcUtils.AssignColumnName(dt, 17, "IS_NULLABLE");
						}

						// Each row becomes one OdbcColumn; a row that fails any conversion is
						// logged and dropped.
						for (int row = 0; row < dt.Rows.Count; row++)
						{
							try
							{
								DataRow currentRow = dt.Rows[row];
								OdbcColumn column = new OdbcColumn();
								InitEntity(column, (string)currentRow["COLUMN_NAME"]);				
								// NULLABLE converts to bool, so 0 gives false and any other number
								// gives true.
								column.IsNullable = Convert.ToBoolean(currentRow["NULLABLE"]);
								column.DataType = (OdbcAPI.SQL_DATA_TYPES)Convert.ToInt16(currentRow["SQL_DATA_TYPE"]);
								// BUFFER_LENGTH is multiplied by 8, so a buffer length of 4 gives
								// a Length of 32.
								column.Length = Convert.ToInt32(currentRow["BUFFER_LENGTH"]) * 8;
								// DBNull is not null, so a missing default passes this test and is
								// stored as the empty string that DBNull's ToString returns.
								object obDataDefault = currentRow["COLUMN_DEF"];
								if (obDataDefault != null)
								{
									column.DataDefault = obDataDefault.ToString();
								}

								// The row's TABLE_SCHEM picks the schema; if that lookup gives
								// null, the schema named after the database is used. This matches
								// the fallback used when the tables were extracted.
								OdbcSchema schemaParent = (OdbcSchema)m_itreecollSchemas[currentRow["TABLE_SCHEM"].ToString()];
								if (schemaParent == null)
								{
									schemaParent = (OdbcSchema)m_itreecollSchemas[Name];
								}

								if (schemaParent != null)
								{
									// The column goes to the table with that name, or else to the
									// view; if neither exists in the schema, the column is
									// dropped.
									string objName = dt.Rows[row]["TABLE_NAME"].ToString();
									OdbcObjectWithColumns parent = (OdbcObjectWithColumns)schemaParent.Tables[objName];
									if (parent == null)
									{
										parent = (OdbcObjectWithColumns)schemaParent.Views[objName];
									}

									if (parent != null)
									{
										parent.Columns.Add(column);
										column.Parent = parent;
									}
								}
							}
							catch(Exception e)
							{
								Quest.DataCompare.PL.Settings.LogWarning(Quest.DataCompare.PL.Settings.Log__ExtractionError);
								Quest.DataCompare.PL.Settings.LogDataRow(dt.Rows[row]);
								Quest.DataCompare.PL.Settings.LogException(e);
							}
						}
					}
				}
			}
			#endregion

			plProgress.CurrentIndex += 32;
			plProgress.SetCaption(Quest.DataCompare.PL.Helpers.ResStrHelper.GetResString("Loader_msg_Reading_Indexes"));
			plProgress.CurrentStep = (int)Quest.DataCompare.PL.Progress.ECommandProgressStep.Indexes;		

			Quest.DataCompare.PL.Settings.LogInfo(Quest.DataCompare.PL.Settings.Log__ReadingIndexes);

			#region ***** Indexes *****
			// Only tables are queried for indexes, not views.
			foreach(Quest.DataCompare.PL.Database schema in m_itreecollSchemas)
			{
				foreach (OdbcObjectWithColumns tbl in schema.Tables)
				{
					try
					{
						stmtHandle = OdbcAPIManager.CreateStatementHandle((Connection as OdbcConnection).ConnectionHandle);
						dt = new DataTable();

                        // Visual FoxPro gets a null name. Otherwise the name is the catalog when
                        // there is catalog support, and is passed as the schema when there is not.
                        string statCatalogName = IsVisualFoxPro ? null : Name;

						// SQL_INDEX_UNIQUE asks SQLStatistics for the unique indexes of this table
						// only.
						OdbcAPI.RETURNCODE rc1 = hasCatalogSupport ? 
							OdbcAPI.SQLStatisticsW(
								stmtHandle,
                                statCatalogName,
								OdbcAPI.SQL_NTS,
								null,
								OdbcAPI.SQL_NTS,
								tbl.Name,
								OdbcAPI.SQL_NTS,
								(short)OdbcAPI.ExtraStatisticsIndexType.SQL_INDEX_CLUSTERED,
								(short)OdbcAPI.Unique.SQL_INDEX_UNIQUE
								)
							:
							OdbcAPI.SQLStatisticsW(
								stmtHandle,
								null,
								OdbcAPI.SQL_NTS,
                                statCatalogName,
								OdbcAPI.SQL_NTS,
								tbl.Name,
								OdbcAPI.SQL_NTS,
								(short)OdbcAPI.ExtraStatisticsIndexType.SQL_INDEX_CLUSTERED,
								(short)OdbcAPI.Unique.SQL_INDEX_UNIQUE
								);

						if ((short)rc1 == 0 || rc1 == OdbcAPI.RETURNCODE.SUCCESS_WITH_INFO)
						{
							dt = OdbcAPIManager.ObtainResultSet((Connection as OdbcConnection), stmtHandle, "Indexes"); 
						}

						if (dt != null)
						{
							// Renamed by position to the standard SQLStatistics names.
							if (dt.Columns.Count > 0)
							{
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 0, "TABLE_CAT");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 1, "TABLE_SCHEM");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 2, "TABLE_NAME");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 3, "NON_UNIQUE");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 4, "INDEX_QUALIFIER");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 5, "INDEX_NAME");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 6, "TYPE");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 7, "ORDINAL_POSITION");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 8, "COLUMN_NAME");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 9, "ASC_OR_DESC");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 10, "CARDINALITY");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 11, "PAGES");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 12, "FILTER_CONDITION");
							}

							// Rows that share an INDEX_NAME build up one index, with its columns
							// in result order. For example, rows (IX_A, a) and (IX_A, b) give IX_A
							// over a, then b. Rows with an empty index name are skipped.
							for (int row = 0; row < dt.Rows.Count; row++)
							{
								string indexName = dt.Rows[row]["INDEX_NAME"].ToString();
								if (!string.IsNullOrEmpty(indexName))
								{
									OdbcIndex idx;

									if (!tbl.Indexes.ContainsKey(indexName))
									{
										idx = new OdbcIndex();
										InitEntity(idx, indexName);
										tbl.Indexes.Add(idx);
									}
                                    else
                                    {
	                  				    idx = (OdbcIndex)tbl.Indexes[indexName];
                                    }

									string colName = dt.Rows[row]["COLUMN_NAME"].ToString();
									if (!string.IsNullOrEmpty(colName))
									{
										// The column is looked up by name among those created in
										// the columns region.
										idx.Columns.Add(tbl.Columns[colName]);
									}

									// The TYPE value decides: a clustered index marks its column
									// as part of the primary key, and any other type marks it
									// unique and stores the index with the other type.
									byte bIndexType = Convert.ToByte(dt.Rows[row]["TYPE"]);
									OdbcColumn col = (OdbcColumn)tbl.Columns[colName];
									col.HasIndex = true;

									if (bIndexType == (byte)OdbcAPI.ExtraStatisticsIndexType.SQL_INDEX_CLUSTERED)
									{
										idx.IndexType = (byte)OdbcAPI.ExtraStatisticsIndexType.SQL_INDEX_CLUSTERED;
										col.IsInPrimaryKey = true;
									}
									else
									{
										idx.IndexType = (byte)OdbcAPI.ExtraStatisticsIndexType.SQL_INDEX_OTHER;
										col.Unique = true;
									}
								}
							}
						}
					}
					catch(Exception e)
					{
						// A failing table is logged, and the remaining tables still load.
						Quest.DataCompare.PL.Settings.LogException(e);
					}
					finally
					{
						stmtHandle.Dispose();
					}
				}
			}
			#endregion

			plProgress.CurrentIndex += 10;
			plProgress.SetCaption(Quest.DataCompare.PL.Helpers.ResStrHelper.GetResString("Loader_msg_Extracting_PrimaryKeys"));

			Quest.DataCompare.PL.Settings.LogInfo(Quest.DataCompare.PL.Settings.Log__ExtractingPrimaryKeys);

			#region ***** Primary Keys *****
			// Both tables and views are queried for primary keys.
			foreach(Quest.DataCompare.PL.Database schema in m_itreecollSchemas)
			{
				List <OdbcObjectWithColumns> col = new List<OdbcObjectWithColumns>();
				foreach(OdbcObjectWithColumns tbl in schema.Tables)
				{
					col.Add(tbl);
				}

				foreach(OdbcObjectWithColumns view in schema.Views)
				{
					col.Add(view);
				}

				foreach(OdbcObjectWithColumns tblvw in col)
				{
					try
					{
						stmtHandle = OdbcAPIManager.CreateStatementHandle((Connection as OdbcConnection).ConnectionHandle);

							dt = new DataTable();

							// The catalog is null with length 0; the schema is the name of the
							// object's parent schema entity.
							OdbcAPI.RETURNCODE rc = OdbcAPI.SQLPrimaryKeysW(
								stmtHandle,
								null,
								0,
								// current schema, not MetaSchema
								tblvw.Parent.Name,
								OdbcAPI.SQL_NTS,
								// the name of the current table
								tblvw.Name,
								OdbcAPI.SQL_NTS);

							if ((short)rc == 0 || rc == OdbcAPI.RETURNCODE.SUCCESS_WITH_INFO)
							{
								dt = OdbcAPIManager.ObtainResultSet((Connection as OdbcConnection), stmtHandle, "PKeys"); 
							}

							if (dt != null)
							{
								if (dt.Columns.Count > 0)
								{
									OdbcInterop.OdbcUtils.AssignColumnName(dt, 0, "TABLE_CAT");
									OdbcInterop.OdbcUtils.AssignColumnName(dt, 1, "TABLE_SCHEM");
									OdbcInterop.OdbcUtils.AssignColumnName(dt, 2, "TABLE_NAME");
									OdbcInterop.OdbcUtils.AssignColumnName(dt, 3, "COLUMN_NAME");
									OdbcInterop.OdbcUtils.AssignColumnName(dt, 4, "KEY_SEQ");
									OdbcInterop.OdbcUtils.AssignColumnName(dt, 5, "PK_NAME");
								}

								for (int row = 0; row < dt.Rows.Count; row++)
								{
									try
									{
										// Each key creates or reuses an index with the key's name.
										// A key already found by the statistics query is merged
										// with it, and its type becomes clustered.
										string pkName = dt.Rows[row]["PK_NAME"].ToString();
										OdbcIndex idx = null;

										if (!string.IsNullOrEmpty(pkName))
										{
											if (tblvw.Indexes[pkName] == null)
											{
												idx = new OdbcIndex();
												InitEntity(idx, pkName);
												tblvw.Indexes.Add(idx);
											}
											else
											{
												idx = (OdbcIndex)tblvw.Indexes[pkName];
											}

											idx.IndexType = (byte)OdbcAPI.ExtraStatisticsIndexType.SQL_INDEX_CLUSTERED;
											// The key column is marked as part of the primary key
											// and added to the index in key order.
											string colName = dt.Rows[row]["COLUMN_NAME"].ToString();
											if (!string.IsNullOrEmpty(colName))
											{
												((OdbcColumn)tblvw.Columns[colName]).IsInPrimaryKey = true;
												idx.Columns.Add(tblvw.Columns[colName]);
											}
										}
									}
									catch(Exception e)
									{
										Quest.DataCompare.PL.Settings.LogException(e);
									}
								}
							}
						}
					catch(Exception e)
					{
						Quest.DataCompare.PL.Settings.LogException(e);
					}
					finally
					{
						stmtHandle.Dispose();
					}
				}
			}
			#endregion

			plProgress.CurrentIndex += 15;
			plProgress.SetCaption(Quest.DataCompare.PL.Helpers.ResStrHelper.GetResString("Loader_msg_Extracting_Foreign_Keys"));

			Quest.DataCompare.PL.Settings.LogInfo(Quest.DataCompare.PL.Settings.Log__ExtractingForeign_Keys);

			#region ***** Foreign Keys *****
			// Tables and views are both queried for foreign keys.
			foreach(Quest.DataCompare.PL.Database schema in m_itreecollSchemas)
			{
				List <OdbcObjectWithColumns> col = new List<OdbcObjectWithColumns>();
				foreach(OdbcObjectWithColumns tbl in schema.Tables)
				{
					col.Add(tbl);
				}

				foreach(OdbcObjectWithColumns view in schema.Views)
				{
					col.Add(view);
				}

				foreach(OdbcObjectWithColumns tblvw in col)
				{
					try
					{
						stmtHandle = OdbcAPIManager.CreateStatementHandle((Connection as OdbcConnection).ConnectionHandle);
						dt = new DataTable();

						// Only the last pair, the foreign-key table name, is given. SQLForeignKeys
						// then returns the foreign keys held by this object and the primary keys
						// they refer to, without limiting catalog or schema.
						OdbcAPI.RETURNCODE rc = OdbcAPI.SQLForeignKeysW(
							stmtHandle,
							null,
							0,
							null,
							0,
							null,
							0,
							null,
							0,
							null,
							0,
							// the name of the current table
							tblvw.Name,
							OdbcAPI.SQL_NTS);

						if ((short)rc == 0 || rc == OdbcAPI.RETURNCODE.SUCCESS_WITH_INFO)
						{
							dt = OdbcAPIManager.ObtainResultSet((Connection as OdbcConnection), stmtHandle, "FKeys"); 
						}

						if (dt != null)
						{
							if (dt.Columns.Count > 0)
							{
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 0, "PKTABLE_CAT");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 1, "PKTABLE_SCHEM");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 2, "PKTABLE_NAME");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 3, "PKCOLUMN_NAME");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 4, "FKTABLE_CAT");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 5, "FKTABLE_SCHEM");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 6, "FKTABLE_NAME");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 7, "FKCOLUMN_NAME");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 8, "KEY_SEQ");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 9, "UPDATE_RULE");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 10, "DELETE_RULE");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 11, "FK_NAME");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 12, "PK_NAME");
								OdbcInterop.OdbcUtils.AssignColumnName(dt, 13, "DEFERRABILITY");
							}

							for (int row = 0; row < dt.Rows.Count; row++)
							{
								// This region has no catch, so an exception from any row
								// propagates to the caller once the finally has disposed the
								// handle.
								string fkName = (string)dt.Rows[row]["FK_NAME"];
								OdbcIndex idx = null;

								if (!string.IsNullOrEmpty(fkName))
								{
									if (tblvw.Indexes[fkName] == null)
									{
										idx = new OdbcIndex();
										InitEntity(idx, fkName);
										tblvw.Indexes.Add(idx);
									}
									else
									{
										idx = (OdbcIndex)tblvw.Indexes[fkName];
									}

									// Foreign keys are stored as indexes with the hashed type,
									// which keeps them apart from clustered primary keys and other
									// indexes. Rows with the same FK_NAME merge into one index.
									idx.IndexType = (byte)OdbcAPI.ExtraStatisticsIndexType.SQL_INDEX_HASHED;
									// The referencing column in this object is marked as part of a
									// foreign key and added to the index.
									string colName = (string)dt.Rows[row]["FKCOLUMN_NAME"];
									if (!string.IsNullOrEmpty(colName))
									{
										((OdbcColumn)tblvw.Columns[colName]).IsInForeignKey = true;
										idx.Columns.Add(tblvw.Columns[colName]);
									}
								}
							}
						}
					}
					finally
					{
						stmtHandle.Dispose();
					}
				}
			}
			#endregion

			plProgress.CurrentIndex += 15;
		}

        #region Helper Properties

        /// <summary>
        /// True when the connection's driver file name is VFPODBC.DLL, compared without regard to
        /// case. Several catalog calls above null out a schema or catalog argument for this driver.
        /// </summary>
        public bool IsVisualFoxPro
        {
            get
            {
                return (this.Connection as OdbcConnection).DriverInfo.DriverName.Equals("VFPODBC.DLL", StringComparison.InvariantCultureIgnoreCase);
            }
        }
        #endregion

        /// <summary>
        /// Looks up a schema entity by name in m_itreecollSchemas. When none exists, it creates,
        /// initializes and registers an OdbcSchema with this database as its parent. Repeated calls
        /// with one name therefore return the same entity.
        /// </summary>
        private Quest.DataCompare.PL.DatabaseEntity CreateParentSchema(string schemaName)
		{
			Quest.DataCompare.PL.DatabaseEntity dseSchema = null;
			
			if (!m_itreecollSchemas.ContainsKey(schemaName))
			{
				dseSchema = new OdbcSchema();
				InitEntity(dseSchema, schemaName);
				dseSchema.Parent = this;

				m_itreecollSchemas.Add(dseSchema);
			}
			else
			{
				dseSchema = m_itreecollSchemas[schemaName];
			}

			return dseSchema;
		}

		/// <summary>
		/// Removes the rows whose TABLE_NAME starts with "BIN$" and ends with "$0", and returns the
		/// same table changed in place. For example, "BIN$x$0" is removed and "BIN$x$1" stays. Rows
		/// are removed after the loop for the same enumeration reason as in FillDBDataSet.
		/// </summary>
		public DataTable CleanOracleTableList(DataTable dtTables)
		{
			//remove deleted dependent tables

			List<DataRow> objRemoveList = new List<DataRow>();
			foreach (DataRow row in dtTables.Rows)
			{
				// DBNull passes the null test, but its ToString gives an empty string, which fails
				// StartsWith, so such rows are kept.
				if (row["TABLE_NAME"] != null
					&& row["TABLE_NAME"].ToString().StartsWith("BIN$")
					&& row["TABLE_NAME"].ToString().EndsWith("$0"))
				{
					objRemoveList.Add(row);
				}
			}

			foreach (DataRow row in objRemoveList)
			{
				dtTables.Rows.Remove(row);
			}
			return dtTables;
		}
	}
}
