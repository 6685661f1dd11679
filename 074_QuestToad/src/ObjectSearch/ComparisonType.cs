/*
 * How a search term is matched: by prefix, by substring, or exactly.
 */
namespace Quest.Toad.ObjectSearch
{
    public enum ComparisonType
    {
        StartsWith,
        Contains,
        Exact
    }
}
