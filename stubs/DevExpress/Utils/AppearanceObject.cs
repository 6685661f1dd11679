// Stand-in for DevExpress: colours, font, image and text options of a control or a part of one.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    public class AppearanceObject : IDisposable
    {
        static Font defaultFont = SystemFonts.DefaultFont;
        Color backColor = Color.Empty, backColor2 = Color.Empty, foreColor = Color.Empty, borderColor = Color.Empty;
        Font font;
        Image image;

        public AppearanceObject() { Options = CreateOptions(); }
        public AppearanceObject(AppearanceObject parent) : this() { ParentAppearance = parent; }

        protected virtual AppearanceOptions CreateOptions() => new AppearanceOptions();

        public static Font DefaultFont { get => defaultFont; set => defaultFont = value ?? SystemFonts.DefaultFont; }
        public AppearanceObject ParentAppearance { get; set; }
        public AppearanceOptions Options { get; }
        public TextOptions TextOptions { get; } = new TextOptions();
        public event EventHandler Changed;

        public Color BackColor { get => backColor; set { backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); } }
        public Color BackColor2 { get => backColor2; set { backColor2 = value; OnChanged(); } }
        public Color ForeColor { get => foreColor; set { foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); } }
        public Color BorderColor { get => borderColor; set { borderColor = value; Options.UseBorderColor = !value.IsEmpty; OnChanged(); } }
        public Font Font { get => font ?? ParentAppearance?.Font ?? DefaultFont; set { font = value; Options.UseFont = value != null; OnChanged(); } }
        public Image Image { get => image; set { image = value; Options.UseImage = value != null; OnChanged(); } }
        public LinearGradientMode GradientMode { get; set; }
        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleCenter;
        public System.Windows.Forms.ImageList ImageList { get; set; }
        public int ImageIndex { get; set; } = -1;
        /// <summary>Image, else the image of ImageList at ImageIndex.</summary>
        public Image GetImage() => image ?? (ImageList != null && ImageIndex >= 0 && ImageIndex < ImageList.Images.Count ? ImageList.Images[ImageIndex] : null);
        public int FontHeight => Font.Height;

        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        public virtual void Assign(AppearanceObject a)
        {
            if (a == null) return;
            backColor = a.backColor; backColor2 = a.backColor2; foreColor = a.foreColor; borderColor = a.borderColor;
            font = a.font; image = a.image; GradientMode = a.GradientMode;
            Options.Assign(a.Options); TextOptions.Assign(a.TextOptions);
            OnChanged();
        }

        public void Reset()
        {
            backColor = backColor2 = foreColor = borderColor = Color.Empty; font = null; image = null;
            Options.Assign(new AppearanceOptions()); TextOptions.Assign(new TextOptions());
            OnChanged();
        }

        public Font GetFont() => Font;
        public Color GetBackColor() => backColor.IsEmpty ? ParentAppearance?.GetBackColor() ?? SystemColors.Window : backColor;
        public Color GetForeColor() => foreColor.IsEmpty ? ParentAppearance?.GetForeColor() ?? SystemColors.WindowText : foreColor;
        public StringFormat GetStringFormat() => TextOptions.GetStringFormat();
        public StringFormat GetStringFormat(TextOptions options) => (options ?? TextOptions).GetStringFormat();
        public Brush GetForeBrush(GraphicsCache cache) => cache != null ? cache.GetSolidBrush(GetForeColor()) : new SolidBrush(GetForeColor());
        public Pen GetForePen(GraphicsCache cache) => cache != null ? cache.GetPen(GetForeColor()) : new Pen(GetForeColor());
        public Brush GetBackBrush(GraphicsCache cache) => cache != null ? cache.GetSolidBrush(GetBackColor()) : new SolidBrush(GetBackColor());
        public Brush GetBackBrush(GraphicsCache cache, Rectangle r) =>
            backColor2.IsEmpty || r.Width <= 0 || r.Height <= 0 ? GetBackBrush(cache) : new LinearGradientBrush(r, GetBackColor(), backColor2, GradientMode);

        public void DrawBackground(GraphicsCache cache, Rectangle r) => cache.Graphics.FillRectangle(GetBackBrush(cache, r), r);
        public void DrawBackground(Graphics graphics, GraphicsCache cache, Rectangle r) => graphics.FillRectangle(GetBackBrush(cache, r), r);
        public void DrawString(GraphicsCache cache, string s, Rectangle r) => DrawString(cache, s, r, GetForeBrush(cache));
        public void DrawString(GraphicsCache cache, string s, Rectangle r, Brush brush) =>
            cache.Graphics.DrawString(s, Font, brush, r, GetStringFormat());
        public void DrawString(GraphicsCache cache, string s, Rectangle r, StringFormat format) =>
            cache.Graphics.DrawString(s, Font, GetForeBrush(cache), r, format);
        public SizeF CalcTextSize(Graphics g, string s, int width) => g.MeasureString(s ?? "", Font, width, GetStringFormat());
        public SizeF CalcTextSize(GraphicsCache cache, string s, int width) => CalcTextSize(cache.Graphics, s, width);

        /// <summary>
        /// Dispose does nothing in this stub, whereas the library's AppearanceObject releases what
        /// it holds when disposed.
        /// </summary>
        public void Dispose() { }
    }
}
