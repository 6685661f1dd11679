/*
 * Models a MySQL character set as a tree node that holds a description, a maximum length and a
 * default collation. The collation is not held directly: the setter stores the index returned by
 * SetNode, and the getter resolves that index back to a node through GetNode.
 */
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// Description of CNSMCharset.
    /// </summary>
    public class CNSMCharset : CNSMNode
    {
        #region Members

        /// <summary>
        /// A value of -1 means no default collation has been assigned yet. DefaultCollation
        /// replaces it with the index returned by SetNode.
        /// </summary>
        private int m_nDefaultCollationIdx = -1;

        private string m_sDescription;
        private int m_nMaxLength;
        #endregion


        public string Description
        {
            get
            {
                return m_sDescription;
            }
            set
            {
                m_sDescription = value;
            }
        }

        public CNSMCollation DefaultCollation
        {
            get
            {
                return (CNSMCollation) GetNode(m_nDefaultCollationIdx);
            }
            set
            {
                m_nDefaultCollationIdx = SetNode(value);
            }
        }

        public int MaxLength
        {
            get
            {
                return m_nMaxLength;
            }
            set
            {
                m_nMaxLength = value;
            }
        }

        /// <summary>
        /// Reports this node as a character set. The shared comparison and scripting code uses this
        /// to classify the node.
        /// </summary>
        public override SQLObject ItemType
        {
            get { return SQLObject.dbCharacterset; }
        }

    }
}
