/*
 * Keeps an ordered, index-addressed list of IConfigControl items on top of CollectionBase, with
 * each typed member forwarding straight to the inner List and adding no checks of its own.
 */
using System;
using System.Collections;

namespace Quest.Toad.Settings
{

    public sealed class ConfigControlCollection : CollectionBase
    {
        public int Add(IConfigControl item)
        {
            // Returns the index the item was stored at, which equals the count before the add.
            return this.List.Add(item);
        }

        public void Insert(int index, IConfigControl item)
        {
            this.List.Insert(index, item);
        }

        public void Remove(IConfigControl item)
        {
            // CollectionBase throws ArgumentException here when the item is not in the list, so
            // callers should check Contains first if absence is possible.
            this.List.Remove(item);
        }

        public bool Contains(IConfigControl item)
        {
            return List.Contains(item);
        }

        public int IndexOf(IConfigControl item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(IConfigControl[] array, int index)
        {
            this.List.CopyTo(array, index);
        }

        public IConfigControl this[int index]
        {
            get
            {
                // The getter casts to IConfigControl, so any item that implements
                // the interface is returned here.
                return (IConfigControl)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

    }
}
