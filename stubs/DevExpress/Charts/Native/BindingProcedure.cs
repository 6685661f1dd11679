// Stand-in for DevExpress: data member paths of chart bindings.
namespace DevExpress.Charts.Native
{
    public static class BindingProcedure
    {
        /// <summary>The member path relative to the chart's data member (the data member's prefix taken off).</summary>
        public static string ConvertToActualDataMember(string dataMember, string member)
        {
            if (string.IsNullOrEmpty(dataMember) || string.IsNullOrEmpty(member)) return member;
            return member.StartsWith(dataMember + ".") ? member.Substring(dataMember.Length + 1) : member;
        }
    }
}
