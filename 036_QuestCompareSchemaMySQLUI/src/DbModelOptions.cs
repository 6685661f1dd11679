using System;
using System.Windows.Forms;

namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// Serializable so the whole option set can be saved and restored as one object; renaming a
    /// field changes what is stored.
    /// </summary>
    [Serializable]
    public class DBModelOptions
    {
        /// <summary>
        /// Every flag starts false, so a fresh object compares everything and each ignore must be
        /// turned on on purpose.
        /// </summary>
        private bool m_bIgnoreIndexes = false; //flag ignore Indexes

        /// <summary>
        /// get/set Flag "IgnoreIndexes"
        /// </summary>
        public bool IgnoreIndexes //flag ignore Indexes
        {
            get { return m_bIgnoreIndexes; }
            set { m_bIgnoreIndexes = value; }
        }

        /// <summary>
        /// Separate from IgnoreIndexes: this one ignores only the names, so renamed indexes or
        /// constraints that are otherwise equal still match.
        /// </summary>
        private bool m_bIgnoreIndexesAndConstraintsNames = false;    // Indexes and Constraints Names

        /// <summary>
        /// get/set Flag "IgnoreIndexesAndConstraintsNames"
        /// </summary>
        public bool IgnoreIndexesAndConstraintsNames
        {
            get { return m_bIgnoreIndexesAndConstraintsNames; }
            set { m_bIgnoreIndexesAndConstraintsNames = value; }
        }

        /// <summary>
        /// Covers foreign key constraints only; index handling is set by the two flags above.
        /// </summary>
        private bool m_bIgnoreFKeyConstraints = false;    //flag ignore FK Constraints

        /// <summary>
        /// get/set Flag "IgnoreFKeyConstraints"
        /// </summary>
        public bool IgnoreFKeyConstraints //flag ignore FK Constraints
        {
            get { return m_bIgnoreFKeyConstraints; }
            set { m_bIgnoreFKeyConstraints = value; }
        }

        private bool m_bIgnoreTriggers = false;        //flag ignore Triggers  

        /// <summary>
        /// get/set Flag "IgnoreTriggers"
        /// </summary>
        public bool IgnoreTriggers //flag ignore Triggers
        {
            get { return m_bIgnoreTriggers; }
            set { m_bIgnoreTriggers = value; }
        }

        private bool m_bIgnorePermissions = false;        //flag ignore Permissions

        /// <summary>
        /// get/set Flag "IgnorePermissions"
        /// </summary>
        public bool IgnorePermissions //flag ignore Permissions
        {
            get { return m_bIgnorePermissions; }
            set { m_bIgnorePermissions = value; }
        }

        /// <summary>
        /// From here on the flags have no summary; each inline comment names the difference it
        /// suppresses.
        /// </summary>
        private bool m_bIgnoreComments = false;        //flag ignore Comments 

        public bool IgnoreComments //flag ignore Comments
        {
            get { return m_bIgnoreComments; }
            set { m_bIgnoreComments = value; }
        }

        private bool m_bIgnoreRowFormat = false;       //flag ignore RowFormat

        public bool IgnoreRowFormat //flag ignore RowFormat
        {
            get { return m_bIgnoreRowFormat; }
            set { m_bIgnoreRowFormat = value; }
        }


        /// <summary>
        /// When set, tables holding the same columns in another order are not reported as
        /// different.
        /// </summary>
        private bool m_bIgnoreColumnOrder = false;     //flag ignore table column order

        public bool IgnoreColumnOrder //flag ignore table column order
        {
            get
            {
                return m_bIgnoreColumnOrder;
            }
            set { m_bIgnoreColumnOrder = value; }
        }

        private bool m_bIgnoreMinMaxRows = false;     //flag ignore min/max rows

        public bool IgnoreMinMaxRows //flag ignore min/max rows
        {
            get { return m_bIgnoreMinMaxRows; }
            set { m_bIgnoreMinMaxRows = value; }
        }

        private bool m_bIgnoreEngine = false;         //flag ignore engine type

        public bool IgnoreEngine //flag ignore engine type
        {
            get { return m_bIgnoreEngine; }
            set { m_bIgnoreEngine = value; }
        }

        /// <summary>
        /// Covers the auto increment attribute itself; the counter value has its own flag below.
        /// </summary>
        private bool m_bIgnoreAutoIncrement = false;   //flag ignore format to AutoIncriment

        public bool IgnoreAutoIncrement //flag ignore format to AutoIncriment
        {
            get { return m_bIgnoreAutoIncrement; }
            set { m_bIgnoreAutoIncrement = value; }
        }

        /// <summary>
        /// Kept apart from IgnoreAutoIncrement because the counter value changes with inserted rows
        /// while the column definition stays the same.
        /// </summary>
        private bool m_IgnoreAutoIncrementValue = false; // flag ignore value of AutoIncriment

        /// <summary>
        /// get/set flag IgnoreAutoIncrementValue
        /// </summary>
        public bool IgnoreAutoIncrementValue
        {
            get
            {
                return m_IgnoreAutoIncrementValue;
            }
            set
            {
                // The guard only skips a same value write; the result is the same as a plain
                // assignment.
                if (m_IgnoreAutoIncrementValue != value)
                {
                    m_IgnoreAutoIncrementValue = value;
                }
            }

        }

        private bool m_bIgnoreCollation = false;       //flag ignore Collations

        public bool IgnoreCollation //flag ignore Collations
        {
            get { return m_bIgnoreCollation; }
            set { m_bIgnoreCollation = value; }
        }

        /// <summary>
        /// Average row length, pack keys, checksum and delay key write are table options, so each
        /// can be ignored on its own.
        /// </summary>
        private bool m_bIgnoreAverageRowLength = false;     //flag ignore differences of Average Row Length

        public bool IgnoreAverageRowLength //flag ignore differences of Average Row Length
        {
            get { return m_bIgnoreAverageRowLength; }
            set { m_bIgnoreAverageRowLength = value; }
        }

        private bool m_bIgnorePackKeys = false;        //flag ignore Pack Keys

        public bool IgnorePackKeys //flag ignore Pack Keys
        {
            get { return m_bIgnorePackKeys; }
            set { m_bIgnorePackKeys = value; }
        }

        private bool m_bIgnoreChecksum = false;        //flag ignore differences of Checksum

        public bool IgnoreChecksum //flag ignore differences of Checksum
        {
            get { return m_bIgnoreChecksum; }
            set { m_bIgnoreChecksum = value; }
        }
        private bool m_bIgnoreDelayKeyWrite = false;   //flag ignore Delay Key Write

        public bool IgnoreDelayKeyWrite //flag ignore Delay Key Write
        {
            get { return m_bIgnoreDelayKeyWrite; }
            set { m_bIgnoreDelayKeyWrite = value; }
        }

        /// <summary>
        /// Flag to ignore the welcome page
        /// </summary>
        public bool HideWizardWelcomePage
        {
            // Always false and has no setter, so the welcome page is never hidden by this option.
            get { return false; }
        }
    }
}
