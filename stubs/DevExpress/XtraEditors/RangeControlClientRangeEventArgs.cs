// Stand-in for DevExpress: a change of a range control client's range.
using System;

namespace DevExpress.XtraEditors
{
    public class RangeControlClientRangeEventArgs : EventArgs
    {
        public RangeControlClientRangeEventArgs(RangeControlRange range) { Range = range; }

        public RangeControlRange Range { get; set; }
    }

    public delegate void ClientRangeChangedEventHandler(object sender, RangeControlClientRangeEventArgs e);
}
