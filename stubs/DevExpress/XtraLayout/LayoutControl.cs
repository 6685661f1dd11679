// Stand-in for DevExpress: a control that places the controls of its items at the items' bounds
// (designer bounds, or stacked as items are added), with captions, and hides the items not shown.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraLayout
{
    public class LayoutControl : Panel, ISupportInitialize, ISupportLookAndFeel, IStyleController
    {
        LayoutControlGroup root;
        int lockLayout;

        public LayoutControl()
        {
            LookAndFeel = new UserLookAndFeel(this);
            Root = new LayoutControlGroup { Name = "Root", TextVisible = false };
        }

        public LayoutControlGroup Root
        {
            get => root;
            set { if (root != null) root.OwnerControl = null; root = value; if (value != null) value.OwnerControl = this; Relayout(); }
        }

        public UserLookAndFeel LookAndFeel { get; }
        public bool IgnoreChildren => false;
        public bool AllowCustomizationMenu { get; set; } = true;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public BorderStyles BorderStyle { get; set; } = BorderStyles.Default;

        public LayoutControlGroup AddGroup(string text) => Root.AddGroup(text);
        public LayoutControlItem AddItem(string text, Control control) { if (control != null && control.Parent != this) Controls.Add(control); return Root.AddItem(text, control); }
        public BaseLayoutItem AddItem(BaseLayoutItem item) => Root.AddItem(item);

        public void BeginUpdate() => lockLayout++;
        public void EndUpdate() { if (--lockLayout <= 0) { lockLayout = 0; Relayout(); } }
        public void BeginInit() => lockLayout++;
        public void EndInit() => EndUpdate();

        public override Size GetPreferredSize(Size proposedSize)
        {
            var r = Extent(root, Point.Empty);
            return new Size(r.Right, r.Bottom);
        }

        static Rectangle Extent(LayoutControlGroup g, Point origin)
        {
            var r = Rectangle.Empty;
            if (g == null) return r;
            foreach (var i in g.Items)
            {
                if (!i.Visible) continue;
                var b = new Rectangle(origin.X + i.Location.X, origin.Y + i.Location.Y, i.Size.Width, i.Size.Height);
                r = r.IsEmpty ? b : Rectangle.Union(r, b);
                if (i is LayoutControlGroup sub) { var s = Extent(sub, b.Location); if (!s.IsEmpty) r = Rectangle.Union(r, s); }
            }
            return r;
        }

        /// <summary>Puts every item's control at the item's bounds, below or beside its caption.</summary>
        internal void Relayout()
        {
            // Items keep the sizes and locations they were given. Unlike DevExpress, nothing
            // stretches items to the control's width or moves them apart when they overlap.
            if (lockLayout > 0 || root == null) return;
            SuspendLayout();
            Place(root, new Point(root.Padding.Left, root.Padding.Top), root.Visible);
            ResumeLayout();
            Invalidate();
        }

        void Place(LayoutControlGroup g, Point origin, bool shown)
        {
            int captionHeight = g != root && g.TextVisible && g.Text.Length > 0 ? Font.Height + 6 : 0;
            foreach (var i in g.Items)
            {
                var b = new Rectangle(origin.X + i.Location.X, origin.Y + captionHeight + i.Location.Y, i.Size.Width, i.Size.Height);
                if (i is LayoutControlGroup sub) { Place(sub, b.Location, shown && sub.Visible); continue; }
                if (!(i is LayoutControlItem item) || item.Control == null) continue;
                var c = item.Control;
                if (c.Parent != this) Controls.Add(c);
                c.Visible = shown && item.Visible;
                var p = item.Padding;
                var r = new Rectangle(b.X + p.Left, b.Y + p.Top, Math.Max(0, b.Width - p.Width), Math.Max(0, b.Height - p.Height));
                if (item.TextVisible && item.Text.Length > 0)
                {
                    var ts = item.TextSize.IsEmpty ? TextRenderer.MeasureText(item.Text, Font) : item.TextSize;
                    int gap = ts.IsEmpty ? 0 : item.TextToControlDistance;
                    if (item.TextLocation == Locations.Top) { r.Y += ts.Height + gap; r.Height -= ts.Height + gap; }
                    else { r.X += ts.Width + gap; r.Width -= ts.Width + gap; }
                }
                c.Bounds = new Rectangle(r.X, r.Y, Math.Max(0, r.Width), Math.Max(0, r.Height));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Only captions are painted here. Group borders, skins and the Appearance and
            // BorderStyle settings are never drawn, whereas DevExpress draws them.
            base.OnPaint(e);
            if (root != null) PaintCaptions(e.Graphics, root, new Point(root.Padding.Left, root.Padding.Top));
        }

        void PaintCaptions(Graphics g, LayoutControlGroup group, Point origin)
        {
            if (!group.Visible) return;
            int captionHeight = group != root && group.TextVisible && group.Text.Length > 0 ? Font.Height + 6 : 0;
            if (captionHeight > 0)
                TextRenderer.DrawText(g, group.Text, group.AppearanceGroup.Options.UseFont ? group.AppearanceGroup.Font : Font,
                    new Rectangle(origin.X, origin.Y, Math.Max(group.Size.Width, 200), captionHeight), ForeColor, TextFormatFlags.VerticalCenter);
            foreach (var i in group.Items)
            {
                var b = new Rectangle(origin.X + i.Location.X, origin.Y + captionHeight + i.Location.Y, i.Size.Width, i.Size.Height);
                if (i is LayoutControlGroup sub) { PaintCaptions(g, sub, b.Location); continue; }
                if (!i.Visible || !i.TextVisible || i.Text.Length == 0 || i is EmptySpaceItem || i is SplitterItem) continue;
                var p = i.Padding;
                // Item captions use the control's Font and ForeColor and ignore
                // AppearanceItemCaption, unlike DevExpress, which draws captions with that
                // appearance.
                TextRenderer.DrawText(g, i.Text, Font, new Point(b.X + p.Left, b.Y + p.Top), ForeColor);
            }
        }
    }
}
