// Stand-in for DevExpress: the settings of a progress bar.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemProgressBar : RepositoryItemBaseProgressBar
    {
        int minimum, maximum = 100;

        public int Minimum { get => minimum; set { minimum = value; OnPropertiesChanged(); } }
        public int Maximum { get => maximum; set { maximum = value; OnPropertiesChanged(); } }
        public int Step { get; set; } = 10;
        public bool PercentView { get; set; } = true;
    }
}
