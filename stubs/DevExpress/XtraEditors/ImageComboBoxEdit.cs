// Stand-in for DevExpress: a combo box of described items; the edit value is the chosen item's value.
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ImageComboBoxEdit : ComboBoxEdit
    {
        public ImageComboBoxEdit() { Properties.TextEditStyle = TextEditStyles.DisableTextEditor; }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemImageComboBox();
        public new RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)base.Properties;

        protected override object ItemToValue(object item) => item is ImageComboBoxItem i ? i.Value : item;

        protected override int IndexOfValue(object value)
        {
            var i = Properties.Items.GetItem(value);
            return i == null ? -1 : ListItems.IndexOf(i);
        }

        protected override object ParseText(string text)
        {
            foreach (ImageComboBoxItem i in Properties.Items) if (i.Description == text) return i.Value;
            return EditValue;
        }
    }
}
