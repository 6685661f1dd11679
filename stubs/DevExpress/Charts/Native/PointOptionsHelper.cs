// Stand-in for DevExpress: the text a chart shows for a series point: its values.
using System;
using System.Collections;
using System.Globalization;

namespace DevExpress.Charts.Native
{
    public static class PointOptionsHelper
    {
        /// <summary>The point's values (its Values), else the point itself, as text.</summary>
        public static string ConstructText(object point, object series, object pointOptions, SeriesInteractionData data, object valueLevel)
        {
            if (point == null) return "";
            var values = point.GetType().GetProperty("Values")?.GetValue(point, null) as IEnumerable;
            if (values == null) return point.ToString();
            var parts = new System.Collections.Generic.List<string>();
            foreach (var v in values) parts.Add(Convert.ToString(v, CultureInfo.CurrentCulture));
            return string.Join(", ", parts);
        }
    }
}
