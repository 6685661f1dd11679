/*
 * Returns a TrlCollection of trls in a single call.
 */
namespace Quest.Toad.Trl
{
    public interface ITrlList
    {
        TrlCollection GetTrls();
    }
}
