/*
 * Supplies extra hint text for a given connection.
 */
namespace Quest.Toad.Db
{
    public interface IConnectionHintExtender
    {
        string ConnectionHint(IConnection connection);
    }
}
