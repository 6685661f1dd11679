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

        protected override Image GetItemImage(int index)
        {
            var images = ImageList is ImageList il ? il.Images : ImageList is ImageCollection ic ? ic.Images : null;
            return GetItem(index) is ImageListBoxItem item && images != null && item.ImageIndex >= 0 && item.ImageIndex < images.Count ? images[item.ImageIndex] : null;
        }
    }
}
