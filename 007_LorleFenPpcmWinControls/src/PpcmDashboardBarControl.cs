/*
 * Hosts a PpcmDashboardBar in a Windows Forms panel and exposes its settings through the
 * COM-facing interfaces, converting colours to and from separate red, green and blue integers.
 * Every setting is forwarded to the bar or to its bar renderer. Those raise RequiresRefresh, which
 * this control answers with Invalidate, and the resulting Paint event fills the background and
 * draws the bar through an off-screen BufferedGraphics buffer. IPpcmWinControl lets a native host
 * read the window handle, reparent the panel and resize it. DashboardBar must be assigned before
 * the first paint or any property call, since the members dereference it directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorleFen.Ppcm.WinControls
{
    internal class PpcmDashboardBarControl : System.Windows.Forms.Panel, IPpcmDashboardBarControlCls, IPpcmDashboardBarControl, IPpcmWinControl
    {
        PpcmDashboardBar dashboardBar;

        BufferedGraphicsContext bufferedGraphicsContext;
        SolidBrush backgroundBrush;

        public PpcmDashboardBarControl()
        {
            // One context is kept for the control's lifetime and reused by every paint; Dispose
            // releases it.
            bufferedGraphicsContext = new BufferedGraphicsContext();
            this.Paint += new PaintEventHandler(panel_Paint);
        }

        void dashboardBar_RequiresRefresh(object sender, EventArgs e)
        {
            // Invalidate schedules a Paint event instead of drawing now, so several setting
            // changes in a row lead to a single repaint.
            this.Invalidate();
        }

        internal PpcmDashboardBar DashboardBar
        {
            get
            {
                return dashboardBar;
            }
            set
            {
                dashboardBar = value;
                // Connects the bar's refresh requests to this panel's invalidation. Assigning null
                // leaves the field empty without subscribing.
                if (dashboardBar != null)
                    dashboardBar.RequiresRefresh += new PpcmDashboardBarRequiresRefresh(dashboardBar_RequiresRefresh);
            }
        }

        void panel_Paint(object sender, PaintEventArgs e)
        {
            // The buffer is allocated against a Graphics created from the control, and its content
            // is then rendered onto the paint event's Graphics, so the background fill and the bar
            // appear in one step.
            using (Graphics graphics = this.CreateGraphics())
            {
                // The buffer covers the whole client area at origin coordinates, whatever the
                // event's clip rectangle is.
                Rectangle rectangle = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
                BufferedGraphics bufferedGraphics = bufferedGraphicsContext.Allocate(graphics, rectangle);
                try
                {
                    // The brush is made from the BackColor at first paint and remade
                    // whenever the BackColor has changed since.
                    if (backgroundBrush == null || backgroundBrush.Color != BackColor)
                    {
                        if (backgroundBrush != null)
                            backgroundBrush.Dispose();
                        backgroundBrush = new SolidBrush(BackColor);
                    }

                    // The fill goes first. The bar's bitmap starts transparent, so columns the
                    // renderer skips show the BackColor.
                    bufferedGraphics.Graphics.FillRectangle(backgroundBrush, rectangle);
                    // The bar reuses its cached bitmap while the range, header renderer and size
                    // are unchanged, so most repaints only copy pixels.
                    DashboardBar.Paint(bufferedGraphics.Graphics, rectangle);
                    bufferedGraphics.Render(e.Graphics);
                }
                finally
                {
                    // The buffer is released even when painting throws.
                    if (bufferedGraphics != null)
                        ((IDisposable)bufferedGraphics).Dispose();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing the bar disposes its header renderer, including the font and brush
                // that renderer owns.
                dashboardBar.Dispose();
                dashboardBar = null;
                bufferedGraphicsContext.Dispose();
                bufferedGraphicsContext = null;
                if (backgroundBrush != null)
                {
                    backgroundBrush.Dispose();
                    backgroundBrush = null;
                }
            }
            base.Dispose(disposing);
        }

        private void OnSize(ref Message message)
        {
            ushort nWidth, nHeight;
            IntPtr ptr = message.LParam;
            // WM_SIZE packs the client width in the low 16 bits of LParam and the height in the
            // next 16. For example, 0x00C80064 gives width 100 and height 200.
            nWidth = (ushort)(ptr.ToInt32() & 0xFFFF);
            nHeight = (ushort)(((message.LParam.ToInt64()) >> 16) & 0xFFFF);
            UpdatePanelSize(nWidth, nHeight);
        }

        private void UpdatePanelSize(int width, int height)
        {
            // A new size makes the bar's cached bitmap mismatch, so it is rebuilt at the next
            // paint.
            this.Size = new Size(width, height);
        }

        #region IPpcmWinControl Members

        long IPpcmWinControl.WindowHandle
        {
            // Reading Handle creates the window handle if it doesn't exist yet, so the native host
            // gets a usable handle even before the panel is shown.
            get { return this.Handle.ToInt64(); }
        }

        void IPpcmWinControl.Resize(int width, int height)
        {
            UpdatePanelSize(width, height);
        }

        void IPpcmWinControl.SetParent(long parentHWnd)
        {
            // Reparents this panel into the native window and sizes it to that window's client
            // area.
            PpcmWinControl.SetParent(parentHWnd, this);
        }

        #endregion

        #region IPpcmDashboardBarControl Members

        double IPpcmDashboardBarControl.StartX
        {
            get { return DashboardBar.StartX; }
            set { DashboardBar.StartX = value; }
        }

        double IPpcmDashboardBarControl.FinishX
        {
            get { return DashboardBar.FinishX; }
            set { DashboardBar.FinishX = value; }
        }

        bool IPpcmDashboardBarControl.IsDateBased
        {
            get { return DashboardBar.IsDateBased; }
            // Switching creates a fresh date or numeric renderer, so settings such as font size
            // made on the previous one are not carried over.
            set { DashboardBar.IsDateBased = value; }
        }

        public bool BlockGapsVisible
        {
            // Gap settings go straight to the bar renderer, whose setters raise Change and so lead
            // to a repaint.
            get { return DashboardBar.BarRenderer.BlockGapsVisible; }
            set { DashboardBar.BarRenderer.BlockGapsVisible = value; }
        }

        public double BlockGapStartX
        {
            get { return DashboardBar.BarRenderer.BlockGapStartX; }
            set { DashboardBar.BarRenderer.BlockGapStartX = value; }
        }

        public double BlockGapXInterval
        {
            get { return DashboardBar.BarRenderer.BlockGapXInterval; }
            set { DashboardBar.BarRenderer.BlockGapXInterval = value; }
        }

        public int BlockGapPixelWidth
        {
            get { return DashboardBar.BarRenderer.BlockGapPixelWidth; }
            set { DashboardBar.BarRenderer.BlockGapPixelWidth = value; }
        }

        public void SetBlockGapColor(int red, int green, int blue)
        {
            // Color.FromArgb with three components gives an opaque colour and throws
            // ArgumentException if any component is outside 0 to 255.
            DashboardBar.BarRenderer.BlockGapColor = Color.FromArgb(red, green, blue);
        }

        public void GetBlockGapColor(out int red, out int green, out int blue)
        {
            red = DashboardBar.BarRenderer.BlockGapColor.R;
            green = DashboardBar.BarRenderer.BlockGapColor.G;
            blue = DashboardBar.BarRenderer.BlockGapColor.B;
        }

        public int ThresholdCount
        {
            get { return DashboardBar.BarRenderer.ThresholdCount; }
        }

        public bool GetThreshold(int thresholdIndex, out double startValue, out int red, out int green, out int blue)
        {
            // The index goes to a List indexer, so an index outside 0 to ThresholdCount-1 throws
            // ArgumentOutOfRangeException instead of returning false. Every path that doesn't
            // throw returns true.
            Color color = DashboardBar.BarRenderer.GetThreshold(thresholdIndex).Color;
            red = color.R;
            green = color.G;
            blue = color.B;
            startValue = DashboardBar.BarRenderer.GetThreshold(thresholdIndex).StartValue;
            return true;
        }

        void IPpcmDashboardBarControl.AddThreshold(double startValue, int red, int green, int blue)
        {
            // Thresholds are appended in call order and Find scans from the most recently added
            // one, so adding them in ascending start value makes each y value take the highest
            // start it reaches.
            DashboardBar.BarRenderer.AddThreshold(startValue, Color.FromArgb(red, green, blue));
        }


        public void SetBackColor(int red, int green, int blue)
        {
            // Changing BackColor makes Windows Forms invalidate the panel, and the paint handler
            // replaces its brush when it sees the new colour.
            BackColor = Color.FromArgb(red, green, blue);
        }

        public void GetBackColor(out int red, out int green, out int blue)
        {
            red = BackColor.R;
            green = BackColor.G;
            blue = BackColor.B;
        }

        #endregion

        #region IPpcmDashboardBarControlCls Members

        public IPpcmDashboardBarHeaderRenderer HeaderRenderer
        {
            // A reference kept by a caller stops affecting the bar once IsDateBased replaces the
            // renderer.
            get { return DashboardBar.HeaderRenderer; }
        }


        public Color BlockGapColor
        {
            get
            {
                return DashboardBar.BarRenderer.BlockGapColor;
            }
            set
            {
                DashboardBar.BarRenderer.BlockGapColor = value;
            }
        }

        public bool GetThreshold(int thresholdIndex, out double startValue, out Color color)
        {
            color = DashboardBar.BarRenderer.GetThreshold(thresholdIndex).Color;
            startValue = DashboardBar.BarRenderer.GetThreshold(thresholdIndex).StartValue;            
            return true;
        }

        void IPpcmDashboardBarControlCls.AddThreshold(double startValue, Color color)
        {
            DashboardBar.BarRenderer.AddThreshold(startValue, color);
        }
        Control IPpcmDashboardBarControlCls.Control
        {
            get
            {
                return this;
            }
        }

        #endregion
    }
}
