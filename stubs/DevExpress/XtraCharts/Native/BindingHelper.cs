// Stand-in for DevExpress: data member paths of chart bindings ("Table.Column"), and their scale types.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraCharts.Native
{
    public static class BindingHelper
    {
        /// <summary>The member path relative to the chart's data member ("T.C" under "T" gives "C").</summary>
        public static string ExtractDataMember(string dataMember, string baseDataMember)
        {
            if (string.IsNullOrEmpty(dataMember) || string.IsNullOrEmpty(baseDataMember)) return dataMember ?? "";
            return dataMember.StartsWith(baseDataMember + ".", StringComparison.Ordinal) ? dataMember.Substring(baseDataMember.Length + 1) : dataMember;
        }

        /// <summary>Whether the member exists in the data source and its values fit the scale type.</summary>
        public static bool CheckDataMember(object dataSource, string dataMember, ScaleType scaleType)
        {
            PropertyDescriptor p = Find(dataSource, dataMember);
            return p != null && (scaleType == ScaleType.Qualitative || WizardScaleTypeHelper.ScaleTypeOf(p.PropertyType) == scaleType);
        }

        internal static PropertyDescriptor Find(object dataSource, string dataMember)
        {
            if (dataSource == null || string.IsNullOrEmpty(dataMember)) return null;
            int dot = dataMember.LastIndexOf('.');
            string list = dot < 0 ? "" : dataMember.Substring(0, dot), member = dot < 0 ? dataMember : dataMember.Substring(dot + 1);
            try { return ListBindingHelper.GetListItemProperties(ListBindingHelper.GetList(dataSource, list)).Find(member, true); }
            catch (ArgumentException) { return null; }
        }
    }

    public static class WizardScaleTypeHelper
    {
        public static ScaleType GetScaleType(object dataSource, string dataMember)
        {
            PropertyDescriptor p = BindingHelper.Find(dataSource, dataMember);
            return p == null ? ScaleType.Qualitative : ScaleTypeOf(p.PropertyType);
        }

        internal static ScaleType ScaleTypeOf(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t == typeof(DateTime)) return ScaleType.DateTime;
            return t.IsPrimitive && t != typeof(bool) && t != typeof(char) || t == typeof(decimal) ? ScaleType.Numerical : ScaleType.Qualitative;
        }
    }
}
