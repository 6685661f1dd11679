/*
 * Text match modes for filters, numbered 0 to 7 from ContainsLike. Each GlobalizedName supplies
 * the shown label, such as "Glob (* wildcard)" for Glob and "Equals" for EqualsLike.
 */
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.Filter
{
    public enum FilterCriteriaType
    {
        [GlobalizedName("Contains")]
        ContainsLike = 0,
        [GlobalizedName("Equals")]
        EqualsLike,
        [GlobalizedName("Starts With")]
        StartWithLike,
        [GlobalizedName("Ends With")]
        EndsWithLike,
        [GlobalizedName("Glob (* wildcard)")]
        Glob,
        [GlobalizedName("Regular Expression")]
        RegExp,
        [GlobalizedName("IN")]
        In,
        [GlobalizedName("Not Null")]
        NotNull
    }
}
