/*
 * Holds a diagram's tables in a list that outside code changes only through these methods, each of
 * which routes the change through the diagram. Add gives a table its managed control, raises the
 * cancellable TablesChanging, stores and links the table, then adds its container control, raises
 * TablesChanged and refreshes the view. Remove mirrors that path and disposes the table. In load
 * mode the events, control handling and refreshes are skipped, so adds and removes cannot be
 * cancelled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using Quest.Toad.Trl;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	public sealed class TableObjectCollection: System.Collections.ReadOnlyCollectionBase
	{
		private DiagramControl m_diagram;

		internal TableObjectCollection(DiagramControl diagram)
		{
			m_diagram = diagram;
		}

		public DiagramControl Diagram
		{
			get
			{
				return this.m_diagram;
			}
		}

		public TableObject this[int index]
		{
			get
			{
				return (TableObject)this.InnerList[index];
			}
		}

		public bool Add(TableObject table)
		{
			// A table already present is refused with no events.
			if (this.InnerList.Contains(table))
			{
				return false;
			}

			// A Tag implementing ITrlTypeExtended sets column-category support here, before the
			// control type is chosen from it.
			if (table.Tag != null)
			{
				ITrlTypeExtended tagSource = table.Tag as ITrlTypeExtended;
				if (tagSource != null)
				{
					table.SupportColumnsCategories = tagSource.SupportsColumnCategories;
				}
			}

			if (table.ManagedControl == null)
			{
				// A control is created only for tables without one: the tree-view variant for
				// category tables, else the diagram's DefaultTableControl type, which needs a
				// parameterless constructor and must derive from ElementBaseControl or the cast
				// throws.
				if (table.SupportColumnsCategories)
				{
					table.ManagedControl = (ElementBaseControl)Activator.CreateInstance(typeof(Quest.Toad.ModelerDrawing.Controls.DefaultTableControlWithTreeView));
				}
				else
				{
					table.ManagedControl = (ElementBaseControl)Activator.CreateInstance(this.m_diagram.DefaultTableControl);
				}
			}

			if (!this.Diagram.IsLoadMode)
			{
				CollectionChangingEventArgs e = new CollectionChangingEventArgs(CollectionChangeAction.Add, table);

				this.m_diagram.OnTablesChanging(e);

				if (e.Cancel)
				{
					return false;
				}
			}

			// The table is listed and linked to the diagram before its container joins the
			// diagram's controls.
			this.innerAdd(table);

			if (!this.Diagram.IsLoadMode)
			{
				this.m_diagram.addControl(table.GetContainer());
				table.BringToFront();

				this.m_diagram.OnTablesChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, table));
				this.m_diagram.RefreshView();
			}

			return true;
		}

		public TableObject Add(string name)
		{
			return this.Add(name, new ColumnObject[0], null);
		}

		public TableObject Add(string name, ColumnObject[] columns)
		{
			return this.Add(name, columns, null);
		}

		/// <summary>
		/// A supplied control replaces the default choice; null is returned when the add is
		/// refused, such as by a TablesChanging handler setting Cancel.
		/// </summary>
		public TableObject Add(string name, ColumnObject[] columns, ElementBaseControl control)
		{
			TableObject table = new TableObject(name, columns);
			if (control != null)
			{
				table.ManagedControl = control;
			}

			if (this.Add(table))
			{
				return table;
			}
			else
			{
				return null;
			}
		}

		public bool Remove(TableObject table)
		{
			if (!this.InnerList.Contains(table))
			{
				return false;
			}

			if (!this.Diagram.IsLoadMode)
			{
				CollectionChangingEventArgs e = new CollectionChangingEventArgs(CollectionChangeAction.Remove, table);

				this.m_diagram.OnTablesChanging(e);

				if (e.Cancel)
				{
					return false;
				}
			}

			this.innerRemove(table);

			if (!this.Diagram.IsLoadMode)
			{
				this.m_diagram.removeControl(table.GetContainer());

				this.m_diagram.OnTablesChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, table));
				this.m_diagram.testActiveObject();

				this.m_diagram.RefreshView();
			}

			// The table is disposed in every mode once removed, so callers must not reuse it.
			table.Dispose();

			return true;
		}

		public bool RemoveAt(int index)
		{
			return this.Remove(this.InnerList[index] as TableObject);
		}

		public void Clear()
		{
			// Relations are cleared on every call, even with no tables. Clearing raises no
			// TablesChanging, so it cannot be cancelled, and reports one Refresh change with no
			// element.
			this.m_diagram.Relations.Clear();

			if (this.InnerList.Count > 0)
			{
				this.innerClear();

				if (!this.Diagram.IsLoadMode)
				{
					this.m_diagram.clearControls();
					this.m_diagram.OnTablesChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
				}
			}

			if (!this.Diagram.IsLoadMode)
			{
				this.m_diagram.testActiveObject();
				this.m_diagram.RefreshView();
			}
		}

		public int IndexOf(TableObject table)
		{
			return this.InnerList.IndexOf(table);
		}

		public bool Contains(TableObject table)
		{
			return this.InnerList.Contains(table);
		}

		public TableObject[] ToArray()
		{
			return (TableObject[])this.InnerList.ToArray(typeof(TableObject));
		}

		public TableObject Find(Guid id)
		{
			foreach (TableObject table in this.InnerList)
			{
				if (table.ID == id)
				{
					return table;
				}
			}
			return null;
		}

		/// <summary>
		/// This and the following lookups scan in list order and return the first match or null,
		/// comparing names and aliases ignoring case; the two-argument form needs both to match.
		/// </summary>
		public TableObject Find(string name)
		{
			foreach (TableObject table in this.InnerList)
			{
				if (string.Compare(table.Name, name, true) == 0)
				{
					return table;
				}
			}
			return null;
		}

		public TableObject Find(string name, string alias)
		{
			foreach (TableObject table in this.InnerList)
			{
				if (string.Compare(table.Name, name, true) == 0 && string.Compare(table.Alias, alias, true) == 0)
				{
					return table;
				}
			}
			return null;
		}

		public TableObject FindByAlias(string alias)
		{
			foreach (TableObject table in this.InnerList)
			{
				if (string.Compare(table.Alias, alias, true) == 0)
				{
					return table;
				}
			}
			return null;
		}

		internal void innerAdd(TableObject table)
		{
			table.SetDiagram(this.m_diagram);
			this.InnerList.Add(table);

			// A table still at Point.Empty gets a position from the diagram, computed from the
			// list that already includes it.
			if (table.Location.Equals(Point.Empty))
			{
				table.Location = table.Diagram.GetNextLocation(this.InnerList);
			}
		}

		internal void innerRemove(TableObject table)
		{
			table.SetDiagram(null);
			this.InnerList.Remove(table);
		}

		internal void innerClear()
		{
			foreach (TableObject table in this.InnerList)
			{
				// remove relations ... prostě nemá cenu
				// zbytečné problémy, protože smazání z této kolekce nezaručuje odstranění relací
				// pokud sem actionType Refresh a relace vyvolají chyby, tak by to nebylo dobré ...
				table.SetDiagram(null);
				// Tables are unlinked and disposed without change events; Clear raises its single
				// Refresh notification afterwards.
				table.Dispose();
			}

			this.InnerList.Clear();
		}
	}

	/// <summary>
	/// Carries the object help was asked for and its window type; a handler sets Handled to mark
	/// the request dealt with.
	/// </summary>
	public sealed class ShowHelpEventArgs: EventArgs
	{
		public readonly object ObjectRequested;
		public readonly WindowType WindowType;
		private bool m_handled;

		public ShowHelpEventArgs(object objectRequested, WindowType windowType)
		{
			this.ObjectRequested = objectRequested;
			this.WindowType = windowType;
		}

		public bool Handled
		{
			get
			{
				return this.m_handled;
			}
			set
			{
				this.m_handled = value;
			}
		}
	}
}
