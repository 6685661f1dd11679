// Stand-in for DevExpress: how dock panels dock; kept for callers.
namespace DevExpress.XtraBars.Docking.Helpers
{
    public enum DockMode { Standard, VS2005 }
}
