// Stand-in for DevExpress: the program's files import the namespace DevExpress.XtraBars.Docking2010.Views.Tabbed.Extended but call none of its types;
// this internal type makes the namespace exist.
namespace DevExpress.XtraBars.Docking2010.Views.Tabbed.Extended
{
    internal static class NamespaceAnchor { }
}
