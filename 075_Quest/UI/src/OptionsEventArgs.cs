using System;
using Quest.DataCompare.UI.GeneralUI;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// Options changed (or to be shown): by whom, which, and whether open comparisons should be refreshed.
    /// </summary>
    public class OptionsEventArgs : EventArgs
    {
        public UsedBy UsedBy { get; set; }
        public OptionsType TypeOptions { get; set; }
        public bool NeedRefresh { get; set; }
    }
}
