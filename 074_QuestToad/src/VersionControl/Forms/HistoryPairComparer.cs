/*
 * Orders pairs of a history entry and a string by the entry's Timestamp, ascending. The string is
 * never consulted, so pairs with equal timestamps compare as equal.
 */
using System;
using System.Collections.Generic;
using Quest.Toad.VersionControl;

namespace Quest.Toad.VersionControl.Forms {
    internal sealed class HistoryPairComparer : IComparer<KeyValuePair<IDatabaseObjectHistory, string>> {
        #region IComparer<KeyValuePair<IDatabaseObjectHistory, string>> Members

        public int Compare(KeyValuePair<IDatabaseObjectHistory, string> x, KeyValuePair<IDatabaseObjectHistory, string> y) {
            return x.Key.Timestamp.CompareTo(y.Key.Timestamp);
        }

        #endregion
    }
}
