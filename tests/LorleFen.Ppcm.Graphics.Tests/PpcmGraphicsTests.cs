/*
 * Draws a fuzzy prediction interval band onto a white 200 by 100 bitmap and samples the pixel
 * column at x 100. This finds which rows are painted and how the colour shifts outward from the
 * mid line.
 */
using System.Drawing;
using LorleFen.Ppcm.Graphics;
using Xunit;

namespace LorleFen.Ppcm.Graphics.Tests
{
    public class PpcmGraphicsTests
    {
        static readonly double[] X = { 0, 5, 10 };

        // A band from 3 to 7 around a mid line at 5, data 0..10 (top 10) drawn onto a 200 x 100 bitmap
        // (data y 5 is client y 50; data y 7 is client y 30).
        static Bitmap Draw(double displayDeviations)
        {
            Bitmap bitmap = new Bitmap(200, 100);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                // Upper, mid and lower lines are flat at 7, 5 and 3; the assertions expect blue at
                // the mid line, turning toward yellow at the edges.
                PpcmGraphics.DrawFuzzyPredictionIntervalBand(g, displayDeviations, 2, X,
                    new double[] { 7, 7, 7 }, new double[] { 5, 5, 5 }, new double[] { 3, 3, 3 },
                    new PpcmRectangleD(0, 0, 200, 100), new PpcmRectangleD(0, 10, 10, 10), false,
                    Color.Yellow, Color.Blue, null);
            }
            return bitmap;
        }

        /// <summary>
        /// True when the pixel at x 100, row y, is not the white background.
        /// </summary>
        static bool Painted(Bitmap bitmap, int y)
        {
            return bitmap.GetPixel(100, y).ToArgb() != Color.White.ToArgb();
        }

        [Fact]
        public void TheBandIsDrawnBetweenItsLimitsFadingFromTheMidLine()
        {
            Bitmap bitmap = Draw(2);

            Color mid = bitmap.GetPixel(100, 50);
            Assert.True(mid.B > 200 && mid.R < 60, mid.ToString());
            // Row 33 is near the upper limit at row 30, so its red channel must exceed the mid
            // line's by more than 50.
            Assert.True(bitmap.GetPixel(100, 33).R > mid.R + 50, bitmap.GetPixel(100, 33).ToString());
            Assert.True(Painted(bitmap, 35) && Painted(bitmap, 65));
            Assert.False(Painted(bitmap, 25) || Painted(bitmap, 75));
        }

        [Fact]
        public void FewerDisplayDeviationsNarrowTheBand()
        {
            Bitmap bitmap = Draw(1);

            Assert.True(Painted(bitmap, 45) && Painted(bitmap, 55));
            Assert.False(Painted(bitmap, 35) || Painted(bitmap, 65));
        }
    }
}
