using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor.Indicators
{
	/// <summary>
	/// Marks a line with a debugger breakpoint.
	/// </summary>
	public sealed class BreakpointIndicator : BreakpointSpanIndicator, IIndicatorKey
	{
		new public static string NameKey = "BreakpointIndicator";

		public string LayerKey
		{
			get { return NameKey; }
		}
	}
}
