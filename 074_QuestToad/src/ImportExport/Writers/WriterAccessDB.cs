using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data;
using System.Data.SqlTypes;
using System.Collections;
using System.Data.OleDb;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Quest.Toad.Trl;
using Quest.FastData;

namespace Quest.Toad.ImportExport.Writers
{
	/// <summary>
	/// This class writes a data table to an Microsoft Access database file.
	/// It uses the existing ODBC driver to old data table, rather than generating
	/// a new driver. 
	/// </summary>
	public class WriterAccessDB : WriterBase
	{
		[DllImport("ODBCCP32.DLL", CharSet = CharSet.Unicode)]
		internal static extern bool SQLConfigDataSourceW(IntPtr hwndParent, CONFIG_DATA_SOURCE_REQUEST_FLAGS fRequest, string lpszDriver, string lpszAttributes);

		static string ACCESS2007DRIVER = "Microsoft Access Driver (*.mdb, *.accdb)";
		static string ACCESSDRIVER = "Microsoft Access Driver (*.mdb)";

		public enum CONFIG_DATA_SOURCE_REQUEST_FLAGS
		{
			ODBC_ADD_DSN		= 1,                
		}

		// Global variables
		StringBuilder insertHeader = new StringBuilder();
		OdbcConnection conn = null;
		String quoteChar = "'";
		
		/// <summary>
		/// Access database writer constructor
		/// </summary>
		/// <param name="options">Export options</param>
		public WriterAccessDB(Quest.Toad.Trl.ITrl tableTrl, object tableObject, ExportOptions options)
			: base(tableTrl, tableObject, options)
		{
		}

		/// <summary>
		/// Create a dummy access table, use the ODBC driver to add a datasource
		/// </summary>
		void CreateAccessDB() 
		{ 
			// Only the exact lowercase "accdb" selects the Access 2007 driver; every other
			// extension uses the older .mdb driver.
			if (options.FileExtension == "accdb")
			{
				// The return value is ignored, so a failed creation surfaces only when the
				// connection is opened.
				SQLConfigDataSourceW(IntPtr.Zero, CONFIG_DATA_SOURCE_REQUEST_FLAGS.ODBC_ADD_DSN, ACCESS2007DRIVER, "CREATE_DBV12=\"" + FinalFileName + "\"");
			}
			else
			{
				SQLConfigDataSourceW(IntPtr.Zero, CONFIG_DATA_SOURCE_REQUEST_FLAGS.ODBC_ADD_DSN, ACCESSDRIVER, "CREATE_DB=\"" + FinalFileName + "\"");
			}
		}
		
		/// <summary>
		/// Open the ODBC connection with the new access database
		/// </summary>
		void OpenConnection() 
		{
			if (options.FileExtension == "accdb")
			{
				conn = new OdbcConnection(String.Format("Driver={{{0}}};ExtendedAnsiSQL=1;Dbq={1}", ACCESS2007DRIVER, FinalFileName));
			}
			else
			{
				conn = new OdbcConnection(String.Format("Driver={{{0}}};ExtendedAnsiSQL=1;Dbq={1}", ACCESSDRIVER, FinalFileName));
			}
			
			conn.Open();
		}

		/// <summary>
		/// Get User table list
		/// </summary>
		/// <param name="accessfileName"></param>
		/// <returns>table lists</returns>
		static public ArrayList GetUserTableList(string accessfileName)
		{
			if (String.IsNullOrEmpty(accessfileName))
			{
				return null;
			}
			FileInfo fileInfo = new FileInfo(accessfileName);
			// A missing file, an empty name or any error while reading the schema returns null
			// rather than an empty list.
			if ( ( fileInfo == null ) || !fileInfo.Exists )
			{
				return null;
			}
			OdbcConnection Conn = null;
			ArrayList tableList = new ArrayList();
			try
			{
				string ext = fileInfo.Extension.ToLower();
				switch(ext)
				{
					case ".accdb":
						Conn = new OdbcConnection(String.Format("Driver={{{0}}};ExtendedAnsiSQL=1;Dbq={1}", ACCESS2007DRIVER, accessfileName));
						break;

					default:
						Conn = new OdbcConnection(String.Format("Driver={{{0}}};ExtendedAnsiSQL=1;Dbq={1}", ACCESSDRIVER, accessfileName));
						break;

				}
			
				Conn.Open();
				
				DataTable schema = Conn.GetSchema("tables");

				// List all the tables
				foreach (DataRow row in schema.Rows)
				{
					// Only user tables are kept; system tables and views are filtered out by
					// TABLE_TYPE.
					if (row["TABLE_TYPE"].ToString().Equals("TABLE", StringComparison.InvariantCultureIgnoreCase))
					{
						tableList.Add(row["TABLE_NAME"].ToString());
					}
				}
				return tableList; // first table list
			}
			catch
			{
				return null;
			}
			finally
			{
				if (Conn != null)
				{
					Conn.Close();
				}
			}
		}
		
