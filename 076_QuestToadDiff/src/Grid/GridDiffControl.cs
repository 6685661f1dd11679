/*
 * Compares two tables row by row on a primary key the user confirms, and shows each table in its
 * own grid with the differences marked. Tables come from .tef or XML files, or from FastTable
 * objects, and are held in leftTable and rightTable. RefreshDiffs encodes the result in ADO.NET
 * row states. A row present on one side only is marked Deleted there, and an empty Added
 * placeholder holding just its key is added to the other side. A changed row holds its own values
 * as the Original version and the other side's values as the Current version. The cell painting,
 * the diff navigation, the move methods and the focus sync all read these row states. The sorted
 * DataViews built by UpdateViews are what make key lookups with DataView.Find possible.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Quest.Toad.Controls;
using Quest.Toad.Util;
using System.Drawing;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using DevExpress.XtraEditors;
using System.Data;
using System.Collections.Specialized;
using Quest.FastData;
using Quest.Toad.Grid;
using Quest.Toad.Editor;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace Quest.Toad.Diff.Grid
{
	public sealed partial class GridDiffControl : BaseUserControl
	{
		#region Fields

		/// <summary>
		/// Factory colours, passed to the style dialogs so the user can restore them.
		/// </summary>
		private static readonly Color DefaultDelColor = Color.LightSalmon;
		private static readonly Color DefaultInsColor = Color.PaleGreen;
		private static readonly Color DefaultModColor = Color.PaleTurquoise;
		private static readonly Point ptSplitterImage = new Point(16, 6);

		/// <summary>
		/// These are static, so a colour chosen in one instance applies to every GridDiffControl in
		/// the process the next time it paints.
		/// </summary>
		private static Color DelColor = DefaultDelColor;
		private static Color InsColor = DefaultInsColor;
		private static Color ModColor = DefaultModColor;

		/// <summary>
		/// Recent file names for the left and right combos, filled by selectFile.
		/// </summary>
		private readonly MRUList recentFilesA;
		private readonly MRUList recentFilesB;

		/// <summary>
		/// Lower-cased names of the columns matched on both sides; primaryKeys keeps the chosen key
		/// columns in list order, also lower-cased.
		/// </summary>
		private readonly StringCollection commonColumns = new StringCollection();
		private readonly StringCollection primaryKeys = new StringCollection();
		/// <summary>
		/// Counters for the status label: added counts rows only on the left, removed counts rows
		/// only on the right, modified counts keyed rows whose values differ.
		/// </summary>
		private int added;
		/// <summary>
		/// The loaded tables; the grids only see DataViews built over them, so the diff state lives
		/// in these tables' row versions.
		/// </summary>
		private DataTable leftTable;
		private int modified;
		private int removed;
		private DataTable rightTable;
		private bool showUnchanged = true;
		private bool unableToCompare;
		private int unchanged;
		/// <summary>
		/// Splitter drag state: xStartPos is the grab x and xPos the latest mouse x, both in
		/// pnlCenter coordinates.
		/// </summary>
		private bool splitting;
		private int xPos;
		private int xStartPos;
		/// <summary>
		/// Share of the control width given to the left panel, kept across resizes.
		/// </summary>
		private double leftPercent = 0.44;
		/// <summary>
		/// Hit area of the splitter image that pnlCenter_Paint draws at ptSplitterImage, 16 by 16
		/// pixels.
		/// </summary>
		private Rectangle rectSplitterImage = new Rectangle(ptSplitterImage, new Size(16, 16));

		#endregion Fields 

		#region Constructors (1) 

		public GridDiffControl()
		{
			// The designer must run first, since the handlers below attach to the grids it
			// creates.
			this.InitializeComponent();

			this.helpTopicProvider.SetHelpTopic(this, "Data_Grid\\Compare_Differences_in_Data.htm");

			this.recentFilesA = new MRUList();
			this.recentFilesB = new MRUList();

			((GridView)this.leftGrid.GridView).CustomDrawCell += this.GridDiffControl_CustomDrawCell;
			((GridView)this.rightGrid.GridView).CustomDrawCell += this.GridDiffControl_CustomDrawCell;

			// Both grids share the same cell painting and column handlers; each focus and scroll
			// handler mirrors its own grid onto the other grid.
			this.leftGrid.ColumnsPopulated += this.ColumnsPopulated;
			this.rightGrid.ColumnsPopulated += this.ColumnsPopulated;

			this.leftGrid.GridView.FocusedRowChanged += this.leftGrid_FocusedRowChanged;
			this.rightGrid.GridView.FocusedRowChanged += this.rightGrid_FocusedRowChanged;

			((GridView)this.leftGrid.GridView).LeftCoordChanged += this.leftGrid_LeftCoordChanged;
			((GridView)this.rightGrid.GridView).LeftCoordChanged += this.rightGrid_RightCoordChanged;
		}

		#endregion Constructors 

		#region Properties

		public bool ShowUnchanged
		{
			// The setter rebuilds both DataViews at once so the row-state filter takes effect.
			get { return this.showUnchanged; }
			set {
				this.showUnchanged = value;
				this.UpdateViews();
			}
		}

		private bool RightHasFocused
		{
			// Next and previous diff navigation works in the right grid only while it has focus,
			// and otherwise in the left grid.
			get { return this.rightGrid.GridControl.Focused; }
		}

		/// <summary>True when the last comparison did not run (no common columns or key, or declined).</summary>
		public bool UnableToCompare
		{
			get { return this.unableToCompare; }
		}

		public bool CanSwapSides
		{
			// True with only one side loaded as well; the swap then moves that side across.
			get { return this.FileALoaded || this.FileBLoaded; }
		}

		private bool FileALoaded
		{
			get { return this.leftTable != null; }
		}

		private bool FileBLoaded
		{
			get { return this.rightTable != null; }
		}

		#endregion Properties 

		#region Methods

		// Public Methods

		public void AddTable(FastTable table, string descA)
		{
			// The first table fills the empty left side and the next one the right side. After
			// that the user picks a side, with Right preselected, and Cancel adds nothing.
			if (!this.FileALoaded)
			{
                this.loadTable(MasterSide.Left, table, descA, new Quest.FastData.SystemDatatypeConversion());
				this.RefreshDiffs();
				return;
			}
			if (!this.FileBLoaded)
			{
                this.loadTable(MasterSide.Right, table, descA, new SystemDatatypeConversion());
                this.RefreshDiffs();
				return;
			}

			var rg = new RadioGroup();
            rg.Properties.Items.Add(new RadioGroupItem(MasterSide.Left, Global.GetString(typeof(GridDiffControl), "Left")));
            rg.Properties.Items.Add(new RadioGroupItem(MasterSide.Right, Global.GetString(typeof(GridDiffControl), "Right")));
			rg.EditValue = MasterSide.Right;
            if (ConfirmationForm.Show(Confirmations.ConfirmNo, ConfirmationButtons.OKCancel, SystemIcons.Question, Global.ApplicationTitle, Global.GetString(typeof(GridDiffControl), "Select the side to add the grid to:"), null, rg) == DialogResult.OK)
            {
                this.loadTable((MasterSide)rg.EditValue, table, descA, new Quest.FastData.SystemDatatypeConversion());
				this.RefreshDiffs();
			}
		}

		/// <summary>
		/// Each file name is put in its combo before loading, so the combo shows the name even if
		/// loading throws.
		/// </summary>
		public void CompareFiles(string fileNameA, string fileNameB)
		{
			this.selectFile(MasterSide.Left, fileNameA);
			this.loadFile(MasterSide.Left, fileNameA);
			this.selectFile(MasterSide.Right, fileNameB);
			this.loadFile(MasterSide.Right, fileNameB);
			this.RefreshDiffs();
		}

		public void CompareTable(FastTable tableA, FastTable tableB)
		{
            // The empty descriptions leave both combos blank.
            this.loadTable(MasterSide.Left, tableA, "", new Quest.FastData.SystemDatatypeConversion());
            this.loadTable(MasterSide.Right, tableB, "", new Quest.FastData.SystemDatatypeConversion());
			this.RefreshDiffs();
		}

		public void CompareTable(FastTable tableA, string descA, FastTable tableB, string descB)
		{
            this.loadTable(MasterSide.Left, tableA, descA, new Quest.FastData.SystemDatatypeConversion());
            this.loadTable(MasterSide.Right, tableB, descB, new Quest.FastData.SystemDatatypeConversion());
			this.RefreshDiffs();
		}

		private void DiffControl_Load(object sender, EventArgs e)
		{
			// The panels can only be split evenly once the control has its real width.
			this.resizePanelsSame();
		}

		public void MoveToLeft()
		{
			// Both move methods need the key and placeholder rows built by a successful
			// RefreshDiffs.
			if (this.unableToCompare)
			{
				return;
			}
			if (this.FileALoaded && this.FileBLoaded)
			{
				// The focus-sync handlers are detached so the row edits below do not set off
				// cross-grid lookups on rows that are in the middle of changing.
				this.leftGrid.GridView.FocusedRowChanged -= this.leftGrid_FocusedRowChanged;
				this.rightGrid.GridView.FocusedRowChanged -= this.rightGrid_FocusedRowChanged;

				// DataRows are collected before any change, because rejecting or accepting changes
				// alters the view's rows and so shifts the row handles.
				var rows = new List<DataRow>();
				foreach (int handle in this.rightGrid.GridView.GetSelectedRows())
				{
					rows.Add(this.GetDataRow(this.rightGrid, handle));
				}

				foreach (DataRow row in rows)
				{
					var primaryKey = new object[this.primaryKeys.Count];
					// A Deleted row has no Current version, so its key must be read from Original.
					if (row.RowState == DataRowState.Deleted)
					{
						for (int i = 0; i < this.primaryKeys.Count; i++)
						{
							primaryKey[i] = row[this.primaryKeys[i], DataRowVersion.Original];
						}
					}
					else
					{
						for (int i = 0; i < this.primaryKeys.Count; i++)
						{
							primaryKey[i] = row[this.primaryKeys[i]];
						}
					}
					// Finds the partner row on the left through the view sorted by key; the rows
					// of a pair always share key values.
					var otherRow = ((DataView)this.leftGrid.DataSource)[((DataView)this.leftGrid.DataSource).Find(primaryKey)];
					DataRow other = otherRow.Row;

					// A right-only row: restoring it and copying its common columns into the left
					// placeholder, then accepting, leaves the row unchanged on both sides.
					if (row.RowState == DataRowState.Deleted)
					{
						row.RejectChanges();
						foreach (string column in this.commonColumns)
						{
							other[column] = row[column];
						}
						other.AcceptChanges();
						this.removed--;
						this.unchanged++;
					}
					else if (row.RowState == DataRowState.Added)
					{
						// A placeholder for a left-only row: RejectChanges on an Added row removes
						// it, and AcceptChanges on the Deleted left row removes that row too, so
						// the row is gone from both sides.
						row.RejectChanges();
						other.AcceptChanges();
						this.added--;
					}
					else if (row.RowState == DataRowState.Modified)
					{
						// Restores the right row's own values, writes them over the left row and
						// accepts, so both rows end up equal.
						row.RejectChanges();
						foreach (string column in this.commonColumns)
						{
							other[column] = row[column];
						}
						other.AcceptChanges();
						this.modified--;
						this.unchanged++;
					}
				}

				this.leftGrid.GridView.FocusedRowChanged += this.leftGrid_FocusedRowChanged;
				this.rightGrid.GridView.FocusedRowChanged += this.rightGrid_FocusedRowChanged;

				// The counters were adjusted one row at a time, so no new compare is needed to
				// update the status text.
				this.UpdateLabel();
			}
		}

		/// <summary>
		/// Mirror of MoveToLeft: the left side's state is copied onto the right. Here a left-only
		/// row lowers added and a right-only placeholder lowers removed.
		/// </summary>
		public void MoveToRight()
		{
			if (this.unableToCompare)
			{
				return;
			}
			if (this.FileALoaded && this.FileBLoaded)
			{
				this.leftGrid.GridView.FocusedRowChanged -= this.leftGrid_FocusedRowChanged;
				this.rightGrid.GridView.FocusedRowChanged -= this.rightGrid_FocusedRowChanged;

				var rows = new List<DataRow>();
				foreach (int handle in this.leftGrid.GridView.GetSelectedRows())
				{
					rows.Add(this.GetDataRow(this.leftGrid, handle));
				}

				foreach (DataRow row in rows)
				{
					var primaryKey = new object[this.primaryKeys.Count];
					if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Modified)
					{
						for (int i = 0; i < this.primaryKeys.Count; i++)
						{
							primaryKey[i] = row[this.primaryKeys[i], DataRowVersion.Original];
						}
					}
					else
					{
						for (int i = 0; i < this.primaryKeys.Count; i++)
						{
							primaryKey[i] = row[this.primaryKeys[i]];
						}
					}
					var otherRow = ((DataView)this.rightGrid.DataSource)[((DataView)this.rightGrid.DataSource).Find(primaryKey)];
					DataRow other = otherRow.Row;

					// A left-only row is restored and copied into its right placeholder.
					if (row.RowState == DataRowState.Deleted)
					{
						row.RejectChanges();
						foreach (string column in this.commonColumns)
						{
							other[column] = row[column];
						}
						other.AcceptChanges();
						this.added--;
						this.unchanged++;
					}
					else if (row.RowState == DataRowState.Added)
					{
						// Drops the right-only row together with its left placeholder.
						row.RejectChanges();
						other.AcceptChanges();
						this.removed--;
					}
					else if (row.RowState == DataRowState.Modified)
					{
						// Writes the left row's own values over the right row.
						row.RejectChanges();
						foreach (string column in this.commonColumns)
						{
							other[column] = row[column];
						}
						other.AcceptChanges();
						this.modified--;
						this.unchanged++;
					}
				}

				this.leftGrid.GridView.FocusedRowChanged += this.leftGrid_FocusedRowChanged;
				this.rightGrid.GridView.FocusedRowChanged += this.rightGrid_FocusedRowChanged;

				this.UpdateLabel();
			}
		}

		/// <summary>
		/// Moves focus to the next row whose state is not Unchanged, in the grid chosen by
		/// RightHasFocused.
		/// </summary>
		public void NextDiff()
		{
			ColumnView view;
			if (this.RightHasFocused)
			{
				view = this.rightGrid.GridView;
			}
			else
			{
				view = this.leftGrid.GridView;
			}

			int handle = view.FocusedRowHandle;
			DataRow dataRow;
			do
			{
				// A handle that is not visible, such as one that is not a data row, is stepped by
				// one; otherwise the next visible row is taken.
				int visibleIndex = view.GetVisibleIndex(handle);
				if (visibleIndex < 0)
				{
					handle++;
				}
				else
				{
					handle = view.GetNextVisibleRow(visibleIndex);
				}
				dataRow = this.GetDataRow(view, handle);
			} while (dataRow != null && dataRow.RowState == DataRowState.Unchanged);

			// The loop ends when GetDataRow gives null past the last row, and then focus stays
			// where it was.
			if (dataRow != null)
			{
				view.FocusedRowHandle = handle;
				view.ClearSelection();
				view.SelectRow(handle);
			}
		}

		/// <summary>
		/// Same search as NextDiff, going backwards.
		/// </summary>
		public void PrevDiff()
		{
			ColumnView view;
			if (this.RightHasFocused)
			{
				view = this.rightGrid.GridView;
			}
			else
			{
				view = this.leftGrid.GridView;
			}

			int handle = view.FocusedRowHandle;
			DataRow dataRow;
			do
			{
				int visibleIndex = view.GetVisibleIndex(handle);
				if (visibleIndex < 0)
				{
					handle--;
				}
				else
				{
					handle = view.GetPrevVisibleRow(visibleIndex);
				}
				dataRow = this.GetDataRow(view, handle);
			} while (dataRow != null && dataRow.RowState == DataRowState.Unchanged);

			if (dataRow != null)
			{
				view.FocusedRowHandle = handle;
				view.ClearSelection();
				view.SelectRow(handle);
			}
		}

		/// <summary>
		/// Rebuilds the whole comparison from the loaded data. The finally block updates the label
		/// and rebinds the grids on every path, including early returns and the invalid key
		/// exception.
		/// </summary>
		public void RefreshDiffs()
		{
			this.unableToCompare = false;
			if (this.leftTable != null)
			{
				// Undoes the placeholders, deletions and swapped values of the last compare,
				// returning to the state accepted at load. Moves already accepted by MoveToLeft or
				// MoveToRight stay.
				this.leftTable.RejectChanges();
			}

			if (this.rightTable != null)
			{
				this.rightTable.RejectChanges();
			}

			// The grids are detached while the tables are reworked; UpdateViews binds new views in
			// the finally block.
			this.leftGrid.DataSource = null;
			this.rightGrid.DataSource = null;

			this.statusLabel.Text = null;
			this.primaryKeys.Clear();
			this.commonColumns.Clear();

			try
			{
				if (this.FileALoaded && this.FileBLoaded)
				{
					foreach (DataColumn col in this.rightTable.Columns)
					{
						// The original AllowDBNull is saved only once, so repeated refreshes don't
						// overwrite it with true. Nulls are then allowed so that placeholder rows
						// holding only key values can be added.
						if (!col.ExtendedProperties.Contains("AllowNull"))
						{
							col.ExtendedProperties["AllowNull"] = col.AllowDBNull;
						}
						col.AllowDBNull = true;
					}

					// collect the common columns and any existing primary key
					bool foundPrimaryKey = false;

					var primaryKeyList = new CheckedListBoxControl();
					foreach (DataColumn leftCol in this.leftTable.Columns)
					{
						if (!leftCol.ExtendedProperties.Contains("AllowNull"))
						{
							leftCol.ExtendedProperties["AllowNull"] = leftCol.AllowDBNull;
						}
						leftCol.AllowDBNull = true;

						foreach (DataColumn rightCol in this.rightTable.Columns)
						{
							if (string.Compare(leftCol.ColumnName, rightCol.ColumnName, true) == 0)
							{
								// Names match without regard to case. Types match when they are
								// equal, or when Connection.IsNumericType gives the same answer
								// for both.
								if (leftCol.DataType == rightCol.DataType || Connection.IsNumericType(leftCol.DataType, null) == Connection.IsNumericType(rightCol.DataType, null))
								{
									string lowerName = leftCol.ColumnName.ToLower();
									this.commonColumns.Add(lowerName);
									var isPrimaryKey = this.primaryKeys.Contains(lowerName);
									foundPrimaryKey |= isPrimaryKey;
									primaryKeyList.Items.Add(new CheckedListBoxItem(leftCol.ColumnName, isPrimaryKey));
									break;
								}
							}
						}
					}

					if (primaryKeyList.Items.Count == 0)
					{
						primaryKeyList.Dispose();
						ConfirmationForm.Show(Global.GetString(typeof(GridDiffControl), "No common columns, can't compare grids"));
						this.unableToCompare = true;
						return;
					}

					// didn't find a primary key, default to the 1st column
					if (!foundPrimaryKey)
					{
						primaryKeyList.SetItemChecked(0, true);
					}

					// have the user confirm the primary key
					if (ConfirmationForm.Show(Confirmations.ConfirmNo, ConfirmationButtons.OKCancel, SystemIcons.Question, Global.ApplicationTitle, Global.GetString(typeof(GridDiffControl), "Select the columns to make up the primary key:"), null, primaryKeyList) == DialogResult.OK)
					{
						// determine the primary key to use
						foreach (CheckedListBoxItem item in primaryKeyList.Items)
						{
							if (item.CheckState == CheckState.Checked)
							{
								this.primaryKeys.Add(((string)item.Value).ToLower());
							}
						}

						// The user can clear every box in the dialog and press OK.
						if (this.primaryKeys.Count == 0)
						{
							// no primary key, bail
							ConfirmationForm.Show(Global.GetString(typeof(GridDiffControl), "No primary key specified, can't compare data"));
							this.unableToCompare = true;
							return;
						}

						var pkCols = new string[this.primaryKeys.Count];
						this.primaryKeys.CopyTo(pkCols, 0);
						// Non-key common columns, for example 5 common and 2 key columns gives 3
						// to compare.
						var commonCols = new string[this.commonColumns.Count - this.primaryKeys.Count];
						int index = 0;
						foreach (string pk in this.commonColumns)
						{
							if (!this.primaryKeys.Contains(pk))
							{
								commonCols[index++] = pk;
							}
						}

						// found a primary key, set it on each table
						try
						{
							// Key columns are collected in the order of pkCols, which the row
							// lookups use. A key of the same columns in another order (left by the
							// compare before a swap) counts as unchanged, so it is cleared first.
							// Setting PrimaryKey fails if the chosen columns hold duplicate or null
							// values, and that failure surfaces as the invalid key message.
							var pkCol = new DataColumn[pkCols.Length];
							int pos = 0;
							foreach (DataColumn leftCol in this.leftTable.Columns)
							{
								if (this.primaryKeys.Contains(leftCol.ColumnName.ToLower()))
								{
									pkCol[pos++] = leftCol;
								}
							}
							this.leftTable.PrimaryKey = null;
							this.leftTable.PrimaryKey = pkCol;

							pos = 0;
							pkCol = new DataColumn[pkCols.Length];
							for (int i = 0; i < pkCols.Length; i++)
							{
								// pkCols holds lower-cased names; the DataColumnCollection string
								// indexer falls back to a match that ignores case.
								pkCol[i] = this.rightTable.Columns[pkCols[i]];
							}
							this.rightTable.PrimaryKey = null;
							this.rightTable.PrimaryKey = pkCol;
						}
						catch (Exception ex)
						{
							throw new InformationException(SystemIcons.Error, Global.GetString(typeof(GridDiffControl), "Invalid primary key specified"), ex);
						}

						// compare the data
						var deleteList = new List<DataRow>();
						// Counters restart; unchanged is counted here but is not shown in the
						// label.
						this.added = 0;
						this.removed = 0;
						this.unchanged = 0;
						this.modified = 0;

						// Pass one pairs each left row with its right row by key.
						foreach (DataRow leftRow in this.leftTable.Rows)
						{
							var primaryKey = new object[this.primaryKeys.Count];
							for (int i = 0; i < pkCols.Length; i++)
							{
								primaryKey[i] = leftRow[pkCols[i]];
							}
							// Rows.Find uses the PrimaryKey just set, with values in pkCols order.
							DataRow rightRow = this.rightTable.Rows.Find(primaryKey);

							if (rightRow != null)
							{
								if (!this.CompareRow(commonCols, leftRow, rightRow))
								{
									this.modified++;
								}
								else
								{
									this.unchanged++;
								}
							}
							else
							{
								// A left-only row gets an Added placeholder on the right that
								// holds only its key.
								rightRow = this.rightTable.NewRow();
								for (int i = 0; i < pkCols.Length; i++)
								{
									rightRow[pkCols[i]] = primaryKey[i];
								}
								this.rightTable.Rows.Add(rightRow);
								deleteList.Add(leftRow);
								this.added++;
							}
						}

						// Pass two finds right-only rows. Deletion waits until after this pass, so
						// the placeholders added in pass one still find their left rows and are
						// not taken for right-only rows.
						foreach (DataRow rightRow in this.rightTable.Rows)
						{
							var primaryKey = new object[this.primaryKeys.Count];
							for (int i = 0; i < pkCols.Length; i++)
							{
								primaryKey[i] = rightRow[pkCols[i]];
							}
							DataRow leftRow = this.leftTable.Rows.Find(primaryKey);

							if (leftRow == null)
							{
								leftRow = this.leftTable.NewRow();
								for (int i = 0; i < pkCols.Length; i++)
								{
									leftRow[pkCols[i]] = primaryKey[i];
								}
								this.leftTable.Rows.Add(leftRow);
								deleteList.Add(rightRow);
								this.removed++;
							}
						}

						foreach (DataRow row in deleteList)
						{
							// Rows loaded as Unchanged become Deleted but keep their Original
							// values, so the views can still show them.
							row.Delete();
						}
					}
					else
					{
						// The key was not confirmed: nothing is compared.
						this.unableToCompare = true;
					}
				}
			}
			finally
			{
				this.UpdateLabel();
				this.UpdateViews();
			}
		}

		/// <summary>
		/// Each grid's layout is saved before the swap and given to the other grid, so the columns
		/// follow their data.
		/// </summary>
		public void SwapSides()
		{
			if (this.CanSwapSides)
			{
				string leftFileName = this.cbFileA.Text;
				object leftDataSource = this.leftGrid.DataSource;

				string rightFileName = this.cbFileB.Text;
				object rightDataSource = this.rightGrid.DataSource;

				var leftStream = new MemoryStream();
				this.leftGrid.GridView.SaveLayoutToStream(leftStream);
				leftStream.Seek(0, SeekOrigin.Begin);

				var rightStream = new MemoryStream();
				this.rightGrid.GridView.SaveLayoutToStream(rightStream);
				rightStream.Seek(0, SeekOrigin.Begin);

				// Layouts are restored after the new data source is set.
				this.selectFile(MasterSide.Left, rightFileName);
				this.leftGrid.DataSource = rightDataSource;
				this.leftGrid.GridView.RestoreLayoutFromStream(rightStream);

				this.selectFile(MasterSide.Right, leftFileName);
				this.rightGrid.DataSource = leftDataSource;
				this.rightGrid.GridView.RestoreLayoutFromStream(leftStream);

				DataTable tempData = this.leftTable;
				this.leftTable = this.rightTable;
				this.rightTable = tempData;
				// Left-only rows become right-only after the swap, so those two counters trade
				// places; modified stays the same.
				int tempCount = this.added;
				this.added = this.removed;
				this.removed = tempCount;
				this.UpdateLabel();
			}
		}

		// Private Methods

		private void cbFileA_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			// Buttons[1] is the second editor button added in the designer; the first one opens
			// the combo list.
			if (e.Button == this.cbFileA.Properties.Buttons[1])
			{
				try
				{
					this.openFileDialog.FileName = null;
					if (this.cbFileA.Text.Length > 0)
					{
						// A full path has '\', which is not allowed in a file name, so such a path
						// is used only if its directory exists. ArgumentException from
						// GetDirectoryName is caught below.
						if (this.cbFileA.Text.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 || Directory.Exists(Path.GetDirectoryName((this.cbFileA.Text))))
						{
							this.openFileDialog.FileName = this.cbFileA.Text;
						}
					}
				}
				catch (ArgumentException)
				{
					// ignore any problems generating an initial filename
				}

				this.openFileDialog.InitialDirectory = Global.Settings.FileOpenDirectory;
                this.openFileDialog.Filter = Global.GetString(typeof(GridDiffControl), "Supported files (*.xsd;*.tef)|*.xsd;*.tef");
				if (this.openFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					this.selectFile(MasterSide.Left, this.openFileDialog.FileName);
					this.loadFile(MasterSide.Left, this.openFileDialog.FileName);
					// A single loaded side is shown without a compare.
					if (this.FileALoaded && this.FileBLoaded)
					{
						this.RefreshDiffs();
					}
				}
			}
		}

		private void cbFileB_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			// Same flow as the left combo, for the right side.
			if (e.Button == this.cbFileB.Properties.Buttons[1])
			{
				try
				{
					this.openFileDialog.FileName = null;
					if (this.cbFileB.Text.Length > 0)
					{
						if (this.cbFileB.Text.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 || Directory.Exists(Path.GetDirectoryName((this.cbFileB.Text))))
						{
							this.openFileDialog.FileName = this.cbFileB.Text;
						}
					}
				}
				catch (ArgumentException)
				{
					// ignore any problems generating an initial filename
				}

				this.openFileDialog.InitialDirectory = Global.Settings.FileOpenDirectory;
                this.openFileDialog.Filter = Global.GetString(typeof(GridDiffControl), "Supported files (*.xsd;*.tef)|*.xsd;*.tef");
				if (this.openFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					this.selectFile(MasterSide.Right, this.openFileDialog.FileName);
					this.loadFile(MasterSide.Right, this.openFileDialog.FileName);
					if (this.FileALoaded && this.FileBLoaded)
					{
						this.RefreshDiffs();
					}
				}
			}
		}

		/// <summary>
		/// Compares the Original values of the non-key columns. Where they differ, the two rows
		/// trade values in Current, so each row keeps its own value as Original and the other
		/// side's value as Current. The method returns false when any column differed.
		/// </summary>
		private bool CompareRow(string[] commonCols, DataRow row, DataRow otherRow)
		{
			bool allEqual = true;

			for (int i = 0; i < commonCols.Length; i++)
			{
				// Original is read so that values already swapped in this loop don't affect the
				// result.
				object leftValue = row[commonCols[i], DataRowVersion.Original];
				object rightValue = otherRow[commonCols[i], DataRowVersion.Original];
				if (!(leftValue == null && rightValue == null))
				{
					if (!(leftValue == null) && (leftValue.Equals(rightValue) || NumericEquals(leftValue, rightValue)))
					{
						continue;
					}

					// These writes turn both rows into Modified rows.
					row[commonCols[i]] = rightValue;
					otherRow[commonCols[i]] = leftValue;
					allEqual = false;
				}
			}

			return allEqual;
		}

		/// <summary>
		/// Gives value equality across different numeric types, e.g. Int32 5 and Decimal 5.0 are
		/// equal. Equal type codes already went through Equals, so they return false here.
		/// </summary>
		private static bool NumericEquals(object leftValue, object rightValue)
		{
			TypeCode leftCode = Convert.GetTypeCode(leftValue);
			TypeCode rightCode = Convert.GetTypeCode(rightValue);
			// Codes from SByte to Decimal in the TypeCode enum cover the numeric types; Boolean,
			// Char, DateTime and String fall outside this range.
			if (leftCode == rightCode || leftCode < TypeCode.SByte || leftCode > TypeCode.Decimal || rightCode < TypeCode.SByte || rightCode > TypeCode.Decimal)
			{
				return false;
			}
			try
			{
				return Convert.ToDecimal(leftValue) == Convert.ToDecimal(rightValue);
			}
			catch (OverflowException)
			{
				// Values beyond the decimal range, such as a double of 1e30, are compared as
				// doubles.
				return Convert.ToDouble(leftValue) == Convert.ToDouble(rightValue);
			}
		}

		private DataRow GetDataRow(ToadGridControl grid, int handle)
		{
			return this.GetDataRow(grid.GridView, handle);
		}

		/// <summary>
		/// Returns null for handles with no DataRowView, such as a position past the last row; the
		/// navigation loops rely on this to stop.
		/// </summary>
		private DataRow GetDataRow(ColumnView view, int handle)
		{
			var rowView = (DataRowView)view.GetRow(handle);
			if (rowView != null)
			{
				return rowView.Row;
			}

			return null;
		}

		/// <summary>
		/// Colours cells by the row state that RefreshDiffs set.
		/// </summary>
		private void GridDiffControl_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			var view = (GridView)sender;
			if (view != null)
			{
				DataRow dataRow = this.GetDataRow(view, e.RowHandle);
				if (dataRow != null)
				{
					switch (dataRow.RowState)
					{
						// A placeholder stands for a row the other side has: it is painted in the
						// delete colour with its text blanked, since it holds only key values.
						case DataRowState.Added:
							e.Appearance.BackColor = DelColor;
							e.DisplayText = null;
							return;

						// A row that only this side has, painted in the insert colour.
						case DataRowState.Deleted:
							e.Appearance.BackColor = InsColor;
							return;

						case DataRowState.Modified:
							break;

						default:
							return;
					}

					// Current holds the other side's value, so only cells where it differs from
					// Original are painted, showing this side's Original value.
					object oldValue = dataRow[e.Column.FieldName, DataRowVersion.Original];
					object newValue = dataRow[e.Column.FieldName, DataRowVersion.Current];

					if (!(oldValue == null && newValue == null) && (oldValue == null || !oldValue.Equals(newValue)))
					{
						e.DisplayText = view.GetDisplayTextByColumnValue(e.Column, oldValue);
						e.Appearance.BackColor = ModColor;
					}
				}
			}
		}

		/// <summary>
		/// Focuses the row with the same key in the right grid.
		/// </summary>
		private void leftGrid_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			if (this.leftGrid.GridView.IsValidRowHandle(e.FocusedRowHandle) &&
				this.rightGrid.DataSource != null &&
				this.primaryKeys.Count > 0)
			{
				DataRow row = this.GetDataRow(this.leftGrid, e.FocusedRowHandle);
				var primaryKey = new object[this.primaryKeys.Count];
				// A Deleted row can only be read through Original.
				if (row.RowState == DataRowState.Deleted)
				{
					for (int i = 0; i < this.primaryKeys.Count; i++)
					{
						primaryKey[i] = row[this.primaryKeys[i], DataRowVersion.Original];
					}
				}
				else
				{
					for (int i = 0; i < this.primaryKeys.Count; i++)
					{
						primaryKey[i] = row[this.primaryKeys[i]];
					}
				}
				// Find needs the view sorted on the key columns, which UpdateViews provides.
				int other = ((DataView)this.rightGrid.DataSource).Find(primaryKey);
				if (other >= 0)
				{
					// Detaching the right handler stops the right grid from mirroring the focus
					// back onto the left.
					this.rightGrid.GridView.FocusedRowChanged -= this.rightGrid_FocusedRowChanged;
					int otherHandle = this.rightGrid.GridView.GetRowHandle(other);
					((GridView)this.rightGrid.GridView).MakeRowVisible(otherHandle, false);
					this.rightGrid.GridView.ClearSelection();
					this.rightGrid.GridView.SelectRow(otherHandle);
					this.rightGrid.GridView.FocusedRowHandle = otherHandle;
					this.rightGrid.GridView.FocusedRowChanged += this.rightGrid_FocusedRowChanged;
				}
			}
		}

		/// <summary>
		/// Keeps horizontal scrolling in step; the other grid's handler is detached so it does not
		/// echo back.
		/// </summary>
		private void leftGrid_LeftCoordChanged(object sender, EventArgs e)
		{
			if (this.rightGrid.DataSource != null)
			{
				var view = (GridView)this.rightGrid.GridView;
				view.LeftCoordChanged -= this.rightGrid_RightCoordChanged;
				view.LeftCoord = ((GridView)this.leftGrid.GridView).LeftCoord;
				view.LeftCoordChanged += this.rightGrid_RightCoordChanged;
			}
		}

		private void ColumnsPopulated(object sender, EventArgs e)
		{
			var grid = sender as ToadGridControl;
			if (grid != null)
			{
				// Columns are rebuilt whenever the data source changes, so their colours and key
				// sort order must be applied again each time.
				this.UpdateColumnColors(grid);

				int index = 0;
				// Sorts on the key columns in key order, starting from SortIndex 0.
				foreach (string key in this.primaryKeys)
				{
					GridColumn column = grid.GridView.Columns[key];
					if (column != null)
					{
						column.SortIndex = index++;
					}
				}
			}
		}

		private void UpdateColumnColors(ToadGridControl control)
		{
			if (control != null)
			{
				control.GridView.BeginUpdate();
				foreach (GridColumn column in control.GridView.Columns)
				{
					column.AppearanceCell.Reset();
					// Columns not shared with the other side get the insert colour.
					if (!this.commonColumns.Contains(column.FieldName.ToLower()))
					{
						column.AppearanceCell.BackColor = InsColor;
					}
				}
				control.GridView.EndUpdate();
			}
		}

		private void loadFile(MasterSide side, string fileName)
		{
			try
			{
				var set = new DataSet();
				// .tef files, with the extension matched without regard to case, load through
				// ToadEditorFormat and use the first FastTable among the results. Any other file
				// is read as DataSet XML with DTD processing off and no resolver.
				if (string.Compare(Path.GetExtension(fileName), ".tef", true) == 0)
				{
					List<CommandResult> results;
					string error, message;
					ToadEditorFormat.OpenFile((IConnection)Global.CurrentConnection, null, fileName, out results, out error, out message, null);
					foreach (CommandResult result in results)
					{
						var table = result.Result as FastTable;
						if (table != null)
						{
                            DataTable dataTable = table.GetDataTable(new SystemDatatypeConversion());
							set.Tables.Add(dataTable);
							break;
						}
					}
				}
				else
				{
					var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
					using (XmlReader reader = XmlReader.Create(fileName, settings))
					{
						set.ReadXml(reader);
					}
				}

				if (set.Tables.Count > 0)
				{
					// Accepting makes every loaded row Unchanged, the baseline that the row-state
					// diff and RejectChanges rely on. A file with no tables leaves the side's
					// table as it was.
					set.Tables[0].AcceptChanges();
					if (side == MasterSide.Left)
					{
						this.leftTable = set.Tables[0];
					}
					else
					{
						this.rightTable = set.Tables[0];
					}
				}
			}
			catch (Exception e)
			{
				// Any failure is rethrown as an InformationException carrying only the message.
				throw new InformationException(e.Message);
			}
		}

		private void loadTable(MasterSide side, FastTable table, string desc, IFastConversion conversion)
		{
			try
			{
				if (side == MasterSide.Left)
				{
					// If the conversion throws, the assignment doesn't happen and the side keeps
					// its earlier table; the error goes to NotificationManager instead of being
					// thrown.
					this.leftTable = ToadGridControl.ConvertToDataTable(table, conversion);
					if (this.leftTable != null)
					{
						this.cbFileA.Text = desc;
					}
				}
				else
				{
					this.rightTable = ToadGridControl.ConvertToDataTable(table, conversion);
					if (this.rightTable != null)
					{
						this.cbFileB.Text = desc;
					}
				}
			}
			catch (Exception e)
			{
				NotificationManager.Exception(this, new InformationException(SystemIcons.Information, Global.GetString(typeof(GridDiffControl), "Unable to process data to display in the Diff Viewer"), e));
			}
		}

		/// <summary>
		/// Mirror of leftGrid_FocusedRowChanged, from the right grid to the left.
		/// </summary>
		private void rightGrid_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			if (this.rightGrid.GridView.IsValidRowHandle(e.FocusedRowHandle) &&
				this.leftGrid.DataSource != null &&
				this.primaryKeys.Count > 0)
			{
				DataRow row = this.GetDataRow(this.rightGrid, e.FocusedRowHandle);
				var primaryKey = new object[this.primaryKeys.Count];
				if (row.RowState == DataRowState.Deleted)
				{
					for (int i = 0; i < this.primaryKeys.Count; i++)
					{
						primaryKey[i] = row[this.primaryKeys[i], DataRowVersion.Original];
					}
				}
				else
				{
					for (int i = 0; i < this.primaryKeys.Count; i++)
					{
						primaryKey[i] = row[this.primaryKeys[i]];
					}
				}
				int other = ((DataView)this.leftGrid.DataSource).Find(primaryKey);
				if (other >= 0)
				{
					this.leftGrid.GridView.FocusedRowChanged -= this.leftGrid_FocusedRowChanged;
					int otherHandle = this.leftGrid.GridView.GetRowHandle(other);
					((GridView)this.leftGrid.GridView).MakeRowVisible(otherHandle, false);
					this.leftGrid.GridView.ClearSelection();
					this.leftGrid.GridView.SelectRow(otherHandle);
					this.leftGrid.GridView.FocusedRowHandle = otherHandle;
					this.leftGrid.GridView.FocusedRowChanged += this.leftGrid_FocusedRowChanged;
				}
			}
		}

		/// <summary>
		/// Mirror of leftGrid_LeftCoordChanged.
		/// </summary>
		private void rightGrid_RightCoordChanged(object sender, EventArgs e)
		{
			if (this.leftGrid.DataSource != null)
			{
				var view = (GridView)this.leftGrid.GridView;
				view.LeftCoordChanged -= this.leftGrid_LeftCoordChanged;
				view.LeftCoord = ((GridView)this.rightGrid.GridView).LeftCoord;
				view.LeftCoordChanged += this.leftGrid_LeftCoordChanged;
			}
		}

		private void selectFile(MasterSide side, string fileName)
		{
			// Empty names are shown but are not added to the recent list.
			if (side == MasterSide.Left)
			{
				if (fileName.Length > 0)
				{
					this.recentFilesA.Add(fileName);
				}
				this.cbFileA.Text = fileName;
			}
			else
			{
				if (fileName.Length > 0)
				{
					this.recentFilesB.Add(fileName);
				}
				this.cbFileB.Text = fileName;
			}
		}

		private void UpdateLabel()
		{
			// Only shown after a compare that ran with both sides loaded.
			if (this.FileALoaded && this.FileBLoaded && !this.unableToCompare)
			{
				this.statusLabel.Text = Global.GetString(typeof(GridDiffControl), "{0} rows only on left, {1} rows only on right, {2} rows modified", added, removed, modified);
			}
			else
			{
				this.statusLabel.Text = null;
			}
		}

		/// <summary>
		/// Builds a DataView for each loaded table. Each view is sorted by the key columns, e.g.
		/// "[id], [code]", which DataView.Find needs. It shows every changed row, plus the
		/// unchanged rows when ShowUnchanged is on.
		/// </summary>
		private void UpdateViews()
		{
			var builder = new StringBuilder();

			foreach (string pk in this.primaryKeys)
			{
				if (builder.Length > 0)
				{
					builder.Append(", ");
				}
                builder.Append("[");
                builder.Append(Global.PrepareForSelectParameter(pk));
                builder.Append("]");
			}

			string primaryKey = builder.Length > 0 ? builder.ToString() : null;

			// ModifiedCurrent puts each modified row in once; CustomDrawCell shows its Original
			// values where they differ.
			DataViewRowState rowState = DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent;
			if (this.showUnchanged)
			{
				rowState |= DataViewRowState.Unchanged;
			}

			if (this.leftTable != null)
			{
				this.leftGrid.DataSource = new DataView(this.leftTable, null, primaryKey, rowState);
			}
			if (this.rightTable != null)
			{
				this.rightGrid.DataSource = new DataView(this.rightTable, null, primaryKey, rowState);
			}
		}

		// Move Methods

		private void resetPanelPercent()
		{
			// Example: a 440-pixel left panel in a 1000-pixel control gives 0.44.
			this.leftPercent = (double)this.pnlLeft.Width / (double)this.Width;
		}

		private void resizePanelsPercent()
		{
			// Example: a width of 1000 at 0.44 gives a 440-pixel left panel.
			this.pnlLeft.Width = (int)(this.Width * this.leftPercent);
		}

		private void resizePanelsSame()
		{
			// Example: a width of 1000 and a 40-pixel center panel give 480 for the left panel,
			// and the percentage is then set to 0.48.
			this.pnlLeft.Width = (this.Width - this.pnlCenter.Width) / 2;
			this.resetPanelPercent();
		}

        private void DiffControl_Resize(object sender, EventArgs e)
        {
            this.resizePanelsPercent();
            this.pnlCenter.Invalidate();
        }

        // Panel Center Events

        private void pnlCenter_MouseDown(object sender, MouseEventArgs e)
        {
            // A drag starts only on a left-button press inside the splitter image; the timer then
            // applies the movement.
            if (this.rectSplitterImage.Contains(e.X, e.Y) && e.Button == MouseButtons.Left)
            {
                splitting = true;
                Cursor = Cursors.SizeWE;
                xStartPos = e.X;
                splitTimer.Enabled = true;
            }            
        }

        private void pnlCenter_MouseUp(object sender, MouseEventArgs e)
        {
            splitting = false;
            Cursor = Cursors.Default;
            splitTimer.Enabled = false;
            // One last tick applies the final mouse position before the new percentage is saved.
            splitTimer_Tick(null, null);
            resetPanelPercent();
        }

        private void pnlCenter_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.rectSplitterImage.Contains(e.X, e.Y))
            {
                this.pnlCenter.Cursor = Cursors.SizeWE;
            }
            else
            {
                this.pnlCenter.Cursor = Cursors.Default;
            }

            // Only the position is stored here; splitTimer_Tick does the resizing.
            if (splitting)
            {
                xPos = e.X;
            }
        }

        private void splitTimer_Tick(object sender, EventArgs e)
        {
            // Adds the offset between the latest mouse x and the grab x, e.g. a grab at 20 and a
            // mouse at 30 widen the left panel by 10 pixels.
            this.pnlLeft.Width = this.pnlLeft.Width + xPos - xStartPos;
            this.pnlCenter.Invalidate();
        }

        private void pnlInsLegend_Click(object sender, EventArgs e)
        {
			var dlg = new DiffStyleDialog("Inserted Line", InsColor, DefaultInsColor);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                InsColor = dlg.Color;
				// InsColor also colours the unshared columns, so those must be coloured again; the
				// other legend colours are only used when painting.
				this.UpdateColumnColors(this.leftGrid);
				this.UpdateColumnColors(this.rightGrid);
                this.pnlInsLegend.Invalidate();
                this.leftGrid.Invalidate();
                this.rightGrid.Invalidate();
            }
        }

        private void pnlDelLegend_Click(object sender, EventArgs e)
        {
			var dlg = new DiffStyleDialog("Deleted Line", DelColor, DefaultDelColor);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                DelColor = dlg.Color;
                this.pnlDelLegend.Invalidate();
                this.leftGrid.Invalidate();
                this.rightGrid.Invalidate();
            }
        }

        private void pnlModLegend_Click(object sender, EventArgs e)
        {
			var dlg = new DiffStyleDialog("Modified Line", ModColor, DefaultModColor);
            if (dlg.ShowDialog() == DialogResult.OK) 
            {
                ModColor = dlg.Color;
                this.pnlModLegend.Invalidate();
                this.leftGrid.Invalidate();
                this.rightGrid.Invalidate();
            }
        }

        /// <summary>
        /// Draws the splitter image, then draws the dots image below the header while the header
        /// strip is left out of the clip.
        /// </summary>
        private void pnlCenter_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawImage(DiffImages.Images[0], ptSplitterImage);

            Rectangle rect = this.pnlCenter.ClientRectangle;
            rect.Y = rect.Y + this.pnlLeftHeader.Height;

            e.Graphics.ExcludeClip(new Rectangle(0, 0, rect.Width, this.pnlLeftHeader.Height));
            e.Graphics.DrawImage(DiffImages.Images[1], 16, rect.Y + 8);			
        }

        /// <summary>
        /// Each legend takes its current colour when painted, so Invalidate after a colour change
        /// is enough to update it.
        /// </summary>
        private void pnlInsLegend_Paint(object sender, PaintEventArgs e)
        {
            this.pnlInsLegend.BackColor = InsColor;
            e.Graphics.DrawImage(DiffImages.Images["InsLegend"], 1, 1);
        }

        private void pnlDelLegend_Paint(object sender, PaintEventArgs e)
        {
            this.pnlDelLegend.BackColor = DelColor;
            e.Graphics.DrawImage(DiffImages.Images["DelLegend"], 1, 1);
        }

        private void pnlModLegend_Paint(object sender, PaintEventArgs e)
        {
            this.pnlModLegend.BackColor = ModColor;
            e.Graphics.DrawImage(DiffImages.Images["ModLegend"], 1, 1);
        }

		#endregion Methods 

		#region Enums (1) 

		/// <summary>
		/// Selects which table, combo and recent list a load or file pick goes to.
		/// </summary>
		private enum MasterSide
		{
			Left,
			Right
		};

		#endregion Enums 
	}
}
