namespace Quest.VersionControl.Common {
	/// <summary>
	/// Thrown when the user cancels a version control prompt or dialog.
	/// </summary>
	public sealed class VersionControlCancelException : VersionControlException {
		public VersionControlCancelException()
			: base((string)null) {
		}
	}
}
