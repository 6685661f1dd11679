// Stand-in for DevExpress: the month calendar beside a scheduler. It draws its month itself (Mono's
// month calendar makes its day cells one font height high, and the day numbers are not drawn in
// them): the month with its arrows, the day names and six weeks of day numbers. A click on a day
// selects it and shows it in the scheduler; a click on an arrow turns the month.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Calendar;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraScheduler
{
    public class DateNavigator : Control, System.ComponentModel.ISupportInitialize
    {
        DateTime date = DateTime.Today, month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

        public void BeginInit() { }
        public void EndInit() { }
        public DateNavigator()
        {
            LookAndFeel = new UserLookAndFeel(this);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            BackColor = SystemColors.Window;
            Size = new Size(180, 160);
        }

        public DateTime DateTime
        {
            get => date;
            set { date = value.Date; month = new DateTime(date.Year, date.Month, 1); Invalidate(); }
        }
        public SchedulerControl SchedulerControl { get; set; }
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; }
        public bool BoldAppointmentDates { get; set; } = true;
        public bool ShowWeekNumbers { get; set; }
        public DateEditCalendarViewType View { get; set; }

        /// <summary>Raised for each day cell after its background and before its number, which it may take over (Handled).</summary>
        public event CustomDrawDayNumberCellEventHandler CustomDrawDayNumberCell;

        // Eight rows: the month, the day names, six weeks.
        Rectangle Cell(int row, int column) => new Rectangle(column * Width / 7, row * Height / 8, (column + 1) * Width / 7 - column * Width / 7, (row + 1) * Height / 8 - row * Height / 8);
        DateTime FirstShown => month.AddDays(-(((int)month.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7));

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            var center = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding;
            using var cache = new GraphicsCache(e);
            var title = new Rectangle(0, 0, Width, Cell(1, 0).Top);
            g.FillRectangle(cache.GetSolidBrush(AppearanceHeader.BackColor.IsEmpty ? SystemColors.Control : AppearanceHeader.BackColor), title);
            TextRenderer.DrawText(g, "\u25c4", Font, Cell(0, 0), ForeColor, center);
            using (var bold = new Font(Font, FontStyle.Bold))
                TextRenderer.DrawText(g, month.ToString("MMMM yyyy"), bold, title, ForeColor, center);
            TextRenderer.DrawText(g, "\u25ba", Font, Cell(0, 6), ForeColor, center);
            DateTime day = FirstShown;
            for (int column = 0; column < 7; column++)
                TextRenderer.DrawText(g, CultureInfo.CurrentCulture.DateTimeFormat.GetShortestDayName(day.AddDays(column).DayOfWeek), Font, Cell(1, column), SystemColors.GrayText, center);
            g.DrawLine(SystemPens.ControlDark, 0, Cell(2, 0).Top - 1, Width, Cell(2, 0).Top - 1);
            for (int row = 2; row < 8; row++)
                for (int column = 0; column < 7; column++, day = day.AddDays(1))
                {
                    Rectangle r = Cell(row, column);
                    bool selected = day == date;
                    if (selected) g.FillRectangle(SystemBrushes.Highlight, r);
                    var args = new CustomDrawDayNumberCellEventArgs(cache, r, day, selected, day == DateTime.Today, null) { Inactive = day.Month != month.Month };
                    CustomDrawDayNumberCell?.Invoke(this, args);
                    if (!args.Handled)
                        TextRenderer.DrawText(g, day.Day.ToString(), Font, r, selected ? SystemColors.HighlightText : args.Inactive ? SystemColors.GrayText : ForeColor, center);
                }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int row = Math.Min(7, e.Y * 8 / Math.Max(1, Height)), column = Math.Min(6, e.X * 7 / Math.Max(1, Width));
            if (row == 0 && (column == 0 || column == 6))
            {
                month = month.AddMonths(column == 0 ? -1 : 1);
                Invalidate();
            }
            else if (row >= 2)
            {
                DateTime = FirstShown.AddDays((row - 2) * 7 + column);
                if (SchedulerControl != null) SchedulerControl.Start = date;
            }
        }
    }
}
