using System;
using System.Drawing;
using LorleFen.Ppcm.WinHelper;
using Xunit;

namespace LorleFen.Ppcm.WinHelper.Tests
{
    public class PpcmWinHelperTests
    {
        // The native host creates the COM factory, asks it for a helper and draws onto its own
        // device context: here the device context of a 200 x 100 bitmap. The band runs from 3 to 7
        // around 5, data 0..10 (data y 5 is client y 50, data y 7 is client y 30).
        static Bitmap Draw(double displayConfidence)
        {
            IPpcmWinHelper helper = ((IPpcmWinHelperFactory)new PpcmWinHelperFactory()).CreatePpcmWinHelper();
            Bitmap bitmap = new Bitmap(200, 100);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                IntPtr hdc = g.GetHdc();
                try
                {
                    helper.DrawFuzzyPredictionIntervalBand(hdc.ToInt64(), displayConfidence, 0.9545,
                        new double[] { 0, 5, 10 }, new double[] { 7, 7, 7 }, new double[] { 5, 5, 5 }, new double[] { 3, 3, 3 },
                        0, 0, 200, 100, 0, 10, 10, 0, false, Color.Yellow.ToArgb(), Color.Blue.ToArgb());
                }
                finally
                {
                    g.ReleaseHdc(hdc);
                }
            }
            return bitmap;
        }

        static bool Painted(Bitmap bitmap, int y)
        {
            return bitmap.GetPixel(100, y).ToArgb() != Color.White.ToArgb();
        }

        [Fact]
        public void TheHostsDeviceContextGetsTheBandBetweenItsLimits()
        {
            Bitmap bitmap = Draw(0.9545);

            Color mid = bitmap.GetPixel(100, 50);
            Assert.True(mid.B > 200 && mid.R < 60, mid.ToString());
            Assert.True(Painted(bitmap, 35) && Painted(bitmap, 65));
            Assert.False(Painted(bitmap, 25) || Painted(bitmap, 75));
        }

        [Fact]
        public void ALowerDisplayConfidenceNarrowsTheBand()
        {
            // 68.27% is one standard deviation against two for 95.45%: half the band is shown.
            Bitmap bitmap = Draw(0.6827);

            Assert.True(Painted(bitmap, 45) && Painted(bitmap, 55));
            Assert.False(Painted(bitmap, 35) || Painted(bitmap, 65));
        }
    }
}
