using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.Reflection;

using Quest.Toad.Util;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util.Iterators;
using Quest.FastData;


namespace Quest.Toad.ImportExport.Writers
{
	/// <summary>
	/// Writes rows as SQL insert statements, either one statement per row or block inserts whose
	/// value lists are joined with commas. The header opens the script and the footer closes it.
	/// </summary>
	public sealed class WriterScript : WriterBase
	{
		/// <summary>
		/// In single-row mode a batch terminator is written after this many inserts, and the row
		/// counter is then reset to zero.
		/// </summary>
		private const int BATCH_SIZE = 500;

		/// <summary>
		/// Stays null when the writer has no table TRL. WriteScriptCommand reads that null as a
		/// request to build names without one.
		/// </summary>
		private ITrlScheme scheme = null;
		bool upperKeywords = false;
        bool onlyQuoteWhenNeeded = false;

		public WriterScript(ITrl tableTrl, Object tableObject, ExportOptions options)
			: base(tableTrl, tableObject, options)
		{
            onlyQuoteWhenNeeded = options.OnlyQuoteWhenNeeded;
			upperKeywords = options.UpperKeywords;
		}

		#region Override Methods
		public override void WriteHeader(Object tableObject)
		{
			// append sql if necessary
			if (options.IncludeSQL)
			{
				streamWriter.Write(GetSelectSQL(tableObject));
				streamWriter.WriteLine(string.Empty);
			}

			// Cleared first so a second header does not keep a scheme from an earlier table.
			// AppendUseDatabase sets it again only when a TRL exists.
			scheme = null;
			// get connection
			if (connection == null)
			{
				if (tableTrl != null)
					connection = tableTrl.Connection;
				else
					connection = Toad.Util.Global.CurrentConnection;
			}

			// need to have a "USE" database, so include that now
			AppendUseDatabase();

			// need an extra blank
			streamWriter.WriteLine(string.Empty);

			// append script before quoting names, otherwise we need to
			//   create yet another TRL and it gets complicated to FixTableName
			AppendScript();

			// fix the user and table names
			FixOptionNames();

			// turn on identity inserts if desired
			AppendIdentity(true);
		}

		/// <summary>
		/// Quotes the table, user and schema names in place. It quotes with the connection of the
		/// originating TRL when one can be found, and otherwise with the current global connection.
		/// Each call quotes the names again, so it must run only once per header.
		/// </summary>
		private void FixOptionNames()
		{
			// get the originating TRL if possible
			ITrl originatingTrl = tableTrl;
			QueryTrl qTrl = originatingTrl as QueryTrl;
			// A data-only export has no TRL. Its source location may be stored on the table under
			// "ExportNameLocation", so the TRL is rebuilt from that.
			if (originatingTrl == null && fastTable != null && fastTable.ExtendedProperties.ContainsKey("ExportNameLocation"))
				originatingTrl = TrlScheme.CreateTrl((string)fastTable.ExtendedProperties["ExportNameLocation"]);
			else if (qTrl != null)
				originatingTrl = qTrl.OriginatingTrl;

			if (originatingTrl != null)
			{
				string defaultUserName = null;
				// For SqlServer, the default owner is the second Extra entry from the parser. It
				// is used only when the options give no user name.
				if (originatingTrl.Connection.Provider.Type == "SqlServer" && originatingTrl.Parser.Extra != null && originatingTrl.Parser.Extra.Length > 1)
					defaultUserName = originatingTrl.Parser.Extra[1];

				options.TableName = QuoteObjectName(originatingTrl.Connection, options.TableName);
				if (string.IsNullOrEmpty(options.UserName) && defaultUserName != null)
				{
					options.UserName = QuoteObjectName(originatingTrl.Connection, defaultUserName);
				}
				else if (!string.IsNullOrEmpty(options.UserName))
				{
					options.UserName = QuoteObjectName(originatingTrl.Connection, options.UserName);
				}

				if (!string.IsNullOrEmpty(options.SchemaName))
					options.SchemaName = QuoteObjectName(originatingTrl.Connection, options.SchemaName);
			}
			else
			{
                if (Toad.Util.Global.CurrentConnection != null)
                {
                    options.TableName = QuoteObjectName(Toad.Util.Global.CurrentConnection, options.TableName);
                    if (!string.IsNullOrEmpty(options.UserName))
                    {
                        options.UserName = QuoteObjectName(Toad.Util.Global.CurrentConnection, options.UserName);
                    }
                    // An empty schema name is left as it is and not passed through QuoteObjectName.
                    if (!string.IsNullOrEmpty(options.SchemaName))
                    {
                        options.SchemaName = QuoteObjectName(Toad.Util.Global.CurrentConnection, options.SchemaName);
                    }
                }
            }

		}

