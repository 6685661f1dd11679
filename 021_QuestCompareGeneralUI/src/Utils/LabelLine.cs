using System.Drawing;
using System.Windows.Forms;

namespace Quest.QA.Controls.Utils
{
	/// <summary>
	/// A separator: an etched horizontal line across the middle of the control.
	/// </summary>
	public class LabelLine : Control
	{
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int y = Height / 2;
			e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, Width, y);
			e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, y + 1, Width, y + 1);
		}
	}
}
