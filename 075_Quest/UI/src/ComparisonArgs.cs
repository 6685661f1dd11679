using System;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// A comparison run: the project, its progress and whether it went through.
    /// </summary>
    public class ComparisonArgs : EventArgs
    {
        public DataCompareProject Project { get; set; }
        public ProgressControl Progress { get; set; }
        public bool Result { get; set; }

        /// <summary>
        /// The project file a run that loads a project (IsLoadingProject) opens afterwards.
        /// </summary>
        public string AfterLoadingFilename { get; set; }
        public bool IsLoadingProject { get; set; }
    }
}