		/// <summary>
		/// Writes the statement that switches database, followed by a batch or statement
		/// terminator. It also fills in whichever name option is still missing.
		/// </summary>
		private void AppendUseDatabase()
		{
			if (tableTrl != null)
			{
				scheme = tableTrl.Connection.Scheme;

				// Each missing name is filled from the parser of the table TRL.
				if (options.TableName == null)
				{
					options.TableName = tableTrl.Parser.DatabaseObject;
				}
				if (options.SchemaName == null)
				{
					options.SchemaName = tableTrl.Parser.Schema;
				}
				if (options.UserName == null)
				{
					options.UserName = tableTrl.Parser.Extra != null && tableTrl.Parser.Extra.Length > 1
						? tableTrl.Parser.Extra[1]
						: string.Empty;
				}

				// some connections (SqlServer, for example) must switch that database they are working in
				//   in order to be able to process things, including identity inserts
				string changeStatement = string.Empty;

				// These three connection types get no change statement. Formatting an empty string
				// still writes nothing, but on connections without batch support the statement
				// terminator is written anyway.
				bool wantChangeStatement = !tableTrl.Connection.Type.Equals("SqlAzure", StringComparison.InvariantCultureIgnoreCase)
					&& !tableTrl.Connection.Type.Equals("IQ", StringComparison.InvariantCultureIgnoreCase)
					&& !tableTrl.Connection.Type.Equals("SQLAnywhere", StringComparison.InvariantCultureIgnoreCase);
				if (wantChangeStatement)
					changeStatement = Trl.TrlScheme.StripQuotedFormat(Db.CommonSql.ChangeCurrentDatabase.String(tableTrl.Connection), true, tableTrl.Connection);  // keep quotes for now

				// The database name is the SchemaName option, quoted only when the scheme says it
				// needs quotes.
				if (scheme.NeedsQuoteInSql(tableTrl.Connection, options.SchemaName))
					streamWriter.Write(string.Format(changeStatement, scheme.Quote(tableTrl.Connection, options.SchemaName, true)));
				else
					streamWriter.Write(string.Format(changeStatement, options.SchemaName));

				// With batch support, a batch terminator follows only a real change statement.
				// Without batch support, a statement terminator is always written, even when the
				// statement is empty.
				if (connection.BatchSupported)
				{
					if (wantChangeStatement)
					{
						streamWriter.WriteLine();
						streamWriter.WriteLine(connection.BatchTerminator);
					}
				}
				else
				{
					streamWriter.WriteLine(connection.StatementTerminator);
				}
			}
		}
		/// <summary>
		/// Writes the statement that switches identity inserts on or off for the table. It is
		/// skipped when IdentityInsert is off.
		/// </summary>
		private void AppendIdentity(bool turnOn)
		{
			if (options.IdentityInsert)
			{
				// build complete table name
				string completeTableName;

				if (string.IsNullOrEmpty(options.SchemaName) && string.IsNullOrEmpty(options.UserName))
				{
					completeTableName = options.TableName;
				}
				else if (string.IsNullOrEmpty(options.SchemaName))
				{
					completeTableName = string.Format("{0}.{1}", options.UserName, options.TableName);
				}
				else if (string.IsNullOrEmpty(options.UserName))
				{
					// A schema with no user gives "schema..table". The empty middle part leaves
					// the owner to the database default.
					completeTableName = string.Format("{0}..{1}", options.SchemaName, options.TableName);
				}
				else
					completeTableName = string.Format("{0}.{1}.{2}", options.SchemaName, options.UserName, options.TableName);

				// write the command
				if (upperKeywords)
				{
					streamWriter.WriteLine("SET IDENTITY_INSERT {0} {1};", completeTableName, turnOn ? "ON" : "OFF");
				}
				else
				{
					streamWriter.WriteLine("set identity_insert {0} {1};", completeTableName, turnOn ? "on" : "off");
				}
			}
		}

