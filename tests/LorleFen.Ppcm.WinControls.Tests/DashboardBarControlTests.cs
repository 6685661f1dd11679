/*
 * Renders dashboard bar controls to bitmaps and reads pixels on row 38, near the bottom of the
 * 40-pixel-high control, to check the colour of each point's column. The bars come from the
 * factory with 100 points over x 0..99 shown in 100 pixels, so the left half holds points of 1 and
 * the right half points of 9. Thresholds pick a column's colour, and block gaps overwrite columns
 * with their own colour.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorleFen.Ppcm.WinControls;
using Xunit;

namespace LorleFen.Ppcm.WinControls.Tests
{
    public class DashboardBarControlTests
    {
        // 100 points: y is 1 for x 0..49 and 9 for x 50..99.
        static IPpcmDashboardBarControl CreateBar()
        {
            double[] x = Enumerable.Range(0, 100).Select(i => (double)i).ToArray();
            double[] y = x.Select(v => v < 50 ? 1.0 : 9.0).ToArray();
            IPpcmDashboardBarControl bar = ((IPpcmWinControlFactory)new PpcmWinControlFactory()).CreateDashboardBarControl(y, x);
            bar.StartX = 0;
            bar.FinishX = 99;
            // Green from 0 and red from 5: points of 1 reach only green, while points of 9 reach
            // red as the higher threshold.
            bar.AddThreshold(0, 0, 255, 0);
            bar.AddThreshold(5, 255, 0, 0);
            return bar;
        }

        static Bitmap Show(IPpcmDashboardBarControl bar)
        {
            // The Windows Forms control behind the bar interface.
            Control control = ((IPpcmDashboardBarControlCls)bar).Control;
            using (Form form = new Form())
            {
                form.Controls.Add(control);
                ((IPpcmWinControl)bar).Resize(100, 40);
                form.Show();
                // Lets pending window messages run so that the shown form and its control are
                // processed before drawing.
                Application.DoEvents();
                Bitmap bitmap = new Bitmap(100, 40);
                control.DrawToBitmap(bitmap, new Rectangle(0, 0, 100, 40));
                // the control outlives the form, so that it can be shown again
                form.Controls.Remove(control);
                return bitmap;
            }
        }

        [Fact]
        public void EachPointIsAColumnInTheColourOfTheHighestThresholdItReaches()
        {
            Bitmap bitmap = Show(CreateBar());

            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), bitmap.GetPixel(10, 38).ToArgb());
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), bitmap.GetPixel(70, 38).ToArgb());
        }

        [Fact]
        public void PointsBelowEveryThresholdShowTheBackColourSetLast()
        {
            // Only the red threshold from 5: the points of 1 reach none.
            double[] x = Enumerable.Range(0, 100).Select(i => (double)i).ToArray();
            IPpcmDashboardBarControl bar = ((IPpcmWinControlFactory)new PpcmWinControlFactory()).CreateDashboardBarControl(
                x.Select(v => v < 50 ? 1.0 : 9.0).ToArray(), x);
            bar.StartX = 0;
            bar.FinishX = 99;
            bar.AddThreshold(5, 255, 0, 0);
            // The points of 1 reach no threshold, so they show this back colour; setting it again
            // before the next Show must take effect.
            bar.SetBackColor(255, 255, 0);

            Bitmap bitmap = Show(bar);
            Assert.Equal(Color.FromArgb(255, 255, 0).ToArgb(), bitmap.GetPixel(15, 38).ToArgb());
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), bitmap.GetPixel(75, 38).ToArgb());

            bar.SetBackColor(0, 0, 255);
            Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), Show(bar).GetPixel(15, 38).ToArgb());
        }

        [Fact]
        public void BlockGapsTakeColumnsOfTheirOwnColour()
        {
            IPpcmDashboardBarControl bar = CreateBar();
            bar.BlockGapsVisible = true;
            bar.BlockGapStartX = 0;
            // Gaps start at x 0 and recur every 9 x units, each one pixel wide and blue. The test
            // expects ten blue pixel columns across the bar, and none at pixel 5.
            bar.BlockGapXInterval = 9;
            bar.BlockGapPixelWidth = 1;
            bar.SetBlockGapColor(0, 0, 255);

            Bitmap bitmap = Show(bar);

            int blue = Color.FromArgb(0, 0, 255).ToArgb();
            int gaps = Enumerable.Range(0, 100).Count(i => bitmap.GetPixel(i, 38).ToArgb() == blue);
            Assert.Equal(10, gaps);
            Assert.NotEqual(blue, bitmap.GetPixel(5, 38).ToArgb());
        }
    }
}
