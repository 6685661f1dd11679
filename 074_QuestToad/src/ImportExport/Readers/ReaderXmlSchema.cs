/*
 * Loads an XSD-described file into a DataSet through XsdDataSetLoader and copies its first table
 * into either a DataTable or a FastTable, for a full import or a limited preview. The loaded
 * DataSet is kept in a field, so a preview followed by a full read parses the file only once.
 * Columns are copied only into a target that has none yet.
 */
using System.Collections;
using System.Data;
using System.IO;
using Quest.Toad.ImportExport.Xsd;
using Quest.FastData;
using Quest.Toad.Db;

namespace Quest.Toad.ImportExport.Readers
{
	public sealed class ReaderXmlSchema : ReaderBase
	{
		/// <summary>
		/// Set on first use; a full read disposes and clears it, while a preview leaves it loaded
		/// for the next read.
		/// </summary>
		private DataSet dataSet;

		public ReaderXmlSchema(Hashtable columnMaps, FileInfo fInfo, Connection connection)
			: base(columnMaps, fInfo, connection)
		{
		}

		protected override void ReadFileImplementation(DataTable targetTable)
		{
			LoadXmlDataFile(targetTable);
		}

		protected override void ReadFileImplementation(FastTable targetTable)
		{
			LoadXmlDataFile(targetTable);
		}

		private void LoadXmlDataFile(DataTable targetTable)
		{
			if (dataSet == null)
			{
				dataSet = XsdDataSetLoader.LoadXsdFile(fileInfo.FullName);
			}
			if (dataSet.Tables.Count > 0)
			{
				// A target that already has columns keeps them, and each row's ItemArray is then
				// added by position.
				if (targetTable != null && targetTable.Columns.Count == 0)
				{
					foreach (DataColumn col in dataSet.Tables[0].Columns)
					{
						targetTable.Columns.Add(FastTable.CloneColumn(col));
					}
				}
				foreach (DataRow row in dataSet.Tables[0].Rows)
				{
					targetTable.Rows.Add(row.ItemArray);
				}
				// Marks the added rows as unchanged, so they do not count as pending inserts.
				targetTable.AcceptChanges();
			}
			// Clearing the field makes any later read parse the file again.
			dataSet.Dispose();
			dataSet = null;
		}

		private void LoadXmlDataFile(FastTable targetTable)
		{
			if (dataSet == null)
			{
				dataSet = XsdDataSetLoader.LoadXsdFile(fileInfo.FullName);
			}
			if (dataSet.Tables.Count > 0)
			{
				if (targetTable != null && targetTable.Columns.Count == 0)
				{
					foreach (DataColumn col in dataSet.Tables[0].Columns)
					{
						targetTable.Columns.Add(new FastColumn(col));
					}
				}
				foreach (DataRow row in dataSet.Tables[0].Rows)
				{
					targetTable.AddRowAccepted(row.ItemArray);
				}
			}
			dataSet.Dispose();
			dataSet = null;
		}

		protected override void LoadPreviewTable(int minRows, object previewObjectTable)
		{
			FastTable previewFastTable = previewObjectTable as FastTable;
			DataTable previewTable = previewObjectTable as DataTable;
			if (dataSet == null)
			{
				dataSet = XsdDataSetLoader.LoadXsdFile(fileInfo.FullName);
			}
			if (dataSet.Tables.Count > 0)
			{
				if ((previewFastTable != null && previewFastTable.Columns.Count == 0) || (previewTable != null && previewTable.Columns.Count == 0))
				{
					foreach (DataColumn col in dataSet.Tables[0].Columns)
					{
						if (previewFastTable != null)
						{
							previewFastTable.Columns.Add(new FastColumn(col));
						}
						else
						{
							previewTable.Columns.Add(FastTable.CloneColumn(col));
						}
					}
				}
				int rowIndex = 0;
				foreach (DataRow row in dataSet.Tables[0].Rows)
				{
					if (previewFastTable != null)
					{
						previewFastTable.AddRowAccepted(row.ItemArray);
					}
					else if (previewTable != null)
					{
						previewTable.Rows.Add(row.ItemArray);
					}
					// Post-increment means more rows than minRows are taken: with minRows 2 the
					// check sees 0, 1, 2, 3 and stops after the fourth row.
					if (rowIndex++ > minRows)
					{
						break;
					}
				}
				// Only the DataTable needs this, because FastTable rows were added through
				// AddRowAccepted.
				if (previewTable != null)
				{
					previewTable.AcceptChanges();
				}
			}
		}
	}
}
