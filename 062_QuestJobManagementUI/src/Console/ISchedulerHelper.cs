namespace Quest.JobManagement.UI.Console
{
    /// <summary>
    /// Helper that works on a calendar control.
    /// </summary>
    public interface ISchedulerHelper
    {
    }
}
