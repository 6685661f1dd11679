namespace Quest.Toad.Trl
{
    /// <summary>
    /// Adds per-schema availability and column-category support flags to ITrlType.
    /// </summary>
    public interface ITrlTypeExtended : ITrlType
    {
        bool AvailableInSchema(string schema);
        bool SupportsAllSchemas { get; }
        bool SupportsColumnCategories { get; }
    }
}
