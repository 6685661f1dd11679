/*
 * Holds its own copy of paired x and y arrays and returns, in original order, the points whose x
 * lies in a requested inclusive range.
 */
using System.Collections.Generic;

namespace LorleFen.Ppcm.WinControls
{
    internal class PpcmDashboardBarData : IPpcmDashboardBarData
    {
        double[] yValues;
        double[] xValues;

        public PpcmDashboardBarData(double[] yValues, double[] xValues)
        {
            // Cloning keeps later changes to the caller's arrays out of this data. Null arrays
            // throw here.
            this.yValues = yValues.Clone() as double[];
            this.xValues = xValues.Clone() as double[];
        }

        public void GetData(out double[] yValues, out double[] xValues, double startXValue, double finishXValue)
        {

            List<double> newXValues = new List<double>(this.xValues.Length);
            List<double> newYValues = new List<double>(this.yValues.Length);

            // The loop runs over the y array and reads x at the same position, so x must be at
            // least as long as y. Example: x {1,2,3,4} with range 2 to 3 gives x {2,3} and their y
            // values.
            for (int i = 0; i < this.yValues.Length; i++)
            {
                if (this.xValues[i] >= startXValue && this.xValues[i] <= finishXValue)
                {
                    newYValues.Add(this.yValues[i]);
                    newXValues.Add(this.xValues[i]);
                }
            }

            yValues = newYValues.ToArray();
            xValues = newXValues.ToArray();
        }
    }
}
