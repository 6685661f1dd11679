namespace Quest.Toad.Analyst
{
    /// <summary>
    /// Raised by a scheduling service when it has scheduled a task.
    /// </summary>
    public delegate void SchedulingServiceEvent(SchedulingServiceEventArgs e);
}
