// Stand-in for DevExpress: custom drawing of a day cell of a calendar.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.Calendar
{
    public class CustomDrawDayNumberCellEventArgs : EventArgs
    {
        public CustomDrawDayNumberCellEventArgs(GraphicsCache cache, Rectangle bounds, DateTime date, bool selected, bool today, AppearanceObject style)
        {
            Cache = cache; Bounds = bounds; Date = date; Selected = selected; Today = today; Style = style ?? new AppearanceObject();
        }

        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }
        public DateTime Date { get; }
        public bool Selected { get; }
        public bool Today { get; }
        public bool Inactive { get; set; }
        public AppearanceObject Style { get; }
        public bool Handled { get; set; }
    }

    public delegate void CustomDrawDayNumberCellEventHandler(object sender, CustomDrawDayNumberCellEventArgs e);
}
