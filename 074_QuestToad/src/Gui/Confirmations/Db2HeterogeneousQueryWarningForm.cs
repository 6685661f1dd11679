namespace Quest.Toad.Gui.Confirmations
{
	/// <summary>
	/// Tells the user that objects of a DB2 connection cannot take part in a query across
	/// connections.
	/// </summary>
	public static class Db2HeterogeneousQueryWarningForm
	{
		public static void Show()
		{
			TdHeterogeneousQueryWarningForm.Warn("DB2");
		}
	}
}
