using System;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// What a column dragged out of a diagram table carries: dropped on a column of another table
	/// it joins the two, dropped on the query grid it adds the column.
	/// </summary>
	public class DragDropData
	{
		private readonly ColumnObject m_column;

		public DragDropData(ColumnObject column)
		{
			m_column = column;
		}

		public ColumnObject Column
		{
			get { return m_column; }
		}
	}
}
