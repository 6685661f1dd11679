// Stand-in for DevExpress: the items of an image list box.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class ImageListBoxItemCollection : ListBoxItemCollection
    {
        public new ImageListBoxItem this[int index] { get => (ImageListBoxItem)base[index]; set => base[index] = value; }

        public int Add(object value, int imageIndex) => Add(new ImageListBoxItem(value, imageIndex));
        public void AddRange(ImageListBoxItem[] items) { BeginUpdate(); foreach (var i in items) Add(i); EndUpdate(); }
        protected override object Wrap(object item) => item as ImageListBoxItem ?? new ImageListBoxItem(item);
    }
}
