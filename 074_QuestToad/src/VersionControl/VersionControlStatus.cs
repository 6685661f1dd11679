namespace Quest.Toad.VersionControl
{
	/// <summary>
	/// Version control state of an object or file.
	/// </summary>
	public enum VersionControlStatus
	{
		Uninitialized,
		NotControlled,
		Unknown,
		UpToDate,
		Modified,
		OutOfDate,
		Merge,
		Deleted,
		Untracked,
		Ignored,
		NotInView,
		LocalObject,
		Add
	}
}
