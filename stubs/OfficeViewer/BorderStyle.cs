// Stand-in for the Office Viewer ActiveX control's type library (enum BorderStyle).
namespace OfficeViewer
{
    public enum BorderStyle
    {
    }
}
