using Quest.DataCompare.PL.Progress;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// Progress of a run as the UI shows it.
    /// </summary>
    public class ProgressControl : CommandProgress
    {
    }
}
