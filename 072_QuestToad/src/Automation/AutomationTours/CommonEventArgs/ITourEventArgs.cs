using Quest.Toad.ConnectionManager;

namespace Quest.Toad.Automation.AutomationTours.CommonEventArgs
{
    /// <summary>
    /// Event data for tour events that carry the current connection.
    /// </summary>
    public interface ITourEventArgs
    {
        /// <summary>
        /// The mediator containing properties about the current db Connection
        /// </summary>
        ConnectMediator Mediator { get; set; }
    }
}
