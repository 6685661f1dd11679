/*
 * Shows a client control as a panel floated over a parent control, with a header, a close button,
 * optional edge resizing and a drop shadow drawn by a nested sibling control. Opening adds the
 * panel and its shadow to the parent, disables the parent's other children and subscribes to paint
 * and child-change events on the whole parent tree; closing reverses each step and removes both
 * controls. Size flows from the client: the client's size plus the border and header sizes gives
 * the panel's size, and the shadow is SHADE_WIDTH larger on every side. Moving, parent resizes and
 * nearby repaints all end in RefreshShade, which either copies the parent's pixels under the
 * shadow or, while changes keep coming, paints a flat placeholder until a timer sees a quiet
 * spell.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using Quest.Toad.Util;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.LookAndFeel;
using System.Collections.Generic;
using DevExpress.XtraEditors.Controls;
using System.Runtime.InteropServices;

namespace Quest.Toad.Controls
{
    /// <summary>
    /// The panel is added to the same parent as its shadow and is kept above it; setSize and
    /// OnSizeChanged keep Height equal to clientHeight, and the shadow strips rely on that.
    /// </summary>
    public class Slider : PanelControl
    {
        /// <summary>
        /// Thickness in pixels of the shadow on each side; the shadow control is offset up and left
        /// by this amount and is twice this larger, so a 300×229 panel gets a 316×245 shadow.
        /// </summary>
        private const int SHADE_WIDTH = 8;
        /// <summary>
        /// Client width at or below which a drag on the left or right edge refuses to shrink
        /// further; top and bottom drags do not use it.
        /// </summary>
        private const int MIN_WIDTH = 100;

        /// <summary>
        /// Control the panel floats over; it holds the panel and the shadow as children only from
        /// the first show until Close.
        /// </summary>
        private Control m_parent;
        private ShadowControl m_shadowControl;
        private SimpleButton m_closeBtn;
        private LabelControl m_headerLabel;
        /// <summary>
        /// Last visibility acted on by SetVisibleCore, so assigning the same Visible value again
        /// does not rerun show or hide.
        /// </summary>
        private bool m_shown;
        /// <summary>
        /// Set around the constructor's Visible = false so that SetVisibleCore only passes that
        /// change to the base class.
        /// </summary>
        private bool m_preventOnVisibleHandling;
        /// <summary>
        /// Set by parent_Resize and cleared by RefreshShade, which then treats the refresh as part
        /// of a burst and paints the flat shade instead of copying the parent.
        /// </summary>
        private bool m_parentResizing;
        /// <summary>
        /// Reentrancy guard between setSize and OnSizeChanged: each sets the other's size, and
        /// without it the change would bounce back through ClientControl_Resize.
        /// </summary>
        private bool m_settingSize;

        /// <summary>
        /// 1 pixel in metro style, 2 otherwise; fixed for the lifetime of the instance.
        /// </summary>
        private readonly int BORDER_WIDTH;

        /// <summary>
        /// Set by move and consumed on mouse up, so a press on the header without dragging does not
        /// refresh the shade.
        /// </summary>
        private bool m_moved;
        /// <summary>
        /// True while a left-button drag moves the panel; RefreshShade reads it and uses the flat
        /// shade for the whole drag.
        /// </summary>
        private bool m_mooving;
        private bool m_resizing;
        /// <summary>
        /// Mouse point, in the coordinates of the control that received the press, from which each
        /// move or resize delta is measured.
        /// </summary>
        private Point m_initialLocation;
        /// <summary>
        /// Placement of the panel relative to the parent, used by parent_Resize; calcLocationFactor
        /// describes its ranges.
        /// </summary>
        private LocationFactor m_locationFactor;
        /// <summary>
        /// Parent size at the last centering or parent resize, needed to shift a right- or
        /// bottom-anchored panel by the amount the parent grew.
        /// </summary>
        private Size m_prevParentSize;

        /// <summary>
        /// Width of the grab band at each edge: BORDER_WIDTH plus 2 when user resize is allowed, so
        /// 4 in classic and 3 in metro style; otherwise equal to BORDER_WIDTH. It is also the
        /// client's left inset.
        /// </summary>
        private readonly int RESIZE_WIDTH;
        private readonly bool ALLOW_USER_RESIZE;

        /// <summary>
        /// Edge handler chosen on mouse down by setResizeDirection and called on each mouse move
        /// while resizing.
        /// </summary>
        private Action<Size, Point> m_resizeAction;
        /// <summary>
        /// When set in metro style, borderless nested panels inside the client are recolored as
        /// well, on every style change.
        /// </summary>
        private bool m_setBackColorForPanels;

        /// <summary>
        /// Counter shared by all instances that gives each one a distinct Name.
        /// </summary>
        private static int m_controlIdentity;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the close button image under the key "Close.png", set by InitializeComponent.
        /// </summary>
        private DevExpress.Utils.ImageCollection buttonImages;

        /// <summary>
        /// The shorter overloads forward to the five-argument constructor, passing false for the
        /// flags they leave out.
        /// </summary>
        public Slider(Control parent, Control clientControl)
            : this(parent, clientControl, false, false, false)
        {
        }

        public Slider(Control parent, Control clientControl, bool allowUserResize)
            : this(parent, clientControl, allowUserResize, false, false)
        {
        }

        public Slider(Control parent, Control clientControl, bool allowUserResize, bool metroStyle)
            : this(parent, clientControl, allowUserResize, metroStyle, false)
        {
        }

        /// <summary>
        /// True until the first show after construction or after Close; while set, show raises
        /// Opening and Opened, centers the panel and attaches it to the parent.
        /// </summary>
        private bool m_firstShow = true;
        private bool m_showHeader = true;
        private bool m_showLineBelowHeader = true;
        private bool m_showCloseButton = true;

        /// <summary>
        /// Order matters here: InitializeComponent must run before the close button reads its
        /// image, and in metro style the header label must exist before getMetroStyleBackColor and
        /// headerHeight read it.
        /// </summary>
        public Slider(Control parent, Control clientControl, bool allowUserResize, bool metroStyle, bool setBackColorForPanels)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            if (clientControl == null)
            {
                throw new ArgumentNullException("clientControl");
            }

            InitializeComponent();

            // The counter is incremented before use, so the first instance is named Slider1.
            this.Name = "Slider" + (++m_controlIdentity);
            Text = "<Text Not Set>";

            m_parent = parent;
            ClientControl = clientControl;
            IsMetroStyle = metroStyle;
            m_setBackColorForPanels = setBackColorForPanels;

            BORDER_WIDTH = IsMetroStyle ? 1 : 2;
            ALLOW_USER_RESIZE = allowUserResize;
            RESIZE_WIDTH = allowUserResize ? BORDER_WIDTH + 2 : BORDER_WIDTH;

            BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;

            // Metro style forces the flat look on the panel and, when the client supports one, on
            // the client, and adds a 12-point header label inset by RESIZE_WIDTH that also serves
            // as the drag handle.
            if (IsMetroStyle)
            {
                LookAndFeel.UseDefaultLookAndFeel = false;
                LookAndFeel.Style = LookAndFeelStyle.Flat;

                ISupportLookAndFeel supportsLAFClient = ClientControl as ISupportLookAndFeel;
                if (supportsLAFClient != null)
                {
                    supportsLAFClient.LookAndFeel.UseDefaultLookAndFeel = false;
                    supportsLAFClient.LookAndFeel.Style = LookAndFeelStyle.Flat;
                }

                m_headerLabel = new LabelControl();
                m_headerLabel.Location = new System.Drawing.Point(RESIZE_WIDTH, RESIZE_WIDTH);
                m_headerLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
                // Width comes from the panel's current width; the right anchor then keeps the
                // margin when setSize later widens the panel.
                m_headerLabel.Width = Width - RESIZE_WIDTH * 2;
                m_headerLabel.Height = 33;
                m_headerLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                m_headerLabel.Font = new System.Drawing.Font(m_headerLabel.Font.FontFamily, 12, m_headerLabel.Font.Style);
                m_headerLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Bottom;
                m_headerLabel.MouseDown += new MouseEventHandler(m_headerlabel_MouseDown);
                m_headerLabel.MouseMove += new MouseEventHandler(m_headerlabel_MouseMove);
                m_headerLabel.MouseUp += new MouseEventHandler(m_headerlabel_MouseUp);
                // Enabling or disabling the label reruns HandleStyleChanged, because the metro
                // back color depends on the label's Enabled state.
                m_headerLabel.EnabledChanged += new EventHandler(HandleStyleChanged);

                this.Controls.Add(m_headerLabel);
            }

            m_closeBtn = new SimpleButton();
            m_closeBtn.Image = buttonImages.Images["Close.png"];
            m_closeBtn.Size = new System.Drawing.Size(40, 30);
            // Placed 48 pixels from the right and 10 pixels above the top, so the panel clips the
            // upper part of the 40×30 button; m_closeBtn_Paint redraws the top border across it.
            m_closeBtn.Location = new System.Drawing.Point(Width - 48, -10);
            m_closeBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            if (IsMetroStyle)
            {
                m_closeBtn.LookAndFeel.UseDefaultLookAndFeel = false;
                m_closeBtn.LookAndFeel.Style = LookAndFeelStyle.Flat;
                m_closeBtn.BorderStyle = BorderStyles.Simple;
                m_closeBtn.Appearance.BackColor = getMetroStyleBackColor();
            }

            m_closeBtn.Click += new EventHandler(m_close_Click);
            m_closeBtn.Paint += new PaintEventHandler(m_closeBtn_Paint);
            this.Controls.Add(m_closeBtn);
            m_closeBtn.BringToFront();

            // Applies the initial colors once; after that the global look-and-feel event keeps
            // them in step.
            HandleStyleChanged(this, EventArgs.Empty);

            UserLookAndFeel.Default.StyleChanged += new EventHandler(HandleStyleChanged);

            // Tab order puts the client before the close button.
            ClientControl.TabIndex = 0;
            m_closeBtn.TabIndex = 1;

            // create  & initialize shadow control
            m_shadowControl = new ShadowControl(m_parent, this);
            // The shadow starts zero-sized and hidden; setSize gives it real dimensions on the
            // first show, and until then intersectsWithSlider reports no overlap because of the
            // zero height.
            m_shadowControl.Size = new Size(0, 0);
            m_shadowControl.Visible = false;

            m_preventOnVisibleHandling = true;
            this.Visible = false;
            m_preventOnVisibleHandling = false;

            // Starting closed means a Close before the first show returns at once.
            IsOpened = false;

            // A client that implements ISliderClient gets a back-reference here and later receives
            // each lifecycle callback before the matching public event fires.
            ISliderClient sliderClient = ClientControl as ISliderClient;
            if (sliderClient != null)
            {
                sliderClient.Slider = this;
            }

            // Every client size change, whether from code or from an edge drag, resizes the panel
            // and the shadow through ClientControl_Resize.
            ClientControl.Resize += new EventHandler(ClientControl_Resize);
            // The client sits inside the left grab band and below the border and header;
            // ShowHeader repeats this when the header height changes.
            ClientControl.Location = new System.Drawing.Point(RESIZE_WIDTH, BORDER_WIDTH + headerHeight);
            this.Controls.Add(ClientControl);
            ClientControl.BringToFront();
        }

        /// <summary>
        /// Walks the control tree depth-first but descends only through XtraPanel children with no
        /// border; other children and their descendants are left untouched. Each matching panel
        /// gets the flat look and the metro back color, and, if it is a PanelControl, its
        /// disabled-state painter is switched off.
        /// </summary>
        private void setPanelsBackColor(Control parentControl)
        {
            foreach (Control control in parentControl.Controls)
            {
                XtraPanel panel = control as XtraPanel;
                if (panel == null || panel.BorderStyle != DevExpress.XtraEditors.Controls.BorderStyles.NoBorder)
                {
                    continue;
                }

                panel.LookAndFeel.UseDefaultLookAndFeel = false;
                panel.LookAndFeel.Style = LookAndFeelStyle.Flat;
                panel.BackColor = getMetroStyleBackColor();

                PanelControl panelControl = panel as PanelControl;
                if(panelControl != null)
                {
                    panelControl.UseDisabledStatePainter  = false;
                }

                setPanelsBackColor(panel);
            }
        }

        /// <summary>
        /// Runs from the constructor, from global look-and-feel changes and from the header label's
        /// EnabledChanged. In metro style the button, client and panel share one back color;
        /// otherwise the button follows the default look and feel unless the active style is
        /// Style3D, in which case it is drawn flat.
        /// </summary>
        private void HandleStyleChanged(object sender, EventArgs e)
        {
            if (IsMetroStyle)
            {
                m_closeBtn.Appearance.BackColor = ClientControl.BackColor = this.BackColor = getMetroStyleBackColor();
                if (m_setBackColorForPanels)
                {
                    setPanelsBackColor(ClientControl);
                }
            }
            else
            {
                m_closeBtn.LookAndFeel.UseDefaultLookAndFeel = UserLookAndFeel.Default.ActiveLookAndFeel.ActiveStyle != ActiveLookAndFeelStyle.Style3D;
                m_closeBtn.LookAndFeel.Style = m_closeBtn.LookAndFeel.UseDefaultLookAndFeel ? UserLookAndFeel.Default.ActiveLookAndFeel.Style : LookAndFeelStyle.Flat;
            }

        }

        /// <summary>
        /// Reports false regardless of BorderStyle, which the constructor sets to NoBorder.
        /// </summary>
        protected override bool IsDrawNoBorder
        {
            get
            {
                return false;
            }
        }

        public Control ClientControl { get; private set; }

        /// <summary>
        /// In metro style the title goes to the header label with two leading spaces; in classic
        /// style OnPaint draws it, hence the Invalidate.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;

                if(IsMetroStyle)
                {
                    m_headerLabel.Text = "  " + value;
                }

                Invalidate();
            }
        }

        /// <summary>
        /// Turning the header off also hides the close button, and turning it on shows it again.
        /// The client moves to the new header offset; if the panel is showing it is resized and the
        /// shade refreshed, otherwise the next show sizes it.
        /// </summary>
        public bool ShowHeader
        {
            get
            {
                return m_showHeader;
            }
            set
            {
                if (m_showHeader == value)
                {
                    return;
                }

                m_showHeader = value;
                this.ShowCloseButton = m_showHeader;

                ClientControl.Location = new System.Drawing.Point(RESIZE_WIDTH, BORDER_WIDTH + headerHeight);
                if (m_shown)
                {
                    setSize(false);
                    m_shadowControl.RefreshShade();
                }
            }
        }

        /// <summary>
        /// Writes the flag and the button's visibility together; each ShowHeader change overrides
        /// it.
        /// </summary>
        public bool ShowCloseButton
        {
            get
            {
                return m_showCloseButton;
            }
            set
            {
                m_closeBtn.Visible = m_showCloseButton = value;
            }
        }

        public bool CloseButtonEnabled
        {
            get
            {
                return m_closeBtn.Enabled;
            }
            set
            {
                m_closeBtn.Enabled = value;
            }
        }

        public bool IsMetroStyle { get; private set; }

        /// <summary>
        /// Only has an effect while the header is shown; OnPaint reads it.
        /// </summary>
        public bool ShowLineBelowHeader
        {
            get
            {
                return m_showLineBelowHeader;
            }
            set
            {
                m_showLineBelowHeader = value;
                Invalidate();
            }
        }

        /// <summary>
        /// True from the end of show until Close; Close does nothing while it is false.
        /// </summary>
        public bool IsOpened { get; private set; }
        
        /// <summary>
        /// Making the control visible goes through SetVisibleCore to show, which does all the
        /// opening work.
        /// </summary>
        public void Open()
        {
            this.Show();
        }
        
        private void m_close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Does nothing unless opened, and stops if the client or a Closing handler vetoes. Hiding
        /// runs hide, which restores the parent's controls. Handlers are removed from the parent
        /// tree before the panel and shadow leave the parent, and Closed is raised last.
        /// </summary>
        public void Close()
        {
            if (!IsOpened)
            {
                return;
            }
            if (!OnClosing())
            {
                return;
            }

            IsOpened = false;

            this.Visible = false;
            // Must come after Visible = false, because hide sets this flag to false; setting it
            // back makes the next Open raise Opening, center and re-subscribe.
            m_firstShow = true;

            unsubscribe(m_parent);
            m_parent.Resize -= new EventHandler(parent_Resize);
            m_parent.Controls.Remove(this);
            m_parent.Controls.Remove(m_shadowControl);

            OnClosed();
        }

        /// <summary>
        /// The base visibility change happens first; show or hide runs only when the new value
        /// differs from m_shown, so setting Visible to its current value has no side effects.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);

            if (m_preventOnVisibleHandling)
            {
                return;
            }

            if (m_shown == value)
            {
                return;
            }

            m_shown = value;

            if (m_shown)
            {
                show();
            }
            else
            {
                hide();
            }
        }
        
        /// <summary>
        /// On the first show it raises Opening, sizes with centering, then attaches to the parent;
        /// later shows keep the position and only resize. Disabling comes before Update and
        /// FillShadeArea, so pending repaints of the parent are processed before its pixels are
        /// copied into the shadow strips. The shadow is brought to the front before the panel, so
        /// the panel ends up above it.
        /// </summary>
        private void show()
        {
            if (m_firstShow)
            {
                OnOpening();
            }

            setSize(m_firstShow);

            disableParent();

            m_parent.Update();
            m_shadowControl.FillShadeArea();

            if (m_firstShow)
            {
                subscribe(m_parent);
                m_parent.Resize += new EventHandler(parent_Resize);
                m_parent.Controls.Add(this);
                m_parent.Controls.Add(m_shadowControl);
            }

            m_shadowControl.BringToFront();
            this.BringToFront();
            m_shadowControl.Visible = true;

            // Focus goes to the client on every show.
            ClientControl.Focus();

            IsOpened = true;

            if (m_firstShow)
            {
                OnOpened();
            }
        }

        /// <summary>
        /// Clearing m_firstShow means a later Show without a Close in between keeps the current
        /// position and does not raise Opening or Opened again. Sending both controls to the back
        /// and restoring the recorded Enabled states gives the parent its controls back.
        /// </summary>
        private void hide()
        {
            m_firstShow = false;
            m_shadowControl.Visible = false;
            m_shadowControl.SendToBack();
            this.SendToBack();
            enableParent();
        }

        public event EventHandler Opening;

        /// <summary>
        /// The client callback runs before the public event, and both run before sizing and
        /// attaching, so a handler can still change the client's size.
        /// </summary>
        protected virtual void OnOpening()
        {
            ISliderClient sliderClient = ClientControl as ISliderClient;
            if (sliderClient != null)
            {
                sliderClient.OnOpening();
            }

            if (Opening != null)
            {
                Opening(this, EventArgs.Empty);
            }
        }

        public event EventHandler Opened;

        protected virtual void OnOpened()
        {
            ISliderClient sliderClient = ClientControl as ISliderClient;
            if (sliderClient != null)
            {
                sliderClient.OnOpened();
            }

            if (Opened != null)
            {
                Opened(this, EventArgs.Empty);
            }
        }

        public event EventHandler<CloseEventArgs> Closing;

        /// <summary>
        /// A client returning false stops the close before Closing is raised at all. Otherwise
        /// every Closing handler sees the same args, and any handler that sets Cancel keeps the
        /// panel open.
        /// </summary>
        protected virtual bool OnClosing()
        {
            ISliderClient sliderClient = ClientControl as ISliderClient;
            if (sliderClient != null && !sliderClient.OnClosing())
            {
                return false;
            }

            CloseEventArgs args = new CloseEventArgs();
            if (Closing != null)
            {
                Closing(this, args);
            }

            return !args.Cancel;
        }

        /// <summary>
        /// A Closing handler that sets Cancel vetoes the close.
        /// </summary>
        public class CloseEventArgs : System.ComponentModel.CancelEventArgs
        {
        }

        public event EventHandler Closed;

        protected virtual void OnClosed()
        {
            ISliderClient sliderClient = ClientControl as ISliderClient;
            if (sliderClient != null)
            {
                sliderClient.OnClosed();
            }

            if (Closed != null)
            {
                Closed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Enabled state each parent child had when the panel was shown, keyed by control;
        /// enableParent writes these values back.
        /// </summary>
        private Dictionary<Control, bool> m_contolStates;

        /// <summary>
        /// Rebuilt on every show. The panel and shadow are recorded but never disabled; on the
        /// first show they are not yet children, since show adds them after this call.
        /// </summary>
        private void disableParent()
        {
            m_contolStates = new Dictionary<Control, bool>();
            foreach (Control control in m_parent.Controls)
            {
                m_contolStates.Add(control, control.Enabled);
                if (control != this && control != m_shadowControl)
                {
                    control.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Restores every recorded state, including those that parent_ControlAdded added while the
        /// panel was visible.
        /// </summary>
        private void enableParent()
        {
            foreach (var pair in m_contolStates)
            {
                pair.Key.Enabled = pair.Value;
            }
        }

        /// <summary>
        /// Hooks the shadow's paint watcher and the child add and remove handlers on the control
        /// and on each descendant, so a repaint anywhere in the tree can refresh the shade and
        /// children added later get hooked too. It runs before the panel and shadow join the
        /// parent, and parent_ControlAdded skips those two, so their own paints never trigger
        /// refreshes.
        /// </summary>
        private void subscribe(Control parent)
        {
            parent.Paint += new PaintEventHandler(m_shadowControl.Parent_Paint);
            parent.ControlAdded += new ControlEventHandler(parent_ControlAdded);
            parent.ControlRemoved += new ControlEventHandler(parent_ControlRemoved);
            foreach (Control control in parent.Controls)
            {
                subscribe(control);
            }
        }

        /// <summary>
        /// Mirror of subscribe over the tree as it is now; removing a .NET event handler that was
        /// never added has no effect.
        /// </summary>
        private void unsubscribe(Control parent)
        {
            parent.Paint -= new PaintEventHandler(m_shadowControl.Parent_Paint);
            parent.ControlAdded -= new ControlEventHandler(parent_ControlAdded);
            parent.ControlRemoved -= new ControlEventHandler(parent_ControlRemoved);
            foreach (Control control in parent.Controls)
            {
                unsubscribe(control);
            }
        }

        /// <summary>
        /// Hooks a newly added child in the same way, but only the child itself and not any
        /// children it already has. While the panel is visible the child is also recorded and
        /// disabled, so controls added under an open panel stay inactive until it hides.
        /// </summary>
        private void parent_ControlAdded(object sender, ControlEventArgs e)
        {
            if (e.Control is Slider || e.Control is ShadowControl)
            {
                return;
            }

            e.Control.Paint += new PaintEventHandler(m_shadowControl.Parent_Paint);
            e.Control.ControlAdded += new ControlEventHandler(parent_ControlAdded);
            e.Control.ControlRemoved += new ControlEventHandler(parent_ControlRemoved);

            if (this.Visible)
            {
                m_contolStates.Add(e.Control, e.Control.Enabled);
                e.Control.Enabled = false;
            }
        }

        /// <summary>
        /// Unhooks the child and, while the panel is visible, gives back its recorded Enabled state
        /// and drops it from the map. If the removed control's area overlapped the shadow, the
        /// shade is refreshed because the pixels behind it changed.
        /// </summary>
        private void parent_ControlRemoved(object sender, ControlEventArgs e)
        {
            if (e.Control is Slider || e.Control is ShadowControl)
            {
                return;
            }

            e.Control.Paint -= new PaintEventHandler(m_shadowControl.Parent_Paint);
            e.Control.ControlAdded -= new ControlEventHandler(parent_ControlAdded);
            e.Control.ControlRemoved -= new ControlEventHandler(parent_ControlRemoved);

            if (this.Visible && m_contolStates != null)
            {
                bool enabled;
                if (m_contolStates.TryGetValue(e.Control, out enabled))
                {
                    e.Control.Enabled = enabled;
                    m_contolStates.Remove(e.Control);
                }
            }

            if (m_shadowControl.IntersectsWithSlider(e.Control))
            {
                m_shadowControl.RefreshShade();
            }
        }

        /// <summary>
        /// Keeps the panel at its relative place using m_locationFactor, then stores the new parent
        /// size as the baseline for the next resize. m_parentResizing sends the next RefreshShade
        /// down the flat-shade path.
        /// </summary>
        private void parent_Resize(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                return;
            }

            Left = calcLocation(Left, Width, m_parent.Width, m_prevParentSize.Width, m_locationFactor.X);
            Top = calcLocation(Top, Height, m_parent.Height, m_prevParentSize.Height, m_locationFactor.Y);
            m_prevParentSize = m_parent.Size;
            m_parentResizing = true;
        }

        /// <summary>
        /// A factor above 1 keeps the distance to the far edge: location 520 in an 800-wide parent
        /// grown to 900 becomes 620. A factor from 0 to 1 places the panel proportionally in the
        /// free space: factor 0.5, width 300, parent grown to 1000 gives (1000 − 300) × 0.5 = 350,
        /// and a panel wider than the parent gets 0. A negative factor leaves the location
        /// unchanged.
        /// </summary>
        private int calcLocation(int location, int size, int parentSize, int prevParentSize, float factor)
        {
            if (factor > 1)
            { //means set from right or bottom
                return location + parentSize - prevParentSize;
            }
            if (factor >= 0)
            {
                return (int)((Math.Max(parentSize, size) - size) * factor); //center + scale if factor between 0 and 1
            }
            return location;            // location is negative for some reason!
        }

        /// <summary>
        /// Runs on every client size change: resizes the panel and shadow, recomputes the location
        /// factor for the new size, and repaints the parent at once so the area the old panel
        /// covered is redrawn.
        /// </summary>
        private void ClientControl_Resize(object sender, EventArgs e)
        {
            setSize(false);
            calcLocationFactor();
            m_parent.Refresh();
        }

        /// <summary>
        /// With centerLocation, used on the first show, the client is first shrunk to fit the
        /// parent and the panel is then centered, with both factors set to 0.5 and the parent size
        /// recorded. The bitmaps are recreated last, after the shadow has its new size.
        /// </summary>
        private void setSize(bool centerLocation)
        {
            // Example: parent client width 500, client width 600 and RESIZE_WIDTH 2 shrink the
            // client by 600 + 4 − 500 = 104 to 496, making the panel exactly 500 wide.
            if (centerLocation)
            {
                // A client larger than the parent is first fitted into it, so that what it anchors
                // to its right and bottom edges (its buttons) is not cut off.
                ClientControl.Width -= Math.Max(0, ClientControl.Width + RESIZE_WIDTH * 2 - m_parent.ClientSize.Width);
                // clientHeight includes the borders and header, so the excess is measured on the
                // whole panel height: a clientHeight of 700 in a parent 600 high shrinks the
                // client by 100.
                ClientControl.Height -= Math.Max(0, clientHeight - m_parent.ClientSize.Height);
            }

            // Skipped when reached from inside OnSizeChanged, where the client is already being
            // fitted to the panel.
            if (!m_settingSize)
            {
                m_settingSize = true;
                // Panel width is the client width plus a grab band on each side; the height is
                // clientHeight.
                Width = ClientControl.Width + RESIZE_WIDTH * 2;
                Height = clientHeight;
                m_settingSize = false;
            }

            // The shadow extends SHADE_WIDTH beyond the panel on every side.
            m_shadowControl.Width = Width + 2 * SHADE_WIDTH;
            m_shadowControl.Height = Height + 2 * SHADE_WIDTH;

            if (centerLocation)
            {
                // Centered in the parent's full size; a panel larger than the parent goes to 0
                // rather than a negative offset. Parent 800 wide and panel 300 wide give a left of
                // (800 − 300) / 2 = 250.
                Left = (Math.Max(m_parent.Width, Width) - Width) / 2;
                Top = (Math.Max(m_parent.Height, Height) - Height) / 2;
                m_locationFactor.X = 0.5f;
                m_locationFactor.Y = 0.5f;
                m_prevParentSize = m_parent.Size;
            }

            m_shadowControl.RecreateShadowBitmaps();
        }

        /// <summary>
        /// Keeps the shadow SHADE_WIDTH up and left of the panel on every location change,
        /// including those from move, the edge drags and parent_Resize.
        /// </summary>
        protected override void OnLocationChanged(EventArgs e)
        {
            Point p = Location;
            p.Offset(-SHADE_WIDTH, -SHADE_WIDTH);
            m_shadowControl.Location = p;
            base.OnLocationChanged(e);
        }

        /// <summary>
        /// When the panel itself is resized rather than by setSize, the client takes the width
        /// minus both grab bands, and its height changes by the difference between the new Height
        /// and clientHeight: a panel going from 229 to 259 high with clientHeight 229 grows the
        /// client by 30.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (!m_settingSize)
            {
                m_settingSize = true;
                ClientControl.Width = Width - RESIZE_WIDTH * 2;
                ClientControl.Height += Height - clientHeight;
                m_settingSize = false;
            }

            base.OnSizeChanged(e);
        }

        /// <summary>
        /// The header label only starts a move, never a resize. The grab point is stored in the
        /// label's coordinates, and the forwarded move and up events use the same coordinates, so
        /// the deltas stay consistent.
        /// </summary>
        private void m_headerlabel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }

            m_mooving = true;
            m_initialLocation = e.Location;
        }

        /// <summary>
        /// Forwarded so that dragging on the label runs the same move logic as dragging the panel
        /// body.
        /// </summary>
        private void m_headerlabel_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        private void m_headerlabel_MouseUp(object sender, MouseEventArgs e)
        {
            this.OnMouseUp(e);
        }

        /// <summary>
        /// A left press within RESIZE_WIDTH of any edge starts a resize when resizing is allowed;
        /// any other left press starts a move. With RESIZE_WIDTH 4 and Width 300, X from 0 to 3 or
        /// from 296 to 299 counts as an edge. Other buttons are ignored and do not reach the base
        /// handler.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }

            m_resizing = ALLOW_USER_RESIZE && (e.X < RESIZE_WIDTH || e.X >= Width - RESIZE_WIDTH || e.Y < RESIZE_WIDTH || e.Y >= Height - RESIZE_WIDTH);

            if (m_resizing)
            {
                setResizeDirection(e.Location);
            }
            m_mooving = !m_resizing;
            m_initialLocation = e.Location;
            base.OnMouseDown(e);
        }

        /// <summary>
        /// With no drag in progress, the cursor is updated to show which edge a press would grab.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (m_mooving)
            {
                move(e.Location);
            }
            else if (m_resizing)
            {
                resize(e.Location);
            }
            else
            {
                setCursor(e.Location);
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Ending a move clamps the panel so part of it stays reachable, then refreshes the shade
        /// if it moved; m_mooving is cleared first, so RefreshShade takes the copying path rather
        /// than the flat one. Ending a resize shows the shadow that resize hid and refreshes it.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }

            if (m_mooving)
            {
                m_mooving = false;
                checkIsInsideParent();
                if (m_moved)
                {
                    m_moved = false;
                    m_shadowControl.RefreshShade();
                }
            }
            if (m_resizing)
            {
                m_resizing = false;
                m_shadowControl.Visible = true;
                m_shadowControl.RefreshShade();
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Resets the edge cursor set by setCursor when the pointer leaves.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            this.Cursor = Cursors.Default;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Maps a point to one of nine zones, with corners taking priority over sides: with
        /// RESIZE_WIDTH 4 and a 300×229 panel, (1, 100) is left, (298, 2) is right-top and (150,
        /// 227) is bottom. When user resize is off nothing runs, not even the default action.
        /// </summary>
        private void doResizeAction(Point mouseLocation, Action defaultAction,
            Action leftAction, Action topAction, Action rightAction, Action bottomAction,
            Action leftTopAction, Action rightTopAction, Action rightBottomAction, Action leftBottomAction)
        {
            if (!ALLOW_USER_RESIZE)
            {
                return;
            }
            if (mouseLocation.X < RESIZE_WIDTH)
            {
                if (mouseLocation.Y < RESIZE_WIDTH)
                {
                    leftTopAction();
                }
                else if(mouseLocation.Y >= Height - RESIZE_WIDTH)
                {
                    leftBottomAction();
                }
                else
                {
                    leftAction();
                }
            }
            else if (mouseLocation.X >= Width - RESIZE_WIDTH)
            {
                if (mouseLocation.Y < RESIZE_WIDTH)
                {
                    rightTopAction();
                }
                else if (mouseLocation.Y >= Height - RESIZE_WIDTH)
                {
                    rightBottomAction();
                }
                else
                {
                    rightAction();
                }
            }
            else if (mouseLocation.Y < RESIZE_WIDTH)
            {
                topAction();
            }
            else if (mouseLocation.Y >= Height - RESIZE_WIDTH)
            {
                bottomAction();
            }
            else
            {
                defaultAction();
            }
        }

        private void setCursor(Point mouseLocation)
        {
            // Sets the resize cursor for the zone under the pointer; the default zone gets the
            // arrow.
            doResizeAction(mouseLocation, 
                () => this.Cursor = Cursors.Default, 
                () => this.Cursor = Cursors.SizeWE, () => this.Cursor = Cursors.SizeNS, 
                () => this.Cursor = Cursors.SizeWE, () => this.Cursor = Cursors.SizeNS,
                () => this.Cursor = Cursors.SizeNWSE, () => this.Cursor = Cursors.SizeNESW,
                () => this.Cursor = Cursors.SizeNWSE, () => this.Cursor = Cursors.SizeNESW);
        }

        private void setResizeDirection(Point mouseLocation)
        {
            // Picks the edge handler for a press; the default zone changes nothing, and
            // OnMouseDown only calls this for edge points.
            doResizeAction(mouseLocation, 
                () => { }, 
                () => m_resizeAction = resizeLeft, () => m_resizeAction = resizeTop,
                () => m_resizeAction = resizeRight, () => m_resizeAction = resizeBottom,
                () => m_resizeAction = resizeLeftTop, () => m_resizeAction = resizeRightTop,
                () => m_resizeAction = resizeRightBottom, () => m_resizeAction = resizeLeftBottom);
        }

        /// <summary>
        /// The shadow stays hidden for the whole drag and is shown again on mouse up. The delta is
        /// measured from m_initialLocation in panel coordinates.
        /// </summary>
        private void resize(Point mouseLocation)
        {
            m_shadowControl.Visible = false;
            Size delta = new Size(mouseLocation- new Size(m_initialLocation));
            m_resizeAction(delta, mouseLocation);
        }

        /// <summary>
        /// Moving the left edge right by dx shrinks the client by dx and moves the panel right by
        /// dx, so the right edge stays put; since the panel moves with the pointer, the grab point
        /// needs no update. Client 300 with dx 20 becomes 280 and Left grows by 20. Shrinking stops
        /// once the width would be at or below MIN_WIDTH, and a width at or below the client's
        /// minimum width is refused.
        /// </summary>
        private void resizeLeft(Size delta, Point mouseLocation)
        {
            int newWidth = ClientControl.Width - delta.Width;
            if ((delta.Width > 0 && newWidth <= MIN_WIDTH) || newWidth <= ClientControl.MinimumSize.Width)
            {
                return;
            }
            ClientControl.Width = newWidth;
            Left += delta.Width;
        }

        /// <summary>
        /// Same scheme as resizeLeft on the vertical axis, with 0 instead of MIN_WIDTH as the
        /// shrink floor beside the client's minimum height.
        /// </summary>
        private void resizeTop(Size delta, Point mouseLocation)
        {
            int newHeight = ClientControl.Height - delta.Height;
            if ((delta.Height > 0 && newHeight <= 0)  || newHeight <= ClientControl.MinimumSize.Height)
            {
                return;
            }
            ClientControl.Height = newHeight;
            Top += delta.Height;
        }

        /// <summary>
        /// The right edge follows the pointer, so the grab point's X moves to the pointer and the
        /// next delta is incremental. Shrinking stops at MIN_WIDTH: client 105 with dx −10 would
        /// give 95 and is refused.
        /// </summary>
        private void resizeRight(Size delta, Point mouseLocation)
        {
            if(delta.Width < 0 && ClientControl.Width + delta.Width <= MIN_WIDTH)
            {
                return;
            }
            ClientControl.Width += delta.Width;
            m_initialLocation.X = mouseLocation.X;
        }

        /// <summary>
        /// Bottom-edge counterpart of resizeRight: the client height changes by the vertical delta
        /// and the grab point's Y follows the pointer.
        /// </summary>
        private void resizeBottom(Size delta, Point mouseLocation)
        {
            ClientControl.Height += delta.Height;
            m_initialLocation.Y = mouseLocation.Y;
        }

        /// <summary>
        /// Corner handlers apply the two edge handlers in turn with the same delta; each edge
        /// checks its own limits, so one direction can be refused while the other proceeds.
        /// </summary>
        private void resizeLeftTop(Size delta, Point mouseLocation)
        {
            resizeLeft(delta, mouseLocation);
            resizeTop(delta, mouseLocation);
        }

        private void resizeRightTop(Size delta, Point mouseLocation)
        {
            resizeRight(delta, mouseLocation);
            resizeTop(delta, mouseLocation);
        }

        private void resizeRightBottom(Size delta, Point mouseLocation)
        {
            resizeRight(delta, mouseLocation);
            resizeBottom(delta, mouseLocation);
        }

        private void resizeLeftBottom(Size delta, Point mouseLocation)
        {
            resizeLeft(delta, mouseLocation);
            resizeBottom(delta, mouseLocation);
        }

        /// <summary>
        /// Moving the panel also moves the grab point, so the same mouse coordinates keep yielding
        /// deltas relative to the original press. The location factor is recomputed on every step,
        /// and Update repaints the area the panel just uncovered at once.
        /// </summary>
        private void move(Point mouseLocation)
        {
            Size delta = new Size(mouseLocation - new Size(m_initialLocation));
            Location += delta;
            calcLocationFactor();
            m_moved = true;
            m_parent.Update();
        }

        /// <summary>
        /// Recomputes both axis factors from the current bounds; the overload below handles the
        /// cases.
        /// </summary>
        private void calcLocationFactor()
        {
            m_locationFactor.X = calcLocationFactor(Left, Width, m_parent.Width);
            m_locationFactor.Y = calcLocationFactor(Top, Height, m_parent.Height);
        }

        // if more than parent width we can't calculate factor correctly (<=0, or huge)
        private float calcLocationFactor(int location, int size, int parentSize)
        {
          // Cases in order: a negative location gives −1, which calcLocation leaves alone; a panel
          // larger than the parent gives 2, anchored to the right or bottom; a panel exactly as
          // large as the parent gives 0. Otherwise the factor is location over free space: left
          // 250, width 300, parent 800 give 250 / 500 = 0.5. A panel dragged partly past the far
          // edge gives more than 1, for example 520 / 500 = 1.04, and is then treated as anchored
          // to that edge.
          if (location < 0) return -1.0f;  // don't know, don't mess with it

          if (size > parentSize) return 2.0f;  // meaning always at right/bottom edge

          int sizeDiff= Math.Max(parentSize, size) - size;

          if (sizeDiff == 0) return 0.0f;

          return ((float)location)/((float)sizeDiff);

        }

        /// <summary>
        /// Keeps at least headerHeight + BORDER_WIDTH pixels of the panel inside the parent
        /// horizontally, and keeps the top edge between 0 and that many pixels above the parent's
        /// bottom, so the header stays within reach. In classic style with the header shown the
        /// margin is 25 + 2 = 27.
        /// </summary>
        private void checkIsInsideParent()
        {
            int resizeBorder = headerHeight + BORDER_WIDTH;
            if (Left < resizeBorder - Width)
            {
                Left = resizeBorder - Width;
            }
            if (Top < 0)
            {
                Top = 0;
            }
            if (Left > m_parent.Width - resizeBorder)
            {
                Left = m_parent.Width - resizeBorder;
            }
            if (Top > m_parent.Height - resizeBorder)
            {
                Top = m_parent.Height - resizeBorder;
            }
        }

        /// <summary>
        /// The shadow is visible only while the panel is enabled.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            m_shadowControl.Visible = Enabled;
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Classic base color, used for borders, the header fill and the flat shade.
        /// </summary>
        private static Color getBackColor()
        {
            return Global.GetActualSystemColor(SystemColors.Control);
        }

        /// <summary>
        /// The metro back color depends on the header label's Enabled state, so it needs the label;
        /// it is called only on metro-style paths.
        /// </summary>
        private Color getMetroStyleBackColor()
        {
            return Global.GetActualSystemColor(m_headerLabel.Enabled ? SystemColors.Window : SystemColors.Control);
        }

        /// <summary>
        /// Full panel height derived from the client: top border, header, client and bottom grab
        /// band. Classic style, no user resize and a client 200 high give 2 + 25 + 200 + 2 = 229.
        /// </summary>
        private int clientHeight
        {
            get
            {
                return BORDER_WIDTH + headerHeight + ClientControl.Height + RESIZE_WIDTH;
            }
        }

        private Bitmap m_headerLine;

        /// <summary>
        /// Built once on first use as a 1×24 bitmap at 72 dpi and then reused; its 24-pixel height
        /// fixes the classic header height, and OnPaint stretches it across the header.
        /// </summary>
        private Bitmap headerImage
        {
            get
            {
                if (m_headerLine == null)
                {
                    m_headerLine = new Bitmap(1, 24);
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
                    m_headerLine.SetPixel(0, 14, Color.FromArgb(188, 196, 204));
                    m_headerLine.SetPixel(0, 15, Color.FromArgb(192, 199, 206));
                    m_headerLine.SetPixel(0, 16, Color.FromArgb(195, 202, 208));
                    m_headerLine.SetPixel(0, 17, Color.FromArgb(198, 205, 210));
                    m_headerLine.SetPixel(0, 18, Color.FromArgb(201, 208, 213));
                    m_headerLine.SetPixel(0, 19, Color.FromArgb(204, 211, 216));
                    m_headerLine.SetPixel(0, 20, Color.FromArgb(211, 218, 222));
                    m_headerLine.SetPixel(0, 21, Color.FromArgb(216, 222, 226));
                    m_headerLine.SetPixel(0, 22, Color.FromArgb(219, 225, 228));
                    m_headerLine.SetPixel(0, 23, Color.FromArgb(230, 235, 236));
                }

                return m_headerLine;
            }
        }

        /// <summary>
        /// Without a header this is RESIZE_WIDTH − BORDER_WIDTH, which is 0 when resizing is off
        /// and 2 when it is on, so the client's top inset matches its side inset. Classic style
        /// uses the header bitmap's height plus 1, which is 25; metro uses the label's height plus
        /// 7, which is 40 for the initial 33-pixel label.
        /// </summary>
        private int headerHeight
        {
            get
            {
                if (!m_showHeader)
                {
                    return RESIZE_WIDTH - BORDER_WIDTH;
                }

                if(!IsMetroStyle)
                {
                    return headerImage.Height + 1;
                }

                return m_headerLabel.Height + 7;
            }
        }

        /// <summary>
        /// Darkens the base color by 0.7; when the base color compares equal to
        /// SystemColors.Control, the result is darkened again by 0.3.
        /// </summary>
        private Color borderColor
        {
            get
            {
                Color color = getBackColor();
                bool correct = color == SystemColors.Control;
                color = ControlPaint.Dark(color, 0.7f);
                if (!correct)
                {
                    return color;
                }
                else
                {
                    return ControlPaint.Dark(color, 0.3f);
                }
            }
        }

        /// <summary>
        /// The button sits above the panel's top edge, so it draws a border-colored line at its own
        /// y = −Top, which is the panel's top row (y 10 for the button's Top of −10), restoring the
        /// border across the button's width.
        /// </summary>
        private void m_closeBtn_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawLine(new Pen(borderColor), 0, -m_closeBtn.Top,  m_closeBtn.Width - 1, -m_closeBtn.Top);
        }

        /// <summary>
        /// Draws the one-pixel border, then short diagonal strokes at the four corners in the base
        /// color at alpha 120. Classic style adds a light inner frame and, when the header is
        /// shown, the header itself: base color, the stretched header bitmap, a base-color wash at
        /// alpha 150 and the bold title. The line under the header is drawn in both styles when
        /// enabled.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Color backColor = getBackColor();
            Rectangle rect1 = new Rectangle(0, 0, Width - 1, Height - 1); 
            e.Graphics.DrawRectangle(new Pen(borderColor), rect1);

            Pen pen = new Pen(Color.FromArgb(120, backColor));
            e.Graphics.DrawLine(pen, 0, 0, 1, 1);
            e.Graphics.DrawLine(pen, Width - 1, 0, Width - 2, 1);
            e.Graphics.DrawLine(pen, Width - 1, Height - 1, Width - 2, Height - 2);
            e.Graphics.DrawLine(pen, 0, Height - 1, 1, Height - 2);

            if (!IsMetroStyle)
            {
                rect1.Inflate(-1, -1);
                e.Graphics.DrawRectangle(new Pen(ControlPaint.Light(backColor)), rect1);

                if (m_showHeader)
                {
                    Rectangle headerRect = new Rectangle(BORDER_WIDTH, BORDER_WIDTH, ClientControl.Width, headerImage.Height + 1);
                    e.Graphics.FillRectangle(new SolidBrush(backColor), headerRect);
                    e.Graphics.DrawImage(headerImage, headerRect);
                    e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(150, backColor)), headerRect);
                    Color textColor = Enabled ? borderColor : Color.FromArgb(150, borderColor);
                    // The title is vertically centered in the header: with headerHeight 25 and a
                    // 13-pixel font it sits at 2 + (25 − 13) / 2 = 8. While disabled the text
                    // color has alpha 150.
                    e.Graphics.DrawString(Text, new Font(this.Font, FontStyle.Bold), new SolidBrush(textColor),  BORDER_WIDTH + 5, BORDER_WIDTH + (headerHeight - this.Font.Height) / 2);
                }
            }

            if (m_showHeader && m_showLineBelowHeader)
            {
                Color lineColor = Color.FromArgb(50, borderColor);
                // Metro puts the line at the bottom of the header area; classic puts it at the
                // bottom of the header bitmap.
                int y = IsMetroStyle ? RESIZE_WIDTH + headerHeight - 1 : BORDER_WIDTH + headerImage.Height;
                e.Graphics.DrawLine(new Pen(lineColor), BORDER_WIDTH, y, Width - 1 - BORDER_WIDTH, y);
            }
        }

        /// <summary>
        /// Close detaches the panel and shadow from the parent and raises the closing events if the
        /// panel is still open. Both handlers on the static look-and-feel event are removed, since
        /// a static event keeps its subscribers reachable.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();

                UserLookAndFeel.Default.StyleChanged -= new EventHandler(HandleStyleChanged);
                UserLookAndFeel.Default.StyleChanged -= new EventHandler(m_shadowControl.HandleStyleChanged);

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Loads the image collection from the resources and names its first image Close.png, the
        /// key the constructor uses.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Slider));
            this.buttonImages = new DevExpress.Utils.ImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.buttonImages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.buttonImages.ImageSize = new System.Drawing.Size(25, 30);
            this.buttonImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("buttonImages.ImageStream")));
            this.buttonImages.Images.SetKeyName(0, "Close.png");
            ((System.ComponentModel.ISupportInitialize)(this.buttonImages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Sibling of the panel in the same parent, sized SHADE_WIDTH larger on every side. It
        /// paints four strips: copies of the parent's pixels with translucent black gradients on
        /// top, or the same gradients over a flat base color while refreshes come too fast to
        /// recapture. Its Left and Top are in the parent's client coordinates, which the capture
        /// offsets use.
        /// </summary>
        private class ShadowControl : Control
        {
            private Control m_parent;

            private Slider m_slider;

            /// <summary>
            /// One bitmap per side, replaced by RecreateShadowBitmaps and null until the first
            /// setSize; paint skips the null ones.
            /// </summary>
            private Bitmap m_leftShadeArea;
            private Bitmap m_rightShadeArea;
            private Bitmap m_topShadeArea;
            private Bitmap m_bottomShadeArea;

            /// <summary>
            /// Set while updateTransparentShade pumps messages, so RefreshShade calls arriving then
            /// return at once.
            /// </summary>
            private bool m_updatingTransparentShade;
            /// <summary>
            /// Whether the flat shade is already drawn; style and system color changes, recreating
            /// the bitmaps and recapturing all clear it, so the next opaque refresh redraws.
            /// </summary>
            private bool m_opaqueShadeFilled;

            /// <summary>
            /// GDI block copy, used to copy pixels from the parent's device context into a shadow
            /// bitmap.
            /// </summary>
            [DllImport("gdi32.dll")]
            private static extern int BitBlt(IntPtr hDC, int x, int y, int nWidth, int nHeight, IntPtr hSrcDC, int xSrc, int ySrc, int dwRop);

            /// <summary>
            /// The timer ticks every REFRESH_TIMEOUT ms once RefreshShade starts it; the refresh
            /// history starts filled with DateTime.MinValue. The slider's Dispose removes the style
            /// handler added here.
            /// </summary>
            public ShadowControl(Control parent, Slider slider)
            {
                m_parent = parent;
                m_slider = slider;
                // UserPaint with AllPaintingInWmPaint puts all drawing in the paint message,
                // handled by OnPaint.
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
                m_afterRefreshTimer = new System.Windows.Forms.Timer();
                m_afterRefreshTimer.Interval = REFRESH_TIMEOUT;
                m_afterRefreshTimer.Tick += new EventHandler(m_refreshTimer_Tick);
                zeroRefreshTimes();
                UserLookAndFeel.Default.StyleChanged += new EventHandler(HandleStyleChanged);
            }

            public void HandleStyleChanged(object sender, EventArgs e)
            {
                m_opaqueShadeFilled = false;
            }

            protected override void OnSystemColorsChanged(EventArgs e)
            {
                m_opaqueShadeFilled = false;

                base.OnSystemColorsChanged(e);
            }

            /// <summary>
            /// Side strips are SHADE_WIDTH wide and as tall as the panel; top and bottom strips
            /// span the whole shadow width. setSize calls this after resizing the shadow, so Width
            /// is already current.
            /// </summary>
            public void RecreateShadowBitmaps()
            {
                m_leftShadeArea = new Bitmap(SHADE_WIDTH, m_slider.clientHeight);
                m_rightShadeArea = new Bitmap(SHADE_WIDTH, m_slider.clientHeight);
                m_topShadeArea = new Bitmap(Width, SHADE_WIDTH);
                m_bottomShadeArea = new Bitmap(Width, SHADE_WIDTH);
                m_opaqueShadeFilled = false;
            }

            /// <summary>
            /// The gradients run from fully transparent black to alpha 60, with alpha 50 at the
            /// corner centers.
            /// </summary>
            private readonly Color ShadeColorLight = Color.FromArgb(0, Color.Black);
            private readonly Color ShadeColorDark = Color.FromArgb(60, Color.Black);
            private readonly Color ShadeColorDarkCorner = Color.FromArgb(50, Color.Black);

            public void FillShadeArea()
            {
                fillShadeArea(false);
            }

            /// <summary>
            /// Fills all four strips; useSolidColor chooses the flat background over a copy of the
            /// parent.
            /// </summary>
            private void fillShadeArea(bool useSolidColor)
            {
                fillLeftShade(useSolidColor);
                fillRightShade(useSolidColor);
                fillTopShade(useSolidColor);
                fillBottomShade(useSolidColor);
            }

            /// <summary>
            /// The left strip starts SHADE_WIDTH below the shadow's top and is as tall as the
            /// panel; its gradient runs from transparent at the outer edge to dark next to the
            /// panel, with the gradient rectangle starting one pixel left of the strip.
            /// </summary>
            private void fillLeftShade(bool useSolidColor)
            {
                Point from = new Point(Left, Top + SHADE_WIDTH);
                Size size = new Size(SHADE_WIDTH, m_slider.clientHeight);

                var graph = fillBackground(useSolidColor, m_leftShadeArea, from, size);
                var shadedec = new Rectangle(-1, 0, size.Width + 1, size.Height);
                LinearGradientBrush lgbleft = new System.Drawing.Drawing2D.LinearGradientBrush(shadedec, ShadeColorLight, ShadeColorDark, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                graph.FillRectangle(lgbleft, 0, 0, size.Width, size.Height);
                graph.Dispose();
            }

            /// <summary>
            /// The right strip mirrors the left: dark next to the panel, fading outward.
            /// </summary>
            private void fillRightShade(bool useSolidColor)
            {
                Point from = new Point(Right - SHADE_WIDTH, Top + SHADE_WIDTH);
                Size size = new Size(SHADE_WIDTH, m_slider.clientHeight);

                var graph = fillBackground(useSolidColor, m_rightShadeArea, from, size);
                var shadedec = new Rectangle(0, 0, size.Width, size.Height);
                LinearGradientBrush lgbright = new System.Drawing.Drawing2D.LinearGradientBrush(shadedec, ShadeColorDark, ShadeColorLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                graph.FillRectangle(lgbright, shadedec);
                graph.Dispose();
            }

            /// <summary>
            /// The top strip spans the full width. The middle, between the two corner squares,
            /// fades vertically from transparent to dark toward the panel; each SHADE_WIDTH corner
            /// square uses a radial brush on a 16×16 ellipse centered near the panel's corner, dark
            /// in the center and transparent at the rim.
            /// </summary>
            private void fillTopShade(bool useSolidColor)
            {
                Point from = new Point(Left, Top);
                Size size = new Size(Width, SHADE_WIDTH);

                var graph = fillBackground(useSolidColor, m_topShadeArea, from, size);
                var shadedec = new Rectangle(SHADE_WIDTH - 1, -1, size.Width, size.Height + 1);
                LinearGradientBrush lgbtop = new System.Drawing.Drawing2D.LinearGradientBrush(shadedec, ShadeColorLight, ShadeColorDark, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                graph.FillRectangle(lgbtop, SHADE_WIDTH, 0, size.Width - 2 * SHADE_WIDTH, size.Height);
                System.Drawing.Drawing2D.GraphicsPath p1 = new System.Drawing.Drawing2D.GraphicsPath();
                p1.AddEllipse(-1, -1, SHADE_WIDTH * 2, SHADE_WIDTH * 2);
                System.Drawing.Drawing2D.PathGradientBrush topleft = new System.Drawing.Drawing2D.PathGradientBrush(p1);
                topleft.CenterColor = ShadeColorDarkCorner;
                topleft.SurroundColors = new Color[] { ShadeColorLight };
                graph.FillRectangle(topleft, 0, 0, SHADE_WIDTH, SHADE_WIDTH);
                p1 = new System.Drawing.Drawing2D.GraphicsPath();
                p1.AddEllipse(size.Width - SHADE_WIDTH * 2, -1, SHADE_WIDTH * 2, SHADE_WIDTH * 2);
                topleft = new System.Drawing.Drawing2D.PathGradientBrush(p1);
                topleft.CenterColor = ShadeColorDarkCorner;
                topleft.SurroundColors = new Color[] { ShadeColorLight };
                graph.FillRectangle(topleft, size.Width - SHADE_WIDTH, 0, SHADE_WIDTH, SHADE_WIDTH);
                graph.Dispose();
            }

            /// <summary>
            /// The bottom strip mirrors the top: it starts just below the panel, fades from dark at
            /// the panel edge outward, and has radial corners at both ends.
            /// </summary>
            private void fillBottomShade(bool useSolidColor)
            {
                Point from = new Point(Left, Top + SHADE_WIDTH + m_slider.clientHeight);
                Size size = new Size(Width, SHADE_WIDTH);

                var graph = fillBackground(useSolidColor, m_bottomShadeArea, from, size);
                var shadedec = new Rectangle(SHADE_WIDTH, 0, size.Width - 2 * SHADE_WIDTH, size.Height);
                LinearGradientBrush lgbbottom = new System.Drawing.Drawing2D.LinearGradientBrush(shadedec, ShadeColorDark, ShadeColorLight, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                graph.FillRectangle(lgbbottom, shadedec);
                System.Drawing.Drawing2D.GraphicsPath p1 = new System.Drawing.Drawing2D.GraphicsPath();
                p1.AddEllipse(-1, size.Height - SHADE_WIDTH * 2, SHADE_WIDTH * 2, SHADE_WIDTH * 2);
                System.Drawing.Drawing2D.PathGradientBrush bottomleft = new System.Drawing.Drawing2D.PathGradientBrush(p1);
                bottomleft.CenterColor = ShadeColorDarkCorner;
                bottomleft.SurroundColors = new Color[] { ShadeColorLight };
                graph.FillRectangle(bottomleft, 0, size.Height - SHADE_WIDTH, SHADE_WIDTH, SHADE_WIDTH);
                p1 = new System.Drawing.Drawing2D.GraphicsPath();
                p1.AddEllipse(size.Width - SHADE_WIDTH * 2, size.Height - SHADE_WIDTH * 2, SHADE_WIDTH * 2, SHADE_WIDTH * 2);
                bottomleft = new System.Drawing.Drawing2D.PathGradientBrush(p1);
                bottomleft.CenterColor = ShadeColorDarkCorner;
                bottomleft.SurroundColors = new Color[] { ShadeColorLight };
                graph.FillRectangle(bottomleft, size.Width - SHADE_WIDTH, size.Height - SHADE_WIDTH, SHADE_WIDTH, SHADE_WIDTH);
                graph.Dispose();
            }

            /// <summary>
            /// Either way the result is a Graphics on the strip bitmap; the caller draws the
            /// gradient on it and disposes it.
            /// </summary>
            private Graphics fillBackground(bool useSolidColor, Bitmap shadeArea, Point from, Size size)
            {
                if (!useSolidColor)
                {
                    return captureParent(shadeArea, from, size);
                }
                else
                {
                    return fillWithSolidColor(shadeArea, size);
                }
            }

            private Graphics fillWithSolidColor(Bitmap shadeArea, Size size)
            {
                SolidBrush solid = new SolidBrush(getBackColor());
                Graphics graph = Graphics.FromImage(shadeArea);
                graph.FillRectangle(solid, 0, 0, size.Width, size.Height);
                return graph;
            }

            /// <summary>
            /// Copies the parent's pixels at from, in parent client coordinates, into the bitmap.
            /// Each device context is released in finally, and only if it was obtained. Callers
            /// capture while the shadow is hidden.
            /// </summary>
            private Graphics captureParent(Bitmap shadeArea, Point from, Size size)
            {
                Graphics graph = Graphics.FromImage(shadeArea);
                using (Graphics parentGraphics = m_parent.CreateGraphics())
                {
                    IntPtr destDeviceContext = IntPtr.Zero;
                    IntPtr srcDeviceContext = IntPtr.Zero;
                    try
                    {
                        destDeviceContext = graph.GetHdc();
                        srcDeviceContext = parentGraphics.GetHdc();
                        // 0x00CC0020 is the GDI SRCCOPY raster operation, a plain copy of source
                        // pixels.
                        int bitBltSrcCopy = 0x00CC0020;
                        BitBlt(destDeviceContext, 0, 0, size.Width, size.Height, srcDeviceContext, from.X, from.Y, bitBltSrcCopy);
                    }
                    finally
                    {
                        if (destDeviceContext != IntPtr.Zero)
                            graph.ReleaseHdc();
                        if (srcDeviceContext != IntPtr.Zero)
                            parentGraphics.ReleaseHdc();
                    }
                }
                return graph;
            }

            /// <summary>
            /// RefreshShade counts a refresh as part of a burst when adjacent recorded refreshes
            /// are at most 200 ms apart.
            /// </summary>
            private const int REFRESH_THRESHOLD = 5;
            private const int REFRESH_THRESHOLD_TIME = 200;

            /// <summary>
            /// Quiet period, in ms, the timer waits before recapturing the parent.
            /// </summary>
            private const int REFRESH_TIMEOUT = 250;

            /// <summary>
            /// Refresh timestamps with the newest in slot 0, kept at REFRESH_THRESHOLD entries by
            /// zeroRefreshTimes and updateRefreshTimes.
            /// </summary>
            private List<DateTime> m_refreshTimes = new List<DateTime>(REFRESH_THRESHOLD);
            /// <summary>
            /// Set by each burst refresh and cleared by each timer tick.
            /// </summary>
            private bool m_continuousRefresh;
            private System.Windows.Forms.Timer m_afterRefreshTimer;

            /// <summary>
            /// A tick that finds no burst refresh since the previous tick ends the burst: the timer
            /// stops, the history is reset and the parent is recaptured. Otherwise the flag is
            /// cleared and the timer waits another 250 ms.
            /// </summary>
            private void m_refreshTimer_Tick(object sender, EventArgs e)
            {
               if (!m_continuousRefresh)
               {
                   m_afterRefreshTimer.Stop();
                   zeroRefreshTimes();
                   updateTransparentShade();
               }
               m_continuousRefresh = false;
            }

            private void zeroRefreshTimes()
            {
                m_refreshTimes.Clear();
                for (int i = 0; i < REFRESH_THRESHOLD; ++i)
                {
                    m_refreshTimes.Add(DateTime.MinValue);
                }
            }

            /// <summary>
            /// Each slot is copied from the one before it, in ascending order, and then the current
            /// time is written to slot 0.
            /// </summary>
            private void updateRefreshTimes()
            {
                for (int i = 1; i < REFRESH_THRESHOLD; ++i)
                {
                    m_refreshTimes[i] = m_refreshTimes[i - 1];
                }
                m_refreshTimes[0] = DateTime.Now;
            }

            /// <summary>
            /// Compares adjacent slots, converting 200 ms to ticks at 10,000 per ms, which is
            /// 2,000,000. Slot 0 at t and slot 1 at t − 150 ms pass; a 300 ms gap returns false. A
            /// real time next to DateTime.MinValue is a gap far beyond the limit.
            /// </summary>
            private bool isContinuousRefresh()
            {
                for (int i = 1; i < REFRESH_THRESHOLD; ++i)
                {
                    DateTime newerTime = m_refreshTimes[i - 1];
                    if (newerTime.Ticks > m_refreshTimes[i].Ticks + REFRESH_THRESHOLD_TIME * 10000)
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Hides the shadow and pumps pending messages so the parent repaints the uncovered
            /// area, with the flag keeping paint-triggered refreshes from nesting. Since DoEvents
            /// can run any handler, disposal of either control and loss of the parent's handle are
            /// checked afterwards. The strips are recaptured, and the shadow is shown again only if
            /// the panel is still visible.
            /// </summary>
            private void updateTransparentShade()
            {
                m_opaqueShadeFilled = false;
                this.Visible = false;
                m_updatingTransparentShade = true;
                Application.DoEvents();
                m_updatingTransparentShade = false;

                if (this.IsDisposed || m_parent.IsDisposed || !m_parent.Created)
                {
                    return;
                }

                FillShadeArea();
                
                if (!m_slider.Visible)
                {
                    return;
                }

                this.Visible = true;
            }

            /// <summary>
            /// Draws the flat shade once and repaints; further calls do nothing until the flag is
            /// cleared.
            /// </summary>
            private void updateOpaqueShade()
            {
                if (m_opaqueShadeFilled)
                {
                    return;
                }

                fillShadeArea(true);
                m_opaqueShadeFilled = true;
                Invalidate();
            }

            /// <summary>
            /// Returns at once when hidden, in the middle of a transparent update, or disposed.
            /// While the panel is dragged, or with one specific skin under the WindowsXP style, the
            /// flat shade is used. Otherwise the call is timed: after a parent resize or in a burst
            /// the flat shade is drawn once and the quiet-period timer started, which recaptures
            /// later; an isolated refresh recaptures at once.
            /// </summary>
            public void RefreshShade()
            {
                if (!this.Visible)
                {
                    return;
                }

                if (m_updatingTransparentShade)
                {
                    return;
                }

                if(this.IsDisposed || m_parent.IsDisposed || !m_parent.Created)
                {
                    return;
                }

                bool forceOpaqueShade = UserLookAndFeel.Default.ActiveStyle == ActiveLookAndFeelStyle.WindowsXP
                    && UserLookAndFeel.Default.ActiveSkinName == "Valentine";

                if (m_slider.m_mooving || forceOpaqueShade)
                {
                    updateOpaqueShade();
                    return;
                }

                updateRefreshTimes();
                if (m_slider.m_parentResizing || isContinuousRefresh())
                {
                    // The resize flag is consumed here, so only the first refresh after each
                    // parent resize event is forced into the burst path.
                    m_slider.m_parentResizing = false;

                    m_continuousRefresh = true;
                    // While the timer runs, further burst refreshes only mark the burst as
                    // ongoing; the flat shade was drawn when the timer started.
                    if (!m_afterRefreshTimer.Enabled)
                    {
                        updateOpaqueShade();
                        m_afterRefreshTimer.Start();
                    }
                }
                else
                {
                    updateTransparentShade();
                }
            }

            /// <summary>
            /// Tests the control's whole area through the private overload.
            /// </summary>
            public bool IntersectsWithSlider(Control invalidatedControl)
            {
                Rectangle rect = new Rectangle(0, 0, invalidatedControl.Width, invalidatedControl.Height);
                return intersectsWithSlider(invalidatedControl, rect);
            }

            /// <summary>
            /// Works in screen coordinates, so a control anywhere in the parent tree can be
            /// compared with the shadow, whose bounds include the panel. The invalidated rectangle
            /// is widened by 1 pixel on each side, so touching edges count. A zero-height shadow,
            /// as before the first setSize, never intersects.
            /// </summary>
            private bool intersectsWithSlider(Control invalidatedControl, Rectangle invalidatedRect)
            {
                if (this.IsDisposed || invalidatedControl.IsDisposed)
                {
                    return false;
                }

                if (this.Height == 0)
                {
                    return false;
                }

                Point invalidatedLocation = invalidatedControl.PointToScreen(invalidatedRect.Location);
                invalidatedRect.Location = invalidatedLocation;
                invalidatedRect.Inflate(1, 1);

                Point sliderLocationOnScreen = this.PointToScreen(new Point(0, 0));
                Rectangle sliderRectangle = new Rectangle(sliderLocationOnScreen, this.Size);

                return invalidatedRect.IntersectsWith(sliderRectangle);
            }

            /// <summary>
            /// Hooked on the parent and its descendants; a paint whose clip rectangle touches the
            /// shadow queues RefreshShade with BeginInvoke, so it runs from the message queue after
            /// this paint handler returns rather than inside it.
            /// </summary>
            public void Parent_Paint(object sender, PaintEventArgs e)
            {
                if (!intersectsWithSlider((Control)sender, e.ClipRectangle))
                {
                    return;
                }

                BeginInvoke(new Action(RefreshShade));
            }

            /// <summary>
            /// Strips go at fixed offsets: the sides start SHADE_WIDTH down, and the right and
            /// bottom strips sit at the far edges.
            /// </summary>
            private void paint(Graphics g)
            {
                if (m_leftShadeArea != null)
                {
                    g.DrawImage(m_leftShadeArea, 0, SHADE_WIDTH);
                }
                if (m_rightShadeArea != null)
                {
                    g.DrawImage(m_rightShadeArea, Width - SHADE_WIDTH, SHADE_WIDTH);
                }
                if (m_topShadeArea != null)
                {
                    g.DrawImage(m_topShadeArea, 0, 0);
                }
                if (m_bottomShadeArea != null)
                {
                    g.DrawImage(m_bottomShadeArea, 0, Height - SHADE_WIDTH);
                }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                paint(e.Graphics);
            }
        }

        /// <summary>
        /// Implemented by clients that need the panel or its lifecycle. The constructor sets
        /// Slider; each callback runs before the matching public event, and OnClosing returning
        /// false cancels the close before Closing is raised.
        /// </summary>
        public interface ISliderClient
        {
            Slider Slider { get; set; }

            void OnOpening();

            void OnOpened();

            bool OnClosing();

            void OnClosed();
        }

        
        /// <summary>
        /// Placement per axis: below 0 means leave the position as it is, 0 to 1 is the fraction of
        /// free space left of or above the panel, and above 1 means anchored to the right or bottom
        /// edge.
        /// </summary>
        private struct LocationFactor
        {
            public float X;
            public float Y;
        }
    }
}
