// Stand-in for DevExpress: report namespaces the code imports without using any of their types; one
// internal marker each makes them exist.
namespace DevExpress.XtraReports.Native { internal static class NamespaceMarker { } }
namespace DevExpress.XtraReports.UserDesigner.Native { internal static class NamespaceMarker { } }
