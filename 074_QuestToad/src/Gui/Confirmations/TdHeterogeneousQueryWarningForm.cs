using System.Drawing;
using Quest.Toad.Util;

namespace Quest.Toad.Gui.Confirmations
{
	/// <summary>
	/// Tells the user that objects of a Teradata, Sybase IQ or Sybase Anywhere connection cannot
	/// take part in a query across connections.
	/// </summary>
	public static class TdHeterogeneousQueryWarningForm
	{
		public static void Show()
		{
			Warn("Teradata");
		}

		public static void ShowSybaseIQWarning()
		{
			Warn("Sybase IQ");
		}

		public static void ShowSybaseAnywhereWarning()
		{
			Warn("Sybase SQL Anywhere");
		}

		internal static void Warn(string database)
		{
			ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle,
				Global.GetString(typeof(TdHeterogeneousQueryWarningForm), "{0} objects cannot be joined with objects of other connections in a cross-connection query.", database));
		}
	}
}
