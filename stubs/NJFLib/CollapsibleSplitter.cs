// Stand-in for NJFLib.Controls: a splitter with a grip button in its middle; clicking the grip
// hides or shows the control it is set to collapse (ControlToHide).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NJFLib.Controls
{
    public class CollapsibleSplitter : Splitter
    {
        private Control controlToHide;
        private bool hot;

        public CollapsibleSplitter()
        {
            AnimationDelay = 20;
            AnimationStep = 20;
            HotColor = SystemColors.ControlLight;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Control ControlToHide
        {
            get { return controlToHide; }
            set { controlToHide = value; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool IsCollapsed
        {
            get { return controlToHide != null && !controlToHide.Visible; }
            set { if (value != IsCollapsed) ToggleState(); }
        }

        /// <summary>
        /// VisualStyle, UseAnimations, AnimationDelay, AnimationStep, ExpandParentForm,
        /// TrimClientAreaToControl and BorderStyle3D are kept, but nothing in this stub reads them.
        /// The grip always hides or shows the control at once and draws only a dotted bar, whereas
        /// the library animates by these settings and draws the grip in the chosen style.
        /// </summary>
        public VisualStyles VisualStyle { get; set; }
        public bool AllowHotTrack { get; set; }
        public Color HotColor { get; set; }
        public int AnimationDelay { get; set; }
        public int AnimationStep { get; set; }
        public bool UseAnimations { get; set; }
        public bool ExpandParentForm { get; set; }
        public bool TrimClientAreaToControl { get; set; }
        public Border3DStyle BorderStyle3D { get; set; }

        /// <summary>Raised after the grip hides or shows the control.</summary>
        public event EventHandler SplitterStateToggled;

        public void Collapse()
        {
            IsCollapsed = true;
        }

        public void Expand()
        {
            IsCollapsed = false;
        }

        /// <summary>Hides the control when it shows and shows it when it is hidden.</summary>
        public void ToggleState()
        {
            if (controlToHide == null) return;
            controlToHide.Visible = !controlToHide.Visible;
            Invalidate();
            SplitterStateToggled?.Invoke(this, EventArgs.Empty);
        }

        private Rectangle GripBounds
        {
            get
            {
                bool vertical = Dock == DockStyle.Left || Dock == DockStyle.Right;
                return vertical ? new Rectangle(0, (Height - 115) / 2, Width, 115) : new Rectangle((Width - 115) / 2, 0, 115, Height);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            bool inGrip = GripBounds.Contains(e.Location);
            Cursor = inGrip ? Cursors.Hand : (Dock == DockStyle.Left || Dock == DockStyle.Right ? Cursors.VSplit : Cursors.HSplit);
            if (AllowHotTrack && inGrip != hot) { hot = inGrip; Invalidate(); }
            if (!inGrip && !IsCollapsed) base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hot = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (GripBounds.Contains(e.Location)) ToggleState();
            else if (!IsCollapsed) base.OnMouseDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle grip = GripBounds;
            using (var brush = new SolidBrush(hot ? HotColor : BackColor)) e.Graphics.FillRectangle(brush, grip);
            bool vertical = grip.Height > grip.Width;
            for (int i = 10; i < (vertical ? grip.Height : grip.Width) - 10; i += 3)
            {
                var dot = vertical ? new Rectangle(grip.X + grip.Width / 2 - 1, grip.Y + i, 2, 2) : new Rectangle(grip.X + i, grip.Y + grip.Height / 2 - 1, 2, 2);
                e.Graphics.FillRectangle(SystemBrushes.ControlDark, dot);
            }
        }
    }
}
