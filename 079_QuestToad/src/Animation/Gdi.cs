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
	}
}
