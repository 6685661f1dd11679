namespace Quest.Toad.Trl
{
    /// <summary>
    /// Adds a RangeAvailable event to ITrlUpdate.
    /// </summary>
    public interface ITrlUpdateExtended : ITrlUpdate
    {
        event RangeAvailableHandler RangeAvailable;
    }
}