		/// <summary>
		/// Writes the creation script for the table ahead of the data when TableScript is set. Any
		/// failure is logged rather than thrown, so the data export still goes ahead.
		/// </summary>
		private void AppendScript()
		{
			try
			{
				// get the originating TRL if possible
				ITrl originatingTrl = tableTrl;
				QueryTrl qTrl = originatingTrl as QueryTrl;
				if (originatingTrl == null && fastTable != null && fastTable.ExtendedProperties.ContainsKey("ExportNameLocation"))
					originatingTrl = TrlScheme.CreateTrl((string)fastTable.ExtendedProperties["ExportNameLocation"]);
				else if (qTrl != null)
					originatingTrl = qTrl.OriginatingTrl;
				if (options.TableScript && originatingTrl != null)
				{
					// recursively search for the "script" support
					TrlCollection trlCollection = (originatingTrl as ITrlList).GetTrls();
					string temp = null;
					foreach (ITrl trl in trlCollection)
					{
						temp = TrlAsScript(trl);
						if (!string.IsNullOrEmpty(temp))
							break;
					}
					// revert to base DDL script, if we have nothing yet
					if (string.IsNullOrEmpty(temp) && (originatingTrl is ITrlSource))
					{
						temp = ((ITrlSource)originatingTrl).Source;
					}

					if (temp != null)
						temp = ReplaceNames(originatingTrl, temp);

					if (temp != null)
					{
						streamWriter.WriteLine(temp);
						streamWriter.WriteLine(string.Empty);
					}
				}
			}
			catch (Exception ex)
			{
				Log(Toad.Util.Global.GetString(typeof(WriterScript), "Unable to append DDL script to output.  Error message follows:"), LogEventType.Error);
				Log(ex.Message, LogEventType.Error);
				Log(ex.StackTrace, LogEventType.Error);
			}
		}

		/// <summary>
		/// Some TRL locations/interfaces allow for getting the "SCRIPT" form of the DDL
		/// </summary>
		private static string TrlAsScript(ITrl trl)
		{
			StringBuilder result = new StringBuilder();

			try
			{
				// only want data-based TRLs whose location ends in "/SCRIPT"
				ITrlData dataTrl = trl as ITrlData;
				// The TRL must both be data-capable and have a location ending in "/SCRIPT".
				// Anything else yields an empty string.
				if (trl.Location.EndsWith(("/" + "SCRIPT")) && dataTrl != null)
				{
					ITrlUpdate updTrl = trl as ITrlUpdate;
					if (updTrl != null)
						updTrl.BackgroundProcessing = false;

					// get the string resulting
					Object obj = dataTrl.Data;
					if (obj is string)
					{
						result.Append((string)obj);
					}
					else if (obj is DataTable)
					{
						DataTable dt = obj as DataTable;
						if (dt != null && dt.Rows.Count > 0 && dt.Columns.Count > 0)
						{
							DataRow row = dt.Rows[0];
							// For tabular results, the script is taken from the last column of the
							// first row.
							result.Append((string)row[dt.Columns.Count - 1]);
						}
					}
					else if (obj is FastTable)
					{
						FastTable dt = obj as FastTable;
						if (dt != null && dt.Count > 0 && dt.Columns.Count > 0)
						{
							FastRow row = dt.Rows[0];
							result.Append((string)(object)row[dt.Columns.Count - 1]);
						}
					}

					// append batch terminator
					if (trl.Connection.BatchSupported && !result.ToString().TrimEnd().EndsWith(trl.Connection.BatchTerminator))
					{
						result.AppendLine();
						result.AppendLine(trl.Connection.BatchTerminator);
					}
					else if (!result.ToString().TrimEnd().EndsWith(trl.Connection.StatementTerminator))
						result.AppendLine(trl.Connection.StatementTerminator);
				}
			}
			catch
			{
			}

			return result.ToString();
		}

