// Stand-in for DevExpress: names the designer a report class opens with (kept).
using System;

namespace DevExpress.XtraReports
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class XRDesignerAttribute : Attribute
    {
        public XRDesignerAttribute(string designerTypeName, Type designerBaseType) { DesignerTypeName = designerTypeName; DesignerBaseType = designerBaseType; }
        public string DesignerTypeName { get; }
        public Type DesignerBaseType { get; }
    }
}
