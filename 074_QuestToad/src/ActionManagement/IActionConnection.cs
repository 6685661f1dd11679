using Quest.Toad.Db;
using Quest.Toad.Notification;

namespace Quest.Toad.ActionManagement {
	/// <summary>
	/// The connection of an invocation point; actions limited to databases follow its changes.
	/// </summary>
	public interface IActionConnection {
		IConnection Connection { get; }
		event ConnectionChangedEventHandler ConnectionChanged;
	}
}
