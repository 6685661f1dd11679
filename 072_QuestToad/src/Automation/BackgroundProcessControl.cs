using Quest.Toad.Processing;
using Quest.Toad.Util;

namespace Quest.Toad.Automation
{
    /// <summary>
    /// The background work of the main window as a whole (the steps of a running script show
    /// there as background tasks).
    /// </summary>
    public static class BackgroundProcessControl
    {
        /// <summary>Cancels every running background task that can be cancelled.</summary>
        public static void StopAll()
        {
            foreach (IBackgroundTask task in Global.MainForm.GetBackgroundTasks())
            {
                if (task.CanCancel && task.Processing)
                    task.Cancel();
            }
        }
    }
}
