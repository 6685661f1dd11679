/*
 * Describes a MySQL collation as a node in the schema model, with default and compiled flags, a
 * sort length and a link to its character set. The character set is not kept as an object: the
 * position returned by SetNode is stored and resolved again through GetNode on each read. Two
 * collations compare equal when their names match.
 */
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
    public class CNSMCollation : CNSMNode
    {
        private bool m_bIsDefault;
        private bool m_bIsCompiled;
        private int m_nSortLength;
        /// <summary>
        /// Stays -1 until Charset is assigned, and the getter passes it to GetNode as it is.
        /// </summary>
        private int m_nCharsetIdx = -1;

        public CNSMCharset Charset
        {
            get
            {
                return (CNSMCharset)GetNode(m_nCharsetIdx);
            }
            set
            {
                m_nCharsetIdx = SetNode(value);
            }
        }

        public bool IsDefault
        {
            get
            {
                return m_bIsDefault;
            }
            set
            {
                m_bIsDefault = value;
            }
        }

        public bool IsCompiled
        {
            get
            {
                return m_bIsCompiled;
            }
            set
            {
                m_bIsCompiled = value;
            }
        }

        public int SortLength
        {
            get
            {
                return m_nSortLength;
            }
            set
            {
                m_nSortLength = value;
            }
        }

        public override SQLObject ItemType
        {
            get { return SQLObject.Collation; }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Only another CNSMCollation with the same Name is equal. Any other type, including null,
        /// gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CNSMCollation && this.Name == ((CNSMCollation)obj).Name)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
