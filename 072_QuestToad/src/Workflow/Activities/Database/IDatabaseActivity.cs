namespace Quest.Toad.Workflow.Activities.Database
{
    /// <summary>
    /// Same signature as the delegate of the same name in the parent namespace, but a distinct
    /// type; the two are not interchangeable.
    /// </summary>
    public delegate void ConnectionChanged(ConnectionDescription conn);

    /// <summary>
    /// Activities that run against a database connection activity.
    /// </summary>
    public interface IDatabaseActivity
    {
        DatabaseConnectionActivity Connection { get; set; }
    }
}
