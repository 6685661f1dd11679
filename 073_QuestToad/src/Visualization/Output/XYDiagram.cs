/*
 * Holds the editable settings shared by the XY chart outputs: axis rotation, a dimension range
 * kept separately for string, numeric and date columns, a measurement range, number formatting,
 * logarithmic scaling and point labels. Most range setters keep a value only while the minimum
 * stays strictly below the maximum and silently drop anything else, so the order in which bounds
 * are set matters. ActiveDimension picks which dimension range properties pass PropertyFilter, and
 * ModuleSettings handles serialization in both directions. PointDiagramOptions adds a marker size,
 * and LineDiagramOptions adds a line width on top of that.
 */
#region

using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DevExpress.XtraCharts;

using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Properties;
using Quest.Toad.Settings;

#endregion

namespace Quest.Toad.Visualization.Output
{
    [Serializable]
    public class XYDiagramOptions : GlobalizedObject, ISerializable
    {
        /// <summary>
        /// Numeric, date and measurement bounds start at the extremes of their type, so each range
        /// begins fully open and either bound can be set first.
        /// </summary>
        private double minDStringInt = double.MinValue;
        private double maxDStringInt = double.MaxValue;
        /// <summary>
        /// Both string bounds start null, which lets the first non-empty value for either side be
        /// stored without any comparison.
        /// </summary>
        private string minDString;
        private string maxDString;
        private double minDNum = double.MinValue;
        private double maxDNum = double.MaxValue;
        private DateTime minDDate = DateTime.MinValue;
        private DateTime maxDDate = DateTime.MaxValue;
        private double minR = double.MinValue;
        private double maxR = double.MaxValue;

