// Stand-in for DevExpress: grid namespaces the code imports without using any of their types; one
// internal marker each makes them exist.
namespace DevExpress.XtraGrid.Repository { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Registrator { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Editors { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.Printing { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.Base.ViewStyles { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.Base.ViewInfo { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Locations { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Helpers { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.Card.Drawing { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Columns.DragDrop { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Commands { internal static class NamespaceMarker { } }
