// Stand-in for DevExpress: a panel with a caption bar at the top.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class GroupControl : PanelControl
    {
        bool showCaption = true;

        public GroupControl()
        {
            AppearanceCaption.Changed += (s, e) => Invalidate();
        }

        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public bool ShowCaption { get => showCaption; set { showCaption = value; PerformLayout(); Invalidate(); } }
        /// <summary>
        /// This is stored but not used, so the caption is always painted at the top here, while the
        /// library places the caption by this setting.
        /// </summary>
        public Locations CaptionLocation { get; set; }
        public Image CaptionImage { get; set; }

        [System.ComponentModel.Browsable(true)]
        public override string Text { get => base.Text; set { base.Text = value; Invalidate(); } }

        protected int CaptionHeight => showCaption ? AppearanceCaption.Font.Height + 6 : 0;

        public override Rectangle DisplayRectangle
        {
            get
            {
                var r = base.DisplayRectangle;
                int h = CaptionHeight;
                return new Rectangle(r.X, r.Y + h, r.Width, r.Height - h);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!showCaption) return;
            var r = new Rectangle(0, 0, Width, CaptionHeight);
            using (var b = new SolidBrush(AppearanceCaption.Options.UseBackColor ? AppearanceCaption.BackColor : SystemColors.ControlLight))
                e.Graphics.FillRectangle(b, r);
            int x = 4;
            var img = CaptionImage;
            if (img != null) { e.Graphics.DrawImage(img, x, (r.Height - img.Height) / 2, img.Width, img.Height); x += img.Width + 4; }
            TextRenderer.DrawText(e.Graphics, Text, AppearanceCaption.Font, new Rectangle(x, 0, Width - x, r.Height),
                AppearanceCaption.Options.UseForeColor ? AppearanceCaption.ForeColor : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