        /// <summary>
        /// The string bound setters only ever set this to true, whenever they store a value.
        /// </summary>
        public bool doByString = true;
        public ColumnDatatypeEnum ActiveDimension;
        private string currentpalette;
        [PropertyOrder(1)]
        [GlobalizedName("Rotate Axis")]
        [GlobalizedCategory("Chart")]
        [PropertyChange(true)]
        public Boolean RotateAxis { get; set; }
        [PropertyChange(true)]
        [PropertyOrder(3)]
        [GlobalizedCategory("Chart")]
        [GlobalizedName("Min Dimension")]
        public String MinimumDimensionString
        {
            get { return minDString; }
            set
            {
                // A null or empty value resets the minimum to "A" without checking the maximum. A
                // non-empty value is stored directly while either bound is still null.
                if (!String.IsNullOrEmpty(value))
                {
                    if (minDString == null || MaximumDimensionString == null)
                    {
                        minDString = value;
                        doByString =  true;
                        return;
                    }
                }
                else
                {
                    minDString = "A";
                    doByString = true;
                    return;
                }
                // Once both bounds exist, String.Compare uses the current culture and the value is
                // kept only if it sorts strictly before the maximum. For example, with maximum
                // "M", "C" is stored, while "Q" or "M" is dropped, leaving the old minimum in
                // place.
                int compare = String.Compare(value, MaximumDimensionString);
                if(compare < 0)
                {
                    minDString = value;
                    doByString = true;
                    return;
                }

            }
        }
        
       
        public bool doDimensionRange = true;
        [PropertyChange(true)]
        public String CurrentPalette
        {
            get { return currentpalette; }
            set { currentpalette = value; }
        }
        [PropertyOrder(4)]
        [GlobalizedCategory("Chart")]
        [PropertyChange(true)]
        [GlobalizedName("Max Dimension")]
        public String MaximumDimensionString
        {
            get { return maxDString; }
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    if (maxDString == null || MinimumDimensionString == null)
                    {
                        maxDString = value;
                        doByString = true;
                        return;
                    }

                }
                else
                {
                    // An empty value resets the maximum to "Z" without checking that it still
                    // sorts after the minimum.
                    maxDString = "Z";
                    doByString = true;
                    return;
                }
                // Mirrors the minimum setter: with minimum "C", a value of "A" or "C" is dropped
                // and "K" is stored.
                int compare = String.Compare(MinimumDimensionString, value);
                if (compare < 0)
                {
                    maxDString = value;
                    doByString = true;
                    return;
                }

            }
        }
        [PropertyOrder(5)]
        [GlobalizedCategory("Chart")]
        [GlobalizedName("Min Dimension - Numeric")]
        [PropertyChange(true)]
        public double MinimumDimensionStringInternal
        {
            get { return minDStringInt; }
            set
            {
                
                // The comparison is strict, so a value equal to the maximum is ignored, and so is
                // NaN, because every comparison with NaN is false. Against the initial
                // double.MaxValue, any finite minimum is accepted.
                if(value < MaximumDimensionStringInternal)
                {
                    minDStringInt = value;
                    doByNum = true; 
                }
                
                
            }
        }
        [PropertyOrder(6)]
        [GlobalizedCategory("Chart")]
        [GlobalizedName("Max Dimension - Numeric")]
        [PropertyChange(true)]
        public double MaximumDimensionStringInternal
        {
            get { return maxDStringInt; }
            set
            {
                if (MinimumDimensionStringInternal < value)
                {
                    maxDStringInt = value;
                    doByNum = true; 
                }
                
            }
        }
        [PropertyOrder(3)]
        [GlobalizedCategory("Chart")]
        [GlobalizedName("Min Dimension")]
        [PropertyChange(true)]
        public double MinimumDimensionNumerical
        {
            get { return minDNum; }
            set
            {
                
                // Example: with maximum 100, setting 150 is dropped because 150 < 100 is false. To
                // move the range to 150..300, set the maximum to 300 first.
                if (value < MaximumDimensionNumerical)
                {
                    minDNum = value;
                    MinDNumInit = true;
                }
                
            }
        }

        /// <summary>
        /// Raised by the matching setters when a value is accepted. Nothing in this class lowers
        /// them, so each marks a bound that has been set at least once.
        /// </summary>
        public bool doByNum = false;
        public bool MinDNumInit = false;
        public bool MaxDNumInit = false;
        public bool MinDDateInit = false;
        public bool MaxDDateInit = false;
        public bool MinRInit = false;
        public bool MaxRInit = false;
        [PropertyOrder(4)]
        [GlobalizedCategory("Chart")]
        [GlobalizedName("Max Dimension")]
        [PropertyChange(true)]
        public double MaximumDimensionNumerical
        {
            get { return maxDNum; }
            set
            {
                
                if (MinimumDimensionNumerical < value)
                {
                    maxDNum = value;
                    MaxDNumInit = true;
                }
            }
        }
        [PropertyOrder(3)]
        [GlobalizedCategory("Chart")]
        [GlobalizedName("Min Dimension")]
        [PropertyChange(true)]
        public DateTime MinimumDimensionDateTime
        {
            get { return minDDate; }
            set
            {
                
                // Same rule as the numeric bounds: the DateTime comparison is strict, so a date
                // equal to the maximum is rejected.
                if (value < MaximumDimensionDateTime)
                {
                    minDDate = value;
                    MinDDateInit = true;
                }
            }
        }
        [PropertyOrder(4)]
        [GlobalizedCategory("Chart")]
        [GlobalizedName("Max Dimension")]
        [PropertyChange(true)]
        public DateTime MaximumDimensionDateTime
        {
            get { return maxDDate; }
            set
            {
                
                if (MinimumDimensionDateTime < value)
                {
                    maxDDate = value;
                    MaxDDateInit = true;
                }
            }
        }
        [PropertyOrder(6)]
        [GlobalizedCategory("Chart")]
        [GlobalizedName("Min Measurement")]
        [PropertyChange(true)]
        public double MinimumMeasure
        {
            get { return minR; }
            set
            {
                
                // Like the dimension bounds, a measurement minimum of 5 is dropped while the
                // maximum is 5 or less.
                if (value < MaximumMeasure)
                {
                    minR = value;
                    MinRInit = true;
                }
            }
        }
        [PropertyOrder(7)]
        [GlobalizedCategory("Chart")]
        [GlobalizedName("Max Measurement")]
        [PropertyChange(true)]
        public double MaximumMeasure
        {
            get { return maxR; }
            set
            {
                
                if (MinimumMeasure < value)
                {
                    maxR = value;
                    MaxRInit = true;
                }
            }
        }
        private NumericFormat formattype;
        private int precision;
        [PropertyOrder(1)]
        [GlobalizedName("Type")]
        [GlobalizedCategory("Values")]
        [PropertyChange(true)]
        public NumericFormat FormatType
        {
            get { return formattype; }
            set
            {
                // Scientific format needs at least one digit, so a precision of 0 is raised to 1
                // before the format changes. A larger precision is kept.
                if (value == NumericFormat.Scientific)
                {
                    if(precision == 0)
                    {
                        precision = 1;
                    }
                }
                formattype = value;
            }
        }
        [PropertyOrder(2)]
        [GlobalizedName("Precision")]
        [GlobalizedCategory("Values")]
        [PropertyChange(true)]
        public int Precision
        {
            get { return precision; }
            set
            {
                // Values below the floor for the current format (1 for Scientific, 0 otherwise)
                // are ignored and the old precision stays. For example, under Scientific, setting
                // 0 leaves a precision of 3 at 3.
                if (formattype == NumericFormat.Scientific)
                {
                    if (value >= 1)
                    {
                        precision = value;
                        return;
                    }
                }
                else
                {
                    if (value >= 0)
                    {
                        precision = value;
                        return;
                    }
                }
            }
        }
        [PropertyOrder(3)]
        [GlobalizedCategory("Values")]
        [PropertyChange(true)]
        [GlobalizedName("Logarithmic Scale")]
        public Boolean Logarithmic { get; set; }
        //log number.
        private double logbase = 10;
        [PropertyOrder(4)]
        [GlobalizedCategory("Values")]
        [GlobalizedName("Logarithmic Base")]
        [PropertyChange(true)]
        public Double LogarithmicBase
        {
            get { return logbase; }
            set
            {
                // Bases of 1 or less are replaced by 2 rather than rejected, so 0.5 and 1 both
                // become 2. Larger values are stored as given.
                if (value <= 1)
                {
                    logbase = 2;
                    return;
                }
                logbase = value;
            }
        }
        //point labels
        [PropertyOrder(5)]
        [GlobalizedCategory("Values")]
        [PropertyChange(true)]
        [GlobalizedName("Point Labels")]
        public Boolean PointLabels { get; set; }
        public XYDiagramOptions()
        {
            // Precision is assigned while formattype still holds its enum default, and the format
            // then becomes General. The base of 10 passes the greater-than-1 check unchanged.
            Precision = 0;
            FormatType = NumericFormat.General;
            Logarithmic = false;
            LogarithmicBase = 10;
            ActiveDimension = ColumnDatatypeEnum.Unsupported;
            PointLabels = false; 
        }
        public XYDiagramOptions(SerializationInfo info, StreamingContext context)
            : base()
        {
                ModuleSettings.CustomDeserializer(this, info, context);
        }

        /// <summary>
        /// LogarithmicBase passes only while Logarithmic is on, and CurrentPalette never passes.
        /// Any name containing MinimumDimension or MaximumDimension passes only if it also contains
        /// the word for ActiveDimension.
        /// </summary>
        protected override Boolean PropertyFilter(PropertyDescriptor oProp)
        {
            if (oProp.Name == "LogarithmicBase" && !Logarithmic)
            {
                return false;
            }
            if (oProp.Name == "CurrentPalette")
            {
                return false;
            }
            if(oProp.Name.Contains("MinimumDimension") || oProp.Name.Contains("MaximumDimension"))
            {
                switch (ActiveDimension)
                {
                    case ColumnDatatypeEnum.String:
                        // This is a substring match, so under String the numeric ...StringInternal
                        // pair passes along with the string pair, since their names contain
                        // "String" too.
                        if (oProp.Name.Contains("String"))
                        {
                            return true;
                        }else
                        {
                            return false; 
                        }
                    case ColumnDatatypeEnum.Numerical:
                        if (oProp.Name.Contains("Numerical"))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    case ColumnDatatypeEnum.DateTime:
                        if (oProp.Name.Contains("DateTime"))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    // Any other datatype, such as Unsupported, rejects all eight dimension
                    // properties. The measurement, format and subclass properties fall through to
                    // true.
                    default:
                        return false; 
                }
            }

            return true;
        }   
        /// <summary>
        /// Counterpart of the deserializing constructor: both hand the whole object to
        /// ModuleSettings.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            ModuleSettings.CustomSerializer(this, info, context);   
        }
    }

    [Serializable]
    internal class PointDiagramOptions : XYDiagramOptions
    {
        private int marker = 4;
        [GlobalizedCategory("Chart")]
        [PropertyChange(true)]
        [GlobalizedName("Marker Size")]
        public Int32 MarkerSize
        {
            get { return marker; }
            set
            {
                // Sizes of 0 or below are ignored, leaving the previous size, which is 4 by
                // default.
                if (value > 0)
                {
                    marker = value; 
                }
            }
        }

        public PointDiagramOptions()
        {
            MarkerSize = 4; 
        }
        /// <summary>
        /// Chains to the base deserializing constructor so CustomDeserializer runs for this object.
        /// Until then, marker holds its initializer value of 4.
        /// </summary>
        public PointDiagramOptions(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            
        }
    }

    [Serializable]
    class LineDiagramOptions: PointDiagramOptions
    {
        //only has PointDiagramOptions and line width. 
        private int line = 2;
        [GlobalizedCategory("Chart")]
        [PropertyChange(true)]
        [GlobalizedName("Line Width")]
        public Int32 LineWidth
        {
            get { return line; }
            set
            {
                // Widths of 0 or below are ignored, so the width stays at its last accepted value,
                // which is 2 by default.
                if (value > 0)
                {
                    line = value; 
                }
            }
        }

        public LineDiagramOptions()
        {
            LineWidth = 2; 
        }
        public LineDiagramOptions(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
