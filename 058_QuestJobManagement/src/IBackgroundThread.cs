/*
 * Contract for objects that report background work through a Progress event.
 */
namespace Quest.JobManagement
{
    public interface IBackgroundThread
    {
        event ProgressEventHandler Progress;
    }
}
