/*
 * Displays jobs as appointments in a DevExpress scheduler control, with one resource column per
 * server, and turns the user's clicks, menu choices and drag-and-drop moves into job and schedule
 * operations. The SourceWrap object holds the resource and appointment lists that the storage is
 * bound to. The host reloads those lists through ShowVisiblePeriod or AddAppointmentsForServer
 * after VisibleAreaChanged or RefreshPressed is raised. The nested ShowModeBase subclasses hold
 * the behaviour of each view: navigation, zoom, context menus and time-ruler geometry. The current
 * one sits in m_showModeBase and is swapped only through ModeShow. Custom-draw handlers shade
 * maintenance windows and mark the current time and per-server clock offsets.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using System.Collections.Generic;
using DevExpress.XtraBars;
using DevExpress.XtraPrinting;
using DevExpress.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.Helper;
using Quest.JobManagement.UI.MaintanceWindow;
using DevExpress.XtraScheduler.Drawing;
using Quest.JobManagement.UI.Console.SchedulerNew.NavigatorNew;
using Quest.JobManagement.UI.Resources;
using Quest.JobManagement.UI.Properties;
using Quest.JobManagement.UI.Controls;
using Quest.JobManagement.UI;
using Resource = Quest.JobManagement.UI.Resources.Resource;
#endregion
namespace Quest.JobManagement.UI.Console.SchedulerNew
{
    /// <summary>
    /// User control that hosts the scheduler, the navigator and zoomer overlays, and the job events
    /// that menu commands and drag-and-drop raise.
    /// </summary>
    public class SchedulerDetailsNew : BaseCtrlDevExp, IBackgroundThread
    {
        #region XtraScheduler members
        /// <summary>
        /// Created in InitSource, so it is null until the constructor has run it. The storage's
        /// Resources and Appointments data sources point at its lists.
        /// </summary>
        private SourceWrap m_sw;
        /// <summary>
        /// The last start, view type and day count seen by
        /// m_schedulerControl_VisibleIntervalChanged, together with m_sw.Scale. A notification is
        /// raised only when one of these four values differs.
        /// </summary>
        private DateTime m_prevStart;
        private SchedulerViewType m_schedulerViewType;
        /// <summary>
        /// InitSource resets this to 0 and m_prevStart to DateTime.MinValue, so the first
        /// visible-interval change always counts as a change.
        /// </summary>
        private int m_dayCount;
        private int m_resourceSeparatorWidth;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraScheduler.SchedulerControl m_schedulerControl;
        private DevExpress.XtraScheduler.SchedulerStorage m_schedulerStorage;
        protected DevExpress.Utils.ImageCollection m_imageCollection;
        protected QuestToolTipController m_toolTipController;
        protected System.Windows.Forms.ImageList m_imageList;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        /// <summary>
        /// One-shot delay after a drag-and-drop move. MyInitializeComponent sets it to 50 ms. Each
        /// tick stops the timer and then raises RefreshPressed once.
        /// </summary>
        protected System.Windows.Forms.Timer m_draggingTimer = new System.Windows.Forms.Timer();
        #endregion
        /// <summary>
        /// Filled again on each popup request, by the current show mode or by the selected
        /// appointment's wrapper, and shown on right mouse-up.
        /// </summary>
        protected PopupMenu m_contextMenu;
        /// <summary>
        /// Both overlays are created and placed in AddNavigator.
        /// </summary>
        protected ZoomerDer m_zoomer;
        protected NavigatorDer m_navigator;

        /// <summary>
        /// Signatures for the job and schedule events raised by NewJob, EditJob, DeleteJob,
        /// StartJob, StopJob and the scheduler methods.
        /// </summary>
        public delegate void AppEventHandler(object sender, AppEventArgs args);
        public delegate void JobAddAction(IServer server, DateTime start);
        public delegate void JobAction(IJob job);
        public delegate void JobActionEventHandler(IJob job, IServer server);
        public delegate void SchedulerAction(ISchedule sch);

        /// <summary>
        /// Replaces the control's own popup menus. The appointment, time-cell or ruler branch fills
        /// m_contextMenu. The built-in menu's items are then cleared for every menu id, so only
        /// m_contextMenu appears, shown by SchedulerTasksNew_MouseUp.
        /// </summary>
        protected virtual void m_schedulerControl_PreparePopupMenu(object sender, PreparePopupMenuEventArgs e)
        {
            if( e.Menu.Id == SchedulerMenuItemId.AppointmentMenu )
            {
                // GetCurrentAppointment throws when no appointment is selected or the cast fails.
                // The error is logged and the menu preparation continues.
                try
				{
                    GetCurrentAppointment().CreateMenuForAppointment(m_contextMenu, this);
				}
				catch(Exception exc)
				{
                    Logger.Instance.WriteErr(exc);
				}
            }
            else 
                if (e.Menu.Id == SchedulerMenuItemId.DefaultMenu)
            {
                 // The screen mouse position is stored in the new-job command. NewJob later
                 // converts it to client coordinates through GetDateFromPoint.
                 m_showModeBase.CreateMenuForTimeSell(Control.MousePosition);
            }
            else if (e.Menu.Id == SchedulerMenuItemId.RulerMenu)
            {
                m_showModeBase.CreateMenuForTimeRule();
            }

            e.Menu.Items.Clear();
        }
       
        /// <summary>
        /// True only when DateTime.Now lies outside the visible interval, so "Go to today" is
        /// greyed out while today is already on screen.
        /// </summary>
        public bool GoToTodayEnabled { get { return !MiscUtils.IsBetween(Start, End, DateTime.Now); } }
        /// <summary>
        /// These enable flags come from the current show mode. ShowModeBase returns false for all
        /// of them, so only modes that override them enable paging and zoom.
        /// </summary>
        public bool PageDownEnabled { get { return m_showModeBase.PageDownEnabled; } }
        public bool PageUpEnabled { get { return m_showModeBase.PageUpEnabled; } }
        public bool ZoomToFullDayEnabled { get { return m_showModeBase.ZoomToFullDayEnabled; } }
        public bool ZoomInEnabled { get { return m_showModeBase.ZoomInEnabled; } }
        public bool ZoomOutEnabled { get { return m_showModeBase.ZoomOutEnabled; } }

        /// <summary>
        /// InitializeComponent must run first, because MyInitializeComponent reads DayView, the
        /// time slots and the storage that it creates.
        /// </summary>
        public SchedulerDetailsNew()
        {
            InitializeComponent();      
            MyInitializeComponent();
            // Any options change raises RefreshPressed, so the host reloads.
            Options.OptionsChanged += Options_OptionsChanged;
        }

        void Options_OptionsChanged(object sender, EventArgs e)
        {
            onRefreshPressed();
        }

        /// <summary>
        /// Passes straight through to m_sw, which exists from the constructor onward.
        /// </summary>
        public IServerCol Servers
        {
            get { return m_sw.Servers; }
            set { m_sw.Servers = value; }
        }

        /// <summary>
        /// Start and End are the bounds of the active view's visible intervals. Reloads and "Go to
        /// today" use them.
        /// </summary>
        public DateTime Start { get { return m_schedulerControl.ActiveView.GetVisibleIntervals().Start; } }
        public DateTime End { get { return m_schedulerControl.ActiveView.GetVisibleIntervals().End; } }
        /// <summary>
        /// Loads one server's appointments for the current visible range. RefreshData is needed
        /// because AutoReload is off for both storages, so the control does not see changes to the
        /// bound lists on its own.
        /// </summary>
        public void AddAppointmentsForServer(IServer server)
        {
            m_sw.AddResource(server, this.Start, this.End);
            m_schedulerStorage.RefreshData();
        }

        /// <summary>
        /// A null server is ignored. Otherwise the server's resource is removed from the lists and
        /// the storage is refreshed.
        /// </summary>
        public void ClearAppointmentsForServer(IServer server)
        {
            if( server != null )
            {
                m_sw.RemoveResource( server );
                m_schedulerStorage.RefreshData();
            }
        }

        /// <summary>
        /// Reloads every resource for the visible interval. The wait cursor is reset in finally, so
        /// it does not stay on if loading throws. Nothing happens while there is no active view.
        /// </summary>
        public void ShowVisiblePeriod()
        {
            if (m_schedulerControl.ActiveView != null)
            {
                this.UseWaitCursor = true;
                try
                {
                    m_sw.FillResources(this.Start, this.End);
                    m_schedulerStorage.RefreshData();
                }
                finally
                {
                    this.UseWaitCursor = false;
                }
            }
        }

        /// <summary>
        /// Raises RefreshPressed if anyone subscribes. The options handler, the post-drag timer and
        /// the refresh command all funnel through here.
        /// </summary>
        public void onRefreshPressed()
        {
            if (RefreshPressed != null)
                RefreshPressed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Starts the view at the current time and installs Day as the initial mode object without
        /// calling its Show. Then it wires the drag timer, adds the one-minute slot and the
        /// overlays, and binds the data source last.
        /// </summary>
        private void MyInitializeComponent()
        {
            m_schedulerControl.Start = System.DateTime.Now;
            m_showModeBase = new SchedulerDetailsNew.Day(this);
            m_draggingTimer.Interval = 50;
            m_draggingTimer.Tick += new EventHandler(m_draggingTimer_Tick);
            AddMinuteSlot();
            AddNavigator();
            InitSource();
        }
        
        /// <summary>
        /// The right-button release shows the menu that PreparePopupMenu has just filled, at the
        /// screen position of the mouse.
        /// </summary>
        protected void SchedulerTasksNew_MouseUp(object sender, MouseEventArgs e)
        {
            if( e.Button == MouseButtons.Right )
                m_contextMenu.ShowPopup(Control.MousePosition);            
        }

        /// <summary>
        /// Binds the storage to the SourceWrap lists. The custom fields "Resource" and
        /// "Appointment" mapped in InitializeComponent carry the wrapper objects that the handlers
        /// cast back.
        /// </summary>
        private void InitSource()
        {
            m_sw = new SourceWrap();
            m_schedulerStorage.Resources.DataSource = m_sw.Resources;
            m_schedulerStorage.Appointments.DataSource = m_sw.Apppointments;
            m_prevStart = DateTime.MinValue;
            m_dayCount = 0;
        }

        /// <summary>
        /// Removes the slot at index 4 from the Day and WorkWeek views and appends a one-minute
        /// slot at the end. ZoomIn moves to higher slot indexes, and ZoomInEnabled turns false at
        /// one minute, so this appended slot is the finest zoom step.
        /// </summary>
        private void AddMinuteSlot()
        {
            m_schedulerControl.DayView.TimeSlots.RemoveAt(4);
            m_schedulerControl.WorkWeekView.TimeSlots.RemoveAt(4);
            // create new slots
            m_schedulerControl.DayView.TimeSlots.Add( new TimeSpan( 0, 1, 0 ), Resource.strMenuCaption );
            m_schedulerControl.WorkWeekView.TimeSlots.Add(new TimeSpan(0, 1, 0), Resource.strDisplayName, Resource.strMenuCaption);
        }

        /// <summary>
        /// Multi-select is turned off in InitializeComponent, so the first selected appointment is
        /// the only one. Its wrapper is read from the "Appointment" custom field.
        /// </summary>
        private AppointmentWrap GetCurrentAppointment()
        {
            return (AppointmentWrap)m_schedulerControl.SelectedAppointments[0].CustomFields["Appointment"];
        }

        /// <summary>
        /// Reads the ResourceWrap of the selected resource column. NewJob uses it to pick the
        /// server for a new job.
        /// </summary>
        private ResourceWrap GetCurrentResource()
        {
            ResourceWrap res = (ResourceWrap)m_schedulerControl.SelectedResource.CustomFields["Resource"];
            return res;
        }

        /// <summary>
        ///  Get start time
        ///  If in multiday view or time line uses return day start
        /// </summary>
        private DateTime GetDateFromPoint(Point pt)
        {
            // The screen point is converted to client coordinates before the hit test. The result
            // is the start of the interval of the cell under the point.
            SchedulerHitInfo hit = m_schedulerControl.ActiveView.ViewInfo.CalcHitInfo( m_schedulerControl.PointToClient(pt), true);
            return hit.ViewInfo.Interval.Start;
        }

        /// <summary>
        ///  Get resource under rectangle
        /// </summary>
        private ResourceWrap GetResource(Point pt)
        {
            // Same hit test as GetDateFromPoint, but it returns the ResourceWrap of the column
            // under the point. Drag-and-drop uses it to find the target server.
            SchedulerHitInfo hit = m_schedulerControl.ActiveView.ViewInfo.CalcHitInfo( m_schedulerControl.PointToClient(pt), true);
            return (ResourceWrap)hit.ViewInfo.Resource.CustomFields["Resource"];
        }

        /// <summary>
        /// Adds one image per appointment, using the wrapper's index into m_imageCollection, which
        /// the designer set as AppointmentImages. Appointments without a wrapper get no image.
        /// </summary>
        private void m_schedulerControl_InitAppointmentImages(object sender, AppointmentImagesEventArgs e)
        {
            if( e.Appointment.CustomFields == null ) 
                return;
            AppointmentWrap appWrap = (AppointmentWrap)e.Appointment.CustomFields["Appointment"];
            if( appWrap != null )
            {
                AppointmentImageInfo image = new AppointmentImageInfo();                
                image.ImageIndex = appWrap.GetImageIndex();           

                e.ImageInfoList.Add(image);
            }
        }

        /// <summary>
        /// Only appointment view infos that carry a wrapper get their title and text replaced.
        /// Tooltips for any other object keep their defaults.
        /// </summary>
        private void m_toolTipController_BeforeShow(object sender, DevExpress.Utils.ToolTipControllerShowEventArgs e)
        {
            AppointmentViewInfo appVI = e.SelectedObject as AppointmentViewInfo;
            if (appVI != null && appVI.Appointment != null && appVI.Appointment.CustomFields != null )
            {
                AppointmentWrap appWrap = (AppointmentWrap)appVI.Appointment.CustomFields["Appointment"];
                if (appWrap != null)
                {
                    e.Title = appWrap.Title;
                    e.ToolTip = appWrap.ToolTip;
                }
            }
        }

        #region show_mode
        /// <summary>
        /// The event fires for every visible-interval update. VisibleAreaChanged is raised only
        /// when the mode's time scale, the Start, DayView.DayCount or the active view type differs
        /// from the stored snapshot. Setting Start to a value it already has, with nothing else
        /// changed, raises nothing. Note that DayCount is read from DayView whatever view is
        /// active.
        /// </summary>
        private void m_schedulerControl_VisibleIntervalChanged(object sender, EventArgs e)
        {
            if (m_sw != null && m_showModeBase != null)
            {
                TimeSpan curentScale = m_showModeBase.GetTimeScale();
                if (m_sw.Scale == curentScale && m_schedulerControl.Start == m_prevStart 
                    && m_dayCount == m_schedulerControl.DayView.DayCount && m_schedulerControl.ActiveViewType == m_schedulerViewType)
                { 
                    return; 
                }

                // Storing the new values before raising keeps a handler that triggers another
                // interval change from raising the event a second time for the same state.
                m_sw.Scale = curentScale;
                m_prevStart = m_schedulerControl.Start;
                m_dayCount = m_schedulerControl.DayView.DayCount;
                m_schedulerViewType = m_schedulerControl.ActiveViewType;

                if (VisibleAreaChanged != null)
                {
                    VisibleAreaChanged(sender, e);
                }
            }
        }

        /// <summary>
        /// Cancels the control's own view switch and replays it through ModeShow, so m_showModeBase
        /// always matches the shown view. ModeShow detaches this handler while Show sets
        /// ActiveViewType; otherwise that assignment would re-enter here and be cancelled. A view
        /// type not listed falls back to Day.
        /// </summary>
        private void m_schedulerControl_ActiveViewChanging(object sender, ActiveViewChangingEventArgs e)
        {
            ShowMode act = ShowMode.Day; ;
            switch (e.NewView.Type)
            {
                case SchedulerViewType.Day :
                    act = ShowMode.Day;
                    break;
                case SchedulerViewType.Month:
                    act = ShowMode.Month;
                    break;
                case SchedulerViewType.Timeline:
                    act = ShowMode.TimeLine;
                    break;
                case SchedulerViewType.Week:
                    act = ShowMode.Week;
                    break;
                case SchedulerViewType.WorkWeek:
                    act = ShowMode.WorkWeek;
                    break;
            }
            e.Cancel = true;
            ModeShow(act);
            //show new mode
            if (ModeChanged != null)
                ModeChanged(this, new Quest.JobManagement.Events.SchedulerModeChanged(act));
        }

        #endregion
        /// <summary>
        /// Handled suppresses the built-in appointment form. The wrapped job is edited through
        /// CommandEditJob instead. An appointment without a wrapper opens nothing.
        /// </summary>
        private void m_schedulerControl_EditAppointmentFormShowing(object sender, AppointmentFormEventArgs e)
        {
			e.Handled = true;

			AppointmentWrap app = (AppointmentWrap) e.Appointment.CustomFields["Appointment"];
			if (app != null)
				new CommandEditJob(this, app.Job).Execute();
        }

        // don't use dialog
        private void m_schedulerControl_GotoDateFormShowing(object sender, GotoDateFormEventArgs e)
        {
            // Setting Handled means no go-to-date dialog appears at all.
            e.Handled = true;
        }

        public event ProgressEventHandler Progress;

        /// <summary>
        /// Topic that the base control's help opens for this screen.
        /// </summary>
        protected override HelpTopics GetHelpTopic()
        {
            return HelpTopics.Manage_Jobs_Calendar;
        }
        /// <summary>
        /// Exposes the inner control and its storage so the host can work with them directly.
        /// </summary>
        public DevExpress.XtraScheduler.SchedulerControl Scheduler { get { return m_schedulerControl;}}
        public DevExpress.XtraScheduler.SchedulerStorage Storage { get { return m_schedulerStorage; } }
        /// <summary>
        /// Only the scheduler control receives the look-and-feel. The overlays and bars keep their
        /// own.
        /// </summary>
        public override DevExpress.LookAndFeel.UserLookAndFeel Style
        {
            set 
            {
                BaseCtrlDevExp.SetStyle(m_schedulerControl.LookAndFeel , value);
            }
        }

        /// <summary>
        /// Raised from m_schedulerControl_VisibleIntervalChanged with the scheduler as sender.
        /// Hosts are expected to reload data for the new range in response.
        /// </summary>
        public event CalendarEventHandler VisibleAreaChanged;
        public event EventHandler RefreshPressed;
        public event JMShowMenu ShowMenu;
        public event IsShowCustomDialog ShowCustomDialog;
        public event ShowToolTip ShowCustomToolTip;

        #region Style
        /// <summary>
        /// Paints a time cell solid blue when both its start and its end fall inside the same
        /// maintenance window of the cell's server. Handled then skips the default cell drawing.
        /// Cells without a ResourceWrap are left alone.
        /// </summary>
        private void m_schedulerControl_CustomDrawTimeCell(object sender, CustomDrawObjectEventArgs e)
        {
            SelectableIntervalViewInfo viewInfo = e.ObjectInfo as SelectableIntervalViewInfo;
            if( viewInfo == null ||  viewInfo.Resource.CustomFields == null ||  viewInfo.Resource.CustomFields["Resource"] == null) 
                return;  
            
            string server = ((ResourceWrap)viewInfo.Resource.CustomFields["Resource"]).Server.Name;
            List<TimeFrame> listTF = GetListTimeFrame(server);
            HatchBrush brush = new HatchBrush(HatchStyle.Cross,Color.LightYellow, Color.DodgerBlue);
            SolidBrush sb = new SolidBrush(Color.Blue);

            foreach( TimeFrame timeFrame in listTF )
            {
                if (IsInTimeFrame(timeFrame, viewInfo.Interval.Start))
                {
                    // An end at hour 0 is moved back one second, so a Monday 23:00–00:00 cell is
                    // tested at Monday 23:59:59 rather than at Tuesday 00:00.
                    if (IsInTimeFrame(timeFrame, (viewInfo.Interval.End.Hour == 0? viewInfo.Interval.End.AddSeconds(-1) : viewInfo.Interval.End)))
                    {
                        e.Graphics.FillRectangle(sb, e.Bounds);
                        e.Handled = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the server name in the maintenance-window table of Options.Instance. A server
        /// without an entry gets an empty list, so no cell of it is shaded.
        /// </summary>
        private List<TimeFrame> GetListTimeFrame(string server)
        {
            List<TimeFrame> listTF = null;
            Options.Instance.MaintenWindowSQL.TryGetValue(server, out listTF);
            if (listTF == null)
                return new List<TimeFrame>();
            return listTF;
        }

        /// <summary>
        /// Compares the day of week as a number (Sunday 0 to Saturday 6) and the whole hour against
        /// the frame's Start and End Day/Hour, with both ends inclusive; minutes are ignored.
        /// Example: Start day 1 hour 22, End day 2 hour 2. Monday 23:15 gives 1==1 and 23&gt;=22,
        /// then 1&lt;2, so true. Tuesday 02:40 gives 2&gt;1 and 2==2 with 2&lt;=2, so true. Tuesday
        /// 03:00 gives 3&gt;2, so false.
        /// </summary>
        private bool IsInTimeFrame(TimeFrame tf, DateTime dt)
        {
            if( ( (int)dt.DayOfWeek > tf.Start.Day || ((int) dt.DayOfWeek == tf.Start.Day && dt.Hour >= tf.Start.Hour)) &&
                ((int)dt.DayOfWeek < tf.End.Day || ((int) dt.DayOfWeek == tf.End.Day &&  dt.Hour <= tf.End.Hour)))
                return true;
            return false;
        }
        #endregion
        /// <summary>
        /// Stores the separator width in the static ResourceWrap.ResourceSeparatorWidth on every
        /// paint, then draws the gradient and border. When the ShowSQLTime option is on, it also
        /// draws the current-time line and the clock-offset arrow; Handled is set only on that
        /// path.
        /// </summary>
        private void m_schedulerControl_CustomDrawGroupSeparator(object sender, CustomDrawObjectEventArgs e)
        {
            Rectangle bounds = e.Bounds;
            ResourceWrap.ResourceSeparatorWidth = bounds.Width;

            DrawCustomGroupSeparator(e);

            //do not draw arrow if not selected option
            if (!Options.Instance.ShowSQLTime)
                return;
            drawCurrentTimeLine(e.Cache.Graphics, e.Bounds);
            drawArrow((Graphics)e.Cache.Graphics, e.Bounds);
            e.Handled = true;
        }

        /// <summary>
        /// Gradient from a grey-blue to near white at 45 degrees, framed with a mid-grey border.
        /// </summary>
        private static void DrawCustomGroupSeparator(CustomDrawObjectEventArgs e)
        {
            Color c1 = Color.FromArgb(189, 190, 206);
            Color c2 = Color.FromArgb(249, 250, 253);
            Color bc = Color.FromArgb(128, 128, 128);
            fillGradient(e.Cache, e.Bounds, c1, c2, 45);
            e.Cache.DrawRectangle(e.Cache.GetPen(bc), e.Bounds);
        }

        private static void fillGradient(DevExpress.Utils.Drawing.GraphicsCache cache, Rectangle r, Color c1, Color c2, int angle)
        {
            // Empty rectangles are skipped, because a LinearGradientBrush cannot be built from a
            // zero-size rectangle.
            if (r.Width <= 0 || r.Height <= 0) return;
            using( LinearGradientBrush br = new LinearGradientBrush(r, c1, c2, angle) )
                cache.FillRectangle(br, r);
        }

        /// <summary>
        /// Draws a black horizontal line across the separator at the y of the ruler's current-time
        /// marker. Any exception is logged and the paint goes on.
        /// </summary>
        private void drawCurrentTimeLine(Graphics g, Rectangle separatorBounds)
        {
            try
            {
                int timeY = GetCurrentTimeY();
                if (timeY == -1) return;
                g.DrawLine(Pens.Black, separatorBounds.X, timeY, separatorBounds.X + separatorBounds.Width - 1, timeY);
            }
            catch
            {
                Logger.Instance.Write("Exception in drawArrow(CustomDrawObjectEventArgs e)");
            }
        }
        
        /// <summary>
        /// Finds the resource whose area matches these bounds. It draws only when that server's
        /// clock differs by more than 60 minutes. The arrow goes at the separator's right edge,
        /// moved down from the current-time y by DeltaMinutes times the mode's pixel height of a
        /// minute. Example: DeltaMinutes 90 with 40 px rows at a 60-minute scale gives 90 × 40/60 =
        /// 60 px below the line.
        /// </summary>
        private void drawArrow(Graphics g, Rectangle bounds)
        {
            ResourceWrap res = m_sw.Resources[bounds];            
            
            // if all server are time synchronized
            if (res == null || Math.Abs(res.DeltaMinutes) <= 60) 
                return;
            
            int x = bounds.X + bounds.Width - 1;
            try
            {
                int timeY = GetCurrentTimeY();
                if (timeY == -1) return;
                timeY += (int)(res.DeltaMinutes * m_showModeBase.getHeightOfMinute());
                drawArrow(g, new Point(x, timeY));
            }
            catch
            {                
                Logger.Instance.Write("Exception in drawArrow(CustomDrawObjectEventArgs e)");
            }            
        }


        /// <summary>
        /// Bottom edge of the first current-time item on the mode's time ruler. It returns -1 when
        /// the mode has no ruler (ShowModeBase returns null) or the ruler shows no current time.
        /// Callers skip drawing on -1.
        /// </summary>
        private int GetCurrentTimeY()
        {
            TimeRulerViewInfo timeRuler = m_showModeBase.getTRVI();
            if(timeRuler == null || timeRuler.CurrentTimeItems.Count == 0)
                return -1;
            Rectangle time = timeRuler.CurrentTimeItems[0].Bounds;
            return time.Bottom;
        }
         
        /// <summary>
        /// Draws the first m_imageList image so that its right edge and vertical middle touch the
        /// point. Example: a 16×16 image at (200,100) is drawn at (184,92). A null Graphics or the
        /// point (0,0) draws nothing.
        /// </summary>
        private void drawArrow(Graphics g, Point startPoint)
        {
            if (g == null || startPoint.IsEmpty) return;
            Point dif = new Point(startPoint.X - m_imageList.Images[0].Width, startPoint.Y - m_imageList.Images[0].Height / 2);
            g.DrawImage(m_imageList.Images[0], dif);
        }


        /// <summary>
        /// Graphics from the most recent time-ruler paint, kept for CustomDrawResourceHeader. It is
        /// null until the ruler has been painted, and drawArrow then returns without drawing.
        /// </summary>
        Graphics m_cr;
        private void m_schedulerControl_CustomDrawDayViewTimeRuler(object sender, CustomDrawObjectEventArgs e)
        {
            m_cr = e.Graphics;
        }

        /// <summary>
        /// Records the header's left x on the resource wrapper. For the first resource in the list,
        /// it also draws the clock-offset arrow beside the time ruler, using the ruler's Graphics
        /// and bounds captured during the ruler paint.
        /// </summary>
        private void m_schedulerControl_CustomDrawResourceHeader(object sender, CustomDrawObjectEventArgs e)
        {
            ResourceHeader header = e.ObjectInfo as ResourceHeader;
            if (header == null || header.Resource ==null || header.Resource.CustomFields == null) 
                return;
            ResourceWrap res = (ResourceWrap)header.Resource.CustomFields["Resource"];
            if (res != null)
                res.Left = e.Bounds.Left;
            // if resource first draw arrow for sql time
            if (m_sw.Resources.IndexOf(res) == 0)
            {
                TimeRulerViewInfo trvi = m_showModeBase.getTRVI();
                if (trvi != null)
                    drawArrow(m_cr, trvi.Bounds);
            }
        }

        #region components

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the storage, bar manager, image lists,
            // menu and tooltip controller.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code generated by the Component Designer

        /// <summary>
        /// Required method for Designer support - do not modify the
        /// contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraScheduler.TimeRuler timeRuler2 = new DevExpress.XtraScheduler.TimeRuler();
            DevExpress.XtraScheduler.TimeRuler timeRuler1 = new DevExpress.XtraScheduler.TimeRuler();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchedulerDetailsNew));
            this.m_schedulerControl = new DevExpress.XtraScheduler.SchedulerControl();
            this.m_imageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.m_schedulerStorage = new DevExpress.XtraScheduler.SchedulerStorage(this.components);
            this.m_toolTipController = new Quest.JobManagement.UI.Controls.QuestToolTipController(this.components);
            this.m_contextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.m_imageList = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_schedulerControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_imageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_schedulerStorage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_contextMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // m_schedulerControl
            // 
            this.m_schedulerControl.AppointmentImages = this.m_imageCollection;
            this.m_schedulerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_schedulerControl.GroupType = DevExpress.XtraScheduler.SchedulerGroupType.Resource;
            this.m_schedulerControl.Location = new System.Drawing.Point(0, 49);
            this.m_schedulerControl.MenuManager = this.barManager1;
            this.m_schedulerControl.Name = "m_schedulerControl";
            this.m_schedulerControl.OptionsCustomization.AllowAppointmentCopy = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.m_schedulerControl.OptionsCustomization.AllowAppointmentCreate = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.m_schedulerControl.OptionsCustomization.AllowAppointmentDelete = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.m_schedulerControl.OptionsCustomization.AllowAppointmentDrag = DevExpress.XtraScheduler.UsedAppointmentType.ExceptRecurring;
            this.m_schedulerControl.OptionsCustomization.AllowAppointmentDragBetweenResources = DevExpress.XtraScheduler.UsedAppointmentType.ExceptRecurring;
            this.m_schedulerControl.OptionsCustomization.AllowAppointmentMultiSelect = false;
            this.m_schedulerControl.OptionsCustomization.AllowAppointmentResize = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.m_schedulerControl.OptionsCustomization.AllowInplaceEditor = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.m_schedulerControl.OptionsView.ToolTipVisibility = DevExpress.XtraScheduler.ToolTipVisibility.CompactViews;
            this.m_schedulerControl.Size = new System.Drawing.Size(503, 257);
            this.m_schedulerControl.Start = new System.DateTime(2007, 12, 24, 0, 0, 0, 0);
            this.m_schedulerControl.Storage = this.m_schedulerStorage;
            this.m_schedulerControl.TabIndex = 0;
            this.m_schedulerControl.Text = "schedulerControl1";
            this.m_schedulerControl.ToolTipController = this.m_toolTipController;
            this.m_schedulerControl.Views.DayView.Appearance.HeaderCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_schedulerControl.Views.DayView.Appearance.HeaderCaption.Options.UseFont = true;
            this.m_schedulerControl.Views.DayView.GroupSeparatorWidth = 12;
            this.m_schedulerControl.Views.DayView.NavigationButtonVisibility = DevExpress.XtraScheduler.NavigationButtonVisibility.Never;
            timeRuler2.ShowMinutes = true;
            this.m_schedulerControl.Views.DayView.TimeRulers.Add(timeRuler2);
            this.m_schedulerControl.Views.DayView.TimeScale = System.TimeSpan.Parse("01:00:00");
            this.m_schedulerControl.Views.MonthView.GroupSeparatorWidth = 12;
            this.m_schedulerControl.Views.MonthView.NavigationButtonVisibility = DevExpress.XtraScheduler.NavigationButtonVisibility.Never;
            this.m_schedulerControl.Views.TimelineView.GroupSeparatorWidth = 12;
            this.m_schedulerControl.Views.TimelineView.NavigationButtonVisibility = DevExpress.XtraScheduler.NavigationButtonVisibility.Never;
            this.m_schedulerControl.Views.WeekView.GroupSeparatorWidth = 12;
            this.m_schedulerControl.Views.WeekView.NavigationButtonVisibility = DevExpress.XtraScheduler.NavigationButtonVisibility.Never;
            this.m_schedulerControl.Views.WorkWeekView.GroupSeparatorWidth = 12;
            this.m_schedulerControl.Views.WorkWeekView.NavigationButtonVisibility = DevExpress.XtraScheduler.NavigationButtonVisibility.Never;
            timeRuler1.ShowMinutes = true;
            this.m_schedulerControl.Views.WorkWeekView.TimeRulers.Add(timeRuler1);
            this.m_schedulerControl.Views.WorkWeekView.TimeScale = System.TimeSpan.Parse("01:00:00");
            this.m_schedulerControl.InitAppointmentImages += new DevExpress.XtraScheduler.AppointmentImagesEventHandler(this.m_schedulerControl_InitAppointmentImages);
            this.m_schedulerControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SchedulerTasksNew_MouseUp);
            this.m_schedulerControl.CustomDrawDayViewTimeRuler += new DevExpress.XtraScheduler.CustomDrawObjectEventHandler(this.m_schedulerControl_CustomDrawDayViewTimeRuler);
            this.m_schedulerControl.CustomDrawGroupSeparator += new DevExpress.XtraScheduler.CustomDrawObjectEventHandler(this.m_schedulerControl_CustomDrawGroupSeparator);
            this.m_schedulerControl.PreparePopupMenu += new DevExpress.XtraScheduler.PreparePopupMenuEventHandler(this.m_schedulerControl_PreparePopupMenu);
            this.m_schedulerControl.GotoDateFormShowing += new DevExpress.XtraScheduler.GotoDateFormEventHandler(this.m_schedulerControl_GotoDateFormShowing);
            this.m_schedulerControl.CustomDrawTimeCell += new DevExpress.XtraScheduler.CustomDrawObjectEventHandler(this.m_schedulerControl_CustomDrawTimeCell);
            this.m_schedulerControl.EditAppointmentFormShowing += new DevExpress.XtraScheduler.AppointmentFormEventHandler(this.m_schedulerControl_EditAppointmentFormShowing);
            this.m_schedulerControl.AllowAppointmentDrag += new DevExpress.XtraScheduler.AppointmentOperationEventHandler(this.m_schedulerControl_AllowAppointmentDrag);
            this.m_schedulerControl.VisibleIntervalChanged += new System.EventHandler(this.m_schedulerControl_VisibleIntervalChanged);
            this.m_schedulerControl.ActiveViewChanging += new DevExpress.XtraScheduler.ActiveViewChangingEventHandler(this.m_schedulerControl_ActiveViewChanging);
            this.m_schedulerControl.DragDrop += new System.Windows.Forms.DragEventHandler(this.m_schedulerControl_DragDrop);
            this.m_schedulerControl.CustomDrawResourceHeader += new DevExpress.XtraScheduler.CustomDrawObjectEventHandler(this.m_schedulerControl_CustomDrawResourceHeader);
            // 
            // m_imageCollection
            // 
            this.m_imageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("m_imageCollection.ImageStream")));
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar2,
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 0;
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 1;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.Text = "Tools";
            this.bar1.Visible = false;
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            this.bar2.Visible = false;
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            this.bar3.Text = "Status bar";
            this.bar3.Visible = false;
            // 
            // m_schedulerStorage
            // 
            this.m_schedulerStorage.Appointments.AutoReload = false;
            this.m_schedulerStorage.Appointments.CustomFieldMappings.Add(new DevExpress.XtraScheduler.AppointmentCustomFieldMapping("Appointment", "Appointment"));
            this.m_schedulerStorage.Appointments.Mappings.Description = "Description";
            this.m_schedulerStorage.Appointments.Mappings.End = "End";
            this.m_schedulerStorage.Appointments.Mappings.Label = "Label";
            this.m_schedulerStorage.Appointments.Mappings.Location = "Location";
            this.m_schedulerStorage.Appointments.Mappings.ResourceId = "ResourceId";
            this.m_schedulerStorage.Appointments.Mappings.Start = "Start";
            this.m_schedulerStorage.Appointments.Mappings.Status = "Status";
            this.m_schedulerStorage.Appointments.Mappings.Subject = "Subject";
            this.m_schedulerStorage.Resources.AutoReload = false;
            this.m_schedulerStorage.Resources.CustomFieldMappings.Add(new DevExpress.XtraScheduler.ResourceCustomFieldMapping("Resource", "Resource"));
            this.m_schedulerStorage.Resources.Mappings.Caption = "Caption";
            this.m_schedulerStorage.Resources.Mappings.Id = "ID";
            this.m_schedulerStorage.Resources.Mappings.Image = "Image";
            // 
            // m_toolTipController
            // 
            this.m_toolTipController.BeforeShow += new DevExpress.Utils.ToolTipControllerBeforeShowEventHandler(this.m_toolTipController_BeforeShow);
            // 
            // m_contextMenu
            // 
            this.m_contextMenu.Manager = this.barManager1;
            this.m_contextMenu.Name = "m_contextMenu";
            // 
            // m_imageList
            // 
            this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
            this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_imageList.Images.SetKeyName(0, "marker2 copy.gif");
            // 
            // SchedulerDetailsNew
            // 
            this.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_schedulerControl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "SchedulerDetailsNew";
            this.Size = new System.Drawing.Size(503, 328);
            ((System.ComponentModel.ISupportInitialize)(this.m_schedulerControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_imageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_schedulerStorage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_contextMenu)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        #endregion

        /// <summary>
        /// Builds the navigator from the left, right, up, down and refresh commands and the zoomer
        /// from the minus and plus commands. They are stacked at the top-left corner, 37 px wide.
        /// BringToFront keeps them above the scheduler control that fills the area.
        /// ShowModeBase.ShowNavigator hides them in modes without paging.
        /// </summary>
        private void AddNavigator()
        {
            m_navigator = new NavigatorDer(new CommandLeft(this),
                                            new CommandRight(this),
                                            new CommandUp(this),
                                            new CommandDown(this),
                                            new CommandRefresh(this));

            m_zoomer = new ZoomerDer(new CommandMinus(this), new CommandPlus(this));
            m_navigator.Location = new Point(2, 2);
            m_navigator.Size = new Size(37, 37);
            m_zoomer.Location = new Point(2, 39);
            m_zoomer.Size = new Size(37, 15);

            Controls.Add(m_zoomer);
            Controls.Add(m_navigator);
            m_navigator.BringToFront();
            m_zoomer.BringToFront();
        }

        #region PageUp/PageDown
        /// <summary>
        /// Paging, zoom and left/right navigation all delegate to the current mode, so a mode that
        /// does not override them makes these calls do nothing.
        /// </summary>
        public void PageDown() 
        { 
            m_showModeBase.PageDown(); 
        }
        
        public void PageUp() 
        { 
            m_showModeBase.PageUp(); 
        }
        #endregion

        #region ZoomIn/Out
        public void ZoomIn() 
        {
            m_showModeBase.ZoomIn();
        }

        public void ZoomOut()
        {
            m_showModeBase.ZoomOut();
        }

        public void ZoomFullDay() 
        {
            m_showModeBase.ZoomFullDay();
        }
        #endregion

        #region Side
        public void GoLeft()
        {
            m_showModeBase.GoLeft();
        }

        public void GoRight()
        {
            m_showModeBase.GoRight();
        }

        /// <summary>
        /// Only moves Start to now. If that changes the visible state, the visible-interval handler
        /// raises VisibleAreaChanged.
        /// </summary>
        public void GoToToday()
        {
            m_schedulerControl.Start = DateTime.Now;
        }

        #endregion

        /// <summary>
        /// A drag may start only when the current mode allows it and the left button is held. Day
        /// is the only mode that overrides IsAllowDrug, so other views never allow dragging.
        /// </summary>
        private void m_schedulerControl_AllowAppointmentDrag(object sender, AppointmentOperationEventArgs e)
        {
            e.Allow = this.m_showModeBase.IsAllowDrug(e.Appointment) && System.Windows.Forms.Control.MouseButtons == MouseButtons.Left;
        }

        /// <summary>
        /// Stopping first makes the timer fire once per drop.
        /// </summary>
        void m_draggingTimer_Tick(object sender, EventArgs e)
        {
            m_draggingTimer.Stop();
            onRefreshPressed();
        }

        /// <summary>
        /// Hook for moves between servers. By default it lets the job move the schedule onto the
        /// target server.
        /// </summary>
        protected virtual void MoveToTargetServer(ISchedule sourceSchedule,IServer targetServer,ISchedule targetSchedule)
        {
            sourceSchedule.Job.MoveShedule(targetServer, targetSchedule);
        }

        /// <summary>
        /// Moves the dropped appointment's schedule to the time and server under the drop point.
        /// The schedule is cloned and shifted by the difference in time of day only, so the date
        /// part of the drop is ignored. Example: a 09:30 appointment dropped on a 14:00 cell adds
        /// 16200 seconds to both active start and active end.
        /// </summary>
        private void m_schedulerControl_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                SchedulerDragData data = e.Data.GetData(typeof(SchedulerDragData)) as SchedulerDragData;

                Appointment appointment = data.PrimaryAppointment;

                DateTime targetTime = GetDateFromPoint(new Point(e.X, e.Y));
                IServer sourceServer = ((AppointmentWrap)appointment.CustomFields["Appointment"]).Job.Server;
                IServer targetServer = GetResource(new Point(e.X, e.Y)).Server;

                // A drop earlier than the target server's clock only shows a notice; the move
                // still goes ahead.
                if (targetTime < targetServer.ServerDateTime)
                    MiscUtils.MessageInform(Resource.strJobWillHide, this.ParentForm);

                // The cast requires an AppointmentWrapFuture. Any other wrapper throws here, and
                // the general catch reports it.
                ISchedule sourceSchedule = ((AppointmentWrapFuture)appointment.CustomFields["Appointment"]).Schedule;
                
                ISchedule targetSchedule = sourceSchedule.Clone();
                TimeSpan moveTimeSpan = targetTime.TimeOfDay - appointment.Start.TimeOfDay;
                targetSchedule.ActiveStartDateTime = targetSchedule.ActiveStartDateTime.AddSeconds(moveTimeSpan.TotalSeconds);
                // If shifting the end throws, the end is set to 23:59:59 on its unshifted date,
                // and the shifted start is kept.
                try
                {
                    targetSchedule.ActiveEndDateTime = targetSchedule.ActiveEndDateTime.AddSeconds(moveTimeSpan.TotalSeconds);
                }
                catch
                {
                    targetSchedule.ActiveEndDateTime = new DateTime(targetSchedule.ActiveEndDateTime.Year,
                                                                    targetSchedule.ActiveEndDateTime.Month,
                                                                    targetSchedule.ActiveEndDateTime.Day,
                                                                    23,59,59);
                }

                // Same-server moves go straight to the job. Cross-server moves go through the
                // overridable MoveToTargetServer.
                if (sourceServer == targetServer)
                {
                    sourceSchedule.Job.MoveShedule(targetSchedule);
                }
                else
                {
                    MoveToTargetServer(sourceSchedule, targetServer, targetSchedule);
                }

                // Reload is delayed through the timer rather than raised from inside the drop
                // handler.
                m_draggingTimer.Start();
            }
            catch (JMException je)
            {
                // An overlap error is shown only as a warning and still triggers the reload. Any
                // other error shows an error message and leaves the view unrefreshed.
                if (je.JMResult == JMResult.Overlaped)
                {
                    MiscUtils.MessageWarning(je.Message, this.ParentForm);
                    m_draggingTimer.Start();
                }
                else
                {
                    MiscUtils.MessageError(je.Message, this.ParentForm);
                }
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, this.ParentForm);
            }
        }

        #region IJobsAct members
        /// <summary>
        /// Raises JobAdd with the selected resource's server and the start of the cell under the
        /// screen point.
        /// </summary>
        public void NewJob(Point pt)
        {
            OnJobAdd(GetCurrentResource().Server, GetDateFromPoint(pt));
        }

        /// <summary>
        /// These methods only forward to their events and do nothing when no one subscribes; the
        /// host carries out the actual job and schedule actions.
        /// </summary>
        public void EditJob(IJob job)
        {
            if (JobEdit != null)
                JobEdit(job );
        }

        public void DeleteJob(IJob job)
        {
            if (JobDelete != null)
                JobDelete(job);
        }

        public void StartJob(IJob job)
        {
            if (JobStart != null)
                JobStart(job);
        }

        public void StopJob(IJob job)
        {
            if (JobStop != null)
                JobStop(job);
        }

        public void EditScheduler(ISchedule sch)
        {
            if (SchedulerEdit != null)
                SchedulerEdit(sch);
        }

        public void DeleteScheduler(ISchedule sch)
        {
            if (SchedulerDelete != null)
                SchedulerDelete(sch);
        }

        #endregion

        #region IJobsAct Members

        /// <summary>
        /// Raises JobAdd with the target server and start time when subscribed.
        /// </summary>
        private void OnJobAdd(IServer server, DateTime start)
        {
            if (JobAdd != null)
                JobAdd(server, start);
        }

        public event JobAddAction JobAdd;
        public event JobAction JobEdit;
        public event JobAction JobDelete;
        public event JobAction JobStart;
        public event JobAction JobStop;
        public event SchedulerAction SchedulerEdit;
        public event SchedulerAction SchedulerDelete;

        #endregion

        #region ShowMode
        /// <summary>
        /// Default per-view behaviour: zero time scale, no time ruler, zero minute height, no
        /// dragging, paging and navigation do nothing, and every enable flag is false. Each
        /// instance is tied to one SchedulerDetailsNew and reaches into its private fields.
        /// </summary>
        public class ShowModeBase
        {
            protected SchedulerDetailsNew m_sch;

            public ShowModeBase(SchedulerDetailsNew sch)
            {
                m_sch = sch;
            }

            public virtual void Show() {}

            /// <summary>
            /// Shows or hides the navigator and zoomer together.
            /// </summary>
            public virtual void ShowNavigator(bool IsShow)
            {
                m_sch.m_navigator.Visible = IsShow;
                m_sch.m_zoomer.Visible = IsShow;
            }

            public virtual TimeSpan GetTimeScale() { return TimeSpan.Zero; }
            public virtual TimeRulerViewInfo getTRVI() { return null; }
            public virtual double getHeightOfMinute() { return 0; }
            public virtual bool IsAllowDrug(Appointment app) { return false; }

            #region Menu
            /// <summary>
            /// Rebuilds the time-cell menu from scratch. New Job is enabled only when at least one
            /// resource is loaded, and the other items follow the control's enable flags.
            /// BeginGroup starts the zoom and paging groups. The point is kept in CommandNewJob for
            /// NewJob.
            /// </summary>
            public virtual void CreateMenuForTimeSell(Point pt) 
            {
                m_sch.m_contextMenu.ItemLinks.Clear();
                m_sch.m_contextMenu.AddItem(new MenuItemDer(m_sch, Resource.mnuCreateNewJob, new CommandNewJob(m_sch, pt), m_sch.m_sw.Resources.Count > 0));
                m_sch.m_contextMenu.AddItem(new MenuItemDer(m_sch, Resource.mnuGotoToday, new CommandGotoToday(m_sch), m_sch.GoToTodayEnabled));
                
                m_sch.m_contextMenu.AddItem(new MenuItemDer(m_sch, Resource.mnuZoomIn, new CommandPlus(m_sch), m_sch.ZoomInEnabled)).BeginGroup = true;
                m_sch.m_contextMenu.AddItem(new MenuItemDer(m_sch, Resource.mnuZoomOut, new CommandMinus(m_sch), m_sch.ZoomOutEnabled));
                m_sch.m_contextMenu.AddItem(new MenuItemDer(m_sch, Resource.mnuZoomtoFullDay, new CommandFullDay(m_sch), m_sch.ZoomToFullDayEnabled));

                m_sch.m_contextMenu.AddItem(new MenuItemDer(m_sch, Resource.mnuPageUp, new CommandUp(m_sch), m_sch.PageUpEnabled)).BeginGroup = true;
                m_sch.m_contextMenu.AddItem(new MenuItemDer(m_sch, Resource.mnuPageDown, new CommandDown(m_sch), m_sch.PageDownEnabled));
            }

            /// <summary>
            /// Same as the time-cell menu, minus New Job, since the ruler has no resource to put a
            /// job on.
            /// </summary>
            public virtual void CreateMenuForTimeRule()
            {
                m_sch.m_contextMenu.ItemLinks.Clear();
                m_sch.m_contextMenu.AddItem(new MenuItemDer(m_sch, Resource.mnuGotoToday, new CommandGotoToday(m_sch), m_sch.GoToTodayEnabled));
                m_sch.m_contextMenu.AddItem(new MenuItemDer(m_sch, Resource.mnuZoomIn, new CommandPlus(m_sch), m_sch.ZoomInEnabled)).BeginGroup = true;
                m_sch.m_contextMenu.AddItem(new MenuItemDer(m_sch, Resource.mnuZoomOut, new CommandMinus(m_sch), m_sch.ZoomOutEnabled));
                m_sch.m_contextMenu.AddItem(new MenuItemDer(m_sch, Resource.mnuZoomtoFullDay, new CommandFullDay(m_sch), m_sch.ZoomToFullDayEnabled));
                
                m_sch.m_contextMenu.AddItem(new MenuItemDer(m_sch, Resource.mnuPageUp, new CommandUp(m_sch), m_sch.PageUpEnabled)).BeginGroup = true;
                m_sch.m_contextMenu.AddItem(new MenuItemDer(m_sch, Resource.mnuPageDown, new CommandDown(m_sch), m_sch.PageDownEnabled));
            }

            // PageDown/PageUp
            public virtual void PageDown(){}
            public virtual void PageUp(){}
            // ZoomIn/Out/FullDay
            public virtual void ZoomIn() {}
            public virtual void ZoomOut() {}
            public virtual void ZoomFullDay() {}
            // Left/Right
            public virtual void GoLeft() {}
            public virtual void GoRight() {}
            // Enable Menu
            public virtual bool PageDownEnabled { get { return false; } }
            public virtual bool PageUpEnabled { get { return false; } }
            public virtual bool ZoomToFullDayEnabled { get { return false; } }
            public virtual bool ZoomInEnabled { get { return false; } }
            public virtual bool ZoomOutEnabled { get { return false; } }
            #endregion
        }

        /// <summary>
        /// Timeline view: navigator hidden, empty time-cell menu, and the base ruler menu and
        /// defaults otherwise.
        /// </summary>
        public class TimeLine : ShowModeBase
        {
            public TimeLine(SchedulerDetailsNew ctrl) : base(ctrl) { }

            #region ShowMode Members

            public override void Show()
            {
                m_sch.m_schedulerControl.ActiveViewType = SchedulerViewType.Timeline;
                ShowNavigator(false);
            }

            /// <summary>
            /// Checks the timeline scales from index 6 downward, and the first enabled one sets the
            /// scale. Index 6 gives 15 minutes, 5 one hour, 4 one day, 3 seven days, 2 thirty-one
            /// days and 0 a year. When none of these is enabled the result stays 24 hours.
            /// </summary>
            public override TimeSpan GetTimeScale()
            {
                TimeSpan scale = new TimeSpan(24, 0, 0);
                TimeScaleCollection timeScale = m_sch.m_schedulerControl.TimelineView.Scales;
                if (timeScale[6].Enabled) scale = new TimeSpan(0, 15, 0);
                else if (timeScale[5].Enabled) scale = new TimeSpan(1, 0, 0);
                else if (timeScale[4].Enabled) scale = new TimeSpan(24, 0, 0);
                else if (timeScale[3].Enabled) scale = new TimeSpan(7 * 24, 0, 0);
                else if (timeScale[2].Enabled) scale = new TimeSpan(31 * 24, 0, 0);
                else if (timeScale[0].Enabled) scale = new TimeSpan(365 * 24, 0, 0);
                return scale;
            }
            #endregion

            #region Menu
            /// <summary>
            /// Clearing the menu leaves it empty, so no time-cell menu appears in this view.
            /// </summary>
            public override void CreateMenuForTimeSell(Point pt)
            {
                m_sch.m_contextMenu.ItemLinks.Clear();               
            }

            // for TimeLine mode menu do not created
            #endregion
        }

        /// <summary>
        /// Day view: navigator shown, drag allowed, one-day steps, and zoom through the DayView
        /// time slots.
        /// </summary>
        public class Day : ShowModeBase
        {
            /// <summary>
            /// DayView captured once at construction. The mode object is rebuilt on each ModeShow,
            /// so this reference is not refreshed in between.
            /// </summary>
            private DayView m_dv;

            public Day(SchedulerDetailsNew ctrl) : base(ctrl)
            {
                m_dv = ctrl.m_schedulerControl.DayView;
            }

            #region ShowMode Members

            public override void Show()
            {
                m_sch.m_schedulerControl.ActiveViewType = SchedulerViewType.Day;
                ShowNavigator(true);
            }

            public override TimeSpan GetTimeScale()
            {
                return m_dv.TimeScale;
            }

            /// <summary>
            /// First time ruler of the laid-out view. It is null before the view info exists, and
            /// GetCurrentTimeY then returns -1.
            /// </summary>
            public override TimeRulerViewInfo getTRVI()
            {
                if( m_dv.ViewInfo == null ) return null;
                return m_dv.ViewInfo.TimeRulers[0];
            }

            /// <summary>
            /// Pixels per minute is the first row's height divided by the minutes in the scale.
            /// Example: 48 px rows at a 60-minute scale give 0.8 px.
            /// </summary>
            public override double getHeightOfMinute()
            {               
                double height = (double)m_dv.ViewInfo.Rows[0].Bounds.Height;
                return height / m_dv.TimeScale.TotalMinutes;
            }

            /// <summary>
            /// Allows dragging only for appointments whose "Appointment" field holds an
            /// AppointmentWrap that reports IsAllowDrag.
            /// </summary>
            public override bool IsAllowDrug(Appointment app)
            {
                return app != null && app.CustomFields["Appointment"] != null
                        && app.CustomFields["Appointment"] is AppointmentWrap 
                        && ((AppointmentWrap) app.CustomFields["Appointment"]).IsAllowDrag;
            }
            #endregion
            #region Left/Right
            /// <summary>
            /// Steps the view one day back. GoRight steps one day forward.
            /// </summary>
            public override void GoLeft()
            {
                m_sch.m_schedulerControl.Start = m_sch.m_schedulerControl.Start.Subtract(new TimeSpan(24, 0, 0));
            }

            public override void GoRight()
            {
                m_sch.m_schedulerControl.Start = m_sch.m_schedulerControl.Start.Add(new TimeSpan(24, 0, 0));
            }
            #endregion

            #region Enabled
            /// <summary>
            /// True while the last visible row ends before 23:59:59, and false when no rows are
            /// visible.
            /// </summary>
            public override bool PageDownEnabled 
            {
                get 
                {
                    DayViewRowCollection rows = m_dv.ViewInfo.VisibleRows;
                    if (rows.Count > 0)
                    {
                        DayViewRow r = rows[rows.Count - 1];
                        return r.Interval.End < new TimeSpan(23, 59, 59);
                    }
                    return false;
                }
            }

            /// <summary>
            /// Enabled while the top row is later than the time of day of the visible start.
            /// </summary>
            public override bool PageUpEnabled
            {
                get 
                {
                    return m_dv.TopRowTime > m_sch.Start.TimeOfDay;
                }
            }

            /// <summary>
            /// Full day means the one-hour scale, so this is off when already there. ZoomOutEnabled
            /// uses the same test, as one hour is the coarsest step reached.
            /// </summary>
            public override bool ZoomToFullDayEnabled
            {
                get 
                {
                    return m_dv.TimeScale != new TimeSpan(1, 0, 0);
                }
            }

            /// <summary>
            /// One minute is the slot appended by AddMinuteSlot, which is the finest step.
            /// </summary>
            public override bool ZoomInEnabled 
            { 
                get
                {
                    return m_dv.TimeScale != new TimeSpan(0, 1, 0); 
                }
            }

            public override bool ZoomOutEnabled
            {
                get
                {
                    return m_dv.TimeScale != new TimeSpan(1, 0, 0);
                }
            }
            #endregion
            #region Zoom
            /// <summary>
            /// Scrolls by one row (one scale step), not by a screen. Example: at 15 minutes, a top
            /// row of 08:00 becomes 08:15.
            /// </summary>
            public override void PageDown()
            {
                m_dv.TopRowTime = m_dv.TopRowTime + m_dv.TimeScale;
            }

            /// <summary>
            /// Stops at 00:00, so the top row never goes below midnight.
            /// </summary>
            public override void PageUp()
            {
                if (m_dv.TopRowTime != TimeSpan.Zero)
                    m_dv.TopRowTime = m_dv.TopRowTime - m_dv.TimeScale;
            }

            /// <summary>
            /// Moves to the next slot in TimeSlots, then pushes the new scale to the data source
            /// and reloads the visible period. A scale not found in the list gives index -1, which
            /// selects slot 0.
            /// </summary>
            public override void ZoomIn()
            {
                int index = getCurrentTimeSlot();
                if (index < m_dv.TimeSlots.Count - 1)
                {
                    m_dv.TimeScale = m_dv.TimeSlots[index + 1].Value;
                    m_sch.m_sw.Scale = GetTimeScale();
                    m_sch.ShowVisiblePeriod();
                }
            }

            /// <summary>
            /// Moves to the previous slot. Index 0, or a scale not in the list (-1), leaves the
            /// scale unchanged.
            /// </summary>
            public override void ZoomOut()
            {
                int index = getCurrentTimeSlot();
                if (index > 0)
                {
                    m_dv.TimeScale = m_dv.TimeSlots[index - 1].Value;
                    m_sch.m_sw.Scale = GetTimeScale();
                    m_sch.ShowVisiblePeriod();
                }
            }

            /// <summary>
            /// Sets the one-hour scale directly. Unlike ZoomIn and ZoomOut, it neither sets
            /// m_sw.Scale nor reloads.
            /// </summary>
            public override void ZoomFullDay() 
            {
                m_dv.TimeScale = new TimeSpan(0, 60, 0); 
            }

            /// <summary>
            /// Linear search for the slot whose value equals the current scale. It returns -1 when
            /// there is none.
            /// </summary>
            protected int getCurrentTimeSlot()
            {
                int index = -1;
                for (int i = 0; i < m_dv.TimeSlots.Count; i++)
                {
                    TimeSpan ts = m_dv.TimeSlots[i].Value;
                    if (ts.Equals(m_dv.TimeScale))
                    {
                        index = i;
                        break;
                    }
                }
                return index;
            }
            #endregion
        }

        /// <summary>
        /// Month view: navigator hidden, 24-hour scale, empty time-cell menu, and base defaults
        /// otherwise.
        /// </summary>
        public class Month: ShowModeBase
        {

            public Month(SchedulerDetailsNew ctrl) : base(ctrl) { }

            #region ShowMode Members

            public override void Show()
            {
                m_sch.m_schedulerControl.ActiveViewType = SchedulerViewType.Month;
                ShowNavigator(false);
            }

            public override TimeSpan GetTimeScale()
            {
                return new TimeSpan(24, 0, 0);
            }
            #endregion

            #region Menu
            public override void CreateMenuForTimeSell(Point pt)
            {
                m_sch.m_contextMenu.ItemLinks.Clear();
            }

            // for month mode menu do not created
            #endregion
        }

        /// <summary>
        /// Week view: navigator hidden, 24-hour scale, empty time-cell menu, and base defaults
        /// otherwise.
        /// </summary>
        public class Week : ShowModeBase
        {
            public Week(SchedulerDetailsNew ctrl) : base(ctrl) { }

            #region ShowMode Members

            public override void Show()
            {
                m_sch.m_schedulerControl.ActiveViewType = SchedulerViewType.Week;
                ShowNavigator(false);
            }

            public override TimeSpan GetTimeScale()
            {
                return new TimeSpan(24, 0, 0);
            }
            #endregion

            #region Menu
            public override void CreateMenuForTimeSell(Point pt)
            {
                m_sch.m_contextMenu.ItemLinks.Clear();
            }

            // for week mode menu do not created
            #endregion
    
        }

        /// <summary>
        /// Work-week view: navigator shown, one-week steps, and zoom through the WorkWeekView
        /// slots. It reports a 24-hour scale to the data source and does not override IsAllowDrug,
        /// so dragging stays off.
        /// </summary>
        public class WorkWeek : ShowModeBase
        {
            private WorkWeekView m_wwv;
            public WorkWeek(SchedulerDetailsNew ctrl) : base(ctrl) 
	        {
                m_wwv = ctrl.m_schedulerControl.WorkWeekView;
	        }

            #region ShowMode Members

            public override void Show()
            {
                m_sch.m_schedulerControl.ActiveViewType = SchedulerViewType.WorkWeek;

                ShowNavigator(true);
            }

            public override TimeSpan GetTimeScale()
            {
                return new TimeSpan(24, 0, 0);
            }

            /// <summary>
            /// First time ruler of the work-week view info, used for the current-time y and the
            /// arrows.
            /// </summary>
            public override TimeRulerViewInfo getTRVI()
            {                
                return m_wwv.ViewInfo.TimeRulers[0];
            }

            /// <summary>
            /// Same formula as Day: the first row's height divided by the minutes in the work-week
            /// view's time scale.
            /// </summary>
            public override double getHeightOfMinute()
            {
                double height = (double)m_wwv.ViewInfo.Rows[0].Bounds.Height;
                return height / ((DayView)m_wwv).TimeScale.TotalMinutes;
            }
            #endregion
            #region Zoom
            /// <summary>
            /// Scrolls by one scale step; PageUp stops at 00:00.
            /// </summary>
            public override void PageDown()
            {
                m_wwv.TopRowTime = m_wwv.TopRowTime + m_wwv.TimeScale;
            }

            public override void PageUp()
            {
                if (m_wwv.TopRowTime != TimeSpan.Zero)
                    m_wwv.TopRowTime = m_wwv.TopRowTime - m_wwv.TimeScale;
            }


            public override void ZoomIn()
            {
                int index = getCurrentTimeSlot();
                // WorkWeek walks the slot list in the same direction as Day: zooming in moves
                // to a higher index.
                if (index < m_wwv.TimeSlots.Count - 1)
                {
                    m_wwv.TimeScale = m_wwv.TimeSlots[index + 1].Value;
                    m_sch.m_sw.Scale = GetTimeScale();
                    m_sch.ShowVisiblePeriod();
                }
            }

            public override void ZoomOut()
            {
                int index = getCurrentTimeSlot();
                if (index > 0)
                {
                    m_wwv.TimeScale = m_wwv.TimeSlots[index-1].Value;
                    m_sch.m_sw.Scale = GetTimeScale();
                    m_sch.ShowVisiblePeriod();
                }
            }

            public override void ZoomFullDay()
            {
                m_wwv.TimeScale = new TimeSpan(0, 60, 0);
            }

            /// <summary>
            /// Linear search for the current scale among the work-week slots. It returns -1 when
            /// there is none.
            /// </summary>
            protected int getCurrentTimeSlot()
            {
                int index = -1;
                for (int i = 0; i < m_wwv.TimeSlots.Count; i++)
                {
                    TimeSpan ts = m_wwv.TimeSlots[i].Value;
                    if (ts.Equals(m_wwv.TimeScale))
                    {
                        index = i;
                        break;
                    }
                }
                return index;
            }
            #endregion
            #region Left/Right
            /// <summary>
            /// Steps the view one week back. GoRight steps one week forward.
            /// </summary>
            public override void GoLeft()
            {
                m_sch.m_schedulerControl.Start = m_sch.m_schedulerControl.Start.Subtract(new TimeSpan(7 * 24, 0, 0));
            }

            public override void GoRight()
            {
                m_sch.m_schedulerControl.Start = m_sch.m_schedulerControl.Start.Add(new TimeSpan(7 * 24, 0, 0));
            }
            #endregion
            #region Enabled
            /// <summary>
            /// True while the last visible row ends before 23:59:59.
            /// </summary>
            public override bool PageDownEnabled
            {
                get
                {
                    DayViewRowCollection rows = m_wwv.ViewInfo.VisibleRows;
                        DayViewRow r = rows[rows.Count - 1];
                        return r.Interval.End < new TimeSpan(23, 59, 59);
                }
            }

            /// <summary>
            /// Enabled while the top row is later than the time of day of the visible start.
            /// </summary>
            public override bool PageUpEnabled
            {
                get
                {
                    return m_wwv.TopRowTime > m_sch.Start.TimeOfDay;
                }
            }

            /// <summary>
            /// Off at the one-hour scale. ZoomOutEnabled mirrors this, and ZoomInEnabled is off at
            /// one minute.
            /// </summary>
            public override bool ZoomToFullDayEnabled
            {
                get
                {
                    return m_wwv.TimeScale != new TimeSpan(1, 0, 0);
                }
            }

            public override bool ZoomInEnabled
            {
                get
                {
                    return m_wwv.TimeScale != new TimeSpan(0, 1, 0);
                }
            }

            public override bool ZoomOutEnabled
            {
                get
                {
                    return m_wwv.TimeScale != new TimeSpan(1, 0, 0);
                }
            }
            #endregion
        }

        /// <summary>
        /// The only place the mode changes. The view-changing handler is detached while the new
        /// mode object is built and Show sets ActiveViewType, and is reattached in finally even if
        /// that throws. ModeChanged is not raised here, only from the view-changing handler.
        /// </summary>
        public void ModeShow(ShowMode mode)
        {
            EnableEventActiveViewChanging(false);

            try
            {
                m_showModeBase = CreateShowMode(mode);
                m_mode = mode;
                m_showModeBase.Show();
            }
            finally
            {
                EnableEventActiveViewChanging(true);
            }
        }

        /// <summary>
        /// The mode last applied by ModeShow. It stays at the enum default until ModeShow first
        /// runs, even though the constructor installs a Day object.
        /// </summary>
        public ShowMode Mode {get{return m_mode;}}
        public event EventHandler<Quest.JobManagement.Events.SchedulerModeChanged> ModeChanged;
        private ShowMode m_mode;
        /// <summary>
        /// Returns a new mode object on each call. An unknown value throws
        /// ArgumentOutOfRangeException before m_showModeBase or m_mode change.
        /// </summary>
        private ShowModeBase CreateShowMode(ShowMode mode)
        {
            switch (mode)
            {
                case ShowMode.Day :
                    return new Day(this);
                case ShowMode.WorkWeek:
                    return new WorkWeek(this);
                case ShowMode.Week :
                    return new Week(this);
                case ShowMode.Month :
                    return new Month(this);
                case ShowMode.TimeLine :
                    return new TimeLine(this);
                default :
                    throw new ArgumentOutOfRangeException("mode");
            }
        }

        /// <summary>
        /// Removing with a new delegate instance works because delegates compare equal by target
        /// and method. Each detach pairs with the reattach in ModeShow's finally, so the designer's
        /// single subscription is restored.
        /// </summary>
        private void EnableEventActiveViewChanging(bool IsEnable)
        {
            if (IsEnable)
                this.m_schedulerControl.ActiveViewChanging += new ActiveViewChangingEventHandler(m_schedulerControl_ActiveViewChanging);
            else
                this.m_schedulerControl.ActiveViewChanging -= new ActiveViewChangingEventHandler(m_schedulerControl_ActiveViewChanging);
        }

        /// <summary>
        /// Current view behaviour. Paging, zoom, navigation, menus, drag rules and ruler geometry
        /// all delegate to it. It is set to Day in MyInitializeComponent and replaced only by
        /// ModeShow.
        /// </summary>
        private SchedulerDetailsNew.ShowModeBase m_showModeBase;
        #endregion
    }
}
