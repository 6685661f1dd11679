/*
 * Lets the user pick an existing table and the file field for each of its columns. The file's
 * fields come from a DataTable or FastTable source. Choosing a table rebuilds one grid row per
 * column through ReloadTable, and each row has a combo cell holding SkipName or a field. Table
 * changes and cell edits both call the check callback so the wizard can re-read IsValid.
 * GetColumnMapHashTable turns the grid into the row-index-to-field-index map that
 * ReaderBase.MapTable takes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Doe.Components;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// Picks the existing table to import into and which file field goes to each of its
	/// columns; fields of the same name are mapped at first, else fields in order.
	/// </summary>
	public class MapExistingTableControl : UserControl
	{
		private readonly TrlComboBoxEdit tableCombo = new TrlComboBoxEdit();
		private readonly DataGridView mappingGrid = new DataGridView();
		private readonly DataGridViewComboBoxColumn fieldColumn = new DataGridViewComboBoxColumn();
		private readonly List<string> sourceFields = new List<string>();
		private readonly Action check;

		public MapExistingTableControl(Connection connection, ImportData import, object sourceData, Action check)
		{
			this.check = check;
			DataTable dataTable = sourceData as DataTable;
			FastTable fastTable = sourceData as FastTable;
			// A source of any other type gives no fields, so every column can only be SkipName.
			int count = dataTable != null ? dataTable.Columns.Count : fastTable != null ? fastTable.Columns.Count : 0;
			for (int i = 0; i < count; i++)
				sourceFields.Add(dataTable != null ? dataTable.Columns[i].ColumnName : fastTable.Columns[i].ColumnName);

			mappingGrid.Columns.Add("Column", Global.GetString(typeof(MapExistingTableControl), "Table column"));
			mappingGrid.Columns[0].ReadOnly = true;
			fieldColumn.HeaderText = Global.GetString(typeof(MapExistingTableControl), "File field");
			fieldColumn.Items.Add(ImportWizard.SkipName);
			foreach (string field in sourceFields)
				fieldColumn.Items.Add(field);
			mappingGrid.Columns.Add(fieldColumn);
			mappingGrid.AllowUserToAddRows = false;
			mappingGrid.Dock = DockStyle.Fill;
			mappingGrid.CellValueChanged += delegate { check(); };
			tableCombo.Dock = DockStyle.Top;
			Controls.Add(mappingGrid);
			Controls.Add(tableCombo);

			TrlParser tables = new TrlParser(connection.TypeTrl);
			tables.Schema = connection.LastSchema ?? connection.DefaultSchema;
			tables.Type = connection.Scheme.ResolveTrlName(connection, ToadObjectType.Table);
			tableCombo.Trl = tables.CreateTrl(connection);
			// The saved table is selected before the SelectedValueChanged handler is attached, so
			// the constructor's own ReloadTable call builds the rows without calling check.
			if (import != null && import.TableTrl != null)
				tableCombo.SelectedTrl = import.TableTrl;
			tableCombo.SelectedValueChanged += delegate { ReloadTable(); check(); };
			ReloadTable();
		}

		public ITrl SelectedTableTrl
		{
			get { return tableCombo.SelectedTrl; }
		}

		/// <summary>A table is chosen and at least one of its columns gets a field.</summary>
		public bool IsValid
		{
			get
			{
				if (SelectedTableTrl == null)
					return false;
				foreach (DataGridViewRow row in mappingGrid.Rows)
				{
					// SkipName or an empty cell is not in sourceFields, so such a row does not
					// make the control valid.
					if (sourceFields.Contains(row.Cells[1].Value as string))
						return true;
				}
				return false;
			}
		}

		/// <summary>Lists the chosen table's columns and maps the fields to them afresh.</summary>
		public void ReloadTable()
		{
			mappingGrid.Rows.Clear();
			ITrlList table = SelectedTableTrl as ITrlList;
			if (table == null)
				return;
			List<string> columns = new List<string>();
			foreach (ITrl child in table.GetTrls())
			{
				ITrlList columnList = child as ITrlList;
				// Only child lists whose location ends in "/COLUMNS" supply column names; other
				// children are ignored.
				if (columnList != null && child.Location.EndsWith("/COLUMNS"))
				{
					foreach (ITrl column in columnList.GetTrls())
						columns.Add(column.Name);
				}
			}
			for (int i = 0; i < columns.Count; i++)
			{
				// Example: columns ID, NAME, AGE and fields NAME, X give ID→NAME (position 0),
				// NAME→NAME (same name), AGE→SkipName (no field at position 2), so one field can
				// be given to two columns.
				string field = sourceFields.Contains(columns[i]) ? columns[i] : i < sourceFields.Count ? sourceFields[i] : ImportWizard.SkipName;
				mappingGrid.Rows.Add(columns[i], field);
			}
		}

		/// <summary>Target column index to file field index, or SkipName for a column without a field.</summary>
		public Hashtable GetColumnMapHashTable()
		{
			Hashtable map = new Hashtable();
			for (int i = 0; i < mappingGrid.Rows.Count; i++)
			{
				// An unmatched cell gives -1 and stores the SkipName string, which the readers
				// treat as unmapped because it is not an int.
				int field = sourceFields.IndexOf(mappingGrid.Rows[i].Cells[1].Value as string);
				map[i] = field >= 0 ? (object)field : ImportWizard.SkipName;
			}
			return map;
		}
	}
}
