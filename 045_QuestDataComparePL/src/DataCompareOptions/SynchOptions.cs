/*
 * Holds the settings for generating a synchronization script: transaction mode, header,
 * schema-qualification and use-database choices, load options, and flags for triggers, foreign
 * keys and key, index and unique-constraint handling. The trigger, foreign-key, drop/create and
 * transaction-type setters raise ExtractionChanged so that listeners can react. The other setters
 * change their value silently. Properties marked XmlIgnore hold results of a generation run,
 * namely row counts and script sizes, and XML serialization leaves them out. Clone makes a shallow
 * copy.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Linq.Expressions;

using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PL.DataCompareOptions
{
    [Serializable]
    public class SynchOptions : System.ICloneable
    {
        private bool m_DisableTriggers;
        private bool m_DisableForeignKeys;
        private bool m_DropCreatePrimaryKeysIndexesUniqueConstraints;

        private bool m_IgnoreIdentity;

        private string m_TempFilesFolder;

        private RowCounts m_GeneratedRowCounts;
        private long m_sGeneratedScriptSize;
        private long m_scriptSizeInMemory;

        public SynchOptions()
        { }

        /// <summary>
        /// By default the whole script runs in one transaction, and the statement count starts at
        /// 1.
        /// </summary>
        private TranType m_TransactionType = TranType.WholeScriptInTransaction;
        private int m_statementsInTransaction = 1;

        #region ScriptExtentionProperties
        /// <summary>
        /// These three script options start switched on; every other bool field starts false.
        /// </summary>
        private bool m_SchemaQualify = true;
        private bool m_ScriptUseDatabase = true;
        private bool m_ScriptHeader = true;
        private bool m_useImport;

        public bool SchemaQualify
        {
            get { return m_SchemaQualify; }
            set { m_SchemaQualify = value; }
        }

        public bool ScriptHeader
        {
            get { return m_ScriptHeader; }
            set { m_ScriptHeader = value; }
        }

        public bool ScriptUseDatabase
        {
            get { return m_ScriptUseDatabase; }
            set { m_ScriptUseDatabase = value; }
        }

        public bool IgnoreIdentity
        {
            get { return m_IgnoreIdentity; }
            set { m_IgnoreIdentity = value; }
        }
        #endregion

        #region LoadDataProperties

        public bool UseImport
        {
            get
            {
                return m_useImport;
            }
            set
            {
                m_useImport = value;     
            }
        }

        public string TempFilesFolder
        {
            get { return m_TempFilesFolder; }
            set { m_TempFilesFolder=value; }
        }
        #endregion

        #region Events

        public bool DisableTriggers
        {
            get { return m_DisableTriggers; }
            set
            {
                // The event fires only on a real change, so assigning the current value raises
                // nothing.
                if (m_DisableTriggers != value)
                {
                        m_DisableTriggers = value;
                        RaiseExtractionChanged();
                }
            }
        }


        public bool DropCreatePrimaryKeysIndexesUniqueConstraints
        {
            get
            {
                return m_DropCreatePrimaryKeysIndexesUniqueConstraints;
            }
            set
            {
                // Same rule as DisableTriggers: the event fires only when the value actually
                // changes.
                if (m_DropCreatePrimaryKeysIndexesUniqueConstraints != value)
                {
                    m_DropCreatePrimaryKeysIndexesUniqueConstraints = value;
                    RaiseExtractionChanged();
                }
            }
        }

        public bool DisableForeignKeys
        {
            get { return m_DisableForeignKeys; }
            set
            {
                if (m_DisableForeignKeys != value)
                {
                        m_DisableForeignKeys = value;
                        RaiseExtractionChanged();
                }
            }
        }

        public TranType TransactionType
        {
            get { return m_TransactionType; }
            set
            {
                // Unlike the bool setters, this raises the event on every assignment, even when
                // the value is unchanged.
                m_TransactionType = value;
                RaiseExtractionChanged();
            }
        }

        public int StatementsInTransaction
        {
            get { return m_statementsInTransaction; }
            // Changing this count raises no event.
            set { m_statementsInTransaction = value; }
        }

        /// <summary>
        /// Result of a generation run rather than a setting, so XML serialization skips it.
        /// </summary>
        [XmlIgnore]
        public RowCounts GeneratedRowCounts
        {
            get { return m_GeneratedRowCounts; }
            set { m_GeneratedRowCounts = value; }
        }

        [XmlIgnore]
        public long GeneratedScriptSize
        {
            get { return m_sGeneratedScriptSize; }
            set { m_sGeneratedScriptSize = value; }
        }
        [XmlIgnore]
        public long ScriptSizeInMemory
        {
            get { return m_scriptSizeInMemory; }
            set { m_scriptSizeInMemory = value; }
        }

        #endregion

        #region ExtractionChanged event
        public event EventHandler ExtractionChanged;

        private void RaiseExtractionChanged()
        {
            // The null check skips raising when no handler is attached.
            if (ExtractionChanged != null)
            {
                ExtractionChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // MemberwiseClone also copies the ExtractionChanged delegate, so handlers attached to
            // the original before cloning also run when the copy changes; later subscriptions to
            // either object stay separate.
            return this.MemberwiseClone();
        }

        #endregion
    }
}
