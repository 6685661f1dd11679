/*
 * Base for a database column. It stores primary-key, foreign-key, index, uniqueness, nullability
 * and default-value settings, and leaves the type-specific work to derived classes: native type
 * name, length, mapping to a CommonDatatype, key eligibility and the SQL text used to select and
 * order the column. It reports its ItemType as Column. Its select name falls back to NameQuoted
 * inherited from DatabaseEntity.
 */
namespace Quest.DataCompare.PL
{
    public abstract class ObjectColumn : DatabaseEntity
    {
        /// <summary>
        /// Starts true, so a column counts as nullable until told otherwise; the other flags start
        /// false and DataDefault starts null.
        /// </summary>
        private bool m_bIsNullable = true;
        private bool m_bIsInPrimaryKey;
        private bool m_bIsInForeignKey;
        private bool m_bHasIndex;
        private bool m_bUnique;
        private string m_sDataDefault;

        protected ObjectColumn()
        {
        }

        public bool IsInPrimaryKey
        {
            get { return m_bIsInPrimaryKey; }
            set { m_bIsInPrimaryKey = value; }
        }

        public bool IsInForeignKey
        {
            get { return m_bIsInForeignKey; }
            set { m_bIsInForeignKey = value; }
        }

        public bool HasIndex
        {
            get { return m_bHasIndex; }
            set { m_bHasIndex = value; }
        }


        public bool Unique
        {
            get { return m_bUnique; }
            set { m_bUnique = value; }
        }

        public bool IsNullable
        {
            get { return m_bIsNullable; }
            set { m_bIsNullable = value; }
        }

        public string DataDefault
        {
            get { return m_sDataDefault; }
            set { m_sDataDefault = value; }
        }

        public abstract int Length
        {
            get;
            set;
        }

        public abstract string NativeTypeName
        {
            get;
        }
        
        public abstract bool IsTypeSupported
        {
            get;
        }

        /// <summary>
        /// Maps the native type onto the shared CommonDatatype categories so that columns of two
        /// objects can be matched.
        /// </summary>
        public abstract Enumerators.CommonDatatype GetCompatibleType();
        public abstract bool CanUseAsKeyColumn();

        public abstract bool IsTypeBlob();
        public abstract bool IsTypeTimestamp();
        public abstract bool IsTypeGUID();

        /// <summary>
        /// Fixed to Column for every subclass unless a subclass overrides it again.
        /// </summary>
        public override Enumerators.SQLObject ItemType
        {
            get { return Enumerators.SQLObject.Column; }
        }

        public abstract bool IsActualForIgnoreCase();
        public abstract bool IsActualForIgnoreWhitespace();
        public abstract bool IsActualForIgnoreIdentity();

        public abstract string GetStringForSelect(string uniqueName);
        /// <summary>
        /// Unlike GetStringForSelect, this also receives the target column's CommonDatatype.
        /// </summary>
        public abstract string GetStringForOrderBy(string uniqueName, Enumerators.CommonDatatype targetColumnDataType);

        /// <summary>
        /// The base returns NameQuoted unchanged; subclasses may override it to supply a different
        /// expression for SELECT.
        /// </summary>
        public virtual string NameQuotedForSelect
        {
            get
            {
                return NameQuoted;
            }
        }
    }
}
