// Stand-in for DevExpress: when a grid cell's editor opens.
namespace DevExpress.Utils
{
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }
}
