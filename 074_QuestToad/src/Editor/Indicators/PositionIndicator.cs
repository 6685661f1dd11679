using System.Drawing;
using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor.Indicators
{
	/// <summary>
	/// Marks a position pushed on the editor's position stack, in the locator colour.
	/// </summary>
	public sealed class PositionIndicator : SpanIndicator, IIndicatorKey
	{
		new public static string NameKey = "PositionIndicator";

		/// <summary>The colour of the marks (the locator beacon colour of the settings).</summary>
		public static Color BaseColor = Color.Orange;

		public PositionIndicator()
			: base(NameKey)
		{
		}

		public string LayerKey
		{
			get { return NameKey; }
		}

		public override Color BackColor
		{
			get { return BaseColor; }
		}
	}
}
