namespace Quest.DataCompare.PL
{
    /// <summary>
    /// Represents the results of comparison for the object's pair of the object tree.
    /// </summary>
    public class ComparisonResults
    {
        private string m_Name;
        private int m_Equal;
        private int m_Different;
        private int m_TargetOnly;
        private int m_SourceOnly;
        private ObjectWithColumnsPair m_PairTableOrView;
        private string m_ErrorMessage = string.Empty;

        /// <summary>
        /// Creates a new instance of the <see cref="ComparisonResults"/> class using specified values.
        /// </summary>
        /// <param name="pair">Data for measurement.</param>
        /// <param name="error">Error flag.</param>
        /// <param name="errorMessage">A message that describes the error.</param>
        public ComparisonResults(ObjectWithColumnsPair pair, bool error, string errorMessage)
        {
            m_Name = pair.PairName;
            // On error, all four counts are set to -1 to mark that no result is available.
            if (!error)
            {
                m_Equal = pair.DataDiff.RCounts.Equal;
                m_Different = pair.DataDiff.RCounts.Different;
                m_TargetOnly = pair.DataDiff.RCounts.TargetOnly;
                m_SourceOnly = pair.DataDiff.RCounts.SourceOnly;
            }
            else
            {
                m_Equal = m_Different = m_TargetOnly = m_SourceOnly = -1;
            }
            m_PairTableOrView = pair;
            m_ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        // ReSharper disable once MemberCanBePrivate.Global
        public string Name
        {
            get { return m_Name; }
            // The setters assign only when the value changes. They raise no notification.
            set { if (m_Name != value) { m_Name = value; } }
        }

        /// <summary>
        /// Gets or sets the Equal.
        /// </summary>
        public int Equal
        {
            get { return m_Equal; }
            set { if (m_Equal != value) { m_Equal = value; } }
        }

        /// <summary>
        /// Gets or sets the Different.
        /// </summary>
        public int Different
        {
            get { return m_Different; }
            set { if (m_Different != value) {m_Different = value; } }
        }

        /// <summary>
        /// Gets or sets the SourceOnly.
        /// </summary>
        public int SourceOnly
        {
            get { return m_SourceOnly; }
            set { if (m_SourceOnly != value) { m_SourceOnly = value; } }
        }

        /// <summary>
        /// Gets or sets the TargetOnly.
        /// </summary>
        public int TargetOnly
        {
            get { return m_TargetOnly; }
            set { if (m_TargetOnly != value) { m_TargetOnly = value; } }
        }

        /// <summary>
        /// Gets or sets the ErrorMessage.
        /// </summary>
        public string ErrorMessage
        {
            get { return m_ErrorMessage; }
            set { m_ErrorMessage = value; }
        }

        /// <summary>
        /// Gets or sets the PairTable.
        /// </summary>
        public ObjectWithColumnsPair PairTable
        {
            get { return m_PairTableOrView; }
            set { m_PairTableOrView = value; }
        }
    }
}
