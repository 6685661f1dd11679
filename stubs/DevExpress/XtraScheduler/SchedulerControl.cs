// Stand-in for DevExpress: the scheduler control. It keeps its storage, views, start date, selection
// and options and raises its events; it lays out its views (Drawing) and draws each visible day as a
// column listing its appointments; a click selects an appointment, a right click asks for its menu, a
// double click for its edit form.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraScheduler
{
    public class SchedulerControl : Control, System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// Empty in this stub, unlike DevExpress, which holds back layout and drawing between
        /// BeginInit and EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
        SchedulerStorage storage;
        SchedulerViewType activeViewType = SchedulerViewType.Day;
        DateTime start = DateTime.Today;
        int updating;
        readonly List<KeyValuePair<Rectangle, Appointment>> drawn = new List<KeyValuePair<Rectangle, Appointment>>();

        public SchedulerControl()
        {
            Views = new SchedulerViewRepository(this);
            LookAndFeel = new UserLookAndFeel(this);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            BackColor = SystemColors.Window;
        }

        public SchedulerStorage Storage
        {
            get => storage;
            set
            {
                if (storage != null) storage.Changed -= OnStorageChanged;
                storage = value;
                if (storage != null) storage.Changed += OnStorageChanged;
                Invalidate();
            }
        }
        public SchedulerViewRepository Views { get; }
        public DayView DayView => Views.DayView;
        public WorkWeekView WorkWeekView => Views.WorkWeekView;
        public TimelineView TimelineView => Views.TimelineView;
        public SchedulerViewBase ActiveView => Views[activeViewType];
        public SchedulerViewType ActiveViewType
        {
            get => activeViewType;
            set
            {
                if (value == activeViewType) return;
                var e = new ActiveViewChangingEventArgs(ActiveView, Views[value]);
                ActiveViewChanging?.Invoke(this, e);
                if (e.Cancel) return;
                activeViewType = value;
                OnVisibleIntervalChanged();
            }
        }
        public DateTime Start { get => start; set { start = value; OnVisibleIntervalChanged(); } }
        public SchedulerGroupType GroupType { get; set; }
        public AppointmentBaseCollection SelectedAppointments { get; } = new AppointmentBaseCollection();
        public Resource SelectedResource { get; set; }
        public SchedulerOptionsCustomization OptionsCustomization { get; } = new SchedulerOptionsCustomization();
        public SchedulerOptionsView OptionsView { get; } = new SchedulerOptionsView();
        public UserLookAndFeel LookAndFeel { get; }
        public object MenuManager { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public object AppointmentImages { get; set; }

        public event ActiveViewChangingEventHandler ActiveViewChanging;
        public event AppointmentOperationEventHandler AllowAppointmentDrag;
        public event AppointmentOperationEventHandler AllowAppointmentResize;
        public event AppointmentViewInfoCustomizingEventHandler AppointmentViewInfoCustomizing;
        public event CustomDrawObjectEventHandler CustomDrawDayHeader;
        public event CustomDrawObjectEventHandler CustomDrawDayViewTimeRuler;
        public event CustomDrawObjectEventHandler CustomDrawGroupSeparator;
        public event CustomDrawObjectEventHandler CustomDrawResourceHeader;
        public event CustomDrawObjectEventHandler CustomDrawTimeCell;
        public event AppointmentFormEventHandler EditAppointmentFormShowing;
        public event GotoDateFormEventHandler GotoDateFormShowing;
        public event AppointmentImagesEventHandler InitAppointmentImages;
        public event PreparePopupMenuEventHandler PreparePopupMenu;
        public event EventHandler VisibleIntervalChanged;

        public void BeginUpdate() { updating++; }
        public void EndUpdate() { if (updating > 0 && --updating == 0) Invalidate(); }

        void OnStorageChanged(object sender, EventArgs e)
        {
            if (storage != null) SelectedAppointments.RemoveAll(a => !storage.Appointments.Items.Contains(a));
            if (updating == 0) Invalidate();
        }

        /// <summary>One column a visible day (as the view's hit test divides the control): its date, then its appointments by start.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // This stub draws only a date header and a list of appointment rows for each day, and
            // it never raises its CustomDraw events or AppointmentViewInfoCustomizing. DevExpress
            // draws the active view's own layout, with time rulers, time cells, resource headers
            // and appointments placed at their times, and it raises those events while drawing.
            base.OnPaint(e);
            drawn.Clear();
            TimeIntervalCollection days = ActiveView.GetVisibleIntervals();
            if (days.Count == 0) return;
            int w = Math.Max(1, ClientSize.Width / days.Count), line = Font.Height + 4;
            for (int i = 0; i < days.Count; i++)
            {
                e.Graphics.DrawRectangle(SystemPens.ControlDark, i * w, 0, w - 1, ClientSize.Height - 1);
                TextRenderer.DrawText(e.Graphics, days[i].Start.ToShortDateString(), Font, new Rectangle(i * w, 0, w, line), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                if (storage == null) continue;
                // Below the day's header and the corner the console's navigator and zoom controls take.
                int y = 3 * line;
                foreach (Appointment a in storage.Appointments.Items.Where(a => a.Start < days[i].End && a.End > days[i].Start).OrderBy(a => a.Start))
                {
                    Rectangle r = new Rectangle(i * w + 2, y, w - 4, line);
                    bool selected = SelectedAppointments.Contains(a);
                    e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Info, r);
                    TextRenderer.DrawText(e.Graphics, a.Start.ToShortTimeString() + " " + a.Subject, Font, r, selected ? SystemColors.HighlightText : SystemColors.InfoText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    drawn.Add(new KeyValuePair<Rectangle, Appointment>(r, a));
                    y += line;
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A click replaces the selection with at most one appointment, whatever
            // AllowAppointmentMultiSelect says. It never starts a drag or resize, so
            // AllowAppointmentDrag and AllowAppointmentResize are never raised. DevExpress
            // supports both.
            Appointment hit = drawn.Where(d => d.Key.Contains(e.Location)).Select(d => d.Value).FirstOrDefault();
            SelectedAppointments.Clear();
            if (hit != null) SelectedAppointments.Add(hit);
            Invalidate();
            if (e.Button == MouseButtons.Right)
                PreparePopupMenu?.Invoke(this, new PreparePopupMenuEventArgs(new SchedulerPopupMenu(hit != null ? SchedulerMenuItemId.AppointmentMenu : SchedulerMenuItemId.DefaultMenu)));
            base.OnMouseDown(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            if (SelectedAppointments.Count > 0) EditAppointmentFormShowing?.Invoke(this, new AppointmentFormEventArgs(SelectedAppointments[0]));
            base.OnDoubleClick(e);
        }

        void OnVisibleIntervalChanged()
        {
            VisibleIntervalChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }
    }
}
