/*
 * Holds the pair nodes and keeps links to the source and target item collections whose items the
 * pairs match up; both links start as null and are set through the setters.
 */
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// The owner collection of the pair nodes, linked to the collections of both sides.
    /// </summary>
    public class CNSPairsCollection : CNSItemsCollection, ICNSPairsCollection
    {
        private ICNSItemsCollection m_icnsSource = null;
        private ICNSItemsCollection m_icnsTarget = null;

        public CNSPairsCollection() : base()
        {}

        #region ICNSPairsCollection Members

        public ICNSItemsCollection GetSourceCollection()
        {
            return m_icnsSource;
        }

        /// <summary>
        /// Returns the collection it has just assigned, so a caller can set it and use it in one
        /// expression.
        /// </summary>
        public ICNSItemsCollection SetSourceCollection(ICNSItemsCollection icnsoitemcol)
        {
            return m_icnsSource = icnsoitemcol;
        }

        public ICNSItemsCollection GetTargetCollection()
        {
            return m_icnsTarget;
        }

        public ICNSItemsCollection SetTargetCollection(ICNSItemsCollection icnsoitemcol)
        {
            return m_icnsTarget = icnsoitemcol;
        }

        #endregion
    }
}
