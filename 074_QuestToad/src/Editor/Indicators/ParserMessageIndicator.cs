using System.Drawing;
using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor.Indicators
{
	/// <summary>
	/// Marks the text a parser message is about, in the message's colour, with the message as tool tip.
	/// </summary>
	public sealed class ParserMessageIndicator : HighlightingStyleSpanIndicator, IIndicatorKey, IIndicatorToolTip
	{
		new public static string NameKey = "ParserMessageIndicator";

		private readonly string text;

		public ParserMessageIndicator(string text, Color color)
			: base(NameKey, new HighlightingStyle(NameKey, NameKey, color, Color.Empty))
		{
			this.text = text;
		}

		public string LayerKey
		{
			get { return NameKey; }
		}

		public string ToolTipText
		{
			get { return text; }
		}
	}
}
