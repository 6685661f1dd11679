/*
 * Signature for handlers of events raised by a HistoryControl.
 */
using Quest.Toad.Util;

namespace Quest.Toad.ChangeHistory
{
    public delegate void HistoryControlEventDelegate(HistoryControl control, HistoryControlEventArgs e);
}
