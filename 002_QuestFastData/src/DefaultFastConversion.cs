namespace Quest.FastData
{
	using System;
	using System.Data;
    using System.Globalization;

	/// <summary>
	/// This class can be use to customize the behavior of a FastDataReader and FastDataSetAdapter.
	/// </summary>
    public sealed class DefaultFastConversion : IFastConversion
	{
		#region IFastConversion Members

		/// <summary>
		/// Called when a DataTable should be created based on a FastTable.
		/// </summary>
		/// <returns>The new table</returns>
		public DataTable CreateDataTable(FastTable table)
		{
			return DefaultCreateDataTable(table);
		}

		/// <summary>
		/// Called when loading data after a LateReadPass
		/// </summary>
		public DataRow LoadDataRow(DataTable table, FastTable fastTable, object[] originalRow, object[] newRow)
		{
			return DefaultLoadDataRow(table, fastTable, originalRow, newRow);
		}

		/// <summary>
		/// Creates a fast table with the information necessary to load the IDataReader passed in.
		/// </summary>
		/// <param name="reader">The reader to be analysed</param>
		public FastTable CreateTable(IDataReader reader, FastReadOptions options)
		{
			return DefaultCreateTable(reader, options);
		}

		/// <summary>
		/// This method loads a row from a data reader into a table object (and MUST implement AddRowAccepted.
		/// </summary>
		public void ReadRow(IDataReader reader, FastTable table, FastReadOptions options)
		{
			DefaultReadRow(reader, table, options);
		}


		#endregion

		#region Overridable static methods

		/// <summary>
		/// The default behavior for extracting a row from a reader
		/// </summary>
		public static void DefaultReadRow(IDataReader reader, FastTable table, FastReadOptions options)
		{
			// The row is sized by the table's columns, which must match the reader's fields one to
			// one because CreateTable built them from this reader's schema.
			object[] row = new object[table.Columns.Count];
			if (options.ReadLobs)
			{
				// With LOBs on, every field, including byte arrays, is copied in one call.
				reader.GetValues(row);
			}
			else
			{
				//We need to skip ExtendedProperty Columns since we didn't create them. 
				for (int i = 0; i < reader.FieldCount; i++)
				{
					// Byte-array fields are left null. CreateTable marked them ExcludeAdapter when
					// ReadLobs was off, so their slots stay empty rather than being read.
					if (table.Columns[i].DataType != typeof(byte[]))
					{
						row[i] = reader.GetValue(i);
					}
                }
            }
			// Add to table
			table.AddRowAccepted(row);
		}

		/// <summary>
		/// The default behavior for creating a DataTable from a fastTable
		/// </summary>
		/// <param name="table"></param>
		/// <returns></returns>
		public static DataTable DefaultCreateDataTable(FastTable table)
        {
            DataTable result = new DataTable();
            foreach (FastColumn ftCol in table.Columns)
            {
                //We need to skip ExtendedProperty Columns since we didn't load them
                if (!ftCol.ExtendedProperties.ContainsKey("ExcludeAdapter"))
                {
                    result.Columns.Add(ftCol.GetDataColumn());
                }
            }
            return result;
        }

		/// <summary>
		/// The default behavior for loading a dataTable from original and new rows.
		/// </summary>
        public static DataRow DefaultLoadDataRow(DataTable table, FastTable fastTable, object[] originalRow, object[] newRow)
        {
            // Convert the source rows to DataRows and load them
            if (fastTable.Columns.Count != table.Columns.Count) // Was too long.  Need to get ExtendedProperties out.
            {
                // Compacts the rows by dropping excluded columns. For example, with fast columns
                // [Id, Blob*, Name] and Blob excluded, j walks 0..2 and k walks 0..1, giving rows
                // [Id, Name].
                object[] dbRow = new object[table.Columns.Count];
                object[] newDbRow = new object[table.Columns.Count];
                int j = 0;
                int k = 0;
                foreach (FastColumn ftCol in fastTable.Columns)
                {
                    //We need to skip ExtendedProperty Columns since we didn't load them
                    if (!ftCol.ExtendedProperties.ContainsKey("ExcludeAdapter"))
                    {
                        if (originalRow != null)
                        {
                            dbRow[k] = originalRow[j];
                        }
                        if (newRow != null)
                        {
                            newDbRow[k] = newRow[j];
                        }
                        k++;
                    }
                    j++;
                }
                // A missing original or new row stays null after compaction, so the
                // added-versus-modified decision below is unchanged.
                originalRow = originalRow == null ? null : dbRow;
                newRow = newRow == null ? null : newDbRow;
            }
            if (originalRow == null)
            {
                // Loading with acceptChanges false leaves the row marked Added.
                return table.LoadDataRow(newRow, false); // new row
            }
            else
            {
                // The original values are loaded as accepted, so the row starts Unchanged and the
                // edit below marks it Modified with those values as the originals.
                DataRow row = table.LoadDataRow(originalRow, true);
                if (newRow != null)
                {
                    row.BeginEdit();
                    for (int i = 0; i < newRow.Length; i++)
                    {
                        DataColumn col = table.Columns[i];
                        // ReadOnly is lifted just for this assignment and then restored, so
                        // read-only columns can still carry their changed value.
                        bool isReadOnly = col.ReadOnly;
                        if (col.ReadOnly)
                        {
                            col.ReadOnly = false;
                        }
                        // Null slots, including excluded or unread ones, become DBNull, which
                        // DataRow needs for a missing value.
                        row[i] = newRow[i] ?? DBNull.Value;
                        if (isReadOnly)
                        {
                            col.ReadOnly = true;
                        }
                    }

                    row.EndEdit();
                }
                return row;
            }
        }

		/// <summary>
		/// The default behavior for creating a Fasttable from an IDataReader
		/// </summary>
		public static FastTable DefaultCreateTable(IDataReader reader, FastReadOptions options)
		{
			FastTable table = new FastTable(options.SpoolResults);
			// Extract the schema
			DataTable schemaTable = reader.GetSchemaTable();
			System.Collections.Hashtable map = new System.Collections.Hashtable();

			// Providers vary in their schema columns, so optional ones are checked before use.
			// AllowDBNull is read without such a check.
			bool hasIsAutoIncrement = schemaTable.Columns.Contains("IsAutoIncrement");
            bool hasIsIdentity = schemaTable.Columns.Contains("IsIdentity");
			foreach (DataRow schemaRow in schemaTable.Rows)
			{
				DataColumn dataColumn = new DataColumn((string)schemaRow["ColumnName"],
														(Type)schemaRow["DataType"]);

				if (dataColumn != null)
				{
					// With LOBs off, byte-array columns are still created, so indexes stay aligned
					// with the reader, but they are tagged so adapters skip them.
					if (!options.ReadLobs && dataColumn.DataType == typeof(byte[]))
					{
						dataColumn.ExtendedProperties["ExcludeAdapter"] = true;
					}

					if (hasIsAutoIncrement)
					{
						object isAutoIncrement = schemaRow["IsAutoIncrement"];
						if ((null != isAutoIncrement) && (true == (bool)isAutoIncrement))
						{
							dataColumn.AutoIncrement = true;
						}
					}

					object allowDbNull = schemaRow["AllowDBNull"];
					if ((null != allowDbNull) && (false == (bool)allowDbNull))
					{
						dataColumn.AllowDBNull = false;
					}

					// Ensure that the column name is unique
					bool found = false;
					// Duplicate names get a numeric suffix from a per-name counter. For example,
					// "Id", "Id", "Id" become "Id", "Id1" and "Id2". A suffixed name that itself
					// collides is checked again on the next pass.
					while (!found)
					{
						if (!map.Contains(dataColumn.ColumnName))
						{
							map[dataColumn.ColumnName] = 1;
							found = true;
						}
						else
						{
							int suffix = (int)map[dataColumn.ColumnName];
							map[dataColumn.ColumnName] = suffix + 1;
							// The suffix is formatted with the current culture.
							dataColumn.ColumnName = dataColumn.ColumnName + suffix.ToString(System.Globalization.CultureInfo.CurrentCulture);
						}
					}

					table.Columns.Add(new FastColumn(dataColumn));

					if (hasIsIdentity)
					{
                        object isIdentity = schemaRow["IsIdentity"];
						// IsIdentity may be DBNull, so it is checked before the cast. The other
						// flags are cast without that check.
						if ((null != isIdentity) && (!(isIdentity is System.DBNull)) && (true == (bool)isIdentity))
						{
							dataColumn.ExtendedProperties["IsIdentity"] = true;
						}
					}
				}
			}
			return table;
		}
        #endregion
    }
}
