// Stand-in for DevExpress: the program's files import the namespace DevExpress.XtraTreeList.StyleFormatConditions but call none of its types;
// this internal type makes the namespace exist.
namespace DevExpress.XtraTreeList.StyleFormatConditions
{
    internal static class NamespaceAnchor { }
}
