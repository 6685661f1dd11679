/*
 * Status of a multiprocess run: None, the zero value, or Processing.
 */
namespace Quest.Toad.Processing.Callbacks
{
    public enum MultiProcessStatuses
    {
        None,
        Processing
    }
}
