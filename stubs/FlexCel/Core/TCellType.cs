// Stand-in for TMS FlexCel (FlexCel.Core.TCellType).
namespace FlexCel.Core
{
    /// <summary>The kind of value a cell holds.</summary>
    public enum TCellType
    {
        Empty,
        Number,
        DateTime,
        String,
        Formula,
        Bool,
        Error,
        Unknown
    }
}
