// Stand-in for the Office Viewer ActiveX control's type library (enum WdGoToItem).
namespace OfficeViewer
{
    public enum WdGoToItem
    {
    }
}
