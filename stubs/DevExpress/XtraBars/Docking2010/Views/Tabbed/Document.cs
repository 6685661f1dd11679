// Stand-in for DevExpress: a document of a tabbed view, with its tab's tooltip and appearance.
namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
    public class Document : BaseDocument
    {
        string tooltip;

        public string Tooltip { get => tooltip; set { tooltip = value; View?.OnDocumentChanged(this); } }
        public string TooltipTitle { get; set; }
        public TabbedViewPageAppearance Appearance { get; } = new TabbedViewPageAppearance();
    }
}
