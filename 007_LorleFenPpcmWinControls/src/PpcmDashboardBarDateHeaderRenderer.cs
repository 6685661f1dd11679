/*
 * Draws a calendar header above the bar, treating each column's x value as an OLE Automation date.
 * MinimumScreenHeightInPixels must run before Paint, because it stores the year and month row
 * heights that Paint lays out with; PpcmDashboardBar calls it on the first paint after the
 * renderer or its height needs change. Paint is called once per data column. It draws a year row
 * when the year sits above the months, and on the first day of each month it draws a tick and the
 * month name.
 */
using System;
using System.Drawing;

namespace LorleFen.Ppcm.WinControls
{
    internal class PpcmDashboardBarDateHeaderRenderer : PpcmDashboardBarHeaderRenderer, IPpcmDashboardBarDateHeaderRenderer
    {
        string[] monthNames;

        PpcmDashboardBarDateHeaderYearPosition dateHeaderYearPosition;

        int yearHeaderHeight;
        int monthHeaderHeight;

        StringFormat headerFormat;

        public PpcmDashboardBarDateHeaderRenderer()
        {
            // Month names are taken from the current UI culture once, at construction.
            monthNames = System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat.AbbreviatedMonthNames;
            HeaderYearPosition = PpcmDashboardBarDateHeaderYearPosition.AboveMonths;
            headerFormat = new System.Drawing.StringFormat(StringFormatFlags.NoWrap);
        }

        public override void Dispose()
        {
            base.Dispose();
            headerFormat.Dispose();
            headerFormat = null;
        }

        public PpcmDashboardBarDateHeaderYearPosition HeaderYearPosition
        {
            get { return dateHeaderYearPosition; }
            set
            { 
                if (dateHeaderYearPosition != value)
                {
                    dateHeaderYearPosition = value;
                    OnHeightRequirementsChanged();
                }
            }
        }

        internal override int MinimumScreenHeightInPixels(Graphics graphics)
        {
            yearHeaderHeight = 0;
            monthHeaderHeight = 0;

            int maxMonthStringHeightInPixels = 0;

            // Uses the tallest of all abbreviated month names in the current font, rounded up to
            // whole pixels.
            for (int i = 0; i < this.monthNames.Length; i++)
            {
                maxMonthStringHeightInPixels = Math.Max(maxMonthStringHeightInPixels, (int)Math.Ceiling(graphics.MeasureString(this.monthNames[i], Font).Height));
            }

            monthHeaderHeight = maxMonthStringHeightInPixels;

            if (HeaderYearPosition == PpcmDashboardBarDateHeaderYearPosition.AboveMonths)
            {
                // Year labels are digits, so the height of a single digit sizes the year row.
                yearHeaderHeight = (int)Math.Ceiling(graphics.MeasureString("8", Font).Height);
            }

            return yearHeaderHeight + monthHeaderHeight;

        }

        internal override void Paint(Graphics graphics, double xValue, int xPixel, Rectangle rectangle)
        {
            DateTime date = DateTime.FromOADate(xValue);

            int heightOffset = rectangle.Top;

            int monthsInCurrentYear = System.Globalization.DateTimeFormatInfo.CurrentInfo.Calendar.GetMonthsInYear(date.Year);

            if (HeaderYearPosition == PpcmDashboardBarDateHeaderYearPosition.AboveMonths)
            {
                // At the left edge a dotted year label marks a year already in progress. With 12
                // months, only columns in the last two months skip it.
                if (xPixel == rectangle.Left && date.Month <= monthsInCurrentYear - 2) //To ensure there is no x pixels just before the xPixel = rectangle.Left
                    graphics.DrawString("..." + date.ToString("yyyy") + "...", Font, Brushes.Gray, new PointF(xPixel + 1, heightOffset + 2));

                // The first day of a year gets a vertical tick across the year row and the year
                // label beside it.
                if (date.DayOfYear == 1)
                {
                    graphics.DrawLine(Pens.Gray, xPixel, heightOffset + 1, xPixel, heightOffset + yearHeaderHeight);
                    graphics.DrawString(date.ToString("yyyy") + "...", Font, Brushes.Gray, new PointF(xPixel + 1, heightOffset + 2));
                }
                else if (date.Month == monthsInCurrentYear)
                {
                    int daysInCurrentMonth = System.Globalization.DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInMonth(date.Year, date.Month);
                    // In the final month the top line is drawn only for days before the middle:
                    // with 31 days, 31/2 is 15, so days 1 to 14 get it and a gap is left before
                    // the next year's tick. In all other months each column adds a short segment
                    // at the top, and these form a continuous line along the year row.
                    if (date.Day < (daysInCurrentMonth / 2))
                        graphics.DrawLine(Pens.Gray, xPixel, heightOffset + 1, xPixel + 1, heightOffset + 1);
                }
                else
                    graphics.DrawLine(Pens.Gray, xPixel, heightOffset + 1, xPixel + 1, heightOffset + 1);

                heightOffset += yearHeaderHeight;
            }

            // A month tick and name appear only on a column whose date is the first of a month, so
            // a month whose first day isn't in the data gets no label.
            if (date.Day == 1 && date.Month >= this.monthNames.GetLowerBound(0) && date.Month <= this.monthNames.GetUpperBound(0))
            {
                graphics.DrawLine(Pens.Black, xPixel, heightOffset, xPixel, rectangle.Bottom);
                string monthText;
                if (HeaderYearPosition == PpcmDashboardBarDateHeaderYearPosition.NextToMonth && date.Month == 1)
                {
                    string format = System.Globalization.DateTimeFormatInfo.CurrentInfo.YearMonthPattern;
                    // Shortens the culture's year-month pattern, for example MMMM yyyy to MMM yy,
                    // so January carries the year when there is no separate year row.
                    format = format.Replace("MMMM", "MMM");
                    format = format.Replace("yyyy", "yy");
                    monthText = date.ToString(format);
                }
                else
                {
                    monthText = this.monthNames[date.Month - 1];
                }
                // The text is laid out from just right of the tick to the header's right edge,
                // with wrapping turned off.
                graphics.DrawString(monthText, Font, brush, new RectangleF(xPixel + 1, heightOffset, rectangle.Right - (xPixel + 1), rectangle.Height), headerFormat);
            }

        }
    }
}
