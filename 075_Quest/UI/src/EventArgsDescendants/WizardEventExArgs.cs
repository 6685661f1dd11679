using System;
using Quest.Toad.Controls;

namespace Quest.DataCompare.UI.EventArgsDescendants
{
    /// <summary>
    /// What the comparison wizard works on and how it ended (ReturnState false: cancelled).
    /// </summary>
    public class WizardEventExArgs : EventArgs
    {
        public Parameters LinkParameters { get; set; }
        public DataCompareProject Project { get; set; }
        public Slider Slider { get; set; }
        public object Tag { get; set; }
        public bool ReturnState { get; set; }
    }
}
