/*
 * String filter operators numbered 0 to 9 from ContainsLike. Several names also exist in
 * FilterCriteriaType at other numbers: here In is 7 and NotNull is 9, but there they are 6 and 7.
 * A numeric cast between the two enums therefore changes the meaning.
 */
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.Filter
{
    public enum StringCriteriaType
    {
        [GlobalizedName("Contains")]
        ContainsLike = 0,
        [GlobalizedName("Like")]
        Like,
        [GlobalizedName("=")]
        Equals,
        [GlobalizedName("Starts With")]
        StartWithLike,
        [GlobalizedName("Ends With")]
        EndsWithLike,
        [GlobalizedName(">")]
        MoreThan,
        [GlobalizedName("<")]
        LessThan,
        [GlobalizedName("IN")]
        In,
        [GlobalizedName("Between")]
        Between,
        [GlobalizedName("Not Null")]
        NotNull
    }
}
