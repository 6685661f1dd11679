// Stand-in for the Office Viewer ActiveX control's type library (enum OpenedFileType).
namespace OfficeViewer
{
    public enum OpenedFileType
    {
    }
}
