namespace Quest.DBAdmin.Common.Sys
{
	/// <summary>
	/// Severity of a log record; Logger names them by value, so they stay 0..2.
	/// </summary>
	public enum SeverityLevels
	{
		Information = 0,
		Warning = 1,
		Error = 2
	}
}
