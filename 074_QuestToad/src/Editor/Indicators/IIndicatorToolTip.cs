namespace Quest.Toad.Editor.Indicators
{
    /// <summary>
    /// Implemented by those actual IIndicator implementations, which additionally
    /// provide a tooltip, which should appear in the editor "IndicatorMargin".
    /// </summary>
    public interface IIndicatorToolTip
    {
        string ToolTipText
        {
            get;
        }
    }
}
