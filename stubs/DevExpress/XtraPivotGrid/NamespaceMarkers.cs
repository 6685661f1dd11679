// Stand-in for DevExpress: pivot grid namespaces the code imports without using any of their types;
// one internal marker each makes them exist.
namespace DevExpress.XtraPivotGrid.Data { internal static class NamespaceMarker { } }
