/*
 * Keeps the ColumnAttribute list of one TableObject and exposes it for data binding through
 * IListSource. Public Add and Remove first ask the table through OnColumnAttributesChanging, which
 * may cancel. They then change the list, raise OnColumnAttributesChanged and call Update. The
 * internal inner methods change the list and the attribute's table link without raising any
 * events. Attributes are disposed when removed or cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
    public sealed class ColumnAttributeCollection : ReadOnlyCollectionBase, IListSource
    {
        private TableObject m_table;

        internal ColumnAttributeCollection(TableObject table)
        {
            m_table = table;
        }

        public TableObject Table
        {
            get { return m_table; }
        }

		public ColumnAttribute this[int index]
		{
			get { return (ColumnAttribute) InnerList[index]; }
		}

		/// <summary>
		/// Trims the name and compares it case-insensitively under the current culture. The first
		/// match wins, and null is returned when none is found.
		/// </summary>
		public ColumnAttribute this[string name]
		{
			get
			{
				name = name.Trim();
				foreach (ColumnAttribute attribute in InnerList)
				{
					if (attribute.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase))
					{
						return attribute;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Returns null when the attribute is refused, either as a duplicate or by a cancelled
		/// changing event.
		/// </summary>
		public ColumnAttribute Add(string name)
		{
			ColumnAttribute attribute = new ColumnAttribute(name);
			return Add(attribute) ? attribute : null;
		}

		/// <summary>
		/// The table link is set before the changing event, so handlers see the attribute attached,
		/// and it is undone when the event is cancelled.
		/// </summary>
		public bool Add(ColumnAttribute attribute)
		{
			if (InnerList.Contains(attribute))
			{
				return false;
			}

			attribute.setTable(m_table);

			CollectionChangingEventArgs ce = new CollectionChangingEventArgs(CollectionChangeAction.Add, attribute);
			m_table.OnColumnAttributesChanging(ce);
			if (ce.Cancel)
			{
				attribute.setTable(null);
				return false;
			}

			innerAdd(attribute);
			m_table.OnColumnAttributesChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, attribute));
			m_table.Update();
			return true;
		}

		/// <summary>
		/// The attribute is disposed only after the changed event and Update have run.
		/// </summary>
		public bool Remove(ColumnAttribute attribute)
		{
			if (!InnerList.Contains(attribute))
			{
				return false;
			}

			CollectionChangingEventArgs ce = new CollectionChangingEventArgs(CollectionChangeAction.Remove, attribute);
			m_table.OnColumnAttributesChanging(ce);
			if (ce.Cancel)
			{
				return false;
			}

			innerRemove(attribute);
			m_table.OnColumnAttributesChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, attribute));
			m_table.Update();
			attribute.Dispose();
			return true;
		}

		/// <summary>
		/// An out-of-range index throws from InnerList.
		/// </summary>
		public bool RemoveAt(int index)
		{
			return Remove(this.InnerList[index] as ColumnAttribute);
		}

		/// <summary>
		/// Raises no changing or changed events, so it cannot be cancelled, and it disposes every
		/// attribute. An empty collection skips Update.
		/// </summary>
		public void Clear()
		{
			if (InnerList.Count == 0)
			{
				return;
			}

			innerClear();
			m_table.Update();
		}

		public int IndexOf(ColumnAttribute attribute)
		{
			return InnerList.IndexOf(attribute);
		}

		public bool Contains(ColumnAttribute attribute)
		{
			return InnerList.Contains(attribute);
		}

		public ColumnAttribute[] ToArray()
		{
			return (ColumnAttribute[])InnerList.ToArray(typeof(ColumnAttribute));
		}

		internal void innerAdd(ColumnAttribute attribute)
		{
			InnerList.Add(attribute);
			attribute.setTable(m_table);
		}

		internal void innerRemove(ColumnAttribute attribute)
		{
			attribute.setTable(null);
			InnerList.Remove(attribute);
		}

		internal void innerClear()
		{
			foreach (ColumnAttribute attribute in InnerList)
			{
				attribute.setTable(null);
				attribute.Dispose();
			}
			InnerList.Clear();
		}

		#region IListSource Members

		/// <summary>
		/// Returns the live inner list, so bound clients see later changes.
		/// </summary>
		public IList GetList()
		{
			return InnerList;
		}

		public bool ContainsListCollection
		{
			get { return true; }
		}

		#endregion
	}
}
