/*
 * Holds the relations of one diagram and binds each to it, so that a relation's own changes reach
 * the diagram's RelationsChanged event. Add and Remove raise a changing event that can cancel
 * them, change the list, then raise the changed event and refresh; in load mode the events and the
 * refresh are skipped. The lookups compare columns by reference: one Find matches a single pair in
 * either direction, the other matches whole ordered pair lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// Relation list of one diagram; outside load mode, adds and removes are offered to the
	/// diagram's listeners first and reported after.
	/// </summary>
	public sealed class RelationObjectCollection : System.Collections.ReadOnlyCollectionBase
	{
		private DiagramControl m_diagram;

		internal RelationObjectCollection(DiagramControl diagram)
		{
			m_diagram = diagram;
		}

		public RelationObject this[int index]
		{
			get { return (RelationObject)InnerList[index]; }
		}

		public bool Add(RelationObject relation)
		{
			// Returns false for a relation already listed, or for one a changing handler cancels.
			if (InnerList.Contains(relation))
				return false;
			if (!m_diagram.IsLoadMode)
			{
				CollectionChangingEventArgs e = new CollectionChangingEventArgs(CollectionChangeAction.Add, relation);
				m_diagram.OnRelationsChanging(e);
				if (e.Cancel)
					return false;
			}
			// Bound before it is listed, so the relation's later changes are reported to this
			// diagram.
			relation.SetDiagram(m_diagram);
			InnerList.Add(relation);
			if (!m_diagram.IsLoadMode)
			{
				m_diagram.OnRelationsChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, relation));
				m_diagram.RefreshView();
			}
			return true;
		}

		public bool Remove(RelationObject relation)
		{
			if (!InnerList.Contains(relation))
				return false;
			if (!m_diagram.IsLoadMode)
			{
				CollectionChangingEventArgs e = new CollectionChangingEventArgs(CollectionChangeAction.Remove, relation);
				m_diagram.OnRelationsChanging(e);
				if (e.Cancel)
					return false;
			}
			// In load mode the relation is still removed and disposed, just without events.
			InnerList.Remove(relation);
			if (!m_diagram.IsLoadMode)
			{
				m_diagram.OnRelationsChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, relation));
				m_diagram.testActiveObject();
				m_diagram.RefreshView();
			}
			// Disposed after the Changed handlers ran, so they still see its diagram.
			relation.Dispose();
			return true;
		}

		public void Clear()
		{
			// An empty list raises nothing. Otherwise no changing event is raised, so Clear cannot
			// be cancelled, and a single Refresh event with no element stands for all the
			// removals.
			if (InnerList.Count == 0)
				return;
			foreach (RelationObject relation in InnerList)
				relation.Dispose();
			InnerList.Clear();
			if (!m_diagram.IsLoadMode)
			{
				m_diagram.OnRelationsChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
				m_diagram.testActiveObject();
				m_diagram.RefreshView();
			}
		}

		public bool Contains(RelationObject relation)
		{
			return InnerList.Contains(relation);
		}

		public RelationObject[] ToArray()
		{
			return (RelationObject[])InnerList.ToArray(typeof(RelationObject));
		}

		public List<RelationObject> GetTableRelations(TableObject table)
		{
			List<RelationObject> result = new List<RelationObject>();
			foreach (RelationObject relation in InnerList)
			{
				// A relation between a table and itself is listed once.
				if (relation.Table1 == table || relation.Table2 == table)
					result.Add(relation);
			}
			return result;
		}

		/// <summary>
		/// The relation with a line between the two columns, in either direction.
		/// </summary>
		public RelationObject Find(ColumnObject column1, ColumnObject column2)
		{
			// The first relation in list order wins.
			foreach (RelationObject relation in InnerList)
			{
				if (relation.Joins(column1, column2))
					return relation;
			}
			return null;
		}

		/// <summary>
		/// The relation that joins exactly these column pairs, in this direction.
		/// </summary>
		public RelationObject Find(List<ColumnObject> columns1, List<ColumnObject> columns2)
		{
			foreach (RelationObject relation in InnerList)
			{
				// Positions must match: a relation over (a, b) to (x, y) is not found by (b, a) to
				// (y, x). With two empty lists, the first relation without lines matches.
				if (relation.Columns1.Count == columns1.Count && relation.Columns2.Count == columns2.Count)
				{
					bool same = true;
					for (int i = 0; i < columns1.Count && same; i++)
					{
						same = relation.Columns1[i] == columns1[i] && relation.Columns2[i] == columns2[i];
					}
					if (same)
						return relation;
				}
			}
			return null;
		}

		/// <summary>
		/// Loading path: no duplicate check and no events.
		/// </summary>
		internal void innerAdd(RelationObject relation)
		{
			relation.SetDiagram(m_diagram);
			InnerList.Add(relation);
		}
	}
}
