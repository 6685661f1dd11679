// Stand-in for DevExpress: a report control (label, band, picture...): text, bounds, font, styles,
// data bindings and child controls. Reports are kept, laid out as written, not rendered.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public class XRControl : Component
    {
        Rectangle bounds;

        public XRControl() { Controls = new XRControlCollection(this); }

        public string Name { get; set; } = "";
        public virtual string Text { get; set; } = "";
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public Font Font { get; set; }
        public Color ForeColor { get; set; } = Color.Empty;
        public Color BackColor { get; set; } = Color.Empty;
        public BorderSide Borders { get; set; }
        public TextAlignment TextAlignment { get; set; } = TextAlignment.TopLeft;
        public VerticalAnchorStyles AnchorVertical { get; set; }
        public string Bookmark { get; set; } = "";
        public XRControl BookmarkParent { get; set; }
        public string NavigateUrl { get; set; } = "";
        public string StyleName { get; set; } = "";
        public float Dpi { get; set; } = 100f;
        public XRControl Parent { get; internal set; }
        public XRControlCollection Controls { get; }
        public XRControlStyles Styles { get; } = new XRControlStyles();
        public XRBindingCollection DataBindings { get; } = new XRBindingCollection();
        public XRControlScripts Scripts { get; } = new XRControlScripts();
        public XtraReport Report { get { XRControl c = this; while (c != null && !(c is XtraReport)) c = c.Parent; return c as XtraReport; } }
        public XtraReport RootReport { get { XRControl c = this; while (c.Parent != null) c = c.Parent; return c as XtraReport; } }

        public Point Location { get => bounds.Location; set => bounds.Location = value; }
        public Size Size { get => bounds.Size; set => bounds.Size = value; }
        public Rectangle Bounds { get => bounds; set => bounds = value; }
        public int Left { get => bounds.X; set => bounds.X = value; }
        public int Top { get => bounds.Y; set => bounds.Y = value; }
        public virtual int Width { get => bounds.Width; set => bounds.Width = value; }
        public virtual int Height { get => bounds.Height; set => bounds.Height = value; }
        public int Right => bounds.Right;
        public int Bottom => bounds.Bottom;

        public event PrintEventHandler BeforePrint;
        public event EventHandler AfterPrint;
        public event PreviewMouseEventHandler PreviewClick;

        public void SendToBack() { if (Parent != null && Parent.Controls.Remove(this)) Parent.Controls.Insert(0, this); }
        public void BringToFront() { if (Parent != null && Parent.Controls.Remove(this)) Parent.Controls.Add(this); }

        public XRControl FindControl(string name, bool ignoreCase)
        {
            foreach (XRControl c in Controls)
            {
                if (string.Equals(c.Name, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)) return c;
                XRControl found = c.FindControl(name, ignoreCase);
                if (found != null) return found;
            }
            return null;
        }

        internal void RaiseBeforePrint(PrintEventArgs e) => BeforePrint?.Invoke(this, e);
        internal void RaiseAfterPrint() => AfterPrint?.Invoke(this, EventArgs.Empty);
        internal void RaisePreviewClick(PreviewMouseEventArgs e) => PreviewClick?.Invoke(this, e);
    }
}
