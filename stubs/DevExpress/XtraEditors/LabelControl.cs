// Stand-in for DevExpress: a label that paints its text with its appearance (alignment, wrapping), and
// sizes itself to the text unless AutoSizeMode is None.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class LabelControl : BaseStyleControl
    {
        LabelAutoSizeMode autoSizeMode = LabelAutoSizeMode.Default;

        public LabelControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Selectable, false);
            BackColor = Color.Transparent;
            TabStop = false;
        }

        public LabelAutoSizeMode AutoSizeMode { get => autoSizeMode; set { autoSizeMode = value; AdjustSize(); } }
        public override bool AutoSize { get => autoSizeMode != LabelAutoSizeMode.None; set => AutoSizeMode = value ? LabelAutoSizeMode.Default : LabelAutoSizeMode.None; }
        /// <summary>
        /// This stub ignores LineOrientation and LineLocation and always draws a horizontal line
        /// through the middle, while the library uses them to place the line.
        /// </summary>
        public LabelLineOrientation LineOrientation { get; set; }
        public LineLocation LineLocation { get; set; }
        public bool LineVisible { get; set; }
        public Image Image { get => Appearance.Image; set => Appearance.Image = value; }
        public ImageList ImageList { get; set; }
        public int ImageIndex { get; set; } = -1;
        /// <summary>
        /// This is not applied here, so an image is always drawn left of the text, while the
        /// library places the image by this setting.
        /// </summary>
        public ImageAlignToText ImageAlignToText { get; set; }
        /// <summary>
        /// This is only stored, so text is always drawn as plain text here, whereas the library
        /// parses HTML-like tags when this is true.
        /// </summary>
        public bool AllowHtmlString { get; set; }
        public bool UseMnemonic { get; set; } = true;
        public bool AutoEllipsis { get; set; }

        /// <summary>Where the text lies.</summary>
        protected ViewInfo.LabelControlViewInfo ViewInfo => new ViewInfo.LabelControlViewInfo(this);

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); AdjustSize(); Invalidate(); }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); AdjustSize(); }
        protected override void OnAppearanceChanged() { base.OnAppearanceChanged(); AdjustSize(); }

        public override Size GetPreferredSize(Size proposedSize)
        {
            int width = autoSizeMode == LabelAutoSizeMode.Vertical ? Width : int.MaxValue;
            var s = TextRenderer.MeasureText(Text ?? "", Font, new Size(width, int.MaxValue), Flags());
            var img = Image;
            return new Size(s.Width + (img?.Width ?? 0) + Padding.Horizontal, Math.Max(s.Height, img?.Height ?? 0) + Padding.Vertical);
        }

        void AdjustSize()
        {
            if (autoSizeMode == LabelAutoSizeMode.None) return;
            var s = GetPreferredSize(Size.Empty);
            if (autoSizeMode == LabelAutoSizeMode.Vertical) Height = s.Height;
            else Size = s;
        }

        TextFormatFlags Flags()
        {
            var o = Appearance.TextOptions;
            var f = TextFormatFlags.NoPadding;
            if (o.WordWrap == WordWrap.Wrap || autoSizeMode == LabelAutoSizeMode.Vertical) f |= TextFormatFlags.WordBreak;
            if (o.HAlignment == HorzAlignment.Center) f |= TextFormatFlags.HorizontalCenter;
            else if (o.HAlignment == HorzAlignment.Far) f |= TextFormatFlags.Right;
            if (o.VAlignment == VertAlignment.Center) f |= TextFormatFlags.VerticalCenter;
            else if (o.VAlignment == VertAlignment.Bottom) f |= TextFormatFlags.Bottom;
            if (o.Trimming == Trimming.EllipsisCharacter || o.Trimming == Trimming.EllipsisWord || AutoEllipsis) f |= TextFormatFlags.EndEllipsis;
            if (!UseMnemonic) f |= TextFormatFlags.NoPrefix;
            return f;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var r = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical);
            var img = Appearance.GetImage() ?? (ImageList != null && ImageIndex >= 0 && ImageIndex < ImageList.Images.Count ? ImageList.Images[ImageIndex] : null);
            if (img != null)
            {
                e.Graphics.DrawImage(img, r.X, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height);
                r.X += img.Width + 2; r.Width -= img.Width + 2;
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, r, Enabled ? ForeColor : SystemColors.GrayText, Flags());
            if (LineVisible)
                using (var pen = new Pen(SystemColors.ControlDark))
                    e.Graphics.DrawLine(pen, r.X, Height / 2, Width, Height / 2);
        }
    }
}
