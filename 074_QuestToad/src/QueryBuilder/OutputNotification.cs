using System.Drawing;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// A message about a query (a parse error, an unknown object) for the output window: the
	/// query's model, the message, the SQL text it is about and its icon and colour.
	/// </summary>
	public sealed class OutputNotification
	{
		public readonly QueryBuilderControl Model;
		public readonly string Text;
		public readonly string DisplayText;
		public readonly int Icon;
		public readonly Color Color;

		public OutputNotification(QueryBuilderControl model, string text, string displayText, int icon, Color color)
		{
			Model = model;
			Text = text;
			DisplayText = displayText;
			Icon = icon;
			Color = color;
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
