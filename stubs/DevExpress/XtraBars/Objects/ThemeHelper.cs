// Stand-in for DevExpress: gives the title bar element of a dock window.

namespace DevExpress.XtraBars.Objects
{
    public class ThemeHelper
    {
        public static ThemeHelper Instance { get; } = new ThemeHelper();

        public object GetTitleBar(object dockWindow) => new TitleBarEl(null);
    }
}
