using System;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using Quest.Toad.Trl;

namespace Quest.Toad.Dov
{
	/// <summary>
	/// The chart panel of an object view (ExtendedPropertyViewControl): the chart of its object
	/// when the object can be charted (ITrlPropertyChart), drawn again whenever the object is
	/// updated; empty otherwise.
	/// </summary>
	public class BaseDovChartControl : DovUserControl
	{
		private readonly ChartControl chart = new ChartControl();

		public BaseDovChartControl()
		{
			chart.Dock = DockStyle.Fill;
			Controls.Add(chart);
		}

		public override Control MainControl
		{
			get { return chart; }
		}

		protected override void TrlUpdated(object sender, EventArgs eventArgs)
		{
			chart.Series.Clear();
			ITrlPropertyChart chartTrl = Trl as ITrlPropertyChart;
			if (chartTrl != null)
				chartTrl.GetController().FillChart(chart);
			chart.Invalidate();
		}
	}
}
