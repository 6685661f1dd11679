/*
 * Holds a table's ordered list of ColumnObject items, read-only by index and bindable as a list.
 * Public Add and Remove let the table cancel through OnColumnsChanging, then change the list,
 * raise OnColumnsChanged and call the table's Update. The inner methods change the list and set
 * each column's table with no events. Columns sort by alias, or by name when there is no alias,
 * ignoring case.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;


namespace Quest.Toad.ModelerDrawing.DrawingControls
{
  public sealed class ColumnObjectCollection: System.Collections.ReadOnlyCollectionBase, System.ComponentModel.IListSource
  {
    private sealed class ColumnComparer: System.Collections.IComparer
    {
      #region IComparer Members
      /// <summary>
      /// Example: a column named "zeta" with alias "Amount" sorts before a column named "beta" with
      /// no alias, since "Amount" &lt; "beta" ignoring case.
      /// </summary>
      int System.Collections.IComparer.Compare(object x, object y)
      {
        ColumnObject col1 = (ColumnObject)x;
        ColumnObject col2 = (ColumnObject)y;

        string name1 = string.IsNullOrEmpty(col1.Alias) ? col1.Name : col1.Alias;
        string name2 = string.IsNullOrEmpty(col2.Alias) ? col2.Name : col2.Alias;

        return new CaseInsensitiveComparer().Compare(name1, name2);
      }
      #endregion
    }


    private TableObject m_table = null;


    internal ColumnObjectCollection(TableObject table)
    {
      m_table = table;
    }

    public TableObject Table
    {
      get { return m_table; }
    }

    public ColumnObject this[int index]
    {
      get { return (ColumnObject)InnerList[index]; }
    }

    /// <summary>
    /// Sorts the whole list but does not refresh the table, unlike the ranged overload.
    /// </summary>
    public void Sort()
    {
      InnerList.Sort(new ColumnComparer());
    }

    public void Sort(int index, int count)
    {
      InnerList.Sort(index, count, new ColumnComparer());

      m_table.RefreshView(); // recreate columns
    }

    public ColumnObject Add()
    {
      ColumnObject col = new ColumnObject();

      if (Add(col))
        return col;

      return null;
    }

    public ColumnObject Add(string name)
    {
      ColumnObject col = new ColumnObject(name);

      if (Add(col))
        return col;

      return null;
    }

    public ColumnObject Add(string name, object tag)
    {
      ColumnObject col = new ColumnObject(name);
      col.Tag = tag;

      if (Add(col))
        return col;

      return null;
    }

    public bool Add(ColumnObject column)
    {
      return Add(column, true);
    }

    public bool Add(ColumnObject column, bool updateTable)
    {
      // A column already in the list is rejected before any events are raised.
      if (InnerList.IndexOf(column) >= 0)
        return false;

      // The table is attached before OnColumnsChanging so handlers see it, and it is detached
      // again if they cancel.
      column.setTable(m_table);

      CollectionChangingEventArgs args = new CollectionChangingEventArgs(CollectionChangeAction.Add, column);
      m_table.OnColumnsChanging(args);

      if (args.Cancel)
      {
        column.setTable(null);
        return false;
      }

      innerAdd(column);

      m_table.OnColumnsChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, column));

      // Passing false skips Update, so a caller can add many columns and refresh once.
      if (updateTable)
        m_table.Update(); // refresh table and diagram

      return true;
    }

    public bool Remove(ColumnObject column)
    {
      if (InnerList.IndexOf(column) < 0)
        return false;

      CollectionChangingEventArgs args = new CollectionChangingEventArgs(CollectionChangeAction.Remove, column);
      m_table.OnColumnsChanging(args);

      if (args.Cancel)
      {
        return false;
      }

      innerRemove(column);

      m_table.OnColumnsChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, column));
      m_table.Update(); // refresh table and diagram

      // Disposal comes after the changed event and Update, so handlers still get a live column,
      // but callers must not reuse it.
      column.Dispose();

      return true;
    }

    public bool RemoveAt(int index)
    {
      // An index out of range throws from InnerList rather than returning false.
      return Remove(InnerList[index] as ColumnObject);
    }

    /// <summary>
    /// Unlike Remove, Clear raises no events, cannot be cancelled and does not dispose the columns.
    /// </summary>
    public void Clear()
    {
      if (InnerList.Count == 0)
        return;

      innerClear();

      m_table.Update(); // refresh table and diagram
    }

    public int IndexOf(ColumnObject column)
    {
      return InnerList.IndexOf(column);
    }

    public bool Contains(ColumnObject column)
    {
      return InnerList.Contains(column);
    }

    public bool Contains(string name)
    {
      return Find(name) != null;
    }

    public ColumnObject[] ToArray()
    {
      return (ColumnObject[])InnerList.ToArray(typeof(ColumnObject));
    }

    public ColumnObject Find(Guid id)
    {
      foreach (ColumnObject col in InnerList)
      {
        if (col.ID == id)
          return col;
      }

      return null;
    }

    public ColumnObject Find(string name)
    {
      foreach (ColumnObject col in InnerList)
      {
        // Returns the first column in list order whose name or alias matches, ignoring case.
        if (string.Compare(col.Name, name, true) == 0 || 
            string.Compare(col.Alias, name, true) == 0)
          return col;
      }

      return null;
    }

    /// <summary>
    /// Runs with no duplicate check, events or Update, so the caller must refresh the table.
    /// </summary>
    internal void innerAdd(ColumnObject column)
    {
      InnerList.Add(column);
      column.setTable(m_table);
    }

    internal void innerRemove(ColumnObject column)
    {
      column.setTable(null);
      InnerList.Remove(column);
    }

    internal void innerClear()
    {
      foreach (ColumnObject column in InnerList)
      {
        column.setTable(null);
      }

      InnerList.Clear();
    }

    #region IListSource Members
    /// <summary>
    /// Hands out the inner list itself, not a copy.
    /// </summary>
    public System.Collections.IList GetList()
    {
      return InnerList;
    }

    public bool ContainsListCollection
    {
      get
      {
        return true;
      }
    }
    #endregion
  }
}
