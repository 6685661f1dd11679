/*
 * Lets the user move a control, or resize it from its border, by dragging with the mouse; the
 * change is applied only when the button is released. Mouse events come from an event control,
 * while the moves and sizes are applied to a target control, which defaults to the event control
 * and can be replaced with SetControl. MouseMove, when no drag is in progress, finds which border
 * bands are under the pointer and stores them as direction signs. MouseDown records the screen
 * position. MouseUp applies the mouse offset as a resize if a sign is set and sizing is on, and as
 * a move otherwise. The Sized and Moved flags stay set until the matching Reset method is called,
 * and Dispose unhooks the handlers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Quest.Toad.Gui.StickerWindow
{
	/// <summary>
	/// Makes a control movable, and may resize it as well.
	/// </summary>
	public class ResizableControlController : IDisposable
	{
		/// <summary>
		/// Mouse cursor before dragging.
		/// </summary>
		private Point m_mouseDragInitialPosition = new Point();
		/// <summary>
		/// True while dragging.
		/// </summary>
		private Boolean m_drag = false;

		/// <summary>
		/// Vertical resize sign: -1 for the top band, +1 for the bottom band, 0 for none. MouseMove
		/// sets it and MouseUp uses it, then clears it.
		/// </summary>
		private Int32 m_resizeNS = 0;
		/// <summary>
		/// Horizontal resize sign: -1 for the left band, +1 for the right band, 0 for none.
		/// </summary>
		private Int32 m_resizeEW = 0;

		/// <summary>
		/// Outer control of the container.
		/// </summary>
		private readonly Control m_eventControl;
		/// <summary>
		/// The control that is moved and sized; it may differ from m_eventControl.
		/// </summary>
		private Control m_control;

		/// <overloads>
		/// Initializes a new instance of the <see cref="ResizableControlController"/> class.
		/// </overloads>
		/// <summary>
		/// Initializes a new instance of the <see cref="ResizableControlController"/> class.
		/// </summary>
		/// <param name="control">Control to resize.</param>
		public ResizableControlController(Control control) : this(control, null) { }

		public ResizableControlController(Control eventControl, Control control)
		{
			if (eventControl == null)
				throw new ArgumentNullException("eventControl");
			m_eventControl = eventControl;
			// With no separate target, the control that receives the mouse events is the one that
			// gets moved.
			m_control = control ?? eventControl;

			m_eventControl.MouseDown += eventControl_MouseDown;
			m_eventControl.MouseUp += eventControl_MouseUp;
			m_eventControl.MouseMove += eventControl_MouseMove;

			m_eventControl.MouseLeave += eventControl_MouseLeave;
		}

		/// <summary>
		/// Width in pixels of the band just inside each edge of the event control where a press
		/// starts a resize.
		/// </summary>
		private Int32 m_resizableBorderWidth = 5;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Boolean m_sizable = true;

		public Boolean Sizable
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return m_sizable; }
			[System.Diagnostics.DebuggerStepThrough]
			set { m_sizable = value; }
		}

		/// <summary>
		/// True if the control was resized.
		/// </summary>
		private Boolean m_sized = false;
		/// <summary>
		/// True if the control was resized.
		/// </summary>
        public Boolean Sized
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return m_sized; }
		}


        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Boolean m_movable = true;
		public Boolean Movable
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return m_movable; }
			[System.Diagnostics.DebuggerStepThrough]
			set { m_movable = value; }
		}

		/// <summary>
		/// True if the control was moved.
		/// </summary>
		private Boolean m_moved = false;
		/// <summary>
		/// True if the control was moved.
		/// </summary>
		public Boolean Moved
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return m_moved; }
		}

		public void ResetMoved()
		{
			m_moved = false;
		}

	   public void ResetSized()
		{
			m_sized = false;
		}



		/// <summary>
		/// Changes only the target; the mouse handlers stay attached to the event control.
		/// </summary>
		public void SetControl(Control control)
		{
			if (control == null)
				throw new ArgumentNullException("control");
			m_control = control;
		}

		private void eventControl_MouseDown(object sender, MouseEventArgs e)
		{
			// Screen coordinates, the same kind MouseUp reads, so the offset does not depend on
			// which control reports the event.
			m_mouseDragInitialPosition = System.Windows.Forms.Control.MousePosition;
			m_drag = true;
		}

		private void eventControl_MouseUp(object sender, MouseEventArgs e)
		{
			if (Sizable)
			{
				// The signs left by the last MouseMove before the press decide whether this
				// release is a resize or a move.
				if (m_resizeNS != 0 || m_resizeEW != 0)
				{
					// The sign sets which way the offset acts. With m_resizeEW = +1 and the mouse
					// 30 px to the right, the width grows by 30. With -1 the width shrinks by 30
					// and Left grows by 30.
					Int32 newHeight = m_control.Height + m_resizeNS * (Control.MousePosition.Y - m_mouseDragInitialPosition.Y);
					Int32 newWidth = m_control.Width + m_resizeEW * (Control.MousePosition.X - m_mouseDragInitialPosition.X);

					Int32 newTop = m_control.Top;
					Int32 newLeft = m_control.Left;

					// For the top and left bands the origin follows the mouse, so the opposite
					// edge stays in place.
					if (m_resizeNS < 0)
						newTop += Control.MousePosition.Y - m_mouseDragInitialPosition.Y;

					if (m_resizeEW < 0)
						newLeft += Control.MousePosition.X - m_mouseDragInitialPosition.X;

					// Clearing the signs means a later release counts as a resize only if
					// MouseMove sets an edge again.
					m_resizeNS = 0;
					m_resizeEW = 0;

					m_control.Location = new Point(newLeft, newTop);
					m_control.Size = new Size(newWidth, newHeight);
					m_sized = true;

					m_drag = false;
					return;
				}
			}
			// Reached when sizing is off or no band was hit; the whole offset becomes a move. If
			// moving is also off, the release only ends the drag.
			if (Movable)
			{
				Int32 newTop = m_control.Top + Control.MousePosition.Y - m_mouseDragInitialPosition.Y;
				Int32 newLeft = m_control.Left + Control.MousePosition.X - m_mouseDragInitialPosition.X;
				m_control.Location = new Point(newLeft, newTop);
				m_moved = true;
			}
			m_drag = false;
		}

		private void eventControl_MouseMove(object sender, MouseEventArgs e)
		{
			// During a drag, the signs and the cursor stay fixed, so crossing a band mid-drag does
			// not change what MouseUp does.
			if (m_drag == true)
				return;

			// With sizing off, the signs are left as they are and only the cursor changes; MouseUp
			// ignores the signs because it checks Sizable first.
			if (!Sizable && !Movable)
			{
				m_eventControl.Cursor = Cursors.Default;
				return;
			}
			else if (Movable && !Sizable)
			{
				m_eventControl.Cursor = Cursors.SizeAll;
				return;
			}

			Cursor cursor = Cursors.Default;


			// The band tests use client coordinates of the event control.
			Point point = m_eventControl.PointToClient(Control.MousePosition);

			// Left band. With a 5 px band, a point at (2, 2) is the top-left corner: both signs
			// are -1 and the cursor is SizeNWSE.
			if (point.X < m_resizableBorderWidth)
			{
				m_resizeEW = -1;
				m_resizeNS = 0;
				cursor = Cursors.SizeWE;

				if (point.Y < m_resizableBorderWidth)
				{
					m_resizeNS = -1;
					cursor = Cursors.SizeNWSE;
				}
				else if (point.Y > m_eventControl.Height - m_resizableBorderWidth)
				{
					m_resizeNS = +1;
					cursor = Cursors.SizeNESW;
				}
			}
			else if (point.X > m_eventControl.Width - m_resizableBorderWidth)
			{
				// The right band mirrors the left one, with the two diagonal cursors swapped.
				m_resizeEW = +1;
				m_resizeNS = 0;
				cursor = Cursors.SizeWE;

				if (point.Y < m_resizableBorderWidth)
				{
					m_resizeNS = -1;
					cursor = Cursors.SizeNESW;
				}
				else if (point.Y > m_eventControl.Height - m_resizableBorderWidth)
				{
					m_resizeNS = +1;
					cursor = Cursors.SizeNWSE;
				}
			}
			else
			{
				// Middle column: only the top or bottom band resizes here; anywhere else a press
				// moves the control.
				m_resizeEW = 0;
				m_resizeNS = 0;
				if (Movable)
					cursor = Cursors.SizeAll;
				if (Sizable)
				{
					if (point.Y < m_resizableBorderWidth)
					{
						m_resizeNS = -1;
						cursor = Cursors.SizeNS;
					}
					else if (point.Y > m_eventControl.Height - m_resizableBorderWidth)
					{
						m_resizeNS = +1;
						cursor = Cursors.SizeNS;
					}
				}
			}
			if (!Movable && cursor == Cursors.SizeAll)
				cursor = Cursors.Default;
			if (!Sizable)
				cursor = Cursors.Default;

			m_eventControl.Cursor = cursor;
		}

		private void eventControl_MouseLeave(object sender, EventArgs e)
		{
			// While dragging, the cursor is kept, so the resize cursor stays visible if the
			// pointer leaves the control.
			if (!m_drag)
			{
				m_eventControl.Cursor = Cursors.Default;
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Removes the four handlers so the event control no longer holds a reference to this
		/// controller.
		/// </summary>
		public void Dispose()
		{
			if (m_eventControl != null)
			{
				m_eventControl.MouseDown -= eventControl_MouseDown;
				m_eventControl.MouseUp -= eventControl_MouseUp;
				m_eventControl.MouseMove -= eventControl_MouseMove;
				m_eventControl.MouseLeave -= eventControl_MouseLeave;
			}
		}

		#endregion
	}

	/// <summary>
	/// Container state.
	/// </summary>
	public enum ClientContainerState
	{
		Collapsed,
		Expanded,
	}
}
