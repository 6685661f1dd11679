/*
 * Wraps a WinForms Control behind IAnimationSupported, passing size, location and cross-thread
 * invocation straight through to it. Each animation step is bracketed by StartStep and FinishStep,
 * which suspend layout and then resume it with layout forced, so all of a step's size and location
 * changes are laid out once. Prepare and Finish do nothing for a plain control.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Toad.Gui.StickerWindow.Animations
{
    internal sealed class AnimationSupportedControlDecorator : IAnimationSupported
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly Control m_control;

        public AnimationSupportedControlDecorator(Control control)
        {
            // Rejecting null here lets every other member dereference m_control without checks.
            if (object.ReferenceEquals(control, null))
            {
                throw new ArgumentNullException("control");
            }
            m_control = control;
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

        public bool InvokeRequired
        {
            [DebuggerStepThrough]
            get { return m_control.InvokeRequired; }
        }

        public IAsyncResult BeginInvoke(Delegate method)
        {
            return m_control.BeginInvoke(method);
        }

        public void StartStep()
        {
            m_control.SuspendLayout();
        }

        public void FinishStep()
        {
            // Passing true performs any pending layout at once. Each call must pair with an
            // earlier StartStep, because layout stays suspended while SuspendLayout calls
            // outnumber ResumeLayout calls.
            m_control.ResumeLayout(true);
        }

        public Control Control
        {
            [DebuggerStepThrough]
            get { return m_control; }
        }

        public void Prepare(AnimationLocationEffect locationEffect, AnimationSizeEffect sizeEffect, Size startSize, Size finishSize)
        {
        }

        public void Finish(Size finishSize)
        {
        }
    }
}
