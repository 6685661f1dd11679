// Stand-in for DevExpress: creates the chart wizard for a chart on a report or a form.
using DevExpress.XtraCharts.Wizard;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraCharts.Native
{
    public static class ChartWizardHelper
    {
        public static ChartWizard CreateChartWizard(XRChart chart, object designerHost, bool wizardInitialized) => new ChartWizard(chart?.Series ?? new SeriesCollection());
        public static ChartWizard CreateChartWizard(ChartControl chart, object designerHost, bool wizardInitialized) => new ChartWizard(chart?.Series ?? new SeriesCollection());
    }
}
