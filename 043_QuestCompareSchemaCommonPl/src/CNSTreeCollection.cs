using System;

using Quest.Compare.General.Sys;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// The child nodes of one node of a side, by name; the nodes themselves are owned by the
    /// owner collection of that side.
    /// </summary>
    public class CNSTreeCollection : CNSCollection, ICNSTreeCollection
    {
        private ICNSNode m_icnsParent = null;
        private ICNSNamedCollection m_icnsOwner = null;
        private SQLObject m_ItemType = SQLObject.Unspecified;

        public CNSTreeCollection() : this(null, null, SQLObject.Unspecified)
        {}

        public CNSTreeCollection(ICNSNode icnsParent, ICNSNamedCollection icnsOwner, SQLObject itemType)
            : this(icnsParent, icnsOwner, itemType, true)
        {}

        public CNSTreeCollection(ICNSNode icnsParent, ICNSNamedCollection icnsOwner, SQLObject itemType, bool bCaseSensitive)
            : base(icnsParent, itemType.ToString(), bCaseSensitive)
        {
            m_icnsParent = icnsParent;
            m_icnsOwner = icnsOwner;
            m_ItemType = itemType;
        }

        public ICNSNode Parent
        {
            get { return m_icnsParent; }
        }

        public SQLObject ItemType
        {
            get { return m_ItemType; }
        }

        /// <summary>
        /// The position of a node, given as the node or as its ID.
        /// </summary>
        public new int IndexOf(object value)
        {
            if (value is int)
                for (int i = 0; i < Count; i++)
                    if (((ICNSNamedItem)GetByIndex(i)).GetID() == (int)value)
                        return i;
            return base.IndexOf(value);
        }

        public virtual void Dispose()
        {
            Clear();
        }
    }
}
