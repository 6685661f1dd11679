using Quest.JobManagement.UI.TaskScheduler;

namespace Quest.JobManagement.UI.Plugin
{
    /// <summary>
    /// The add server dialog of the program's Windows servers tree.
    /// </summary>
    public class ToadAddServerDialog : AddServerDialog
    {
    }
}
