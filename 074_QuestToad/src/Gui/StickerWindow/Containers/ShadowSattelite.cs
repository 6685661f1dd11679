    /*
     * Draws a shadow around another control by keeping a transparent sibling, 4 pixels larger on
     * every side, in the client's parent. Handlers on the client copy its size, location,
     * visibility and parent onto the shadow. When the shadow gets a parent, it subscribes to that
     * parent's whole control tree except itself and the client, and repaints whenever any of those
     * controls resize, invalidate, or gain or lose children. Dispose removes the client handlers
     * and takes the shadow out of its parent, which unsubscribes the tree.
     */
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    namespace Quest.Toad.Gui.StickerWindow.Containers
    {
      public sealed class ShadowSattelite : DevExpress.XtraEditors.XtraUserControl
      {
        private static class CreateParamsConstants
        {
          public const int WS_EX_TRANSPARENT = 0x00000020;
          public const int WS_EX_CONTROLPARENT = 0x00010000;
        }
        #region methods

        public ShadowSattelite(Control clientControl)
        {
          if (ReferenceEquals(clientControl, null))
            throw new ArgumentNullException("clientControl");

          InitializeComponent();

          // The shadow paints itself and does its own mouse processing, and standard click and
          // double-click handling is turned off below.
          SetStyle(ControlStyles.UserPaint | ControlStyles.UserMouse | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
          BackColor = Color.Transparent;
          SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);
          UpdateStyles();

          m_clientControl = clientControl;
          m_clientControl.ParentChanged += clientControl_ParentChanged;
          m_clientControl.Resize += clientControl_Resize;
          m_clientControl.LocationChanged += clientControl_LocationChanged;
          m_clientControl.VisibleChanged += clientControl_VisibleChanged;

          // Running each handler once copies the client's current state; the parent handler runs
          // last, so the shadow joins the client's parent already sized and placed.
          clientControl_Resize(null, EventArgs.Empty);
          clientControl_LocationChanged(null, EventArgs.Empty);
          clientControl_VisibleChanged(null, EventArgs.Empty);
          clientControl_ParentChanged(null, EventArgs.Empty);
        }

        protected override CreateParams CreateParams
        {
          get
          {
            CreateParams cp = base.CreateParams;
            // ExStyle is assigned, not combined with the base value, so WS_EX_TRANSPARENT is the
            // only extended style.
            cp.ExStyle = CreateParamsConstants.WS_EX_TRANSPARENT;
            return cp;
          }
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
          // WS_EX_TRANSPARENT lets the controls underneath paint before the shadow draws over them.
          ShadowHelper.FillShadow(this, true, e.Graphics);
        }

        /// <summary>
        /// Left empty so nothing erases what lies underneath before OnPaint draws the shadow.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
        {}

        protected override void OnResize(EventArgs e)
        {
          // Refreshing the parent redraws the area the shadow left or now covers, since the shadow
          // draws no background of its own.
          base.OnResize(e);
          if (!ReferenceEquals(Parent, null))
            Parent.Refresh();
        }

        protected override void OnLocationChanged(EventArgs e)
        {
          base.OnLocationChanged(e);
          if (!ReferenceEquals(Parent, null))
            Parent.Refresh();
        }

        protected override void OnParentChanged(EventArgs e)
        {
          // m_parent keeps the previous parent so its tree can be unsubscribed after Parent has
          // already changed.
          if (!ReferenceEquals(m_parent, null))
            unsubscribe(m_parent);

          m_parent = Parent;

          if (!ReferenceEquals(m_parent, null))
            subscribe(m_parent);
        }

        private void subscribe(Control control)
        {
          // Skipping the shadow and the client also skips their children, so an Invalidate on the
          // shadow does not trigger another one through its own handler.
          if (ReferenceEquals(control, this) || ReferenceEquals(control, m_clientControl))
            return;

          control.Resize += backgroundControl_Changed;
          control.Invalidated += backgroundControl_Changed;
          control.ControlAdded += backgroundControl_ControlAdded;
          control.ControlRemoved += backgroundControl_ControlRemoved;

          // The recursion covers the whole subtree, so a change in any nested control also
          // repaints the shadow.
          foreach (Control ctrl in control.Controls)
            subscribe(ctrl);
        }

        private void unsubscribe(Control control)
        {
          if (ReferenceEquals(control, this) || ReferenceEquals(control, m_clientControl))
            return;

          control.Resize -= backgroundControl_Changed;
          control.Invalidated -= backgroundControl_Changed;
          control.ControlAdded -= backgroundControl_ControlAdded;
          control.ControlRemoved -= backgroundControl_ControlRemoved;

          foreach (Control ctrl in control.Controls)
            unsubscribe(ctrl);
        }

        /// <summary>
        /// A newly added control and its subtree are subscribed, so later changes in them repaint
        /// the shadow too.
        /// </summary>
        private void backgroundControl_ControlAdded(object sender, ControlEventArgs e)
        {
          subscribe(e.Control);

          Invalidate();
        }

        private void backgroundControl_ControlRemoved(object sender, ControlEventArgs e)
        {
          unsubscribe(e.Control);

          Invalidate();
        }

        private void backgroundControl_Changed(object sender, EventArgs e)
        {
          Invalidate();
        }

        protected override void OnParentBackgroundImageChanged(EventArgs e)
        {
          // Forces any pending paint to run now; the base handler is not called.
          Update();
        }

        private void clientControl_ParentChanged(object sender, EventArgs eventArgs)
        {
          // Moving the shadow into the client's new parent raises OnParentChanged, which moves the
          // subscriptions along with it; if the client has no parent, the shadow is left without
          // one.
          if (!ReferenceEquals(Parent, null))
            Parent.Controls.Remove(this);

          if (!ReferenceEquals(m_clientControl.Parent, null))
            m_clientControl.Parent.Controls.Add(this);
        }

        private void clientControl_Resize(object sender, EventArgs e)
        {
          // The shadow is 8 pixels wider and taller and, with the location below, offset by 4: a
          // client at (10, 20) sized 100x50 gives a shadow at (6, 16) sized 108x58.
          Size = new Size(ClientControl.Size.Width + 8, ClientControl.Size.Height + 8);
        }

        private void clientControl_LocationChanged(object sender, EventArgs e)
        {
          Location = new Point(ClientControl.Location.X - 4, ClientControl.Location.Y - 4);
        }

        private void clientControl_VisibleChanged(object sender, EventArgs e)
        {
          Visible = ClientControl.Visible;
        }

        protected override void Dispose(bool disposing)
        {
          if (disposing)
          {
            // Client handlers are removed, and the shadow leaves its parent if it has one, which
            // also drops the handlers on the parent tree.
            if (!ReferenceEquals(m_clientControl, null))
            {
              if (!ReferenceEquals(Parent, null))
                Parent.Controls.Remove(this);
              m_clientControl.ParentChanged -= clientControl_ParentChanged;
              m_clientControl.Resize -= clientControl_Resize;
              m_clientControl.LocationChanged -= clientControl_LocationChanged;
              m_clientControl.VisibleChanged -= clientControl_VisibleChanged;
            }
            if (components != null)
              components.Dispose();
          }

          base.Dispose(disposing);
        }
        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          this.SuspendLayout();
          // 
          // ShadowSattelite
          // 
          this.AutoScaleDimensions = new SizeF(6F, 13F);
          this.AutoScaleMode = AutoScaleMode.Font;
          this.Name = "ShadowSattelite";
          this.Size = new Size(300, 150);
          this.ResumeLayout(false);

        }
        #endregion
        #endregion

        #region properties

        /// <summary>
        /// The control whose bounds and visibility the shadow follows; it is set once in the
        /// constructor and is never null.
        /// </summary>
        public Control ClientControl
        {
          [System.Diagnostics.DebuggerStepThrough]
          get { return m_clientControl; }
        }

        #endregion

        #region fields

        /// <summary>
        /// The parent whose control tree currently carries this shadow's handlers; null while the
        /// shadow has no parent.
        /// </summary>
        private Control m_parent;
        private readonly Control m_clientControl;
        private System.ComponentModel.IContainer components;

        #endregion

      }
    }
