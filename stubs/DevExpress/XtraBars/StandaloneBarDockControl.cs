// Stand-in for DevExpress: a bar dock control placed anywhere on a form, for bars docked Standalone.
namespace DevExpress.XtraBars
{
    public class StandaloneBarDockControl : BarDockControl
    {
        public bool AutoSizeInLayoutControl { get; set; }
    }
}
