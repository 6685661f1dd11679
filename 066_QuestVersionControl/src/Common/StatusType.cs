namespace Quest.VersionControl.Common {
	/// <summary>
	/// Version control status of an item. The numeric values are explicit, so existing members
	/// should keep their numbers.
	/// </summary>
	public enum StatusType {
		/// <summary>
		/// State has not been initialized
		/// </summary>
		Uninitialized = 0,
		/// <summary>
		/// Item was never stored by the provider or is not managed under a version control system.
		/// </summary>
		NotControlled = 1,
		/// <summary>
		/// Provider cannot determine the status of the item.
		/// </summary>
		Unknown = 2,
		/// <summary>
		/// Current state versus server state is equal and not checked out.
		/// </summary>
		Current = 3,
		/// <summary>
		/// Current state versus local working copy is not equal and checked out to the current user.
		/// </summary>
		Modified = 4,
		/// <summary>
		/// Current state versus server state is equal and checked out to the current user.
		/// </summary>
		CheckedOutToMe = 5,
		/// <summary>
		/// Current state versus server state is equal and checked out to someone else.
		/// </summary>
		CheckedOutToOther = 6,
		/// <summary>
		/// Current state versus server state is "newer".  This state is not committed in any way.
		/// </summary>
		OutOfDate = 7,
		/// <summary>
		/// File has been deleted but is still checked in.
		/// </summary>
		Deleted = 8,
		/// <summary>
		/// File has been added locally, but the object has not been committed.
		/// </summary>
		Added = 9,
		/// <summary>
		/// File has been checked in and no longer managed by the vcs.
		/// </summary>
		Removed = 10,
		/// <summary>
		/// Revision that created the item; it has no earlier content.
		/// </summary>
		New = 11,
		/// <summary>
		/// Item was already checked out to the current user when a check out was asked for.
		/// </summary>
		CheckedOutByMeAlready = 12,
		/// <summary>
		/// Item is locked (checked out) by another user.
		/// </summary>
		LockedByAnotherUser = 13,
		/// <summary>
		/// Local copy is the same as the server's latest revision.
		/// </summary>
		UpToDate = 14,
		/// <summary>
		/// Item is deleted in the repository.
		/// </summary>
		DeletedToRepository = 15,
		/// <summary>
		/// An earlier revision than the server's latest was retrieved.
		/// </summary>
		OldServerRevision = 16,
		/// <summary>
		/// The repository holds no history for the item.
		/// </summary>
		NoHistory = 17,
	}
}
