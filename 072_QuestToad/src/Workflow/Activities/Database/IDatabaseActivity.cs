namespace Quest.Toad.Workflow.Activities.Database
{
    // ConnectionChanged: the one in the parent namespace (ActivityTypes.cs), which the combo
    // boxes and the SQL entry control share.

    /// <summary>
    /// Activities that run against a database connection activity.
    /// </summary>
    public interface IDatabaseActivity
    {
        DatabaseConnectionActivity Connection { get; set; }
    }
}
