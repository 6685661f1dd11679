// Stand-in for DevExpress: the settings of a calculator editor.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCalcEdit : RepositoryItemPopupBase
    {
        public int Precision { get; set; } = 6;
        public bool ShowCloseButton { get; set; }
    }
}
