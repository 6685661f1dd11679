namespace Quest.Toad.Analyst
{
    /// <summary>
    /// A document that schedules programs to run as tasks of the computer (the job manager).
    /// </summary>
    public interface ISchedulingService
    {
        IWindowsTask CreateTask(string maskName);
        IWindowsTask CreateTask(string maskName, string appName);
        IWindowsTask CreateTask(string maskName, string appName, string parameters);

        /// <summary>
        /// Creates a task that runs the application with its parameters in the working directory,
        /// named from the mask; null when none was created.
        /// </summary>
        IWindowsTask CreateTask(string maskName, string appName, string parameters, string workDir);

        /// <summary>
        /// The platforms the service offers.
        /// </summary>
        void EnablePlatforms(Platform platforms);

        IWindowsTask GetTask(string taskName);

        void SelectTask(IWindowsTask task);

        event SchedulingServiceEvent TaskCreated;
    }
}
