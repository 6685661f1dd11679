// Stand-in for DevExpress: the program's files import the namespace DevExpress.XtraBars.Helpers but call none of its types;
// this internal type makes the namespace exist.
namespace DevExpress.XtraBars.Helpers
{
    internal static class NamespaceAnchor { }
}
