namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// One row of the criteria grid: its caption and the editor its cells use.
	/// </summary>
	internal sealed class CellEditClass
	{
		public readonly string CriteriaName;
		public readonly object Editor;

		public CellEditClass(string criteriaName, object editor)
		{
			CriteriaName = criteriaName;
			Editor = editor;
		}
	}
}
