using Quest.Toad.Db;
using Quest.Toad.Notification;

namespace Quest.Toad.Gui
{
    /// <summary>
    /// Connection bound to a control; changing it raises ConnectionChanging first and
    /// ConnectionChanged after.
    /// </summary>
    public interface IConnectionControl
    {
        /// <summary>
        /// Connection assotiated with control.
        /// </summary>
        IConnection Connection { get; set; }

        /// <summary>
        /// Called before the connection change occured.
        /// </summary>
        event ConnectionChangingEventHandler ConnectionChanging;

        /// <summary>
        /// Called after the connection change occured.
        /// </summary>
        event ConnectionChangedEventHandler ConnectionChanged;
    }
}