		/// <summary>
		/// Replaces whole-word matches of the source names with the target names. Matches are
		/// handled from last to first, so the indexes of earlier matches stay valid after each
		/// edit.
		/// </summary>
		private string ReplaceNames(ITrl targetTrl, string temp)
		{
			// get the default table or user name
			string dbProvider = null;
			if (targetTrl.Connection.Provider.Type == "SqlServer" && targetTrl.Parser.Extra != null && targetTrl.Parser.Extra.Length > 1)
				dbProvider = targetTrl.Parser.Extra[1];

			// replace names with proper names
			if (temp != null)
			{
				// connection-specific quoting
				string quotingChar = targetTrl.Connection.Scheme.Quote(targetTrl.Connection, String.Empty, true);
				// With no quote text from the scheme, a two-character pair of double quotes stands
				// in. Only its length and content are compared below.
				quotingChar = String.IsNullOrEmpty(quotingChar) ? "\"\"" : quotingChar;

				int adjustment = 0;
				// replace table name
				if (options.TableName != targetTrl.Parser.DatabaseObject)
				{
					string regexString = string.Format(@"\b{0}\b", Regex.Escape(targetTrl.Parser.DatabaseObject));
					MatchCollection collection = Regex.Matches(temp, regexString);
					foreach (Match match in new IterReverse(collection))
					{
						adjustment = 0;
						temp = temp.Remove(match.Index, match.Length);

						// see if we need to adjust anymore for quoted strings
						if (temp.Substring((match.Index - 1), quotingChar.Length) == quotingChar)
						{
							temp = temp.Remove((match.Index - 1), quotingChar.Length);
							adjustment = -1;
						}

						// quote if necessary
						if (options.TableName.Length > 0)
							temp = temp.Insert(match.Index + adjustment, QuoteObjectName(targetTrl.Connection, options.TableName));
					}
				}
				// replace user name
				if (options.UserName != null && dbProvider != null && options.UserName != dbProvider)
				{
					string regexString = string.Format(@"\b{0}\b", Regex.Escape(dbProvider));
					MatchCollection collection = Regex.Matches(temp, regexString);
					foreach (Match match in new IterReverse(collection))
					{
						adjustment = 0;
						temp = temp.Remove(match.Index, match.Length);

						// see if we need to adjust anymore for quoted strings
						if (temp.Substring((match.Index - 1), quotingChar.Length) == quotingChar)
						{
							temp = temp.Remove((match.Index - 1), quotingChar.Length);
							adjustment = -1;
						}

						// quote if necessary
						if (options.UserName.Length > 0)
							temp = temp.Insert(match.Index + adjustment, QuoteObjectName(targetTrl.Connection, options.UserName));
					}
				}
				// replace schema name
				if (options.SchemaName != null && options.SchemaName != targetTrl.Parser.Schema)
				{
					string regexString = string.Format(@"\b{0}\b", Regex.Escape(targetTrl.Parser.Schema));
					MatchCollection collection = Regex.Matches(temp, regexString);
					foreach (Match match in new IterReverse(collection))
					{
						adjustment = 0;
						temp = temp.Remove(match.Index, match.Length);

						// see if we need to adjust anymore for quoted strings
						if (temp.Substring((match.Index - 1), quotingChar.Length) == quotingChar)
						{
							temp = temp.Remove((match.Index - 1), quotingChar.Length);
							adjustment = -1;
						}

						// quote if necessary
						if (options.SchemaName.Length > 0)
							temp = temp.Insert(match.Index + adjustment, QuoteObjectName(targetTrl.Connection, options.SchemaName));
					}
				}
			}

			return temp;
		}

		/// <summary>
		/// Returns false in all cases, as the note below says.
		/// </summary>
		protected override bool WriteRow(object row)
		{
			if (options.BlockInsert)
				WriteBlockRow(row);
			else
				WriteSingleRow(row);

			// short-circuit this results, not as good a result
			return false;
		}

