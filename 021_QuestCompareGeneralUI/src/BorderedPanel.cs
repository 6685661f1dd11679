using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quest.Compare.General.UI
{
	public class BorderedPanel : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		#region Painting Boarder
		/// <summary>
		/// Draws a one-pixel frame inset one pixel on the left and two on the right, so it stays
		/// inside the control. For a 100x50 panel the rectangle is (1,0,97,49) and covers x 1..98,
		/// y 0..49.
		/// </summary>
		private void PaintBorder(PaintEventArgs e)
		{
			Rectangle rc = new Rectangle(new Point(0,0), this.Size);
			rc.X =1;
			rc.Width = Width - 3;
			rc.Height = Height - 1;
			using(Pen p = new Pen(Color.FromArgb(0xAC,0xA8,0x99)))
				e.Graphics.DrawRectangle(p,rc);
		}
		#endregion

		#region Initialize
		private void MyInitializeComponents()
		{
			// Runs after InitializeComponent, so the client area ends up four pixels narrower than
			// the current width.
			this.ClientSize = new System.Drawing.Size(this.Width - 4, this.Height);
		}
		#endregion

		public BorderedPanel()
		{
			InitializeComponent();
			MyInitializeComponents();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// BorderedPanel
			// 
			this.Name = "BorderedPanel";
		}
		#endregion
		
		protected override void OnPaint(PaintEventArgs e)
		{
			// Base painting runs first so the border is drawn over it.
			base.OnPaint (e);
			PaintBorder(e);
		}
	}
}
