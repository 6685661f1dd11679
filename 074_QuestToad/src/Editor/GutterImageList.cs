/*
 * Builds the 16×16 glyphs of the editor's indicator margin once, on first use, and shares them
 * from then on. The index of each image is the glyph number the margin asks for.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// The glyphs of the editor's indicator margin: 0-9 the numbered bookmarks, 13 the line where
	/// the debugger stopped.
	/// </summary>
	public static class GutterImageList
	{
		private static ImageList images;

		public static ImageList Images
		{
			get
			{
				if (images == null)
				{
					images = new ImageList();
					images.ImageSize = new Size(16, 16);
					// Fourteen images are made so that index 13 exists. Indexes 10 to 12 stay
					// blank bitmaps.
					for (int i = 0; i < 14; i++)
					{
						images.Images.Add(CreateGlyph(i));
					}
				}
				return images;
			}
		}

		private static Image CreateGlyph(int index)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				if (index < 10)
				{
					// Glyphs 0 to 9 are a blue square carrying their own digit.
					g.FillRectangle(Brushes.SteelBlue, 1, 1, 14, 14);
					using (Font font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold))
					{
						g.DrawString(index.ToString(), font, Brushes.White, 3, 1);
					}
				}
				else if (index == 13)
				{
					// Glyph 13 is a gold arrow pointing right.
					g.FillPolygon(Brushes.Gold, new Point[] { new Point(2, 4), new Point(9, 4), new Point(9, 1), new Point(15, 8), new Point(9, 15), new Point(9, 12), new Point(2, 12) });
				}
			}
			return bitmap;
		}
	}
}
