/*
 * Kinds of object that can be published: snapshot, view or table.
 */
namespace Quest.Toad.Publishing
{
    public enum ObjectType
    {
        Snapshot,
        View,
        Table
    }
}
