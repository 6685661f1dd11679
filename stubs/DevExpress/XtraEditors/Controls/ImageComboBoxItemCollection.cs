// Stand-in for DevExpress: the items of an image combo box.
using System.Collections;

namespace DevExpress.XtraEditors.Controls
{
    public class ImageComboBoxItemCollection : ComboBoxItemCollection
    {
        public new ImageComboBoxItem this[int index] { get => (ImageComboBoxItem)base[index]; set => base[index] = value; }

        public void Add(string description, object value, int imageIndex) => Add(new ImageComboBoxItem(description, value, imageIndex));

        /// <summary>The item whose value equals the given one, or null.</summary>
        public ImageComboBoxItem GetItem(object value)
        {
            foreach (ImageComboBoxItem i in this)
                if (Equals(i.Value, value) || i.Value != null && value != null && i.Value.ToString() == value.ToString() && !(value is string) == !(i.Value is string)) return i;
            return null;
        }

    }
}
