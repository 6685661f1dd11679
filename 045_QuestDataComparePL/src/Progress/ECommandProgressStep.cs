namespace Quest.DataCompare.PL.Progress
{
    /// <summary>
    /// The reading steps a provider reports as ICommandProgress.CurrentStep.
    /// </summary>
    public enum ECommandProgressStep
    {
        Nothing,
        Tables,
        Views,
        Columns,
        Indexes
    }
}
