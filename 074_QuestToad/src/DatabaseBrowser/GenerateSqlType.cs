namespace Quest.Toad.DatabaseBrowser
{
	/// <summary>
	/// The statement generated for an object: its name, its DDL (create, alter, drop) or a DML
	/// statement on it.
	/// </summary>
	public enum GenerateSqlType
	{
		Name,
		Create,
		Alter,
		Drop,
		Select,
		Insert,
		Update,
		Delete
	}
}
