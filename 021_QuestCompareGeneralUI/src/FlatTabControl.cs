/*
 * Gives a standard WinForms tab control a flat look by drawing over the tab strip after the native
 * paint. WndProc lets the base control handle WM_PAINT first and then calls WndPaint. WndPaint
 * takes a device context for the whole window and draws in two passes: wide control-colour lines
 * hide the native tab edges, then thin border-colour and window-colour lines draw a flat outline.
 * The selected tab is left open toward the page. DisplayRectangle enlarges the page area so pages
 * sit against the control edges. Only top and bottom alignment are handled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace Quest.Compare.General.UI
{
    public class FlatTabControl : System.Windows.Forms.TabControl
	{

		// API Constants
		public const int WM_ERASEBKGND = 0x14;
		public const int WM_PAINT = 0xF;
		public const int WM_NC_PAINT = 0x85;
		public const int WM_PRINTCLIENT = 0x318;
		public const int WM_SIZE = 0x5;
		public const int SIZE_RESTORED = 0x0;
		public const int WM_CTLCOLORLISTBOX = 0x134;
		public const int HWND_TOPMOST = -1;
		public const int GW_HWNDFIRST = 0;
		public const int GW_HWNDLAST = 1;
		public const int GW_HWNDNEXT = 2;
		public const int GW_HWNDPREV = 3;
		public const int GW_CHILD = 5;

		public FlatTabControl()
		{
		}

		[DllImport("user32")]
		public static extern IntPtr GetWindowDC(IntPtr hWnd);
		
		[DllImport("user32")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		/// <summary>
		/// These three brushes supply the colour of every pen in WndPaint: border lines, highlight
		/// lines and the wide lines that hide native edges.
		/// </summary>
		SolidBrush m_borderBrush = new SolidBrush(SystemColors.ControlText);
		SolidBrush m_windowBrush = new SolidBrush(SystemColors.Window);
		SolidBrush m_controlBrush = new SolidBrush(SystemColors.Control);
		
		/// <summary>
		/// Runs after the native paint, so its lines land on top of the native tab borders. It
		/// returns when there are no tabs, because the code below measures tab 0 and the last tab.
		/// </summary>
		private void WndPaint(ref System.Windows.Forms.Message m)
		{
			if(this.TabCount ==0)
				return;

			if(this.Alignment == TabAlignment.Bottom | this.Alignment == TabAlignment.Top)
			{
				IntPtr TabHDC;
				Graphics TabG;

				// GetWindowDC covers the whole window, so all drawing below uses window-relative
				// coordinates. The DC is released and the Graphics disposed at the end of this
				// block.
				TabHDC = GetWindowDC(this.Handle);
				TabG = Graphics.FromHdc(TabHDC);

				if(this.Alignment == TabAlignment.Bottom) 
				{
					int i;
					int j;
					int k;
					int ExtraWidth;
					int MoreButtonWidth;
					bool HasMore;

					int iCount;
					Pen rightLines;
					Pen Lines;
					Pen TopLines;
					Rectangle FirstRec;
					Rectangle LastRec;

					iCount = this.TabCount;
					rightLines = new Pen(m_controlBrush);
					rightLines.Width = 3;
					Lines = new Pen(m_borderBrush);
					Lines.Width = 1;
					TopLines = new Pen(m_windowBrush);
					TopLines.Width = 1;

					FirstRec = this.GetTabRect(0);
					LastRec = this.GetTabRect(iCount-1);

					// Measures from the first tab's left edge to the last tab's right edge. For
					// example, six 80-pixel tabs starting at x 2 end at 482, so in a
					// 400-pixel-wide control HasMore is true. MoreButtonWidth is twice the strip
					// height minus 6: with a client bottom of 300 and a last tab top of 278, it is
					// 22*2-6 = 38, and k is 24.
					ExtraWidth = LastRec.Right - FirstRec.Left;
                    k = this.ClientRectangle.Bottom - LastRec.Top + 2;
					MoreButtonWidth = System.Convert.ToInt32((this.ClientRectangle.Bottom - LastRec.Top)*2 - 6);
					HasMore = false;
					if(ExtraWidth > this.ClientRectangle.Width) 
					{
						HasMore = true;
					}

					// First pass erases with 3-pixel control-colour lines. An unselected tab gets
					// a box just inside its rectangle. The selected tab's box reaches 3 pixels
					// further out, covering its larger native outline.
					for (i =0; i < iCount;i++) 
					{
                        Rectangle TabRect = this.GetTabRect(i);

						if (this.SelectedIndex != i)
						{
							TabG.DrawLine(rightLines, TabRect.Left - 1, TabRect.Top - 2, TabRect.Left - 1, TabRect.Bottom);
							TabG.DrawLine(rightLines, TabRect.Right - 2, TabRect.Top - 2, TabRect.Right - 2, TabRect.Bottom);
							TabG.DrawLine(rightLines, TabRect.Left, TabRect.Top - 1, TabRect.Right - 3, TabRect.Top - 1);
							TabG.DrawLine(rightLines, TabRect.Left, TabRect.Bottom - 2, TabRect.Right - 3, TabRect.Bottom - 2);
						}
						else
						{
							TabG.DrawLine(rightLines, TabRect.Left - 3, TabRect.Top - 2, TabRect.Left - 3, TabRect.Bottom + 3);
							TabG.DrawLine(rightLines, TabRect.Right + 0, TabRect.Top - 2, TabRect.Right + 0, TabRect.Bottom + 3);
							TabG.DrawLine(rightLines, TabRect.Left - 3, TabRect.Bottom, TabRect.Right + 0, TabRect.Bottom);
						}
						if(i == (TabCount - 1) ) 
						{
							// Past the last tab, the erase line runs to the client's right edge so
							// no native edge shows in the empty part of the strip.
							TabG.DrawLine(rightLines, TabRect.Right, TabRect.Top - 1, this.ClientRectangle.Right, TabRect.Top - 1);
						}
					}
					// Second pass draws the visible outline. It must follow the first pass, or the
					// wide erase lines would paint over it. An unselected tab gets only its
					// page-side edge. The selected tab gets border-colour bottom and right edges
					// and a window-colour left edge, with its page side left open.
					for (j = 0; j < iCount; j++) 
					{
						Rectangle TabRect = this.GetTabRect(j);
						
						if(this.SelectedIndex != j) 
						{
							TabG.DrawLine(Lines, TabRect.Left, TabRect.Top - 1, TabRect.Right, TabRect.Top - 1);
						} 
						else
						{
							TabG.DrawLine(Lines, TabRect.Left + 1, TabRect.Bottom, TabRect.Right, TabRect.Bottom);
							TabG.DrawLine(Lines, TabRect.Right, TabRect.Top - 1, TabRect.Right, TabRect.Bottom);
							TabG.DrawLine(TopLines, TabRect.Left, TabRect.Top - 1, TabRect.Left, TabRect.Bottom);
						}


						if(j == (TabCount - 1)) 
						{
							TabG.DrawLine(Lines, TabRect.Right, TabRect.Top - 1, this.Right, TabRect.Top - 1);

						}

						if(j == 0) 
						{
							// A 2-pixel stub left of the first tab closes the gap at the strip's
							// left end.
							TabG.DrawLine(Lines, TabRect.Left -2, TabRect.Top -1, TabRect.Left - 1, TabRect.Top - 1);
						}
					}

					TabG.ResetClip();
					
					// When the tabs overflow, an erase line and then a border line are drawn over
					// the right end of the strip, MoreButtonWidth long and k-1 pixels above the
					// client bottom.
					if(HasMore) 
					{
						TabG.DrawLine(rightLines, this.ClientRectangle.Right - MoreButtonWidth, this.ClientRectangle.Bottom - k + 1, this.ClientRectangle.Right, this.ClientRectangle.Bottom - k + 1);
						TabG.DrawLine(Lines, this.ClientRectangle.Right - MoreButtonWidth, this.ClientRectangle.Bottom - k + 1, this.ClientRectangle.Right, this.ClientRectangle.Bottom - k + 1);
					}
				} else if (this.Alignment == TabAlignment.Top) 
				{
					// Top alignment repeats both passes mirrored: the page side is each tab's
					// bottom, and the selected tab's erase box extends upward. N is the strip
					// height plus 2 and is measured down from the top here.
					int L;
					int M;
					int N;
					int ExtraWidth;
					int MoreButtonWidth;
					bool HasMore;

					int xCount;
					Pen xrightLines;
					Pen xLines;
					Pen xTopLines;
					Rectangle xFirstRec;
					Rectangle xLastRec;

					xCount = this.TabCount;
					xrightLines = new Pen(m_controlBrush);
					xrightLines.Width = 3;
					xLines = new Pen(m_borderBrush);
					xLines.Width = 1;
					xTopLines = new Pen(m_windowBrush);
					xTopLines.Width = 1;

					xFirstRec = this.GetTabRect(0);
					xLastRec = this.GetTabRect(xCount-1);

					ExtraWidth = xLastRec.Right - xFirstRec.Left;
					N = this.ClientRectangle.Bottom - xLastRec.Top + 2;
					MoreButtonWidth = System.Convert.ToInt32((this.ClientRectangle.Bottom - xLastRec.Top)*2 - 6);
					HasMore = false;
					if(ExtraWidth > this.ClientRectangle.Width) 
					{
						HasMore = true;
					}

					for (L =0; L < xCount;L++)
					{
						Rectangle TabRect = this.GetTabRect(L);

						if(this.SelectedIndex != L)
						{
							TabG.DrawLine(xrightLines, TabRect.Left - 1, TabRect.Bottom + 2, TabRect.Left - 1, TabRect.Top);
							TabG.DrawLine(xrightLines, TabRect.Right - 2, TabRect.Bottom + 2, TabRect.Right - 2, TabRect.Top);
							TabG.DrawLine(xrightLines, TabRect.Left, TabRect.Bottom, TabRect.Right - 3, TabRect.Bottom);
							TabG.DrawLine(xrightLines, TabRect.Left, TabRect.Top + 1, TabRect.Right - 3, TabRect.Top + 1);
						}
						else
						{
							TabG.DrawLine(xrightLines, TabRect.Left - 3, TabRect.Bottom + 2, TabRect.Left - 3, TabRect.Top - 3);
							TabG.DrawLine(xrightLines, TabRect.Right, TabRect.Bottom + 2, TabRect.Right, TabRect.Top - 3);
							TabG.DrawLine(xrightLines, TabRect.Left - 3, TabRect.Top - 1, TabRect.Right, TabRect.Top - 1);
						
						}
						if(L == TabCount - 1) 
						{
							TabG.DrawLine(xrightLines, TabRect.Right, TabRect.Bottom, this.ClientRectangle.Right, TabRect.Bottom);
						}
					}
				
				
					for (M = 0; M < xCount; M++) 
					{
						Rectangle TabRect = this.GetTabRect(M);
						
						if(this.SelectedIndex != M) 
						{
							TabG.DrawLine(xLines, TabRect.Left, TabRect.Bottom, TabRect.Right, TabRect.Bottom);

						} 
						else 
						{
							// For the selected tab, the top and left edges use the window colour
							// and the right edge uses the border colour.
							TabG.DrawLine(xTopLines, TabRect.Left + 1, TabRect.Top, TabRect.Right, TabRect.Top);
							TabG.DrawLine(xLines, TabRect.Right, TabRect.Bottom, TabRect.Right, TabRect.Top);
							TabG.DrawLine(xTopLines, TabRect.Left, TabRect.Bottom, TabRect.Left, TabRect.Top);
						}

						if(M == TabCount - 1) 
						{
							TabG.DrawLine(xLines, TabRect.Right, TabRect.Bottom, this.Right, TabRect.Bottom);
						}
						if(M == 0) 
						{
							TabG.DrawLine(xLines, TabRect.Left - 2, TabRect.Bottom, TabRect.Left - 1, TabRect.Bottom);
						}
					}

					TabG.ResetClip();
					
					if(HasMore) 
					{
						// The overflow lines sit N-1 and N pixels below the client top, on the
						// strip's page edge.
						TabG.DrawLine(xrightLines, this.ClientRectangle.Right - MoreButtonWidth, this.ClientRectangle.Top + N - 1, this.ClientRectangle.Right, this.ClientRectangle.Top + N - 1);
						TabG.DrawLine(xLines, this.ClientRectangle.Right - MoreButtonWidth, this.ClientRectangle.Top + N, this.ClientRectangle.Right, this.ClientRectangle.Top + N);
					}
				}
				ReleaseDC(m.HWnd, TabHDC);
				TabG.Dispose();
			}
		}

		/// <summary>
		/// Widens the page area to the full control width starting at x 0. For bottom tabs, the top
		/// moves to 0 and the removed offset is added to the height: base Y 4 and height 270 become
		/// Y 0 and height 274. For top tabs, the height grows by the gap below the base area:
		/// client height 300, base Y 24 and height 272 give a gap of 4, so the height becomes 276.
		/// </summary>
		public override Rectangle DisplayRectangle 
		{
			get 
			{
				Rectangle Rectan = base.DisplayRectangle;
				
				if(this.Alignment == TabAlignment.Bottom | this.Alignment == TabAlignment.Top) 
				{
					Rectan.X = 0;
					Rectan.Width = this.Width;
					int MoreButtonWidth;
					if(this.Alignment == TabAlignment.Bottom) 
					{
						Rectan.Y = 0;
						Rectan.Height += base.DisplayRectangle.Y;
					}
					else if(this.Alignment == TabAlignment.Top) 
					{
						
						MoreButtonWidth = this.ClientRectangle.Height - base.DisplayRectangle.Height - base.DisplayRectangle.Top;
						Rectan.Height += MoreButtonWidth;
					}
				}
				return Rectan;
			}
		}

		/// <summary>
		/// Every message goes to the base first. Only after WM_PAINT is the overdraw added, so the
		/// native painting is already finished when WndPaint draws.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			int Msg;
			Msg = m.Msg;
			
			if(Msg == WM_PAINT)
			{
				base.WndProc(ref m);
				WndPaint(ref m);
			} 
			else 
			{
				base.WndProc(ref m);
			}
		}

	}



}
