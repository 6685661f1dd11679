/*
 * Wraps a DateNavigator in a user control that opens on today's date and stays horizontally
 * centred when resized. It highlights today's cell, passes style changes to the navigator and
 * opens the calendar help topic on a help request.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraScheduler;
using DevExpress.XtraEditors.Controls;
using System.Drawing.Drawing2D;
using DevExpress.XtraEditors.Calendar;

namespace Quest.JobManagement.UI.Console
{
    public partial class Sheduler : BaseCtrlDevExp
    {
        public Sheduler()
        {
            InitializeComponent();
            dateNavigator1.DateTime = DateTime.Today;
        }

        private void Sheduler_SizeChanged(object sender, EventArgs e)
        {
            // Centres the navigator and keeps its top unchanged; a 300-wide control with a
            // 180-wide navigator gives left 60.
            int left = this.Width / 2 - dateNavigator1.Width / 2;
            dateNavigator1.Location = new Point( left, dateNavigator1.Top );
        }

        public DateNavigator Calendar
        {
            get { return dateNavigator1; }
        }

        private void dateNavigator1_CustomDrawDayNumberCell(object sender, CustomDrawDayNumberCellEventArgs e)
        {
            SolidBrush semiTransBrush = new SolidBrush( Color.FromArgb( 255, 236, 235 ) );
            Pen pen = new Pen(Color.FromArgb( 205, 41, 42 ));


            System.DateTime dt = e.Date;
            // Only today's cell is drawn over. The pink fill is skipped for a selected cell so the
            // selection colour still shows, but the red border is drawn either way.
            if ( dt.Date == DateTime.Today )
            {
                if (!e.Selected)
                    e.Graphics.FillRectangle( semiTransBrush, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height );

                // One is taken off width and height because DrawRectangle outlines one pixel
                // beyond the given size.
                e.Graphics.DrawRectangle(pen, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - 1, e.Bounds.Height - 1);
            }
        }

        public override DevExpress.LookAndFeel.UserLookAndFeel Style
        {
            set
            {
                BaseCtrlDevExp.SetStyle(dateNavigator1.LookAndFeel, value);
            }
        }

        private void Sheduler_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpFile.Instance.ShowHelp(HelpTopics.Manage_Jobs_Calendar_Tab);
            // Marks the request handled so it does not go on to parent controls.
            hlpevent.Handled = true;
        }
    }
}
