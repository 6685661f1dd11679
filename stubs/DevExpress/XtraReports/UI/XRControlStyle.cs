// Stand-in for DevExpress: a named style of report controls (colours, borders, font, alignment), the
// styles of one control, and a report's style sheet.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public class XRControlStyle : System.ComponentModel.Component, ICloneable
    {
        public XRControlStyle() { }
        public XRControlStyle(XRControlStyle style) { if (style != null) Assign(style); }
        public XRControlStyle(Color borderColor, Color backColor, BorderSide borders, float borderWidth, Font font, Color foreColor, TextAlignment textAlignment)
        { BorderColor = borderColor; BackColor = backColor; Borders = borders; BorderWidth = borderWidth; Font = font; ForeColor = foreColor; TextAlignment = textAlignment; }

        public string Name { get; set; } = "";
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Empty;
        public BorderSide Borders { get; set; }
        public float BorderWidth { get; set; } = 1;
        public Font Font { get; set; }
        public TextAlignment TextAlignment { get; set; } = TextAlignment.TopLeft;
        public StyleUsing StyleUsing { get; } = new StyleUsing();

        public void Assign(XRControlStyle s)
        {
            Name = s.Name; BackColor = s.BackColor; ForeColor = s.ForeColor; BorderColor = s.BorderColor; Borders = s.Borders;
            BorderWidth = s.BorderWidth; Font = s.Font; TextAlignment = s.TextAlignment;
            StyleUsing.UseBorders = s.StyleUsing.UseBorders; StyleUsing.UseBorderWidth = s.StyleUsing.UseBorderWidth; StyleUsing.UseTextAlignment = s.StyleUsing.UseTextAlignment;
        }
        public object Clone() => new XRControlStyle(this);
    }

    public class StyleUsing
    {
        public bool UseBackColor { get; set; } = true;
        public bool UseForeColor { get; set; } = true;
        public bool UseBorders { get; set; } = true;
        public bool UseBorderWidth { get; set; } = true;
        public bool UseFont { get; set; } = true;
        public bool UseTextAlignment { get; set; } = true;
    }

    public class XRControlStyles : Collection<XRControlStyle>
    {
        public XRControlStyle Style { get; set; }
        public XRControlStyle OddStyle { get; set; }
        public XRControlStyle EvenStyle { get; set; }
    }

    public class XRControlStyleSheet : Collection<XRControlStyle>
    {
        public XRControlStyle this[string name] { get { foreach (var s in this) if (s.Name == name) return s; return null; } }
        public void AddRange(XRControlStyle[] styles) { foreach (var s in styles) Add(s); }
    }
}
