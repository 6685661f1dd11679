// Stand-in for DevExpress: the settings of a tabbed view's tab strips.
using DevExpress.XtraTab;
using DevExpress.XtraTab.Buttons;

namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
    public class DocumentGroupProperties
    {
        public TabHeaderLocation HeaderLocation { get; set; } = TabHeaderLocation.Top;
        public TabOrientation HeaderOrientation { get; set; }
        public CustomHeaderButtonCollection CustomHeaderButtons { get; } = new CustomHeaderButtonCollection();
        public bool ShowTabHeader { get; set; } = true;
    }
}
