using System;

namespace Quest.Toad.ChangeHistory
{
    using VersionControl;

    /// <summary>
    /// Provides data for those events which are related to changing a revision in the history control.
    /// </summary>
    public sealed class HistoryControlEventArgs : EventArgs
    {
        private readonly IDatabaseObjectHistory[] entries;
        private readonly bool currentOnlySelected;
        private readonly IDatabaseObjectHistory headRevision;

        /// <summary>
        /// Initializes a new <see cref="HistoryControlEventArgs"/> instance for multiple selected <paramref name="entries"/>.
        /// </summary>
        /// <param name="entries">Selected versions.</param>
        /// <param name="currentOnly">Should server check-out version be included?</param>
        public HistoryControlEventArgs(IDatabaseObjectHistory[] entries, IDatabaseObjectHistory headRevision, bool currentOnly)
        {
            // Copies the array so later changes to the caller's selection do not alter this
            // event's entries; a null argument throws here.
            this.entries = (IDatabaseObjectHistory[])entries.Clone();
            this.headRevision = headRevision;
            currentOnlySelected = currentOnly;
        }

        /// <summary>
        /// Initializes a new <see cref="HistoryControlEventArgs"/> instance for single <paramref name="entry"/>.
        /// </summary>
        /// <param name="entry">Selected version.</param>
        /// <param name="currentOnly">Should server check-out version be included?</param>
        public HistoryControlEventArgs(IDatabaseObjectHistory entry, IDatabaseObjectHistory headRevision, bool currentOnly)
        {
            // Wraps the single entry in a one-element array, so EntryCount is always 1 for this
            // constructor, even when the entry is null.
            entries = new[] {entry};
            this.headRevision = headRevision;
            currentOnlySelected = currentOnly;
        }

        /// <summary>
        /// HEAD reference for currently checked out source code.
        /// </summary>
        public IDatabaseObjectHistory HeadHistory
        {
            get { return headRevision; }
        }

        #region Public Properties

        /// <summary>
        /// Gets whether user selected to list server current version.
        /// </summary>
        /// <value>
        /// <b>True</b> if user chose to see server current version, <b>false</b> otherwise.
        /// </value>
        public bool CurrentOnlySelected
        {
            get { return currentOnlySelected; }
        }

        /// <summary>
        /// Gets first selected cache entry.
        /// </summary>
        /// <value>
        /// First selected cache entry.
        /// </value>
        public IDatabaseObjectHistory FirstEntry
        {
            get
            {
                // Returns null instead of throwing when there is no selection, so callers can test
                // FirstEntry directly.
                if (entries == null || entries.Length <= 0)
                    return null;
                return entries[0];
            }
        }

        /// <summary>
        /// Gets array of selected cache entries.
        /// </summary>
        /// <returns>Array of selected cache entries.</returns>
        public IDatabaseObjectHistory[] GetEntries()
        {
            // Returns the stored array itself, not a copy, so a caller that writes into it changes
            // what later handlers of the same event see.
            return entries;
        }

        /// <summary>
        /// Gets number of selected cache entries.
        /// </summary>
        /// <value>
        /// Number of selected cache entries.</value>
        public int EntryCount
        {
            // Treats a missing array as an empty selection, matching FirstEntry.
            get { return entries == null ? 0 : entries.Length; }
        }

        #endregion
    }
}
