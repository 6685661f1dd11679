/*
 * Returns the column items as a TrlCollection.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlColumnList
	{
		TrlCollection GetColumnTrls();
	}
}
