// Stand-in for DevExpress: enum CommandVisibility (printing and export).
namespace DevExpress.XtraPrinting
{
    public enum CommandVisibility
    {
        None, Toolbar, Menu, All
    }
}
