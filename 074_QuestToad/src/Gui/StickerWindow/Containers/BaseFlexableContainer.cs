/*
 * Wraps a client IFlexableControl in a container control that also presents itself as an
 * IFlexableControl, so callers can move, size, show and close the container as they would the
 * client. Move and size settings are read and written through to the client only when it
 * implements IMovable or ISizable; otherwise they read false and the setters do nothing. A
 * subclass calls InitializeContainer to size the container, make it the handle for the client's
 * move and size behaviour, hook the client's Resize and Closing events, and add the client.
 * Resizes flow both ways, and m_sizingUpdating stops a container resize from echoing back through
 * the anchored client.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;


using DevExpress.XtraEditors;


namespace Quest.Toad.Gui.StickerWindow.Containers
{
    public class BaseFlexableContainer : XtraUserControl, IFlexableControl, ISupportClosingControl, IMovable, ISizable
    {
        public event EventHandler<CancelEventArgs> Closing;

        private readonly IFlexableControl m_clientControl;

        /// <summary>
        /// Tracks whether clientControl_Resize is attached, so repeated subscribe or unsubscribe
        /// calls add or remove the handler at most once.
        /// </summary>
        private bool m_resizeSubscribed = false;
        /// <summary>
        /// True only while the container's own OnResize runs. clientControl_Resize checks it to
        /// ignore client resizes caused by anchoring.
        /// </summary>
        private bool m_sizingUpdating = false;

        #region Constructors

        /// <summary>
        /// The default constructor wraps a bare Control in a FlexableControlDecorator, so the
        /// container always has a non-null client.
        /// </summary>
        public BaseFlexableContainer() : this(new FlexableControlDecorator(new Control()))
        {
        }

        public BaseFlexableContainer(IFlexableControl clientControl)
        {
            if (clientControl == null)
                throw new ArgumentNullException("clientControl");

            InitializeComponent();

            m_clientControl = clientControl;
        }

        #endregion

        #region Private/Protected/Public Methods

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "BaseFlexableContainer";
            Size = new Size(50, 50);
            ResumeLayout(false);
        }

        /// <summary>
        /// Raises Closing with a fresh CancelEventArgs when null is passed, so handlers can always
        /// set Cancel.
        /// </summary>
        protected void OnClosing(CancelEventArgs e)
        {
            if (Closing != null)
                Closing(this, e ?? new CancelEventArgs());
        }

        public virtual bool Movable
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return (m_clientControl is IMovable) && ((IMovable)m_clientControl).Movable; }

            [System.Diagnostics.DebuggerStepThrough]
            set 
            {
                if (!(m_clientControl is IMovable))
                    return;

                ((IMovable)m_clientControl).Movable = value;
            }
        }

        public virtual bool Moved
        {
            get { return (m_clientControl is IMovable) && ((IMovable)m_clientControl).Moved; }
        }

        public virtual bool Sizable
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return (m_clientControl is ISizable) && ((ISizable)m_clientControl).Sizable; }

            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                if (!(m_clientControl is ISizable))
                    return;

                ((ISizable)m_clientControl).Sizable = value;
            }
        }

        public virtual bool Sized
        {
            get { return (m_clientControl is ISizable) && ((ISizable)m_clientControl).Sized; }
        }

        protected IFlexableControl ClientControl
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_clientControl; }
        }

        /// <summary>
        /// The argument is checked for null even when the client is not IMovable and the call would
        /// be ignored.
        /// </summary>
        public virtual void SetMovableControl(Control control)
        {
            if (control == null)
                throw new ArgumentNullException("control");

            if (!(m_clientControl is IMovable))
                return;

            ((IMovable)m_clientControl).SetMovableControl(control);
        }

        public virtual void ResetMoved()
        {
            if (m_clientControl is IMovable)
                ((IMovable)m_clientControl).ResetMoved();
        }

        public virtual void SetSizableControl(Control control)
        {
            if (control == null)
                throw new ArgumentNullException("control");

            if (!(m_clientControl is ISizable))
                return;

            ((ISizable)m_clientControl).SetSizableControl(control);
        }

        public virtual void ResetSized()
        {
            if (m_clientControl is ISizable)
                ((ISizable)m_clientControl).ResetSized();
        }

        /// <summary>
        /// Detaches the client from this container's Controls and from its Resize handler, then
        /// returns it so the caller can place it elsewhere.
        /// </summary>
        public virtual IFlexableControl ReleaseControl()
        {
            UnbindControl();

            return m_clientControl;
        }

        /// <summary>
        /// Returns true only if the client was a child and got removed. The resize handler is
        /// dropped either way.
        /// </summary>
        protected virtual bool UnbindControl()
        {
            UnsubsribeClientResize();

            if (Controls.Contains(m_clientControl.Control))
            {
                Controls.Remove(m_clientControl.Control);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds the client in front of sibling controls if it is not already a child. Returns false
        /// when nothing was added.
        /// </summary>
        protected virtual bool BindControl()
        {
            SubsribeClientResize();

            if (!Controls.Contains(m_clientControl.Control))
            {
                Controls.Add(m_clientControl.Control);
                m_clientControl.Control.BringToFront();
                return true;
            }

            return false;
        }

        protected void InitializeContainer()
        {
            Size = GetInitialSize();
            
            // The container itself becomes the control the client moves. The client's current
            // Movable value is then written back through this class's setter.
            if (m_clientControl is IMovable)
            {
                ((IMovable)m_clientControl).SetMovableControl(this);
                Movable = ((IMovable)m_clientControl).Movable;
            }

            if (m_clientControl is ISizable)
            {
                ((ISizable)m_clientControl).SetSizableControl(this);
                Sizable = ((ISizable)m_clientControl).Sizable;
            }

            SubsribeClientResize();

            ((ISupportClosingControl)m_clientControl).Closing += clientControl_Closing;

            // Anchoring on all four sides makes the client stretch whenever the container is
            // resized.
            m_clientControl.Control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_clientControl.Location = GetInitialClientLocation();
            Controls.Add(m_clientControl.Control);
            m_clientControl.Control.Visible = true;
        }

        protected virtual Size GetInitialSize()
        {
            return m_clientControl.Size;
        }

        protected virtual Point GetInitialClientLocation()
        {
            return new Point(0, 0);
        }

        protected virtual Size GetSizeAfterResizeClientControl()
        {
            return m_clientControl.Size;
        }

        protected void SubsribeClientResize()
        {
            if (m_resizeSubscribed)
                return;

            m_clientControl.Control.Resize += clientControl_Resize;
            m_resizeSubscribed = true;
        }

        protected void UnsubsribeClientResize()
        {
            if (!m_resizeSubscribed)
                return;

            m_clientControl.Control.Resize -= clientControl_Resize;
            m_resizeSubscribed = false;
        }

        protected override void OnResize(EventArgs e)
        {
            m_sizingUpdating = true;
            base.OnResize(e);
            m_sizingUpdating = false;
        }

        #endregion

        #region Events Handlers

        /// <summary>
        /// Runs when the client resizes itself. Anchoring is briefly reduced to top-left so that
        /// setting the container's Size does not stretch the client again, then it is restored.
        /// GetSizeAfterResizeClientControl lets subclasses add their own margins; by default the
        /// container matches the client's size.
        /// </summary>
        private void clientControl_Resize(object sender, EventArgs e)
        {
            if (m_sizingUpdating)
                return;

            m_clientControl.Control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            Size = GetSizeAfterResizeClientControl();
            m_clientControl.Control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        private void clientControl_Closing(object sender, CancelEventArgs e)
        {
            OnClosing(e);
        }

        #endregion

        #region Interface Implementations

        /// <summary>
        /// Returning the container itself lets one container be wrapped as the client of another.
        /// </summary>
        Control IFlexableControl.Control
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this; }
        }

        System.Drawing.Color IFlexableControl.BackColor
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_clientControl.BackColor; }
        }

        /// <summary>
        /// Asks the client to close. Once InitializeContainer has hooked the client, its Closing
        /// event comes back here through clientControl_Closing.
        /// </summary>
        void ISupportClosingControl.OnClosing(CancelEventArgs e)
        {
            ((ISupportClosingControl)m_clientControl).OnClosing(e);
        }

        Size IFlexableControl.Size
        {
            get { return base.Size; }
            set { base.Size = value; }
        }

        Point IFlexableControl.Location
        {
            get { return base.Location; }
            set { base.Location = value; }
        }

        bool IFlexableControl.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        #endregion
    }

}
