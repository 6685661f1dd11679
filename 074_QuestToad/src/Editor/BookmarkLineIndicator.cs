/*
 * Draws a bookmark as a filled, outlined square in the editor's indicator margin, under the
 * indicator name "Bookmark".
 */
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// A bookmark on a line, shown in the indicator margin.
	/// </summary>
	public sealed class BookmarkLineIndicator : LineIndicator
	{
		public const string DefaultName = "Bookmark";

		public BookmarkLineIndicator()
			: base(DefaultName)
		{
		}

		public override bool HasGlyph
		{
			get { return true; }
		}

		public override void DrawGlyph(PaintEventArgs e, Rectangle bounds)
		{
			// Insets the square 2 pixels on every side. Bounds of 16×16 at (0,0) give a 12×12
			// square at (2,2).
			Rectangle r = new Rectangle(bounds.X + 2, bounds.Y + 2, bounds.Width - 4, bounds.Height - 4);
			e.Graphics.FillRectangle(Brushes.SteelBlue, r);
			e.Graphics.DrawRectangle(Pens.Navy, r);
		}
	}
}
