/*
 * Frames a client control with a one-pixel border painted in a darkened shade of the client's back
 * color. A ResizableControlController lets the user resize the frame but not move it. The initial
 * size and the size after a client resize are both the client size plus two border widths, and the
 * client is placed at (1,1). Sizable, Sized, SetSizableControl and ResetSized update the
 * controller first and then the base container, so the two agree.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Toad.Gui.StickerWindow.Containers
{
    public sealed class BorderContainer : BaseFlexableContainer
    {
        /// <summary>
        /// The border thickness in pixels. It is used as the client's offset and is added twice to
        /// each dimension, once per side.
        /// </summary>
        public const int BorderWidth = 1;
        private readonly ResizableControlController m_sizableController;

        /// <summary>
        /// Without a client, a new empty Control is wrapped so the base class always has a client.
        /// </summary>
        public BorderContainer()
            : this(new FlexableControlDecorator(new Control()))
        {
        }

        public BorderContainer(IFlexableControl clientControl)
            : base(clientControl)
        {
            m_sizableController = new ResizableControlController(this);
            // Turning off moving leaves the controller only able to resize.
            m_sizableController.Movable = false;
            InitializeContainer();
        }

        public override bool Sizable
        {
            [DebuggerStepThrough]
            get { return m_sizableController.Sizable; }
            set 
            { 
                m_sizableController.Sizable = value;
                base.Sizable = value;
            }
        }

        public override bool Sized
        {
            // Reports sized if either the controller or the base container has recorded a resize.
            [DebuggerStepThrough]
            get { return m_sizableController.Sized || base.Sized; }
        }

        public override void SetSizableControl(Control control)
        {
            if (object.ReferenceEquals(control, null))
            {
                throw new ArgumentNullException("control");
            }
            
            m_sizableController.SetControl(control);
            base.SetSizableControl(control);
        }

        public override void ResetSized()
        {
            m_sizableController.ResetSized();
            base.ResetSized();  
        }

        protected override Point GetInitialClientLocation()
        {
            return new Point(BorderWidth, BorderWidth);
        }

        protected override Size GetInitialSize()
        {
            Size clientSize = ClientControl.Size;
            // Example: a 100x50 client gives a 102x52 container.
            return new Size(clientSize.Width + BorderWidth * 2, ClientControl.Size.Height + BorderWidth * 2);
        }

        protected override Size GetSizeAfterResizeClientControl()
        {
            Size clientSize = ClientControl.Size;
            Size resizedSize = new Size(clientSize.Width + BorderWidth * 2, ClientControl.Size.Height + BorderWidth * 2);
            return resizedSize;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Darkens the client's back color by 0.5 so the frame stays visible whatever that
            // color is.
            Color darkColor = ControlPaint.Dark(ClientControl.BackColor, 0.5f);
            // Using Width - 1 and Height - 1 keeps the right and bottom lines inside the control.
            // The fifth point repeats the first so DrawLines closes the rectangle.
            Point[] points = new Point[5]
            {
                new Point(0, 0),
                new Point(Width - 1, 0),
                new Point(Width - 1, Height - 1),
                new Point(0, Height - 1),
                new Point(0, 0)
            };
            e.Graphics.DrawLines(new Pen(darkColor), points);
        }

        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                // The controller is disposed before the base so it is released while the container
                // still exists.
                if (!object.ReferenceEquals(m_sizableController, null))
                {
                    m_sizableController.Dispose();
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
            this.SuspendLayout();
            // 
            // BorderContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BorderContainer";
            this.Size = new System.Drawing.Size(368, 251);
            this.ResumeLayout(false);

        }
		#endregion
    }
}
