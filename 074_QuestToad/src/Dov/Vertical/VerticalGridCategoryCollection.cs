using System.Collections.ObjectModel;

namespace Quest.Toad.Grid.Vertical
{
	/// <summary>The categories of a property view, in the order they show.</summary>
	public class VerticalGridCategoryCollection : Collection<VerticalGridCategory>
	{
		public VerticalGridCategory Add(string caption)
		{
			VerticalGridCategory category = new VerticalGridCategory(caption);
			Add(category);
			return category;
		}
	}
}
