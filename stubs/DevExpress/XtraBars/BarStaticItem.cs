// Stand-in for DevExpress: a text label in a bar; in the status bar it can take the spare width.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarStaticItem : BarItem
    {
        BarStaticItemSize autoSize = BarStaticItemSize.Content;
        int width;

        public BarStaticItem() { }

        public BarStaticItemSize AutoSize { get => autoSize; set { autoSize = value; Changed(); } }
        public int Width { get => width; set { width = value; Changed(); } }
        public StringAlignment TextAlignment { get; set; } = StringAlignment.Center;
        public bool UseOwnFont { get; set; }
        public Font OwnFont { get; set; }
        /// <summary>
        /// LeftIndent and RightIndent are only stored: UpdateView never applies them to the label,
        /// unlike DevExpress, where they indent the item's caption from its left and right edges.
        /// </summary>
        public int LeftIndent { get; set; }
        public int RightIndent { get; set; }

        internal override ToolStripItem CreateView(BarItemLink link, bool inMenu, int depth)
        {
            ToolStripItem view = inMenu ? new ToolStripMenuItem() : link.Bar?.Strip is StatusStrip ? new ToolStripStatusLabel() : (ToolStripItem)new ToolStripLabel();
            view.Click += (s, e) => OnClick(link);
            return view;
        }

        internal override void UpdateView(ToolStripItem view, BarItemLink link, bool inMenu)
        {
            base.UpdateView(view, link, inMenu);
            if (UseOwnFont && OwnFont != null) view.Font = OwnFont;
            view.TextAlign = TextAlignment == StringAlignment.Near ? ContentAlignment.MiddleLeft
                : TextAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter;
            if (view is ToolStripStatusLabel status) status.Spring = autoSize == BarStaticItemSize.Spring;
            if (!inMenu && autoSize == BarStaticItemSize.None && width > 0) { view.AutoSize = false; view.Width = width; }
        }
    }
}
