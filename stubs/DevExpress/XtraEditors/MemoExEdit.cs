// Stand-in for DevExpress: a text editor that drops down a multi-line box to edit long text.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class MemoExEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMemoExEdit();
        public new RepositoryItemMemoExEdit Properties => (RepositoryItemMemoExEdit)base.Properties;

        protected override Control CreatePopupControl() =>
            new TextBox { Multiline = true, AcceptsReturn = true, Height = 150, ScrollBars = Properties.ScrollBars, WordWrap = Properties.WordWrap };

        protected override void OnPopupShowing(Control popup) { popup.Text = EditValue?.ToString() ?? ""; }
        protected override object GetPopupValue(Control popup) => popup.Text;
    }
}
