using System;

namespace Quest.DataCompare.UI.EventArgsDescendants
{
    /// <summary>
    /// A comparison run: the project, its progress and whether it went through.
    /// </summary>
    public class ComparisonArgs : EventArgs
    {
        public DataCompareProject Project { get; set; }
        public ProgressControl Progress { get; set; }
        public bool Result { get; set; }
    }
}
