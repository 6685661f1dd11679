/*
 * Labels the header with numbers at regular x intervals: a column gets a tick and a label when its
 * x value is within Tolerance of a multiple of Modulus.
 */
using System;
using System.Drawing;

namespace LorleFen.Ppcm.WinControls
{
    internal class PpcmDashboardBarNumericHeaderRenderer : PpcmDashboardBarHeaderRenderer, IPpcmDashboardBarNumericHeaderRenderer
    {
        double? modulus;
        double tolerance;

        string formatString;

        public PpcmDashboardBarNumericHeaderRenderer()
            : base()
        {
        }

        public double Modulus
        {
            get { return modulus == null ? 0 : (double)modulus; }
            set { modulus = value; }
        }

        public double Tolerance
        {
            get { return tolerance; }
            set { tolerance = value; }
        }

        public string FormatString
        {
            get { return formatString; }
            set { formatString = value; }
        }

        internal override int MinimumScreenHeightInPixels(Graphics graphics)
        {
            return (int)Math.Ceiling(graphics.MeasureString("0123456789", Font).Height);
        }

        internal override void Paint(Graphics graphics, double xValue, int xPixel, Rectangle rectangle)
        {
            // Modulus becomes 10 the first time Paint runs without one having been set.
            if (modulus == null)
                Modulus = 10;

            // Example with Modulus 10 and Tolerance 0.5: x 20.3 leaves 0.3 and is marked with
            // label 20; x 19.8 leaves 9.8 and is skipped; x -20.3 leaves -0.3, passes on its
            // absolute value and is labelled -20. With the default Tolerance of 0, only exact
            // multiples match.
            if (Math.Abs(xValue % Modulus) <= Tolerance)
            {
                graphics.DrawLine(Pens.Black, xPixel, rectangle.Top, xPixel, rectangle.Bottom);

                double value = Modulus * Math.Truncate(xValue / Modulus);
                
                // An empty FormatString uses the default double formatting.
                graphics.DrawString(FormatString == "" ? value.ToString() : value.ToString(FormatString), Font, brush, new RectangleF(xPixel + 1, rectangle.Top, rectangle.Right - (xPixel + 1), rectangle.Height));
            }
        }
    }
}
