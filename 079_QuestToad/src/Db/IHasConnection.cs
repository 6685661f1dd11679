/*
 * Marks an object that exposes the database connection it works with.
 */
namespace Quest.Toad.Db
{
    public interface IHasConnection
    {
        IConnection Connection { get; }
    }
}
