/*
 * Whether an item is a system object, plus its filter name and display name.
 */
namespace Quest.Toad.Trl
{
    public interface ITrlObject
    {
        // system objects
        bool SystemObject { get; }

        string FilterName { get; }
        string DisplayName { get; }
    }
}
