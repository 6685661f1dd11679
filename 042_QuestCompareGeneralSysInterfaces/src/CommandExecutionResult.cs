namespace Quest.Compare.General.SysInterfaces
{
    /// <summary>
    /// Values of CommandStopEventArgs.ExecutionResult (an int) that Stop handlers test for.
    /// </summary>
    public static class CommandExecutionResult
    {
        public const int Success = (int)ExecuteResult.Success;
        public const int Successful = (int)ExecuteResult.Success;
        public const int Completed = (int)ExecuteResult.Success;
    }
}
