/*
 * Returns the child entry points of a code item.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlCodeEntryPoints
	{
		TrlCollection GetChildEntries();
	}
}
