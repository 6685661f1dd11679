using System;
using System.Xml.Serialization;


namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Synchronization settings. Setters marked below raise ExtractionChanged only when the value
    /// actually changes. The generation results are kept out of XML serialization.
    /// </summary>
    public class SynchOptions
    {
        private bool m_DisableTriggers;
        private bool m_DisableForeignKeys;
        private bool m_DropCreatePrimaryKeysIndexesUniqueConstraints;
        private RowsExtractionType m_ExtractionType;
        private int m_nExtractionNumber;
        private RowsGenerationMode m_GenerationMode;
        private RowCounts m_GeneratedRowCounts;
        private string m_sGeneratedScriptSize;


        /// <summary>
        /// Event is firing when any of the extraction option changed
        /// </summary>
        public event System.EventHandler ExtractionChanged;
        /// <summary>
        /// The handler is read and checked for null before the call, so firing with no subscribers
        /// does nothing.
        /// </summary>
        private void RaiseExtractionChanged()
        {
            if (ExtractionChanged != null)
            {
                ExtractionChanged(this, EventArgs.Empty);
            }
        }

        public SynchOptions() { }

        /// <summary>
        /// This property determines if the trigger should be disabled after the synchronization
        /// </summary>
        public bool DisableTriggers
        {
            get { return m_DisableTriggers; }
            set
            {
                // The equality check stops repeated assignments of the same value from firing
                // ExtractionChanged.
                if (m_DisableTriggers != value)
                {
                    m_DisableTriggers = value;
                    RaiseExtractionChanged();
                }
            }
        }

        /// <summary>
        /// This property determines if the Primary keys, indexes and unique constraints should
        /// be dropped and recreate before building update scripts
        /// </summary>
        public bool DropCreatePrimaryKeysIndexesUniqueConstraints
        {
            get { return m_DropCreatePrimaryKeysIndexesUniqueConstraints; }
            set
            {
                if (m_DropCreatePrimaryKeysIndexesUniqueConstraints != value)
                {
                    m_DropCreatePrimaryKeysIndexesUniqueConstraints = value;
                    RaiseExtractionChanged();
                }
            }
        }

        /// <summary>
        /// This property determines if Foreign key constraints should
        /// be disabled for the target tables
        /// </summary>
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

        /// <summary>
        /// This property determines if replication should be disabled for the target datbase
        /// </summary>
        private bool m_DisableReplication;
        /// <summary>
        /// Like the other switches, this fires ExtractionChanged only on a real change.
        /// </summary>
        public bool DisableReplication
        {
            get { return m_DisableReplication; }
            set
            {
                if (m_DisableReplication != value)
                {
                    m_DisableReplication = value;
                    RaiseExtractionChanged();
                }
            }
        }

        /// <summary>
        /// This property determines if only the selected rows should be extracted and how
        /// </summary>
        public RowsExtractionType ExtractionType
        {
            get { return m_ExtractionType; }
            set
            {
                if (m_ExtractionType != value)
                {
                    m_ExtractionType = value;
                    RaiseExtractionChanged();
                }
            }
        }

        /// <summary>
        /// This property defines how many records should be extracted
        /// </summary>
        public int ExtractionNumber
        {
            get { return m_nExtractionNumber; }
            set
            {
                if (m_nExtractionNumber != value)
                {
                    m_nExtractionNumber = value;
                    RaiseExtractionChanged();
                }
            }
        }

        /// <summary>
        /// This property determines the transaction type
        /// </summary>
        private RowsTransactionType m_TransactionType;
        /// <summary>
        /// This setter has no equality check, so every assignment raises ExtractionChanged, even
        /// when the value is the same.
        /// </summary>
        public RowsTransactionType TransactionType
        {
            get { return m_TransactionType; }
            set
            {
                m_TransactionType = value;
                RaiseExtractionChanged();
            }
        }

        /// <summary>
        /// The generation results below are computed at run time. They are excluded from XML so
        /// they do not persist with saved options, and they raise no event.
        /// </summary>
        [XmlIgnore]
        public RowsGenerationMode GenerationMode
        {
            get { return m_GenerationMode; }
            set { m_GenerationMode = value; }
        }

        [XmlIgnore]
        public RowCounts GeneratedRowCounts
        {
            get { return m_GeneratedRowCounts; }
            set { m_GeneratedRowCounts = value; }
        }

        [XmlIgnore]
        public string GeneratedScriptSize
        {
            get { return m_sGeneratedScriptSize; }
            set { m_sGeneratedScriptSize = value; }
        }
    }
}
