namespace Quest.Toad.Analyst
{
    /// <summary>
    /// A document that takes over data sent to it from another document (an export, a report or
    /// a file to automate).
    /// </summary>
    public interface IAnalystContext
    {
        object ContextData { set; }
    }
}
