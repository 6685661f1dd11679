/*
 * Renders one dashboard bar into a cached bitmap and keeps redrawing that bitmap until something
 * that affects the picture changes. PpcmDashboardBar holds the data source, the x range, a bar
 * renderer and a header renderer. Changing the range, switching between date and numeric headers,
 * or a Change event from the bar renderer clears the cache and raises RequiresRefresh so the
 * hosting control can invalidate. Paint rebuilds the bitmap only when the range, the header
 * renderer instance or the rectangle size differ from what BufferedImageProperties recorded, then
 * copies it to the target. The header height is measured lazily on the first paint after the
 * header renderer or its height needs change.
 */
using System;
using System.Drawing;

namespace LorleFen.Ppcm.WinControls
{
    internal delegate void HeightRequirementsChangedDelegate(object sender, EventArgs e);

    internal class PpcmDashboardBar : IDisposable
    {
        IPpcmDashboardBarData barData;

        PpcmDashboardBarHeaderRenderer headerRenderer;
        PpcmDashboardBarRenderer barRenderer;

        double startX;
        double finishX;

        bool isDateBased;

        /// <summary>
        /// Cached header height in pixels. Null means it must be measured again with the next
        /// Graphics, which happens inside PaintDashboardBar.
        /// </summary>
        int? minHeaderHeight = null;

        /// <summary>
        /// Last rendered bitmap together with the inputs it was drawn for. It stays null until the
        /// first Paint, and until then RefreshRequired does nothing.
        /// </summary>
        BufferedImageProperties bufferedImage;

        internal event PpcmDashboardBarRequiresRefresh RequiresRefresh;

        public PpcmDashboardBar()
        {
        }

        public void Dispose()
        {
            headerRenderer.Dispose();
        }

        public bool IsDateBased
        {
            get { return isDateBased; }
            set 
            {
                // A null HeaderRenderer forces creation even when the flag already matches, so the
                // first assignment installs a renderer. Once one exists, assigning the same value
                // again keeps the current renderer and its settings.
                if (HeaderRenderer == null || isDateBased != value)
                {
                    isDateBased = value;
                    if (value)
                        HeaderRenderer = new PpcmDashboardBarDateHeaderRenderer();
                    else
                        HeaderRenderer = new PpcmDashboardBarNumericHeaderRenderer();

                    RefreshRequired();
                }
            }
        }

        public PpcmDashboardBarRenderer BarRenderer
        {
            get { return barRenderer; }
            set
            {
                barRenderer = value;
                // The renderer reads BarData and the StartX/FinishX range back through this
                // reference when it paints, so it must point at this bar before Paint is called.
                barRenderer.DashboardBar = this;
                // Any setting change on the renderer then flows through BarRendererChangeHandler,
                // which clears the cached image.
                barRenderer.Change += new PpcmDashboardBarRendererChange(BarRendererChangeHandler);
            }
        }

        public PpcmDashboardBarHeaderRenderer HeaderRenderer
        {
            get { return headerRenderer; }
            set
            {
                // Detach from the outgoing renderer so that its later height changes no longer
                // reset this bar's cached height.
                if (HeaderRenderer != null)
                {
                    HeaderRenderer.HeightRequirementsChanged -= new HeightRequirementsChangedDelegate(HeaderRendererHeightRequirementsChanged);
                }

                headerRenderer = value;
                // A new renderer may need a different header height, so the height is measured
                // again on the next paint.
                minHeaderHeight = null;

                if (HeaderRenderer != null)
                {
                    HeaderRenderer.HeightRequirementsChanged += new HeightRequirementsChangedDelegate(HeaderRendererHeightRequirementsChanged);
                }
            }
        }

        private void HeaderRendererHeightRequirementsChanged(object sender, EventArgs e)
        {
            // Only drops the cached height, which PaintDashboardBar recomputes on its next run.
            minHeaderHeight = null;
        }

        public IPpcmDashboardBarData BarData
        {
            get { return barData; }
            set { barData = value; }
        }

        void BarRendererChangeHandler(object sender, EventArgs e)
        {
            RefreshRequired();
        }

        void RefreshRequired()
        {
            // Before the first Paint there is no image to invalidate and no event is raised.
            // Clearing nulls the bitmap, so the next Paint's Equals check fails and the bitmap is
            // redrawn.
            if (bufferedImage != null)
            {
                bufferedImage.Clear();

                if (RequiresRefresh != null)
                    RequiresRefresh(this, null);
            }
        }

