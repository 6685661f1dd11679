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
        OnIdle = 3,

        /// <summary>Static set-up of a plug-in (SQL templates, types, handlers): runs at once.</summary>
        StaticEnvironment = Immediately,

        /// <summary>Last steps of a plug-in's set-up: run with the options.</summary>
        Finishing = Options,

        /// <summary>Ordinary set-up steps of a plug-in: run with the options.</summary>
        Normal = Options
    }
}
