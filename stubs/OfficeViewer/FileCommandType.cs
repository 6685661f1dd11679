// Stand-in for the Office Viewer ActiveX control's type library (enum FileCommandType).
namespace OfficeViewer
{
    public enum FileCommandType
    {
    }
}
