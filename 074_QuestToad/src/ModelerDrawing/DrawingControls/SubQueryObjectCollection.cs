/*
 * Keeps the subquery list of one column and sets each subquery's LinkColumn. Add and Remove also
 * add the subquery to, or remove it from, the diagram of the column's table. innerAdd and
 * innerRemove only touch this list; they serve loading and the diagram side.
 */
using System;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// The subqueries linked to one column; each is also one of the diagram's objects while the
	/// column's table is on a diagram.
	/// </summary>
	public sealed class SubQueryObjectCollection : System.Collections.ReadOnlyCollectionBase
	{
		private readonly ColumnObject m_column;

		internal SubQueryObjectCollection(ColumnObject column)
		{
			m_column = column;
		}

		public SubQueryObject this[int index]
		{
			get { return (SubQueryObject)InnerList[index]; }
		}

		public void Add(SubQueryObject subQuery)
		{
			if (InnerList.Contains(subQuery))
				return;
			InnerList.Add(subQuery);
			subQuery.LinkColumn = m_column;
			// The subquery becomes a diagram object only when the column's table is on a diagram.
			DiagramControl diagram = m_column.Table == null ? null : m_column.Table.Diagram;
			if (diagram != null)
				diagram.Objects.Add(subQuery);
		}

		public void Remove(SubQueryObject subQuery)
		{
			if (!InnerList.Contains(subQuery))
				return;
			InnerList.Remove(subQuery);
			// LinkColumn is cleared first, so the diagram's Remove does not call back into this
			// list; that Remove also disposes the subquery.
			subQuery.LinkColumn = null;
			if (subQuery.Diagram != null)
				subQuery.Diagram.Objects.Remove(subQuery);
		}

		public SubQueryObject Find(string name)
		{
			foreach (SubQueryObject subQuery in InnerList)
			{
				// Names compare case-insensitively, and the first match wins.
				if (string.Compare(subQuery.Name, name, true) == 0)
					return subQuery;
			}
			return null;
		}

		internal void innerAdd(SubQueryObject subQuery)
		{
			if (!InnerList.Contains(subQuery))
				InnerList.Add(subQuery);
		}

		internal void innerRemove(SubQueryObject subQuery)
		{
			InnerList.Remove(subQuery);
		}

		internal void Clear()
		{
			// Iterates over a copy because Remove changes InnerList.
			foreach (SubQueryObject subQuery in InnerList.ToArray())
				Remove(subQuery);
		}
	}
}