		/// <summary>
		/// Convert C# data type to Access database type
		/// </summary>
		string ConvertDataType(Type dataType, string databaseType, string length) 
		{
			// Perform the type conversion.
			//Access has 15 data types include OLE Object and Autonumber

			int intValue = 0;
			
			bool isConvrt = Int32.TryParse(length, out intValue);

			if (dataType == typeof (string))
			{
				// Any database type containing "CLOB" maps to MEMO before the length is
				// considered.
				if (databaseType.Contains("CLOB"))
				{
					return "MEMO";
				}
				// If it is varchar, must have a length parameter,
				// else convert it to a MEMO
				if ((intValue < 256) )
				{
					// The size of the varchar is less than 256, so we can use
					// a TEXT field.
					if (isConvrt)
					{
						// Compression reduces the size of a table that has a lot of redundant data. 
						// For a table with low redundancy, compression may increase the size slightly.
						return "TEXT (" + length + ") WITH Compression";
					}
				}
				// Otherwise use a memo field
				return "MEMO";
			}
			else if (dataType == typeof(DateTimeOffset))
			{
				return "TEXT (100) WITH Compression";
			}
			else if (dataType == typeof(Int16) || 
				dataType == typeof (SqlInt16)) 
			{
				return "INTEGER";
			}
			else if (dataType == typeof(Int32) || 
				dataType == typeof (SqlInt32) || string.Compare(databaseType, "INTEGER", true) == 0)
			{
				return "LONG";
			}
			else if (dataType == typeof(Int64) || 
				dataType == typeof (SqlInt64))
			{
				// Int64 maps to DOUBLE, so integers larger than 2^53 lose precision.
				return "DOUBLE";
			}
			else if (dataType == typeof(DateTime) || 
				dataType == typeof (SqlDateTime) ||
				dataType == typeof (TimeSpan) ||
				string.Compare(dataType.Name, "OracleDate", true) == 0 ||
				string.Compare(dataType.Name, "OracleTimeStamp", true) == 0 ||
				String.Compare(databaseType.TrimEnd(), "DATE", true) == 0 ||
				String.Compare(databaseType.TrimEnd(), "TIME", true) == 0)
			{ 
				return "DATETIME";
			}
			else if (dataType == typeof(SqlSingle) ||
				dataType == typeof(float))
			{
				return "SINGLE";
			}
			else if (dataType == typeof(SqlDecimal) || 
				dataType == typeof(SqlDouble) ||
				dataType == typeof(decimal) || 
				dataType == typeof(double) || 
				String.Compare(dataType.Name, "OracleNumber", true) == 0 ||
				String.Compare(databaseType.TrimEnd(), "NUMBER", true) == 0 ||
				String.Compare(databaseType.TrimEnd(), "NUMERIC", true) == 0 ||
				String.Compare(databaseType.TrimEnd(), "FLOAT", true) == 0)
			{
				return "DOUBLE";
			}
			else if (dataType == typeof(SqlMoney))
			{
				// This is an MS Access currency field
				return "CURRENCY";
			}
			else if (dataType == typeof(SqlBoolean))
			{
				// This is an MS Access boolean type.
				return "BIT";
			}
			else if (dataType == typeof(SqlByte)) 
			{
				return "BYTE";
			}
			else if (dataType == typeof(SqlBinary) ||
				dataType == typeof(Byte[]) )
			{
				// This is an MS Access binary type.
				if (databaseType == "BLOB")
				{
					return "LONGBINARY";
				}
				else if (isConvrt)
				{
					// The declared length is copied into BINARY(n) unchanged; without a parsable
					// length, LONGBINARY is used.
					return "BINARY(" + length + ")";
				}
				return "LONGBINARY";
			}
			else if (dataType == typeof(SqlGuid)) 
			{
				// This is an MS Access GUID
				return "GUID";
			}
			else
			{
				// default to TEXT;
				return "TEXT";
			}
		}
		void GetDatabaseType(int counter, out string databaseType, out string length)
		{
			length = String.Empty;
			databaseType = String.Empty;

			// Datatype text such as "VARCHAR2(30)" splits into type "VARCHAR2" and length "30";
			// "NUMBER(10,2)" gives the length "10,2", which does not parse as an integer.
			ITrlDatatype columnTrl = (trlColumns != null && counter < trlColumns.Count) ? trlColumns[counter] as ITrlDatatype : null;
			if (columnTrl != null )
			{
				//the split could have multiple vals
				
				string[] temp = columnTrl.Datatype.Split(new char[]{'('});
				
				if (temp.Length > 1)
				{
					databaseType = temp[0].TrimEnd();
					length = temp[1].Trim(new char[]{')'});
				}
				else
				{
					databaseType = temp[0];
				}
			}
		}
		/// <summary>
		/// Create the access table.
		/// </summary>
		/// <param name="tableObject">Query result (FastTable) or DataTable</param>
		void CreateTable(object tableObject) 
		{
			// The table name is wrapped in backquotes so that names with spaces or reserved words
			// are accepted.
			string singleAccessTableName = "`" + options.SingleAccessTableName + "`";
			StringBuilder createCommand = new StringBuilder();
			createCommand.Append("CREATE ");
			insertHeader = new StringBuilder();
			insertHeader.Append("INSERT INTO ");
			FastTable fastTable = tableObject as FastTable;
			DataTable dataTable = tableObject as DataTable;
			string length = "0";
			string databaseType = "TEXT";
			
			if (fastTable != null)
			{
				// "UseObjectName" picks the source object name for non-query results, otherwise
				// the export file name; if neither is available the literal option value is kept.
				if (options.SingleAccessTableName.Equals("UseObjectName", StringComparison.InvariantCultureIgnoreCase))
				{
					if (TableTrl != null && !String.IsNullOrEmpty(TableTrl.Parser.DatabaseObject) && TableTrl.Parser.Type != "QUERY")
					{
						singleAccessTableName = "`" + TableTrl.Parser.DatabaseObject + "`";
					}
					else if (!String.IsNullOrEmpty(options.FileName))
					{
						singleAccessTableName = "`" + options.FileName + "`";
					}
				}
				createCommand.Append("TABLE " + singleAccessTableName + " (");
				insertHeader.Append(singleAccessTableName + " (");
				int counter = 0;
				int index = -1;
				foreach (FastColumn column in fastTable.Columns) 
				{
					index++;
					if (column.ExtendedProperties.ContainsKey("Exclude"))
					{
						continue; 
					}
					GetDatabaseType(index, out databaseType, out length);
					if (String.IsNullOrEmpty(databaseType) && column.ExtendedProperties.Contains("DatabaseType"))
					{
						databaseType = column.ExtendedProperties["DatabaseType"].ToString();
					}
					if (String.IsNullOrEmpty(length) && column.ExtendedProperties.Contains("ColumnSize"))
					{
						length = column.ExtendedProperties["ColumnSize"].ToString();
					}
					// Insert a comma after the prior pair
					if (counter == 0)
					{
						createCommand.AppendFormat("`{0}` {1}", column.ColumnName, ConvertDataType(column.DataType, databaseType, length));
						insertHeader.AppendFormat("`{0}`", column.ColumnName);
					}
					else
					{
						createCommand.AppendFormat(", `{0}` {1}", column.ColumnName, ConvertDataType(column.DataType, databaseType, length));
						insertHeader.AppendFormat(", `{0}`", column.ColumnName);
					}
					counter++;
				}
			}
			else if (dataTable != null) 
			{
				// DataTable names are wrapped in backquotes, as in the FastTable branch.
				singleAccessTableName = "`" + dataTable.TableName + "`";
				createCommand.Append("TABLE " + singleAccessTableName + " (");
				insertHeader.Append(singleAccessTableName + " (");

				int counter = 0;
				foreach (DataColumn column in dataTable.Columns)
				{
					if (column.ExtendedProperties.ContainsKey("Exclude"))
					{
						continue; 
					}
					GetDatabaseType(column.Ordinal, out databaseType, out length);
					// Insert a comma after the prior pair
					if (counter == 0) 
					{
						createCommand.AppendFormat("`{0}` {1}", column.ColumnName, ConvertDataType(column.DataType, databaseType, length));
						insertHeader.AppendFormat("`{0}`", column.ColumnName);
					}
					else 
					{
						createCommand.AppendFormat(", `{0}` {1}", column.ColumnName, ConvertDataType(column.DataType, databaseType, length));
						insertHeader.AppendFormat(",`{0}`", column.ColumnName );
					}
					counter++;
				}
			}
			
			createCommand.Append(" )");
			insertHeader.Append(" )");
			
			if (options.AccessRecreate)
			{
				// The DROP failure is only logged as a warning, so recreating works even when the
				// table does not exist yet.
				PrepareTable("DROP TABLE " + singleAccessTableName);
			}

			// Execute the command to create the table
			OdbcCommand command = new OdbcCommand(createCommand.ToString(), conn);
			// Any exception here propagates to WriteHeader, which logs it and closes the
			// connection.
			command.ExecuteNonQuery();

			// DRIVER issue wait for 5 seconds before continue
			// to avoid 80040e14 error on next insert statement
			Thread.Sleep(5000);
		}