		private void WriteSingleRow(object row)
		{
			StringBuilder builder = new StringBuilder();

			// build command part
			WriteScriptCommand(row, builder);

			// build values part
			WriteScriptValues(row, builder);
			// The row is counted before WriteSingleEnd runs, so the 500th insert is the one that
			// gets the batch terminator.
			options.CurrentInsertRow++;

			// end statement
			WriteSingleEnd(builder);

			// write to stream
			streamWriter.WriteLine(builder.ToString());
		}

		private void WriteBlockRow(object row)
		{
			StringBuilder builder = new StringBuilder();

			// end prior command if we reached the number of lines per block
			if (options.CurrentInsertRow >= options.BlockInsertValue)
				WriteBlockEnd(builder);

			// build command part
			if (options.CurrentInsertRow == 0)
				WriteScriptCommand(row, builder);
			else
				builder.Append(WriterBase.GetLineFeed() + ", (");

			// build values part
			options.CurrentInsertRow++;
			WriteScriptValues(row, builder);

			//end statement
			// accomplished in WriteFooter

			// write to stream
			streamWriter.Write(builder.ToString());
		}

		/// <summary>
		/// Ends a single-row insert. Without a connection a ';' is used. With batch support nothing
		/// is written until BATCH_SIZE rows, then the batch terminator. Otherwise the statement
		/// terminator is written.
		/// </summary>
		private void WriteSingleEnd(StringBuilder result)
		{
			// terminate the command
			if (connection == null)
				result.Append(";");
			else if (connection.BatchSupported)
			{
				if (options.CurrentInsertRow >= WriterScript.BATCH_SIZE)
				{
					result.AppendLine();
					result.Append(connection.BatchTerminator);
					options.CurrentInsertRow = 0;
				}
			}
			else if (!string.IsNullOrEmpty(connection.StatementTerminator))
			{
				result.Append(connection.StatementTerminator);
			}
		}

		private void WriteBlockEnd(StringBuilder result)
		{
			// Reset first so that the next block row writes a new INSERT command.
			options.CurrentInsertRow = 0;

			// terminate the command
			if (connection == null)
				result.AppendLine(";");
			else if (connection.BatchSupported)
			{
				result.AppendLine();
				result.AppendLine(connection.BatchTerminator);
			}
			else if (!string.IsNullOrEmpty(connection.StatementTerminator))
			{
				result.AppendLine(connection.StatementTerminator);
			}
		}

		private void WriteScriptCommand(object row, StringBuilder result)
		{
			DataRow r = row as DataRow;
			FastRow fRow = row as FastRow;
			if (upperKeywords)
				result.Append("INSERT INTO ");
			else
				result.Append("insert into ");

			// write the command
			if (scheme == null)
			{
				if (connection == null)
					connection = Toad.Util.Global.CurrentConnection;

				// write table name (and possibly user name)
				AppendTableNameNoTrl(result);

				// write column list
				IEnumerable columns = (r == null ? fRow.Table.Columns : r.Table.Columns);
				AppendColumnNames(connection, result, columns);
			}
			else
			{
				if (connection == null)
					connection = tableTrl.Connection;

				// write table name (and possibly user name)
				AppendTableNameWithTrl(result);

				// write column list
				IEnumerable columns = (r == null ? fRow.Table.Columns : r.Table.Columns);
				AppendColumnNames(connection, result, columns);
			}

			if (upperKeywords)
				result.Append(") VALUES (");
			else
				result.Append(") values (");
		}
		private void WriteScriptValues(object row, StringBuilder result)
		{
			// stock generation of insert strings
			if (connection != null && ((Toad.Db.Connection)connection).GenerateInsertValues(row, result, trlColumns))
			{
				result.Append(")");
				return;
			}

			// helpful next step to determine what we're looking at
			bool first = true;
			DataRow r = row as DataRow;
			FastRow fRow = row as FastRow;

			// write all fields, value
			int numColumns = (r == null ? fRow.Table.Columns.Count : r.Table.Columns.Count);
			for (int i = 0; i < numColumns; i++)
			{
				// get this column
				FastColumn fColumn = (r == null ? fRow.Table.Columns[i] : new FastColumn(r.Table.Columns[i]));
				// Excluded columns are skipped here and in AppendColumnNames, so the values stay
				// aligned with the column list.
				if (!fColumn.ExtendedProperties.ContainsKey("Exclude"))
				{
					// get the entry in row
					Object rowEntry = (r == null ? fRow[i] as Object : r[i]);
					// get the TRL datatype for this column -- if there is one
					ITrlDatatype columnTrl = trlColumns != null && i < trlColumns.Count ? trlColumns[i] as ITrlDatatype : null;

					// insert delimiter, if necessary
					if (first)
						first = false;
					else
						result.Append(options.Delimiter);

					if (AppendAsSQLLiteral(result, ref rowEntry, columnTrl))
						continue;

					// the object itself is not database-default-able
					// this is an effect from .NET "DBNull" class; check for the "value" property to decode the value being written
					PropertyInfo property = rowEntry.GetType().GetProperty("Value");
					if (property != null)
						rowEntry = property.GetValue(rowEntry, null);
					if (AppendAsSQLLiteral(result, ref rowEntry, columnTrl))
						continue;

					// oh well, we tried everything else, just present what we find...
					//    note this is where our connection-dependencies should be identified
					result.Append(rowEntry.ToString());
				}
			}
			result.Append(")");
		}

