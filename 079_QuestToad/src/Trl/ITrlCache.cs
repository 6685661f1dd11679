/*
 * Cache with an OnlyMemory flag and a method to invalidate it.
 */
namespace Quest.Toad.Trl
{
    public interface ITrlCache
    {
        bool OnlyMemory { get; }

        void InvalidateCache();
    }
}
