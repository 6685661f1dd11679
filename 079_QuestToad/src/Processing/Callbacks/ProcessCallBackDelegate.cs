namespace Quest.Toad.Processing.Callbacks
{
    /// <summary>
    /// Method to run with log window with multiprocess component
    /// </summary>
    public delegate void ProcessCallBackDelegate(ICallBack callback);
}
