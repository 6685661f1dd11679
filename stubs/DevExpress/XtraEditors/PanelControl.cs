// Stand-in for DevExpress: a panel (a WinForms Panel) with the suite's border styles and appearance.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class PanelControl : Panel, ISupportLookAndFeel, ISupportInitialize
    {
        BorderStyles borderStyle = BorderStyles.Default;

        public PanelControl()
        {
            LookAndFeel = new UserLookAndFeel(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Appearance.Changed += (s, e) =>
            {
                if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
                if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
                if (Appearance.Options.UseFont) Font = Appearance.Font;
                Invalidate();
            };
        }

        public UserLookAndFeel LookAndFeel { get; }
        public bool IgnoreChildren => false;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public new BorderStyles BorderStyle { get => borderStyle; set { borderStyle = value; Invalidate(); } }
        public Image ContentImage { get => BackgroundImage; set => BackgroundImage = value; }
        public bool UseDisabledStatePainter { get; set; } = true;

        /// <summary>Whether the panel draws no border.</summary>
        protected virtual bool IsDrawNoBorder => borderStyle == BorderStyles.NoBorder;
        protected virtual int BorderWidth => IsDrawNoBorder ? 0 : 1;

        public override Rectangle DisplayRectangle
        {
            get
            {
                var r = base.DisplayRectangle;
                int b = BorderWidth;
                return new Rectangle(r.X + b, r.Y + b, r.Width - 2 * b, r.Height - 2 * b);
            }
        }

        /// <summary>
        /// Every border style but NoBorder gives the same flat one-pixel line here, in the
        /// appearance's border color or ControlDark; DevExpress draws each style (Simple, Style3D,
        /// HotFlat and so on) its own way.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (BorderWidth > 0)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Appearance.Options.UseBorderColor ? Appearance.BorderColor : SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
