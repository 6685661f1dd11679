// Stand-in for DevExpress: a range of a range control (its minimum and maximum values).
namespace DevExpress.XtraEditors
{
    public class RangeControlRange
    {
        public RangeControlRange() { }
        public RangeControlRange(object minimum, object maximum) { Minimum = minimum; Maximum = maximum; }

        public object Minimum { get; set; }
        public object Maximum { get; set; }
    }
}
