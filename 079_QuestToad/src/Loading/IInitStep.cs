namespace Quest.Toad.Loading
{
    /// <summary>
    /// Provider initialization mechanizmu
    /// </summary>
    public interface IInitStep
    {
        /// <summary>
        /// Steps run in InitPriority order, from Immediately to OnIdle.
        /// </summary>
        InitPriority Priority { get; }

        /// <summary>
        /// Method called at least once
        /// </summary>
        void PerformStep();

        /// <summary>
        /// Popis akce v GUI
        /// </summary>
        string Description { get; }
    }
}
