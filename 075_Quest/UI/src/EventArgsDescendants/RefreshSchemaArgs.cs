using System;

namespace Quest.DataCompare.UI.EventArgsDescendants
{
    /// <summary>
    /// Reading both servers' models again for a project.
    /// </summary>
    public class RefreshSchemaArgs : EventArgs
    {
        public DataCompareProject Project { get; set; }
        public ProgressControl Progress { get; set; }
        public bool Result { get; set; }
    }
}
