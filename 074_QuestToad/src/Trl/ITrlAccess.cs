/*
 * Reports whether access to the item is granted.
 */
namespace Quest.Toad.Trl
{
    public interface ITrlAccess
    {
        bool HasAccess { get; }
    }
}
