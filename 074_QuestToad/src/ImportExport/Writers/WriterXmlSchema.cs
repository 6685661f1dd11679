/*
 * Writes a whole table as one XML document with an inline schema, all at footer time: the header
 * and per-row calls write nothing, and ReadAllRows asks for every row up front. WriteFooter
 * accepts either a DataTable or a FastTable and builds a DataSet from it. When the freeware limit
 * option is set, that DataSet holds a copy capped at 100 rows. WriteFooterDataSet then hides
 * excluded columns, writes the set and restores their column mappings. The exportedTable field is
 * set only on the unlimited DataTable path, so only there is the caller's own table changed and
 * then restored.
 */
namespace Quest.Toad.ImportExport.Writers
{
   using System;
   using System.Data;

   using Quest.Toad.Trl;
   using Quest.FastData;

   public sealed class WriterXmlSchema : WriterBase
   {
      private IFastConversion fastConversion = null;
      /// <summary>
      /// Reset to null on each WriteFooter call and set only for an unlimited DataTable export.
      /// </summary>
      private DataTable exportedTable = null;

      public WriterXmlSchema(ITrl tableTrl, object tableObject, ExportOptions options
         , IFastConversion fastConversion
      )
         : base(tableTrl, tableObject, options)
      { this.fastConversion = fastConversion; }

      override public void WriteHeader(object tableObject)
      { }

      public override bool ReadAllRows
      { get { return true; } }

      /// <summary>
      /// Returns false for every row because all output happens in WriteFooter.
      /// </summary>
      override protected bool WriteRow(object row)
      { return false; }

      override public void WriteFooter(object tableObject)
      {
         DataSet dataSet = null;
         exportedTable = null;
         DataTable table = tableObject as DataTable;
         FastTable fastTable = tableObject as FastTable;
         // Both limited paths export a copy of at most 100 rows, so a 250-row table writes only
         // its first 100.
         if (this.options.UseFreewareLimit)
         {
            if (table != null)
               dataSet = PrepareDataTableLimited(table);
            else if (fastTable != null)
               dataSet = PrepareFastTableLimited(fastTable, fastConversion);
         }
         else
         {
            if (table != null)
            {
               // Recorded so WriteFooterDataSet counts and restores this table itself rather than
               // the first table of a reused DataSet.
               dataSet = PrepareDataSet(table);
               exportedTable = table;
            }
            else if (fastTable != null)
               dataSet = PrepareDataSet(fastTable, fastConversion);
         }

         WriteFooterDataSet(dataSet);
         streamWriter.Flush();
      }

      private void WriteFooterDataSet(DataSet dataSet)
      {
         // Only the exported table is written with hidden columns and counted; when no table is
         // recorded, the caller builds a dataset holding that table first.
         DataTable dataTable = exportedTable != null ? exportedTable : dataSet.Tables[0];
         foreach (DataColumn column in dataTable.Columns)
         {
            if (column.ExtendedProperties.ContainsKey("Exclude")
               || column.ExtendedProperties.ContainsKey("ExcludeNative"))
            {
               // An existing OLDMAPPING value, already saved by PrepareDataSet, is kept; otherwise
               // Hidden would be saved as the original.
               if (!column.ExtendedProperties.ContainsKey("OLDMAPPING"))
                  column.ExtendedProperties["OLDMAPPING"] = column.ColumnMapping.ToString();
               // A Hidden mapping keeps the column's values out of the row elements that WriteXml
               // emits.
               column.ColumnMapping = MappingType.Hidden;
            }
         }

         // Both counts come from the exported table, so a limited export reports at most 100.
         this.AttemptedRows = dataTable.Rows.Count;
         dataSet.WriteXml(streamWriter, XmlWriteMode.WriteSchema);
         this.SuccessCount = dataTable.Rows.Count;

         foreach (DataColumn column in dataTable.Columns)
            if (column.ExtendedProperties.Contains("OLDMAPPING"))
            {
               string value = column.ExtendedProperties["OLDMAPPING"].ToString();
               try
               {
                  // If the saved name fails to parse, the column stays Hidden; the key is still
                  // removed, so the next export starts from the current mapping.
                  column.ColumnMapping = (MappingType)Enum.Parse(typeof(MappingType), value);
               }
               catch
               { }
               column.ExtendedProperties.Remove("OLDMAPPING");
            }
      }

      private static DataSet PrepareDataSet(DataTable dataTable)
      {
         // A DataTable can belong to only one DataSet, so a table that already has one is written
         // through it rather than added to a new one.
         DataSet dataSet = dataTable.DataSet;
         if (dataSet == null)
         {
            dataSet = new DataSet();
            dataSet.Tables.Add(dataTable);
         }

         foreach (DataColumn column in dataTable.Columns)
         {
            if (column.ExtendedProperties.ContainsKey("Exclude")
               || column.ExtendedProperties.ContainsKey("ExcludeNative"))
            {
               column.ExtendedProperties["OLDMAPPING"] = column.ColumnMapping.ToString();
               column.ColumnMapping = MappingType.Hidden;
            }
         }
         return dataSet;
      }

      private static DataSet PrepareDataSet(FastTable fastTable, IFastConversion fastConversion)
      {
         // The converted table is new, so it always goes into a fresh DataSet.
         DataTable dataTable = fastTable.GetDataTable(fastConversion);

         DataSet dataSet = new DataSet();
         dataSet.Tables.Add(dataTable);

         foreach (DataColumn column in dataTable.Columns)
         {
            if (column.ExtendedProperties.ContainsKey("Exclude")
               || column.ExtendedProperties.ContainsKey("ExcludeNative"))
            {
               column.ExtendedProperties["OLDMAPPING"] = column.ColumnMapping.ToString();
               column.ColumnMapping = MappingType.Hidden;
            }
         }

         return dataSet;
      }

      private static DataSet PrepareDataTableLimited(DataTable dataTable)
      {
         DataSet dataSet = new DataSet();
         // Clone copies the structure without rows, so the caller's table is left untouched.
         DataTable copyTable = dataTable.Clone();
         dataSet.Tables.Add(copyTable);

         try
         {
            const int rowLimit = 100;

            int rowCount = 0;
            // Clearing the keys and constraints keeps imported rows from being rejected as
            // duplicates.
            copyTable.Constraints.Clear();
            copyTable.PrimaryKey = new DataColumn[0];
            foreach (DataRow row in dataTable.Rows)
            {
               // The loop still visits every row, but only the first 100 are imported.
               if (rowCount < rowLimit)
                  copyTable.ImportRow(row);

               rowCount++;
            }

            // Marks every imported row as Unchanged, whatever state it had in the source table.
            copyTable.AcceptChanges();
         }
         catch
         { }

         return dataSet;
      }

      private static DataSet PrepareFastTableLimited(FastTable fastTable, IFastConversion fastConversion)
      {
         DataSet dataSet = new DataSet();
         DataTable copyTable = fastTable.GetDataTable(fastConversion);

         dataSet.Tables.Add(copyTable);
         // Suspends constraint checks and index upkeep during the bulk add; EndLoadData in finally
         // resumes them even if adding a row throws.
         copyTable.BeginLoadData();
         try
         {
            const int rowLimit = 100;

            int rowCount = 0;
            foreach (FastRow row in (BaseRowCollection)fastTable.Rows)
            {
               if (rowCount < rowLimit)
                  copyTable.Rows.Add(row.ItemArray);

               rowCount++;
            }

            copyTable.AcceptChanges();
         }
         catch
         { }
         finally
         {
            copyTable.EndLoadData();
         }
         return dataSet;
      }
   }
}
