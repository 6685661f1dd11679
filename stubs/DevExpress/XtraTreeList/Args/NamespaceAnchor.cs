// Stand-in for DevExpress: the program's files import the namespace DevExpress.XtraTreeList.Args but call none of its types;
// this internal type makes the namespace exist.
namespace DevExpress.XtraTreeList.Args
{
    internal static class NamespaceAnchor { }
}
