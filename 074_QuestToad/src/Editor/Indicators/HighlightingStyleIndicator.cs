/*
 * Span indicator that draws its text in a highlighting style, with no glyph and an optional
 * tooltip text. Constructors that take a name key report a font change, while the others register
 * under NameKey and report none.
 */
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor.Indicators
{
	public sealed class HighlightingStyleIndicator : HighlightingStyleSpanIndicator, IIndicatorKey, IIndicatorToolTip
	{
		private bool hasFontChange = false;
		private string text;
		public static string NameKey = "HiddenIndicator";

		public HighlightingStyleIndicator(HighlightingStyle style) : base(NameKey, style)
		{
			this.text = string.Empty;
		}

		public HighlightingStyleIndicator(string text, HighlightingStyle style) : base(NameKey, style)
		{
			this.text = text;
		}

		public HighlightingStyleIndicator(HighlightingStyle style, string nameKey) : base(nameKey, style)
		{
			this.text = string.Empty;
			hasFontChange = true;
		}

		public HighlightingStyleIndicator(string text, HighlightingStyle style, string nameKey) : base(nameKey, style)
		{
			this.text = text;
			hasFontChange = true;
		}

		public override bool HasFontChange
		{
			get
			{
				return this.hasFontChange;
			}
		}

		public override bool HasGlyph
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Always returns the static NameKey, even when the constructor was given a different name
		/// key, so every instance shares one layer.
		/// </summary>
		public string LayerKey
		{
			get
			{
				return HighlightingStyleIndicator.NameKey;
			}
		}

		public string ToolTipText
		{
			get
			{
				return this.text;
			}
		}
	}
}
