namespace Quest.Toad.Processing.Callbacks
{
    /// <summary>
    /// Method to run with log window without any callback utilities
    /// </summary>
    public delegate void ProcessDelegate(params object[] args);
}
