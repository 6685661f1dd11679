/*
 * Draws a clickable, owner-painted panel whose gradient, caption colour and optional 25x25 image
 * depend on a visual state. Mouse events and the IsSelected and Enabled setters update that state.
 * Each state's integer value indexes three parallel colour arrays in OnPaint. A mouse-up leaves
 * the panel selected and raises StateChanged only on the unselected-to-selected change.
 * Deselection happens only through the IsSelected setter, which raises no event, so a host such as
 * NavigationPanel can clear the previous panel itself.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;


namespace Quest.JobManagement.UI.Controls
{
	public class PanelAdv: System.Windows.Forms.Panel, IPanelAdv
	{
		/// <summary>
		/// Order matters: OnPaint casts the state to an int and uses it as the index into
		/// m_startColor, m_endColor and m_fontColor, so each of the seven values needs an entry at
		/// the same position in all three arrays.
		/// </summary>
		private enum States
		{
			Normal,
			Over,
			Down,
			NormalSelected,
			OverSelected,
			DownSelected,
			Disabled
		}

		private Color[] m_startColor = new Color[] {	Color.FromArgb( 251, 251, 251 ),
		 												Color.FromArgb( 168, 174, 194 ),
														Color.FromArgb( 133, 146, 181 ),
														Color.FromArgb( 194, 190, 183 ),
														Color.FromArgb( 133, 146, 181 ),
														Color.FromArgb( 133, 146, 181 ),
														Color.FromArgb( 192, 192, 192 ) };
		private Color[] m_endColor = new Color[] {  	Color.FromArgb( 215, 211, 203 ),
														Color.FromArgb( 168, 174, 194 ),
														Color.FromArgb( 133, 146, 181 ),
														Color.FromArgb( 194, 190, 183 ),
														Color.FromArgb( 133, 146, 181 ),
														Color.FromArgb( 133, 146, 181 ),
														Color.FromArgb( 192, 192, 192 ) };
		private Color[] m_fontColor = new Color[] {		Color.Black,
														Color.Black,
														Color.Black,
														Color.White,
														Color.White,
														Color.White,
														Color.Gray };
		private string m_caption = string.Empty;

		/// <summary>
		/// An event that client can use to be notified whenever usr push panel. state is the same
		/// either panel is selected or deselected
		/// </summary>
		public event EventHandler StateChanged;
		private States m_buttonState;
		private Image m_decorateImage;
		private bool m_isSelected = false;

		public PanelAdv()
		{
			// UserPaint with AllPaintingInWmPaint and DoubleBuffer lets OnPaint draw the whole
			// surface through an off-screen buffer, and ResizeRedraw repaints the gradient
			// whenever the size changes.
			SetStyle( System.Windows.Forms.ControlStyles.UserPaint|
				System.Windows.Forms.ControlStyles.ResizeRedraw|
				System.Windows.Forms.ControlStyles.Selectable|
				System.Windows.Forms.ControlStyles.UserMouse|
				System.Windows.Forms.ControlStyles.AllPaintingInWmPaint|
				System.Windows.Forms.ControlStyles.DoubleBuffer,
				true );
		}

		#region IXPButton Members

		/// <summary>
		/// Paint panel in the forms.
		/// </summary>
		protected override void OnPaint( System.Windows.Forms.PaintEventArgs e )
		{
			this.SuspendLayout();

			base.OnPaint( e );
			int ind = (int)m_buttonState;
			// The brush rectangle is 1 pixel wide and full height with a 90-degree angle, so
			// colours run top to bottom and repeat across the width when the whole client area is
			// filled.
			LinearGradientBrush brBack = new LinearGradientBrush(
				new Rectangle( 0, 0, 1, this.Height ),
				(Color)m_startColor.GetValue( ind ),
				(Color)m_endColor.GetValue( ind ),
				90 );
			SolidBrush brFore = new SolidBrush( (Color)m_fontColor.GetValue( ind ) );
			Font fntText = new Font( "Tahoma",8.25f,FontStyle.Bold);

			e.Graphics.Clear( this.BackColor );
			e.Graphics.FillRectangle( brBack, 0, 0, this.Width, this.Height);
			// The caption starts at x=40, clear of the image drawn at x=6 with width 25, which
			// ends at x=31.
			e.Graphics.DrawString( m_caption, fntText, brFore, 40, 10 );

			if (m_decorateImage != null)
			{
				e.Graphics.DrawImage( m_decorateImage, 6, 4, 25, 25 );
			}

			brBack.Dispose();
			brFore.Dispose();
			fntText.Dispose();

			this.ResumeLayout();
		}

		protected override void OnMouseEnter( EventArgs e )
		{
			m_buttonState = m_isSelected ? States.OverSelected : States.Over;
			this.Invalidate();
			base.OnMouseHover( e );
			// Besides invalidating, this paints at once on a fresh Graphics so the hover colours
			// show without waiting for the queued paint.
			OnPaint( new PaintEventArgs( this.CreateGraphics(), this.ClientRectangle ) );
		}

		protected override void OnMouseLeave( EventArgs e )
		{
			m_buttonState = m_isSelected ? States.NormalSelected : States.Normal;
			this.Invalidate();
			base.OnMouseLeave( e );
			OnPaint( new PaintEventArgs( this.CreateGraphics(), this.ClientRectangle ) );
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			m_buttonState = m_isSelected ? States.DownSelected : States.Down;
			this.Invalidate();
			base.OnMouseDown( e );
			OnPaint( new PaintEventArgs( this.CreateGraphics(), this.ClientRectangle ) );
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			//IsSelected of panel always equal true after 'Click' because of one panel always should be selected.
			bool bBeginState = m_isSelected;
			// Because bBeginState holds the prior value, a second click on an already selected
			// panel raises nothing and only repaints.
			m_isSelected = true;
			// The pointer is still over the panel on release, so the hover variant of the selected
			// state is used.
			m_buttonState = m_isSelected ? States.OverSelected : States.Over;
			//if state of button changed start StateChanged event
			if( bBeginState != m_isSelected && StateChanged != null )
			{
				StateChanged( this, e );
				this.Invalidate();
			}
			base.OnMouseUp( e );
			OnPaint( new PaintEventArgs( this.CreateGraphics(), this.ClientRectangle ) );
		}

		public bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				//If client disable panel we should change panel view.
				if(!value)
				{
					m_buttonState = States.Disabled;
					OnPaint( new PaintEventArgs( this.CreateGraphics(), this.ClientRectangle ) );
					this.Invalidate(this.Region);
				}
				base.Enabled = value;
			}
		}

		public bool IsSelected
		{
			get	{ return m_isSelected; }
			set 
			{ 
				m_isSelected = value;
				// Setting this only repaints and never raises StateChanged, which is what lets
				// NavigationPanel deselect the previous panel from inside its own handler.
				m_buttonState = m_isSelected ? States.NormalSelected : States.Normal;
				OnPaint( new PaintEventArgs( this.CreateGraphics(), this.ClientRectangle ) );
				this.Invalidate(this.Region);
			}
		}

		public string Caption
		{
			get { return m_caption; }
			// Caption and DecorateImage are read only by OnPaint, so new values appear on the next
			// repaint.
			set { m_caption = value; }
		}

		public Image DecorateImage
		{
			get { return m_decorateImage; }
			set { m_decorateImage = value; }
		}

		#endregion
	}
}
