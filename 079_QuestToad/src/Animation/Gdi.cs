using System.Drawing;
using System.Windows.Forms;

namespace Quest.Toad.Animation
{
	/// <summary>
	/// Drawing helpers.
	/// </summary>
	public static class Gdi
	{
		/// <summary>
		/// Returns a snapshot of the control as it is drawn now.
		/// </summary>
		public static Image ControlToImage(Control control)
		{
			Bitmap image = new Bitmap(System.Math.Max(1, control.Width), System.Math.Max(1, control.Height));
			control.DrawToBitmap(image, new Rectangle(0, 0, image.Width, image.Height));
			return image;
		}

		/// <summary>
		/// One picture of the two: top above bottom, as wide as the wider, on white.
		/// </summary>
		public static Image MergeImages(Image top, Image bottom)
		{
			Bitmap image = new Bitmap(System.Math.Max(1, System.Math.Max(top.Width, bottom.Width)), System.Math.Max(1, top.Height + bottom.Height));
			using (Graphics g = Graphics.FromImage(image))
			{
				g.Clear(Color.White);
				g.DrawImage(top, 0, 0, top.Width, top.Height);
				g.DrawImage(bottom, 0, top.Height, bottom.Width, bottom.Height);
			}
			return image;
		}
	}
}
