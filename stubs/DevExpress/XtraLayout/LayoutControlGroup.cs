// Stand-in for DevExpress: a group of layout items; new items go below the last one.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutControlGroup() { Items = new LayoutGroupItemCollection(this); }

        public LayoutGroupItemCollection Items { get; }
        public bool GroupBordersVisible { get; set; } = true;
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public AppearanceObject AppearanceGroup { get; } = new AppearanceObject();
        internal LayoutControl OwnerControl { get; set; }
        public int ItemCount => Items.Count;

        /// <summary>The lowest edge of the group's items, where the next item goes.</summary>
        int NextTop()
        {
            int top = 0;
            foreach (var i in Items) top = System.Math.Max(top, i.Bounds.Bottom);
            return top;
        }

        T Place<T>(T item, Size size) where T : BaseLayoutItem
        {
            // An item keeps its own size or the default passed in, and is stacked at the left
            // below the rest. DevExpress instead stretches added items across the group.
            if (item.Size.IsEmpty) item.Size = size;
            item.Location = new Point(0, NextTop());
            Items.Add(item);
            return item;
        }

        public LayoutControlItem AddItem() => Place(new LayoutControlItem(), new Size(Size.Width > 0 ? Size.Width : 200, 24));
        public LayoutControlItem AddItem(string text, Control control)
        {
            var item = new LayoutControlItem { Text = text, Control = control };
            return Place(item, new Size(System.Math.Max(control?.Width ?? 0, 100), (control?.Height ?? 20) + 4));
        }
        public BaseLayoutItem AddItem(BaseLayoutItem item) => Place(item, new Size(Size.Width > 0 ? Size.Width : 200, 10));
        public LayoutControlGroup AddGroup(string text) => Place(new LayoutControlGroup { Text = text }, new Size(Size.Width > 0 ? Size.Width : 200, 30));
    }
}