		/// <summary>
		/// Returns true when it has written a SQL literal for the value. When it returns false, the
		/// caller falls back to ToString.
		/// </summary>
		private bool AppendAsSQLLiteral(StringBuilder result, ref object value, ITrlDatatype columnTrl)
		{
			bool isString = false;
			string objString = string.Empty;

			// check for "null"
			if (IsValueNull(value))
			{
				result.Append("null");
				return true;
			}

			// check for bool's (".NET" variety)
			if (value.GetType() == typeof(bool))
			{
				bool boolValue = (bool)value;
				result.Append(boolValue ? "1" : "0");
				return true;
			}

			// can't output "bytes" from arrays
			if (value is byte[])
			{
				// Binary values are written as null, so their data is not exported.
				result.Append("null");
				return true;
			}
			else
			{
				// check for "date" objects
				if (WriterConnection.TryDateTimeColumnValue(value, out objString, columnTrl, null, false))
				{
					// compare date against objecttouse type
					if (objString != null)
					{
						if (objString.IndexOf(options.QuoteChar) != -1)
						{
							// Doubles the quote character inside the text. For example, with a
							// quote of ' the text O'B becomes 'O''B'.
							string dupCharacter = options.QuoteChar + options.QuoteChar;
							objString = objString.Replace(this.options.QuoteChar, dupCharacter);
						}

						result.AppendFormat("{0}{1}{0}", options.QuoteChar, objString);
					}
					else
					{
						result.Append("null");
					}

					// done with handling dates
					return true;
				}
				// check for "string" objects
				else if (WriterConnection.ValueToSQLLiteral(value, out isString, out objString, false))
				{
					if (objString != null)
					{
						// bracket strings
						if (isString)
							AppendString(result, columnTrl, columnTrl as ITrl, objString);
						else
							result.Append(objString);
					}
					else
						result.Append("null");

					// done with strings and natives
					return true;
				}
			}

			return false;
		}
		private void AppendString(StringBuilder result, ITrlDatatype columnTrl, ITrl iTrlColumn, string objString)
		{
			string nCharLit = string.Empty;
			// all DB2 "Strings", "Literals", "Characters" are non-quoted, both regular and n-base types
			if (columnTrl != null && columnTrl.Datatype != null && ImportExportSettings.Instance.NForStringLiterals && iTrlColumn != null && iTrlColumn.Connection.Type != "DB2" && iTrlColumn.Connection.Type != "DB2ZOS")
			{
				string temp = columnTrl.Datatype.ToUpper();
				if (temp.StartsWith("NVARCHAR") || temp.StartsWith("NCHAR"))
					nCharLit = "N";
			}
			// double up on the quote character (needed for quote only)
			if (objString.IndexOf(options.QuoteChar) != -1)
			{
				string dupCharacter = options.QuoteChar + options.QuoteChar;
				// Backslashes are doubled only when the text also contains the quote character.
				objString = objString.Replace(options.QuoteChar, dupCharacter).Replace("\\", "\\\\");
			}

			result.AppendFormat(nCharLit + "{0}{1}{0}", options.QuoteChar, objString);
		}

