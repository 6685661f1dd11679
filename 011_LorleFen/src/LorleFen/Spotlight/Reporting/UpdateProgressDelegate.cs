namespace LorleFen.Spotlight.Reporting
{
    /// <summary>
    /// Delegate to update the progress during report generation
    /// </summary>
    /// <param name="percentageComplete"></param>
    public delegate void UpdateProgressEvent(int percentageComplete);
}
