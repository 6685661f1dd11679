using DevExpress.XtraVerticalGrid.Rows;

namespace Quest.Toad.Grid.Vertical
{
	/// <summary>A titled group of fields in a property view.</summary>
	public class VerticalGridCategory
	{
		private readonly CategoryRow row;

		public VerticalGridCategory(string caption)
		{
			row = new CategoryRow(caption);
		}

		public CategoryRow Row
		{
			get { return row; }
		}
	}
}
