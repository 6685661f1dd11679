/*
 * Wraps a client control under a header that holds a caption label, a collapse button and a close
 * button. Dragging the caption moves the container through a ResizableControlController that is
 * set not to resize. Collapsing shrinks the container to the header height and expanding restores
 * the client height plus the header. Size overrides always add HeaderHeight beneath the client.
 * The header is painted from a cached gradient strip tinted with BackColor.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;


namespace Quest.Toad.Gui.StickerWindow.Containers
{
    public sealed partial class CaptionContainer : BaseFlexableContainer
    {
        public const int BorderWidth = 1;

        /// <summary>
        /// Horizontal gap between the close and collapse buttons, measured once from the designer
        /// layout and reused when buttons move.
        /// </summary>
        private int m_collapseShiftX;
        /// <summary>
        /// Lazily built gradient strip for the header; see HeaderImage.
        /// </summary>
        private Bitmap m_headerLine;
        private Boolean m_collapsed;
        /// <summary>
        /// Lets the caption label drag the container; its Movable and Moved state is combined with
        /// the base class state below.
        /// </summary>
        private readonly ResizableControlController m_movableController;


        /// <summary>
        /// Without a client, wraps a blank Control in a FlexableControlDecorator so the base class
        /// always has a client.
        /// </summary>
        public CaptionContainer()
            : this(new FlexableControlDecorator(new Control()))
        {
        }

        public CaptionContainer(IFlexableControl clientControl)
           : base(clientControl)
        {
            InitializeComponent();
            // Must follow InitializeComponent because labelCaption does not exist before it;
            // setting Sizable to false leaves only dragging.
            m_movableController = new ResizableControlController(labelCaption, this);
            m_movableController.Sizable = false;
            InitializeContainer();

            // With the designer positions, close at x=323 and collapse at x=276, the gap is 47
            // pixels.
            m_collapseShiftX = buttonClose.Left - buttonCollapse.Left;

            refreshButtonLayout();
        }

            
        #region [Public properties]

        public override String Text
        {
            [DebuggerStepThrough]
            get { return labelCaption.Text; }
            [DebuggerStepThrough]
            set { labelCaption.Text = value; }
        }

        public Int32 HeaderHeight
        {
            [DebuggerStepThrough]
            get { return panelHeader.Height; }
        }

        public Boolean ShowCloseButton
        {
            [DebuggerStepThrough]
            get { return buttonClose.Visible; }
            [DebuggerStepThrough]
            set { buttonClose.Visible = value; }
        }

        public Boolean ShowCollapseButton
        {
            [DebuggerStepThrough]
            get { return buttonCollapse.Visible; }
            set
            {
                // Hiding the button also expands the container, because Collapsed cannot stay true
                // without the button.
                buttonCollapse.Visible = value;
                if (!value) // hide
                {
                    Collapsed = false;
                }
            }
        }

        /// <summary>
        /// The requested value is forced to false whenever the collapse button is hidden, and
        /// nothing happens if the state is unchanged. Collapsing anchors the client top-left before
        /// shrinking, so the shrink does not squeeze the client. Expanding restores the size before
        /// anchoring to all four sides, so the growth does not stretch the client. The base class
        /// client-resize subscription is dropped while collapsed and restored on expand.
        /// </summary>
        public Boolean Collapsed
        {
            [DebuggerStepThrough]
            get { return m_collapsed; }
            set
            {
                if (!ShowCollapseButton)
                {
                    value = false;
                }
                if (m_collapsed == value)
                {
                    return;
                }
                m_collapsed = value;
                if (m_collapsed)
                {
                    buttonCollapse.Image = buttonImages.Images["ArrowsDown.png"];
                    ClientControl.Control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    Size = new Size(ClientControl.Size.Width, HeaderHeight);

                    UnsubsribeClientResize();
                }
                else
                {
                    buttonCollapse.Image = buttonImages.Images["ArrowsUp.png"];
                    Size = new Size(ClientControl.Size.Width, ClientControl.Size.Height + HeaderHeight);
                    ClientControl.Control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    SubsribeClientResize();
                }
            }
        }

        /// <summary>
        /// Keeps the caption controller and the base class in step, so dragging by the caption and
        /// by the base movable control switch together.
        /// </summary>
        public override Boolean Movable
        {
            [DebuggerStepThrough]
            get { return m_movableController.Movable; }
            set
            {
                m_movableController.Movable = value;
                base.Movable = value;
            }
        }

        public override Boolean Moved
        {
            // Reports a move made through either the caption label or the base class controller.
            [DebuggerStepThrough]
            get { return m_movableController.Moved || base.Moved; }
        }

        /// <summary>
        /// Registers the extra drag handle with both controllers; a null control is rejected before
        /// either is touched.
        /// </summary>
        public override void SetMovableControl(Control control)
        {
            if (ReferenceEquals(control, null))
            {
                throw new ArgumentNullException("control");
            }
            m_movableController.SetControl(control);
            base.SetMovableControl(control);
        }

        public override void ResetMoved()
        {
            m_movableController.ResetMoved();
            base.ResetMoved();
        }
        #endregion

        #region [Protected properties]

        /// <summary>
        /// The client sits directly under the header, at y = HeaderHeight.
        /// </summary>
        protected override Point GetInitialClientLocation()
        {
            return new Point(0, HeaderHeight);
        }

        /// <summary>
        /// Total height is the client height plus the header; for example, a 226-pixel client with
        /// a 25-pixel header gives 251, the designer size.
        /// </summary>
        protected override Size GetInitialSize()
        {
            Size clientSize = ClientControl.Size;
            return new Size(clientSize.Width, ClientControl.Size.Height + HeaderHeight);
        }

        protected override Size GetSizeAfterResizeClientControl()
        {
            Size clientSize = ClientControl.Size;
            return new Size(clientSize.Width, ClientControl.Size.Height + HeaderHeight);
        }

        #endregion

        #region [Private properties]

        /// <summary>
        /// Runs from the constructor and whenever the collapse button's visibility changes. The
        /// collapse button sits m_collapseShiftX left of the close button, or takes its place when
        /// close is hidden. The caption then extends up to the leftmost visible button, clamped at
        /// 0. For example, collapse at x=276 and the label at x=3 give a width of 273. With no
        /// visible buttons, the caption fills the width less 3 pixels.
        /// </summary>
        private void refreshButtonLayout()
        {
            if (buttonClose.Visible)
            {
                buttonCollapse.Left = buttonClose.Left - m_collapseShiftX;
            }
            else
            {
                buttonCollapse.Left = buttonClose.Left;
            }

            if (buttonCollapse.Visible)
            {
                labelCaption.Width = Math.Max(buttonCollapse.Left - labelCaption.Left, 0);
            }
            else if (buttonClose.Visible)
            {
                labelCaption.Width = Math.Max(buttonClose.Left - labelCaption.Left, 0);
            }
            else
            {
                labelCaption.Width = Math.Max(Width - labelCaption.Left - 3, 0);
            }
        }

        /// <summary>
        /// Builds a 1×22 vertical colour strip on first use and caches it for the life of the
        /// container; panelHeader_Paint stretches it across the header width.
        /// </summary>
        private Bitmap HeaderImage
        {
            get
            {
                if (m_headerLine == null)
                {
                    m_headerLine = new Bitmap(1, 22);
                    m_headerLine.SetResolution(72, 72);
                    m_headerLine.SetPixel(0, 0, Color.FromArgb(250, 251, 251));
                    m_headerLine.SetPixel(0, 1, Color.FromArgb(246, 247, 247));
                    m_headerLine.SetPixel(0, 2, Color.FromArgb(243, 244, 244));
                    m_headerLine.SetPixel(0, 3, Color.FromArgb(239, 240, 241));
                    m_headerLine.SetPixel(0, 4, Color.FromArgb(236, 237, 239));
                    m_headerLine.SetPixel(0, 5, Color.FromArgb(231, 233, 234));
                    m_headerLine.SetPixel(0, 6, Color.FromArgb(226, 228, 231));
                    m_headerLine.SetPixel(0, 7, Color.FromArgb(221, 224, 226));
                    m_headerLine.SetPixel(0, 8, Color.FromArgb(218, 220, 224));
                    m_headerLine.SetPixel(0, 9, Color.FromArgb(214, 218, 222));
                    m_headerLine.SetPixel(0, 10, Color.FromArgb(212, 215, 220));
                    m_headerLine.SetPixel(0, 11, Color.FromArgb(211, 215, 219));
                    m_headerLine.SetPixel(0, 12, Color.FromArgb(210, 215, 219));
                    m_headerLine.SetPixel(0, 13, Color.FromArgb(185, 193, 201));
                    m_headerLine.SetPixel(0, 14, Color.FromArgb(191, 198, 206));
                    m_headerLine.SetPixel(0, 15, Color.FromArgb(196, 203, 209));
                    m_headerLine.SetPixel(0, 16, Color.FromArgb(202, 209, 214));
                    m_headerLine.SetPixel(0, 17, Color.FromArgb(207, 214, 218));
                    m_headerLine.SetPixel(0, 18, Color.FromArgb(211, 218, 222));
                    m_headerLine.SetPixel(0, 19, Color.FromArgb(216, 222, 226));
                    m_headerLine.SetPixel(0, 20, Color.FromArgb(219, 225, 228));
                    m_headerLine.SetPixel(0, 21, Color.FromArgb(230, 235, 236));
                }
                return m_headerLine;
            }
        }

        #endregion

        #region [Event handlers]

        /// <summary>
        /// Draws a one-pixel bottom border in a darker shade of BackColor. It then stretches the
        /// header strip inside a one-pixel inset and covers it with BackColor at alpha 150, so the
        /// gradient takes on the container's colour.
        /// </summary>
        private void panelHeader_Paint(object sender, PaintEventArgs e)
        {
            // bottom border
            Color borderColor = ControlPaint.Dark(BackColor, 0.5F);
            Point[] points = 
                { 
                    new Point(0, HeaderHeight - 1),  
                    new Point(Width - 1, HeaderHeight - 1), 
                };
            e.Graphics.DrawLines(new Pen(borderColor), points);

            // header
            var destRect = new Rectangle(1, 1, panelHeader.Width - 2, HeaderImage.Height);
            e.Graphics.DrawImage(HeaderImage, destRect);

            // semitransparent layer
            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(150, BackColor)), destRect);
        }

        private void buttonCollapse_Click(object sender, EventArgs e)
        {
            Collapsed = !Collapsed;
        }

        private void buttonCollapse_VisibleChanged(object sender, EventArgs e)
        {
            refreshButtonLayout();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Only raises the closing notification with a new CancelEventArgs; this handler reads
            // nothing back from it.
            OnClosing(new System.ComponentModel.CancelEventArgs());
        }

        #endregion
    }
}
