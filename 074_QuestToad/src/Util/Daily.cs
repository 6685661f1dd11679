namespace Quest.Toad.Util
{
    /// <summary>
    /// The Daily structure represents a daily trigger.
    /// </summary>
    internal struct Daily
    {
        /// <summary>
        /// This is a ushort, so the interval runs from 0 to 65535 days.
        /// </summary>
        public ushort DaysInterval;
    }
}
