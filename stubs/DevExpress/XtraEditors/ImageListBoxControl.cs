// Stand-in for DevExpress: a list box whose items show an image from ImageList before their text.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class ImageListBoxControl : BaseListBoxControl
    {
        public ImageListBoxControl() { List.DrawMode = DrawMode.OwnerDrawFixed; }

        protected override ListBoxItemCollection CreateItems() => new ImageListBoxItemCollection();
        public new ImageListBoxItemCollection Items => (ImageListBoxItemCollection)base.Items;
        public object ImageList { get; set; }
        /// <summary>The property of a data-bound item that gives its image index.</summary>
        public string ImageIndexMember { get; set; }

        protected override Image GetItemImage(int index)
        {
            var images = ImageList is ImageList il ? il.Images : ImageList is ImageCollection ic ? ic.Images : null;
            var o = GetItem(index);
            int i = o is ImageListBoxItem item ? item.ImageIndex
                : o != null && !string.IsNullOrEmpty(ImageIndexMember) && System.ComponentModel.TypeDescriptor.GetProperties(o)[ImageIndexMember]?.GetValue(o) is int n ? n : -1;
            return images != null && i >= 0 && i < images.Count ? images[i] : null;
        }
    }
}
