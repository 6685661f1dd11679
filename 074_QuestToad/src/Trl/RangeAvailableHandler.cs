namespace Quest.Toad.Trl
{
    /// <summary>
    /// Handler signature for range-available events, given RangeAvailableArgs.
    /// </summary>
    public delegate void RangeAvailableHandler(object sender, RangeAvailableArgs args);
}
