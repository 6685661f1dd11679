// Stand-in for DevExpress: the program's files import the namespace DevExpress.XtraTreeList.Events but call none of its types;
// this internal type makes the namespace exist.
namespace DevExpress.XtraTreeList.Events
{
    internal static class NamespaceAnchor { }
}
