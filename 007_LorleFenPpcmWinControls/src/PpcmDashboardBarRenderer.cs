/*
 * Paints the bar one pixel column per data point, colouring each column by the threshold its y
 * value reaches and asking the header renderer to draw that column's label. Data comes from the
 * owning PpcmDashboardBar, filtered to its StartX to FinishX range. Optional block gaps insert
 * extra columns in a fixed colour at a repeating interval, and those columns consume no data.
 * Every setting change raises Change, which the bar turns into a cache clear and a repaint.
 * ThresholdColors keeps thresholds in insertion order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace LorleFen.Ppcm.WinControls
{
    internal class PpcmDashboardBarRenderer
    {
        internal event PpcmDashboardBarRendererChange Change;
        PpcmDashboardBar dashboardBar;

        /// <summary>
        /// Starts at 1 and only scales the gap start offset; columns themselves advance one pixel
        /// per data point.
        /// </summary>
        double pixelsPerXValue;

        ThresholdColors thresholds;

        bool blockGapsVisible;
        double blockGapStartX;
        double blockGapXInterval;
        int blockGapPixelWidth;
        Color blockGapColor;

        public PpcmDashboardBarRenderer()
            : base()
        {
            pixelsPerXValue = 1;
            this.blockGapsVisible = false;
            this.blockGapPixelWidth = 1;
            // By default, gaps that are turned on are one pixel wide and fall after every seven
            // data columns.
            this.blockGapXInterval = 7;

            thresholds = new ThresholdColors();
        }

        internal PpcmDashboardBar DashboardBar
        {
            get { return dashboardBar; }
            set { dashboardBar = value; }
        }

        void OnChanged()
        {
            if (Change != null)
                Change(this, null);
        }

        double PixelsPerXValue
        {
            get { return pixelsPerXValue; }
            set
            {
                pixelsPerXValue = value;
                OnChanged();
            }
        }

        internal bool BlockGapsVisible
        {
            get { return blockGapsVisible; }
            set
            {
                blockGapsVisible = value;
                OnChanged();
            }
        }

        public double BlockGapStartX
        {
            get { return blockGapStartX; }
            set
            {
                blockGapStartX = value;
                OnChanged();
            }
        }

        internal int BlockGapPixelWidth
        {
            get { return blockGapPixelWidth; }
            set
            {
                blockGapPixelWidth = value;
                OnChanged();
            }
        }

        internal double BlockGapXInterval
        {
            get { return blockGapXInterval; }
            set 
            { 
                // Among the setters, only this one skips Change when the value is unchanged; the
                // others raise it on every assignment.
                if (blockGapXInterval != value)
                {
                    blockGapXInterval = value;
                    OnChanged();
                }
            }
        }

        internal Color BlockGapColor
        {
            get { return blockGapColor; }
            set
            {
                blockGapColor = value;
                OnChanged();
            }
        }

        internal void Paint(Graphics graphics, Rectangle rectangle, double startX, double finishX, PpcmDashboardBarHeaderRenderer headerRenderer, Rectangle headerRectangle)
        {
            if (this.DashboardBar.BarData == null)
            {
                //Nothing to draw;
                return;
            }

            double[] newYValues;
            double[] newXValues;

            // The range is read from the owning bar, so DashboardBar must be set before painting.
            this.DashboardBar.BarData.GetData(out newYValues, out newXValues, this.DashboardBar.StartX, this.DashboardBar.FinishX);

            // Missing, empty or mismatched arrays leave the rectangle unpainted.
            if (newXValues == null || newYValues == null ||
                newXValues.Length == 0 || newYValues.Length == 0 ||
                newXValues.Length != newYValues.Length)
            {
                return;
            }

            // Distance in pixels from the first visible data point to the first gap position. It
            // is negative when the gap start lies before the visible data.
            double offset = (BlockGapStartX - newXValues[0]) * pixelsPerXValue;

            if (offset < 0)
            {
                // Wraps a negative offset into one interval. Example: gap start 0, first x 10 and
                // interval 7 give -10; -10 % 7 is -3, so the offset becomes 4, and with one-pixel
                // gaps the gaps fall at columns 4, 12 and 20.
                if (BlockGapPixelWidth == 1)
                    offset = BlockGapXInterval + (offset % BlockGapXInterval);
                else
                {
                    // With wider gaps, a negative offset smaller than the gap width is left as it
                    // is, and the first cycle is then resolved inside the loop.
                    if (Math.Abs(offset) >= BlockGapPixelWidth)
                        offset = BlockGapXInterval + (offset % BlockGapXInterval);
                }
            }

            bool inGap = false;

            int currentDataItem = 0;

            for (int i = 0; i < rectangle.Width; i++)
            {
                // Each non-gap column consumes one data point. Once they are used up, the rest of
                // the rectangle stays blank.
                if (currentDataItem >= newYValues.Length)
                    return;


                if (BlockGapsVisible)
                {
                    // While the offset is still negative, the column where i plus the offset
                    // reaches the interval becomes the new cycle start.
                    if (offset < 0 && (i + offset == BlockGapXInterval))
                    {
                        offset = i;
                    }
                    // A cycle is the interval plus the gap width long, and its first
                    // BlockGapPixelWidth columns are gap. Columns left of the cycle start give a
                    // negative remainder and are not gap.
                    double posInCycle = (i - offset) % (BlockGapXInterval + BlockGapPixelWidth);
                    inGap = posInCycle >= 0 && posInCycle < BlockGapPixelWidth;
                }
                else
                {
                    inGap = false;
                }

                if (inGap)
                {
                    // Gap columns span only the bar rectangle. The header renderer isn't called
                    // for them, and the data index doesn't advance.
                    using (Pen pen = new Pen(BlockGapColor))
                        graphics.DrawLine(pen, i, rectangle.Top, i, rectangle.Bottom);
                }
                else
                {
                    // Find returns null when the value is below every threshold, or no thresholds
                    // exist, and that column is then left unpainted.
                    ThresholdColor thresholdColor = thresholds.Find(newYValues[currentDataItem]);
                    if (thresholdColor != null)
                        using (Pen pen = new Pen(thresholdColor.Color))
                            graphics.DrawLine(pen, i, rectangle.Top, i, rectangle.Bottom);

                    // The header renderer decides from this column's x value whether a tick or
                    // label goes here.
                    if (headerRenderer != null)
                        headerRenderer.Paint(graphics, newXValues[currentDataItem], i, headerRectangle);

                    currentDataItem++;
                }
            }
        }

        internal int ThresholdCount
        {
            get { return thresholds.Count; }
        }

        void AddThreshold(double startValue, int red, int green, int blue)
        {
            thresholds.Add(startValue, Color.FromArgb(red, green, blue));
            OnChanged();
        }

        void ClearThresholds()
        {
            thresholds.Clear();
            OnChanged();
        }

        internal void AddThreshold(double startValue, Color color)
        {
            thresholds.Add(startValue, color);
            OnChanged();
        }

        internal ThresholdColor GetThreshold(int index)
        {
            // A List indexer is used, so an index outside the range throws
            // ArgumentOutOfRangeException.
            return thresholds[index];
        }
    }

    internal class ThresholdColor
    {
        private double startValue;
        private Color color;

        public double StartValue
        {
            get { return startValue; }
            set { startValue = value; }
        }
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
    }

    internal class ThresholdColors
    {
        List<ThresholdColor> thresholds;

        public ThresholdColors()
        {
            thresholds = new List<ThresholdColor>();
        }

        internal void Add(double startValue, Color color)
        {
            ThresholdColor thresholdColor = new ThresholdColor();
            thresholdColor.StartValue = startValue;
            thresholdColor.Color = color;
            thresholds.Add(thresholdColor);
        }

        internal int Count
        {
            get { return thresholds.Count; }
        }

        internal ThresholdColor this[int index]
        {
            get { return thresholds[index]; }
        }

        internal void Clear()
        {
            thresholds.Clear();
        }

        internal ThresholdColor Find(double yValue)
        {
            //Loop backwards, finding the highest threshold below yValue
            for (int i = Count - 1; i >= 0; i--)
            {
                // Scanning from the end returns the most recently added threshold whose start is
                // at or below the value. Example: with 0, 50 and 80 added in that order, 65
                // returns 50 and 80 returns 80; if 80 had been added before 0, 90 would return 0.
                if (this[i].StartValue <= yValue)
                    return this[i];
            }
            return null;
        }
    }
}