		/// <summary>
		/// Write the header for the table.
		/// </summary>
		/// <param name="tableObject">Query result (FastTable) or DataTable</param>
		public override void WriteHeader(object tableObject) 
		{
			try
			{
				// Create the access database if it does not exist yet.
				if (!File.Exists(FinalFileName))
				{
					CreateAccessDB();
				}

				// Now open the connection on that data source.
				OpenConnection();
				
				if (options.AppendExistingAccessTable)
				{
					if (options.AccessTruncate)
					{
						// Clearing is done only when appending; a failed DELETE is logged and the
						// export goes on.
						PrepareTable("DELETE FROM `" + options.SingleAccessTableName + "`");
					}
					GetAppendHeader();
				}
				else
				{
					CreateTable(tableObject);
				}
			}
			catch (Exception ex) 
			{
				Log(ex.Message, LogEventType.Error);
				Log(ex.StackTrace, LogEventType.Error);
			}
			finally
			{
				// The connection is closed even on success; WriteRow reopens it when conn is null.
				CloseConnection();
			}
		}

		/// <summary>
		/// Execute DDL command for deleting data/recreate the table
		/// </summary>
		/// <param name="commandStr"></param>
		void PrepareTable(string commandStr)
		{
			OdbcCommand truncCommand = new OdbcCommand( commandStr, conn );
			Log("Attempt to execute command: " + truncCommand.CommandText, LogEventType.Message);
			try
			{
				truncCommand.ExecuteNonQuery();
				// The five second pause follows each successful DDL or DELETE, before the next
				// insert.
				Thread.Sleep(5000);  // Sleep to avoid error on next insert statement
            }
			catch (Exception ex)
			{
				Log("Command failed with message: " + ex.Message, LogEventType.Warning);
			}
		}

