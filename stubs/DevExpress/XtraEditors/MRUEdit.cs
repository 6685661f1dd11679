// Stand-in for DevExpress: a combo box that remembers the texts entered, the latest first.
using System;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class MRUEdit : ComboBoxEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMRUEdit();
        public new RepositoryItemMRUEdit Properties => (RepositoryItemMRUEdit)base.Properties;

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            var text = Text;
            if (string.IsNullOrEmpty(text)) return;
            Properties.Items.Remove(text);
            Properties.Items.Insert(0, text);
            while (Properties.MaxItemCount > 0 && Properties.Items.Count > Properties.MaxItemCount) Properties.Items.RemoveAt(Properties.Items.Count - 1);
        }
    }
}
