/*
 * Provides the font, text brush and height-change notification shared by the date and numeric
 * header renderers. Subclasses measure the height they need and paint one column at a time.
 * FontSize changes raise HeightRequirementsChanged, so the owning bar measures again before its
 * next paint.
 */
using System;
using System.Drawing;

namespace LorleFen.Ppcm.WinControls
{
    internal abstract class PpcmDashboardBarHeaderRenderer : IPpcmDashboardBarHeaderRenderer, IDisposable
    {

        protected Font font;
        protected SolidBrush brush;

        public PpcmDashboardBarHeaderRenderer()
        {
            // Every renderer starts with an 8-point Tahoma font and black text.
            font = new Font("Tahoma", 8);
            brush = new SolidBrush(Color.Black);
        }

        internal abstract int MinimumScreenHeightInPixels(Graphics graphics);
        internal abstract void Paint(Graphics graphics, double xValue, int xPixel, Rectangle rectangle);

        public virtual void Dispose()
        {
            this.brush.Dispose();
            this.brush = null;
            this.font.Dispose();
            this.font = null;
        }

        public Font Font
        {
            get { return font; }
            set { font = value; }
        }

        public Color TextColor
        {
            get { return brush.Color; }
            set { brush = new SolidBrush(value); }
        }

        public event HeightRequirementsChangedDelegate HeightRequirementsChanged;

        protected void OnHeightRequirementsChanged()
        {
            if (HeightRequirementsChanged != null)
                HeightRequirementsChanged(this, null);
        }

        #region IPpcmDashboardBarHeaderRenderer Members

        public double FontSize
        {
            get
            {
                return Font.Size;
            }
            set
            {
                // The new Font keeps the family name but uses the regular style. The event fires
                // only when the size actually differs.
                if (Font.Size != value)
                {
                    Font = new Font(Font.Name, (float)value);
                    OnHeightRequirementsChanged();
                }
            }
        }

        #endregion
    }
}
