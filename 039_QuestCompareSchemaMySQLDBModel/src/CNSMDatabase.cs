/*
 * Loads the schema of one MySQL database into a tree of model nodes, either live from a server
 * connection or from a snapshot file. Fill runs two phases. FillDBDataSet issues SHOW and SELECT
 * queries and stores each result as a named DataTable in one DataSet, which is also written to a
 * temporary file. FillDBModel then walks those tables and creates tables, columns, indexes,
 * foreign keys, routines, views, triggers, server objects and permissions in the collections that
 * OnCreated sets up. The DataSet is the only hand-off between the phases, so a query that failed
 * leaves its table absent and most extraction steps then skip that part; a snapshot is the same
 * DataSet serialized to disk.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Collections;

using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.Schema.Common.Pl;

using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

using System.Text.RegularExpressions;

using DataSerializer = Quest.Compare.Schema.Common.Pl.DataSerializer;

namespace Quest.Compare.Schema.MySQL.DBModel
{
	/// <summary>
	/// Database node that owns every other node of one schema; its child collections all share the
	/// owner collection returned by GetOwnerCollection, which NewDBNode also uses to create nodes.
	/// </summary>
	public class CNSMDatabase: CNSMNode
	{
		/// <summary>
		/// Total progress range for a compare run; Fill overwrites it with the progress object's
		/// interval before reading.
		/// </summary>
		public static double s_nProgressOverall = 90;

		/// <summary>
		/// Share of one database's progress given to reading, as a fraction; extraction gets the
		/// remaining 0.4.
		/// </summary>
		public static readonly double s_nProgressReadingPath = 0.6;
		/// <summary>
		/// Progress units held back for work after both databases are loaded.
		/// </summary>
		public static readonly double s_nProgressForAssembling = 20;
		/// <summary>
		/// Evaluated once when the type initialises, from the initial 90: (90 - 20) / 2 = 35 units
		/// per database. Later changes to s_nProgressOverall do not alter it.
		/// </summary>
		public static readonly double s_nProgressOverallPerOneDb = (s_nProgressOverall - s_nProgressForAssembling) / 2;

		
		/// <summary>
		/// Name of the extra column appended to the columns DataTable to record which table each
		/// column row came from, because SHOW COLUMNS does not return the table name.
		/// </summary>
		private static readonly string s_sParentColName = "table";
		
		#region Methods
		/// <summary>
		/// Prepares a value for a single-quoted SQL literal by doubling backslashes first and then
		/// single quotes, so ab'c becomes ab''c; null is returned unchanged.
		/// </summary>
		private static string EscapeLiteral(string sValue)
		{
			return sValue == null ? sValue : sValue.Replace("\\", "\\\\").Replace("'", "''");
		}

		/// <summary>
		/// Prepares a value for a backtick-quoted identifier by doubling any backtick; the value is
		/// turned into text with ToString, and null stays null.
		/// </summary>
		private static string EscapeIdentifier(object oValue)
		{
			return oValue == null ? null : oValue.ToString().Replace("`", "``");
		}

		/// <summary>
		/// Runs all catalogue queries for this database and returns them as one DataSet with a
		/// table per MySQLDataTables entry. Optional reads log and continue, while a failure
		/// outside those guards is logged as fatal and rethrown. The connection is disconnected on
		/// every exit path.
		/// </summary>
		private DataSet FillDBDataSet(PLProgress plProgress)
		{
			#region Reading data
			DataSet dsWorkSet = new DataSet("DB");
			// Reading gets 35 * 0.6 = 21 units; the cast comes before the integer division, so
			// each of the ten steps is 21 / 10 = 2 units.
			int nOneStep = (int)(s_nProgressOverallPerOneDb * s_nProgressReadingPath) / 10;

			Settings.LogInfoRes("Log__ReadingStarted");
			Settings.LogInfo(String.Format(">>> {0}.{1} <<<", Parent.NameQuoted, NameQuoted));
			try
			{
				/*
					1st step. Reading of Server Parameters
				 */

				/*
					1.1 Reading of MySQl Server version
				 */

				string sSelect;
				DataTable temp;

                // magicBool is true only when the root manager works in DATABASE mode; in that
                // case routines, views and privileges are not read.
                bool magicBool = false;
                if (RootManager != null && ((CNSRootManager)RootManager).ManageMode == CNSManageMode.DATABASE)
                    magicBool = true;

                plProgress.Message = Settings.GetResString("Loader_msg_Reading_Connecting");
				plProgress.Step = 0;

				Settings.LogInfoRes("Log__ReadingServerParameters");
				
				// The version read here fills ServerVersion, and every version gate further down
				// depends on it.
				sSelect = "SELECT VERSION()";
				temp = Connection.ExecuteQuery(ref sSelect);
				temp.TableName = MySQLDataTables.ServerParameters.ToString();
				dsWorkSet.Tables.Add(temp);

				if (temp.Rows.Count > 0)
				{
					ServerVersion.Value = temp.Rows[0][0].ToString();
				}
				Settings.LogInfo(String.Format(Settings.GetResString("Log_Server_Version"), ServerVersion.Value));

				/*
					1.2 Reading of Users and their  permissions
				 */
				
				plProgress.Message = Settings.GetResString("Loader_msg_Reading_Users");
				plProgress.Step = 2;

				Settings.LogInfoRes("Log__ReadingUsers");
				
				// Rows of mysql.db for this database; FillDBModel turns them into users and
				// database-level permissions.
				sSelect = "SELECT * FROM `mysql`.`db` WHERE `db` = '" + EscapeLiteral(Name) + "'";
				temp = Connection.ExecuteQuery(ref sSelect);
				temp.TableName = MySQLDataTables.ServerUsers.ToString();
				dsWorkSet.Tables.Add(temp);

				/*
					1.3 Reading of Engines from Server
				 */
				if (ServerVersion.CompareTo("4.1.2") >= 0)
				{
					plProgress.Message = Settings.GetResString("Loader_msg_Reading_Engines");

					Settings.LogInfoRes("Log__ReadingEngines");
				

					// These server lists are optional: an exception is swallowed and the table is
					// simply absent from the DataSet, which FillDBModel tolerates.
					try
					{
						sSelect = "SHOW ENGINES";
						temp = Connection.ExecuteQuery(ref sSelect);
						temp.TableName = MySQLDataTables.ServerEngines.ToString();
						dsWorkSet.Tables.Add(temp);

					}
					catch {}
				}
				/*
					1.5 Reading of Charsets from Server
				 */
				if (ServerVersion.CompareTo("4.1.0") >= 0)
				{
					plProgress.Message = Settings.GetResString("Loader_msg_Reading_Charsets");

					Settings.LogInfoRes("Log__ReadingCharsets");
				

					try
					{
						sSelect = "SHOW CHARACTER SET";
						temp = Connection.ExecuteQuery(ref sSelect);
						temp.TableName = MySQLDataTables.ServerCharsets.ToString();
						dsWorkSet.Tables.Add(temp);

					}
					catch {}
				}

				/*
					1.6 Reading of Collation from Server
				 */

				if (ServerVersion.CompareTo("4.1.0") > 0)
				{
					Settings.LogInfoRes("Log__ReadingCollations");
				

					try
					{
						sSelect = "SHOW COLLATION";
						temp = Connection.ExecuteQuery(ref sSelect);
						temp.TableName = MySQLDataTables.ServerCollations.ToString();
						dsWorkSet.Tables.Add(temp);

					}
					catch {}
				}


				/*
					1.7 Reading of Variables from Server
				 */
				
				plProgress.Message = Settings.GetResString("Loader_msg_Reading_Variables");

				Settings.LogInfoRes("Log__ReadingVariables");
				
				// This query has no guard of its own, so a failure here reaches the outer catch
				// and aborts the whole read.
				sSelect = "SHOW VARIABLES";
				temp = Connection.ExecuteQuery(ref sSelect);
				temp.TableName = MySQLDataTables.ServerVariables.ToString();
				dsWorkSet.Tables.Add(temp);


				/*
					2nd step. Reading of Tables From Scratch
				 */

				/*
					2.0 Reading tables list
				 */
				
				plProgress.Message = Settings.GetResString("Loader_msg_Reading_Tables");
				plProgress.Step = 10;

				Settings.LogInfoRes("Log__ReadingTables");

				// The tables list; everything per-table below iterates over names taken from this
				// result.
				sSelect = "SHOW TABLE STATUS";
				temp = Connection.ExecuteQuery(ref sSelect);
				temp.TableName = MySQLDataTables.Tables.ToString();
				dsWorkSet.Tables.Add(temp);

				/*
					2.1 Reading Table Properties
				 */
				Settings.LogInfoRes("Log__ReadingTables_Dict");

				// Names of real tables only, used to drive the per-table SHOW queries.
				ArrayList nTables = new ArrayList();
				
				// Older servers name the storage engine column TYPE instead of ENGINE, so the
				// column is picked by what the result contains.
				string sEngineField = "ENGINE";
				if (temp.Columns.Contains("ENGINE") == false)
				{
					sEngineField = "TYPE";
				}

				for (int ii = 0; ii < temp.Rows.Count; ii++)
				{
					// Rows whose engine is NULL are left out. Column lookup by name in a DataRow
					// falls back to a case-insensitive match, which is why upper-case names such
					// as NAME work throughout.
					if (!Convert.IsDBNull(temp.Rows[ii][sEngineField]))
					{
						nTables.Add((string)temp.Rows[ii]["NAME"]);
					}
				}

				// First of the ten reading steps is done.
				plProgress.Index += nOneStep;
				plProgress.Refresh();
				plProgress.Message = Settings.GetResString("Loader_msg_Reading_ColsIndxsCnstrs");

				/*	Reading of Colusns, Indexes, Constraints - per table in order to avoid errors on big size tables
                 * */
				Settings.LogInfoRes("Log__ReadingColsIndxsCnstrs");

				int maxPos = nTables.Count;
				int currPos = 0;
				double prevValue = 0.0;
				int intervalLen = 100;
				// Spreads 100 percent over the tables: with 8 tables each table adds 12.5. When
				// there are no tables the loop below never runs, so the division result is unused.
				double posDelta = (double)intervalLen / maxPos;
				
				// Accumulators for index, column and CREATE TABLE rows of all tables; each stays
				// null until its first successful query.
				DataTable tblIndex = null;
				DataTable tblColumn = null;
				DataTable tblTblDesc = null;

				if (nTables.Count > 0)
				{
					// Queries run one table at a time rather than in one batch; table names pass
					// through EscapeIdentifier before being placed in backticks.
					string sShowIndexes = "SHOW INDEX FROM `{0}`";
					string sShowColumns = "SHOW COLUMNS FROM `{0}`";
					string sShowCrtTbl = "SHOW CREATE TABLE `{0}`";
					for (int ittTables = 0; ittTables < nTables.Count; ittTables++)
					{
						DataTable temp1 = null;
						DataTable temp2 = null;
						DataTable temp3 = null;
						object[] aTempRowValues = null;

						sSelect = String.Format(sShowIndexes, EscapeIdentifier(nTables[ittTables]));

						try
						{
							// The first successful result becomes the accumulator and defines its
							// column layout; later results only contribute rows.
							if (tblIndex == null)
							{
								tblIndex = Connection.ExecuteQuery(ref sSelect);
								tblIndex.TableName = MySQLDataTables.Indexes.ToString();
							}
							else
							{
								temp1 = Connection.ExecuteQuery(ref sSelect);
								for (int ii = 0; ii < temp1.Rows.Count; ii++)
								{
									// Copying ItemArray relies on every SHOW INDEX result having
									// the same columns as the first one.
									tblIndex.Rows.Add(temp1.Rows[ii].ItemArray);
								}
							}
						}
						catch (Exception ea)
						{
							Settings.LogWarningRes("Log__ReadingError");
							Settings.LogInfo(sSelect);
							Settings.LogException(ea);
						}


						sSelect = String.Format(sShowColumns, EscapeIdentifier(nTables[ittTables]));
						try

						{
							if (tblColumn == null)
							{
								tblColumn = Connection.ExecuteQuery(ref sSelect);
								// The extra parent column is appended last, after the server's own
								// columns, and filled with the current table name.
								tblColumn.Columns.Add(s_sParentColName, typeof(string));

								for (int ii = 0; ii < tblColumn.Rows.Count; ii++)
								{
									tblColumn.Rows[ii][s_sParentColName] = (string)nTables[ittTables];
								}

								tblColumn.TableName = MySQLDataTables.Columns.ToString();
							}
							else
							{
								temp2 = Connection.ExecuteQuery(ref sSelect);

								// Row buffer one wider than the server result; the last slot holds
								// the table name.
								aTempRowValues = new object[tblColumn.Columns.Count];

								for (int ii = 0; ii < temp2.Rows.Count; ii++)
								{
									for (int jj = 0; jj < temp2.Columns.Count; jj++)
									{
										aTempRowValues[jj] = temp2.Rows[ii][jj];
									}
									// Writes the owning table name into the appended parent
									// column, matching what the first branch did.
									aTempRowValues[aTempRowValues.Length - 1] = (string)nTables[ittTables];
									tblColumn.Rows.Add(aTempRowValues);
								}
							}
						}
						catch (Exception ea)
						{
							Settings.LogWarningRes("Log__ReadingError");
							Settings.LogInfo(sSelect);
							Settings.LogException(ea);
						}


						sSelect = String.Format(sShowCrtTbl, EscapeIdentifier(nTables[ittTables]));
						try
						{
							if (tblTblDesc == null)
							{
								tblTblDesc = Connection.ExecuteQuery(ref sSelect);
								tblTblDesc.TableName = MySQLDataTables.TableScripts.ToString();
							}
							else
							{
								temp3 = Connection.ExecuteQuery(ref sSelect);
								

								for (int ii = 0; ii < temp3.Rows.Count; ii++)
								{
									tblTblDesc.Rows.Add(temp3.Rows[ii].ItemArray);
								}

							}
						}
						catch (Exception ea)
						{
							Settings.LogWarningRes("Log__ReadingError");
							Settings.LogInfo(sSelect);
							Settings.LogException(ea);
						}					
                        
						
						prevValue += posDelta;
						// Convert.ToInt32 rounds to even at .5: with 8 tables the running values
						// 12.5, 25, 37.5 give 12, 25, 38 percent.
						int nPos = Convert.ToInt32(prevValue);
						
						// The message only changes when the whole percentage grows, so small steps
						// do not refresh it.
						if (nPos > currPos)
						{
							currPos = nPos;
			
							plProgress.Message = Settings.GetResString("Loader_msg_Reading_ColsIndxsCnstrs") + String.Format("  {0}%", currPos);
						}						
					}
				}

				// Each accumulator is added only if at least one table's query succeeded;
				// FillDBModel checks for its absence.
				if (tblIndex != null)
				{
					dsWorkSet.Tables.Add(tblIndex);
				}

				if (tblColumn != null)
				{
					dsWorkSet.Tables.Add(tblColumn);
				}

				if (tblTblDesc != null)
				{
					dsWorkSet.Tables.Add(tblTblDesc);
				}
	


				// Per-table reading counts as four steps, 8 units.
				plProgress.Index += 4 * nOneStep;
				plProgress.Refresh();

				/*
				 	3rd. Reading of SP & UF
				*/

				if (ServerVersion.CompareTo("4") > 0 && !magicBool)
				{
					// Reached only when ServerVersion compares above "4" and magicBool is false.
					plProgress.Message = Settings.GetResString("Loader_msg_Reading_Routines");
					plProgress.Step = 9;
					Settings.LogInfoRes("Log__ReadingRoutines");
				
					try
					{						
						// Routine metadata comes straight from mysql.proc, filtered by the escaped
						// database name.
						sSelect = String.Format(
							@"
SELECT
	`name`,
	`type`,
	`specific_name`,
	`language`,
	`sql_data_access`,
	`is_deterministic`,
	`security_type`,
	`param_list`,
	`returns`,
	`body`,
	`definer`,
	`created`,
	`modified`,
	`sql_mode`,
	`comment`
FROM `mysql`.`proc`
WHERE `db` = '{0}'
", EscapeLiteral(Name));

						temp = Connection.ExecuteQuery(ref sSelect);
						temp.TableName = MySQLDataTables.FunctionsAndProcedures.ToString();
						dsWorkSet.Tables.Add(temp);

						ArrayList nFunctions = new ArrayList();
						ArrayList nProcedures = new ArrayList();

						// The first letter of the routine type sorts names into functions ('F')
						// and procedures ('P'); other values are ignored.
						for (int ii = 0; ii < temp.Rows.Count; ii++)
						{
							switch (((string)temp.Rows[ii]["TYPE"])[0])
							{
								case 'F':
									nFunctions.Add((string)temp.Rows[ii]["NAME"]);
									break;
								case 'P':
									nProcedures.Add((string)temp.Rows[ii]["NAME"]);
									break;
							}
						}

						// functions

						DataTable temp1 = new DataTable(MySQLDataTables.FunctionsTexts.ToString());
							
						// Same pattern as the per-table reads: the first SHOW CREATE FUNCTION
						// result supplies the table and the loop from index 1 appends rows.
						if (nFunctions.Count > 0)
						{
							try
							{
								string sShow = "SHOW CREATE FUNCTION `{0}`";

								try
								{
									sSelect = String.Format(sShow, EscapeIdentifier(nFunctions[0]));
									temp1 = Connection.ExecuteQuery(ref sSelect);
									temp1.TableName = MySQLDataTables.FunctionsTexts.ToString();
								}
								catch (Exception ea)
								{
									Settings.LogWarningRes("Log__ReadingError");
									Settings.LogInfo(sSelect);
									Settings.LogException(ea);
								}

								// Each later function is read in its own try, so one failing
								// routine only loses its own text.
								for (int ii = 1; ii < nFunctions.Count; ii++)
								{
									try
									{
										sSelect = String.Format(sShow, EscapeIdentifier(nFunctions[ii]));
										DataTable temp3 = Connection.ExecuteQuery(ref sSelect);

										for (int jj = 0; jj < temp3.Rows.Count; jj++)
										{
											temp1.Rows.Add(temp3.Rows[jj].ItemArray);
										}
									}
									catch (Exception ea)
									{
										Settings.LogWarningRes("Log__ReadingError");
										Settings.LogInfo(sSelect);
										Settings.LogException(ea);
									}
								}
							}
							catch (Exception e)
							{
								Settings.LogWarningRes("Log__ReadingError");
								Settings.LogInfo(sSelect);
								Settings.LogException(e);

							}
						}
						// The texts table is added even when there are no functions, leaving an
						// empty table under that name.
						dsWorkSet.Tables.Add(temp1);


						// procedures

						DataTable temp2 = new DataTable(MySQLDataTables.ProceduresTexts.ToString());

						if (nProcedures.Count > 0)
						{
							try
							{
								string sShow = "SHOW CREATE PROCEDURE `{0}`";

								try
								{
									// Procedures repeat the function pattern with SHOW CREATE
									// PROCEDURE.
									sSelect = String.Format(sShow, EscapeIdentifier(nProcedures[0]));
									temp2 = Connection.ExecuteQuery(ref sSelect);
									temp2.TableName = MySQLDataTables.ProceduresTexts.ToString();
								}
								catch (Exception ea)
								{
									Settings.LogWarningRes("Log__ReadingError");
									Settings.LogInfo(sSelect);
									Settings.LogException(ea);
								}

								for (int ii = 1; ii < nProcedures.Count; ii++)
								{

									try
									{
										sSelect = String.Format(sShow, EscapeIdentifier(nProcedures[ii]));
										DataTable temp3 = Connection.ExecuteQuery(ref sSelect);

										for (int jj = 0; jj < temp3.Rows.Count; jj++)
										{
											temp2.Rows.Add(temp3.Rows[jj].ItemArray);
										}
									}
									catch (Exception ea)
									{
										Settings.LogWarningRes("Log__ReadingError");
										Settings.LogInfo(sSelect);
										Settings.LogException(ea);
									}


								}
							}
							catch (Exception e)
							{
								Settings.LogWarningRes("Log__ReadingError");
								Settings.LogInfo(sSelect);
								Settings.LogException(e);
							}
						}

						dsWorkSet.Tables.Add(temp2);
					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ReadingError");
						Settings.LogInfo(sSelect);
						Settings.LogException(e);
					}
				}
				// Routines count as two steps, added whether or not they were read.
				plProgress.Index += 2 * nOneStep;
				plProgress.Refresh();

				/*
					4th. Reading of Views
				*/
				try
				{
					// Views are read from information_schema under the same version and magicBool
					// conditions as routines.
					if (ServerVersion.CompareTo("4") > 0 && !magicBool)
					{
						plProgress.Message = Settings.GetResString("Loader_msg_Reading_Views");
						plProgress.Step = 8;

						Settings.LogInfoRes("Log__ReadingViews");
				
						try
						{
							sSelect = 
								String.Format(
@"
SELECT
`table_catalog`,
`table_name`,
`view_definition`,
`check_option`,
`is_updatable`

FROM `information_schema`.`views`
WHERE `table_schema` = '{0}'
", 								
									EscapeLiteral(Name)
								);

							temp = Connection.ExecuteQuery(ref sSelect);
							temp.TableName = MySQLDataTables.Views.ToString();
							dsWorkSet.Tables.Add(temp);

						}
						catch (Exception e)
						{
							Settings.LogWarningRes("Log__ReadingError");
							Settings.LogInfo(sSelect);
							Settings.LogException(e);
						}
					}
				}
				catch {}
				// The view step is counted even when it was skipped, keeping the ten-step total.
				plProgress.Index += nOneStep;
				plProgress.Refresh();


				/*
					5th. Reading of Triggers
				*/
				if (ServerVersion.CompareTo("5.0.10") >= 0)
				{
					plProgress.Message = Settings.GetResString("Loader_msg_Reading_Triggers");
					plProgress.Step = 11;

					Settings.LogInfoRes("Log__ReadingTriggers");
				
					try
					{
						// Triggers depend only on the version gate, not on magicBool.
						sSelect = 
							String.Format(
@"
SELECT *
FROM `information_schema`.`triggers`
WHERE `trigger_schema` = '{0}';
", 								
								EscapeLiteral(Name)
								);

						temp = Connection.ExecuteQuery(ref sSelect);
						temp.TableName = MySQLDataTables.Triggers.ToString();
						dsWorkSet.Tables.Add(temp);
					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ReadingError");
						Settings.LogInfo(sSelect);
						Settings.LogException(e);
					}
				}

				// Privilege tables for tables, routines and columns are read only when magicBool
				// is false; each read is guarded on its own.
				if (!magicBool)
				{
					/*
						6th. Reading of Privileges
					*/
					plProgress.Message = Settings.GetResString("Loader_msg_Reading_Privileges");

					Settings.LogInfoRes("Log__ReadingPrivileges");
				
					try
					{						
						sSelect = "SELECT * FROM `mysql`.`tables_priv` WHERE `db` = '" + EscapeLiteral(Name) + "'";
						temp = Connection.ExecuteQuery(ref sSelect);
						temp.TableName = MySQLDataTables.PrivilegesTables.ToString();
						dsWorkSet.Tables.Add(temp);
					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ReadingError");
						Settings.LogInfo(sSelect);
						Settings.LogException(e);
					}
									
					if (ServerVersion.CompareTo("4") > 0)
					{
						try
						{					
							// Routine privileges are read only above version "4".
							sSelect = "SELECT * FROM `mysql`.`procs_priv` WHERE `db` = '" + EscapeLiteral(Name) + "'";
							temp = Connection.ExecuteQuery(ref sSelect);
							temp.TableName = MySQLDataTables.PrivilegesProcs.ToString();
							dsWorkSet.Tables.Add(temp);
						}
						catch (Exception e)
						{
							Settings.LogWarningRes("Log__ReadingError");
							Settings.LogInfo(sSelect);
							Settings.LogException(e);
						}
					}

					// The last of the ten reading steps; when magicBool is true this step is not
					// added.
					plProgress.Index += nOneStep;
					plProgress.Refresh();
					
					try
					{					
						sSelect = "SELECT * FROM `mysql`.`columns_priv` WHERE `db` = '" + EscapeLiteral(Name) + "'";
						temp = Connection.ExecuteQuery(ref sSelect);
						temp.TableName = MySQLDataTables.PrivilegesColumns.ToString();
						dsWorkSet.Tables.Add(temp);
					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ReadingError");
						Settings.LogInfo(sSelect);
						Settings.LogException(e);
					}
					
				}
			}
			catch (Exception e)
			{
				// Any exception not caught by a step-level guard is logged as fatal and rethrown,
				// so no partial DataSet is returned.
				plProgress.Step = 1;

				Settings.LogErrorRes("Log__FatalReadingError");
                        

				Settings.LogException(e);

				throw e;				
			}
			finally
			{
				// Runs on success and failure alike; a caller needing the server afterwards has to
				// reconnect.
				Connection.Disconnect();
			}

			Settings.LogInfoRes("Log__ReadingCompleted");
								
			#endregion

			return dsWorkSet;
		}

		/// <summary>
		/// Builds the node tree from a DataSet produced by FillDBDataSet or read from a snapshot.
		/// Steps run in dependency order: engines, charsets and collations before tables, tables
		/// before columns, columns before indexes, indexes before the CREATE TABLE pass that marks
		/// spatial keys, and every object before dependencies and privileges. Each row is converted
		/// inside its own try, so a bad row is logged and skipped.
		/// </summary>
		private void FillDBModel(DataSet dsDatabase, PLProgress plProgress)
		{
			#region Extracting from data
			// Extraction gets 35 * 0.4 = 14 units, so each of its ten steps is 14 / 10 = 1 unit.
			int nOneStep = (int)(s_nProgressOverallPerOneDb * (1 - s_nProgressReadingPath)) / 10;
			Settings.LogInfoRes("Log__ExtractingStarted");
									
			Settings.LogInfo(String.Format(">>> {0}.{1} <<<", Parent.NameQuoted, NameQuoted));

			/*
				1st step. Extracting Server Parameters
			 */

			/*
				1.1 Extracting of MySQl Server version
			 */

			plProgress.Message = Settings.GetResString("Loader_msg_Extracting_Parameters");
			plProgress.Step = 0;
				
			Settings.LogInfoRes("Log__ExtractingParameters");
				
			// Sets ServerVersion again from the stored data, which matters when the DataSet came
			// from a snapshot; the version gates below read it.
			DataTable temp = dsDatabase.Tables[MySQLDataTables.ServerParameters.ToString()];
				
			if (temp != null)
			{
				if (temp.Rows.Count > 0)
				{
					ServerVersion.Value = temp.Rows[0][0].ToString();
				}
			}
			Settings.LogInfo(String.Format(Settings.GetResString("Log_Server_Version"), ServerVersion.Value));

			/*
				1.2 Extracting of Users and their  permissions
			 */
				
			plProgress.Message = Settings.GetResString("Loader_msg_Extracting_Users");
			plProgress.Step = 2;

			Settings.LogInfoRes("Log__ExtractingUsers");
				
			temp = dsDatabase.Tables[MySQLDataTables.ServerUsers.ToString()];

			if (temp != null)
			{
				for (int ii = 0; ii < temp.Rows.Count; ii++)
				{
					try
					{
                        // Users are keyed as 'user'@'host', for example 'app'@'%', the same format
                        // the privilege steps use to find them later.
                        CNSMUser tempUser = (CNSMUser)NewDBNode(typeof(CNSMUser), String.Format("'{0}'@'{1}'", temp.Rows[ii]["USER"], temp.Rows[ii]["HOST"]));
						ServerUsers.Add(tempUser.FullName, tempUser);

						// The database-level permission node is named after the user's full name
						// and hangs under this database.
						CNSMPermission tempPermission = (CNSMPermission)NewDBNode(typeof(CNSMPermission), tempUser.FullName);
						tempPermission.User = tempUser;
						tempPermission.Parent = this;
						Permissions.Add(tempPermission.FullName, tempPermission);

						// Each privilege column holds a Y or N flag, and only its first character
						// is tested.
						if (((string)temp.Rows[ii]["SELECT_PRIV"])[0] == 'Y')
						{
							tempPermission.AddPermission(MySQLPermissionType.SELECT);
						}
						if (((string)temp.Rows[ii]["INSERT_PRIV"])[0] == 'Y')
						{
							tempPermission.AddPermission(MySQLPermissionType.INSERT);
						}
						if (((string)temp.Rows[ii]["UPDATE_PRIV"])[0] == 'Y')
						{
							tempPermission.AddPermission(MySQLPermissionType.UPDATE);
						}
						if (((string)temp.Rows[ii]["DELETE_PRIV"])[0] == 'Y')
						{
							tempPermission.AddPermission(MySQLPermissionType.DELETE);
						}
						if (((string)temp.Rows[ii]["CREATE_PRIV"])[0] == 'Y')
						{
							tempPermission.AddPermission(MySQLPermissionType.CREATE);
						}
						if (((string)temp.Rows[ii]["DROP_PRIV"])[0] == 'Y')
						{
							tempPermission.AddPermission(MySQLPermissionType.DROP);
						}
						if (((string)temp.Rows[ii]["GRANT_PRIV"])[0] == 'Y')
						{
							tempPermission.AddPermission(MySQLPermissionType.GRANT_OPTION);
						}
						if (((string)temp.Rows[ii]["REFERENCES_PRIV"])[0] == 'Y')
						{
							tempPermission.AddPermission(MySQLPermissionType.REFERENCES);
						}
						if (((string)temp.Rows[ii]["INDEX_PRIV"])[0] == 'Y')
						{
							tempPermission.AddPermission(MySQLPermissionType.INDEX);
						}
						if (((string)temp.Rows[ii]["ALTER_PRIV"])[0] == 'Y')
						{
							tempPermission.AddPermission(MySQLPermissionType.ALTER);
						}
						// Newer privilege columns exist only from certain server versions, so
						// reading them is nested under increasing version checks.
						if (ServerVersion.CompareTo("4.0.2") >= 0)
						{
							if (((string)temp.Rows[ii]["CREATE_TMP_TABLE_PRIV"])[0] == 'Y')
							{
								tempPermission.AddPermission(MySQLPermissionType.CREATE_TEMPORARY_TABLES);
							}
							if (((string)temp.Rows[ii]["EXECUTE_PRIV"])[0] == 'Y')
							{
								tempPermission.AddPermission(MySQLPermissionType.EXECUTE);
							}
							if (((string)temp.Rows[ii]["LOCK_TABLES_PRIV"])[0] == 'Y')
							{
								tempPermission.AddPermission(MySQLPermissionType.LOCK_TABLES);
							}
							if (ServerVersion.CompareTo("5.0.1") >= 0)
							{
								if (((string)temp.Rows[ii]["CREATE_VIEW_PRIV"])[0] == 'Y')
								{
									tempPermission.AddPermission(MySQLPermissionType.CREATE_VIEW);
								}
								if (ServerVersion.CompareTo("5.0.3") >= 0)
								{
									if (((string)temp.Rows[ii]["CREATE_ROUTINE_PRIV"])[0] == 'Y')
									{
										tempPermission.AddPermission(MySQLPermissionType.CREATE_ROUTINE);
									}
									if (((string)temp.Rows[ii]["ALTER_ROUTINE_PRIV"])[0] == 'Y')
									{
										tempPermission.AddPermission(MySQLPermissionType.ALTER_ROUTINE);
									}
								}
							}
						}
					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ExtractionError");
						Settings.LogDataRow(temp.Rows[ii]);
						Settings.LogException(e);
					}
				}
			}

			// A 'root'@'localhost' user is created if the server did not list one, so that user is
			// always present.
			if (ServerUsers.ContainsKey("'root'@'localhost'") == false)
			{
				CNSMUser root = (CNSMUser)NewDBNode(typeof(CNSMUser), "'root'@'localhost'");
				ServerUsers.Add(root.FullName, root);
			}

			/*
				3. Extracting of Engines from Server
			 */
			plProgress.Message = Settings.GetResString("Loader_msg_Extracting_Engines");
			plProgress.Step = 0;

			Settings.LogInfoRes("Log__ExtractingEngines");
				

			temp = dsDatabase.Tables[MySQLDataTables.ServerEngines.ToString()];

			if (temp != null)
			{
				for (int ii = 0; ii < temp.Rows.Count; ii++)
				{
					try
					{
						// Engine nodes must exist before tables are extracted, because each table
						// looks its engine up by name.
						CNSMEngine tempEngine = (CNSMEngine)NewDBNode(typeof(CNSMEngine), (string)temp.Rows[ii]["ENGINE"]);
						ServerEngines.Add(tempEngine.FullName, tempEngine);
						// SUPPORT is Y for supported engines; any other first letter gives false.
						tempEngine.Supported = (((string)temp.Rows[ii]["SUPPORT"])[0] == 'Y')?true:false;
						tempEngine.Comment = (string)temp.Rows[ii]["COMMENT"];
					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ExtractionError");
						Settings.LogDataRow(temp.Rows[ii]);
						Settings.LogException(e);
					}
				}
			}
			/*
				5. Extracting of Charsets from Server
			 */
			plProgress.Message = Settings.GetResString("Loader_msg_Extracting_Charsets");

			Settings.LogInfoRes("Log__ExtractingCharsets");
				

			temp = dsDatabase.Tables[MySQLDataTables.ServerCharsets.ToString()];

			if (temp != null)
			{
				for (int ii = 0; ii < temp.Rows.Count; ii++)
				{
					try
					{
						// Charsets come before collations, which look their charset up by name.
						CNSMCharset tempCharset = (CNSMCharset)NewDBNode(typeof(CNSMCharset), (string)temp.Rows[ii]["CHARSET"]);
						ServerCharsets.Add(tempCharset.FullName, tempCharset);
						tempCharset.Description = (string)temp.Rows[ii]["DESCRIPTION"];
						tempCharset.MaxLength = Convert.ToInt32(temp.Rows[ii]["MAXLEN"]);
					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ExtractionError");
						Settings.LogDataRow(temp.Rows[ii]);
						Settings.LogException(e);
					}
				}
			}

			/*
				6. Extracting of Collation from Server
			 */

			Settings.LogInfoRes("Log__ExtractingCollations");
			

			temp = dsDatabase.Tables[MySQLDataTables.ServerCollations.ToString()];

			if (temp != null)
			{
				for (int ii = 0; ii < temp.Rows.Count; ii++)
				{
					try
					{
						CNSMCollation tempCollation = (CNSMCollation)NewDBNode(typeof(CNSMCollation), (string)temp.Rows[ii]["COLLATION"]);
						ServerCollations.Add(tempCollation.FullName, tempCollation);
						// A charset not found in ServerCharsets leaves the collation's Charset
						// null.
						tempCollation.Charset = (CNSMCharset)ServerCharsets[(string)temp.Rows[ii]["CHARSET"]];
						// Empty DEFAULT or COMPILED values leave the flags unchanged instead of
						// indexing an empty string.
						if (temp.Rows[ii]["DEFAULT"].ToString().Length > 0)
						{
							tempCollation.IsDefault = (temp.Rows[ii]["DEFAULT"].ToString()[0] == 'Y')?true:false;
						}
						if (temp.Rows[ii]["COMPILED"].ToString().Length > 0)
						{
							tempCollation.IsCompiled = (temp.Rows[ii]["COMPILED"].ToString()[0] == 'Y')?true:false;
						}
						tempCollation.SortLength = Convert.ToInt32(temp.Rows[ii]["SORTLEN"]);
					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ExtractionError");
						Settings.LogDataRow(temp.Rows[ii]);
						Settings.LogException(e);
					}
				}
			}

			/*
				7. Extracting of Variables from Server
			 */
			plProgress.Message = Settings.GetResString("Loader_msg_Extracting_Variables");

			Settings.LogInfoRes("Log__ExtractingVariables");
				

			temp = dsDatabase.Tables[MySQLDataTables.ServerVariables.ToString()];

			if (temp != null)
			{
				for (int ii = 0; ii < temp.Rows.Count; ii++)
				{
					try
					{
						// Each server variable becomes a node holding its value as text.
						CNSMVariable tempVariable = (CNSMVariable)NewDBNode(typeof(CNSMVariable), (string)temp.Rows[ii]["VARIABLE_NAME"]);
						ServerVariables.Add(tempVariable.FullName, tempVariable);
						tempVariable.Value = (string)temp.Rows[ii]["VALUE"];

					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ExtractionError");
						Settings.LogDataRow(temp.Rows[ii]);
						Settings.LogException(e);
					}
				}
			}

			/*
				2nd step. Extracting of Tables From Scratch
			 */

			/*
				2.0 Extracting tables list
			 */
				
			plProgress.Message = Settings.GetResString("Loader_msg_Extracting_Tables");
			plProgress.Step = 10;

			Settings.LogInfoRes("Log__ExtractingTables");

			temp = dsDatabase.Tables[MySQLDataTables.Tables.ToString()];
			// Pulls numeric table options out of CREATE_OPTIONS with lookbehinds; each match fills
			// exactly one named group. For "max_rows=100 pack_keys=1" the matches give MaxRows 100
			// and PackKeys 1.
			Regex rOptRegex = new Regex(@"(?<=min_rows=)(?<min_rows>[\d]+)|(?<=max_rows=)(?<max_rows>[\d]+)|(?<=avg_row_length=)(?<avg_row_length>[\d]+)|(?<=pack_keys=)(?<pack_keys>[\d]+)|(?<=checksum=)(?<checksum>[\d]+)|(?<=delay_key_write=)(?<delay_key_write>[\d]+)", RegexOptions.Compiled);
				
			for (int ii = 0; ii < temp.Rows.Count; ii++)
			{
				try
				{
					// Rows with a NULL engine are skipped, matching the filter used when the
					// per-table queries were issued.
					if (temp.Columns.Contains("ENGINE") && temp.Rows[ii]["ENGINE"] == DBNull.Value)
					{
						continue;
					}
					CNSMTable table = (CNSMTable)NewDBNode(typeof(CNSMTable), (string)temp.Rows[ii]["NAME"]);
					table.Parent = this;
					Tables.Add(table.FullName, table);

					if (!Convert.IsDBNull(temp.Rows[ii]["AUTO_INCREMENT"]))
					{
						table.AutoIncrement = Convert.ToInt32(temp.Rows[ii]["AUTO_INCREMENT"]);
					}

					if (temp.Columns.Contains("ENGINE"))
					{
						// An engine name not present in ServerEngines leaves table.Engine null,
						// and the foreign-key pass then skips the table.
						table.Engine = (CNSMEngine)ServerEngines[(string)temp.Rows[ii]["ENGINE"]];
					}
					else
					{
						// Servers without an ENGINE column also gave no engine list, so an engine
						// node is made from the table's TYPE. A second table with the same TYPE
						// reuses the engine node made for the first one.
						CNSMEngine engine = (CNSMEngine)ServerEngines[(string)temp.Rows[ii]["TYPE"]];
						if (engine == null)
						{
							engine = (CNSMEngine)NewDBNode(typeof(CNSMEngine), (string)temp.Rows[ii]["TYPE"]);
							engine.Supported = true;
							ServerEngines.Add(engine.FullName, engine);
						}
						table.Engine = engine;
					}

					if (temp.Columns.Contains("COLLATION"))
					{
						// Collation is resolved only when the server reported a COLLATION column.
						table.Collation = (CNSMCollation)ServerCollations[(string)temp.Rows[ii]["COLLATION"]];
					}
					
					if (!Convert.IsDBNull(temp.Rows[ii]["AUTO_INCREMENT"]))
					{
						table.AutoIncrement = Convert.ToInt32(temp.Rows[ii]["AUTO_INCREMENT"]);
					}
					if (!Convert.IsDBNull(temp.Rows[ii]["ROW_FORMAT"]))
					{
						table.RowFormat = (string)temp.Rows[ii]["ROW_FORMAT"];
					}

					table.CreateOptions = (string)temp.Rows[ii]["CREATE_OPTIONS"];

					// Options absent from the text leave the table's defaults in place.
					foreach(Match mMatch in rOptRegex.Matches(table.CreateOptions))
					{
						if (mMatch.Groups["min_rows"].Success)
						{
							table.MinRows = Convert.ToInt32(mMatch.Groups["min_rows"].Value);
						}
						if (mMatch.Groups["max_rows"].Success)
						{
							table.MaxRows = Convert.ToInt32(mMatch.Groups["max_rows"].Value);
						}
						if (mMatch.Groups["avg_row_length"].Success)
						{
							table.AvgRowLength = Convert.ToInt32(mMatch.Groups["avg_row_length"].Value);
						}
						if (mMatch.Groups["pack_keys"].Success)
						{
							table.PackKeys = Convert.ToInt32(mMatch.Groups["pack_keys"].Value);
						}
						if (mMatch.Groups["checksum"].Success)
						{
							table.Checksum = Convert.ToInt32(mMatch.Groups["checksum"].Value);
						}
						if (mMatch.Groups["delay_key_write"].Success)
						{
							table.DelayKeyWrite = Convert.ToInt32(mMatch.Groups["delay_key_write"].Value);
						}						
					}
					table.Comment = (string)temp.Rows[ii]["COMMENT"];
				}
				catch (Exception e)
				{
					Settings.LogWarningRes("Log__ExtractionError");
					Settings.LogDataRow(temp.Rows[ii]);
					Settings.LogException(e);
				}
			}
				
			plProgress.Index += nOneStep;
			plProgress.Refresh();
				
			/*
				2.2 Extracting of Columns for tables
			 */
				
			plProgress.Message = Settings.GetResString("Loader_msg_Extracting_Columns");

			Settings.LogInfoRes("Log__ExtractingColumns");

			temp = dsDatabase.Tables[MySQLDataTables.Columns.ToString()];
				
			// Maps the leading word of a column type to MySQLDataType.
			Hashtable aDataType = new Hashtable();
			aDataType.Add("tinyint", MySQLDataType.Tinyint);
			aDataType.Add("smallint", MySQLDataType.Smallint);
			aDataType.Add("int", MySQLDataType.Int);
			aDataType.Add("bigint", MySQLDataType.Bigint);
			aDataType.Add("double", MySQLDataType.Double);
			aDataType.Add("float", MySQLDataType.Float);
			aDataType.Add("decimal", MySQLDataType.Decimal);
			aDataType.Add("date", MySQLDataType.Date);
			aDataType.Add("time", MySQLDataType.Time);
			aDataType.Add("timestamp", MySQLDataType.Timestamp);
			aDataType.Add("datetime", MySQLDataType.Datetime);
			aDataType.Add("char", MySQLDataType.Char);
			aDataType.Add("varchar", MySQLDataType.Varchar);
			aDataType.Add("tinyblob", MySQLDataType.Tinyblob);
			aDataType.Add("blob", MySQLDataType.Blob);
			aDataType.Add("mediumblob", MySQLDataType.Mediumblob);
			aDataType.Add("longblob", MySQLDataType.Longblob);
			aDataType.Add("tinytext", MySQLDataType.Tinytext);
			aDataType.Add("text", MySQLDataType.Text);
			aDataType.Add("mediumtext", MySQLDataType.Mediumtext);
			aDataType.Add("longtext", MySQLDataType.Longtext);
			aDataType.Add("enum", MySQLDataType.Enum);
			aDataType.Add("set", MySQLDataType.Set);
			aDataType.Add("geometry", MySQLDataType.Geometry);
			aDataType.Add("point", MySQLDataType.Point);
			aDataType.Add("linestring", MySQLDataType.Linestring);
			aDataType.Add("polygon", MySQLDataType.Polygon);
			aDataType.Add("multipoint", MySQLDataType.Multipoint);
			aDataType.Add("multilinestring", MySQLDataType.Multilinestring);
			aDataType.Add("multipolygon", MySQLDataType.Multipolygon);
			aDataType.Add("geometrycollection", MySQLDataType.Geometrycollection);
			aDataType.Add("mediumint", MySQLDataType.Mediumint);			
			aDataType.Add("year", MySQLDataType.Year);
			aDataType.Add("bit", MySQLDataType.Bit);
			if (temp != null)
			{
				for (int ii = 0; ii < temp.Rows.Count; ii++)
				{
					try
					{
						CNSMColumn column = (CNSMColumn)NewDBNode(typeof(CNSMColumn), (string)temp.Rows[ii]["FIELD"]);
						// Finds the owning table through the parent column added while reading; a
						// column of an unknown table is created but attached to nothing.
						CNSMTable tbl = (CNSMTable)Tables[(string)temp.Rows[ii][s_sParentColName]];
						if (tbl != null)
						{
							column.Parent = tbl;
							tbl.Columns.Add(column.Name, column);
							// Order is the position in ColumnsRightSequence, so columns keep the
							// server's order: the first column of a table gets 0.
							column.Order = tbl.ColumnsRightSequence.Count;
							tbl.ColumnsRightSequence.Add(column.GetID());
						}
						column.Datatype = (string)temp.Rows[ii]["TYPE"];
						try
						{
							// Splits the type into words and numbers: "decimal(10,2) unsigned"
							// gives decimal, 10, 2, unsigned, so XType is Decimal, Precision 10
							// when IsPrecise and Scale 2 when IsScaled.
							MatchCollection mcDetails = Regex.Matches(column.Datatype, @"[\w\d]+", RegexOptions.Compiled);
							if (mcDetails.Count > 0)
							{
								// A type name missing from aDataType makes this unboxing cast
								// throw, and the empty catch below leaves XType as it was.
								column.XType = (MySQLDataType)aDataType[mcDetails[0].Value];
								if (column.IsPrecise && mcDetails.Count > 1)
								{
									column.Precision = Convert.ToInt32(mcDetails[1].Value);

									if (column.IsScaled && mcDetails.Count > 2)
									{
										column.Scale = Convert.ToInt32(mcDetails[2].Value);
									}
								}
							}
						}
						catch
						{
						}

						// YES makes the column nullable; an empty NULL value means not nullable.
						column.IsNullable = (((string)temp.Rows[ii]["NULL"]).Length > 0)?((string)temp.Rows[ii]["NULL"])[0] == 'Y':false;
						// Timestamp columns get the bare type name "timestamp" and their server
						// default is not copied.
						if (column.XType == MySQLDataType.Timestamp)
						{
							column.Datatype = "timestamp";
						}
						else if (!Convert.IsDBNull(temp.Rows[ii]["DEFAULT"]))
						{
							column.DataDefault = (string)temp.Rows[ii]["DEFAULT"];
						}
						
						if (!Convert.IsDBNull(temp.Rows[ii]["EXTRA"]))
						{
							column.Extra = (string)temp.Rows[ii]["EXTRA"];
						}
					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ExtractionError");
						Settings.LogDataRow(temp.Rows[ii]);
						Settings.LogException(e);
					}
				}
			}				
			plProgress.Index += 2 * nOneStep;
			plProgress.Refresh();

			/*
				2.3 Extracting of Indexes for tables
			 */
				
			plProgress.Message = Settings.GetResString("Loader_msg_Extracting_Indexes");

			Settings.LogInfoRes("Log__ExtractingIndexes");

			temp = dsDatabase.Tables[MySQLDataTables.Indexes.ToString()];
				
			if (temp != null)
			{
				for (int ii = 0; ii < temp.Rows.Count; ii++)
				{
					try
					{
						// SHOW INDEX returns one row per indexed column, so several rows can make
						// up one index.
						CNSMIndex index = (CNSMIndex)NewDBNode(typeof(CNSMIndex), (string)temp.Rows[ii]["KEY_NAME"]);
						// An index named PRIMARY is the primary key; otherwise FULLTEXT is taken
						// from INDEX_TYPE when present, then NON_UNIQUE = 0 means unique, and
						// anything else keeps the node's default type.
						if (index.Name == "PRIMARY")
						{
							index.Type = MySQLIndexType.Primary;
						}
						else if (temp.Columns.Contains("INDEX_TYPE") && (string)temp.Rows[ii]["INDEX_TYPE"] == "FULLTEXT")
						{
							                                
							index.Type = MySQLIndexType.Fulltext;
						}
						else if (!Convert.ToBoolean(temp.Rows[ii]["NON_UNIQUE"]))
						{
							                                
							index.Type = MySQLIndexType.Unique;
						}

						// The SHOW INDEX result carries the table name itself, so no parent column
						// is needed here.
						CNSMTable tbl = (CNSMTable)Tables[(string)temp.Rows[ii]["TABLE"]];
						if (tbl != null)
						{
							tbl.Indexes.Add(index.Name, index);
							if (index.Type == MySQLIndexType.Primary)
							{
								tbl.PrimaryKey = index;
							}
							index.Parent = tbl;
						}
						// Steps back one row so the do-loop starts on the current row, then
						// consumes every following row with the same KEY_NAME and TABLE. Rows
						// PRIMARY(id), ab(a), ab(b) of one table give two indexes, the second with
						// two columns, and the outer loop resumes after the last consumed row.
						ii -= 1;
						do 
						{
							ii += 1;

							CNSMIndexedColumn indCol = (CNSMIndexedColumn)NewDBNode(typeof(CNSMIndexedColumn), (string)temp.Rows[ii]["COLUMN_NAME"]);
							indCol.Column = (CNSMColumn)tbl.Columns[(string)temp.Rows[ii]["COLUMN_NAME"]];
							if (index.Type == MySQLIndexType.Primary)
							{
								indCol.Column.IsInPrimaryKey = true;
							}
							
							indCol.Descended = false;
							if (!DBNull.Value.Equals(temp.Rows[ii]["SUB_PART"]))
							{
								indCol.SubPart = Convert.ToInt32(temp.Rows[ii]["SUB_PART"]);
							}
							// Columns are keyed by SEQ_IN_INDEX, their 1-based position inside the
							// index.
							index.IndexedColumns.Add(Convert.ToInt32(temp.Rows[ii]["SEQ_IN_INDEX"]), indCol);

						} while ((ii + 1 < temp.Rows.Count) && (index.Name == (string)temp.Rows[ii+1]["KEY_NAME"] && (string)temp.Rows[ii]["TABLE"] == (string)temp.Rows[ii+1]["TABLE"]));
					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ExtractionError");
						Settings.LogDataRow(temp.Rows[ii]);
						Settings.LogException(e);
					}
				}
			}
			plProgress.Index += nOneStep;
			plProgress.Refresh();

			/*
				2.4 Extracting of Foreign Keys for tables
			 */
				
			plProgress.Message = Settings.GetResString("Loader_msg_Extracting_Foreign_Keys");

			Settings.LogInfoRes("Log__ExtractingForeign_Keys");

			temp = dsDatabase.Tables[MySQLDataTables.TableScripts.ToString()];

			// One lookup serves both referential actions and MATCH kinds; the caller casts to the
			// enum it expects.
			Hashtable aMatching = new Hashtable();
			aMatching.Add("RESTRICT", MySQLFKeyAction.RESTRICT);
			aMatching.Add("CASCADE", MySQLFKeyAction.CASCADE);
			aMatching.Add("SET NULL", MySQLFKeyAction.SET_NULL);
			aMatching.Add("NO ACTION", MySQLFKeyAction.NO_ACTION);
			aMatching.Add("SET DEFAULT", MySQLFKeyAction.SET_DEFAULT);
			aMatching.Add("FULL", MySQLFKeyMatching.FULL);
			aMatching.Add("PARTIAL", MySQLFKeyMatching.PARTIAL);
			aMatching.Add("SIMPLE", MySQLFKeyMatching.SIMPLE);

			
			if (temp != null)
			{
				// Spatial key names come from CREATE TABLE text because they are not typed
				// earlier; the match is the name between backticks after "SPATIAL KEY `".
				Regex rSpatKeys = new Regex(@"(?<=SPATIAL KEY `).+?(?=`)", RegexOptions.Compiled);
				// Because . stops at a line break, each match is one line of the CREATE TABLE text
				// holding a single FOREIGN KEY constraint.
				Regex rTableString = new Regex(@"CONSTRAINT.*FOREIGN KEY.*REFERENCES.*", RegexOptions.Compiled);
				// Takes the text after UNION= up to and including the first closing parenthesis,
				// only when TYPE= or ENGINE= occurs earlier on the same line.
				Regex rPartitions = new Regex(@"(?<=(TYPE|ENGINE)=.*UNION=).*?\)", RegexOptions.Compiled);
				// Takes the value after INSERT_METHOD= up to and including the next space:
				// "INSERT_METHOD=LAST UNION" yields "LAST " with its trailing space, and a value
				// at the very end does not match.
				Regex rMethod = new Regex(@"(?<=(TYPE|ENGINE)=.*INSERT_METHOD=).*? ", RegexOptions.Compiled);
				for (int ii = 0; ii < temp.Rows.Count; ii++)
				{
					try
					{
						// CREATE TABLE rows for tables that were not extracted are skipped.
						CNSMTable table = (CNSMTable)Tables[(string)temp.Rows[ii]["TABLE"]];
						if (table == null)
						{
							continue;
						}
						
						Match mTemp;

						mTemp = rPartitions.Match((string)temp.Rows[ii]["CREATE TABLE"]);
						if (mTemp.Success && mTemp.Value != null && mTemp.Value.Length > 0)
						{
							table.UnionExtension = mTemp.Value;
						}

						mTemp = rMethod.Match((string)temp.Rows[ii]["CREATE TABLE"]);
						if (mTemp.Success && mTemp.Value != null && mTemp.Value.Length > 0)
						{
							table.InsertMethod = mTemp.Value;
						}

						MatchCollection mcSpatialKeys = rSpatKeys.Matches((string)temp.Rows[ii]["CREATE TABLE"]);
						foreach(Match m in mcSpatialKeys)
						{
							try
							{
								// A spatial key missing from the table's indexes is logged with
								// its name, and the remaining keys are still processed.
								CNSMIndex index = (CNSMIndex)table.Indexes[m.Value];
								if (index == null)
								{
									throw new ApplicationException("Can`t find spatial key.");
								}
								else
								{
									index.Type = MySQLIndexType.Spatial;
								}
							}
							catch (Exception e)
							{
								Settings.LogWarningRes("Log__ExtractionError");
								Settings.LogDataRow(temp.Rows[ii]);
								Settings.LogInfo(m.Value);
								Settings.LogException(e);
							}
						}							
						
						// Foreign keys are parsed only when the table has an engine that reports
						// foreign key support.
						if (table.Engine == null)
						{
							continue;
						}

						if (table.Engine.SupportForeignKeys == false)
						{
							continue;
						}

						MatchCollection mcTables = rTableString.Matches((string)temp.Rows[ii]["CREATE TABLE"]);
						foreach(Match m in mcTables)
						{
							try
							{
								// Tokenises one constraint line into backticked names,
								// parentheses, MATCH, DELETE, UPDATE and the word after each
								// keyword. "CONSTRAINT `fk` FOREIGN KEY (`a_id`) REFERENCES `a`
								// (`id`) ON DELETE CASCADE" gives fk ( a_id ) a ( id ) DELETE
								// CASCADE.
								MatchCollection t = Regex.Matches(
										m.Value,
										@"(?<=`)\w+?(?=`)|\)|\(|MATCH|(?<=MATCH ).+?(?= O|,|\z)|DELETE|(?<=ON DELETE ).+?(?= O|,|\z)|UPDATE|(?<=ON UPDATE )[^,]+",
										RegexOptions.Compiled
									);
							    
								int nIndex = 0;
								// The first token is the constraint name.
								CNSMConstraint fk = (CNSMConstraint)NewDBNode(typeof(CNSMConstraint), t[nIndex].Value);
								fk.SetType(SQLObject.FK);
								fk.Parent = table;
								table.KeysForeign.Add(fk.Name, fk);
								
								// Reads local column names until the closing parenthesis; in the
								// example t[2] is a_id and t[3] ends the loop.
								nIndex = 1;
								do
								{
									if (t[nIndex].Value == "(")
									{
										nIndex++;
										continue;
									}
									// A column name that is not in the table throws, dropping this
									// constraint through the catch below.
									CNSMColumn nColumn = (CNSMColumn)table.Columns[t[nIndex].Value];
									if (nColumn == null)
									{
										throw new ApplicationException(String.Format("Can not find indexed column. FKey name is `{0}`. Columns name is `{1}", fk.Name, t[nIndex].Value));
									}
									fk.IndexedColumns.Add(nColumn);
									nIndex++;
								}
								while (t[nIndex].Value[0] != ')');

								nIndex++;
								// Two names before the opening parenthesis mean a schema-qualified
								// reference, `db`.`a`, so the first becomes RefOwner. Both
								// branches leave nIndex on the opening parenthesis.
								if (t[nIndex + 1].Value != "(")
								{
									fk.RefOwner = t[nIndex].Value;
									fk.RefName = t[nIndex + 1].Value;
									nIndex += 2;
								}
								else
								{
									fk.RefName = t[nIndex].Value;
									nIndex++;
								}

								// The referenced table, if extracted, records the incoming key so
								// it knows who points at it.
								CNSMTable tblTemp = (CNSMTable)Tables[fk.RefName];
								if (tblTemp != null)
								{
									tblTemp.FKeysFrom.Add(fk.FullName, fk);
								}

								// Moves past the opening parenthesis; in the example this lands on
								// id.
								nIndex ++;

								do
								{
									if (t[nIndex].Value == "(")
									{
										nIndex++;
										continue;
									}
									fk.RefColumns.Add(t[nIndex].Value);
									nIndex++;
								}
								while (t[nIndex].Value[0] != ')');
								// Past the closing parenthesis; running out of tokens here means
								// the key has no MATCH or ON clauses.
								nIndex ++;

								if (nIndex >= t.Count)
								{
									continue;
								}

								// Clauses are recognised by first letter in the fixed order MATCH,
								// DELETE, UPDATE; a word not in aMatching falls back to FULL or
								// RESTRICT.
								if (t[nIndex].Value[0] == 'M') // MATCH
								{
									nIndex++;
									if (aMatching.ContainsKey(t[nIndex].Value) == true)
									{
										fk.Matching = (MySQLFKeyMatching)aMatching[t[nIndex].Value];
									}
									else
									{
										fk.Matching = MySQLFKeyMatching.FULL;
									}
									nIndex++;
									if (nIndex >= t.Count)
									{
										continue;
									}
								}

								// In the example t[8] is DELETE and t[9] CASCADE, so OnDelete
								// becomes CASCADE and the token list is exhausted.
								if (t[nIndex].Value[0] == 'D') // DELETE
								{
									nIndex++;
									if (aMatching.ContainsKey(t[nIndex].Value) == true)
									{
										fk. OnDelete = (MySQLFKeyAction)aMatching[t[nIndex].Value];
									}
									else
									{
										fk.OnDelete = MySQLFKeyAction.RESTRICT;
									}
									nIndex++;
									if (nIndex >= t.Count)
									{
										continue;
									}
								}

								if (t[nIndex].Value[0] == 'U') // UPDATE
								{
									nIndex++;
									if (aMatching.ContainsKey(t[nIndex].Value) == true)
									{
										fk. OnUpdate = (MySQLFKeyAction)aMatching[t[nIndex].Value];
									}
									else
									{
										fk.OnUpdate = MySQLFKeyAction.RESTRICT;
									}
									continue;
								}
							}
							catch (Exception e)
							{
								Settings.LogWarningRes("Log__ExtractionError");
								Settings.LogDataRow(temp.Rows[ii]);
								Settings.LogInfo(m.Value);
								Settings.LogException(e);
							}
						}
					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ExtractionError");
						Settings.LogDataRow(temp.Rows[ii]);
						Settings.LogException(e);
					}
				}
			}
			plProgress.Index += nOneStep;
			plProgress.Refresh();

			/*
				3rd step. Extracting of SP & UF
			 */

			temp = dsDatabase.Tables[MySQLDataTables.FunctionsAndProcedures.ToString()];
					
			if (temp != null)
			{
				plProgress.Message = Settings.GetResString("Loader_msg_Extracting_Routines");
				plProgress.Step = 9;
				Settings.LogInfoRes("Log__ExtractingRoutines");
				
				for (int ii = 0; ii < temp.Rows.Count; ii++)
				{
					try
					{
						// Creates function and procedure nodes from the metadata rows; texts are
						// attached in the next two loops.
						switch (((string)temp.Rows[ii]["TYPE"])[0])
						{
							case 'F':
								CNSMFunction func = (CNSMFunction)NewDBNode(typeof(CNSMFunction), (string)temp.Rows[ii]["NAME"]);
								
								func.Parent = this;
								
								Functions.Add(func.FullName, func);
								
								break;
							case 'P':
								CNSMProcedure proc = (CNSMProcedure)NewDBNode(typeof(CNSMProcedure), (string)temp.Rows[ii]["NAME"]);
								
								proc.Parent = this;
								
								Procedures.Add(proc.FullName, proc);

								break;
							default:
								continue;
						}
					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ExtractionError");
						Settings.LogDataRow(temp.Rows[ii]);
						Settings.LogException(e);
					}
				}


				temp = dsDatabase.Tables[MySQLDataTables.FunctionsTexts.ToString()];
			
				if (temp != null)
				{
					for (int ii = 0; ii < temp.Rows.Count; ii++)
					{
						try
						{
							// Text rows are matched to functions by name; a text whose function
							// was not created is ignored.
							CNSMFunction tempFunction = (CNSMFunction)Functions[(string)temp.Rows[ii]["FUNCTION"]];
							if (tempFunction != null)
							{
								// Drops the first seven characters, the length of "CREATE "
								// including its space.
								string sTemp = ((string)temp.Rows[ii]["CREATE FUNCTION"]).Substring(7, ((string)temp.Rows[ii]["CREATE FUNCTION"]).Length - 7);
								
								// Occurrences of the quoted database name become a {0} placeholder
								// in the stored function text.
								tempFunction.Text = sTemp.Replace(NameQuoted, "{0}");
							}
								
								
						}
						catch (Exception e)
						{
							Settings.LogWarningRes("Log__ExtractionError");
							Settings.LogDataRow(temp.Rows[ii]);
							Settings.LogException(e);
						}
					}
				}
				
				temp = dsDatabase.Tables[MySQLDataTables.ProceduresTexts.ToString()];

				if (temp != null)
				{
					for (int ii = 0; ii < temp.Rows.Count; ii++)
					{
						try
						{
							CNSMProcedure tempProc = (CNSMProcedure)Procedures[(string)temp.Rows[ii]["PROCEDURE"]];
							if (tempProc != null)
							{
								string sTemp = ((string)temp.Rows[ii]["CREATE PROCEDURE"]).Substring(7, ((string)temp.Rows[ii]["CREATE PROCEDURE"]).Length - 7);
									
								// Procedure text keeps the database name as it is; only the first
								// seven characters are removed.
								tempProc.Text = sTemp;
							}
						}
						catch (Exception e)
						{
							Settings.LogWarningRes("Log__ExtractionError");
							Settings.LogDataRow(temp.Rows[ii]);
							Settings.LogException(e);
						}
					}
				}
			}

			plProgress.Index += 2 * nOneStep;
			plProgress.Refresh();

			/*
				4th step. Extracting of VIWES
			 */

			temp = dsDatabase.Tables[MySQLDataTables.Views.ToString()];
					
			if (temp != null)
			{
				plProgress.Message = Settings.GetResString("Loader_msg_Extracting_Views");
				plProgress.Step = 8;
				Settings.LogInfoRes("Log__ExtractingViews");
				
				for (int ii = 0; ii < temp.Rows.Count; ii++)
				{
					try
					{
						CNSMView tempView = (CNSMView)NewDBNode(typeof(CNSMView), (string)temp.Rows[ii]["TABLE_NAME"]);
						tempView.Parent = this;
						// View text gets the same {0} placeholder for the quoted database name as
						// function text.
						tempView.Text = ((string)temp.Rows[ii]["VIEW_DEFINITION"]).Replace(NameQuoted, "{0}");
						Views.Add(tempView.FullName, tempView);
					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ExtractionError");
						Settings.LogDataRow(temp.Rows[ii]);
						Settings.LogException(e);
					}
				}
			}
			plProgress.Index += nOneStep;
			plProgress.Refresh();

			/*
				5th step. Extracting of TRIGGERS
			 */

			temp = dsDatabase.Tables[MySQLDataTables.Triggers.ToString()];
					
			if (temp != null)
			{
				plProgress.Message = Settings.GetResString("Loader_msg_Extracting_Triggers");
				plProgress.Step = 11;
				Settings.LogInfoRes("Log__ExtractingTriggers");

				for (int ii = 0; ii < temp.Rows.Count; ii++)
				{
					try
					{
						DataRow row = temp.Rows[ii];

						CNSMTrigger tempTrigger = (CNSMTrigger)NewDBNode(typeof(CNSMTrigger), (string)row["TRIGGER_NAME"]);
						tempTrigger.Parent = this;
						
						Triggers.Add(tempTrigger.FullName, tempTrigger);
						
						tempTrigger.TableSchema =row["EVENT_OBJECT_SCHEMA"].ToString();
						tempTrigger.TableName = row["EVENT_OBJECT_TABLE"].ToString();

						tempTrigger.ActionTiming = row["ACTION_TIMING"].ToString();
						tempTrigger.EventManipulation = row["EVENT_MANIPULATION"].ToString();
						tempTrigger.ActionOrientation = row["ACTION_ORIENTATION"].ToString();

						// Trigger text replaces the plain, unquoted database name with {0}.
						tempTrigger.Text = ((string)row["ACTION_STATEMENT"]).Replace(this.Name, "{0}");

						// The trigger and its table reference each other when the table was
						// extracted.
						CNSNode tbl = (CNSNode)Tables[tempTrigger.TableName];
						if (tbl != null)
						{
							tempTrigger.References.Add(tbl.Name, tbl);
							tbl.ReferencedBy.Add(tempTrigger.Name, tempTrigger);
						}

					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ExtractionError");
						Settings.LogDataRow(temp.Rows[ii]);
						Settings.LogException(e);
					}
				}
			}
			plProgress.Index += nOneStep;
			plProgress.Refresh();

			/*
				6th step. Extracting of DEPENDS
			 */

			plProgress.Message = Settings.GetResString("Loader_msg_Extracting_Depends");

			plProgress.Step = 0;
			Settings.LogInfoRes("Log__ExtractingDepends");

			// Dependencies run after every object kind exists, so a name in any text can resolve
			// to any table, view, routine or trigger.
			foreach(CNSMNode node in Functions)
			{
				FillDependenciesFromText(node, ((CNSMFunction)node).Text);
			}

			foreach(CNSMNode node in Procedures)
			{
				FillDependenciesFromText(node, ((CNSMProcedure)node).Text);
			}

			foreach(CNSMNode node in Views)
			{
				FillDependenciesFromText(node, ((CNSMView)node).Text);
			}

			foreach(CNSMNode node in Triggers)
			{
				FillDependenciesFromText(node, ((CNSMTrigger)node).Text);
			}


			plProgress.Index += nOneStep;
			plProgress.Refresh();

			plProgress.Message = Settings.GetResString("Loader_msg_Extracting_Privileges");

			Settings.LogInfoRes("Log__ExtractingPrivileges");

			temp = dsDatabase.Tables[MySQLDataTables.PrivilegesTables.ToString()];
			if (temp != null)
			{
				for (int ii = 0; ii < temp.Rows.Count; ii++)
				{
					try
					{
						// Table privilege rows attach to existing users and tables only; rows
						// naming either one unknown are skipped.
						CNSMUser user = (CNSMUser)ServerUsers[String.Format("'{0}'@'{1}'", temp.Rows[ii]["USER"], temp.Rows[ii]["HOST"])];
						CNSMNode owner = (CNSMNode)Tables[(string)temp.Rows[ii]["TABLE_NAME"]];

						if (user == null || owner == null)
						{
							continue;
						}

						CNSMPermission nPermission = (CNSMPermission)NewDBNode(typeof(CNSMPermission), user.FullName);
						nPermission.User = user;
						// The server's privilege list string is passed on as is and parsed by
						// AddPermissions.
						nPermission.AddPermissions((string)temp.Rows[ii]["TABLE_PRIV"]);
						nPermission.Parent = owner;
						
						owner.Permissions.Add(nPermission);
					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ExtractionError");
						Settings.LogDataRow(temp.Rows[ii]);
						Settings.LogException(e);
					}
				}
			}

			temp = dsDatabase.Tables[MySQLDataTables.PrivilegesProcs.ToString()];
			if (temp != null)
			{
				for (int ii = 0; ii < temp.Rows.Count; ii++)
				{
					try
					{
						CNSMUser user = (CNSMUser)ServerUsers[String.Format("'{0}'@'{1}'", temp.Rows[ii]["USER"], temp.Rows[ii]["HOST"])];
						
						// Routine privileges look in Procedures first, then Functions, so a
						// procedure wins when both share a name.
						CNSMNode owner = (CNSMNode)Procedures[(string)temp.Rows[ii]["ROUTINE_NAME"]];
						if (owner == null)
						{
							owner = (CNSMNode)Functions[(string)temp.Rows[ii]["ROUTINE_NAME"]];
						}

						if (user == null || owner == null)
						{
							continue;
						}

						CNSMPermission nPermission = (CNSMPermission)NewDBNode(typeof(CNSMPermission), user.FullName);
						nPermission.User = user;
						nPermission.AddPermissions((string)temp.Rows[ii]["PROC_PRIV"]);
						nPermission.Parent = owner;
					
						owner.Permissions.Add(nPermission);
					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ExtractionError");
						Settings.LogDataRow(temp.Rows[ii]);
						Settings.LogException(e);
					}
				}
			}

			temp = dsDatabase.Tables[MySQLDataTables.PrivilegesColumns.ToString()];
			if (temp != null)
			{
				for (int ii = 0; ii < temp.Rows.Count; ii++)
				{
					try
					{
						CNSMUser user = (CNSMUser)ServerUsers[String.Format("'{0}'@'{1}'", temp.Rows[ii]["USER"], temp.Rows[ii]["HOST"])];
						CNSMTable owner = (CNSMTable)Tables[(string)temp.Rows[ii]["TABLE_NAME"]];

						if (user == null || owner == null)
						{
							continue;
						}

						// Column privileges need the user, the table and the column to exist.
						CNSMNode member = (CNSMNode)owner.Columns[(string)temp.Rows[ii]["COLUMN_NAME"]];

						if (member == null)
						{
							continue;
						}

						CNSMPermission nPermission = (CNSMPermission)NewDBNode(typeof(CNSMPermission), user.FullName);
						nPermission.User = user;
						nPermission.AddPermissions((string)temp.Rows[ii]["COLUMN_PRIV"]);
						nPermission.Parent = member;
						
						member.Permissions.Add(nPermission);
					}
					catch (Exception e)
					{
						Settings.LogWarningRes("Log__ExtractionError");
						Settings.LogDataRow(temp.Rows[ii]);
						Settings.LogException(e);
					}
				}
			}	
						
			Settings.LogInfoRes("Log__ExtractingCompleted");				

			#endregion		
		}

		/// <summary>
		/// Creates a node of the given type in the shared owner collection; CreateItem returns the
		/// key, and the same collection read as a dictionary yields the new node.
		/// </summary>
		private ICNSNode NewDBNode(Type Type, string sName)
		{
            return (ICNSNode)((IDictionary)GetOwnerCollection())[((INamedAutoCollection)GetOwnerCollection()).CreateItem(Type, sName, null)];
		}

		/// <summary>
		/// Records which extracted objects a routine, view or trigger mentions. Comments are
		/// removed first, then every word or backticked name is looked up, and each hit links both
		/// ways through References and ReferencedBy. Null node or text does nothing, and a failure
		/// is logged with the node's name and text.
		/// </summary>
		private void FillDependenciesFromText(CNSMNode Node, string Text)
		{
			if (Node == null)
			{
				return;
			}
			if (Text == null)
			{
				return;
			}
			try
			{
				string sRun = Text;
				//
				// remove a comments with /* */
				//
				int nPos = sRun.IndexOf(@"/*");
				while (nPos >= 0)
				{
					int nEnd = sRun.IndexOf(@"*/", nPos);
					if (nEnd >= 0)
					{
						sRun = sRun.Remove(nPos, nEnd - nPos + 2);
					}
					else
					{
						sRun = sRun.Remove(nPos, sRun.Length - nPos);
					}
					// The search resumes at the removal point because the text after it has
					// shifted left.
					nPos = sRun.IndexOf(@"/*", nPos);
				}
				//
				// remove a comments with --
				//
				nPos = sRun.IndexOf(@"--");
				while (nPos >= 0)
				{
					int nEnd = sRun.IndexOf("\n", nPos);
					if (nEnd >= 0)
					{
						sRun = sRun.Remove(nPos, nEnd - nPos + 1);
					}
					else
					{
						sRun = sRun.Remove(nPos, sRun.Length - nPos);
					}
					nPos = sRun.IndexOf(@"--", nPos);
				}
				
				string spat;
				// Tokens are names between backticks or plain words: "SELECT id FROM orders"
				// yields SELECT, id, FROM and orders.
				spat = @"(?<=`).+?(?=`)|\w+";

				MatchCollection mc = Regex.Matches(sRun, spat, RegexOptions.Compiled);

				foreach(Match m in mc)
				{
					string sTempName = m.Value;
					ICNSNode temp;
					// The lookup order Tables, Views, Functions, Procedures, Triggers decides
					// which node a name means when several kinds share it.
					temp = (ICNSNode)Tables[sTempName];
					if (temp == null)
					{
						temp = (ICNSNode)Views[sTempName];
					}
					if (temp == null)
					{
						temp = (ICNSNode)Functions[sTempName];
					}
					if (temp == null)
					{
						temp = (ICNSNode)Procedures[sTempName];
					}
					if (temp == null)
					{
						temp = (ICNSNode)Triggers[sTempName];
					}

					if (temp != null)
					{
						Node.References.Add(((IFullNamedObject)temp).FullName, (INamedObject)temp);
						((CNSNode)temp).ReferencedBy.Add(Node.FullName, Node);
					}
				}
			}
			catch (Exception e)
			{
				Settings.LogWarningRes("Log__ExtractionDependenciesError");
				Settings.LogInfo(Node.Name);
				Settings.LogInfo(Text);
				Settings.LogException(e);
			}
		}

	
		/// <summary>
		/// Writes the DataSet to path. The DataSet is renamed after the database first, because
		/// DeserializeSnapshot reads the database name back from it. Errors are logged and passed
		/// on to the caller.
		/// </summary>
		private void SerializeDataSet(DataSet dsWorkSet, string path)
		{
			Settings.LogInfoRes("Log__Serialization_Started");
									
			Settings.LogInfo(String.Format(">>> {0}.{1} <<<", Parent.NameQuoted, NameQuoted));

			try
			{
				// FileMode.Create replaces an existing file at path.
				FileStream fssDS = new FileStream(path, FileMode.Create);

				dsWorkSet.DataSetName = Name;
				DataSerializer.SerializeDataSet(fssDS, dsWorkSet);
						
				fssDS.Close();
				Settings.LogInfoRes("Log__Serialization_Completed");

			}
			catch (Exception e)
			{
					
				Settings.LogWarningRes("Log__SerializationError");
				Settings.LogException(e);
				throw;
			}
			finally
			{
				// Runs whether or not serialization succeeded, forcing a collection after the
				// large DataSet has been written.
				GC.Collect();
				GC.WaitForPendingFinalizers();
				GC.Collect();
			}
		}        

		/// <summary>
		/// Reads a snapshot back into a DataSet. Any read error, or bytes left after the DataSet,
		/// becomes a FileLoadException with the snapshot-format message. On success the node takes
		/// the stored database name and switches the connection to it.
		/// </summary>
		private DataSet DeserializeSnapshot(string path)
		{
			DataSet nSnap = null;

			Settings.LogInfoRes("Log__Deserialization_Started");
			Settings.LogInfo(String.Format(">>> {0}.{1} <<<", Parent.NameQuoted, NameQuoted));

			FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
			try
			{
				nSnap = DataSerializer.DeserializeDataSet(fs);
				// The whole file must be consumed by one DataSet; trailing bytes mean the file is
				// not a snapshot.
				if (fs.Length != fs.Position)
				{
					Settings.LogErrorRes("Log__WrongSnapshotFormat");
					throw new FileLoadException(Settings.GetResString("WrongSnapshotFormat"));
				}
			}
			catch
			{
				Settings.LogErrorRes("Log__WrongSnapshotFormat");
				throw new FileLoadException(Settings.GetResString("WrongSnapshotFormat"));
			}
			finally
			{
				fs.Close();
				GC.Collect();
				GC.WaitForPendingFinalizers();
				GC.Collect();
			}
			
			// The name comes from DataSetName, which SerializeDataSet set to the database name.
			Name = nSnap.DataSetName;

			Connection.ChangeDatabase(Name);

			Settings.LogInfoRes("Log__Deserialization_Completed");
						
			return (nSnap);
		}

		/// <summary>
		/// Copies the file behind the connection's current path, normally the temporary snapshot
		/// set by Fill, overwriting path; without that file it throws FileNotFoundException.
		/// </summary>
		public void SaveSnapshot(string path)
		{
            if (File.Exists(Connection.Parameters.Path))
            {
				File.Copy(Connection.Parameters.Path, path, true);
            }
			else
			{
                throw new FileNotFoundException(Settings.GetResString("CanNotCreateSnapshot"));
			}
		}

		/// <summary>
		/// Reads the live database and writes it straight to path without building the node tree.
		/// </summary>
		public void CreateSnapshot(string path, PLProgress plProgress)
		{
			plProgress.Caption = String.Format(Settings.GetResString("Loader_cap_Create_Snap"), NameQuoted);

			DataSet dsWorkSet = FillDBDataSet(plProgress);

			SerializeDataSet(dsWorkSet, path);
		}
	
		/// <summary>
		/// Loads this database into the model. A fake connection reads its snapshot file and copies
		/// it to a temporary file; a real one queries the server and serializes the result there.
		/// The connection's path is then pointed at the temporary file, which SaveSnapshot copies
		/// later.
		/// </summary>
		public void Fill(PLProgress plProgress)
		{
			plProgress.Caption = String.Format(Settings.GetResString("Loader_cap_Reading_DB"), NameQuoted, CNSMNode.QuoteName(Connection.Parameters.DataSource));

			DataSet dsWorkSet = null;

			int nStep = plProgress.Index;
			// Changes only the overall range; the per-database share already fixed at type
			// initialisation stays 35.
			s_nProgressOverall = plProgress.IndexInterval_Begin_End;

			string sTempPath = PLHelperCommonPL.GetTempFileName();

            if (Connection.Parameters.IsFake)
			{
                dsWorkSet = DeserializeSnapshot(Connection.Parameters.Path);
				SaveSnapshot(sTempPath);
            }
			else
			{
				dsWorkSet = FillDBDataSet(plProgress);
				SerializeDataSet(dsWorkSet, sTempPath);
			}

			Connection.SetPath(sTempPath);

			// Reading ends at start + 21 units, because 35 * 0.6 = 21; this also covers the
			// snapshot branch, which reports no reading steps itself.
			plProgress.Index = nStep + (int)(s_nProgressOverallPerOneDb * s_nProgressReadingPath);
			plProgress.Refresh();

			plProgress.Caption = String.Format(Settings.GetResString("Loader_cap_Extracting_DB"), NameQuoted, CNSMNode.QuoteName(Connection.Parameters.DataSource));

			FillDBModel(dsWorkSet, plProgress);

			// Extraction ends at start + 35, the full share of one database, whatever the ten
			// steps added on the way.
			plProgress.Index = (int)(nStep + s_nProgressOverallPerOneDb);
			plProgress.Refresh();
		}
        #endregion

		#region Properties & Property descriptions
        /// <summary>
        /// Identifies this node as a database in the shared object tree.
        /// </summary>
        public override SQLObject ItemType
		{
			get
			{
				return SQLObject.DATABASE;
			}
		}

		/// <summary>
		/// Must run before Fill, because extraction adds to and looks up in these collections; each
		/// one is bound to this node and the shared owner collection with its object kind.
		/// </summary>
		public override void OnCreated()
		{
			base.OnCreated();
			m_itreecollTables = new CNSTreeCollection(this, GetOwnerCollection(), SQLObject.TABLE);
			m_itreecollFunctions = new CNSTreeCollection(this, GetOwnerCollection(), SQLObject.FUNCTION);
			m_itreecollProcedures = new CNSTreeCollection(this, GetOwnerCollection(), SQLObject.PROCEDURE);
			m_itreecollViews = new CNSTreeCollection(this, GetOwnerCollection(), SQLObject.VIEW);
			m_itreecollTriggers = new CNSTreeCollection(this, GetOwnerCollection(), SQLObject.TRIGGER);
			m_itreecollServerEngines = new CNSTreeCollection(this, GetOwnerCollection(), SQLObject.ENGINE);
			m_itreecollServerCharsets = new CNSTreeCollection(this, GetOwnerCollection(), SQLObject.CHARSET);
			m_itreecollServerCollations = new CNSTreeCollection(this, GetOwnerCollection(), SQLObject.COLLATION);
			m_itreecollServerVariables = new CNSTreeCollection(this, GetOwnerCollection(), SQLObject.VARIABLE);
			m_itreecollServerUsers = new CNSTreeCollection(this, GetOwnerCollection(), SQLObject.SERVER_USER);
		}       

		private System.DateTime m_dtReadTime; 

		/// <summary>
		/// Per-kind child collections, keyed by name; Tables, Views, Functions, Procedures and
		/// Triggers also serve as the name lookups for dependencies and privileges.
		/// </summary>
		private ICNSTreeCollection m_itreecollTables;
		private ICNSTreeCollection m_itreecollFunctions;
		private ICNSTreeCollection m_itreecollProcedures;
		private ICNSTreeCollection m_itreecollViews;
		private ICNSTreeCollection m_itreecollTriggers;
		private ICNSTreeCollection m_itreecollServerEngines;
		private ICNSTreeCollection m_itreecollServerCharsets;
		private ICNSTreeCollection m_itreecollServerCollations;
		private ICNSTreeCollection m_itreecollServerVariables;
		private ICNSTreeCollection m_itreecollServerUsers;

		public System.DateTime ReadTime
		{
			get
			{
				return m_dtReadTime; 
			}
			set
			{
				m_dtReadTime = value;
			}
		}

		/// <summary>
		/// Tables keyed by table name, used by column, index, foreign key, trigger and privilege
		/// extraction.
		/// </summary>
		public ICNSTreeCollection Tables
		{
			get
			{
				return m_itreecollTables;
			}
		}

		public ICNSTreeCollection Functions
		{
			get
			{
				return m_itreecollFunctions;
			}
		}

		public ICNSTreeCollection Procedures
		{
			get
			{
				return m_itreecollProcedures;
			}
		}
		
		public ICNSTreeCollection Views
		{
			get
			{
				return m_itreecollViews;
			}
		}

		public ICNSTreeCollection Triggers
		{
			get
			{
				return m_itreecollTriggers;
			}
		}

		public ICNSTreeCollection ServerEngines
		{
			get
			{
				return m_itreecollServerEngines;
			}
		}

		public ICNSTreeCollection ServerCharsets
		{
			get
			{
				return m_itreecollServerCharsets;
			}
		}

		public ICNSTreeCollection ServerCollations
		{
			get
			{
				return m_itreecollServerCollations;
			}
		}

		public ICNSTreeCollection ServerVariables
		{
			get
			{
				return m_itreecollServerVariables;
			}
		}

		/// <summary>
		/// Users keyed as 'user'@'host'; always holds 'root'@'localhost' after extraction.
		/// </summary>
		public ICNSTreeCollection ServerUsers
		{
			get
			{
				return m_itreecollServerUsers;
			}
		}
		#endregion
	}
}
