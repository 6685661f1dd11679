// Stand-in for Syncfusion XlsIO: a named cell style, applied to the cells that take its name.
using System;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public interface IStyle
    {
        System.Drawing.Color Color { get; set; }
        ExcelPattern FillPattern { get; set; }
        IFont Font { get; }
        void BeginUpdate();
        void EndUpdate();
    }

    internal class Style : IStyle, IFont
    {
        public System.Drawing.Color Color { get; set; }
        public ExcelPattern FillPattern { get; set; }
        public IFont Font { get { return this; } }
        public bool Bold { get; set; }

        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }

        internal void ApplyTo(IXLStyle style)
        {
            style.Font.Bold = Bold;
            // In this stub only bold and a solid fill's color reach the cells; any other pattern
            // leaves the fill unchanged, unlike XlsIO.
            if (FillPattern == ExcelPattern.Solid) style.Fill.BackgroundColor = XLColor.FromColor(Color);
        }
    }
}
