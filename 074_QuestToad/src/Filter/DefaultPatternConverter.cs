namespace Quest.Toad.Filter
{
    /// <summary>
    /// The conversions filters use unless a filter type has its own.
    /// </summary>
    public sealed class DefaultPatternConverter : PatternConverter
    {
        public static readonly DefaultPatternConverter Instance = new DefaultPatternConverter();

        private DefaultPatternConverter()
        {
        }
    }
}
