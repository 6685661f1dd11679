/*
 * Implemented by items that carry a read-only comment string.
 */
namespace Quest.Toad.Trl
{
    public interface ITrlComment
    {
        string Comment { get; }
    }
}
