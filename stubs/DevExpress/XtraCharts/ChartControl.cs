// Stand-in for DevExpress: the chart control. It keeps its series, diagram, titles and options and
// draws a plain chart of the series' points (bars, lines, points or pie slices; numerical arguments
// lie by value within the X axis's range) with the titles (text in <b> and <i> tags bold and
// italic); the point under the mouse is reported through ObjectHotTracked and ObjectSelected.
// Exports go through a printing system holding the chart's picture.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraCharts
{
    public class ChartControl : Control, ISupportInitialize, IPrintable, IChartContainer, IRangeControlClient
    {
        static readonly Color[] palette = { Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.Goldenrod, Color.MediumPurple, Color.Chocolate, Color.CadetBlue, Color.OliveDrab };
        readonly List<KeyValuePair<RectangleF, KeyValuePair<Series, SeriesPoint>>> hitAreas = new List<KeyValuePair<RectangleF, KeyValuePair<Series, SeriesPoint>>>();

        public ChartControl() { SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true); BackColor = Color.White; }

        public SeriesCollection Series { get; } = new SeriesCollection();
        public Series[] SeriesSerializable { get => Series.ToArray(); set { Series.Clear(); if (value != null) Series.AddRange(value); Invalidate(); } }
        public Series SeriesTemplate { get; } = new Series();
        public string SeriesDataMember { get; set; } = "";
        public object DataSource { get; set; }
        public Diagram Diagram { get; set; } = new XYDiagram();
        public ChartTitleCollection Titles { get; } = new ChartTitleCollection();
        public Legend Legend { get; } = new Legend();
        public ChartOptionsPrint OptionsPrint { get; } = new ChartOptionsPrint();
        /// <summary>
        /// The name is only stored; drawing always takes its colours from the fixed palette list,
        /// unlike DevExpress, where the named palette sets the series colours.
        /// </summary>
        public string PaletteName { get; set; } = "Default";
        public bool RefreshDataOnRepaint { get; set; } = true;
        public bool RuntimeHitTesting { get; set; } = true;
        public bool RuntimeSelection { get; set; }
        /// <summary>
        /// Always true in this stub, while DevExpress reports whether its printing library can be
        /// loaded.
        /// </summary>
        public bool IsPrintingAvailable => true;

        public event HotTrackEventHandler ObjectHotTracked;
        public event ClientRangeChangedEventHandler RangeChanged;
        public event HotTrackEventHandler ObjectSelected;
        public event QueryCursorEventHandler QueryCursor;
        public event ChartScrollEventHandler Scroll;
        public event ChartZoomEventHandler Zoom;

        /// <summary>
        /// Does nothing here, unlike DevExpress, which holds back updates until EndInit; this stub
        /// applies each property at once and only repaints on EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { Invalidate(); }
        /// <summary>
        /// Only repaints. Draw reads every series' data source again on each paint, so the current
        /// data always shows and RefreshDataOnRepaint is never read.
        /// </summary>
        public void RefreshData() { Invalidate(); }

        /// <summary>A new chart with the same series, diagram, titles and data source.</summary>
        public object Clone()
        {
            var c = new ChartControl { DataSource = DataSource, Diagram = Diagram, Size = Size, PaletteName = PaletteName, SeriesDataMember = SeriesDataMember };
            c.Series.AddRange(Series.ToArray());
            c.Titles.AddRange(Titles.ToArray());
            c.Legend.Visible = Legend.Visible;
            return c;
        }

        #region drawing
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics, ClientRectangle);
        }

        void Draw(Graphics g, Rectangle bounds)
        {
            hitAreas.Clear();
            g.Clear(BackColor);
            int top = bounds.Top + 4;
            foreach (ChartTitle t in Titles.Where(t => t.Visible && !string.IsNullOrEmpty(t.Text)))
            {
                Font f = t.Font ?? new Font(Font.FontFamily, 12f);
                // <b> and <i> make the text they enclose bold and italic; the title's parts are drawn in a row.
                var parts = new List<KeyValuePair<string, Font>>();
                FontStyle style = f.Style;
                foreach (string part in Regex.Split(t.Text, "(</?[bi]>)"))
                {
                    FontStyle tag = part.EndsWith("b>") ? FontStyle.Bold : FontStyle.Italic;
                    if (Regex.IsMatch(part, "^</?[bi]>$")) style = part[1] == '/' ? style & ~tag : style | tag;
                    else if (part.Length > 0) parts.Add(new KeyValuePair<string, Font>(part, new Font(f, style)));
                }
                var typographic = new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormatFlags.MeasureTrailingSpaces };
                float x = bounds.Left + (bounds.Width - parts.Sum(p => g.MeasureString(p.Key, p.Value, PointF.Empty, typographic).Width)) / 2;
                foreach (var p in parts)
                {
                    g.DrawString(p.Key, p.Value, Brushes.Black, x, top, typographic);
                    x += g.MeasureString(p.Key, p.Value, PointF.Empty, typographic).Width;
                }
                top += f.Height + 2;
            }
            var drawn = Series.Where(s => s.Visible).Select(s => new { Series = s, Points = s.GetDrawnPoints(DataSource).ToList() }).Where(x => x.Points.Count > 0).ToList();
            if (drawn.Count == 0) return;
            var plot = Rectangle.FromLTRB(bounds.Left + 40, top + 4, bounds.Right - (Legend.Visible ? 110 : 10), bounds.Bottom - 24);
            if (plot.Width < 10 || plot.Height < 10) return;
            // When the first drawn series is a pie, only that series is drawn and the others are
            // skipped, unlike DevExpress, which lays out one pie per series.
            if (drawn[0].Series.View is PieSeriesView) { DrawPie(g, plot, drawn[0].Series, drawn[0].Points); return; }
            var args = drawn.SelectMany(x => x.Points.Select(p => p.Argument)).Distinct().ToList();
            double max = Math.Max(0, drawn.SelectMany(x => x.Points).Select(p => p.Values.FirstOrDefault()).DefaultIfEmpty(0).Max());
            double min = Math.Min(0, drawn.SelectMany(x => x.Points).Select(p => p.Values.FirstOrDefault()).DefaultIfEmpty(0).Min());
            // Numerical arguments lie along the X axis by value, within the axis's range when one is set;
            // a Y range that is set bounds the values.
            var xy = Diagram as XYDiagram;
            // DateTime arguments are spaced like categories, and the axes' Logarithmic setting and
            // the diagram's Rotated setting are ignored, unlike DevExpress, which scales time
            // arguments by date and honours both settings.
            bool numeric = drawn.All(x => x.Series.ArgumentScaleType == ScaleType.Numerical && !(x.Series.View is BarSeriesView));
            double xMin = 0, xMax = 1;
            if (numeric)
            {
                var arguments = drawn.SelectMany(x => x.Points).Select(p => p.NumericalArgument).ToList();
                bool ranged = xy != null && !xy.AxisX.Range.Auto;
                xMin = ranged ? xy.AxisX.Range.MinValueInternal : arguments.Min();
                xMax = ranged ? xy.AxisX.Range.MaxValueInternal : arguments.Max();
                if (xMax - xMin < 1e-12) xMax = xMin + 1;
            }
            if (xy != null && !xy.AxisY.Range.Auto && xy.AxisY.Range.MinValue != null && xy.AxisY.Range.MaxValue != null)
            {
                min = Convert.ToDouble(xy.AxisY.Range.MinValue);
                max = Convert.ToDouble(xy.AxisY.Range.MaxValue);
            }
            if (max - min < 1e-12) max = min + 1;
            g.DrawRectangle(Pens.Gray, plot);
            float slot = plot.Width / (float)args.Count;
            Func<double, float> y = v => (float)(plot.Bottom - (v - min) / (max - min) * plot.Height);
            g.DrawString(max.ToString("G4"), Font, Brushes.Black, bounds.Left + 2, plot.Top);
            g.DrawString(min.ToString("G4"), Font, Brushes.Black, bounds.Left + 2, plot.Bottom - Font.Height);
            if (numeric)
            {
                g.DrawString(xMin.ToString("G6"), Font, Brushes.Black, plot.Left, plot.Bottom + 2);
                string last = xMax.ToString("G6");
                g.DrawString(last, Font, Brushes.Black, plot.Right - g.MeasureString(last, Font).Width, plot.Bottom + 2);
            }
            else
                for (int a = 0; a < args.Count; a += Math.Max(1, args.Count / 10)) g.DrawString(args[a], Font, Brushes.Black, plot.Left + a * slot, plot.Bottom + 2);
            for (int si = 0; si < drawn.Count; si++)
            {
                Series s = drawn[si].Series;
                Color color = s.View.Color.IsEmpty ? palette[si % palette.Length] : s.View.Color;
                var pts = new List<PointF>();
                foreach (SeriesPoint p in drawn[si].Points)
                {
                    int a = args.IndexOf(p.Argument);
                    double v = p.Values.FirstOrDefault();
                    RectangleF r;
                    if (s.View is BarSeriesView)
                    {
                        float w = slot / (drawn.Count + 1);
                        r = RectangleF.FromLTRB(plot.Left + a * slot + w * (si + 0.5f), Math.Min(y(v), y(0)), plot.Left + a * slot + w * (si + 1.5f), Math.Max(y(v), y(0)));
                        using (var b = new SolidBrush(color)) g.FillRectangle(b, r);
                    }
                    else
                    {
                        if (numeric && (p.NumericalArgument < xMin || p.NumericalArgument > xMax)) continue;
                        var c = numeric ? new PointF((float)(plot.Left + (p.NumericalArgument - xMin) / (xMax - xMin) * plot.Width), y(v))
                                        : new PointF(plot.Left + (a + 0.5f) * slot, y(v));
                        pts.Add(c);
                        r = new RectangleF(c.X - 4, c.Y - 4, 8, 8);
                        if (s.View.Kind == ViewType.Point || s.View.Kind == ViewType.Bubble) using (var b = new SolidBrush(color)) g.FillEllipse(b, r);
                    }
                    hitAreas.Add(new KeyValuePair<RectangleF, KeyValuePair<Series, SeriesPoint>>(r, new KeyValuePair<Series, SeriesPoint>(s, p)));
                }
                int thick = (s.View as LineSeriesView)?.LineStyle.Thickness ?? (s.View as SwiftPlotSeriesView)?.LineStyle.Thickness ?? 1;
                // Every view except bar, point and bubble, including area, spline and step views,
                // is drawn as straight lines between points with no fill, unlike DevExpress.
                if (pts.Count > 1 && s.View.Kind != ViewType.Point && s.View.Kind != ViewType.Bubble) using (var pen = new Pen(color, thick)) g.DrawLines(pen, pts.ToArray());
            }
            if (Legend.Visible) DrawLegend(g, new Point(plot.Right + 8, plot.Top), drawn.Select(x => x.Series.Name).ToList());
        }

        void DrawPie(Graphics g, Rectangle plot, Series s, List<SeriesPoint> points)
        {
            double total = points.Sum(p => Math.Abs(p.Values.FirstOrDefault()));
            if (total <= 0) return;
            int d = Math.Min(plot.Width, plot.Height);
            var r = new Rectangle(plot.Left + (plot.Width - d) / 2, plot.Top + (plot.Height - d) / 2, d, d);
            float start = 0;
            for (int i = 0; i < points.Count; i++)
            {
                float sweep = (float)(Math.Abs(points[i].Values.FirstOrDefault()) / total * 360);
                using (var b = new SolidBrush(palette[i % palette.Length])) g.FillPie(b, r, start, sweep);
                start += sweep;
            }
            if (Legend.Visible) DrawLegend(g, new Point(plot.Right + 8, plot.Top), points.Select(p => p.Argument).ToList());
        }

        void DrawLegend(Graphics g, Point at, List<string> names)
        {
            for (int i = 0; i < names.Count; i++)
            {
                // Marker colours come from the palette by position even when a series has its own
                // View.Color, so they can differ from the drawn series, unlike DevExpress, whose
                // legend uses the series colour.
                using (var b = new SolidBrush(palette[i % palette.Length])) g.FillRectangle(b, at.X, at.Y + i * 16 + 3, 10, 10);
                g.DrawString(names[i], Font, Brushes.Black, at.X + 14, at.Y + i * 16);
            }
        }
        #endregion

        #region hit testing
        KeyValuePair<Series, SeriesPoint>? HitAt(Point pt)
        {
            foreach (var h in hitAreas) if (h.Key.Contains(pt)) return h.Value;
            return null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var q = new QueryCursorEventArgs(CursorType.None, Cursors.Default);
            QueryCursor?.Invoke(this, q);
            Cursor = q.Cursor ?? Cursors.Default;
            if (!RuntimeHitTesting) return;
            var hit = HitAt(e.Location);
            ObjectHotTracked?.Invoke(this, hit.HasValue ? new HotTrackEventArgs(hit.Value.Key, hit.Value.Value) : new HotTrackEventArgs(Diagram, null));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var hit = HitAt(e.Location);
            if (RuntimeSelection) ObjectSelected?.Invoke(this, hit.HasValue ? new HotTrackEventArgs(hit.Value.Key, hit.Value.Value) : new HotTrackEventArgs(Diagram, null));
        }
        #endregion

        #region printing and export
        Bitmap Picture()
        {
            var bmp = new Bitmap(Math.Max(Width, 400), Math.Max(Height, 300));
            using (Graphics g = Graphics.FromImage(bmp)) Draw(g, new Rectangle(Point.Empty, bmp.Size));
            return bmp;
        }

        PrintingSystem Document()
        {
            var ps = new PrintingSystem();
            // OptionsPrint.SizeMode is never read; the picture goes onto the page at its pixel
            // size, while DevExpress stretches or zooms it by that setting.
            using (Bitmap b = Picture()) new BrickGraphics(ps.Document).DrawImage(b, new RectangleF(0, 0, b.Width, b.Height), BorderSide.None, Color.White);
            return ps;
        }

        public void ExportToImage(string fileName, ImageFormat format) { using (Bitmap b = Picture()) b.Save(fileName, format); }
        public void ExportToImage(System.IO.Stream stream, ImageFormat format) { using (Bitmap b = Picture()) b.Save(stream, format); }
        public void ExportToHtml(string fileName) => Document().ExportToHtml(fileName);
        public void ExportToMht(string fileName) => Document().ExportToMht(fileName);
        public void ExportToPdf(string fileName) => Document().ExportToPdf(fileName);
        public void ExportToRtf(string fileName) => Document().ExportToRtf(fileName);
        public void ExportToXls(string fileName) => Document().ExportToXls(fileName);
        public void ExportToXlsx(string fileName) => Document().ExportToXlsx(fileName);
        public void ShowPrintPreview() => Document().PreviewFormEx.Show();
        public void Print() => Document().PrintDlg();
        #endregion

        internal void RaiseScroll(ChartScrollEventArgs e) => Scroll?.Invoke(this, e);
        internal void RaiseZoom(ChartZoomEventArgs e) => Zoom?.Invoke(this, e);
    }

    public class ChartOptionsPrint
    {
        public Printing.PrintSizeMode SizeMode { get; set; }
    }
}
