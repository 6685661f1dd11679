/*
 * Exposes the drop options and the options for generating drop SQL.
 */
namespace Quest.Toad.Trl
{
    public interface ITrlDropOption
    {
        object DropOptions { get;}
        object GenerateSqlDropOptions { get; }
    }
}
