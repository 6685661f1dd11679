/*
 * Loads an Oracle schema in two phases for comparison. FillDBDataSet connects, runs eight catalog
 * queries with the database name bound as OWNER, and optionally filters each query to a given list
 * of object names; it stores every result as a DataTable named after an OracleDataTables value.
 * FillDBModel then looks those tables up by the same names and builds tables, views, columns,
 * triggers, indexes and constraints. The order matters: children find their parent by name in the
 * collections that OnCreated creates and that earlier steps have already filled. Both phases
 * advance the shared progress object and write to the Settings log.
 */
namespace Quest.DataCompare.PLOracle
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;

	using Quest.DataCompare.PL;
	using Quest.DataCompare.PL.Enumerators;
	using Quest.DataCompare.PL.Progress;
	using Quest.DataCompare.PL.Helpers;


	/// <summary>
	/// Oracle-specific Database that supplies the raw reading step, the model-building step and the
	/// catalog collections the model is built into.
	/// </summary>
	public class OracleDatabase : Database
	{
		/// <summary>
		/// Returns a DataSet named "DB" holding one DataTable per catalog query. When ObjectList
		/// has entries, each query is narrowed to those object names. On any failure the connection
		/// is closed and the exception is rethrown, so callers never receive a partial DataSet.
		/// </summary>
		protected override DataSet FillDBDataSet(ICommandProgress plProgress, List<DatabaseObject> ObjectList)
		{
			// Filter template that holds a {0} placeholder; each query fills it with its own
			// column alias through String.Format.
			String sWhereObj = String.Empty;

			if (ObjectList != null)
			{
				if (ObjectList.Count > 0)
				{
					// Set after the first object is appended, so " OR " goes in front of every
					// object except the first.
					bool bIsFirst = false;
					sWhereObj += "(";
					foreach (DatabaseObject obj in ObjectList)
					{
						if (bIsFirst)
						{
							sWhereObj += " OR ";
						}
						// Single quotes are doubled so the name stays inside the SQL literal. For
						// the names EMP and O'X the finished template is "( ( {0} = 'EMP') OR  (
						// {0} = 'O''X')) ".
						sWhereObj += " ( {0} = '" + obj.ObjectName.Replace("'", "''") + "')";
						bIsFirst = true;
					}
					sWhereObj += ") ";
				}
			}


			DataSet DBDataSet = new DataSet("DB");

			#region Log record

			Settings.LogInfo(Settings.Log__ReadingStarted);
			Settings.LogInfo(String.Format(">>> {0}.{1} <<<", Parent.NameQuoted, NameQuoted));

			#endregion Log record

			// Resets the query builder's state before the server version for this read is
			// assigned.
			OracleSQLQueries.ResetInit();

			#region Reading from DB

			try
			{
				plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Connecting"));
				plProgress.CurrentStep = 0;
				#region Log record
				Settings.LogInfo(Settings.Log__ReadingServerParameters);
				#endregion

				String newDatabaseName = String.Empty;

				ServerVersion newServerVersion = new ServerVersion();

				((OracleConnection)Connection).Connect();

				// The version is read only after Connect, and it is passed to OracleSQLQueries
				// before the first GetSQLQuery call, so every query text is built for this
				// server's version.
				newServerVersion.Value = ((OracleConnection)Connection).OraVersion;

                newDatabaseName = base.Name;
                OracleSQLQueries.Version = newServerVersion;

                // Read time is stamped once the connection and version are in place, before any
                // catalog rows are fetched.
                ReadTime = System.DateTime.Now;

                #region Log record
                Settings.LogInfo(String.Format(ResStrHelper.GetResString("Log_Server_Version"), ServerVersion.Value));
                #endregion

                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Tables"));
                plProgress.CurrentStep = (int)OracleDataTables.Tables;

                #region Log record
                Settings.LogInfo(Settings.Log__ReadingTables);
                #endregion
                // One parameter list is shared by all eight queries; each query binds the schema
                // owner from the database's own name.
                SortedList parameters = new SortedList();
                parameters.Add("OWNER", newDatabaseName);
                String sQuery = OracleSQLQueries.GetSQLQuery(OracleDataTables.Tables, getPrefix());
                if (!String.IsNullOrEmpty(sWhereObj))
                {
                    // Splices the filter in right after the first "where" found
                    // case-insensitively, skipping five letters plus one following character. For
                    // example, "... where owner = :OWNER" becomes "... where ( ( t.table_name =
                    // 'EMP')) AND owner = :OWNER". The query text therefore has to contain a where
                    // clause.
                    sQuery = sQuery.Insert(sQuery.ToLowerInvariant().IndexOf("where") + 6, String.Format(sWhereObj, "t.table_name") + " AND ");
                }
                DataTable tTables = Connection.ExecuteQuery(sQuery, parameters);
                tTables.TableName = OracleDataTables.Tables.ToString();
                DBDataSet.Tables.Add(tTables);
                // The eight reading steps add 6, 4, 10, 14, 10, 2, 16 and 18, which is 80 in all.
                // FillDBModel adds the other 20, so a full load moves CurrentIndex forward by 100.
                plProgress.CurrentIndex = plProgress.CurrentIndex + 6;
                
                
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Views"));
                plProgress.CurrentStep = (int)OracleDataTables.Views;

                #region Log record
                Settings.LogInfo(Settings.Log__ReadingViews);
                #endregion

                // Views are filtered on the view name, so the same object list selects both tables
                // and views.
                sQuery = OracleSQLQueries.GetSQLQuery(OracleDataTables.Views, getPrefix());
                if (!String.IsNullOrEmpty(sWhereObj))
                {
                    sQuery = sQuery.Insert(sQuery.ToLowerInvariant().IndexOf("where") + 6, String.Format(sWhereObj, "v.view_name") + " AND ");
                }
                DataTable tViews = Connection.ExecuteQuery(sQuery, parameters);
                tViews.TableName = OracleDataTables.Views.ToString();
                if (tViews != null)
                {
                    DBDataSet.Tables.Add(tViews);
                }
                plProgress.CurrentIndex = plProgress.CurrentIndex + 4;


                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Columns"));
                plProgress.CurrentStep = (int)OracleDataTables.Columns;

                #region Log record
                Settings.LogInfo(Settings.Log__ReadingColumns);
                #endregion

                // Columns are filtered on their owning table or view name, not on the column name.
                sQuery = OracleSQLQueries.GetSQLQuery(OracleDataTables.Columns, getPrefix());
                if (!String.IsNullOrEmpty(sWhereObj))
                {
                    sQuery = sQuery.Insert(sQuery.ToLowerInvariant().IndexOf("where") + 6, String.Format(sWhereObj, "c.table_name") + " AND ");
                }
                DataTable tColumns = Connection.ExecuteQuery(sQuery, parameters);
                tColumns.TableName = OracleDataTables.Columns.ToString();
                if (tColumns != null)
                {
                    DBDataSet.Tables.Add(tColumns);
                }
                plProgress.CurrentIndex = plProgress.CurrentIndex + 10;


                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Indexes"));
                plProgress.CurrentStep = (int)OracleDataTables.Indexes;

                #region Log record
                Settings.LogInfo(Settings.Log__ReadingIndexColumns);
                #endregion

                // Index columns are read before the indexes themselves; FillDBModel needs both
                // tables and groups these rows by index name.
                sQuery = OracleSQLQueries.GetSQLQuery(OracleDataTables.IndexColumns, getPrefix());
                if (!String.IsNullOrEmpty(sWhereObj))
                {
                    sQuery = sQuery.Insert(sQuery.ToLowerInvariant().IndexOf("where") + 6, String.Format(sWhereObj, "ics.table_name") + " AND ");
                }

                DataTable tIdxCols = Connection.ExecuteQuery(sQuery, parameters);
                tIdxCols.TableName = OracleDataTables.IndexColumns.ToString();
                if (tIdxCols != null)
                {
                    DBDataSet.Tables.Add(tIdxCols);
                }
                plProgress.CurrentIndex = plProgress.CurrentIndex + 14;


                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Indexes"));
                plProgress.CurrentStep = (int)OracleDataTables.Indexes;

                #region Log record
                Settings.LogInfo(Settings.Log__ReadingIndexes);
                #endregion

                sQuery = OracleSQLQueries.GetSQLQuery(OracleDataTables.Indexes, getPrefix());
                if (!String.IsNullOrEmpty(sWhereObj))
                {
                    sQuery = sQuery.Insert(sQuery.ToLowerInvariant().IndexOf("where") + 6, String.Format(sWhereObj, "i.table_name") + " AND ");
                }

                DataTable tIndexes = Connection.ExecuteQuery(sQuery, parameters);
                tIndexes.TableName = OracleDataTables.Indexes.ToString();
                if (tIndexes != null)
                {
                    DBDataSet.Tables.Add(tIndexes);
                }
                plProgress.CurrentIndex = plProgress.CurrentIndex + 10;


                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Triggers"));
                plProgress.CurrentStep = (int)OracleDataTables.Triggers;

                #region Log record
                Settings.LogInfo(Settings.Log__ReadingTriggers);
                #endregion

                sQuery = OracleSQLQueries.GetSQLQuery(OracleDataTables.Triggers, getPrefix());
                if (!String.IsNullOrEmpty(sWhereObj))
                {
                    // This filter uses the unqualified table_name column, unlike the aliased
                    // columns the other queries use.
                    sQuery = sQuery.Insert(sQuery.ToLowerInvariant().IndexOf("where") + 6, String.Format(sWhereObj, "table_name") + " AND ");
                }

                DataTable tTriggers = Connection.ExecuteQuery(sQuery, parameters);
                tTriggers.TableName = OracleDataTables.Triggers.ToString();
                if (tTriggers != null)
                {
                    DBDataSet.Tables.Add(tTriggers);
                }
                plProgress.CurrentIndex = plProgress.CurrentIndex + 2;

                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Constraints"));
                plProgress.CurrentStep = (int)OracleDataTables.Constraints;

                #region Log record
                Settings.LogInfo(Settings.Log__ReadingConstaints);
                #endregion

                sQuery = OracleSQLQueries.GetSQLQuery(OracleDataTables.Constraints, getPrefix());
                if (!String.IsNullOrEmpty(sWhereObj))
                {
                    sQuery = sQuery.Insert(sQuery.ToLowerInvariant().IndexOf("where") + 6, String.Format(sWhereObj, "con.table_name") + " AND ");
                }

                DataTable tConstraints = Connection.ExecuteQuery(sQuery, parameters);
                tConstraints.TableName = OracleDataTables.Constraints.ToString();
                if (tConstraints != null)
                {
                    DBDataSet.Tables.Add(tConstraints);
                }
                plProgress.CurrentIndex = plProgress.CurrentIndex + 16;

                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Constraints"));
                plProgress.CurrentStep = (int)OracleDataTables.Constraints;

                #region Log record
                Settings.LogInfo(Settings.Log__ReadingConstaintColumns);
                #endregion

                // Constraint column rows are stored under the ConstrColumns name; FillDBModel
                // groups them by constraint name to attach columns to each constraint.
                sQuery = OracleSQLQueries.GetSQLQuery(OracleDataTables.ConstrColumns, getPrefix());
                if (!String.IsNullOrEmpty(sWhereObj))
                {
                    sQuery = sQuery.Insert(sQuery.ToLowerInvariant().IndexOf("where") + 6, String.Format(sWhereObj, "ccs.table_name") + " AND ");
                }

                DataTable tConstrColumns = Connection.ExecuteQuery(sQuery, parameters);
                tConstrColumns.TableName = OracleDataTables.ConstrColumns.ToString();
                if (tConstrColumns != null)
                {
                    DBDataSet.Tables.Add(tConstrColumns);
                }
                plProgress.CurrentIndex = plProgress.CurrentIndex + 18;

			}
			catch (System.Threading.ThreadAbortException)
			{
				// A thread abort only closes the connection and propagates; nothing is logged.
				// This catch has to precede the general Exception catch, because
				// ThreadAbortException derives from Exception.
				Connection.Disconnect();
				throw;
			}
			catch (Exception caughtException)
			{
				Connection.Disconnect();
				// Any other failure closes the connection, resets the progress step and logs the
				// error and exception before rethrowing.
				plProgress.CurrentStep = 1;
				#region Log record
				Settings.LogError(Settings.Log__FatalReadingError);
				Settings.LogException(caughtException);
				#endregion
				throw;
			}

			#endregion

			#region Log record
			Settings.LogInfo(Settings.Log__ReadingCompleted);
			#endregion

			return DBDataSet;
		}

		/// <summary>
		/// Turns the DataSet from FillDBDataSet into model objects in a fixed order. Tables and
		/// views come first, then columns, triggers, indexes and constraints, because each later
		/// step finds its parent by name in the collections filled earlier. Each object row is
		/// wrapped in its own try/catch, so a bad row is logged as a warning and skipped while the
		/// rest still load.
		/// </summary>
		protected override void FillDBModel(DataSet dsDatabase, ICommandProgress plProgress)
		{
			#region Log record
			Settings.LogInfo(Settings.Log__ExtractingStarted);
			Settings.LogInfo(String.Format(">>> {0}.{1} <<<", Parent.NameQuoted, NameQuoted));
			#endregion Log record

			plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Tables"));
			plProgress.CurrentStep = (int)OracleDataTables.Tables;

			#region Log record
			Settings.LogInfo(Settings.Log__ExtractingTables);
			#endregion

			#region Analysing

			// Each table row becomes an OracleTable keyed by table_name in the tables collection,
			// and later steps look the table up by that key.
			DataTable tRefObjects = dsDatabase.Tables[OracleDataTables.Tables.ToString()];
			for (int i = 0; i < tRefObjects.Rows.Count; i++)
			{
				try
				{
					OracleTable newObject = new OracleTable();
					InitEntity(newObject, (string)tRefObjects.Rows[i]["table_name"]);
					newObject.Parent = this;
					m_itreecollTables.Add(newObject);
				}
				catch (Exception e)
				{
					Settings.LogWarning(Settings.Log__ExtractionError);
					Settings.LogDataRow(tRefObjects.Rows[i]);
					Settings.LogException(e);
				}
			}

			plProgress.CurrentIndex += 1;
			plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Views"));
			plProgress.CurrentStep = (int)OracleDataTables.Views;

			#region Log record
			Settings.LogInfo(Settings.Log__ExtractingViews);
			#endregion
			// The views table is checked for null before use, so a missing views result only
			// leaves the views collection empty.
			tRefObjects = dsDatabase.Tables[OracleDataTables.Views.ToString()];
			if (tRefObjects != null)
			{
				for (int i = 0; i < tRefObjects.Rows.Count; i++)
				{
					try
					{
						OracleView newObject = new OracleView();
						InitEntity(newObject, (string)tRefObjects.Rows[i]["view_name"]);
						newObject.Parent = this;
						m_itreecollViews.Add(newObject);
					}
					catch (Exception e)
					{
						Settings.LogWarning(Settings.Log__ExtractionError);
						Settings.LogDataRow(tRefObjects.Rows[i]);
						Settings.LogException(e);
					}
				}
			}
			plProgress.CurrentIndex += 1;
			plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Columns"));
			plProgress.CurrentStep = (int)OracleDataTables.Columns;

			#region Log record
			Settings.LogInfo(Settings.Log__ExtractingColumns);
			#endregion
			// Each column row is attached to a parent found by table_name. Tables are checked
			// before views, and a column with no matching parent is built but dropped.
			DataTable tChildObjects = dsDatabase.Tables[OracleDataTables.Columns.ToString()];
			if (tChildObjects != null)
			{
				for (int i = 0; i < tChildObjects.Rows.Count; i++)
				{
					DataRow row = tChildObjects.Rows[i];
					try
					{
						OracleColumn newObject = new OracleColumn();
						InitEntity(newObject, (string)row["column_name"]);
						newObject.Name = (string)row["column_name"];
						newObject.DataType = GetTypeFromDataRowField(row, "data_type");
						newObject.Scale = GetInt32FromDataRowField(row, "data_scale");
						// Catalog flags are compared as text: nullable is "Y" and character-length
						// semantics is char_used "C". Any other value, including an empty one,
						// gives false.
						newObject.IsNullable = (row["nullable"].ToString() == "Y");
						newObject.DataDefault = GetStringFromDataRowField(row, "data_default");
						newObject.LengthInChars = (row["char_used"].ToString() == "C");
						// RAW and ROWID types take their size from data_length, and all other
						// types from precision. If the field is empty or not numeric, Size is -1.
						if (((newObject.DataType == OracleDataTypes.RAW)
							|| (newObject.DataType == OracleDataTypes.UROWID)
							|| (newObject.DataType == OracleDataTypes.ROWID)))
						{
							newObject.Size = GetInt32FromDataRowField(row, "data_length");
						}
						else
						{
							newObject.Size = GetInt32FromDataRowField(row, "precision");
						}

						String strTableName = (String)row["table_name"];
						OracleObjectWithColumns parent = m_itreecollTables[strTableName] != null ? (OracleObjectWithColumns)m_itreecollTables[strTableName] : (m_itreecollViews[strTableName] != null ? (OracleObjectWithColumns)m_itreecollViews[strTableName] : null);
						if (parent != null)
						{
							newObject.Parent = parent;
							parent.Columns.Add(newObject.Name, newObject);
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
			plProgress.CurrentIndex += 5;

			plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Triggers"));
			plProgress.CurrentStep = (int)OracleDataTables.Triggers;

			#region Log record
			Settings.LogInfo(Settings.Log__ExtractingTriggers);
			#endregion
			tChildObjects = dsDatabase.Tables[OracleDataTables.Triggers.ToString()];
			if (tChildObjects != null)
			{
				for (int i = 0; i < tChildObjects.Rows.Count; i++)
				{
					try
					{
						OracleTrigger newObject = new OracleTrigger();
						// Trigger columns are read by upper-case names, while the column step uses
						// lower-case ones.
						InitEntity(newObject, (string)tChildObjects.Rows[i]["TRIGGER_NAME"]);

						newObject.ActionType = GetStringFromDataRowField(tChildObjects.Rows[i], "ACTION_TYPE");
						newObject.Description = GetStringFromDataRowField(tChildObjects.Rows[i], "DESCRIPTION");
						newObject.Text = GetStringFromDataRowField(tChildObjects.Rows[i], "TRIGGER_BODY");
						newObject.Enabled = GetStringFromDataRowField(tChildObjects.Rows[i], "STATUS") == "ENABLED";
						newObject.ReferencingNames = GetStringFromDataRowField(tChildObjects.Rows[i], "REFERENCING_NAMES");
						newObject.WhenClause = GetStringFromDataRowField(tChildObjects.Rows[i], "WHEN_CLAUSE");

						String strTableName = (String)tChildObjects.Rows[i]["TABLE_NAME"];
						String strObjType = (String)tChildObjects.Rows[i]["BASE_OBJECT_TYPE"];
						// BASE_OBJECT_TYPE chooses the owner: "T" attaches to a known table, "V"
						// to a known view, and "S" to the database-level trigger collection. Any
						// other type, or a T/V row whose parent is not loaded, leaves the trigger
						// out of the model.
						if (strObjType == "T" && m_itreecollTables[strTableName] != null)
						{
							OracleTable parent = (OracleTable)m_itreecollTables[strTableName];
							if (parent != null)
							{
								newObject.Parent = parent;
								parent.Triggers.Add(newObject.Name, newObject);
							}
						}
						else if (strObjType == "V" && m_itreecollViews[strTableName] != null)
						{
							OracleView parent = (OracleView)m_itreecollViews[strTableName];
							if (parent != null)
							{
								newObject.Parent = parent;
								parent.Triggers.Add(newObject.Name, newObject);
							}
						}
						else if (strObjType == "S")
						{
							newObject.Parent = this;
							m_itreecollTriggers.Add(newObject.Name, newObject);
						}

					}
					catch (Exception e)
					{
						Settings.LogWarning(Settings.Log__ExtractionError);
						Settings.LogDataRow(tChildObjects.Rows[i]);
						Settings.LogException(e);
					}
				}
			}
			plProgress.CurrentIndex += 1;

			plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_IndexColumns"));
			plProgress.CurrentStep = (int)OracleDataTables.Indexes;

			#region Log record
			Settings.LogInfo(Settings.Log__ExtractingIndexColumns);
			#endregion

			// Builds a map from index name to its column names, keeping row order. For rows (IX1,
			// A), (IX1, B), (IX2, C) the result is IX1 → [A, B] and IX2 → [C].
			DataTable tIdxCols = dsDatabase.Tables[OracleDataTables.IndexColumns.ToString()];
			Dictionary<String, List<String>> idxCols = new Dictionary<String, List<String>>();
			for (int i = 0; i < tIdxCols.Rows.Count; i++)
			{
				String sQuotedIdxCols = tIdxCols.Rows[i]["INDEX_NAME"].ToString();
				List<String> lst;
				if (idxCols.ContainsKey(sQuotedIdxCols))
				{
					lst = idxCols[sQuotedIdxCols];
				}
				else
				{
					lst = new List<String>();
					idxCols.Add(sQuotedIdxCols, lst);
				}
				lst.Add(tIdxCols.Rows[i]["COLUMN_NAME"].ToString());
			}

			plProgress.CurrentIndex += 1;

			plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Indexes"));
			plProgress.CurrentStep = (int)OracleDataTables.Indexes;

			#region Log record
			Settings.LogInfo(Settings.Log__ExtractingIndexes);
			#endregion
			DataTable tIndexes = dsDatabase.Tables[OracleDataTables.Indexes.ToString()];
			if (tIndexes != null)
			{
				for (int i = 0; i < tIndexes.Rows.Count; i++)
				{
					DataRow row = tIndexes.Rows[i];
					try
					{
						// Indexes are attached only to tables. Rows for an unknown table are
						// skipped with continue and raise no warning.
						OracleTable tb = (OracleTable)m_itreecollTables[(string)row["TABLE_NAME"]];
						if (tb == null)
							continue;

						OracleIndex idx = new OracleIndex();

						String sIndexName = (String)row["INDEX_NAME"];

						InitEntity(idx, sIndexName);

						idx.IsUnique = (row["UNIQUENESS"].ToString() == "U");

						List<String> lstColumns;
						// Only column names that resolve in the owning table's Columns are added.
						// Each resolved column is marked as indexed and, for a unique index, as
						// unique. The index joins the table only when at least one column
						// resolved; otherwise it is built but never stored.
						if (idxCols.TryGetValue(sIndexName, out lstColumns))
						{
							bool bIsAnyColumn = false;
							foreach (string s in lstColumns)
							{
								OracleColumn column = (OracleColumn)tb.Columns[s];
								if (column != null)
								{
									column.HasIndex = true;
									if (idx.IsUnique)
										column.Unique = true;
									idx.Columns.Add(column);
									bIsAnyColumn = true;
								}
							}
							if (bIsAnyColumn)
							{
								idx.Parent = tb;
								tb.Indexes.Add(idx);
							}
						}

						// index type
						String indexType = (String)tIndexes.Rows[i]["INDEX_TYPE"];
						// A type starting with 'F' marks a function-based index. The first 15
						// characters are removed so the remaining type can be matched by the
						// switch below.
						if (indexType[0] == 'F')
						{
							idx.IsFunctionBased = true;
							indexType = indexType.Remove(0, 15);
						}

						// The type is set after the index may already have been added to the
						// table, so the stored object still gets it. Any unmatched type string
						// falls to Normal.
						switch (indexType)
						{
							case "BITMAP":
								idx.Type = IndexType.Bitmap;
								break;
							case "IOT - TOP":
								idx.Type = IndexType.IOT_Top;
								break;
							case "DOMAIN":
								idx.Type = IndexType.Domain;
								break;
							default:
								idx.Type = IndexType.Normal;
								break;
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
			plProgress.CurrentIndex += 5;
			plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_ConstraintsColumns"));
			plProgress.CurrentStep = (int)OracleDataTables.Constraints;

			#region Log record
			Settings.LogInfo(Settings.Log__ExtractingConstraintsColumns);
			#endregion

			DataTable tConstrColumns = dsDatabase.Tables[OracleDataTables.ConstrColumns.ToString()];
			Dictionary<String, List<String>> constrColumns = new Dictionary<String, List<String>>();
			// Groups constraint columns by constraint name in the same way as the index-column map
			// above.
			for (int i = 0; i < tConstrColumns.Rows.Count; i++)
			{
				String sQuotedIdxCols = tConstrColumns.Rows[i]["CONSTRAINT_NAME"].ToString();
				List<String> lst;
				if (constrColumns.ContainsKey(sQuotedIdxCols))
				{
					lst = constrColumns[sQuotedIdxCols];
				}
				else
				{
					lst = new List<String>();
					constrColumns.Add(sQuotedIdxCols, lst);
				}
				lst.Add(tConstrColumns.Rows[i]["COLUMN_NAME"].ToString());
			}

			plProgress.CurrentIndex += 1;

			plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Constraints"));
			plProgress.CurrentStep = (int)OracleDataTables.Constraints;

			#region Log record
			Settings.LogInfo(Settings.Log__ExtractingConstraints);
			#endregion
			DataTable tConstraints = dsDatabase.Tables[OracleDataTables.Constraints.ToString()];
			if (tConstraints != null)
			{
				for (int i = 0; i < tConstraints.Rows.Count; i++)
				{
					DataRow row = tConstraints.Rows[i];
					try
					{
						OracleConstraint newObject = new OracleConstraint();

						String sOwner = (String)row["TABLE_NAME"];
						String sName = (String)row["CONSTRAINT_NAME"];

						InitEntity(newObject, sName);

						// The first letter of CONSTRAINT_TYPE selects primary key, unique,
						// referential or check. Any other letter throws, so the row is logged as
						// an extraction warning and skipped.
						switch (((String)row["CONSTRAINT_TYPE"])[0])
						{
							case 'P':
								newObject.SetItemType(SQLObject.TREEITEM_ORACLECONSTRAINT_PK);
								break;

							case 'U':
								newObject.SetItemType(SQLObject.TREEITEM_ORACLECONSTRAINT_U);
								break;

							case 'R':
								newObject.SetItemType(SQLObject.TREEITEM_ORACLECONSTRAINT_RI);
								break;

							case 'C':
								newObject.SetItemType(SQLObject.TREEITEM_ORACLECONSTRAINT_C);
								break;

							default:
								throw new ApplicationException("Can not define type for constraint.");
						}

						// Here views are searched before tables, the reverse of the column step. A
						// constraint with no parent, or with no column rows, is not added.
						OracleObjectWithColumns parent = m_itreecollViews[sOwner] != null ? (OracleObjectWithColumns)m_itreecollViews[sOwner] : (m_itreecollTables[sOwner] != null ? (OracleObjectWithColumns)m_itreecollTables[sOwner] : null);
						if (parent != null && constrColumns.TryGetValue(sName, out List<String> lstConstrCols))
						{
							bool bIsAnyColumn = false;

							foreach (string s in lstConstrCols)
							{
								// Columns are resolved on the parent and flagged by constraint
								// kind. A primary key marks IsInPrimaryKey, a foreign key marks
								// IsInForeignKey, and unique marks Unique; a check constraint only
								// lists its columns.
								OracleColumn column = (OracleColumn)parent.Columns[s];
								if (column != null)
								{
									if (newObject.ItemType == SQLObject.TREEITEM_ORACLECONSTRAINT_PK)
									{
										column.IsInPrimaryKey = true;
									}
									else if (newObject.ItemType == SQLObject.TREEITEM_ORACLECONSTRAINT_RI)
									{
										column.IsInForeignKey = true;
									}
									else if (newObject.ItemType == SQLObject.TREEITEM_ORACLECONSTRAINT_U)
									{
										column.Unique = true;
									}

									bIsAnyColumn = true;
									newObject.Columns.Add(column);
								}
							}

							if (bIsAnyColumn)
							{
								// Status, deferrable and deferred flags are read only for
								// non-primary-key constraints. Each flag is taken from the first
								// letter of its field.
								if (newObject.ItemType != SQLObject.TREEITEM_ORACLECONSTRAINT_PK)
								{
									if (((String)row["STATUS"])[0] == 'E')
										newObject.IsEnabled = true;
									if (((String)row["DEFERRABLE"])[0] == 'D')
										newObject.IsDeferrable = true;
									if (((String)row["DEFERRED"])[0] == 'D')
										newObject.IsDeferred = true;
								}

								if (newObject.ItemType == SQLObject.TREEITEM_ORACLECONSTRAINT_C)
								{
									newObject.SearchCondition = (String)row["SEARCH_CONDITION"];
								}
								else if (newObject.ItemType == SQLObject.TREEITEM_ORACLECONSTRAINT_RI)
								{
									// The delete rule is decoded from its first letter. A letter
									// other than N, C or S leaves OnDeleteRef at its default.
									switch (((String)row["DELETE_RULE"])[0])
									{
										case 'N':
											newObject.OnDeleteRef = RefDeleteRule.NoAction;
											break;

										case 'C':
											newObject.OnDeleteRef = RefDeleteRule.Cascade;
											break;

										case 'S':
											newObject.OnDeleteRef = RefDeleteRule.SetNull;
											break;
									}
								}
								newObject.Parent = parent;
								parent.Constraints.Add(newObject.Name, newObject);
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
			// The extraction steps add 1, 1, 5, 1, 1, 5, 1 and 5, which is 20 in all, completing
			// the 100 begun in FillDBDataSet.
			plProgress.CurrentIndex += 5;
		}
			#endregion

		/// <summary>
		/// Picks the catalog view prefix passed to every GetSQLQuery call: DBA_ when the connection
		/// reports DBA rights, and ALL_ otherwise.
		/// </summary>
		private String getPrefix()
		{
			String sPrefix = ((OracleConnection)Connection).IsDBA ? "DBA_" : "ALL_";
			return sPrefix;
		}

		/// <summary>
		/// Returns -1 when the field is null, converts to empty text, or does not parse as an
		/// Int32. For example, "12" gives 12, while a DBNull or "abc" gives -1. Parse errors are
		/// swallowed.
		/// </summary>
		private int GetInt32FromDataRowField(DataRow row, String fieldName)
		{
			int nResult = -1;
			object value = row[fieldName];
			if (value != null)
			{
				String sValue = value.ToString();
				if (sValue.Length > 0)
				{
					try
					{
						nResult = Int32.Parse(sValue);
					}
					catch
					{
					}
				}
			}
			return nResult;
		}

		/// <summary>
		/// Returns the field only when it is already a boxed bool; any value that fails the cast
		/// gives false.
		/// </summary>
		private bool GetBoolFromDataRowField(DataRow row, String fieldName)
		{
			bool bResult = false;
			object value = row[fieldName];
			if (value != null)
			{
				try
				{
					bResult = (bool)value;
				}
				catch
				{
				}
			}
			return bResult;
		}

		/// <summary>
		/// Returns the field as text through ToString, or null only when the indexer yields null.
		/// </summary>
		private String GetStringFromDataRowField(DataRow row, String fieldName)
		{
			String sResult = null;
			object value = row[fieldName];
			if (value != null)
			{
				sResult = value.ToString();
			}
			return sResult;
		}

		/// <summary>
		/// Normalises a catalog type name into an enum member name. It upper-cases the name,
		/// removes each parenthesised part, and turns spaces into underscores. For example,
		/// "TIMESTAMP(6) WITH TIME ZONE" becomes "TIMESTAMP_WITH_TIME_ZONE" and "NUMBER(10,2)"
		/// becomes "NUMBER". Names that are not an OracleDataTypes member give Unknown.
		/// </summary>
		private OracleDataTypes GetTypeFromDataRowField(DataRow row, String fieldName)
		{
			OracleDataTypes result = OracleDataTypes.Unknown;
			object value = row[fieldName];
			if (value != null)
			{
				String sType = value.ToString().ToUpperInvariant();
				// The loop runs while a "(" appears after the first character, removing one
				// parenthesised part per pass up to the next ")".
				while (sType.IndexOf("(") > 0)
				{
					int nStart = sType.IndexOf("(");
					int nEnd = sType.IndexOf(")");
					sType = sType.Remove(nStart, nEnd - nStart + 1);
				}
				sType = sType.Replace(" ", "_");
				try
				{
					result = (OracleDataTypes)Enum.Parse(typeof(OracleDataTypes), sType);
				}
				catch
				{
				}
			}
			return result;
		}

		/// <summary>
		/// Creates the collections that FillDBModel adds into, so OnCreated has to run before the
		/// model is filled.
		/// </summary>
		public override void OnCreated()
		{
			base.OnCreated();
			m_itreecollTables = new DictionaryList(SQLObject.TREEITEM_TABLES, true);
			m_itreecollSchemas = new DictionaryList(SQLObject.TREEITEM_SCHEMAS, true);
			m_itreecollFunctions = new DictionaryList(SQLObject.TREEITEM_FUNCTIONS, true);
			m_itreecollProcedures = new DictionaryList(SQLObject.TREEITEM_PROCEDURES, true);
			m_itreecollViews = new DictionaryList(SQLObject.TREEITEM_VIEWS, true);
			m_itreecollTriggers = new DictionaryList(SQLObject.TREEITEM_TRIGGERS, true);
			m_itreecollServerEngines = new DictionaryList(SQLObject.TREEITEM_SERVERENGINES, true);
			m_itreecollServerCharsets = new DictionaryList(SQLObject.TREEITEM_SERVERCHARSETS, true);
			m_itreecollServerCollations = new DictionaryList(SQLObject.TREEITEM_SERVERCOLLATIONS, true);
			m_itreecollServerVariables = new DictionaryList(SQLObject.TREEITEM_SERVERVARIABLES, true);
			m_itreecollServerUsers = new DictionaryList(SQLObject.TREEITEM_SERVERUSERS, true);
		}

		public OracleDatabase()
		{
		}
	}
}
