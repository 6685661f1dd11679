/*
 * Wraps a Control so sticker windows can treat it as an IFlexableControl. Position, size and
 * visibility are read from and written to the wrapped control, and BackColor is read-only. When
 * the control implements ISupportClosingControl, its Closing event is re-raised from the decorator
 * with the decorator as sender.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Toad.Gui.StickerWindow
{
    /// <summary>
    /// Adapts a plain Control to IFlexableControl. Size, location and visibility go straight to the
    /// wrapped control; a control that supports closing itself passes its Closing on.
    /// </summary>
    public sealed class FlexableControlDecorator : IFlexableControl
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly Control m_control;

        public event EventHandler<CancelEventArgs> Closing;

        public FlexableControlDecorator(Control control)
        {
            // A null control is rejected here, so every member can use m_control without checking
            // it.
            if (object.ReferenceEquals(control, null))
            {
                throw new ArgumentNullException("control");
            }
            m_control = control;
            ISupportClosingControl closing = control as ISupportClosingControl;
            if (closing != null)
                closing.Closing += (sender, e) => OnClosing(e);
        }

        public Size Size
        {
            [DebuggerStepThrough]
            get { return m_control.Size; }
            [DebuggerStepThrough]
            set { m_control.Size = value; }
        }

        public Point Location
        {
            [DebuggerStepThrough]
            get { return m_control.Location; }
            [DebuggerStepThrough]
            set { m_control.Location = value; }
        }

        public Control Control
        {
            [DebuggerStepThrough]
            get { return m_control; }
        }

        public Color BackColor
        {
            [DebuggerStepThrough]
            get { return m_control.BackColor; }
        }

        public bool Visible
        {
            [DebuggerStepThrough]
            get { return m_control.Visible; }
            [DebuggerStepThrough]
            set { m_control.Visible = value; }
        }

        public void OnClosing(CancelEventArgs e)
        {
            if (Closing != null)
                Closing(this, e ?? new CancelEventArgs());
        }
    }
}
