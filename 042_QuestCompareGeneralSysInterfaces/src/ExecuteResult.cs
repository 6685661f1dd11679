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
		CurrentCommandCancel = int.MinValue
	}
}
