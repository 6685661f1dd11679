/*
 * Defines exception types for version control errors, including one whose message is taken from an
 * IRevisionInfo.
 */
using System;

namespace Quest.VersionControl.Common {

	/// <summary>
	/// The all encompassing Version Control Exception to fit in with the 
	/// Toad paradigm which would see the product name being used for the VC UI.
	/// </summary>
	public class VersionControlException : ApplicationException {
		public VersionControlException(IRevisionInfo info)
			: base(info.Message) {
		}

		public VersionControlException(string message)
			: base(message) {
		}

		public VersionControlException(string message, Exception inner)
			: base(message, inner) {
		}
	}

	/// <summary>
	/// Carries no message. The null is cast to string so the string constructor is chosen over the
	/// IRevisionInfo one, since a bare null would be ambiguous.
	/// </summary>
	public sealed class VersionControlIgnoredException : VersionControlException {
		public VersionControlIgnoredException()
			: base((string)null) {
		}
	}
}
