/*
 * Read-only facts about a provider: availability, image index, names and type.
 */
namespace Quest.Toad.Db
{
	/// <summary>
	/// Provider.
	/// </summary>
	public interface IProvider
	{
		bool Available { get;}
		int ImageIndex { get; }
		string ConnectionIDName { get;}
		string DisplayName { get; }
		string Type { get; }
	}
}
