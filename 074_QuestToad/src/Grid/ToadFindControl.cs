using DevExpress.XtraGrid.Controls;
using DevExpress.XtraGrid.Views.Base;

namespace Quest.Toad.Grid
{
	/// <summary>
	/// The find panel of the result grid's views.
	/// </summary>
	internal sealed class ToadFindControl : FindControl
	{
		public ToadFindControl(ColumnView view, object properties)
			: base(view, properties)
		{
		}
	}
}
