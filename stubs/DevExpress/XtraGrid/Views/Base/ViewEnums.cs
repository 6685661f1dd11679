// Stand-in for DevExpress: enumerations of the grid's column views.
namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor, ShowForEditor }
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
}
