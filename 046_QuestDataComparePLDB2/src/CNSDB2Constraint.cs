/*
 * Holds one DB2 constraint's definition. That means its columns, a second ordered column list, the
 * referenced schema, table and columns, the update and delete actions, and the name,
 * query-optimization and enforcement flags. ItemType always reports a check constraint, while
 * ConstraintType carries the kind set by the caller. OnCreated creates the three collections, and
 * they are null until it runs. They have getters only, so callers fill the returned instances
 * instead of replacing them.
 */
using System.Collections.Generic;
using Quest.DataCompare.PL.Enumerators;
using System.Collections;

namespace Quest.DataCompare.PLDB2
{
    /// <summary>
    /// Summary description for CNSDB2Constraint.
    /// </summary>
    public class CNSDB2Constraint : Quest.DataCompare.PL.DatabaseEntity
    {
        #region Data Members

        /// <summary>
        /// A DictionaryList built for SQLObject.Columns in OnCreated. It is protected so derived
        /// classes can reach it directly.
        /// </summary>
        protected Quest.DataCompare.PL.DictionaryList m_itreecollColumns;
        private string m_RefTableName;
        private string m_RefTableSchemaName;
        private List<string> m_RefColumns;
        /// <summary>
        /// Filled only by callers through ColumnsRightSequence and separate from the column
        /// dictionary list. Nothing in this class adds to it.
        /// </summary>
        private System.Collections.ArrayList m_alColumnsRightSequence;
        private SQLObject m_Type;
        private bool m_Unnamed = false;
        /// <summary>
        /// Both foreign-key actions start as NoAction until a caller sets them.
        /// </summary>
        private ForeignKeyOnUpdate m_fkOnUpdate = ForeignKeyOnUpdate.NoAction;
        
        private ForeignKeyOnDelete m_fkOnDelete = ForeignKeyOnDelete.NoAction;

        public bool Unnamed
        {
            get { return m_Unnamed; }
            set { m_Unnamed = value; }
        }
        public ForeignKeyOnUpdate fkOnUpdate
        {
            get { return m_fkOnUpdate; }
            set { m_fkOnUpdate = value; }
        }
        public ForeignKeyOnDelete fkOnDelete
        {
            get { return m_fkOnDelete; }
            set { m_fkOnDelete = value; }
        }
        /// <summary>
        /// Both flags start true, so a constraint reads as enforced and query-optimizing unless a
        /// caller clears them.
        /// </summary>
        private bool m_EnableQueryOpt = true;
        private bool m_Enforced = true;

        public bool EnableQueryOpt
        {
            get { return m_EnableQueryOpt; }
            set { m_EnableQueryOpt = value; }
        }
        public bool Enforced
        {
            get { return m_Enforced; }
            set { m_Enforced = value; }
        }
        #endregion
        #region Public Properties

        public override SQLObject ItemType
        {
            get
            {
                // Fixed whatever ConstraintType holds, so callers needing the real kind must read
                // ConstraintType.
                return SQLObject.ConstraintCheck;
            }
        }

        public Quest.DataCompare.PL.DictionaryList Columns
        {
            get
            {
                return m_itreecollColumns;
            }
        }

        public List<string> RefColumns
        {
            get
            {
                return m_RefColumns;
            }
        }

        public string RefTableName
        {
            get
            {
                return m_RefTableName;
            }
            set
            {
                m_RefTableName = value;
            }
        }
        public string RefTableSchemaName
        {
            get
            {
                return m_RefTableSchemaName;
            }
            set
            {
                m_RefTableSchemaName = value;
            }
        }
        /// <summary>
        /// This field is used for primary/foreign constraint, because DB2 doesn't support indexes for primary/foreign constraints.
        /// </summary>
        public SQLObject ConstraintType
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }
        public ArrayList ColumnsRightSequence
        {
            get
            {
                return m_alColumnsRightSequence;
            }
        }
        #endregion
        #region Methods

        public override void OnCreated()
        {
            // Calling this again would swap in new empty collections and drop any columns already
            // added.
            m_itreecollColumns = new Quest.DataCompare.PL.DictionaryList(SQLObject.Columns);
            m_alColumnsRightSequence = new System.Collections.ArrayList();
            m_RefColumns = new List<string>();
        }
        #endregion		
    }
}
