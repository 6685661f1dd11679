// Stand-in for DevExpress: the settings shared by the progress bars.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemBaseProgressBar : RepositoryItem
    {
        public bool ShowTitle { get; set; }
        public ProgressViewStyle ProgressViewStyle { get; set; }
        public System.Drawing.Color StartColor { get; set; }
        public System.Drawing.Color EndColor { get; set; }
    }
}
