namespace Quest.Toad.UserHistory
{
    /// <summary>
    /// The user's history of operations; an operation's number is the log icon its messages show.
    /// </summary>
    public static class UserHistoryManager
    {
        public enum Operations
        {
            /// <summary>A step of an automation script (information icon).</summary>
            AutomationProcessMsg = 494
        }
    }
}
