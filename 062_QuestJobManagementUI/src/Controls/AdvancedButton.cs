/*
 * A WinForms Button that paints itself in three states, Normal, Push and Focused, each with its
 * own gradient, border and text colours. Mouse, focus and text events change the state through the
 * ButtonState setter, which invalidates the control so OnPaint redraws it with the matching
 * routine. isFocused records whether the pointer is over the button, and mouse-up uses it to
 * choose between Focused and Normal. Text is centred using a StringFormat that is rebuilt on each
 * text change. An image, if present, is drawn near the top-left corner and shifted one pixel when
 * pushed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Text;

namespace Quest.JobManagement.UI.Controls
{
	public class AdvancedButton : System.Windows.Forms.Button
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Starts as Normal, the enum's first value, until an event changes it.
		/// </summary>
		private ButtonStates	m_buttonState;

		/// <summary>
		/// Replaced by a new gradient brush each time a state routine paints.
		/// </summary>
		private LinearGradientBrush m_bgBrush;

		#region btn_state_enum

		/// <summary>
		/// The button has 3 states, normal, hover, and pushed.
		/// Each state has a dedicated drawing routine, for manual
		/// painting.
		/// </summary>
		private enum ButtonStates {
			Normal,
			Push,
			Focused,
		}

		#endregion
		/// <summary>
		/// Each pair holds the top and bottom colours of a vertical gradient. Both push colours are
		/// equal, so the pushed look is a flat fill, and the focused fill is plain white.
		/// </summary>
		private Color m_normalTop = Color.FromArgb(248, 251, 255);
		private Color m_normalDown = Color.FromArgb(241, 248, 255);
		private Color m_pushTop = Color.FromArgb(137, 182, 224);
		private Color m_pushDown = Color.FromArgb(137, 182, 224);
		private Color m_focusedTop = Color.FromArgb(255, 255, 255);
		private Color m_focusedDown = Color.FromArgb(255, 255, 255);
		private Color m_normalBorder = Color.FromArgb(180, 212, 248);
		private Color m_pushBorder = Color.FromArgb(69, 116, 159);
		private Color m_focusedBorder = Color.FromArgb(62, 132, 235);
		private Color m_fontNormal = Color.Black;
		private Color m_fontPush = Color.White;
		/// <summary>
		/// Null until the first text change, then rebuilt by OnTextChanged.
		/// </summary>
		private StringFormat sf;
		/// <summary>
		/// Tracks whether the pointer is over the button, not whether it has keyboard focus.
		/// </summary>
		private bool isFocused;

		public AdvancedButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Double buffering reduces flicker from the many Invalidate calls made by state
			// changes.
			SetStyle(ControlStyles.DoubleBuffer, true);
		}

		#region controlcode

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Disposes the old format before replacing it. HotkeyPrefix.Show draws "&amp;X" as an
		/// underlined X without the ampersand.
		/// </summary>
		protected override void OnTextChanged(EventArgs e) {
			if(sf != null) {
				sf.Dispose();
			}
			sf = new StringFormat();
			sf.HotkeyPrefix = HotkeyPrefix.Show;
			base.OnTextChanged (e);
		}

		/// <summary>
		/// Drawing depends on Width and Height, so a resize forces a full repaint.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e) {
			Invalidate();
			base.OnSizeChanged (e);
		}

		/// <summary>
		/// Any mouse button switches the button to the pushed look.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e) {
			ButtonState = ButtonStates.Push;
			base.OnMouseDown (e);
		}

		/// <summary>
		/// Example: press, drag outside and release. Leaving clears isFocused but keeps Push, so
		/// the release sets Normal.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e) {
			if(isFocused) {
				ButtonState = ButtonStates.Focused;
			} else {
				ButtonState = ButtonStates.Normal;
				
			}
			base.OnMouseUp (e);
		}

		/// <summary>
		/// Only promotes from Normal, so re-entering while pressed keeps the pushed look.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e) {
			isFocused = true;
			
			if(ButtonState == ButtonStates.Normal) {
				ButtonState = ButtonStates.Focused;
			}
			base.OnMouseEnter (e);
		}

		protected override void OnMouseLeave(EventArgs e) {
			isFocused = false;
			
			if(ButtonState == ButtonStates.Focused) {
				ButtonState = ButtonStates.Normal;
			}
			base.OnMouseLeave (e);
		}

		/// <summary>
		/// Keyboard focus uses the same Focused state as hover. Losing focus drops it to Normal
		/// even if the pointer is still over the button.
		/// </summary>
		protected override void OnGotFocus(EventArgs e) {
			if(ButtonState == ButtonStates.Normal) {
				ButtonState = ButtonStates.Focused;
			}
			base.OnGotFocus (e);
		}

		protected override void OnLostFocus(EventArgs e) {
			if(ButtonState == ButtonStates.Focused) {
				ButtonState = ButtonStates.Normal;
			}
			base.OnLostFocus (e);
		}
		#endregion
		#region renderingcode

		/// <summary>
		/// base.OnPaint is not called, so the standard button drawing is replaced entirely by these
		/// routines.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			switch(ButtonState) {
				case ButtonStates.Normal:
					drawNormalButtonState(e);					
					break;
				case ButtonStates.Push:
					drawPushButtonState(e);					
					break;
				case ButtonStates.Focused:
					drawFocusedButtonState(e);
					break;
				default:
					return;
			}
		}
		/// <summary>
		/// Button State
		/// </summary>
		private ButtonStates ButtonState {
			get {
				return m_buttonState;
			}
			set {
				m_buttonState = value;
				Invalidate();
			}
		}

		private void drawNormalButtonState(PaintEventArgs e) {
			// The gradient spans e.ClipRectangle, which covers the whole control only when the
			// whole control was invalidated.
			m_bgBrush = new LinearGradientBrush(e.ClipRectangle,m_normalTop,m_normalDown,LinearGradientMode.Vertical);
			e.Graphics.FillRectangle(m_bgBrush, e.ClipRectangle);
			// The five points set here trace the border from the top-left corner around and back
			// to it. The four unset entries stay at (0,0), the same corner.
			Point[] round = new Point[9];
			round[0] = new Point(0, 0);
			round[1] = new Point(Width-1, 0);
			round[2] = new Point(Width-1, Height-1);
			round[3] = new Point(0, Height-1);
			round[4] = new Point(0, 0);
			
			e.Graphics.FillClosedCurve(m_bgBrush,round);
			// The border uses Width-1 and Height-1 so the right and bottom edges fall inside the
			// client area.
			e.Graphics.DrawLines(new Pen(m_normalBorder),round);
			drawText(e,m_fontNormal);
		}

		private void drawFocusedButtonState(PaintEventArgs e) {
			m_bgBrush = new LinearGradientBrush(e.ClipRectangle,m_focusedTop,m_focusedDown,LinearGradientMode.Vertical);
			e.Graphics.FillRectangle(m_bgBrush, e.ClipRectangle);
			Point[] round = new Point[9];
			round[0] = new Point(0, 0);
			round[1] = new Point(Width-1, 0);
			round[2] = new Point(Width-1, Height-1);
			round[3] = new Point(0, Height-1);
			round[4] = new Point(0, 0);
			
			e.Graphics.FillClosedCurve(m_bgBrush,round);
			e.Graphics.DrawLines(new Pen(m_focusedBorder),round);
			// The focused look keeps the normal text colour; only fill and border differ.
			drawText(e,m_fontNormal);
		}

		private void drawPushButtonState(PaintEventArgs e) {
			m_bgBrush = new LinearGradientBrush(e.ClipRectangle,m_pushTop,m_pushDown,LinearGradientMode.Vertical);
			e.Graphics.FillRectangle(m_bgBrush, e.ClipRectangle);
			Point[] round = new Point[9];
			round[0] = new Point(0, 0);
			round[1] = new Point(Width-1, 0);
			round[2] = new Point(Width-1, Height-1);
			round[3] = new Point(0, Height-1);
			round[4] = new Point(0, 0);
			
			e.Graphics.FillClosedCurve(m_bgBrush,round);
			e.Graphics.DrawLines(new Pen(m_pushBorder),round);
			drawText(e,m_fontPush);
		}

		/// <summary>
		/// The size is measured without ampersands because the hotkey marker is not rendered.
		/// Example: Width 100 and a measured width of 40 put the text at x 30.
		/// </summary>
		private void drawText(PaintEventArgs e, Color textColor) {
			if(this.Text != null && this.Text != String.Empty) {
				float w = e.Graphics.MeasureString(Text.Replace("&",""), Font).Width;
				float h = e.Graphics.MeasureString(Text.Replace("&",""), Font).Height;
			
				e.Graphics.DrawString(Text,Font,new SolidBrush(textColor),new PointF((Width-w)/2,(Height-h)/2),sf);
			}

			if(Image != null) {
				// The pushed state is detected through the text colour, moving the image from
				// (3,3) to (4,4) to look pressed.
				PointF point = textColor == m_fontPush ? new PointF(4,4): new PointF(3,3);
				e.Graphics.DrawImage(Image,point); 
			} 
		}
		#endregion
	}
}
