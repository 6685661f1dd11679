// Stand-in for the Office Viewer ActiveX control's type library (enum ShowDialogType).
namespace OfficeViewer
{
    public enum ShowDialogType
    {
        msoDialogSaveAs
    }
}
