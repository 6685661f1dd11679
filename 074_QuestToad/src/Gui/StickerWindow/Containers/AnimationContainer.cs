/*
 * Hosts a client control and, during a size animation, paints a bitmap snapshot of it instead of
 * the live control. Prepare switches styles, captures the snapshot, unbinds the control and picks
 * a strategy that maps each clip rectangle onto the snapshot. OnPaint copies that region while the
 * snapshot exists. Finish restores styles, drops the snapshot, resizes and rebinds the control,
 * and repaints.
 */
namespace Quest.Toad.Gui.StickerWindow.Containers
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Animations;

    public sealed partial class AnimationContainer : BaseFlexableContainer, IAnimationSupported
    {
        /// <summary>
        /// Picture of the client control painted during animation; it is non-null exactly while an
        /// animation is active.
        /// </summary>
        private Bitmap m_controlSnapshot;

        /// <summary>
        /// Maps a clip rectangle of this container to a source region of the snapshot; Prepare
        /// chooses it from the size effect.
        /// </summary>
        private Func<Rectangle, Rectangle> m_animationStrategy;

        /// <summary>
        /// When set, Prepare changes styles but takes no snapshot, so painting stays with the base
        /// implementation.
        /// </summary>
        private bool m_useRealControl;
        private readonly ControlStyleHolder m_styleHolder;

        #region Constructors

        public AnimationContainer()
            : this(new FlexableControlDecorator(new Control()))
        {
        }

        public AnimationContainer(IFlexableControl clientControl)
            : base(clientControl)
        {
            this.InitializeComponent();
            this.InitializeContainer();

            // Receives this control's style getter, setter and update method; Finish calls its
            // Restore.
            this.m_styleHolder = new ControlStyleHolder(this.GetStyle, delegate(ControlStyles style, bool value) { this.SetStyle(style, value);}, this.UpdateStyles);
        }

        #endregion

        #region Public properties

        public bool UseRealControl
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return m_useRealControl;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                m_useRealControl = value;
            }
        }

        #endregion

        #region Animation supporting

        Size IAnimationSupported.Size
        {
            get { return Size; }
            set { Size = value; }
        }

        Point IAnimationSupported.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        IAsyncResult IAnimationSupported.BeginInvoke(Delegate method)
        {
            return BeginInvoke(method);
        }

        /// <summary>
        /// Uses the clip unchanged, so the snapshot's top-left lines up with the container's.
        /// </summary>
        private static Rectangle LeftTopStrategy(Rectangle clipRect)
        {
            return clipRect;
        }

        /// <summary>
        /// Anchors to the right edge and ignores the clip position: snapshot width 200 and clip
        /// 50x30 give source (150,0) 50x30.
        /// </summary>
        private Rectangle RightTopStrategy(Rectangle clipRect)
        {
            return new Rectangle(new Point(m_controlSnapshot.Width - clipRect.Width, 0), clipRect.Size);
        }

        private Rectangle LeftBottomStrategy(Rectangle clipRect)
        {
            return new Rectangle(new Point(0, m_controlSnapshot.Height - clipRect.Height), clipRect.Size);
        }

        /// <summary>
        /// Anchors to the right and bottom edges: snapshot 200x100 and clip 50x30 give source
        /// (150,70).
        /// </summary>
        private Rectangle RightBottomStrategy(Rectangle clipRect)
        {
            return new Rectangle(new Point(m_controlSnapshot.Width - clipRect.Width, m_controlSnapshot.Height - clipRect.Height),
                clipRect.Size);
        }

        void IAnimationSupported.Prepare(AnimationLocationEffect locationEffect, AnimationSizeEffect sizeEffect, Size startSize,
            Size finishSize)
        {
            // A second Prepare while a snapshot exists is ignored and keeps the first snapshot and
            // strategy.
            if (IsAnimationActive)
            {
                return;
            }
            // Opaque, user-painted, double-buffered styles let OnPaint draw the snapshot alone;
            // resize redraw and standard clicks are turned off.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);
            this.UpdateStyles();
            if (this.UseRealControl)
            {
                return;
            }
            
            // Largest width and height of the two sizes: start 100x40 and finish 300x200 give
            // 300x200.
            Size maxSize = new Size(Math.Max(startSize.Width, finishSize.Width), Math.Max(startSize.Height, finishSize.Height));

            Control control = ClientControl.Control;
            // When the height shrinks, the control is captured at its current size before
            // unbinding. Otherwise it is unbound, enlarged to maxSize and then captured, so the
            // snapshot covers the largest frame.
            if (startSize.Height > finishSize.Height)
            {
                control.Refresh();
                m_controlSnapshot = new Bitmap(control.Size.Width, control.Size.Height);
                control.DrawToBitmap(m_controlSnapshot, new Rectangle(new Point(0, 0), control.Size));
                UnbindControl();
            }
            else
            {
                UnbindControl();
                control.Size = maxSize;
                control.Refresh();
                m_controlSnapshot = new Bitmap(control.Size.Width, control.Size.Height);
                control.DrawToBitmap(m_controlSnapshot, new Rectangle(new Point(0, 0), control.Size));
            }

            switch (sizeEffect)
            {
                case AnimationSizeEffect.LeftToRight:
                case AnimationSizeEffect.TopToBottom:
                case AnimationSizeEffect.CenterVertical:
                case AnimationSizeEffect.CenterToFinish:
                    m_animationStrategy = LeftTopStrategy;
                    break;
                case AnimationSizeEffect.BottomToTop:
                case AnimationSizeEffect.CenterHorizontal:
                    m_animationStrategy = LeftBottomStrategy;
                    break;
                case AnimationSizeEffect.Custom:
                    m_animationStrategy = RightBottomStrategy;
                    break;
                case AnimationSizeEffect.RightToLeft:
                    m_animationStrategy = RightTopStrategy;
                    break;
                // None and the four diagonal effects have no strategy and throw.
                default:
                    throw new ApplicationException("Wrong logical branch.");
            }
        }

        void IAnimationSupported.Finish(Size finishSize)
        {
            if (!IsAnimationActive)
            {
                return;
            }
            // The snapshot is disposed and cleared so that IsAnimationActive is false before the
            // repaint.
            m_styleHolder.Restore();
            m_controlSnapshot.Dispose();
            m_controlSnapshot = null;

            m_animationStrategy = null;

            // The control gets its final size before it is rebound and the container is refreshed.
            ClientControl.Control.Size = finishSize;
            BindControl();
            Refresh();
        }

        private bool IsAnimationActive
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return !ReferenceEquals(m_controlSnapshot, null);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Pumps pending window messages on each paint before drawing.
            Application.DoEvents();
            if (this.IsAnimationActive)
            {
                // The clip area is filled, in pixels, from the same-sized snapshot region the
                // strategy picks.
                Rectangle sourceRect = m_animationStrategy(e.ClipRectangle);
                e.Graphics.DrawImage(m_controlSnapshot, e.ClipRectangle, sourceRect, GraphicsUnit.Pixel);
            }
            else
            {
                base.OnPaint(e);
            }
        }

        #endregion

        /// <summary>
        /// Both per-step hooks do nothing in this container.
        /// </summary>
        public void StartStep()
        {
        }

        public void FinishStep()
        {
        }
    }
}
