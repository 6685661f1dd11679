/*
 * A panel that paints a caption and a one-pixel border, and colours itself from the title-bar
 * theme element of its BarManager's first dock window. SetNewStyle chooses the selected or normal
 * back and fore colours of that element according to HeaderFocused. It runs when Manager or
 * HeaderFocused changes, and on each paint until Styled becomes true. The caption comes from the
 * Text and Font of a Label object, which Header_Paint draws by hand.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Objects;
using Quest.Compare.General.Sys;

namespace Quest.Compare.General.UI
{
	/// <summary>
	///エ Summary description for TitleBarHeader.
	/// </summary>
	public class TitleBarHeader : System.Windows.Forms.Panel
	{
        private DevExpress.XtraBars.BarManager m_manager;
        private bool m_focused;
        private System.Windows.Forms.Label m_label;
        private bool m_Styled;

        public DevExpress.XtraBars.BarManager Manager
        {
            get { return m_manager; }
            set
            {
                // Assigning a manager restyles at once. A null manager leaves the current colours
                // as they are.
                m_manager = value;
                SetNewStyle();
            }
        }

        public System.Windows.Forms.Label Label
        {
            get
            {
                return m_label;
            }
            set
            {
                m_label = value;
            }
        } 

        public string HeaderText
        {
            get
            {
                return m_label.Text;
            }
            set
            {
                // Invalidate makes the new text appear, because the caption is drawn in OnPaint
                // rather than by the Label.
                m_label.Text = value;
                Invalidate();
            }
        }
        
        public bool HeaderFocused
        {
            get
            {
                return m_focused;
            }
            set
            {
                m_focused = value;
                // Switches between the selected and normal theme colours without waiting for a
                // paint.
                SetNewStyle();
            }
        }

        public bool Styled
        {
            get
            {
                return m_Styled;
            }
            set
            {
                m_Styled = value;
            }
        }

		public TitleBarHeader(DevExpress.XtraBars.BarManager manager)
			: base()
		{
			// Manager is assigned before m_label exists. This works because SetNewStyle only
			// changes colours.
			this.Manager = manager;

			m_label = new Label();
			Point pLabel = new Point(1, 3);

			if (manager == null)
				return;

			// The constructor sets only the normal BackColor. ForeColor and the focused colours
			// come from SetNewStyle.
			TitleBarEl title = getTitleBar();
			if(title != null)
				this.BackColor = title.BackColor;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Styled becomes true only when a title bar element is found. Without a manager or
			// dock window, SetNewStyle is retried on every paint.
			if (!Styled)
				SetNewStyle();

			Header_Paint(e);
		}

		public virtual void Header_Paint(PaintEventArgs e)
		{
			Rectangle r = new Rectangle(this.Location, this.Size);

            // The border lines run along the top, left, right and bottom edges. The right and
            // bottom lines are placed one pixel in so they stay inside Size.
            Pen _Pen = new Pen(Color.FromArgb(172, 168, 153));

			Point point1 = new Point(r.X, r.Y);
			Point point2 = new Point(r.Right, r.Y);
			e.Graphics.DrawLine( _Pen, point1, point2);

			point1 = new Point(r.X, r.Y);
			point2 = new Point(r.X, r.Bottom - 1);
			e.Graphics.DrawLine(_Pen, point1, point2);

			point1 = new Point(r.Right - 1, r.Y);
			point2 = new Point(r.Right - 1, r.Bottom - 1);
			e.Graphics.DrawLine(_Pen, point1, point2);
            
            _Pen = new Pen(Color.FromArgb(172, 168, 153));
			point1 = new Point(r.X, r.Bottom - 1);
			point2 = new Point(r.Right, r.Bottom - 1);
			e.Graphics.DrawLine(_Pen, point1, point2);

			// The caption is drawn at (1, 3) in ForeColor, which SetNewStyle takes from the theme.
			e.Graphics.DrawString(m_label.Text, m_label.Font, new SolidBrush(this.ForeColor), 1, 3);
		}

		private void InitializeComponent()
		{
		}
                
        #region Methods
        public virtual void SetNewStyle()
        {
            TitleBarEl el = getTitleBar();
            if (el == null)
                return;

            if(HeaderFocused)
            {
                this.BackColor = el.SelectedBackColor;
                this.ForeColor = el.SelectedForeColor;
            }
            else
            {
                this.BackColor = el.BackColor;
                this.ForeColor = el.ForeColor;
            } 

            // Marks the header as styled so that OnPaint stops calling SetNewStyle.
            Styled = true;
        }

		protected virtual TitleBarEl getTitleBar()
		{
			// No manager or no dock windows gives null, and callers then leave the colours
			// unchanged.
			if (m_manager == null || m_manager.DockWindows.Count == 0)
				return null;
				
			// Only the first dock window's title bar is used, cast to TitleBarEl.
			return (TitleBarEl)ThemeHelper.Instance.GetTitleBar(m_manager.DockWindows[0]);
		}
		#endregion
	}
}
