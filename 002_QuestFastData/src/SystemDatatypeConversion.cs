/*
 * Converts between System.Data tables, rows and readers and FastTable, in both directions. A
 * column whose type lies outside the System namespace, such as a SqlTypes type, is retyped to the
 * type of its Value property, or to string if it has none. Every cell goes through ConvertItem,
 * which turns nulls into DBNull and unwraps Value. Columns carrying the "ExcludeAdapter" extended
 * property are left out of built schemas, and row arrays are compacted to match. For a reader,
 * DatatypeCreateTable builds the schema first, then DatatypeReadRow is called once per record.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlTypes;
using System.Reflection;
using System.Globalization;

namespace Quest.FastData {
	/// <summary>
	/// Provides reference implementations of all converions need to map System.Data.DataTable to FastData.FastTable and vice versa
	/// </summary>
	public sealed class SystemDatatypeConversion : IFastConversion
	{
		#region Implementation of IFastConversion
		public DataTable CreateDataTable(FastTable table) {
			return DatatypeCreateDataTable(table);
		}

		public DataRow LoadDataRow(DataTable table, FastTable fastTable, object[] originalRow, object[] newRow) {
			return DatatypeLoadDataRow(table, fastTable, originalRow, newRow);
		}

		public FastTable CreateTable(IDataReader reader, FastReadOptions options) {
			return DatatypeCreateTable(reader, options);
		}

		public void ReadRow(IDataReader reader, FastTable table, FastReadOptions options) {
			DatatypeReadRow(reader, table, options);
		}
		#endregion

		#region Static proxies
		/// <summary>
		/// The row array is sized from the table's columns, but the copy loop runs over
		/// reader.FieldCount, so the table needs at least as many columns as the reader has fields.
		/// </summary>
		public static void DatatypeReadRow(IDataReader reader, FastTable table, FastReadOptions options) {
			object[] row = new object[table.Columns.Count];
			if (options.ReadLobs) {
				reader.GetValues(row);
			} else {
				// With ReadLobs off, byte[] columns are never read and stay null.
				// DatatypeCreateTable marks those same columns "ExcludeAdapter".
				for (int i = 0; i < reader.FieldCount; i++) {
					if (table.Columns[i].DataType != typeof(byte[])) {
						row[i] = reader.GetValue(i);
					}
				}
			}
			// Cells left null by the skip above become DBNull here.
			row = ConvertItems(row);

			table.AddRowAccepted(row);
		}

		public static FastColumn ConvertColumn(FastColumn column) {
			// Excluded columns yield null, so callers must expect a null result.
			if (column.ExtendedProperties.ContainsKey("ExcludeAdapter")) {
				return null;
			}

			DataColumn datacolumn = column.GetDataColumn();
			FastColumn result = new FastColumn(datacolumn);

			// For example, a SqlInt32 column has an int Value property, so it becomes an int
			// column.
			if (result.DataType.Namespace != "System") {
				PropertyInfo pinfo = result.DataType.GetProperty("Value");
				if (pinfo != null) {
					result.DataType = pinfo.PropertyType;
				} else {
					result.DataType = typeof(string);
				}
				// Auto-increment columns lose their default here, while DatatypeCreateDataTable
				// leaves their default untouched.
				if (!datacolumn.AutoIncrement) {
					result.DefaultValue = ConvertItem(result.DefaultValue);
				} else {
					result.DefaultValue = null;
				}
			}

			return result;
		}

		public static DataTable DatatypeCreateDataTable(FastTable table) {
			DataTable result = new DataTable();

			foreach (FastColumn column in table.Columns) {
				if (!column.ExtendedProperties.ContainsKey("ExcludeAdapter")) {
					DataColumn datacolumn = column.GetDataColumn();

					if (datacolumn.DataType.Namespace != "System") {
						PropertyInfo pinfo = datacolumn.DataType.GetProperty("Value");
						if (pinfo != null) {
							datacolumn.DataType = pinfo.PropertyType;
						} else {
							datacolumn.DataType = typeof(string);
						}
						if (!datacolumn.AutoIncrement) {
							datacolumn.DefaultValue = ConvertItem(datacolumn.DefaultValue);
						}
					}
					result.Columns.Add(datacolumn);
				}
			}
			return result;
		}

		public static FastTable DatatypeCreateFastTable(FastTable table) {
			FastTable ft = new FastTable();

			foreach (FastColumn column in table.Columns) {
				if (!column.ExtendedProperties.ContainsKey("ExcludeAdapter")) {
					DataColumn datacolumn = column.GetDataColumn();
					FastColumn tempcol = new FastColumn(datacolumn);

					if (tempcol.DataType.Namespace != "System") {
						PropertyInfo pinfo = tempcol.DataType.GetProperty("Value");
						if (pinfo != null) {
							tempcol.DataType = pinfo.PropertyType;
						} else {
							tempcol.DataType = typeof(string);
						}
						if (!datacolumn.AutoIncrement) {
							tempcol.DefaultValue = ConvertItem(tempcol.DefaultValue);
						}
					}
					ft.Columns.Add(tempcol);
				}
			} // foreach column in table.Columns

			return ft;
		}

		/// <summary>
		/// Assumes the target's columns are the source's non-excluded columns in the same order.
		/// For example, with four source columns where column 1 is excluded, source cells 0, 2 and
		/// 3 land in target cells 0, 1 and 2.
		/// </summary>
		public static object[] DatatypeLoadFastRow(FastTable targetTable, FastTable sourceTable, object[] currentRow) {
			if (sourceTable.Columns.Count != targetTable.Columns.Count) {
				object[] localrow = new  object[targetTable.Columns.Count];
				int j=0;
				int k=0;
				foreach (FastColumn column in sourceTable.Columns) {
					if (!column.ExtendedProperties.ContainsKey("ExcludeAdapter")) {
						if (currentRow != null) {
							localrow[k] = currentRow[j];
						}
						k++;
					}
					j++;
				} // foreach column ...

				if (currentRow != null) {
					currentRow = localrow;
				}
			}

			return ConvertItems(currentRow);
		}

		public static DataRow DatatypeLoadDataRow(DataTable table, FastTable fastTable, object[] originalRow, object[] newRow) {
			// Both arrays are compacted by the same rule as DatatypeLoadFastRow, skipping the
			// cells of "ExcludeAdapter" columns.
			if (fastTable.Columns.Count != table.Columns.Count) { // this FastTable has been excluded columns
				object[] localOriginal = new object[table.Columns.Count];
				object[] localNew = new object[table.Columns.Count];
				int j=0;
				int k=0;
				foreach (FastColumn column in fastTable.Columns) {
					if (!column.ExtendedProperties.ContainsKey("ExcludeAdapter")) {
						if (originalRow != null) {
							localOriginal[k] = originalRow[j];
						}
						if (newRow != null) {
							localNew[k] = newRow[j];
						}
						k++;
					}
					j++;
				} // foreach column ...

				if (originalRow != null) {
					originalRow = localOriginal;
				}
				if (newRow != null) {
					newRow = localNew;
				}
			}

			originalRow = ConvertItems(originalRow);
			newRow = ConvertItems(newRow);
			// With no original values, the new values are loaded without accepting changes.
			if (originalRow == null) {
				return table.LoadDataRow(newRow, false);
			}

			// The original values are loaded and accepted first, so they become the row's original
			// version. The new values are then written inside an edit, so the row ends up holding
			// both versions.
			DataRow result = table.LoadDataRow(originalRow, true);
			if (newRow != null) {
				result.BeginEdit();

				for (int i = 0; i < newRow.Length; i++) {
					DataColumn dc = table.Columns[i];
					// Writing to a read-only DataColumn throws, so the flag is cleared for each
					// assignment and restored afterwards.
					bool hasReadOnly = dc.ReadOnly;
					if (dc.ReadOnly) {
						dc.ReadOnly = false;
					}
					if (newRow[i] != null) {
						result[i] = newRow[i];
					} else {
						result[i] = DBNull.Value;
					}
					if (hasReadOnly) {
						dc.ReadOnly = true;
					}
				}

				result.EndEdit();
			}
			return result;
		}

		/// <summary>
		/// Returns a new array and leaves the input untouched; a null row stays null.
		/// </summary>
		public static object[] ConvertItems(object[] row) {
			if (row == null){
				return null;
			} else {
				object[] result = new object[row.Length];

				for (int i = 0; i < row.Length; i++) {
					result[i] = ConvertItem(row[i]);
				}

				return result;
			}
		}

		/// <summary>
		/// The order of the checks matters. Nulls are caught before any Value read, so a null
		/// SqlTypes value never reaches its Value getter.
		/// </summary>
		public static object ConvertItem(object val) {
			if (val == null) {
				return DBNull.Value;
			}
			if (val is DBNull || val.GetType().Namespace == "System") {
				return val;
			}
			INullable nul = val as INullable;
			if (nul != null && nul.IsNull) {
				return DBNull.Value;
			}
			PropertyInfo pinfo = val.GetType().GetProperty("Value");
			if (pinfo != null) {
				try {
					// Reflection wraps exceptions thrown by the getter in a
					// TargetInvocationException. Only a null-reference or SqlNullValueException
					// inner exception is mapped to DBNull; any other is rethrown.
					val = pinfo.GetValue(val, null);
				} catch (TargetInvocationException ex) {
					if (ex.InnerException is NullReferenceException || ex.InnerException is SqlNullValueException) {
						return DBNull.Value;
					}
					throw;
				}
			} else {
				// Non-System types without a Value property are stored as their string form.
				val = val.ToString();
			}
			if (val == null) {
				return DBNull.Value;
			}
			return val;
		}

		public static FastTable DatatypeCreateTable(IDataReader reader, FastReadOptions options) {
			FastTable result = new FastTable();
			// The schema table holds one row per result column, describing its name, type and
			// flags.
			DataTable scheme = reader.GetSchemaTable();
			Hashtable names = new Hashtable();
            // The IsAutoIncrement and IsIdentity schema columns may be absent, so each presence is
            // checked once here rather than per row.
            bool hasAutoInc = scheme.Columns.Contains("IsAutoIncrement");
            bool hasIdentity = scheme.Columns.Contains("IsIdentity");
			foreach (DataRow srow in scheme.Rows) {
				DataColumn column = new DataColumn((string)srow["ColumnName"], (Type)srow["DataType"]);

				if (column.DataType.Namespace != "System") {
					PropertyInfo pinfo = column.DataType.GetProperty("Value");
					if (pinfo != null) {
						column.DataType = pinfo.PropertyType;
					} else {
						column.DataType = typeof(string);
					}
				}

				if (!options.ReadLobs && column.DataType == typeof(byte[])) {
					column.ExtendedProperties["ExcludeAdapter"] = true;
				}
		
				if (hasAutoInc) {
					object value = srow["IsAutoIncrement"];
					if (value != null && !(value is DBNull) && (bool)value) {
						column.AutoIncrement = true;
					}
				}
				object allowdbnull = srow["AllowDBNull"];
				// Only an explicit false clears AllowDBNull; any other value keeps the column
				// nullable.
				if (allowdbnull != null && !((bool)allowdbnull)) {
					column.AllowDBNull = false;
				}

				// Fix duplicate column names.
				bool unique = false;
				// names maps each taken name to the next suffix to try. For example, three columns
				// named "Id" become "Id", "Id1" and "Id2". The loop repeats in case a suffixed
				// name is itself already taken.
				while (!unique) {
					if (!names.Contains(column.ColumnName)) {
						names[column.ColumnName] = 1;
						unique = true;
					} else {		// unique name already exists
						int nameindex = (int)names[column.ColumnName];
						names[column.ColumnName] = nameindex + 1;
						column.ColumnName = column.ColumnName + nameindex.ToString(CultureInfo.CurrentCulture);
					}
				}

				FastColumn fc = new FastColumn(column);
				result.Columns.Add(fc);

                object isIdentity;
                if (hasIdentity) {
                    // A missing or DBNull IsIdentity value is treated as not an identity column.
                    isIdentity = srow["IsIdentity"];
                } else {
                    isIdentity = null;
                }
				if (isIdentity != null && !(isIdentity is DBNull) && (bool) isIdentity) {
					column.ExtendedProperties["IsIdentity"] = true;
				}
			}

			return result;
		}
		#endregion

	}
}
