namespace Quest.Toad.MySQL
{
	/// <summary>Columns of the schema's index list (table_name, index_name, non_unique).</summary>
	internal enum IndexListIndex
	{
		TableName = 0,
		IndexName = 1,
		NonUnique = 2
	}
}
