namespace Quest.Toad.Gui.DocumentGroup
{
	/// <summary>
	/// Group a document belongs to; None is 0 and means no group.
	/// </summary>
	public enum DocumentGroupEnum
	{
		None = 0,
		Overview = 1,
		Understand = 2,
		Query = 3,
		Analyze = 4,
		Report = 5,
		Automate = 6,
	}
}
