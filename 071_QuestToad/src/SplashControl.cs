using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Map;

namespace Quest.Toad
{
	/// <summary>
	/// The picture of the splash screen: the product name and version on its background.
	/// </summary>
	public sealed class SplashControl : Control, ISupportInitialize
	{
		public SplashControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
			ForeColor = Color.White;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle area = ClientRectangle;
			using (Font title = new Font(FontFamily.GenericSansSerif, 20f, FontStyle.Bold))
			using (Font small = new Font(FontFamily.GenericSansSerif, 9f))
			using (Brush brush = new SolidBrush(ForeColor))
			{
				StringFormat center = new StringFormat();
				center.Alignment = StringAlignment.Center;
				center.LineAlignment = StringAlignment.Center;
				Rectangle top = new Rectangle(area.X, area.Y, area.Width, area.Height * 2 / 3);
				e.Graphics.DrawString(MapValidation.ApplicationShortName, title, brush, top, center);
				Rectangle bottom = new Rectangle(area.X, top.Bottom, area.Width, area.Height - top.Height);
				e.Graphics.DrawString(string.Format("Version {0}", Application.ProductVersion), small, brush, bottom, center);
			}
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
