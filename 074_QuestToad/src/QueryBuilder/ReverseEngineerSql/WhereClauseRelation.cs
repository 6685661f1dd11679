using Quest.Toad.ModelerDrawing.DrawingControls;

namespace Quest.Toad.QueryBuilder.ReverseEngineerSql
{
	/// <summary>
	/// A comparison read from a statement's WHERE text, with the join type its outer-join marks
	/// give when it compares two columns.
	/// </summary>
	public class WhereClauseRelation
	{
		private readonly WhereClauseClass whereClauseClass;
		private readonly RelationType relationType;

		public WhereClauseRelation(WhereClauseClass whereClauseClass, RelationType relationType)
		{
			this.whereClauseClass = whereClauseClass;
			this.relationType = relationType;
		}

		public WhereClauseClass WhereClauseClass
		{
			get { return whereClauseClass; }
		}

		public RelationType RelationType
		{
			get { return relationType; }
		}
	}
}
