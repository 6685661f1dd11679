/*
 * Event data carrying one progress value, fixed once it is constructed.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Job
{
    public class OperationProgressArgs : System.EventArgs
    {
        public readonly int Progress;

        public OperationProgressArgs(int progress)
        {
            Progress = progress;
        }
    }
}
