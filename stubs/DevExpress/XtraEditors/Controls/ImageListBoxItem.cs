// Stand-in for DevExpress: an item of an image list box: a value and an image index.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class ImageListBoxItem : ListBoxItem
    {
        public ImageListBoxItem() { }
        public ImageListBoxItem(object value) : base(value) { }
        public ImageListBoxItem(object value, int imageIndex) : base(value) { ImageIndex = imageIndex; }
        public ImageListBoxItem(object value, string description, int imageIndex) : this(value, imageIndex) { Description = description; }

        public int ImageIndex { get; set; } = -1;
        public string Description { get; set; }
        public override string ToString() => Description ?? base.ToString();
    }
}
