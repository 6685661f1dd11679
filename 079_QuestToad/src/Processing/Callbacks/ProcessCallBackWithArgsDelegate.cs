namespace Quest.Toad.Processing.Callbacks
{
    /// <summary>
    /// Method to run with log window
    /// </summary>
    public delegate void ProcessCallBackWithArgsDelegate(ICallBack callback, params object[] args);
}
