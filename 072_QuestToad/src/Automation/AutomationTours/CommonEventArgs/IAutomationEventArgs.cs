using Quest.Toad.ConnectionManager;

namespace Quest.Toad.Automation.AutomationTours.CommonEventArgs
{
    /// <summary>
    /// Event data for automation events that carry the current connection.
    /// </summary>
    public interface IAutomationEventArgs
    {
        /// <summary>
        /// The mediator containing properties about the current db Connection
        /// </summary>
        ConnectMediator Mediator { get; set; }
    }
}
