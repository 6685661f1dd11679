namespace Quest.Toad.CodeInsight
{
	/// <summary>
	/// Kind of an item of the code insight list.
	/// </summary>
	public enum InsightItemTypeEnum
	{
		Unknown,
		ToadObjectType,
		FixedValue,
		Snippet,
		ExpandAsterisk,
		LengthForType,
		CteTable,
		ColumnData,
		Datatype,
		JoinColumn,
		RelationItem,
		Global_Object,
		Connection
	}
}