		/// <summary>
		/// Get column names for appended table
		/// </summary>
		void GetAppendHeader()
		{
			insertHeader = new StringBuilder();
			insertHeader.AppendFormat("INSERT INTO `{0}` (", options.SingleAccessTableName);
			// Restrictions are catalog, schema, table and column; only the table name is filtered.
			string[] restrictions = { null, null, options.SingleAccessTableName, null };
			DataTable schema = conn.GetSchema("Columns", restrictions);
			// Without this check, an unknown table name would build an INSERT with an empty column
			// list.
			if (schema.Rows.Count == 0)
			{
				throw new Exception("The table does not have any columns.");
			}
			bool isFirst = true;

			foreach(DataRow row in schema.Rows)
			{
				// The append column list follows the existing table's schema order, so the
				// exported rows must supply their values in that same order and count.
				if (isFirst)
				{
					insertHeader.AppendFormat("`{0}`", row["COLUMN_NAME"].ToString());
					isFirst = false;
				}
				else
				{
					insertHeader.AppendFormat(", `{0}`", row["COLUMN_NAME"].ToString());
				}
			}
			insertHeader.Append(")");
		}

		/// <summary>
		/// Gets SQL literal value for a given object
		/// </summary>
		/// <param name="insertCommand">Insert command StringBuilder</param>
		/// <param name="value">Value to convert to SQL literal</param>
		/// <returns>true if value assigned to SQL literal successfully; otherwise, false.</returns>
		bool AppendSQLLiteral(StringBuilder insertCommand, ref object value, ITrlDatatype columnTrl)
		{
			// Binary values are always written as NULL, so binary columns created by CreateTable
			// stay empty.
			if (IsValueNull(value) || value is byte[] || value is SqlBinary)
			{
				insertCommand.Append("NULL");
				return true;
			}

			string strValue;
			// See if its a date
			if (WriterConnection.TryDateTimeColumnValue(value, out strValue, columnTrl, null, false))
			{
				// Access Date Format just don't accepts fractional value, remove it.
				strValue = strValue.Split('.')[0];

				// Workaround... if value type is OracleTimeStamp
				// the ToString return a value with the timezone type
				// so remove the timezone for inport it to access because it doesn't
				// support this type
				if (value.GetType().ToString().Contains("OracleTimeStamp") ||
					value.GetType().ToString().Contains("DateTimeOffset"))
				{
					// Strips an offset such as "+05:30" or "-08:00" together with the trailing
					// spaces left behind.
					Regex regExTimeZone = new Regex("[+-]+[0-9]+:[0-9]{2}");
					if (regExTimeZone.Match(strValue).Success)
					{
						strValue = regExTimeZone.Replace(strValue, "").TrimEnd();
					}
				}
				insertCommand.AppendFormat("{0}{1}{0}",quoteChar, strValue);
				return true;
			}
			// Otherwise convert value to SQL literal
			bool isQuote;

			if (WriterConnection.ValueToSQLLiteral(value, out isQuote, out strValue, false))
			{
				if (strValue == null)
				{
					insertCommand.Append("NULL");
				}
				else if (isQuote)
				{
					// Single quotes inside a quoted literal are doubled so the statement text
					// stays well formed.
					if (strValue.IndexOf(quoteChar) != -1)
					{
						string doubleQuote = quoteChar + quoteChar;
						strValue = strValue.Replace(quoteChar, doubleQuote);
					}
					insertCommand.AppendFormat("{0}{1}{0}", quoteChar, strValue.TrimEnd());
				}
				// if its the boolean type not quote, representing as an int value
				else if (value is SqlBoolean || value is Boolean) 
				{
					bool isTrue = false;
					// Access receives booleans as 1 or 0; a Boolean value decides directly, a
					// SqlBoolean goes by its literal text being "true".
					if (string.Compare(strValue, "true", true) == 0)
					{
						isTrue = true;
					}
					if (value is Boolean)
					{
						isTrue = (bool)value;
					}
					insertCommand.Append(isTrue ? '1' : '0');
				}
				else
				{
					insertCommand.Append(strValue);
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Write a row of data to the access table.
		/// </summary>
		/// <param name="row">Data row</param>
		/// <returns>Always false.</returns>
		protected override bool WriteRow(object row)
		{
			//	if conn is null, we are using repeatedly export, the ODBC connection should be closed in
			//	WriteFooter method, so reconnect the connection here.
			if (conn == null)
			{
				OpenConnection();
			}

			// Create an new insert command
			StringBuilder insertCommand = new StringBuilder();
			insertCommand.Append(insertHeader);
			insertCommand.Append(" VALUES (");

			bool firstColumn = true;

			// Loop over all the columns

			DataRow dataRow = row as DataRow;
			FastRow fastRow = row as FastRow;

			// FYI: DataRow doesn't support enumeration, so loop over the column indexes.
			int cols = (dataRow != null ? dataRow.Table.Columns.Count : fastRow.Table.Columns.Count);
			for (int col = 0; col < cols; col++) 
			{
				FastColumn column = (dataRow != null ? new FastColumn(dataRow.Table.Columns[col]) : fastRow.Table.Columns[col]);
				if (column.ExtendedProperties.ContainsKey("Exclude"))
				{
					continue; 
				}
				object value = (dataRow != null ? dataRow[col] : fastRow[col]);
				// The column metadata is looked up by the raw column index, including excluded
				// columns, as CreateTable does.
				ITrlDatatype columnTrl = (trlColumns != null && col < trlColumns.Count) ? trlColumns[col] as ITrlDatatype : null;

				// Insert some commas, if necessary
				if (firstColumn) 
				{
					firstColumn = false;
				}
				else 
				{
					insertCommand.Append(", ");
				}

				// A false result means neither the date nor the literal conversion applied; the
				// value is then unwrapped through a public "Value" property, if it has one, and
				// tried again.
				if (!AppendSQLLiteral(insertCommand, ref value, columnTrl))
				{
					// See if is a BindVariable
					PropertyInfo pInfo = value.GetType().GetProperty("Value");
					if (pInfo != null)
					{
						value = pInfo.GetValue(value, null);
					}

					if (!AppendSQLLiteral(insertCommand, ref value, columnTrl))
					{
						// Last resort: the value's text is quoted with every single quote doubled,
						// so "O'Neil" becomes 'O''Neil'.
						string text = value.ToString().Replace(quoteChar, quoteChar + quoteChar);
						insertCommand.AppendFormat("{0}{1}{0}", quoteChar, text);
					}
				}
			} // for

			insertCommand.Append(")");
			int failCount = 0;

			Exception ex = TryInsertRow(insertCommand.ToString());
			// Only the "Cannot open any more tables." error is retried, by closing, waiting and
			// reopening the connection; any other failure is thrown at once.
			while (ex != null && ex.Message.Contains("Cannot open any more tables."))
			{
				// At most two retries follow the first attempt: when failCount reaches 3 the loop
				// stops and the last exception is thrown.
				if (++failCount > 2)
				{
					break;
				}
				Log(String.Format("Attempt #{0} failed. Reopen the connection and try inserting the row again: {1}", failCount, insertCommand.ToString()), LogEventType.Message);
				CloseConnection();
				Thread.Sleep(5000);  // Sleep to avoid error on next insert statement
				OpenConnection();
				ex = TryInsertRow(insertCommand.ToString());
			}
			if (ex != null)
			{
				throw ex;
			}
			// The row counter advances only after the insert succeeded, so a thrown row is not
			// counted.
			++options.CurrentInsertRow;
			return false;
		}

		private Exception TryInsertRow(string insertCommand)
		{
			OdbcCommand command = new OdbcCommand(insertCommand.ToString(), conn);
			try
			{
				command.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				return ex;
			}
			return null;
		}

		/// <summary>
		/// Close the ODBC driver.
		/// </summary>
		public override void Close()
		{
			CloseConnection();
		}

		/// <summary>
		/// Close the ODBC connection after the last row.
		/// </summary>
		/// <param name="tableObject">Query result (FastTable) or DataTable</param>
		public override void WriteFooter(object tableObject) 
		{
			CloseConnection();
		}

		/// <summary>
		/// Close connection
		/// </summary>
		void CloseConnection()
		{
			if (conn != null)
			{
				conn.Close();
				// Resetting conn to null is what lets WriteRow detect the closed state and
				// reconnect.
				conn = null;
			}
		}
	}
}
