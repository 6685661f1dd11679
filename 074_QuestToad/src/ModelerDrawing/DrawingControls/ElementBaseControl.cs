using System;
using System.Windows.Forms;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// Base of the controls that show a table's columns inside its frame on the diagram.
	/// </summary>
	public class ElementBaseControl : UserControl
	{
		private TableObject m_table;
		private bool m_showColumnDetails;

		public TableObject Table
		{
			get { return m_table; }
		}

		public DiagramControl Diagram
		{
			get { return m_table == null ? null : m_table.Diagram; }
		}

		/// <summary>
		/// Shows the sort, filter and group marks beside the columns.
		/// </summary>
		public bool ShowColumnDetails
		{
			get { return m_showColumnDetails; }
			set { m_showColumnDetails = value; Invalidate(true); }
		}

		/// <summary>
		/// The column selected in the list, if any.
		/// </summary>
		public virtual ColumnObject ActiveColumn
		{
			get { return null; }
		}

		internal void SetTable(TableObject table)
		{
			m_table = table;
			RefreshView();
		}

		/// <summary>
		/// The Y of a column's row within this control, where relation lines end.
		/// </summary>
		public virtual int GetColumnTop(ColumnObject column)
		{
			return 0;
		}

		/// <summary>
		/// Fills the list again from the table's columns.
		/// </summary>
		public virtual void RefreshView()
		{
			Invalidate(true);
		}

		/// <summary>
		/// Shows a change of the table or its columns; the list is filled again only when columns
		/// were added or removed.
		/// </summary>
		public virtual void UpdateView()
		{
			Invalidate(true);
		}
	}
}
