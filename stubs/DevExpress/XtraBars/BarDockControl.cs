// Stand-in for DevExpress: the strip of a form's edge that holds the bars docked there, in rows by
// DockRow and, within a row, by DockCol; it sizes itself to its bars.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    [ToolboxItem(false)]
    public class BarDockControl : Control
    {
        int updateCount;
        bool inLayout;

        public BarDockControl()
        {
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
        }

        [Browsable(false)]
        public BarManager Manager { get; internal set; }

        public BarDockStyle DockStyle
        {
            get
            {
                switch (Dock)
                {
                    case System.Windows.Forms.DockStyle.Top: return BarDockStyle.Top;
                    case System.Windows.Forms.DockStyle.Bottom: return BarDockStyle.Bottom;
                    case System.Windows.Forms.DockStyle.Left: return BarDockStyle.Left;
                    case System.Windows.Forms.DockStyle.Right: return BarDockStyle.Right;
                    default: return this is StandaloneBarDockControl ? BarDockStyle.Standalone : BarDockStyle.None;
                }
            }
        }

        bool Vertical => Dock == System.Windows.Forms.DockStyle.Left || Dock == System.Windows.Forms.DockStyle.Right;

        public void BeginUpdate() { updateCount++; SuspendLayout(); }
        public void EndUpdate() { if (updateCount > 0) updateCount--; ResumeLayout(true); }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // The bars are placed once the window exists (as its form is shown), not while the
            // code that builds it is still setting their items up.
            if (inLayout || updateCount > 0 || !IsHandleCreated) return;
            inLayout = true;
            try { Arrange(); }
            finally { inLayout = false; }
        }

        /// <summary>Places the visible strips in rows (columns on the left and right edges).</summary>
        void Arrange()
        {
            var bars = (Manager?.Bars.Where(b => b.Strip != null && b.Strip.Parent == this && b.Strip.Visible) ?? Enumerable.Empty<Bar>())
                .OrderBy(b => b.IsMainMenu ? -1 : b.IsStatusBar ? int.MaxValue : b.DockRow).ThenBy(b => b.DockCol).ToList();
            int along = 0, across = 0, rowSize = 0, row = int.MinValue;
            int limit = Vertical ? Math.Max(Height, 1) : Math.Max(Width, 1);
            foreach (var bar in bars)
            {
                var strip = bar.Strip;
                bool whole = bar.IsMainMenu || bar.IsStatusBar || bar.OptionsBar.UseWholeRow || bar.OptionsBar.MultiLine;
                int key = bar.IsMainMenu ? -1 : bar.IsStatusBar ? int.MaxValue : bar.DockRow;
                var pref = strip.GetPreferredSize(Size.Empty);
                int len = Vertical ? pref.Height : pref.Width, thick = Vertical ? pref.Width : Thickness(strip, pref);
                if (key != row || whole || (along > 0 && along + len > limit))
                {
                    across += rowSize;
                    along = 0;
                    rowSize = 0;
                    row = key;
                }
                if (whole) len = limit;
                else len = Math.Min(len, limit - along);
                strip.AutoSize = false;
                strip.Bounds = Vertical ? new Rectangle(across, along, thick, len) : new Rectangle(along, across, len, thick);
                along += len;
                rowSize = Math.Max(rowSize, thick);
                if (whole) along = limit;
            }
            across += rowSize;
            if (this is StandaloneBarDockControl) return;
            if (Vertical) { if (Width != across) Width = across; }
            else if (Height != across) Height = across;
        }

        /// <summary>
        /// The height of a horizontal strip: its tallest item. Mono's strips answer their own
        /// height and padding as the preferred height, so a row sized from that grows at each layout.
        /// </summary>
        static int Thickness(ToolStrip strip, Size pref)
        {
            var items = strip.Items.Cast<ToolStripItem>().Where(i => i.Available).ToList();
            return items.Count == 0 ? pref.Height
                : items.Max(i => i.GetPreferredSize(Size.Empty).Height + i.Margin.Vertical) + strip.Padding.Vertical;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            PerformLayout();
        }

        // A layout while its window was hidden (a closed drop-down) left its strips out, as they
        // were not visible then: laid out again as it shows.
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible) PerformLayout();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (!inLayout) PerformLayout();
        }
    }
}
