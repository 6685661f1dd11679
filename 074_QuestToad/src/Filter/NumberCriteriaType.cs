/*
 * Numeric filter operators numbered 0 to 5. Their labels are symbols such as "=", ">" and "<",
 * except In, Between and NotNull, which show words.
 */
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.Filter
{
    public enum NumberCriteriaType
    {
        [GlobalizedName("=")]
        Equals = 0,
        [GlobalizedName(">")]
        MoreThan = 1,
        [GlobalizedName("<")]
        LessThan = 2,
        [GlobalizedName("IN")]
        In = 3,
        [GlobalizedName("Between")]
        Between = 4,
        [GlobalizedName("Not Null")]
        NotNull = 5
    }
}
