using System;

namespace Quest.Toad.Grid.Histogram
{
	public class HistogramControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
