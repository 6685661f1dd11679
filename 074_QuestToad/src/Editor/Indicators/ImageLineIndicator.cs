/*
 * Line indicator that draws a given image centred in the indicator margin, under the name in
 * NameKey.
 */
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor.Indicators
{
	/// <summary>
	/// Shows an image in the indicator margin of a line.
	/// </summary>
	public sealed class ImageLineIndicator : LineIndicator
	{
		public static string NameKey = "ImageLineIndicator";

		private readonly Image image;

		public ImageLineIndicator(Image image)
			: base(NameKey)
		{
			this.image = image;
		}

		public override bool HasGlyph
		{
			// Without an image the indicator still marks the line but draws no glyph.
			get { return image != null; }
		}

		public override void DrawGlyph(PaintEventArgs e, Rectangle bounds)
		{
			if (image != null)
			{
				// Centres the image at its own size. With bounds 20 pixels wide and an image 16
				// wide, it is drawn 2 pixels in from the left.
				e.Graphics.DrawImage(image, bounds.X + (bounds.Width - image.Width) / 2, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
			}
		}
	}
}
