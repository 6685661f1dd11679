using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor.Indicators
{
	/// <summary>
	/// A blue dot in the margin of a line a breakpoint can be set on.
	/// </summary>
	public sealed class BlueDotIndicator : LineIndicator
	{
		public const string DefaultName = "BlueDot";

		public BlueDotIndicator()
			: base(DefaultName)
		{
		}

		public override bool HasGlyph
		{
			get { return true; }
		}

		public override void DrawGlyph(PaintEventArgs e, Rectangle bounds)
		{
			int size = System.Math.Min(bounds.Width, bounds.Height) / 3;
			e.Graphics.FillEllipse(Brushes.RoyalBlue, bounds.X + (bounds.Width - size) / 2, bounds.Y + (bounds.Height - size) / 2, size, size);
		}
	}
}
