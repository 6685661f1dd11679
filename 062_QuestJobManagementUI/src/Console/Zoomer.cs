using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Quest.JobManagement.UI.Console
{
	public partial class Zoomer : UserControl
	{
		/// <summary>
		/// Two rectangles in lImage pixel coordinates, both spanning y 1 to 14: minus covers x 0 to
		/// 17 and plus x 19 to 36, leaving a two-pixel gap between them.
		/// </summary>
		Point m_p0, m_p1, m_p2, m_p3, m_p4, m_p5, m_p6, m_p7;
		//The buttons of the zoom control
		public enum Buttons {Minus, Plus};

        /// <summary>
        /// constructor
        /// </summary>
		public Zoomer()
		{
            InitializeComponent();
			initPoints();
		}

		/// <summary>
		/// Init the points of the buttons
		/// </summary>
		private void initPoints()
		{
			m_p0 = new Point(0, 1);
			m_p1 = new Point(17, 1);
			m_p2 = new Point(17, 14);
			m_p3 = new Point(0, 14);

			m_p4 = new Point(19, 1);
			m_p5 = new Point(36, 1);
			m_p6 = new Point(36, 14);
			m_p7 = new Point(19, 14);
		}

		/// <summary>
		/// Creates the graphicsPath according to the buttonType
		/// </summary>
		/// <param name="buttonType">the button to return the path</param>
		/// <returns>the GraphicsPath object</returns>
		private GraphicsPath getPath(Buttons buttonType)
		{
			GraphicsPath oPath = new GraphicsPath();
			Point [] ptsPlus, ptsMinus;
			if(buttonType == Buttons.Minus)
			{
				ptsMinus = new Point[]{m_p0, m_p1, m_p2, m_p3};
				oPath.AddLines(ptsMinus);
			}
			else if(buttonType == Buttons.Plus)
			{
				ptsPlus = new Point[]{m_p4, m_p5, m_p6, m_p7};
				oPath.AddLines(ptsPlus);
			}
			else
				oPath = null;
			return oPath;
		}	

		/// <summary>
		/// creates the region of de buttonType
		/// </summary>
		/// <param name="buttonType">the button to create its region</param>
		/// <returns>the region already created</returns>
		private Region getButtonRegion(Buttons buttonType)
		{
			GraphicsPath oPath = getPath(buttonType);
			if(oPath == null)
				return null;
			Region oRegion = new Region(getPath(buttonType));
			return oRegion;
		}

		/// <summary>
		/// Gets the Buttons type from a Point
		/// </summary>
		/// <param name="p">the point from which the button will be obtained</param>
		/// <returns></returns>
		private Buttons getButton(Point p)
		{
			GraphicsPath minus = getPath(Buttons.Minus);
			GraphicsPath plus = getPath(Buttons.Plus);
			// Any point outside the minus rectangle counts as Plus, including the gap and the
			// margins around the image.
			if(!minus.IsVisible(p))
				return Buttons.Plus;
			return Buttons.Minus;
		}

		#region Members
		public event ClickHandler Click;
		#endregion

		#region Events

		private void lImage_MouseMove(object sender, MouseEventArgs e)
		{
			// While disabled the control ignores the mouse and keeps the normal image set in
			// OnEnabledChanged.
			if(!Enabled)
				return;
			Buttons t = getButton(new Point(e.X, e.Y));
			// Image indexes follow the imageList1 keys: 0 normal, 1 and 2 minus and plus hover, 3
			// and 4 minus and plus pressed.
			lImage.ImageIndex = t == Buttons.Plus? 2 : 1;
		}

		private void lImage_MouseLeave(object sender, EventArgs e)
		{
			if(!Enabled)
				return;
			lImage.ImageIndex = 0;
		}

		private void lImage_MouseDown(object sender, MouseEventArgs e)
		{ 
			if(!Enabled)
				return;
			Buttons t = getButton(new Point(e.X, e.Y));
			lImage.ImageIndex = t == Buttons.Plus? 4 : 3;

		}

		private void lImage_MouseClick(object sender, MouseEventArgs e)
		{
			if(!Enabled)
				return;
			// With no subscriber a click does nothing.
			if(Click != null)
				Click(this, new ClickArgs(getButton(new Point(e.X, e.Y))));
		}
		
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged (e);
			// Returns to the normal image so no hover or pressed state stays shown after enabling
			// or disabling.
			lImage.ImageIndex = 0;
		}
		#endregion

		#region Classes
		/// <summary>
		/// Args of the event Click
		/// </summary>
		public class ClickArgs: EventArgs
		{
			Buttons m_button;
			public ClickArgs(Buttons buttonType)
			{
				m_button = buttonType;
			}
			public Buttons ButtonType
			{
				get{return m_button;}
			}
		}

		/// <summary>
		/// The delegate for the Click event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public delegate void ClickHandler(object sender, ClickArgs args);
		#endregion
	}
}
