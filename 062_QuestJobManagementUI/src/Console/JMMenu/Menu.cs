/*
 * Adapts a DevExpress PopupMenu to IMenu and holds the event data that click handlers receive: one
 * IJobEventArgs, or a list of them. New entries are built with CreateMenuItem or CreateSeparItem
 * and must then be added through Items. Each MenuItem subscribes to its bar item's ItemClick and
 * forwards the click to Click or Click2, reading the parent menu's arguments at click time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace Quest.JobManagement.UI.Console.JMMenu 
{
    public class Menu : IMenu
    {
        private Items m_Items ;
        IJobEventArgs m_args;
        IList<IJobEventArgs> m_listArgs;

        public Menu(PopupMenu menu, IJobEventArgs args)
        {
            // Items gets this menu as parent, so the wrappers it builds can reach m_args and
            // m_listArgs later, after these fields are set.
            m_Items = new Items(menu, this);
            m_args = args;
        }

        /// <summary>
        /// Chains with null single args, so items of a list-built menu can only raise Click2.
        /// </summary>
        public Menu(PopupMenu menu, IList<IJobEventArgs> listArgs, int fake) : this(menu, null)
        {
            m_listArgs = listArgs;
        }

        #region IMenu Members

        public IItems Items
        {
            get 
            {
                return this.m_Items;
            }
        }

        public void SetKey(BarItem tsItem, string key)
        {
            this.m_Items.SetKey(tsItem, key);
        }

        public IMenuItem CreateMenuItem(string key, string text)
        {
            BarItem itm = new BarButtonItem();
            itm.Caption = text;
            itm.Name = Guid.NewGuid().ToString();
            // The new Id is one above the highest Id among current entries. For example, Ids 3 and
            // 7 give 8, and an empty menu gives 1.
            int max_id=0;
            foreach (Item i in this.m_Items)
            {
                if (i.ToolStripItem.Id > max_id)
                {
                    max_id = i.ToolStripItem.Id;
                }
            }
            itm.Id=max_id+1;

            // The item is marked custom and is not yet in the popup; the caller adds it through
            // Items.Add.
            MenuItem mitm = new MenuItem(itm, this, key, true);
            return mitm;
        }

        public ISeparItem CreateSeparItem(string key)
        {
            // A separator is backed by a plain BarButtonItem with no caption.
            BarItem bitm =  new BarButtonItem();
			return new SeparItem(bitm, key, true);
        }
        #endregion


        #region Menu Item Inner Class

        public class MenuItem : Item, IMenuItem
        {
            private Menu m_parent;

            public MenuItem(BarItem menuitem, Menu parent, string key, bool IsCustom)
                : base(menuitem, key, IsCustom)
            {
                m_parent = parent;

                // This subscription is what connects a click on the bar item to this wrapper's
                // Click and Click2 events.
                menuitem.ItemClick += new ItemClickEventHandler(m_menuitem_Click);
            }

            public MenuItem(BarItem menuitem, Menu parent, string key)
                : this(menuitem, parent, key, false)
            {
            }

            void m_menuitem_Click(object sender, ItemClickEventArgs e)
            {
                OnClick();
            }

            private void OnClick()
            {
                // Click is preferred when single args exist. Click2 fires only when that branch
                // fails and a list is present, and nothing fires when neither handler is attached
                // for the matching data.
                if (Click != null && m_parent.m_args != null)
                    Click(this, m_parent.m_args);
                else if (Click2 != null && m_parent.m_listArgs != null)
                    Click2(this, m_parent.m_listArgs);
            }

            #region IMenuItem Members

            public string Text
            {
                get
                {
                    return base.ToolStripItem.Caption;
                }
                set
                {
                    base.ToolStripItem.Caption = value;
                }
            }

            public bool IsEnable
            {
                get
                {
                    return ToolStripItem.Enabled;
                }
                set
                {
                    ToolStripItem.Enabled = value;
                }
            }

            /// <summary>
            /// Reads the bold state of the bar item's font. Setting true runs DeleteOldDefault on
            /// the sibling entries.
            /// </summary>
            public bool IsDefault
            {
                get
                {
                    return ToolStripItem.Font.Bold;
                }
                set
                {
                    if(value)
                        DeleteOldDefault();
                }
            }


            public event Click Click;
            public event Click2 Click2;
            #endregion

            /// <summary>
            /// Walks the parent's entries, skips this one, and sets IsDefault to false on any
            /// IMenuItem that reports itself as default.
            /// </summary>
            private void DeleteOldDefault()
            {
                IMenuItem menu;
                foreach (IItem itm in m_parent.Items)
                {
                    if (itm != this)
                    {
    					menu = itm as IMenuItem;
                        if (menu != null)
                            if (menu.IsDefault)
                                    menu.IsDefault = false;
                    }
                }
            }
        }

        #endregion
    }
}
