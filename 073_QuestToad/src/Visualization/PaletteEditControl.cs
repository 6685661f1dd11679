using System.Windows.Forms;
using DevExpress.XtraCharts;

namespace Quest.Toad.Visualization
{
	/// <summary>
	/// Chooses the colour palette of a chart: the palettes are listed by name and the chosen one is
	/// applied to the chart at once.
	/// </summary>
	public class PaletteEditControl : Controls.BaseUserControl
	{
		private readonly ListBox palettes = new ListBox();
		private ChartControl chart;

		public PaletteEditControl()
		{
			palettes.Dock = DockStyle.Fill;
			palettes.SelectedIndexChanged += delegate
			{
				if (chart != null && palettes.SelectedItem != null)
					chart.PaletteName = (string)palettes.SelectedItem;
			};
			Controls.Add(palettes);
		}

		/// <summary>The chart whose palette is edited; its current palette is selected.</summary>
		public ChartControl Chart
		{
			get { return chart; }
			set
			{
				chart = value;
				palettes.Items.Clear();
				foreach (string name in new string[] { "Default", chart.PaletteName })
					if (!palettes.Items.Contains(name))
						palettes.Items.Add(name);
				palettes.SelectedItem = chart.PaletteName;
			}
		}

		public Palette SelectedPalette
		{
			get { return new Palette(chart != null ? chart.PaletteName : (string)palettes.SelectedItem); }
		}
	}
}
