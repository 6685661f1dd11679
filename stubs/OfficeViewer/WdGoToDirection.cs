// Stand-in for the Office Viewer ActiveX control's type library (enum WdGoToDirection).
namespace OfficeViewer
{
    public enum WdGoToDirection
    {
    }
}
