using System.Drawing;
using System.Windows.Forms;

namespace Quest.JobManagement.UI.Controls
{
	/// <summary>
	/// Title strip of a pane: its caption drawn at the caption location.
	/// </summary>
	public class Header : Control
	{
		private string m_caption = string.Empty;
		private Point m_captionLocation;

		public string Caption
		{
			get { return m_caption; }
			set { m_caption = value ?? string.Empty; Invalidate(); }
		}

		public Point CaptionLocation
		{
			get { return m_captionLocation; }
			set { m_captionLocation = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (Brush brush = new SolidBrush(ForeColor))
				e.Graphics.DrawString(m_caption, Font, brush, m_captionLocation);
		}
	}
}
