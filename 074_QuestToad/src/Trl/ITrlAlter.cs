/*
 * Builds ALTER SQL text from an options object.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlAlter
	{
        string GetAlterSql(object options);
	}
}
