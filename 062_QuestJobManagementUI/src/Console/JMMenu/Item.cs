/*
 * Wraps one DevExpress bar item as a keyed menu entry that also records whether it was created in
 * code (custom) or came from the existing popup. The key can be changed after construction, and
 * visibility is read straight from the bar item. SeparItem uses the same wrapping but marks the
 * entry as a separator.
 */
using System;
using DevExpress.XtraBars;

namespace Quest.JobManagement.UI.Console.JMMenu 
{
    public class Item : IItem, IWork
    {
        private DevExpress.XtraBars.BarItem m_item;
        private bool m_IsCustom;
        private string m_key;
        
        public Item(BarItem item, string key, bool IsCustom)
        {
            m_key = "";
            m_item = item;
            m_key = key;
            m_IsCustom = IsCustom;
        }

        public Item(BarItem item, string key): this(item, key, false)
        {
        }

        public string key
        {
            get { return m_key; }
            set { m_key = value; }
        }

        public bool IsCustom 
		{
            get { return m_IsCustom; }
        }

        #region IWork Members

        /// <summary>
        /// True unless the bar item's Visibility is Never, which is the state Items.Remove leaves
        /// it in.
        /// </summary>
        public bool IsVisible 
        {
            get {return m_item.Visibility != BarItemVisibility.Never; }
        }

        public BarItem ToolStripItem
        {
            get { return m_item; }
        }
        #endregion
    }

    /// <summary>
    /// No extra state is added, so a separator is told apart from other entries only by its
    /// ISeparItem type.
    /// </summary>
    public  class SeparItem : Item, ISeparItem
    {
        public SeparItem(BarItem separ, string key, bool IsCustom) : base(separ, key, IsCustom)
        {
        }

        public SeparItem(BarItem separ, string key) : this (separ, key, false)
        {
        }
    }
}
