// Stand-in for DevExpress: a tool window docked at an edge of the dock manager's form: a caption bar
// with a close button over a control container that holds the panel's control.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    [ToolboxItem(false)]
    public class DockPanel : ContainerControl
    {
        const int CaptionHeight = 20;
        DockingStyle dock = DockingStyle.Left;
        DockVisibility visibility = DockVisibility.Visible;
        ControlContainer container;

        public DockPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Padding = new Padding(0, CaptionHeight, 0, 0);
        }

        public Guid ID { get; set; } = Guid.NewGuid();
        public string TabText { get; set; }
        public int ImageIndex { get; set; } = -1;
        public Size OriginalSize { get; set; }
        public Size FloatSize { get; set; }
        public Point FloatLocation { get; set; }
        public DockPanelOptions Options { get; } = new DockPanelOptions();
        public DockManager DockManager { get; internal set; }
        internal Splitter Splitter { get; set; }

        /// <summary>Set by AddPanel: the panel grows to the size its control was designed at, until a size is set.</summary>
        internal bool FitToContent { get; set; }

        /// <summary>Grows, across the edge it is docked at, to the designed size of the control put in the panel.</summary>
        internal void FitTo(Size content)
        {
            if (!FitToContent || content.IsEmpty) return;
            if (base.Dock == DockStyle.Top || base.Dock == DockStyle.Bottom) Height = Math.Max(Height, content.Height + CaptionHeight);
            else if (base.Dock != DockStyle.Fill) Width = Math.Max(Width, content.Width);
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if ((specified & BoundsSpecified.Size) != 0) FitToContent = false;
            base.SetBoundsCore(x, y, width, height, specified);
        }

        /// <summary>The client area; made on first use unless the designer adds one.</summary>
        public ControlContainer ControlContainer
        {
            get
            {
                if (container == null) Controls.Add(new ControlContainer());
                return container;
            }
        }

        public new DockingStyle Dock
        {
            get => dock;
            set
            {
                dock = value;
                switch (value)
                {
                    case DockingStyle.Top: base.Dock = DockStyle.Top; break;
                    case DockingStyle.Bottom: base.Dock = DockStyle.Bottom; break;
                    case DockingStyle.Right: base.Dock = DockStyle.Right; break;
                    case DockingStyle.Fill: base.Dock = DockStyle.Fill; break;
                    default: base.Dock = DockStyle.Left; break;
                }
                if (Splitter != null) Splitter.Dock = base.Dock == DockStyle.Fill ? DockStyle.Left : base.Dock;
            }
        }

        public DockVisibility Visibility
        {
            get => visibility;
            set { visibility = value; Visible = value != DockVisibility.Hidden; }
        }

        /// <summary>Hides the panel and raises the manager's ClosedPanel.</summary>
        public void Close()
        {
            // Hides the panel and raises only ClosedPanel; DevExpress first raises the dock
            // manager's ClosingPanel, whose handlers can cancel the close, and this stub has no
            // such step.
            Visibility = DockVisibility.Hidden;
            DockManager?.OnClosedPanel(this);
        }

        public new void Show() => Visibility = DockVisibility.Visible;
        public new void Hide() => Visibility = DockVisibility.Hidden;

        /// <summary>Docks this panel on the same edge as the target, next to it.</summary>
        public void DockTo(DockPanel target)
        {
            if (target == null) return;
            Dock = target.Dock;
            (target.DockManager ?? DockManager)?.Attach(this, target);
        }

        public void DockTo(DockingStyle style)
        {
            Dock = style;
            DockManager?.Attach(this, null);
        }

        protected override ControlCollection CreateControlsInstance() => new DockPanelControls(this);

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Splitter != null) Splitter.Visible = Visible;
            if (Visible && visibility == DockVisibility.Hidden) visibility = DockVisibility.Visible;
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }
        protected override void OnEnter(EventArgs e) { base.OnEnter(e); Invalidate(); if (DockManager != null) DockManager.ActivePanel = this; }
        protected override void OnLeave(EventArgs e) { base.OnLeave(e); Invalidate(); }

        bool ShowCloseButton => Options.ShowCloseButton && (DockManager == null || DockManager.DockingOptions.ShowCloseButton);
        Rectangle CloseBounds => new Rectangle(Width - CaptionHeight, 0, CaptionHeight, CaptionHeight);

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var caption = new Rectangle(0, 0, Width, CaptionHeight);
            bool active = ContainsFocus;
            using (var back = new SolidBrush(active ? SystemColors.ActiveCaption : SystemColors.InactiveCaption))
                e.Graphics.FillRectangle(back, caption);
            var fore = active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
            var textBounds = new Rectangle(4, 0, Width - 8 - (ShowCloseButton ? CaptionHeight : 0), CaptionHeight);
            TextRenderer.DrawText(e.Graphics, Text, Font, textBounds, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            if (ShowCloseButton)
                TextRenderer.DrawText(e.Graphics, "\u00D7", Font, CloseBounds, fore, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left && ShowCloseButton && CloseBounds.Contains(e.Location)) Close();
            else if (e.Y < CaptionHeight) ControlContainer.SelectNextControl(null, true, true, true, false);
        }

        /// <summary>Controls added to the panel go into its control container; containers and child panels stay.</summary>
        sealed class DockPanelControls : ControlCollection
        {
            readonly DockPanel owner;

            public DockPanelControls(DockPanel owner) : base(owner) { this.owner = owner; }

            public override void Add(Control value)
            {
                if (value is ControlContainer c)
                {
                    if (owner.container != null && owner.container != c) base.Remove(owner.container);
                    owner.container = c;
                    base.Add(c);
                }
                else if (value is DockPanel) base.Add(value);
                else owner.ControlContainer.Controls.Add(value);
            }
        }
    }
}
