using System;
using System.Windows.Forms;
using Quest.Toad.ActionManagement;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;

namespace Quest.Toad.VersionControl
{
	/// <summary>
	/// The compare window of the Diff plug-in, reached through its action "Diff.CompareStrings"
	/// as the core reaches plug-ins.
	/// </summary>
	public static class DiffForm
	{
		/// <summary>Compares the texts side by side in a document titled caption.</summary>
		public static void Execute(string caption, string textA, string labelA, string textB, string labelB)
		{
			ActionEntry action = ActionManager.GetActionByName("Diff.CompareStrings");
			if (action == null || action.NotLicensed)
				throw new InformationException(Global.GetString(typeof(DiffForm), "The compare window is not installed."));
			Control window = (Control)action.Invoker.ActionType.GetMethod("CompareStrings", new[] { typeof(string), typeof(string), typeof(string), typeof(string) })
				.Invoke(null, new object[] { textA ?? string.Empty, labelA, textB ?? string.Empty, labelB });
			if (window != null)
				window.Text = caption;
		}
	}
}
