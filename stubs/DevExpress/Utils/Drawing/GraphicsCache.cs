// Stand-in for DevExpress: a Graphics with cached brushes and pens for custom drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Drawing
{
    public class GraphicsCache : IDisposable
    {
        readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();
        readonly Dictionary<(Color, int), Pen> pens = new Dictionary<(Color, int), Pen>();

        public GraphicsCache(Graphics g) { Graphics = g; }
        public GraphicsCache(PaintEventArgs e) : this(e.Graphics) { PaintArgs = e; }

        public Graphics Graphics { get; set; }
        /// <summary>The drawing helper the cache draws through.</summary>
        public DevExpress.Utils.Paint.XPaint Paint { get; } = new DevExpress.Utils.Paint.XPaint();
        public PaintEventArgs PaintArgs { get; }

        public SolidBrush GetSolidBrush(Color c)
        {
            if (!brushes.TryGetValue(c, out var b)) brushes[c] = b = new SolidBrush(c);
            return b;
        }

        public Pen GetPen(Color c) => GetPen(c, 1);
        public Pen GetPen(Color c, int width)
        {
            if (!pens.TryGetValue((c, width), out var p)) pens[(c, width)] = p = new Pen(c, width);
            return p;
        }

        public void FillRectangle(Brush b, Rectangle r) => Graphics.FillRectangle(b, r);
        public void FillRectangle(Color c, Rectangle r) => Graphics.FillRectangle(GetSolidBrush(c), r);
        public void DrawRectangle(Pen p, Rectangle r) => Graphics.DrawRectangle(p, r);
        public void DrawString(string s, Font f, Brush b, Rectangle r, StringFormat sf) => Graphics.DrawString(s, f, b, r, sf);
        public void DrawImage(Image i, Rectangle r) => Graphics.DrawImage(i, r);
        public SizeF CalcTextSize(string s, Font f, StringFormat sf, int width) => Graphics.MeasureString(s, f, width, sf);

        public void Dispose()
        {
            foreach (var b in brushes.Values) b.Dispose();
            foreach (var p in pens.Values) p.Dispose();
            brushes.Clear(); pens.Clear();
        }
    }
}
