// Stand-in for the Office Viewer ActiveX control's type library (enum FrameHookPolicy).
namespace OfficeViewer
{
    public enum FrameHookPolicy
    {
    }
}
