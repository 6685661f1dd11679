/*
 * Keeps the diagram's boxes that are not tables, and binds each box to the diagram while it is
 * listed. Add asks the diagram's changing handlers first. It then binds and places the box through
 * innerAdd, adds its frame, reports the change and refreshes. Remove asks likewise, then unlinks
 * the box from its column, drops its frame and diagram, reports and disposes it. In load mode the
 * events and the refresh are skipped, and so is the frame on Add.
 */
using System;
using System.ComponentModel;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// The diagram's boxes other than tables (subqueries and clauses); outside load mode, adds and
	/// removes are offered to the diagram's listeners first and reported after.
	/// </summary>
	public sealed class DiagramObjectCollection : System.Collections.ReadOnlyCollectionBase
	{
		private readonly DiagramControl m_diagram;

		internal DiagramObjectCollection(DiagramControl diagram)
		{
			m_diagram = diagram;
		}

		public object this[int index]
		{
			get { return InnerList[index]; }
		}

		/// <summary>
		/// Returns false for a box already listed, or for one a changing handler cancels; in load
		/// mode no frame is added and no event is raised.
		/// </summary>
		public bool Add(SubQueryObject item)
		{
			if (InnerList.Contains(item))
				return false;
			if (!m_diagram.IsLoadMode)
			{
				CollectionChangingEventArgs e = new CollectionChangingEventArgs(CollectionChangeAction.Add, item);
				m_diagram.OnObjectsChanging(e);
				if (e.Cancel)
					return false;
			}
			// The box is bound and placed before its frame is created and added below, so the
			// frame starts at the final location.
			innerAdd(item);
			if (!m_diagram.IsLoadMode)
			{
				m_diagram.addControl(item.GetContainer());
				m_diagram.OnObjectsChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, item));
				m_diagram.RefreshView();
			}
			return true;
		}

		/// <summary>
		/// A removed subquery is also dropped from its column and disposed.
		/// </summary>
		public bool Remove(SubQueryObject item)
		{
			if (!InnerList.Contains(item))
				return false;
			if (!m_diagram.IsLoadMode)
			{
				CollectionChangingEventArgs e = new CollectionChangingEventArgs(CollectionChangeAction.Remove, item);
				m_diagram.OnObjectsChanging(e);
				if (e.Cancel)
					return false;
			}
			// From here the removal runs in load mode too: the box leaves its column's list
			// through innerRemove, which raises nothing, and loses its frame and its diagram.
			InnerList.Remove(item);
			if (item.LinkColumn != null)
				item.LinkColumn.SubQueries.innerRemove(item);
			m_diagram.removeControl(item.GetContainer());
			item.SetDiagram(null);
			if (!m_diagram.IsLoadMode)
			{
				m_diagram.OnObjectsChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, item));
				m_diagram.testActiveObject();
				m_diagram.RefreshView();
			}
			// Disposed last, after the Changed handlers have seen the box.
			item.Dispose();
			return true;
		}

		public bool Contains(object item)
		{
			return InnerList.Contains(item);
		}

		/// <summary>
		/// Raises no events and does not touch the columns' lists; each box is detached and
		/// disposed.
		/// </summary>
		public void Clear()
		{
			foreach (SubQueryObject item in InnerList)
			{
				item.SetDiagram(null);
				item.Dispose();
			}
			InnerList.Clear();
		}

		/// <summary>
		/// Binds the box without events or a duplicate check. A box with no location gets one from
		/// the diagram's GetLocation, which is passed the size and half the size; for example, 160
		/// x 80 gives the point (80, 40).
		/// </summary>
		internal void innerAdd(SubQueryObject item)
		{
			item.SetDiagram(m_diagram);
			InnerList.Add(item);
			if (item.Location.IsEmpty)
				item.Location = m_diagram.GetLocation(item.Size, new System.Drawing.Point(item.Size.Width / 2, item.Size.Height / 2));
		}
	}
}
