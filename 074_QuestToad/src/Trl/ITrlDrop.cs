/*
 * Builds DROP SQL, and the extra items to drop, from an options object.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlDrop
	{
        string GetDropSql(object options);
		ITrl[] GetDropExtraTrls(object options);
	}
}
