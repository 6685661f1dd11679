// Stand-in for the Office Viewer ActiveX control's type library (enum ActivationPolicy).
namespace OfficeViewer
{
    public enum ActivationPolicy
    {
    }
}
