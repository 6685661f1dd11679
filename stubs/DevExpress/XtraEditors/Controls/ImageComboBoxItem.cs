// Stand-in for DevExpress: an item of an image combo box: a description, a value and an image index.
using System.Collections;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// A constructor given only a description also uses it as the value, and any constructor
    /// without an image index sets -1.
    /// </summary>
    public class ImageComboBoxItem : ComboBoxItem
    {
        public ImageComboBoxItem() : this("", null, -1) { }
        public ImageComboBoxItem(string description) : this(description, description, -1) { }
        public ImageComboBoxItem(object value) : this(value?.ToString() ?? "", value, -1) { }
        public ImageComboBoxItem(string description, int imageIndex) : this(description, description, imageIndex) { }
        public ImageComboBoxItem(string description, object value) : this(description, value, -1) { }
        public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }

        public string Description { get; set; }
        public int ImageIndex { get; set; }
        public override string ToString() => Description ?? "";
    }
}
