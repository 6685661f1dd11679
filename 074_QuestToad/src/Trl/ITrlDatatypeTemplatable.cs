/*
 * Exposes a template string used for writing values.
 */
namespace Quest.Toad.Trl
{
    public interface ITrlDatatypeTemplatable
    {
        string ValueTemplate { get; }
    }
}
