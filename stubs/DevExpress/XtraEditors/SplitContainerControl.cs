// Stand-in for DevExpress: two panels side by side (Horizontal) or one above the other, with a splitter
// between them that the user drags; one panel can be hidden or collapsed.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SplitContainerControl : BaseControl
    {
        const int SplitterSize = 6;
        bool horizontal = true, collapsed, dragging;
        int position = 100;
        SplitPanelVisibility visibility;
        SplitFixedPanel fixedPanel = SplitFixedPanel.Panel1;

        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel { Text = "Panel1" };
            Panel2 = new SplitGroupPanel { Text = "Panel2" };
            Controls.Add(Panel1);
            Controls.Add(Panel2);
            Size = new Size(400, 200);
        }

        public SplitGroupPanel Panel1 { get; }
        public SplitGroupPanel Panel2 { get; }
        public bool Horizontal { get => horizontal; set { horizontal = value; Cursor = value ? Cursors.VSplit : Cursors.HSplit; PerformLayout(); } }
        public SplitPanelVisibility PanelVisibility { get => visibility; set { visibility = value; PerformLayout(); } }
        public SplitFixedPanel FixedPanel { get => fixedPanel; set { fixedPanel = value; PerformLayout(); } }
        public SplitCollapsePanel CollapsePanel { get; set; }
        public bool IsSplitterFixed { get; set; }
        /// <summary>
        /// ShowCaption is only stored and no panel caption is ever drawn, unlike DevExpress, which
        /// shows the panels' captions when it is true.
        /// </summary>
        public bool ShowCaption { get; set; }
        public Rectangle SplitterBounds { get; private set; }
        public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();

        public bool Collapsed
        {
            get => collapsed;
            set { if (collapsed == value) return; collapsed = value; PerformLayout(); SplitGroupPanelCollapsed?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>The size of the fixed panel (Panel2 when it is the fixed one, else Panel1).</summary>
        public int SplitterPosition
        {
            get => position;
            set { if (position == value) return; position = Math.Max(0, value); PerformLayout(); SplitterPositionChanged?.Invoke(this, EventArgs.Empty); }
        }

        public event EventHandler SplitterPositionChanged;
        public event EventHandler SplitterMoved;
        public event EventHandler SplitGroupPanelCollapsed;

        public void SetPanelCollapsed(bool value) => Collapsed = value;

        int Length => horizontal ? ClientSize.Width : ClientSize.Height;

        /// <summary>
        /// While the designer fills the panels, their layout waits: at EndInit they take their sizes
        /// first, so the anchored controls in them keep the places the designer gave them.
        /// </summary>
        public override void BeginInit()
        {
            base.BeginInit();
            Panel1.SuspendLayout();
            Panel2.SuspendLayout();
        }

        public override void EndInit()
        {
            base.EndInit();
            LayoutPanels();
            Panel1.ResumeLayout(false);
            Panel2.ResumeLayout(false);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            LayoutPanels();
        }

        void LayoutPanels()
        {
            if (Panel1 == null) return;
            var c = ClientRectangle;
            bool hide1 = visibility == SplitPanelVisibility.Panel2 || collapsed && CollapsePanel == SplitCollapsePanel.Panel1;
            bool hide2 = visibility == SplitPanelVisibility.Panel1 || collapsed && CollapsePanel != SplitCollapsePanel.Panel1;
            Panel1.Visible = !hide1;
            Panel2.Visible = !hide2;
            if (hide1 || hide2) { (hide1 ? Panel2 : Panel1).Bounds = c; SplitterBounds = Rectangle.Empty; return; }
            int first = fixedPanel == SplitFixedPanel.Panel2 ? Length - position - SplitterSize : position;
            first = Math.Max(Panel1.MinSize, Math.Min(first, Length - SplitterSize - Panel2.MinSize));
            first = Math.Max(0, first);
            if (horizontal)
            {
                Panel1.Bounds = new Rectangle(0, 0, first, c.Height);
                SplitterBounds = new Rectangle(first, 0, SplitterSize, c.Height);
                Panel2.Bounds = new Rectangle(first + SplitterSize, 0, Math.Max(0, c.Width - first - SplitterSize), c.Height);
            }
            else
            {
                Panel1.Bounds = new Rectangle(0, 0, c.Width, first);
                SplitterBounds = new Rectangle(0, first, c.Width, SplitterSize);
                Panel2.Bounds = new Rectangle(0, first + SplitterSize, c.Width, Math.Max(0, c.Height - first - SplitterSize));
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && !IsSplitterFixed && SplitterBounds.Contains(e.Location)) { dragging = true; Capture = true; }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!dragging) return;
            int at = horizontal ? e.X : e.Y;
            SplitterPosition = fixedPanel == SplitFixedPanel.Panel2 ? Length - at - SplitterSize / 2 : at - SplitterSize / 2;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!dragging) return;
            dragging = false;
            Capture = false;
            SplitterMoved?.Invoke(this, EventArgs.Empty);
        }
    }
}
