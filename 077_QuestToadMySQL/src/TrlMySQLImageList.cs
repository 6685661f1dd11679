namespace Quest.Toad.MySQL
{
	/// <summary>Images of MySQL index objects (indexes in the global image list).</summary>
	internal enum TrlMySQLImageList
	{
		NonUniqueIndex = 400,
		PrimaryKeyIndex = 426,
		UniqueIndex = 427,
		SchemaIndexes = 188
	}
}
