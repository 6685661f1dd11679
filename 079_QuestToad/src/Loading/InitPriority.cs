namespace Quest.Toad.Loading
{
    /// <summary>
    /// Priorita spusteni initu
    /// </summary>
    public enum InitPriority
    {
        /// <summary>
        /// Tehdy, kdy se ma spustit (na konci loading)
        /// </summary>
        Immediately = 0,

        /// <summary>
        /// Po Immediately  
        /// </summary>
        Sql = 1,

        /// <summary>
        /// Dalsi po SQL
        /// </summary>
        Options = 2,

        /// <summary>
        /// Run when the application becomes idle, after all other priorities.
        /// </summary>
        OnIdle = 3
    }
}
