// Stand-in for DevExpress: a value in a criterion (a constant or a '?' parameter).
using System;
using System.Globalization;
using System.Text;

namespace DevExpress.Data.Filtering
{
    [Serializable]
    public class OperandValue : CriteriaOperator
    {
        public OperandValue() { }
        public OperandValue(object value) { Value = value; }

        public object Value { get; set; }

        internal override void Write(StringBuilder sb, bool nested)
        {
            var v = Value;
            switch (v)
            {
                case null: sb.Append("null"); break;
                case string s: sb.Append('\'').Append(s.Replace("'", "''")).Append('\''); break;
                case char c: sb.Append('\'').Append(c == '\'' ? "''" : c.ToString()).Append("'c"); break;
                case bool b: sb.Append(b ? "True" : "False"); break;
                case DateTime d: sb.Append('#').Append(d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)).Append('#'); break;
                case Guid g: sb.Append('{').Append(g).Append('}'); break;
                // Each IFormattable value is written here as bare invariant text, without the type
                // suffix (m, L, f and the like) the library writes for decimals, longs and floats.
                case IFormattable f: sb.Append(f.ToString(null, CultureInfo.InvariantCulture)); break;
                default: sb.Append('\'').Append(v.ToString().Replace("'", "''")).Append('\''); break;
            }
        }
    }
}
