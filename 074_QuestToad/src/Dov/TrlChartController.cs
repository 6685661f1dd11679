using DevExpress.XtraCharts;

namespace Quest.Toad.Dov
{
	/// <summary>
	/// What an object that can be charted (ITrlPropertyChart) hands to the property view's chart
	/// panel (BaseDovChartControl): it puts its series on the chart.
	/// </summary>
	public abstract class TrlChartController
	{
		/// <summary>Puts the object's series on the (emptied) chart.</summary>
		public abstract void FillChart(ChartControl chart);
	}
}
