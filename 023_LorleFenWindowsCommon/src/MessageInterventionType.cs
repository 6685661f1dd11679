using System;

namespace LorleFen.Windows.Common
{
	/// <summary>
	/// When a subscribed delegate runs: before the window's own handling (it may change the
	/// message) or after it (it sees the result).
	/// </summary>
	public enum MessageInterventionType
	{
		BeforeMessageProcessed,
		AfterMessageProcessed,
		/// <summary>
		/// The delegate runs first and the message is then forwarded to the window's own handling.
		/// </summary>
		Forward = BeforeMessageProcessed
	}
}
