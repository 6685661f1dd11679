// Stand-in for the Office Viewer ActiveX control's type library (enum WdPasteDataType).
namespace OfficeViewer
{
    public enum WdPasteDataType
    {
    }
}
