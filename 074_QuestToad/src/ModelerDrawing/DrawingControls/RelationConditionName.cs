/*
 * Turns a relation condition into the text of its SQL comparison operator, which ToString also
 * uses as the display string.
 */
using System;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// The SQL comparison operator of a relation condition.
	/// </summary>
	public sealed class RelationConditionName
	{
		private readonly RelationCondition m_condition;

		public RelationConditionName(RelationCondition condition)
		{
			m_condition = condition;
		}

		public string Name
		{
			get { return GetName(m_condition); }
		}

		public static string GetName(RelationCondition condition)
		{
			switch (condition)
			{
				case RelationCondition.NotEqual:
					return "<>";
				case RelationCondition.More:
					return ">";
				// NotMore maps to "<=" and NotLess to ">=", the negations of More and Less.
				case RelationCondition.NotMore:
					return "<=";
				case RelationCondition.Less:
					return "<";
				case RelationCondition.NotLess:
					return ">=";
				// Equal, and any value not listed above, gives "=".
				default:
					return "=";
			}
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
