// Stand-in for DevExpress: an item of an image combo box: a description, a value and an image index.
using System.Collections;

namespace DevExpress.XtraEditors.Controls
{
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

        public void AddEnum(System.Type enumType)
        {
            foreach (var v in System.Enum.GetValues(enumType)) Add(new ImageComboBoxItem(v.ToString(), v));
        }
    }
}
