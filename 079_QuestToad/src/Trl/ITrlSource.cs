/*
 * Exposes a source text and a RecreateSource text.
 */
namespace Quest.Toad.Trl
{
    public interface ITrlSource
    {
        string Source { get; }
        string RecreateSource { get; }
    }
}
