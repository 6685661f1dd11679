/*
 * Accepts an array of trls; AddTrls returns a bool.
 */
namespace Quest.Toad.Trl
{
    public interface ITrlReceiver
    {
        bool AddTrls(ITrl[] trls);
    }
}
