// Stand-in for the Office Viewer ActiveX control's type library (enum WdBreakType).
namespace OfficeViewer
{
    public enum WdBreakType
    {
    }
}
