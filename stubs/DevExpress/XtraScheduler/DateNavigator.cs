// Stand-in for DevExpress: the month calendar beside a scheduler, over the WinForms month calendar.
using System;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Calendar;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraScheduler
{
    public class DateNavigator : MonthCalendar, System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public DateNavigator()
        {
            MaxSelectionCount = 1;
            LookAndFeel = new UserLookAndFeel(this);
        }

        public DateTime DateTime { get => SelectionStart; set => SetDate(value); }
        public SchedulerControl SchedulerControl { get; set; }
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; }
        public bool BoldAppointmentDates { get; set; } = true;
        public DateEditCalendarViewType View { get; set; }

        /// <summary>Raised for owner drawing of a day cell; the WinForms month calendar draws its own cells.</summary>
        public event CustomDrawDayNumberCellEventHandler CustomDrawDayNumberCell;
    }
}
