using System.Drawing;
using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor.Indicators
{
	/// <summary>
	/// Highlights the text found by Mark All.
	/// </summary>
	public sealed class ToadEditorSpanIndicator : HighlightingStyleSpanIndicator
	{
		public ToadEditorSpanIndicator()
			: base("ToadEditorSpanIndicator", new HighlightingStyle("ToadEditorSpanIndicator", "Marked", Color.Empty, Color.Yellow))
		{
		}
	}
}
