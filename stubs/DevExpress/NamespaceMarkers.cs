// Stand-in for DevExpress: namespaces the code imports without using any of their types; one internal
// marker each makes them exist.
namespace DevExpress.Utils.About { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Frames { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Design { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Serializing { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Commands { internal static class NamespaceMarker { } }
namespace DevExpress.Data.WizardFramework { internal static class NamespaceMarker { } }
namespace DevExpress.Printing { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Container { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.DXErrorProvider { internal static class NamespaceMarker { } }
namespace DevExpress.XtraLayout.Customization { internal static class NamespaceMarker { } }
namespace DevExpress.XtraLayout.Registrator { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTabbedMdi { internal static class NamespaceMarker { } }
namespace DevExpress.XtraWizard { internal static class NamespaceMarker { } }
namespace DevExpress.XtraWaitForm { internal static class NamespaceMarker { } }
