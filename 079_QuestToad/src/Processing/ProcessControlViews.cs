/*
 * Views a process control can show: wait, progress, error, message, waiting while cancelling, and
 * after a successful run.
 */
namespace Quest.Toad.Processing
{
    public enum ProcessControlViews
    {
        WaitView,
        ProgressView,
        ErrorView,
        MessageView,
        WaitCancelingView,
        AfterRunSuccessView
    }
}
