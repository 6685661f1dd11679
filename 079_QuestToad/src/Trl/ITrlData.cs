/*
 * Exposes one value, typed only as object.
 */
namespace Quest.Toad.Trl
{
    public interface ITrlData
    {
        object Data { get; }
    }
}
