/*
 * Orders database object history entries by ascending Timestamp for sorting; both entries must be
 * non-null.
 */
using System;
using System.Collections.Generic;

namespace Quest.Toad.VersionControl.Forms {
    internal sealed class HistoryDateComparer : IComparer<IDatabaseObjectHistory> {
        #region IComparer<IDatabaseObjectHistory> Members

        public int Compare(IDatabaseObjectHistory x, IDatabaseObjectHistory y) {
            return x.Timestamp.CompareTo(y.Timestamp);
        }

        #endregion
    }
}
