namespace Quest.Compare.General.SysInterfaces
{
	/// <summary>
	/// The sentinels sit at int.MaxValue and int.MinValue so they stay apart from ordinary result
	/// codes.
	/// </summary>
	public enum ExecuteResult
	{
		CloseQueue         = 0,
		Success            = 1,
		NothingToDo        = int.MaxValue,
		Error			   = -1,
		CurrentCommandCancel = int.MinValue,
		// Other spellings of the same results, as the commands and the queue use them.
		Break              = CloseQueue,
		Continue           = Success,
		ER_SUCCESS         = Success,
		Broken             = Error,
		ER_FAIL            = Error,
		Clean              = CurrentCommandCancel,
		// The command threw before it returned a result.
		Unexecuted         = -2
	}
}
