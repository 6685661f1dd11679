// Stand-in for DevExpress: how a value is turned into display text (format string and kind).
using System;

namespace DevExpress.Utils
{
    public enum FormatType { None, Numeric, DateTime, Custom }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
        public IFormatProvider Format { get; set; }

        public string GetDisplayText(object value)
        {
            if (value == null || value is DBNull) return "";
            // FormatString goes to ToString as it is; unlike DevExpress, a composite {0:n2} form
            // is not expanded.
            if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString) && value is IFormattable f)
                return f.ToString(FormatString, Format);
            return value.ToString();
        }

        public void Assign(FormatInfo info)
        {
            FormatType = info.FormatType; FormatString = info.FormatString; Format = info.Format;
        }
    }
}
