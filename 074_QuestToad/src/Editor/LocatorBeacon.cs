using System;
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// Shows where the caret is: circles shrinking onto the given rectangle of a control, for the
	/// duration (milliseconds) in the base colour.
	/// </summary>
	public sealed class LocatorBeacon
	{
		private const int Steps = 10;

		public Color BaseColor { get; set; }

		public int Duration { get; set; }

		public void Execute(Control control, Rectangle target)
		{
			int step = 0;
			Timer timer = new Timer();
			timer.Interval = Math.Max(10, Duration / Steps);
			timer.Tick += delegate
			{
				control.Invalidate();
				if (++step > Steps || control.IsDisposed)
				{
					timer.Stop();
					timer.Dispose();
					return;
				}
				control.Update();
				int shrink = target.Width * step / (2 * Steps);
				Rectangle r = Rectangle.Inflate(target, -shrink, -shrink);
				using (Graphics g = control.CreateGraphics())
				using (Pen pen = new Pen(BaseColor, 2))
				{
					g.DrawEllipse(pen, r);
				}
			};
			timer.Start();
		}
	}
}