		private void AppendDateTime(StringBuilder result, object value, ITrlDatatype columnTrl, ITrl iTrlColumn, string objString)
		{
			DateTime dateTime = (DateTime)value;
			// The "u" format gives "yyyy-MM-dd HH:mm:ssZ", with the Z removed here. For DB2, a
			// DATE column keeps the part before the space and a TIME column keeps the part after
			// it.
			objString = dateTime.ToString("u").TrimEnd('Z');
			// DB2 datetime formats are the same (only date or time, otherwise error) with no spaces between fields
			if (iTrlColumn != null && objString.IndexOf(' ') != -1)
			{
				if (iTrlColumn.Connection.Type == "DB2" || iTrlColumn.Connection.Type == "DB2ZOS")
				{
					// if we see a "DATE", strip everything after the first space (inclusive)
					if (String.Compare(columnTrl.Datatype.TrimEnd(), "DATE", true) == 0)
					{
						objString = objString.Substring(0, objString.IndexOf(' '));
					}
					// if we see a "TIME", strip everything before the last space (inclusive)
					else if (String.Compare(columnTrl.Datatype.TrimEnd(), "TIME", true) == 0)
					{
						objString = objString.Substring(objString.IndexOf(' ') + 1);
					}
				}
			}
			if (objString.IndexOf(options.QuoteChar) != -1)
			{
				string dupCharacter = options.QuoteChar + options.QuoteChar;
				objString = objString.Replace(options.QuoteChar, dupCharacter);
			}

			result.AppendFormat("{0}{1}{0}", options.QuoteChar, objString);
		}

		private void AppendMySqlDateTime(StringBuilder result, object value, string objString)
		{
			if (value is IConvertible)
			{
				// If the value cannot be converted, objString is left as passed in.
				try
				{
					DateTime dateTime = (value as IConvertible).ToDateTime(null);
					objString = dateTime.ToString("u").TrimEnd('Z');
				}
				catch
				{
				};
			}
			if (objString.IndexOf(options.QuoteChar) != -1)
			{
				string dupCharacter = options.QuoteChar + options.QuoteChar;
				objString = objString.Replace(options.QuoteChar, dupCharacter);
			}

			result.AppendFormat("{0}{1}{0}", options.QuoteChar, objString);
		}

		/// <summary>
		/// Writes "(col1,col2" without the closing parenthesis, which is added by the text that
		/// follows. Names are quoted for the connection.
		/// </summary>
		private void AppendColumnNames(IConnection conn, StringBuilder result, IEnumerable columnList)
		{
			// loop through all columns
			bool first = true;
			foreach (object o in columnList)
			{
				string columnName;
				FastColumn fcolVal = o as FastColumn;
				if (fcolVal != null)
				{
					// if excluded, move on
					if (fcolVal.ExtendedProperties.ContainsKey("Exclude"))
						continue;

					columnName = fcolVal.ColumnName;
				}
				else
				{
					DataColumn dataColVal = (DataColumn)o;

					// if excluded, move on
					if (dataColVal.ExtendedProperties.ContainsKey("Exclude"))
						continue;

					columnName = dataColVal.ColumnName;
				}

				if (first == true)
				{
					result.AppendFormat("({0}", QuoteObjectName(conn, columnName));
					first = false;
				}
				else
				{
					result.AppendFormat(",{0}", QuoteObjectName(conn, columnName));
				}
			}
		}