        void PaintDashboardBar(Graphics graphics, Rectangle rectangle)
        {
            if (barRenderer != null)
            {
                // The height is measured once with the paint Graphics and reused until a renderer
                // swap or a height-change event resets it.
                if (minHeaderHeight == null && HeaderRenderer != null)
                    minHeaderHeight = HeaderRenderer.MinimumScreenHeightInPixels(graphics);

                Rectangle barRectangle = rectangle;
                Rectangle headerRectangle = rectangle;

                // Example: a 200x50 rectangle with a 14-pixel header gives a 200x14 header area at
                // the top and a bar area starting at y=15, one pixel below the header, with height
                // 36.
                if (minHeaderHeight != null)
                {
                    barRectangle.Offset(0, (int)minHeaderHeight + 1);
                    barRectangle.Height = barRectangle.Height - (int)minHeaderHeight;

                    headerRectangle = new Rectangle(rectangle.Location, new Size(rectangle.Width, (int)minHeaderHeight));
                }

                // The header rectangle is handed to the bar renderer, which calls the header
                // renderer column by column as it draws. Without a measured header height, both
                // use the whole rectangle.
                barRenderer.Paint(graphics, barRectangle, startX, finishX, HeaderRenderer, headerRectangle);
            }
        }

        internal double StartX
        {
            get { return startX; }
            set 
            {
                // Only a real change clears the cache and asks for a repaint.
                if (startX != value)
                {
                    startX = value;
                    RefreshRequired();
                }
            }
        }

        internal double FinishX
        {
            get { return finishX; }
            set
            {
                if (finishX != value)
                {
                    finishX = value;
                    RefreshRequired();
                }
            }
        }

        /// <summary>
        /// The cached image is reused while the range and renderer match and the new rectangle has
        /// the same size as the cached one.
        /// </summary>
        internal void Paint(Graphics graphics, Rectangle rectangle)
        {
            if (bufferedImage == null || !bufferedImage.Equals(StartX, FinishX, HeaderRenderer, rectangle))
            {
                bufferedImage = new BufferedImageProperties(StartX, FinishX, HeaderRenderer, rectangle);
                using (Graphics fromImageGraphics = bufferedImage.CreateGraphics())
                {
                    // Drawing into the bitmap uses origin coordinates; PaintTo places the result
                    // at rectangle.Location.
                    PaintDashboardBar(fromImageGraphics, new Rectangle(Point.Empty, rectangle.Size));
                }
            }
            bufferedImage.PaintTo(graphics, rectangle);
        }

    }

    internal class BufferedImageProperties
    {
        double startX;
        double finishX;

        int headerRendererHash;
        Rectangle rectangle;

        Bitmap bitmap;

        public BufferedImageProperties(double startX, double finishX, PpcmDashboardBarHeaderRenderer headerRenderer, Rectangle rectangle)
        {
            this.startX = startX;
            this.finishX = finishX;
            // Only the hash is kept, not the renderer. The renderer classes here don't override
            // GetHashCode, so a replaced renderer instance normally produces a different hash and
            // forces a rebuild.
            this.headerRendererHash = headerRenderer.GetHashCode();
            this.rectangle = rectangle;
            // A new Bitmap starts fully transparent, so columns the bar renderer leaves unpainted
            // show whatever was drawn beneath it. Width and height must be positive, or the Bitmap
            // constructor throws.
            this.bitmap = new Bitmap(rectangle.Width, rectangle.Height);
        }

        internal bool Equals(double startX, double finishX, PpcmDashboardBarHeaderRenderer headerRenderer, Rectangle rectangle)
        {
            // Only a cached bitmap of the same size as the requested area is accepted, because the
            // content is laid out for that size.
            if (startX != this.startX || finishX != this.finishX || bitmap == null || this.rectangle.Height != rectangle.Height || this.rectangle.Width != rectangle.Width)
                return false;

            if (headerRenderer.GetHashCode() != this.headerRendererHash)
                return false;

            return true;
        }

        internal void PaintTo(Graphics graphics, Rectangle rectangle)
        {
            // After Clear the bitmap is null, and nothing is drawn until Paint builds a new one.
            if (bitmap != null)
                graphics.DrawImage(bitmap, rectangle.Location);
        }

        internal Graphics CreateGraphics()
        {
            return Graphics.FromImage(bitmap);
        }

        /// <summary>
        /// Zeroing the key fields and dropping the bitmap makes Equals fail on the next check,
        /// whatever range is requested.
        /// </summary>
        internal void Clear()
        {
            this.startX = 0;
            this.finishX = 0;
            this.headerRendererHash = 0;
            this.rectangle = new Rectangle(0, 0, 0, 0);
            this.bitmap = null;
        }
    }
}
