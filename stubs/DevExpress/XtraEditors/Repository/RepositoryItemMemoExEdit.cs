// Stand-in for DevExpress: the settings of a text editor that drops down a multi-line box.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemMemoExEdit : RepositoryItemPopupBase
    {
        public ScrollBars ScrollBars { get; set; } = ScrollBars.Both;
        public bool WordWrap { get; set; } = true;
        public bool ShowIcon { get; set; } = true;
    }
}
