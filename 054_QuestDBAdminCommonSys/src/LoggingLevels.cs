namespace Quest.DBAdmin.Common.Sys
{
	/// <summary>
	/// Values of Logger.LoggingLevel: what is written (any other value writes everything).
	/// </summary>
	public static class LoggingLevels
	{
		public const int None = 0;
		public const int Error = 1;
		public const int Warnings = 2;
	}
}
