/*
 * Background task contract that reports a description, progress as FinishedSteps of TotalSteps, a
 * processing flag and cancellation. The extended form adds visibility, a file name, click handling
 * and a dispose-on-finish flag.
 */
namespace Quest.Toad.Processing
{
    public interface IBackgroundTask
    {
        string Description { get; }
        bool CanCancel { get; }
        int TotalSteps { get; }
        bool Processing { get; }
        int FinishedSteps { get; }
        void Cancel();
    }
    
    public interface IBackgroundTaskExtended : IBackgroundTask
    {
        bool DisposeOnFinished { get; }
        bool Visible { get; }
        string FileName { get; }
        bool CanClicked { get; }
        void TaskClicked();
    }
}