		private void AppendTableNameWithTrl(StringBuilder result)
		{
			// database schema
			if (!connection.Type.Equals("SqlAzure", StringComparison.InvariantCultureIgnoreCase) && options.SchemaAppend && !string.IsNullOrEmpty(options.SchemaName))
			{
				// if it's the same as the table TRL version, append as quoted name
				if (options.SchemaName == tableTrl.Parser.Schema)
					result.Append(QuoteObjectName(connection, options.SchemaName));
				else
					result.Append(options.SchemaName);
				result.Append(".");
			}

			if (connection != null && (connection.Provider.Type.Equals("SqlServer", StringComparison.InvariantCultureIgnoreCase) || connection.Type.Equals("Sybase", StringComparison.InvariantCultureIgnoreCase)))
			{
				// database user owner
				if (!string.IsNullOrEmpty(options.UserName))
				{
					string TrlUserName = string.Empty;
					if (connection.Provider.Type.Equals("SqlServer", StringComparison.InvariantCultureIgnoreCase))
						TrlUserName = tableTrl.Parser.Extra != null && tableTrl.Parser.Extra.Length > 1 ? tableTrl.Parser.Extra[1] : string.Empty;
					if (connection.Type.Equals("Sybase", StringComparison.InvariantCultureIgnoreCase))
						TrlUserName = tableTrl.Parser.Extra != null && tableTrl.Parser.Extra.Length > 0 ? tableTrl.Parser.Extra[0] : string.Empty;
					if (TrlUserName == options.UserName)
						result.Append(QuoteObjectName(connection, options.UserName));
					else
						result.Append(options.UserName);
					result.Append(".");
				}
				else if (options.SchemaAppend && !string.IsNullOrEmpty(options.SchemaName))
					result.Append(".");
			}

			// table name
			if (tableTrl.Parser.DatabaseObject == options.TableName)
				result.Append(QuoteObjectName(connection, options.TableName));
			else
				result.Append(options.TableName);
		}

		private void AppendTableNameNoTrl(StringBuilder result)
		{
			// database schema
			if (!connection.Type.Equals("SqlAzure", StringComparison.InvariantCultureIgnoreCase) && options.SchemaAppend && !string.IsNullOrEmpty(options.SchemaName))
			{
				result.Append(options.SchemaName);
				result.Append(".");
			}
			if (connection != null && (connection.Provider.Type.Equals("SqlServer", StringComparison.InvariantCultureIgnoreCase) || connection.Type.Equals("Sybase", StringComparison.InvariantCultureIgnoreCase)))
			{
				// database user owner
				if (!string.IsNullOrEmpty(options.UserName))
				{
					result.Append(options.UserName);
					result.Append(".");
				}
				else if (options.SchemaAppend && !string.IsNullOrEmpty(options.SchemaName))
					result.Append(".");
			}

			// table name
			result.Append(options.TableName);
		}

		#region QuoteName
		/// <summary>
		/// With no connection, the name is returned unchanged. With OnlyQuoteWhenNeeded set, it is
		/// quoted only when the scheme needs it.
		/// </summary>
		private string QuoteObjectName(IConnection conn, string objectName)
		{
			if (conn == null)
				return objectName;

            if (onlyQuoteWhenNeeded && !conn.Scheme.NeedsQuoteInSql(conn, objectName))
                return objectName;

            return conn.Scheme.Quote(conn, objectName, true);
		}
		#endregion

		public override void WriteFooter(Object tableObject)
		{
			StringBuilder builder = new StringBuilder();

			// Closes the last open block, or forces a batch terminator after single inserts that
			// have not reached BATCH_SIZE. When CurrentInsertRow is 0, nothing is pending and
			// nothing is written.
			if (options.BlockInsert && options.CurrentInsertRow != 0)
			{
				WriteBlockEnd(builder);
			}
			else if (options.CurrentInsertRow != 0)
			{
				options.CurrentInsertRow = WriterScript.BATCH_SIZE; // make sure to insert batch terminator
				WriteSingleEnd(builder);
			}

			string terminator = ";";
			if (connection != null)
				terminator = connection.StatementTerminator;
			// Text that is only the statement terminator is not written, so a stray lone
			// terminator is avoided.
			if (builder.Length > 0 && !builder.ToString().Equals(terminator))
			{
				streamWriter.WriteLine(builder);
			}

			AppendIdentity(false);
		}

		#endregion

	}
}
