// Stand-in for DevExpress: the settings of a progress bar.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemBaseProgressBar : RepositoryItem
    {
        public bool ShowTitle { get; set; }
        public ProgressViewStyle ProgressViewStyle { get; set; }
        public System.Windows.Forms.Orientation ProgressKind { get; set; }
        public System.Drawing.Color StartColor { get; set; }
        public System.Drawing.Color EndColor { get; set; }
    }

    public class RepositoryItemProgressBar : RepositoryItemBaseProgressBar
    {
        int minimum, maximum = 100;

        public int Minimum { get => minimum; set { minimum = value; OnPropertiesChanged(); } }
        public int Maximum { get => maximum; set { maximum = value; OnPropertiesChanged(); } }
        public int Step { get; set; } = 10;
        public bool PercentView { get; set; } = true;
    }

    public class RepositoryItemMarqueeProgressBar : RepositoryItemBaseProgressBar
    {
        bool stopped;

        public bool Stopped { get => stopped; set { stopped = value; OnPropertiesChanged(); } }
        public int MarqueeAnimationSpeed { get; set; } = 100;
    }
}
