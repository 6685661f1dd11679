// Stand-in for DevExpress: a combo box of check boxes; the edit value is the checked values joined by the separator.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CheckedComboBoxEdit : PopupBaseEdit
    {
        public CheckedComboBoxEdit() { Properties.TextEditStyle = TextEditStyles.DisableTextEditor; }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckedComboBoxEdit();
        public new RepositoryItemCheckedComboBoxEdit Properties => (RepositoryItemCheckedComboBoxEdit)base.Properties;

        protected override Control CreatePopupControl()
        {
            // The popup is a bare CheckedListBox with no Select All row and no OK or Cancel
            // buttons, unlike the DevExpress popup, which shows them by default; Enter closes it.
            var list = new CheckedListBox { CheckOnClick = true, IntegralHeight = false, Height = 140 };
            list.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) ClosePopup(); };
            return list;
        }

        protected override void OnPopupShowing(Control popup)
        {
            var list = (CheckedListBox)popup;
            var sep = Properties.SeparatorChar.ToString();
            var current = new HashSet<string>(Array.ConvertAll((EditValue?.ToString() ?? "").Split(new[] { sep }, StringSplitOptions.RemoveEmptyEntries), v => v.Trim()));
            list.Items.Clear();
            foreach (CheckedListBoxItem i in Properties.Items)
                list.Items.Add(i, current.Contains(i.Value?.ToString()?.Trim() ?? "") || current.Count == 0 && i.CheckState == CheckState.Checked);
        }

        protected override object GetPopupValue(Control popup)
        {
            var values = new List<string>();
            foreach (CheckedListBoxItem i in ((CheckedListBox)popup).CheckedItems) values.Add(i.Value?.ToString());
            return string.Join(Properties.SeparatorChar + " ", values);
        }
    }
}
