/*
 * Holds the settings for a bar chart that a property grid edits, with each setter checking or
 * converting its value. Sorting and SortArgs also update other state: Sorting sets the inherited
 * doDimensionRange flag, and SortArgs sets the public SortKey. The X-axis minimum and maximum
 * check each new value against the other bound. PropertyFilter shows or hides properties according
 * to the current Sorting mode.
 */
using DevExpress.XtraCharts;
namespace Quest.Toad.Visualization.Output
{
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System;

    using Quest.Toad.GlobalizedProperties;
    [Serializable]
    internal class BarDiagramOptions : XYDiagramOptions
    {

        /// <summary>
        /// Both bounds start at the extremes of double, so any finite value can be accepted as the
        /// first bound.
        /// </summary>
        private double minG = Double.MinValue, maxG = Double.MaxValue;
        public enum SortingKeys
        {
            Dimension,
            Measure
        }

        SortingKeys currentArg;


        [GlobalizedCategory("Chart")]
        [PropertyChange(true)]
        [GlobalizedName("Bar Size Ratio")]
        [PropertyOrder(8)]
        public double BarSize
        {
            get { return barsize; }
            // Zero or negative values are ignored and the old ratio stays.
            set { if (value>0) barsize = value; }
        }

        [GlobalizedCategory("Values")]
        [PropertyChange(true)]
        [GlobalizedName("Bar Labels")]
        [PropertyOrder(5)]
        public bool BarLabels
        {
            // Reads and writes the inherited PointLabels setting under a bar-specific name.
            get { return PointLabels; }
            set { PointLabels = value; }
        }

        private SortingMode mode;
        [PropertyOrder(9)]
        [GlobalizedCategory("Chart")]
        [PropertyChange(true)]
        [GlobalizedName("Sorting")]
        public SortingMode Sorting
        {
            get { return mode; }
            set
            {
                // Dimension ranging is turned on only when no sorting is active.
                if (value == SortingMode.None)
                {
                    this.doDimensionRange = true;
                }
                else
                {
                    doDimensionRange = false;
                }
                mode = value;
            }
        }  

        /// <summary>
        /// This field is set by the SortArgs setter, so changing SortArgs keeps the two in step.
        /// </summary>
        public SeriesPointKey SortKey = SeriesPointKey.Argument;

        [PropertyOrder(10)]
        [GlobalizedCategory("Chart")]
        [PropertyChange(true)]
        [GlobalizedName("Sorting Key")]
        public SortingKeys SortArgs
        {
            get
            {
                return currentArg;
            }
            set
            {
                switch (value)
                {
                    case SortingKeys.Dimension:
                        SortKey = SeriesPointKey.Argument;
                        break;
                    case SortingKeys.Measure:
                        SortKey = SeriesPointKey.Value_1;
                        break;
                    default:
                        // This branch is reached only by a value cast from an integer outside the
                        // two named keys.
                        throw new NotImplementedException();
                }
               
                currentArg = value;
            }
        }

         
        public bool MinGInit = false;

        [GlobalizedName("Min X-Axis")]
        [PropertyOrder(12)]
        [PropertyChange(true)]
        [GlobalizedCategory("Chart")]
        public double MinimumGraph
        {
            get { return minG; }
            set
            {
                // Until a minimum has been accepted, Double.MinValue is ignored. After that, any
                // value below the current maximum is stored. Example: with the maximum still at
                // Double.MaxValue, setting 10 stores 10. A later maximum of 5 is then refused,
                // because 10 < 5 is false.
                if ((!MinGInit && value != Double.MinValue) || MinGInit)
                    if (value < MaximumGraph)
                    {
                        minG = value;
                        MinGInit = true;
                    }

            }
        }

        public bool MaxGInit = false;
    
        [GlobalizedCategory("Chart")]
        [GlobalizedName("Max X-Axis")]
        [PropertyChange(true)]
        [PropertyOrder(13)]
        public double MaximumGraph
        {
            get { return maxG;}
            set
            {
                // Same rule as the minimum, reversed: the first Double.MaxValue is ignored, and a
                // value must be above MinimumGraph to be stored.
                if (!MaxGInit && value != Double.MaxValue || MaxGInit)
                    if (this.MinimumGraph < value)
                    {
                        maxG = value;
                        MaxGInit = true;
                    }
            }

        }
        private double barsize = 0.4;

        /// <summary>
        /// The defaults go through the property setters, so Sorting None also turns dimension
        /// ranging on.
        /// </summary>
        public BarDiagramOptions()
            : base()
        {
            BarSize = 0.4;
            Sorting = SortingMode.None;
            SortKey = SeriesPointKey.Argument;
            SortArgs = SortingKeys.Dimension;
        }

        /// <summary>
        /// Only the base constructor restores state here. The other fields keep their initial
        /// values, and none of the setters run.
        /// </summary>
        public BarDiagramOptions(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        protected override bool PropertyFilter(PropertyDescriptor oProp)
        {
            // With no sorting, the sort key and X-axis bounds are hidden.
            if (oProp.Name == "SortArgs" ||
                oProp.Name == "MinimumGraph" ||
                oProp.Name == "MaximumGraph")
            {
                if (Sorting == SortingMode.None) return false;
                
            }

            if (Sorting != SortingMode.None)
            {
                    // While sorting is on, any property whose name contains MinimumDimension or
                    // MaximumDimension is hidden.
                    if (oProp.Name.Contains("MinimumDimension") || 
                        oProp.Name.Contains("MaximumDimension")) return false;

                return base.PropertyFilter(oProp);
            }
            else
            {
                // With no sorting, the inherited PointLabels entry is hidden.
                if (oProp.Name == "PointLabels") return false;
                return base.PropertyFilter(oProp);
            }
        }

    }
}
