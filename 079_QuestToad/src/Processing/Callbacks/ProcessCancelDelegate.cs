namespace Quest.Toad.Processing.Callbacks
{
    /// <summary>
    /// Cancel method that can be used for multiprocess handling
    /// </summary>
    public delegate bool ProcessCancelDelegate();
}
