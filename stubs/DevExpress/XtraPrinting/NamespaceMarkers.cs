// Stand-in for DevExpress: printing namespaces the code imports without using any of their types; one
// internal marker each makes them exist.
namespace DevExpress.XtraPrinting.Export.Web { internal static class NamespaceMarker { } }
namespace DevExpress.XtraPrintingLinks { internal static class NamespaceMarker { } }
