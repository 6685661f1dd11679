/*
 * Carries the data for the start of a drag from a grid: the dragged rows as object arrays, the
 * column, whether whole rows are dragged, and the separator, quoting and escape strings used to
 * render them as text. The constructor and AddRow both turn a DataRowView into its row's ItemArray
 * and accept plain object arrays, dropping anything else. The separator getters fall back to
 * defaults when no value was set. Setting QuotingString also fills EscapeString if it is still
 * unset.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;

namespace Quest.Toad.Grid
{
	public sealed class GridDragStartEventArgs : EventArgs
	{
		private List<object[]> rows = new List<object[]>();
		private IDataObject dragObject;
		private int column;
		private bool entireRow;
		private string rowSeparator;
		private string columnSeparator;
		private string quotingString;
		private string escapeString;

	
		
		/// <summary>
		/// Each entry of the passed array is replaced in place by its converted form, so the
		/// caller's array changes too; entries that are neither DataRowView nor object[] become
		/// null and are skipped below.
		/// </summary>
		internal GridDragStartEventArgs(object[] rows, int column, bool entireRow)
		{
			for (int i = 0; i < rows.Length; i++)
			{
				DataRowView rowView = rows[i] as DataRowView;

				if (rowView != null)
				{
				    rows[i] = rowView.Row.ItemArray;
				}
			    else
				{
				    rows[i] = rows[i] as object[];
				}
			}

		    this.rows.Clear();

		    foreach (object[] r in rows)
			{
				if (r != null)
				{
                    this.rows.Add(r);
				}
			}

			this.entireRow = entireRow;
			this.column = column;
		}
		
		public List<object[]> Rows
		{
			get { return rows; }
			set { rows = value; }
		}

		public int Column
		{
			get { return column; }
			set { column = value; }
		}	
		
		public bool EntireRow
		{
			get { return entireRow; }
			set { entireRow = value; }
		}
		
		public IDataObject DragObject
		{
			get { return dragObject; }
			set { dragObject = value; }
		}

		public string RowSeparator
		{
			get
			{
				if (rowSeparator != null)
				{
                    return rowSeparator;
				}
				// With no separator set, whole-row drags put a newline between rows and
				// single-cell drags put a space.
				if (entireRow)
				{
                    return "\n";
				}
                return " ";
			}
			set { rowSeparator = value; }
		}

		public string ColumnSeparator
		{
			get
			{
				if (columnSeparator != null)
				{
                    return columnSeparator;
				}
                return " ";
			}
			set { columnSeparator = value; }
		}
		
		public string QuotingString
		{
			get { return quotingString; }
			set
			{
				quotingString = value;
				// EscapeString is filled only while it is still null; setting EscapeString
				// afterwards keeps that value instead.
				if (escapeString == null)
				{
					escapeString = quotingString;
				}
			}
		}

		public string EscapeString
		{
			get { return escapeString; }
			set { escapeString = value; }
		}

		public void AddRow(object row)
		{
		    DataRowView rowView = row as DataRowView;
		    if (rowView != null)
		    {
		        rows.Add(rowView.Row.ItemArray);
                return;
		    }
            object[] rowObj = row as object[];
            if (rowObj != null)
            {
                rows.Add(rowObj);
            }
		}
	}
}
