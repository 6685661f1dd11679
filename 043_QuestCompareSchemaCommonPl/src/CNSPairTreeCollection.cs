using System;

using Quest.Compare.General.Sys;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// One branch of the pair tree (tables, columns, indexes...): the pair nodes of one kind under
    /// a parent pair, by name, with the check and compare status of the branch.
    /// </summary>
    public class CNSPairTreeCollection : CNSCollection, ICNSPairTreeCollection, IDisposable
    {
        private ICNSPairNode m_icnsParent = null;
        private ICNSNamedCollection m_icnsOwner = null;
        private SQLObject m_ItemType = SQLObject.Unspecified;
        private CheckStatus m_chStatus;
        private CompareStatus m_CompareStatus = CompareStatus.Unknown;

        public CNSPairTreeCollection(ICNSPairNode icnsParent, string sName, ICNSNamedCollection icnsOwner, SQLObject itemType)
            : this(icnsParent, sName, icnsOwner, itemType, true)
        {}

        public CNSPairTreeCollection(ICNSPairNode icnsParent, string sName, ICNSNamedCollection icnsOwner, SQLObject itemType, bool bCaseSensitive)
            : base(icnsParent, sName, bCaseSensitive)
        {
            m_icnsParent = icnsParent;
            m_icnsOwner = icnsOwner;
            m_ItemType = itemType;
        }

        public ICNSPairNode Parent
        {
            get { return m_icnsParent; }
        }

        public SQLObject ItemType
        {
            get { return m_ItemType; }
        }

        public virtual bool CanCheck()
        {
            return true;
        }

        public CheckStatus GetCheckStatus()
        {
            return m_chStatus;
        }

        public void SetCheckStatus(CheckStatus chStatus)
        {
            m_chStatus = chStatus;
        }

        /// <summary>
        /// Until a status is set, the branch is Identical when all its pairs are.
        /// </summary>
        public CompareStatus GetCompareStatus()
        {
            if (m_CompareStatus != CompareStatus.Unknown)
                return m_CompareStatus;
            foreach (ICNSPairNode pair in this)
                if (pair.GetCompareStatus() != CompareStatus.Identical)
                    return CompareStatus.Different;
            return CompareStatus.Identical;
        }

        public void SetCompareStatus(CompareStatus NewStatus)
        {
            m_CompareStatus = NewStatus;
        }

        public void ClearCompareStatus()
        {
            m_CompareStatus = CompareStatus.Unknown;
        }

        public virtual void Dispose()
        {
            Clear();
        }
    }
}
