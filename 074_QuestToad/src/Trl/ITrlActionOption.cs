/*
 * Returns the options object for the named current action.
 */
namespace Quest.Toad.Trl
{
    public interface ITrlActionOption
    {
        object ActionOptions(string currentAction);
    }

}
