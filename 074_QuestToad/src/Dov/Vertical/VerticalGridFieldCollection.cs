using System.Collections.ObjectModel;

namespace Quest.Toad.Grid.Vertical
{
	/// <summary>The fields of a property view; each one shows under its category.</summary>
	public class VerticalGridFieldCollection : Collection<VerticalGridField>
	{
		public VerticalGridField Add(string fieldName, VerticalGridCategory category)
		{
			return Add(fieldName, category, null);
		}

		public VerticalGridField Add(string fieldName, VerticalGridCategory category, string caption)
		{
			VerticalGridField field = new VerticalGridField(fieldName, caption);
			category.Row.ChildRows.Add(field.Row);
			Add(field);
			return field;
		}

		/// <summary>A field shown nested under another.</summary>
		public VerticalGridField Add(string fieldName, VerticalGridField parent)
		{
			VerticalGridField field = new VerticalGridField(fieldName, null);
			parent.Row.ChildRows.Add(field.Row);
			Add(field);
			return field;
		}
	}
}
