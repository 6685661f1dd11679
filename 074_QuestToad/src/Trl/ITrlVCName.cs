namespace Quest.Toad.Trl
{
	/// <summary>
	/// File and display names for an item, with a flag to override the file name.
	/// </summary>
	public interface ITrlVCName
	{
		bool OverrideFileName{get;}
		string GetFileName(string fileFormat);
		string GetDisplayName();
	}
}
