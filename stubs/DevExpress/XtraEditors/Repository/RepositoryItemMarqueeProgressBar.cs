// Stand-in for DevExpress: the settings of a marquee progress bar.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemMarqueeProgressBar : RepositoryItemBaseProgressBar
    {
        bool stopped;

        public bool Stopped { get => stopped; set { stopped = value; OnPropertiesChanged(); } }
        public int MarqueeAnimationSpeed { get; set; } = 100;
    }
}
