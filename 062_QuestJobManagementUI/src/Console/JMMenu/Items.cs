/*
 * Keeps a keyed list of menu entries in step with a DevExpress PopupMenu's item links.
 * Construction mirrors the popup's existing links as MenuItem wrappers with random GUID keys. Each
 * add or insert puts the BarItem into the popup as well as into the list, while removal hides the
 * bar item. Keys are matched case-insensitively by the string indexer, and every add runs through
 * it to reject a key that is already present.
 */
using System.Collections.Generic;
using DevExpress.XtraBars;
using System;

namespace Quest.JobManagement.UI.Console.JMMenu 
{
    public class Items : List<IItem>, IItems
    {
        private PopupMenu m_menu;
        private Menu m_parent;

        public Items(PopupMenu menu, Menu parent)
        {
            m_menu = menu;
            m_parent = parent;
            // Runs last because FillCollection reads both m_menu and m_parent.
            FillCollection();
        }

        private void CheckExistingKey(string key)
        {
            // The indexer ignores case, so "Print" and "PRINT" count as the same key.
            if (this[key] != null)
                throw new Exception("There is alredy exist item with this key");
        }

        public void Add(IItem item)
        {
            CheckExistingKey(item.key);

            // An entry that is not IWork passes the key check but is then dropped without error,
            // so it ends up in neither the popup nor the list.
            if (item is IWork)
            {
                BarItem itm = ((IWork) item).ToolStripItem;
                m_menu.AddItem(itm);
                base.Add(item);
            }
        }

        /// <summary>
        /// Finds the popup link whose Item is the same bar item instance, and only for
        /// Menu.MenuItem entries; for anything else it returns null.
        /// </summary>
        private BarItemLink GetItemLink(IItem itm)
        {
            if (itm is Menu.MenuItem)
            {
                foreach (BarItemLink itl in m_menu.ItemLinks)
                {
                    if (itl.Item == ((itm as Menu.MenuItem).ToolStripItem))
                        return itl;
                }
            }

            return null;
        }

        /// <summary>
        /// Inserts after the entry keyed key_after. Example: with list [A, B] and key_after "a",
        /// the index is 0 and the new item goes in at 1, giving [A, X, B]. An unknown key_after
        /// puts the item first in both the popup and the list.
        /// </summary>
        public void Add(IItem item, string key_after)
        {
             CheckExistingKey(item.key);
         
            IItem itmKeyAfter = this[key_after];

            if (itmKeyAfter != null)
            {
                IWork workItemForInsert = item as IWork;
                if (workItemForInsert != null)
                {
                    int index = base.IndexOf(itmKeyAfter);
                    BarItemLink bil =GetItemLink(itmKeyAfter);
                    // When the anchor entry has no popup link, the bar item is appended to the end
                    // of the popup, but the list position is still index + 1.
                    if (bil != null)
                        m_menu.ItemLinks.Insert(index + 1, workItemForInsert.ToolStripItem);
                    else
                        m_menu.AddItem(workItemForInsert.ToolStripItem);

                    base.Insert(index + 1, item);
                }
            }
            else
            {
                IWork workItemForInsert = item as IWork;
                if (workItemForInsert != null)
                {
                    // An empty popup has no first link to insert before, so AddItem is used
                    // instead.
                    if (m_menu.ItemLinks.Count > 0)
                        m_menu.InsertItem(m_menu.ItemLinks[0], workItemForInsert.ToolStripItem);
                    else
                        m_menu.AddItem(workItemForInsert.ToolStripItem);

                    base.Insert(0, item);
                }
            }
        }

        /// <summary>
        /// Hides the bar item rather than unlinking it, so its link stays in the popup. Returns
        /// false for non-IWork entries.
        /// </summary>
        public bool Remove(IItem item)
        {
            if (item is IWork)
            {
                ((IWork) item).ToolStripItem.Visibility = BarItemVisibility.Never;
                return base.Remove(item);
            }
            return false;
        }

        public bool Remove(string key)
        {
            IItem itm = this[key];
            if (itm != null)
                return Remove(itm);
            return false;
        }

        /// <summary>
        /// A linear scan that returns the first match, or null when nothing matches.
        /// </summary>
        public IItem this[string key]
        {
            get
            {
                foreach (IItem itm in this)
                    if (String.Compare(key, itm.key, true) == 0)
                        return itm;
                return null;
            }
        }

        /// <summary>
        /// Renames only the first entry whose bar item is the same instance. It runs no
        /// duplicate-key check and does nothing when no entry matches.
        /// </summary>
        public void SetKey(BarItem tsItem, string key)
        {
            foreach(IItem itm in this)
                if(itm is IWork)
                    if(((IWork)itm).ToolStripItem == tsItem)
                    {
                        ((IWork)itm).key = key;
                        return;
                    }
        }

        public void FillCollection()
        {
            // Clearing first means each call rebuilds every wrapper with new GUID keys, so keys
            // set earlier are lost.
            Clear();

            foreach (BarItemLink bil in m_menu.ItemLinks)
                base.Add(new Menu.MenuItem(bil.Item, m_parent, Guid.NewGuid().ToString()));
        }
    }
}
