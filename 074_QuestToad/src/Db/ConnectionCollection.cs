/*
 * A list of Connection objects in which each member takes a lock on the collection instance before
 * it touches the inner List. Besides the IList members, it counts connections under a visibility
 * filter, copies them to an array and finds one by its unique ID. Monitor locks are re-entrant, so
 * members that lock and then enumerate through this do not deadlock.
 */
namespace Quest.Toad.Db
{
  using System;
  using System.Collections.Generic;
  
  using Quest.Toad;

  public sealed class ConnectionCollection : IList<Connection>
  {
    List<Connection> list = new List<Connection>();

    /// <summary>
    /// Any visibility other than Visible counts every connection, while Visible counts only those
    /// whose ConnectOptions.Notification is true. For example, with three connections of which one
    /// has Notification set, Visible gives 1 and any other value gives 3.
    /// </summary>
    public int CountVisible(ConnectionManager.ConnectionVisibility visibility)
    {
      int cnt = 0;

      lock (this)
        foreach (Connection conn in this)
          if (visibility != ConnectionManager.ConnectionVisibility.Visible || conn.ConnectOptions.Notification)
            cnt++;

      return cnt;
    }

    /// <summary>
    /// Copies the list while holding the lock, so the caller gets a snapshot it can iterate without
    /// holding the lock.
    /// </summary>
    public Connection[] ToArray()
    {
      lock (this)
        return list.ToArray();
    }

    /// <summary>
    /// Does a linear search on UniqueID and returns the first match. When nothing matches it throws
    /// IndexOutOfRangeException instead of returning null.
    /// </summary>
    public Connection this[string uniqueID]
    {
      get
      {
        lock (this)
        {
          foreach (Connection c in this)
            if (c.UniqueID.Equals(uniqueID))
              return c;

          throw new IndexOutOfRangeException(string.Format("Connection not found (Unique ID {0})", uniqueID));
        }
      }
    }

    #region IList<Connection> Members

    public IEnumerator<Connection> GetEnumerator()
    {
      lock (this)
        return list.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion

    #region ICollection<Connection> Members

    public void Add(Connection item)
    {
      lock (this)
        list.Add(item);
    }

    public void Clear()
    {
      lock (this)
        list.Clear();
    }

    public bool Contains(Connection item)
    {
      lock (this)
        return list.Contains(item);
    }

    public void CopyTo(Connection[] array, int arrayIndex)
    {
      lock (this)
        list.CopyTo(array, arrayIndex);
    }

    public int Count
    {
      get { lock (this) return list.Count; }
    }

    public bool IsReadOnly
    {
      get { return false; }
    }

    public bool Remove(Connection item)
    {
      lock (this)
        return list.Remove(item);
    }

    #endregion

    #region IList<Connection> Members

    public int IndexOf(Connection item)
    {
      lock (this)
        return list.IndexOf(item);
    }

    public void Insert(int index, Connection item)
    {
      lock (this)
        list.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
      lock (this)
        list.RemoveAt(index);
    }

    public Connection this[int index]
    {
      get
      {
        lock (this)
          return list[index];
      }
      set
      {
        lock (this)
          list[index] = value;
      }
    }

    #endregion
  }
}
