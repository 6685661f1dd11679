using System;

namespace Quest.DataCompare.UI.GeneralUI
{
    public delegate void ProjectChangedEventHandler(object sender, ProjectChangedEventArgs args);

    /// <summary>
    /// The open project changed: its file, its description and whether it has unsaved changes.
    /// </summary>
    public class ProjectChangedEventArgs : EventArgs
    {
        public bool ProjectModified { get; set; }
        public string FileName { get; set; }
        public string Description { get; set; }
    }
}
