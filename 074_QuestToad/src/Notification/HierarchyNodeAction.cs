/*
 * What happened to a hierarchy node: added, modified or removed.
 */
namespace Quest.Toad.Notification
{
    public enum HierarchyNodeAction
    {
        Added, Modified, Removed
    }
}
