/*
 * Type details: whether it is in a schema, its parent description and its subfolder.
 */
namespace Quest.Toad.Trl
{
    public interface ITrlType
    {
        bool InSchema { get; }
        string ParentDescription { get; }
        string SubFolder { get; }
    }
}
