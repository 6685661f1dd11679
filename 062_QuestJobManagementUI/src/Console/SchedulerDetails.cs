/*
 * Shows the jobs, schedules and run histories of one or more servers as appointments in a
 * scheduler control, with one resource per server. AddAppointmentsForServer registers the server
 * in m_serversStorage, which supplies the resource id. It then turns each job's schedule
 * occurrences and each history's executions in the visible interval into appointments. Every
 * appointment passes through fixAppointment and addAppointmentToStorage, and it carries an
 * AppointmentContainer in its "Tag" custom field that links it back to its schedule or execution.
 * Removal works only while m_allowDeleteAppointments is true, because the storage's
 * AppointmentDeleting handler cancels every other delete. Zooming reloads all servers through
 * ShowVisiblePeriod. Menu, drag and edit actions are passed to the host as events, and a dropped
 * appointment is applied later by a timer tick that moves the schedule.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using Quest.JobManagement.Factory;

namespace Quest.JobManagement.UI.Console
{
    /// <summary>
    /// Summary description for SchedulerDetails.
    /// </summary>
	public class SchedulerDetails: BaseCtrlDevExp, IBackgroundThread
	{
		#region === Member variables ===

		/// <summary>
		/// Set once the user answers No to the maximum-appointments question, so
		/// addAppointmentToStorage does not ask again. Only DeleteStorageForServer clears it.
		/// </summary>
		private bool m_maxAppointmentsCountException = false;

		protected bool m_NewJob = false;
		/// <summary>
		/// Popup whose items m_spmNewJobMenu_BeforePopup rebuilds before each showing, with one
		/// entry per loaded server.
		/// </summary>
		protected SchedulerPopupMenu m_spmNewJobMenu;
		/// <summary>
		/// Placeholder "click to zoom" appointments, one per time slot. Each entry gathers the jobs
		/// and histories whose runs fall in that slot, and it is removed from storage once both of
		/// its lists are empty. The list is shared by all servers.
		/// </summary>
		protected ServiceAppCol    m_ServiceApps;
		/// <summary>
		/// When true, raiseCalendarEvent does not raise VisibleAreaChanged.
		/// </summary>
		protected bool m_bBlockSchedulerRefreshing;
        /// <summary>
        /// Bold and regular copies of the status item's font, created on the first SetStatusFont
        /// call and reused after that.
        /// </summary>
        protected System.Drawing.Font fActive;
        protected System.Drawing.Font fInactive;
		/// <summary>
		/// Holds dragged appointment. Create is not posible because of graph limitations
		/// (Handled by m_draggingTimer).
		/// </summary>
		protected static Appointment m_draggedAppointment;
		/// <summary>
		/// Copy of the dragged appointment as it was before the drop, taken in
		/// schedulerControl1_DragDrop. The drag timer reads the source schedule from its Tag, and
		/// handleException puts it back into storage when the move fails.
		/// </summary>
		protected Appointment m_oldAppointment;

		/// <summary>
		/// Mirrors Options.UseDoubleClick. When true, occurrences that do not start on a time-scale
		/// boundary, and any occurrence outside the day view, are collapsed into service
		/// appointments instead of real ones.
		/// </summary>
		protected bool m_addAppointmentWithZoom;
		/// <summary>
		/// Chooses the branch in fixAppointment: false clips appointments to the visible range,
		/// true marks range-spanning ones as all-day. Only Options_OptionsChanged sets it, so it
		/// stays false until options change.
		/// </summary>
		protected bool m_putAllDayAppointmentsToTheTopOfControl;


		/// <summary>
		/// One ServerStorage per loaded server. It maps between server, resource and resource id,
		/// and it also records the pixel span of the separator to the left of that server's column,
		/// which the draw handlers use.
		/// </summary>
		protected ServerStorageCollection m_serversStorage;
		/// <summary>
		/// Width of the group separator. It starts at 12 and is updated from each drawn separator,
		/// and CustomDrawResourceHeader subtracts it from a header's left edge.
		/// </summary>
		protected int m_resourceSeparatorWidth;
		protected ToolTip m_serverTimeToolTip;
		/// <summary>
		/// Gate read by schedulerStorage1_AppointmentDeleting. While false, every delete is
		/// cancelled, including deletes made by the user in the control. Code that removes
		/// appointments sets it true just for its own removal and back to false right after.
		/// </summary>
		protected bool m_allowDeleteAppointments;

		private System.ComponentModel.IContainer components;
		protected DevExpress.XtraScheduler.SchedulerControl schedulerControl1;
		protected DevExpress.XtraScheduler.SchedulerStorage schedulerStorage1;
		protected DevExpress.XtraBars.BarManager barManager1;
		public DevExpress.XtraBars.Bar bar1;
		protected DevExpress.XtraBars.BarStaticItem bsiStatus;
		/// <summary>
		/// Its BeforeShow handler builds the job tooltip from the appointment's subject and
		/// description.
		/// </summary>
		protected Quest.JobManagement.UI.Controls.QuestToolTipController toolTipController1;
		protected DevExpress.Utils.ImageCollection imageCollection1;
		/// <summary>
		/// Zoom buttons. zoomer1_Click steps the time scale in or out, and the control is shown
		/// only with the navigator in day mode.
		/// </summary>
		protected Zoomer zoomer1;
		/// <summary>
		/// Day-navigation buttons handled by navigator1_Click. It is enabled only while at least
		/// one server is loaded.
		/// </summary>
		protected Navigator navigator1;
		/// <summary>
		/// Image 0 is the arrow drawn at a server's clock offset in the separator.
		/// </summary>
		protected System.Windows.Forms.ImageList imageList1;
		protected DevExpress.XtraBars.BarDockControl barDockControlTop;
		protected DevExpress.XtraBars.BarDockControl barDockControlBottom;
		protected DevExpress.XtraBars.BarDockControl barDockControlLeft;
		protected DevExpress.XtraBars.BarDockControl barDockControlRight;
		protected System.Windows.Forms.ContextMenuStrip contextMenuStrip1_OLD;
		protected DevExpress.XtraBars.BarButtonItem createNewJobToolStripMenuItem;
		protected DevExpress.XtraBars.BarButtonItem goToTodayToolStripMenuItem;
		protected DevExpress.XtraBars.BarButtonItem zoomInToolStripMenuItem;
		protected DevExpress.XtraBars.BarButtonItem zoomOutToolStripMenuItem;
		protected DevExpress.XtraBars.BarButtonItem zoomToFullDayToolStripMenuItem;
		protected DevExpress.XtraBars.BarButtonItem pageUpToolStripMenuItem;
		protected DevExpress.XtraBars.BarButtonItem pageDownToolStripMenuItem;
		protected DevExpress.XtraBars.BarButtonItem editJobToolStripMenuItem;
		protected DevExpress.XtraBars.BarButtonItem deleteJobToolStripMenuItem;
		protected DevExpress.XtraBars.BarButtonItem editScheduleToolStripMenuItem;
		protected DevExpress.XtraBars.BarButtonItem deleteScheduleToolStripMenuItem;
		protected DevExpress.XtraBars.BarButtonItem startJobToolStripMenuItem;
		protected DevExpress.XtraBars.BarButtonItem stopJobToolStripMenuItem;
		protected DevExpress.XtraBars.BarButtonItem toolStripSeparator2;
		protected DevExpress.XtraBars.BarButtonItem toolStripSeparator3;
		protected DevExpress.XtraBars.BarButtonItem toolStripSeparator4;
		protected DevExpress.XtraBars.BarButtonItem toolStripSeparator1;
		/// <summary>
		/// Menu that CreateDefaultMenu refills and that CreateIMenu wraps for the host's ShowMenu
		/// handler.
		/// </summary>
		protected DevExpress.XtraBars.PopupMenu contextMenuStrip1;
		/// <summary>
		/// The menu actually shown on a right mouse-up. MyInitializeComponent fills it once with
		/// the job, navigation and zoom items.
		/// </summary>
		protected DevExpress.XtraBars.PopupMenu popupMenuDevX123;
		#endregion === Member variables ===

		#region === Properties ===

		/// <summary>
		/// Builds a new server collection from the current storages on every read, so adding to or
		/// removing from the result does not change the loaded servers.
		/// </summary>
		public IServerCol LoadedServers 
		{
			get
			{
				IServerCol LoadedServers = JMFactory.Factory.ServerColCreate();
                foreach (ServerStorage ss in this.m_serversStorage)
					LoadedServers.Add( ss.Server);			
				return LoadedServers;
			}
		}

	    #endregion === Properties ===


        #region === Events ===

        public delegate void AppEventHandler(object sender, AppEventArgs args);
        public delegate void JobActionEventHandler(IJob job, IServer server);

        /// <summary>
        /// Raised by createJob_Click and smiServer_Click with ServerName set. When the click came
        /// from a cell, App is also set to an appointment spanning the clicked interval.
        /// </summary>
        public event AppEventHandler JobAdding;
        public event AppEventHandler JobDeleting;
        public event AppEventHandler JobChanging;
        public event AppEventHandler ScheduleChanging;
        public event AppEventHandler ScheduleDeleting;
        /// <summary>
        /// Raised through raiseCalendarEvent when the visible interval changes or the view is
        /// zoomed to a full day. It is suppressed while m_bBlockSchedulerRefreshing is set.
        /// </summary>
        public event CalendarEventHandler VisibleAreaChanged;
        /// <summary>
        /// Raised after the navigator arrows or Go To Today change schedulerControl1.Start. The
        /// control does not reload appointments itself, so the host is expected to.
        /// </summary>
        public event EventHandler DateChanged;
        /// <summary>
        /// Raised by onRefreshPressed, after an options change, after a drag move, and from the
        /// navigator's refresh button.
        /// </summary>
        public event EventHandler RefreshPressed;
        /// <summary>
        /// Raised with a position increment of 1 per job or history processed, so a host progress
        /// bar can advance step by step.
        /// </summary>
        public event ProgressEventHandler Progress;
        public event AppEventHandler JobStarting;
        public event AppEventHandler JobStopping;
        public event JobActionEventHandler JobMoved;
        /// <summary>
        /// Raised when the user declines to load beyond the maximum appointment count, just before
        /// addAppointmentToStorage throws.
        /// </summary>
        public event EventHandler StopReading;
        public event JMShowMenu ShowMenu;
        /// <summary>
        /// The handler returns true when it has shown its own dialog. In that case
        /// schedulerControl1_EditAppointmentFormShowing does not raise JobChanging.
        /// </summary>
        public event IsShowCustomDialog ShowCustomDialog;
        /// <summary>
        /// The handler receives the tooltip text and title by reference and can rewrite both before
        /// they are shown.
        /// </summary>
        public event ShowToolTip ShowCustomToolTip;

		#endregion === Events ===

		#region === Properties ===

		/// <summary>
		/// Last visible instant: the visible intervals' end is exclusive, so one millisecond is
		/// taken off. For a single day shown, the end at the next midnight gives 23:59:59.999 of
		/// the shown day.
		/// </summary>
		public DateTime End
		{
			get
			{
				return schedulerControl1.ActiveView.GetVisibleIntervals().End.AddMilliseconds(-1);
			}
		}

		public ServerStorageCollection ServerStorages
		{
			get
			{
				return m_serversStorage;
			}
		}

		public SchedulerControl Scheduler
		{
			get{ return schedulerControl1; }
		}

        public SchedulerStorage Storage
		{
			get{ return schedulerStorage1; }
		}

		/// <summary>
		/// In day view the date of the first visible day is combined with
		/// DayView.VisibleTime.Start, so hours hidden above the visible time are excluded. For
		/// example, the 10th with visible time starting at 08:00 gives the 10th at 08:00:00. Other
		/// views return the interval start unchanged.
		/// </summary>
		public DateTime Start
		{
			get
			{
				if ( schedulerControl1.ActiveViewType == SchedulerViewType.Day )
					return new DateTime(
						schedulerControl1.ActiveView.GetVisibleIntervals().Start.Year,
						schedulerControl1.ActiveView.GetVisibleIntervals().Start.Month,
						schedulerControl1.ActiveView.GetVisibleIntervals().Start.Day,
						this.schedulerControl1.DayView.VisibleTime.Start.Hours,
						this.schedulerControl1.DayView.VisibleTime.Start.Minutes,
						this.schedulerControl1.DayView.VisibleTime.Start.Seconds);
				return schedulerControl1.ActiveView.GetVisibleIntervals().Start;
			}
		}

		/// <summary>
		/// Month of the first visible day, as computed by MiscUtils. generateAppointments walks
		/// occurrences up to MonthEnd.
		/// </summary>
		public DateTime MonthStart
		{
			get
			{
				return MiscUtils.MonthStart(schedulerControl1.ActiveView.GetVisibleIntervals().Start);
			}
		}

        public DateTime MonthEnd
		{
			get
			{
				return MiscUtils.MonthEnd(this.schedulerControl1.ActiveView.GetVisibleIntervals().Start);
			}
		}

		#region === Work with zoom ===

		/// <summary>
		/// The hour scale counts as the coarsest step, so Zoom To Full Day and Zoom Out are
		/// disabled once the scale is one hour.
		/// </summary>
		public bool ZoomToFullDayEnabled
		{
			get
			{
				return schedulerControl1.DayView.TimeScale != m_tsHour;
			}
		}

		/// <summary>
		/// The one-minute slot added in MyInitializeComponent is the finest step, so Zoom In is
		/// disabled at that scale.
		/// </summary>
		public bool ZoomInEnabled
		{
			get
			{
				return schedulerControl1.DayView.TimeScale != m_tsMinute;
			}
		}

		public bool ZoomOutEnabled
		{
			get
			{
				return schedulerControl1.DayView.TimeScale != m_tsHour;
			}
		}

		#endregion === Work with zoom ===

		/// <summary>
		/// True while the last visible row ends before End's time of day less one second, meaning
		/// more rows lie below. With End at 23:59:59.999 and the last row ending at 18:00, 18:00
		/// &lt; 23:59:58.999 and paging down is allowed. An empty row list also returns true, and a
		/// view other than day view returns false.
		/// </summary>
		public bool PageDownEnabled
		{
			get
			{
				DayViewInfo dvi = this.schedulerControl1.ActiveView.ViewInfo as DayViewInfo;
				if ( dvi != null )
				{
					DayViewRowCollection it = dvi.VisibleRows;
					if ( it.Count == 0 ) return true;
					DayViewRow last = it[it.Count - 1];
					
					return last.Interval.End < this.End.AddSeconds(-1).TimeOfDay;
				}
				return false;
			}
		}

		/// <summary>
		/// True when the top row is later than the visible day's start time, meaning rows are
		/// scrolled off above.
		/// </summary>
		public bool PageUpEnabled
		{
			get
			{
                return schedulerControl1.DayView.TopRowTime > schedulerControl1.ActiveView.GetVisibleIntervals().Start.TimeOfDay;
			}
		}

		/// <summary>
		/// Compares the first visible instant with today's midnight, so it is false only when the
		/// view starts exactly at today's 00:00.
		/// </summary>
		public bool GoToTodayEnabled
		{
			get
			{
				return schedulerControl1.DayView.GetVisibleIntervals().Start != DateTime.Today;
			}
		}

		/// <summary>
		/// Setting true groups the view by resource, so appointments are filed per server through
		/// ResourceId, and subscribes createJob_Click to the create item. Setting false removes
		/// grouping and unsubscribes. clearAppointments then clears the whole storage, and new
		/// appointments get no resource id.
		/// </summary>
		public bool UseOneControl
		{
			get
			{
				return this.m_useOneControl;
			}

			set
			{
				this.m_useOneControl = value;
				if ( this.m_useOneControl )
				{
					this.createNewJobToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.createJob_Click);
                    schedulerControl1.GroupType = SchedulerGroupType.Resource;
				}
				else
				{
					this.createNewJobToolStripMenuItem.ItemClick -= new DevExpress.XtraBars.ItemClickEventHandler(this.createJob_Click);
                    schedulerControl1.GroupType = SchedulerGroupType.None;
				}
			}
		}

		/// <summary>
		/// The create item's Tag is filled in schedulerControl1_PreparePopupMenu from the point
		/// under the mouse. With a CreateJobContainer, the server comes from the clicked resource
		/// and App spans the clicked interval. Without one, the item caption is taken as the server
		/// name.
		/// </summary>
		private void createJob_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if ( this.JobAdding != null )
			{
				AppEventArgs args = new AppEventArgs();
				BarItem mi = e.Item;
				CreateJobContainer cjc = mi.Tag as CreateJobContainer;
				if ( cjc != null )
				{
					args.ServerName = this.m_serversStorage[cjc.Resouce].Server.Name;
					args.App = cjc.Appointment;
				}
				else
				{
					args.ServerName = mi.Caption;
				}
				JobAdding(this, args);
			}
		}

		/// <summary>
		/// Applies the look and feel only to the embedded scheduler control.
		/// </summary>
		public override DevExpress.LookAndFeel.UserLookAndFeel Style 
		{
			set
			{
				BaseCtrlDevExp.SetStyle( this.schedulerControl1.LookAndFeel, value );
			}
		}

		#endregion === Properties ===

		#region === Inits ===

		/// <summary>
		/// The order matters. The designer creates the controls, then MyInitializeComponent
		/// configures timers, time slots and the popup menu. Only after that is the storage
		/// collection bound to schedulerStorage1 and the options read. The final UseOneControl =
		/// true both turns on resource grouping and attaches the create-job handler.
		/// </summary>
		public SchedulerDetails()
		{
			InitializeComponent();

			this.MyInitializeComponent();

            // The collection owns the server-to-resource mapping in schedulerStorage1. Its
            // CollectionChanged event drives navigator enabling.
            this.m_serversStorage = new ServerStorageCollection(this.schedulerStorage1);
			this.m_serversStorage.CollectionChanged +=new EventHandler(this.m_serversStorage_CollectionChanged);
			Options.OptionsChanged += new EventHandler(Options_OptionsChanged);
			this.initOptins();

			this.UseOneControl = true;
		}


		/// <summary>
		/// One-time setup that the designer does not cover. Both timers tick after 50 ms, and their
		/// handlers stop them, so each run is one-shot. The fifth default time slot is removed from
		/// the day and work-week views, and a one-minute slot is appended to the day view. Because
		/// ZoomIn steps to higher slot indexes, that slot is the last zoom-in step. Labels 1–3 are
		/// recoloured white, and the right-click popup is filled with BeginGroup breaks between the
		/// edit, run, today, zoom and paging groups.
		/// </summary>
		protected void MyInitializeComponent()
		{
			this.m_serverTimeToolTip = new ToolTip();

			this.m_setCaptionForServerTimer.Interval = 50;
			this.m_setCaptionForServerTimer.Tick += new EventHandler(m_setCaptionForServerTimer_Tick);
			this.m_resourceSeparatorWidth = 12;

			this.m_draggingTimer.Interval = 50;
			this.m_draggingTimer.Tick += new EventHandler( this.m_draggingTimer_Tick );

			m_ServiceApps = new ServiceAppCol();
			this.schedulerControl1.Start = DateTime.Now;
			this.schedulerControl1.DayView.TimeSlots.RemoveAt(4);
			this.schedulerControl1.WorkWeekView.TimeSlots.RemoveAt(4);
			this.schedulerControl1.DayView.TimeSlots.Add(new TimeSpan(0, 1, 0), Quest.JobManagement.UI.Resources.Resource.strOneMin);

            this.schedulerStorage1.Appointments.Labels[1].Color = Color.White;
            this.schedulerStorage1.Appointments.Labels[2].Color = Color.White;
            this.schedulerStorage1.Appointments.Labels[3].Color = Color.White;
			

			this.popupMenuDevX123.AddItem(this.createNewJobToolStripMenuItem);
			this.popupMenuDevX123.AddItem(this.editScheduleToolStripMenuItem);
			this.popupMenuDevX123.AddItem(this.deleteScheduleToolStripMenuItem);
			this.popupMenuDevX123.AddItem(this.editJobToolStripMenuItem);
			this.popupMenuDevX123.AddItem(this.deleteJobToolStripMenuItem);
			this.popupMenuDevX123.AddItem(this.startJobToolStripMenuItem).BeginGroup = true;
			this.popupMenuDevX123.AddItem(this.stopJobToolStripMenuItem);
			this.popupMenuDevX123.AddItem(this.goToTodayToolStripMenuItem).BeginGroup = true;
			this.popupMenuDevX123.AddItem(this.zoomInToolStripMenuItem).BeginGroup = true;
			this.popupMenuDevX123.AddItem(this.zoomOutToolStripMenuItem);
			this.popupMenuDevX123.AddItem(this.zoomToFullDayToolStripMenuItem);
			this.popupMenuDevX123.AddItem(this.pageUpToolStripMenuItem).BeginGroup = true;
			this.popupMenuDevX123.AddItem(this.pageDownToolStripMenuItem);
		}
		
		#region Backround


        /// <summary>
        /// A full day. setStartTimeCorrectly keeps start plus duration within it.
        /// </summary>
        protected readonly TimeSpan m_tsDay = new TimeSpan(1, 0, 0, 0);
        /// <summary>
        /// Hour and minute scales are the bounds tested by the zoom-enabled properties.
        /// </summary>
        protected readonly TimeSpan m_tsHour = new TimeSpan(0, 1, 0, 0);
        protected readonly TimeSpan m_tsMinute = new TimeSpan(0, 0, 1, 0);
        protected readonly TimeSpan m_tsZero = new TimeSpan(0, 0, 0, 0);

		#endregion

        /// <summary>
        /// Subject text for service appointments, taken from the UI resources.
        /// </summary>
        protected readonly string m_sClickToZoom = Quest.JobManagement.UI.Resources.Resource.strDouble;

		/// <summary>
		/// One-shot timer. schedulerControl1_DragDrop starts it, and m_draggingTimer_Tick stops it
		/// at once, so the schedule move runs after the drop event has returned.
		/// </summary>
		protected System.Windows.Forms.Timer m_draggingTimer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Restarted on every time-ruler draw. Its tick stops it and rewrites the resource
		/// captions, so caption updates happen outside the paint handler and repeated paints within
		/// 50 ms lead to one update.
		/// </summary>
		private System.Windows.Forms.Timer m_setCaptionForServerTimer = new System.Windows.Forms.Timer();

		protected bool m_useOneControl = true;
		/// <summary>
		/// Gates the separator and resource-header drawing and the clock offset in captions.
		/// Mirrors Options.ShowSQLTime after an options change.
		/// </summary>
		protected bool m_showServerTime = true;
		/// <summary>
		/// When true, executions of one job on one resource are merged into a single series
		/// appointment with an average-duration line.
		/// </summary>
		protected bool m_addSeries = true;
		#endregion === Inits ===
        private bool m_IsShowWarning = true;
        /// <summary>
        /// When false, addAppointmentToStorage never asks the maximum-count question.
        /// </summary>
        public bool IsShowWarning
        {
            get { return m_IsShowWarning; }
            set { m_IsShowWarning = value; }
        }

		/// <summary>
		/// Stops the timer first so the caption update runs once per burst of paints. Each caption
		/// is the server name plus, when enabled, its clock offset.
		/// </summary>
		private void m_setCaptionForServerTimer_Tick(object sender, EventArgs e)
		{
			this.m_setCaptionForServerTimer.Stop();
			foreach ( ServerStorage ss in this.m_serversStorage )
				ss.Resource.Caption = this.getResourceCaption(ss.Server);
		}

		/// <summary>
		/// Reads only the zoom and series options. The all-day and server-time flags keep their
		/// field defaults until Options_OptionsChanged runs.
		/// </summary>
		private void initOptins()
		{
			this.m_addAppointmentWithZoom = Options.Instance.UseDoubleClick;
			this.m_addSeries = Options.Instance.IsUniteAppointments;
		}

		/// <summary>
		/// Copies all four option flags, then raises RefreshPressed so the host reloads
		/// appointments under the new settings.
		/// </summary>
		private void Options_OptionsChanged(object sender, EventArgs e)
		{
			this.m_addAppointmentWithZoom = Options.Instance.UseDoubleClick;
			this.m_addSeries = Options.Instance.IsUniteAppointments;
			this.m_putAllDayAppointmentsToTheTopOfControl = Options.Instance.IsShowAllDayApp;
			this.m_showServerTime = Options.Instance.ShowSQLTime;
			this.onRefreshPressed();
		}

		/// <summary>
		/// A null server is ignored. One progress step is reported per server, not per job.
		/// </summary>
		public void DeleteAppoinmentsForDisabledJobs(IServer isServer)
		{
			if ( isServer != null )
			{
				raiseProgress( string.Format(Quest.JobManagement.UI.Resources.Resource.strDelApp, isServer.Name), 1);

				foreach ( IJob job in isServer.Jobs )
					if ( !job.Enabled )
						this.DeleteAppointmentsForJob(job);
			}
		}


		/// <summary>
		/// remove all appointments from Scheduler
		/// </summary>
		public void ClearAppointmentsForServer(IServer isServer)
		{
			// Deletes the server's appointments from storage first. It then drops the references
			// kept by its schedules and history executes, so a following AddAppointmentsForServer
			// starts from empty lists.
			if ( isServer != null )
			{
				this.clearAppointments(isServer);

				foreach ( IJob job in isServer.Jobs )
				{
					raiseProgress( string.Format(Quest.JobManagement.UI.Resources.Resource.strClearApp, job.Name), 1);

					foreach ( ISchedule schedule in job.Schedules )
					{
                        // Uses job.Server, so every job must have a non-null server.
                        Logger.Instance.Write("Clearing appointments for schedule " + schedule.Name + " of job " + job.Name + " on server " + job.Server.Name);
						if ( schedule.Appointments != null )
							schedule.Appointments.Clear();
					}
				}
			
				// Histories may be null when none were loaded for the server.
				if ( isServer.Histories != null )
				{
					foreach ( IJobHistory h in isServer.Histories )
					{
						raiseProgress( string.Format(Quest.JobManagement.UI.Resources.Resource.strClearApp2, h.JobName), 1);

						foreach ( IJobExecute execute in h.Executes )
						{
							Logger.Instance.Write("Clearing appointment for execute  of job " + h.JobName + " on server " + h.Server.Name);
							execute.Appointment = null;
						}
					}
				}

				// The service-appointment list is shared by all servers, so this empties the
				// entries of every server, not only this one.
				this.m_ServiceApps.Clear();
			}
		}

		/// <summary>
		/// Remove appointments for servers.
		/// </summary>
		public void DeleteAppointmentsForServer(IServer isServer)
		{
			// Removes by walking jobs and histories rather than by resource. That way the back
			// references in schedules and executes, and the service appointments, are cleaned
			// along with storage.
			if ( isServer != null )
			{
				foreach ( IJob job in isServer.Jobs )
				{
					raiseProgress( string.Format(Quest.JobManagement.UI.Resources.Resource.strDelApp2, job.Name), 1);

					this.DeleteAppointmentsForJob(job);
				}

				if ( isServer.Histories != null )
				{
					foreach ( IJobHistory h in isServer.Histories )
						this.DeleteAppointmentsForJobHistory(h);
				}
			}
		}

		/// <summary>
		/// A null schedule is ignored. Each appointment is deleted through the gate, while the
		/// schedule's own list keeps its entries.
		/// </summary>
		public void DeleteAppointmentsForSchedule(ISchedule schedule)
		{
			if ( schedule == null ) return;
			
			this.m_allowDeleteAppointments = true;
			foreach ( Appointment app in schedule.Appointments )
			{
				app.Delete();
			}
			this.m_allowDeleteAppointments = false;
		}

		/// <summary>
		/// Walks each schedule's list from the end because entries are removed by position as it
		/// goes. The gate is opened only around each storage removal. Service appointments that no
		/// longer hold any job or history are removed afterwards.
		/// </summary>
		public void DeleteAppointmentsForJob(IJob job)
		{
			if ( job == null ) return;
			foreach ( ISchedule schedule in job.Schedules )
			{
                Logger.Instance.Write("Deleting appointments for schedule " + schedule.Name + " of job " + job.Name + " on server " + job.Server.Name);
				if ( schedule.Appointments != null )
					for ( int i = schedule.Appointments.Count - 1; i >= 0; i--)
					{
                        Appointment app = schedule.Appointments[i] as Appointment;
                        this.m_allowDeleteAppointments = true;
						schedulerStorage1.Appointments.Remove(app);
						this.m_allowDeleteAppointments = false;
						schedule.Appointments.Remove(app);
					}
			}

			this.checkResources();

			this.deleteServiceAppointmentsForJob(job);
		}

		/// <summary>
		/// Clears each execute's back reference after removing its appointment, so a later delete
		/// finds nothing to remove. Executes without an appointment are skipped.
		/// </summary>
		public void DeleteAppointmentsForJobHistory(IJobHistory ijhHistory)
		{
			if ( ijhHistory != null )
			{
				raiseProgress( string.Format(Quest.JobManagement.UI.Resources.Resource.strDelApp3, ijhHistory.JobName), 1);
				
				foreach ( IJobExecute execute in ijhHistory.Executes )
				{
					Logger.Instance.Write("Deleting appointment for execute  of job " + ijhHistory.JobName + " on server " + ijhHistory.Server.Name);
					Appointment app = execute.Appointment as Appointment;
					if ( app != null )
					{
						this.m_allowDeleteAppointments = true;
						schedulerStorage1.Appointments.Remove(app);
						this.m_allowDeleteAppointments = false;
						execute.Appointment = null;
					}
				}

				this.checkResources();

				this.deleteServiceAppointmentsForJobHistory(ijhHistory);
			}
		}


		/// <summary>
		/// Add all appointments for disabled jobs
		/// </summary>
		public void AddAppointmentsForDisabledJobs(IServer isServer)
		{
			// Requires a non-null server. AddAppointmentsForJob still shows disabled jobs only
			// when the ShowDisabledJobs option is on.
			raiseProgress( string.Format(Quest.JobManagement.UI.Resources.Resource.strAddApp, isServer.Name), 1);

			foreach ( IJob job in isServer.Jobs )
				if ( !job.Enabled )
					this.AddAppointmentsForJob(job);
		}

		/// <summary>
		/// Clearing the flag lets the maximum-count question be asked again on the next load. An
		/// unknown server is ignored.
		/// </summary>
		public void DeleteStorageForServer(IServer server)
		{
			this.m_maxAppointmentsCountException = false;
			ServerStorage ss = this.m_serversStorage[server];
			if ( ss == null ) return;
			this.m_serversStorage.Remove(ss);
		}

		private void checkResources()
		{
		}

		#region servers time in resource header

		/// <summary>
		/// Formats a server clock offset as " (+h:mm)" or " (-h:mm)". For example, 150 gives hour 2
		/// and minutes 30, so " (+2:30)", and -5 gives " (-0:05)". A zero offset, a null storage or
		/// any exception yields an empty string.
		/// </summary>
		private string getDeltaTimeString(ServerStorage ss)
		{
			if ( ss == null ) return string.Empty;
			if ( ss.DeltaMinutes == 0 ) return string.Empty;
			try
			{
				string retVal = " (";
				if ( ss.DeltaMinutes > 0 )
					retVal += "+";
				else
					retVal += "-";
				int hour = Math.Abs((int)(ss.DeltaMinutes / 60));
				
				retVal += hour.ToString();
				int minutes = Math.Abs((int)(ss.DeltaMinutes % 60));
				
				// Reached when the offset is non-zero but truncates to 0:00, which shows nothing.
				if ( hour == 0 && minutes == 0 )
					return string.Empty;

				// Pads minutes below ten with a leading zero, so 5 becomes ":05".
				if ( minutes >= 0 && minutes < 10 )
					retVal += ":0" + minutes;
				else
					retVal += ":" + minutes;
				retVal += ")";

				return retVal;
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Any exception, such as an unloaded server, yields an empty caption rather than
		/// propagating out of the timer tick.
		/// </summary>
		private string getResourceCaption(IServer server)
		{
			try
			{
				return server.Name + ( this.m_showServerTime ? this.getDeltaTimeString(this.m_serversStorage[server]) : string.Empty);
			}
			catch
			{
				return string.Empty;
			}
		}


		#endregion

		/// <summary>
		/// Callers use the returned number as the appointment ResourceId. It is called when a
		/// server loads and again for each enabled schedule's server.
		/// </summary>
		private int addServerStorage(IServer server)
		{
			return m_serversStorage.Add(server);
		}
		/// <summary>
		/// Write-only flag that AddAppointmentsForServer checks before each job. Each call to that
		/// method resets it first.
		/// </summary>
		public bool Cancel
		{
			set
			{
				m_bCancel = value;
			}
		}
		protected bool m_bCancel = false;
		/// <summary>
		/// Read only in generateAppointments. It decides whether occurrences become real
		/// appointments or only day markers.
		/// </summary>
		private WhatLoad m_WhatLoad;
		public WhatLoad WhatLoad
		{
			set
			{
				m_WhatLoad = value;
			}
		}
		/// <summary>
		/// The lock on this serializes loads started from different threads. Cancel is reset on
		/// entry, so a cancel set before the call is discarded. A cancel between jobs returns at
		/// once, without loading histories and without refreshing. A JMException, thrown by
		/// addAppointmentToStorage when the user stops at the maximum count, ends the load but
		/// still refreshes. Other exceptions propagate.
		/// </summary>
		public void AddAppointmentsForServer(IServer sServer)
		{
			lock(this)
			{
				m_bCancel = false;	//initialization of Cancel

				try
				{
					// The number returned here is used as the resource id of every history
					// appointment of this server.
					int cServerNumb = this.addServerStorage(sServer);
					System.Diagnostics.Trace.WriteLine("Start Add Appointmenets " + DateTime.Now.ToLongTimeString());
					foreach ( IJob ijJob in sServer.Jobs )
					{
                        if (m_bCancel)
                        {
                            return;
                        }
						raiseProgress(string.Format(Quest.JobManagement.UI.Resources.Resource.strAddApp2, ijJob.Name), 1);
						this.AddAppointmentsForJob(ijJob);
					}
					System.Diagnostics.Trace.Write("End Add Appointmenets " + DateTime.Now.ToLongTimeString());

					if ( sServer.Histories != null )
					{
                        foreach (IJobHistory ijhHistory in sServer.Histories)
                            this.AddAppointmentsForJobHistory_NEW(ijhHistory, cServerNumb);
					}
					this.refreshSchedulerControl();
				}
				catch(JMException)
				{
					this.refreshSchedulerControl();
				}
			}
		}
		/// <summary>
		/// Collapses the selected interval to zero length so no cell stays highlighted, then
		/// repaints.
		/// </summary>
		protected void refreshSchedulerControl()
		{
			this.schedulerControl1.ActiveView.SelectedInterval.Duration = new TimeSpan(0);
			this.schedulerControl1.Refresh();
		}
		/// <summary>
		/// The condition shows enabled jobs always and disabled jobs only when ShowDisabledJobs is
		/// on. Disabled schedules are skipped in both cases. The resource id is taken from each
		/// schedule's own server.
		/// </summary>
		public void AddAppointmentsForJob(IJob ijJob)
		{
            Logger.Instance.Write("Start method AddAppointmentsForJob(IJob ijJob)", ijJob.Name);

			if ( !Options.Instance.ShowDisabledJobs && ijJob.Enabled || Options.Instance.ShowDisabledJobs ) 
			{
				foreach ( ISchedule isSchedule in ijJob.Schedules )
				{
					if ( isSchedule.IsEnabled )
					{
						int cServerNumb = this.addServerStorage(isSchedule.Job.Server);
                        this.addAppointmentsForSchedule_NEW(isSchedule, cServerNumb);
					}
				}
			}

            Logger.Instance.Write("End method AddAppointmentsForJob(IJob ijJob)");
		}

		/// <summary>
		/// Executes on the same calendar day as Start become appointments. Runs on other days only
		/// leave a fake marker on their day.
		/// </summary>
		protected void AddAppointmentsForJobHistory(IJobHistory ijhHistory, int resourceId)
		{
			foreach ( IJobExecute jeExecute in ijhHistory.Executes )
			{
				if ( jeExecute.Start.Year ==  this.Start.Year &&
					jeExecute.Start.Month == this.Start.Month &&
					jeExecute.Start.Day == this.Start.Day )
				{
					this.addAppointmentForJobExecute(jeExecute, resourceId);
				}
				else
				{//for move between days
					this.AddFake(resourceId, jeExecute.Start);
				}
			}
		}

		#region appointments from prepared lists

		/// <summary>
		/// Builds the series description, then inserts an average-duration line at the end of the
		/// last-occurrence line. pos &gt; 0 holds only when that text is found after the series
		/// prefix. If either search fails, the description stays without the average.
		/// </summary>
		private void SetDescription_NEW(Appointment app, TimeSpan duration)
		{
			app.Description = Quest.JobManagement.UI.Resources.Resource.strSerApp + System.Environment.NewLine + this.getDescriptionForAppointment(app);
			int pos = app.Description.IndexOf(Quest.JobManagement.UI.Resources.Resource.strLastOcc);
			if ( pos > 0 )
			{
				int posEnd = app.Description.IndexOf(System.Environment.NewLine, pos);
				if ( posEnd > 0 )
				{
					string str = System.Environment.NewLine + Quest.JobManagement.UI.Resources.Resource.strAvgDur + duration.ToString();
					app.Description = app.Description.Insert(posEnd + 1, str);
				}
			}
		}

		/// <summary>
		/// Builds one appointment from an occurrence the schedule computed. The Tag container must
		/// be set before the description, because getDescriptionForAppointment reads it. Label 6
		/// marks a series and label 0 a single run. InitAppointmentImages and the tooltip choose by
		/// these labels, and the Indeterminate state selects the "unknown" series image. The
		/// IndexOf test keeps the schedule's list free of duplicates.
		/// </summary>
		private void AddJMApp(ISchedule iSchedule, int resourceId, IJMAppointment appointment)
		{
			Appointment app = new Appointment();
			if ( this.m_useOneControl )
				app.ResourceId = resourceId;

			app.StatusId = 2; // do not  remove it !
			app.Start = appointment.Start;
			app.Duration = appointment.Duration;
			app.Subject = iSchedule.Job.Name;
			app.Location = iSchedule.Job.Server.Name;

			AppointmentContainer cont = new AppointmentContainer(iSchedule, this.schedulerStorage1);
			cont.State = CheckState.Indeterminate;
			app.CustomFields["Tag"] = cont;

			if ( appointment.IsSeries )
			{
				app.LabelId = 6;
				app.Description = Quest.JobManagement.UI.Resources.Resource.strSerApp + System.Environment.NewLine + this.getDescriptionForAppointment(app);
			}
			else
			{
				app.LabelId = 0;
				app.Description = this.getDescriptionForAppointment(app);
			}

			this.fixAppointment(ref app);
			if ( iSchedule.Appointments.IndexOf(app) == -1 )
				iSchedule.Appointments.Add(app);
			this.addAppointmentToStorage(app);
		}

		/// <summary>
		/// In day view occurrences are grouped by the current slot. Other views use a whole day, so
		/// each schedule yields at most one appointment per day.
		/// </summary>
		private TimeSpan GetTimeScale()
		{
			if ( this.schedulerControl1.ActiveViewType == SchedulerViewType.Day )
				return this.schedulerControl1.DayView.TimeScale;
			return new TimeSpan(1, 0, 0, 0);
		}

		/// <summary>
		/// Asks the schedule for its occurrences between the first visible instant and one second
		/// before the visible end. Uniting and all-day handling follow the current options.
		/// </summary>
		private void addAppointmentsForSchedule_NEW(ISchedule iSchedule, int resourceId)
		{
            Logger.Instance.Write("Adding appointments for schedule " + iSchedule.Name + " of job " + iSchedule.Job.Name + " on server " + iSchedule.Job.Server.Name);
			DateTime dtStart = this.schedulerControl1.ActiveView.GetVisibleIntervals().Start;
			DateTime dtEnd = this.schedulerControl1.ActiveView.GetVisibleIntervals().End.AddSeconds(-1);
			IList<IJMAppointment> appointments = iSchedule.GetAppointments(dtStart, dtEnd, this.GetTimeScale(), Options.Instance.IsUniteAppointments, Options.Instance.IsShowAllDayApp);
			foreach ( IJMAppointment appointment in appointments )
				this.AddJMApp(iSchedule, resourceId, appointment);
		}

		/// <summary>
		/// Label 1 marks a successful run and label 2 a failed one. These select the ok or bad
		/// image and the result line in the tooltip. The execute keeps a reference to its
		/// appointment so DeleteAppointmentsForJobHistory can find and remove it.
		/// </summary>
		private void AddJMExecute(IJobExecute jeExecute, int resourceId, TimeSpan averageDuration)
		{
			Appointment app = new Appointment();
			if ( this.m_useOneControl )
				app.ResourceId = resourceId;

			app.StatusId = 2; // do not  remove it !
			app.Start = jeExecute.Start;
			app.Duration = jeExecute.Duration;
			app.LabelId = jeExecute.Result ? 1 : 2;
			app.Subject = jeExecute.Owner.JobName;
			app.Location = jeExecute.Owner.Server.Name;

			AppointmentContainer cont = new AppointmentContainer(jeExecute, this.schedulerStorage1);
			cont.State = CheckState.Indeterminate;
			app.CustomFields["Tag"] = cont;
			jeExecute.Appointment = app;

			if ( this.m_addSeries )
				this.SetDescription_NEW(app, averageDuration);
			else
				app.Description = this.getDescriptionForAppointment(app);

			this.fixAppointment(ref app);
			this.addAppointmentToStorage(app);
		}

		private bool IsSeries
		{
			get
			{
				bool bRet = this.m_addSeries;
				if ( this.schedulerControl1.ActiveViewType != SchedulerViewType.Day )
					bRet = true;
				return bRet;
			}
		}

		/// <summary>
		/// Uses the day view's time scale to merge executes even when another view is active.
		/// </summary>
		private void AddAppointmentsForJobHistory_NEW(IJobHistory ijhHistory, int resourceId)
		{
			TimeSpan tsAverage = ijhHistory.AverageDuration;
			IJobExecuteCol executes = ijhHistory.GetAppointments(Options.Instance.IsUniteAppointments, this.schedulerControl1.DayView.TimeScale);
			foreach ( IJobExecute execute in executes )
				this.AddJMExecute(execute, resourceId, tsAverage);
		}

		#endregion

		#region public methods for master window


		/// <summary>
		/// bar1 and bsiStatus start hidden, so the text is visible only if the host shows them.
		/// </summary>
		public void SetStatusText(string sText)
		{
			this.bsiStatus.Caption = sText;
		}

		#endregion

		#region handleres

		/// <summary>
		/// Moves one step toward the end of the TimeSlots list. If the current scale is not in the
		/// list, the index is -1 and the first slot is chosen. Appointments depend on the scale, so
		/// all servers are reloaded.
		/// </summary>
		public void ZoomIn()
		{
			int iIndex = this.getCurrentTimeSlot();
			if ( iIndex < this.schedulerControl1.DayView.TimeSlots.Count - 1 )
			{
				this.schedulerControl1.DayView.TimeScale = this.schedulerControl1.DayView.TimeSlots[iIndex + 1].Value;
				ShowVisiblePeriod();
			}
		}

		/// <summary>
		/// Moves one step toward the start of the list. At index 0, or with an unlisted scale,
		/// nothing changes.
		/// </summary>
		public void ZoomOut()
		{
			int iIndex = this.getCurrentTimeSlot();
			if ( iIndex > 0 )
			{
				this.schedulerControl1.DayView.TimeScale = this.schedulerControl1.DayView.TimeSlots[iIndex - 1].Value;
				ShowVisiblePeriod();
			}
		}

		/// <summary>
		/// True only when no loaded server's clock is past the first visible instant. With no
		/// servers loaded it is also true.
		/// </summary>
		public bool IsVisiblePeriodFuture()
		{
			bool bRet = true;
			foreach ( ServerStorage ss in this.m_serversStorage )
				if ( ss.Server.ServerDateTime > this.schedulerControl1.ActiveView.GetVisibleIntervals().Start )
				{
					bRet = false;
					break;
				}
			return bRet;
		}

		/// <summary>
		/// Wraps the clear-and-reload of every server in one storage update, so the control
		/// repaints once at EndUpdate. Each AddAppointmentsForServer call resets Cancel.
		/// </summary>
		public void ShowVisiblePeriod()
		{
			this.UseWaitCursor = true;
			try
			{
				this.Storage.BeginUpdate();
				foreach ( ServerStorage ss in this.m_serversStorage )
				{
					this.ClearAppointmentsForServer(ss.Server);
					this.AddAppointmentsForServer(ss.Server);
				}
				this.Storage.EndUpdate();
			}
			finally
			{
				this.UseWaitCursor = false;
			}
		}

		/// <summary>
		/// Sets a one-hour scale and 24 visible hours. setStartTimeCorrectly then pulls the start
		/// back so the range ends by midnight: a start at 08:00 becomes 00:00. Unlike ZoomIn it
		/// does not reload; it only raises VisibleAreaChanged.
		/// </summary>
		public void ZoomFullDay()
		{
			this.schedulerControl1.DayView.TimeScale = new TimeSpan(0, 60, 0);
			this.setStartTimeCorrectly( this.schedulerControl1.DayView.VisibleTime.Start, new TimeSpan(24,0,0));
			this.schedulerControl1.Refresh();
			this.raiseCalendarEvent();
		}

		/// <summary>
		/// Sends a Page Down key press to the scheduler window so the control scrolls by its own
		/// keyboard handling.
		/// </summary>
		public void PageDown()
		{
			UnManagedMethods.SendMessage(
				this.schedulerControl1.Handle, 
				UnManagedMethods.WM_KEYDOWN, 
				(uint)UnManagedMethods.VirtualKeys.Next, 
				0);
		}

		/// <summary>
		/// Sends a Page Up key press in the same way as PageDown.
		/// </summary>
		public void PageUp()
		{
			UnManagedMethods.SendMessage(
				this.schedulerControl1.Handle, 
				UnManagedMethods.WM_KEYDOWN, 
				(uint)UnManagedMethods.VirtualKeys.Prior, 
				0);
		}

		/// <summary>
		/// The two fonts are derived once from the item's font at the first call and then swapped
		/// in and out.
		/// </summary>
		public void SetStatusFont(bool bIsActiveontrol)
		{
            //if this is first time to call the method SetStatusFont(), initialize the variables fActive and fInactive 
            if (fInactive == null && fActive == null)
            {
                fInactive = new Font(bsiStatus.OwnFont, FontStyle.Regular);
                fActive = new Font(bsiStatus.OwnFont, FontStyle.Bold);
            }

            if (bIsActiveontrol)
				 bsiStatus.OwnFont = fActive;
			else 
				 bsiStatus.OwnFont = fInactive;
		}

		#endregion

		#region private methods


		/// <summary>
		/// Returns -1 when the server has no storage, and no appointment is expected to have that
		/// resource id.
		/// </summary>
		private int getServerResourceId(IServer server)
		{
			ServerStorage ss = this.m_serversStorage[server];
			if ( ss != null ) return (int)ss.Resource.Id;
			return -1;
		}

		/// <summary>
		/// Without grouping, the storage holds one server, so everything is cleared. With grouping,
		/// the server's appointments are collected first and deleted afterwards, because deleting
		/// while enumerating Items would change the collection being walked.
		/// </summary>
		private void clearAppointments(IServer isServer)
		{
			if ( isServer == null ) return;
			if ( !this.m_useOneControl )
			{
				this.m_allowDeleteAppointments = true;
				schedulerStorage1.Appointments.Clear();
				this.m_allowDeleteAppointments = false;
			}
			else
			{
				int id = this.getServerResourceId(isServer);
				IList appToDelete = new ArrayList();
				foreach ( Appointment app in schedulerStorage1.Appointments.Items )
				{
					if( (int)app.ResourceId == id )
						appToDelete.Add(app);
				}

				this.m_allowDeleteAppointments = true;
				foreach ( Appointment app in appToDelete )
				{
					app.Delete();
				}

				this.m_allowDeleteAppointments = false;
				this.checkResources();
			}			
		}

		/// <summary>
		/// Copies the display fields and resource. The Tag is assigned by reference, so the copy
		/// shares the same AppointmentContainer as the source.
		/// </summary>
		private Appointment getCloneAppointment(Appointment sourceAppointment)
		{
			Appointment retVal = new Appointment(sourceAppointment.Start, sourceAppointment.End);
			retVal.Description = sourceAppointment.Description;
			retVal.LabelId = sourceAppointment.LabelId;
			retVal.Location = sourceAppointment.Location;
			retVal.Subject = sourceAppointment.Subject;
			retVal.StatusId = sourceAppointment.StatusId;
			retVal.CustomFields["Tag"] = sourceAppointment.CustomFields["Tag"];
			retVal.ResourceId = sourceAppointment.ResourceId;
			return retVal;
		}

		protected void onRefreshPressed()
		{
			if ( this.RefreshPressed != null )
			{
                RefreshPressed(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// return to old state.
		/// </summary>
		protected void handleException(Exception exc)
		{
			MiscUtils.MessageError(exc.Message, base.ParentForm);
			this.addAppointmentToStorage(this.m_oldAppointment);
			this.m_allowDeleteAppointments = true;
			schedulerStorage1.Appointments.Remove(m_draggedAppointment);
			this.m_allowDeleteAppointments = false;
			this.refreshSchedulerControl();
		}

		#endregion /// private methods
		#region draw methods



		/// <summary>
		/// Pixels per minute in day view: the sum of row heights divided by the minutes from the
		/// first row's start to the last row's end. For example, ten 20-pixel rows covering ten
		/// hours give 200 / 600 ≈ 0.33. It returns 0 outside day view or with no rows.
		/// </summary>
		private double getHeightOfMinute()
		{
			DayViewInfo dvi = this.schedulerControl1.ActiveView.ViewInfo as DayViewInfo;
			if ( dvi != null )
			{
				DayViewRowCollection it = dvi.VisibleRows;
                if (it.Count == 0) return 0;

				TimeSpan maxInterl = it[it.Count - 1].Interval.End - it[0].Interval.Start;
				int height = 0;
				foreach ( DayViewRow dvr in it )
					height += dvr.Bounds.Height;

				return height / maxInterl.TotalMinutes;
			}
			return 0;
		}

		/// <summary>
		/// calculate the nuderline element of the axis - values of the eqch server current time
		/// </summary>
		/// <param name="ss"></param>
		/// <returns></returns>
		private Point getStartPoint(ServerStorage ss)
		{
			if ( ss == null ) return Point.Empty;
			try
			{
				ss.Server.RefreshServerDateTime();

				DateTime dtServer = ss.Server.ServerDateTime;
				if ( dtServer.Hour == DateTime.Now.Hour )
					return Point.Empty;
				TimeRulerViewInfo trvi = this.getTRVI();
				if ( trvi == null || trvi.CurrentTimeItems.Count == 0 )
					return Point.Empty;
				if ( trvi.CurrentTimeItems[0].Bounds.Bottom == 0 )
					return Point.Empty;

				return new Point(ss.Right-2, trvi.CurrentTimeItems[0].Bounds.Bottom + (int)(ss.DeltaMinutes * this.getHeightOfMinute()));
			}
			catch
			{
				return Point.Empty;
			}
		}

		/// <summary>
		/// Draws a black horizontal line across the separator at the bottom of the time ruler's
		/// now-marker.
		/// </summary>
		private void drawCurrentTimeLine(System.Drawing.Graphics g, Rectangle separatorBounds)
		{
			TimeRulerViewInfo trvi = this.getTRVI();
			if ( trvi == null || trvi.CurrentTimeItems.Count == 0 )
				return;
			Rectangle r = trvi.CurrentTimeItems[0].Bounds;
			int publicY = r.Bottom;
			g.DrawLine(Pens.Black, separatorBounds.X, publicY, separatorBounds.X + separatorBounds.Width - 1, publicY);
		}

		/// <summary>
		/// Returns null outside day view, and callers then skip drawing.
		/// </summary>
		private TimeRulerViewInfo getTRVI()
		{
			DayViewInfo dvi = this.schedulerControl1.ActiveView.ViewInfo as DayViewInfo;
			if ( dvi == null ) 
				return null;
			return dvi.TimeRulers[0];
		}

		/// <summary>
		/// Returns the first storage whose recorded separator span horizontally contains the
		/// bounds. The span is written by CustomDrawResourceHeader, so a storage not yet drawn is
		/// not found.
		/// </summary>
		private ServerStorage getServerStorageFromBounds(Rectangle bounds)
		{
			if ( this.m_serversStorage == null )
				return null;
			foreach ( ServerStorage item in this.m_serversStorage )
				if ( item.Left <= bounds.Left && item.Right >= bounds.Right )
					return item;
			return null;
		}

		/// <summary>
		/// Zero-sized rectangles are skipped because LinearGradientBrush cannot be built from them.
		/// </summary>
		private void fillGradient (DevExpress.Utils.Drawing.GraphicsCache cache, Rectangle r, Color c1, Color c2, int angle) 
		{
			if (r.Width <= 0 || r.Height <= 0)
				return;

			using ( LinearGradientBrush br = new LinearGradientBrush (r, c1, c2, angle) ) 
			{
				cache.FillRectangle (br, r);
			}
		}


		/// <summary>
		/// Places the arrow image so its right edge ends at the point and it is centred on it
		/// vertically.
		/// </summary>
		private void drawArrow(Graphics g, Point startPoint)
		{
			if ( g == null || startPoint.IsEmpty ) return;
			Point ptPoint = new Point(startPoint.X - this.imageList1.Images[0].Width,startPoint.Y - this.imageList1.Images[0].Height / 2);
			g.DrawImage(this.imageList1.Images[0], ptPoint);
		}



		#endregion // draw methods

		/// <summary>
		/// In the default mode, a start at or before the visible start is moved to one millisecond
		/// after it, and an end at or past End is moved to one millisecond before End. Each move is
		/// done only if start stays at or before end. For example, with the view starting at 00:00,
		/// an appointment from 23:00 the day before to 01:00 starts at 00:00:00.001. In all-day
		/// mode, an appointment covering the whole visible range, ending within 60 s of End, is
		/// marked AllDay instead.
		/// </summary>
		private void fixAppointment(ref Appointment app)
		{
			if ( !this.m_putAllDayAppointmentsToTheTopOfControl )
			{
				app.AllDay = false;
				if ( app.Start <= this.schedulerControl1.ActiveView.GetVisibleIntervals().Start )
				{
					DateTime dtStart = this.schedulerControl1.ActiveView.GetVisibleIntervals().Start.AddMilliseconds(1);
					if ( dtStart <= app.End )
					{
						app.Start = dtStart;
					}
				}
				if ( app.End >= this.End )
				{
					DateTime dtEnd = this.End.AddMilliseconds(-1);
					if ( dtEnd >= app.Start )
					{
						app.End = dtEnd;
					}
				}
			}
			else
			{
				TimeSpan ts = this.End - app.End;
				if ( app.Start <= this.schedulerControl1.ActiveView.GetVisibleIntervals().Start && ts.TotalSeconds <= 60 )
				{
					app.AllDay = true;
				}
			}
		}

		/// <summary>
		/// Retrieve count of appointments for vible time (fro whole control).
		/// </summary>
		/// <returns></returns>
		protected int GetCountApp()
		{
			// Counts every storage appointment that starts within Start..End, including fake
			// markers and service appointments.
			int iRet = 0;
			foreach ( Appointment app in this.schedulerStorage1.Appointments.Items )
			{
				if ( app.Start >= this.Start && app.Start <= this.End )
					++iRet;
			}
			return iRet;
		}

		/// <summary>
		/// Clips the appointment, then checks the limit before adding. The question is asked only
		/// when warnings are on and auto refresh is off, and only when the visible count equals the
		/// maximum exactly. With a maximum of 500, adding the 501st asks once. Answering No sets
		/// the flag, raises StopReading and throws JMException, which AddAppointmentsForServer
		/// catches.
		/// </summary>
		protected void addAppointmentToStorage(Appointment app)
		{

			this.fixAppointment(ref app);

            if (IsShowWarning && !Options.Instance.IsAutoRefresh)
            {
			    if (this.GetCountApp() == Options.Instance.MaxAppointmentsCount &&
			        !this.m_maxAppointmentsCountException &&
			        MiscUtils.MessageQuestion(Quest.JobManagement.UI.Resources.Resource.queMaxJobCount, base.ParentForm) == DialogResult.No)
			    {
			        this.m_maxAppointmentsCountException = true;
			        if (this.StopReading != null)
			        {
			            this.StopReading(this, EventArgs.Empty);
			        }
			        throw new JMException(JMResult.Info, "queMaxJobCount");
			    }
            }
			this.schedulerStorage1.Appointments.Add(app);
		}

		#region Add / Get Appointments

		public AppointmentCollection Appointments
		{
            get { return this.schedulerStorage1.Appointments.Items; }
		}

		/// <summary>
		/// True for any time on the last day DateTime can represent.
		/// </summary>
		private bool isEndDateUnreal(DateTime dtDate)
		{
			return dtDate.Year == 9999 && dtDate.Month == 12 && dtDate.Day == 31;
		}
		#endregion

		#region Servuce appointments

		/// <summary>
		/// Rounds a time down to the start of its time-scale slot and drops its seconds. At a
		/// 15-minute scale, 10:47:30 is minute 647, 647 % 15 = 2, so it becomes 10:45:30 and then
		/// 10:45:00. The scale's hour and minute parts must not both be zero, or the modulo divides
		/// by zero.
		/// </summary>
		private DateTime getDateTimeForServiceApp(DateTime dtHere)
		{
			int iMinut = dtHere.TimeOfDay.Hours * 60 + dtHere.TimeOfDay.Minutes;

            int iminutesInDayViewInterval = schedulerControl1.DayView.TimeScale.Hours * 60 + schedulerControl1.DayView.TimeScale.Minutes;
			int iRemainder = iMinut % iminutesInDayViewInterval;
			dtHere = dtHere.AddMinutes(-iRemainder);
			dtHere = dtHere.AddSeconds(-dtHere.Second);

			return dtHere;
		}

		/// <summary>
		/// A service appointment lasts one slot in day view and six hours elsewhere. Label 3 gives
		/// it the service image, and it goes through the maximum-count check like any other
		/// appointment.
		/// </summary>
		private Appointment createAppToServiceApp(DateTime dtToCreate, int resourceId)
		{
			Appointment appToAdd = new Appointment();
			appToAdd.Start = dtToCreate;
			if ( this.schedulerControl1.ActiveViewType == SchedulerViewType.Day )
				appToAdd.Duration = schedulerControl1.DayView.TimeScale;
			else
				appToAdd.Duration = new TimeSpan(6,0,0);
			appToAdd.StatusId = 2; // do not  remove it !
			if ( this.m_useOneControl )
				appToAdd.ResourceId = resourceId;

			appToAdd.Subject = this.m_sClickToZoom;
			appToAdd.Location = string.Empty;
			appToAdd.Description = string.Empty;
			appToAdd.LabelId = 3;
			this.addAppointmentToStorage(appToAdd);

			return appToAdd;
		}

		/// <summary>
		/// Looks for a service appointment starting at the same slot, matching on start time only.
		/// When found, the job is added unless a job of that name from the same server is already
		/// there. When none is found, a new service appointment is created and stored.
		/// </summary>
		protected void addServiceAppointmentForJob(DateTime dtHere, IJob ijJob, int resourceId)
		{
			DateTime dtSearch = this.getDateTimeForServiceApp(dtHere);

			bool bIsAdd = true;
			foreach ( ServiceAppointment sa in this.m_ServiceApps )
			{
				if ( sa.App.Start == dtSearch )
				{
					IJob jobs = sa.Jobs[ijJob.Name];
					if ( jobs == null || ( jobs != null && jobs.Server.Name != ijJob.Server.Name ) )
						sa.Jobs.Add(ijJob);
					bIsAdd = false;
					break;
				}
			}

			if ( bIsAdd )
			{
				ServiceAppointment sa = new ServiceAppointment();
				sa.Jobs.Add(ijJob);
				sa.App = this.createAppToServiceApp(dtSearch, resourceId);
				this.m_ServiceApps.Add(sa);
			}
		}

		/// <summary>
		/// Same grouping as for jobs, keyed by history job name and server.
		/// </summary>
		private void addServiceAppointmentForJobHistory(DateTime dtHere, IJobHistory ijhHistory, int resourceId)
		{
			DateTime dtSearch = this.getDateTimeForServiceApp(dtHere);

			bool bIsAdd = true;
			foreach ( ServiceAppointment sa in this.m_ServiceApps )
			{
				if ( sa.App.Start == dtSearch )
				{
					IJobHistory jobs = sa.Histories[ijhHistory.JobName];
					if ( jobs == null || ( jobs != null && jobs.Server.Name != ijhHistory.Server.Name ) )
						sa.Histories.Add(ijhHistory);
					bIsAdd = false;
					break;
				}
			}

			if ( bIsAdd )
			{
				ServiceAppointment sa = new ServiceAppointment();
				sa.Histories.Add(ijhHistory);
				sa.App = this.createAppToServiceApp(dtSearch, resourceId);
				this.m_ServiceApps.Add(sa);
			}
		}

		/// <summary>
		/// Walks backwards because entries are removed during the loop. After removing the job, any
		/// entry left with neither jobs nor histories has its appointment deleted through the gate
		/// and is dropped.
		/// </summary>
		private void deleteServiceAppointmentsForJob(IJob ijJob)
		{
			for ( int i = m_ServiceApps.Count - 1; i >= 0; i-- )
			{
				ServiceAppointment sa = m_ServiceApps[i];
				if ( sa.Jobs.Contains(ijJob) )
					sa.Jobs.Remove(ijJob);
				if ( sa.Jobs.Count == 0 && sa.Histories.Count == 0 )
				{
					this.m_allowDeleteAppointments = true;
					this.schedulerStorage1.Appointments.Remove(sa.App);
					this.m_allowDeleteAppointments = false;
					sa.App = null;
					this.m_ServiceApps.Remove(sa);
				}
			}

			this.checkResources();
		}

		/// <summary>
		/// Mirror of the job version, keyed by history.
		/// </summary>
		private void deleteServiceAppointmentsForJobHistory(IJobHistory ijhHistory)
		{
			for ( int i = m_ServiceApps.Count - 1; i >= 0; i-- )
			{
				ServiceAppointment sa = m_ServiceApps[i];
				if ( sa.Histories.Contains(ijhHistory) )
					sa.Histories.Remove(ijhHistory);
				if ( sa.Jobs.Count == 0 && sa.Histories.Count == 0 )
				{
					this.m_allowDeleteAppointments = true;
					this.schedulerStorage1.Appointments.Remove(sa.App);
					this.m_allowDeleteAppointments = false;
					sa.App = null;
					this.m_ServiceApps.Remove(sa);
				}
			}

			this.checkResources();
		}

		#endregion

		/// <summary>
		/// </summary>
		/// <param name="jeExecute"></param>
		/// <param name="resourceId"></param>
		private void addAppointmentForJobExecute(IJobExecute jeExecute, int resourceId)
		{
            Logger.Instance.Write("Adding appointments for history execute at " + jeExecute.Start.ToString() + " of job " + jeExecute.Owner.JobName + " on server " + jeExecute.Owner.Server.Name);
			if ( this.schedulerControl1.ActiveViewType == SchedulerViewType.Day || !this.m_addAppointmentWithZoom )
			{
				if ( this.IsTimeAccordingToScale(jeExecute.Start.TimeOfDay) || !this.m_addAppointmentWithZoom )
				{
					Appointment app = new Appointment();
					if ( this.m_useOneControl )
						app.ResourceId = resourceId;

					app.StatusId = 2; // do not  remove it !
					app.Start = jeExecute.Start;
					app.Duration = jeExecute.Duration;
					app.LabelId = jeExecute.Result ? 1 : 2;
					app.Subject = jeExecute.Owner.JobName;
					app.Location = jeExecute.Owner.Server.Name;

					AppointmentContainer cont = new AppointmentContainer(jeExecute, this.schedulerStorage1);
					cont.State = CheckState.Indeterminate;
					app.CustomFields["Tag"] = cont;
					jeExecute.Appointment = app;

					Appointment series = null;
					if ( this.m_addSeries )
						series = this.getSeriesAppointment(jeExecute, resourceId);
					if ( series != null )
					{
						this.addToSeries(series, app);
					}
					else
						this.addAppointmentToStorage(app);
					app.Description = this.getDescriptionForAppointment(app);
				}
				else
				{
					this.addServiceAppointmentForJobHistory(jeExecute.Start, jeExecute.Owner, resourceId);
				}
			}
			else
				this.addServiceAppointmentForJobHistory(jeExecute.Start.AddSeconds(-jeExecute.Start.TimeOfDay.TotalSeconds), jeExecute.Owner, resourceId);
		}

		/// <summary>
		/// Set string description
		/// </summary>
		/// <param name="app"></param>
		/// <returns></returns>
		protected string getDescriptionForAppointment(Appointment app)
		{
			StringBuilder sb = new StringBuilder();

			AppointmentContainer cont = app.CustomFields["Tag"] as AppointmentContainer;
			string sJobDesc = string.Empty;

			string strJobSched = Quest.JobManagement.UI.Resources.Resource.strJobSched;
			if ( cont.JobExecute != null )
			{
                IJob job = cont.JobExecute.Owner.Server.Jobs[cont.JobExecute.Owner.JobName];
				sJobDesc = Quest.JobManagement.UI.Resources.Resource.strJobDesc + job.Description;
				strJobSched += new JobWrapperBase(job).ScheduleDescription + System.Environment.NewLine + Quest.JobManagement.UI.Resources.Resource.strLastRes + ( cont.JobExecute.Result ? Quest.JobManagement.UI.Resources.Resource.strSuccess : Quest.JobManagement.UI.Resources.Resource.strFailed );
			}
            else if (cont.Schedule != null)
            {
				sJobDesc = Quest.JobManagement.UI.Resources.Resource.strJobDesc + cont.Schedule.Job.Description;
				strJobSched += cont.Schedule.Description;
            }

			sb.Append(Quest.JobManagement.UI.Resources.Resource.strFirstOcc);
			sb.Append(app.Start);
			sb.Append(System.Environment.NewLine);
			sb.Append(Quest.JobManagement.UI.Resources.Resource.strLastOcc);
			sb.Append(app.End);
			sb.Append(System.Environment.NewLine);
			sb.Append(System.Environment.NewLine);
			sb.Append(strJobSched);
			sb.Append(System.Environment.NewLine);
			sb.Append(sJobDesc);

			return sb.ToString();


		}

		/// <summary>
		/// Merges one appointment into a series. It returns at once when the spans already match,
		/// relabels the series as 6, and widens it toward the new appointment only inside the
		/// visible range. The opposite bound is saved and written back so only one edge moves.
		/// </summary>
		protected void addToSeries(Appointment seriesAppointment, Appointment appToAdd)
		{
			if ( seriesAppointment.Start == appToAdd.Start && seriesAppointment.End == appToAdd.End )
				return;
			seriesAppointment.LabelId = 6;
			if ( appToAdd.Start < seriesAppointment.Start && appToAdd.Start >= this.schedulerControl1.ActiveView.GetVisibleIntervals().Start )
			{
				DateTime endDate = seriesAppointment.End;
				seriesAppointment.Start = appToAdd.Start;
				seriesAppointment.End = endDate;
			}
			if ( appToAdd.End > seriesAppointment.End && appToAdd.End <= this.End )
			{
				DateTime dtStart = seriesAppointment.Start;
				seriesAppointment.End = appToAdd.End.Add(appToAdd.Duration);
				seriesAppointment.Start = dtStart;
			}

			AppointmentContainer acSource = appToAdd.CustomFields["Tag"] as AppointmentContainer;
			AppointmentContainer acDest = seriesAppointment.CustomFields["Tag"] as AppointmentContainer;

			// For executes, the series stays Checked only while added runs succeed, and an
			// Unchecked series stays Unchecked. Schedule occurrences keep the series Indeterminate
			// and add the job's duration.
			if ( acSource.JobExecute != null )
			{
				acDest.AddDuration(acSource.JobExecute.Duration);
				acDest.State = ( acSource.JobExecute.Result && acDest.State == CheckState.Checked ) || acDest.State == CheckState.Indeterminate ? CheckState.Checked : CheckState.Unchecked ;
			}
			else if ( acSource.Schedule != null )
			{
				acDest.AddDuration(acDest.Schedule.Job.Duration);
				acDest.State = CheckState.Indeterminate;
			}
			
			// The description is rebuilt after the merge so the first and last occurrence and the
			// average match the widened series.
			seriesAppointment.Description = Quest.JobManagement.UI.Resources.Resource.strSerApp + System.Environment.NewLine + this.getDescriptionForAppointment(seriesAppointment);
			int pos = seriesAppointment.Description.IndexOf(Quest.JobManagement.UI.Resources.Resource.strLastOcc);
			if ( pos > 0 )
			{
				int posEnd = seriesAppointment.Description.IndexOf(System.Environment.NewLine,pos);
				if ( posEnd > 0 )
				{
					string str = System.Environment.NewLine + Quest.JobManagement.UI.Resources.Resource.strAvgDur + acDest.AverageDuration.ToString();
					seriesAppointment.Description = seriesAppointment.Description.Insert(posEnd + 1, str);
				}
			}
			this.fixAppointment(ref seriesAppointment);
		}

		/// <summary>
		/// Returns the first appointment on this resource whose container holds the same schedule
		/// object. Appointments without a Tag are skipped.
		/// </summary>
		protected Appointment getSeriesAppointment(ISchedule schedule, int resourceId)
		{
			foreach ( Appointment app in this.schedulerStorage1.Appointments.Items )
			{
				if ( (int)app.ResourceId != resourceId )
					continue;
				if ( app.CustomFields["Tag"] == null )
					continue;
				if ( (app.CustomFields["Tag"] as AppointmentContainer).Schedule == schedule )
					return app;
			}
			return null;
		}

		/// <summary>
		/// Matches on both job id and job name so executes of equal-named jobs on other servers, or
		/// other resources, stay apart.
		/// </summary>
		private Appointment getSeriesAppointment(IJobExecute jobExecute, int resourceId)
		{
			foreach ( Appointment app in this.schedulerStorage1.Appointments.Items )
			{
				AppointmentContainer cont = app.CustomFields["Tag"] as AppointmentContainer;
				if ( cont != null && cont.JobExecute != null && (int)app.ResourceId == resourceId )
				{
					if ( cont.JobExecute.Owner.JobID == jobExecute.Owner.JobID && cont.JobExecute.Owner.JobName == jobExecute.Owner.JobName )
						return app;
				}
			}
			return null;
		}

		/// <summary>
		/// Walks the occurrences of one schedule from dtNextExecute until it passes MonthEnd. Each
		/// occurrence becomes an appointment or service appointment, or a day marker only. The date
		/// then advances first within the day by the sub-day interval, otherwise to the next day,
		/// week or month per the frequency type.
		/// </summary>
		protected virtual void generateAppointments( ISchedule iSchedule, DateTime dtNextExecute, int resourceId)
		{
            Logger.Instance.Write("Generate appointments for schedule " + iSchedule.Name + " of job " + iSchedule.Job.Name + " on server " + iSchedule.Job.Server.Name);
			while ( dtNextExecute <= this.MonthEnd )
			{
				bool bAdded = false;
				// All four bounds must hold: inside the visible window, not after the schedule's
				// end, and not in the server's past.
				if ( dtNextExecute <= this.End &&
					dtNextExecute <= iSchedule.ActiveEndDateTime &&
					dtNextExecute >= iSchedule.Job.Server.ServerDateTime &&
					dtNextExecute >= this.schedulerControl1.ActiveView.GetVisibleIntervals().Start )
				{
						// Only scheduler and auto-refresh loads create visible appointments. Other
						// loads fall through to the marker branch below.
						if ( this.m_WhatLoad == WhatLoad.Sheduler || this.m_WhatLoad == WhatLoad.AutoRefresh )
						{
							bAdded = true;
							// Same three-way choice as addAppointmentForJobExecute: a real
							// appointment, a service appointment at the slot, or a service
							// appointment at the day's midnight.
							if ( this.schedulerControl1.ActiveViewType == SchedulerViewType.Day || !this.m_addAppointmentWithZoom )
							{
								if ( this.IsTimeAccordingToScale(dtNextExecute.TimeOfDay) || !this.m_addAppointmentWithZoom )
								{
									Appointment app = new Appointment();
									if ( this.m_useOneControl )
										app.ResourceId = resourceId;

									app.StatusId = 2; // do not  remove it !
									app.Start = dtNextExecute;
									app.Duration = iSchedule.Job.Duration;
									
									app.Subject = iSchedule.Job.Name;
									app.Location = iSchedule.Job.Server.Name;

									AppointmentContainer cont = new AppointmentContainer(iSchedule, this.schedulerStorage1);
									cont.State = CheckState.Indeterminate;

									Appointment series = null;
									app.CustomFields["Tag"] = cont;
									if ( this.m_addSeries )
										series = this.getSeriesAppointment(iSchedule, resourceId);
									if ( series != null )
									{
										this.addToSeries(series, app);
										if ( iSchedule.Appointments.IndexOf(series) == -1 )
											iSchedule.Appointments.Add(series);
									}
									else
									{
										this.addAppointmentToStorage(app);
										iSchedule.Appointments.Add(app);
									}
									app.Description = this.getDescriptionForAppointment(app);
								}
								else
								{
									this.addServiceAppointmentForJob(dtNextExecute, iSchedule.Job, resourceId);
								}
							}
							else
								this.addServiceAppointmentForJob(dtNextExecute.AddSeconds(-dtNextExecute.TimeOfDay.TotalSeconds), iSchedule.Job, resourceId);
						}
						
				}
				// Future occurrences that were not shown leave one marker on their day: before
				// Start, after End within the month, or inside the window during a list-view load.
				if ( !bAdded && dtNextExecute > iSchedule.Job.Server.ServerDateTime )
				{
					if ( dtNextExecute < this.Start ||
						( dtNextExecute > this.End &&  dtNextExecute <= this.MonthEnd ) ||
						( this.m_WhatLoad == WhatLoad.ListView && dtNextExecute >= this.Start && dtNextExecute <= End )
						)
						this.AddFake(resourceId, dtNextExecute);
				}

				// Stays true unless a sub-day step applies. When it stays true, the date resets to
				// the schedule's start time and moves by the day-level frequency.
				bool bExec = true;
				if ( iSchedule.FrequencyType != ScheduleFrequencyType.OneTime )
				{
					// Sub-day steps continue while more than one interval remains before the
					// schedule's end time of day. With a 15-minute interval and an end at 18:00,
					// 17:40 steps to 17:55. At 17:55 only 5 minutes remain, so the walk moves to
					// the next day.
					switch ( iSchedule.FrequencySubDay )
					{
						case ScheduleFrequencySubDay.Minute:
							if ( iSchedule.ActiveEndDateTime.TimeOfDay - dtNextExecute.TimeOfDay > new TimeSpan(0, iSchedule.FrequencySubDayInterval, 0) )
							{
								dtNextExecute = dtNextExecute.AddMinutes(iSchedule.FrequencySubDayInterval);
								bExec = false;
							}
							break;
						case ScheduleFrequencySubDay.Hour:
							if ( iSchedule.ActiveEndDateTime.TimeOfDay - dtNextExecute.TimeOfDay > new TimeSpan(iSchedule.FrequencySubDayInterval, 0, 0) )
							{
								dtNextExecute = dtNextExecute.AddHours(iSchedule.FrequencySubDayInterval);
								bExec = false;
							}
							break;
					}
				}
				if ( bExec || iSchedule.FrequencyType == ScheduleFrequencyType.OneTime )
				{
					// Keeps the date and takes the time from the schedule's start. A daily
					// schedule starting at 09:00 with interval 2 goes from the 10th at 17:55 to
					// the 10th at 09:00, then to the 12th at 09:00.
					dtNextExecute = new DateTime(dtNextExecute.Year, dtNextExecute.Month, dtNextExecute.Day, iSchedule.ActiveStartDateTime.Hour, iSchedule.ActiveStartDateTime.Minute, iSchedule.ActiveStartDateTime.Second);
					switch ( iSchedule.FrequencyType )
					{
						case ScheduleFrequencyType.Weekly:
							dtNextExecute = dtNextExecute.AddDays(7 * iSchedule.FrequencyRecurrenceFactor);
							break;
						case ScheduleFrequencyType.Daily:
							dtNextExecute = dtNextExecute.AddDays(iSchedule.FrequencyInterval);
							break;
						case ScheduleFrequencyType.MonthlyRelative:
							// The month is advanced first, then the configured day number is
							// placed in it, moving further when the month is too short.
							dtNextExecute = this.GetNextCorrectMonthDay(this.getNextMonthForMontlyRelative(dtNextExecute, iSchedule), iSchedule);
							break;
						case ScheduleFrequencyType.Monthly:
							// Monthly schedules pick the date again in the next month per the
							// month-day type. The method also calls itself for that date.
							switch ( iSchedule.FrequencyInterval )
							{
								case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Sunday:
								case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Monday:
								case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Tuesday:
								case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Wednesday:
								case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Thursday:
								case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Friday:
								case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Saturday:
									// Keeps the current weekday and finds the same ordinal of it
									// in the next month.
									dtNextExecute = this.GetNthWeekDay(this.getNextMonthForMontlyRelative(dtNextExecute, iSchedule), dtNextExecute.DayOfWeek, iSchedule);
									this.generateAppointments(iSchedule, dtNextExecute, resourceId);
									break;
								case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Day:
									dtNextExecute = this.GetNthDay(this.getNextMonthForMontlyRelative(dtNextExecute, iSchedule), iSchedule);
									this.generateAppointments(iSchedule, dtNextExecute, resourceId);
									break;
								case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_WeekDay:
									dtNextExecute = this.GetNthWorkWeekDay(this.getNextMonthForMontlyRelative(dtNextExecute, iSchedule), iSchedule);
									this.generateAppointments(iSchedule, dtNextExecute, resourceId);
									break;
								case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_WeekEndDay:
									dtNextExecute = this.GetNthWeekEndDay(this.getNextMonthForMontlyRelative(dtNextExecute, iSchedule), iSchedule);
									this.generateAppointments(iSchedule, dtNextExecute, resourceId);
									break;
							}
							break;
						// A one-time schedule jumps one day past MonthEnd, so the loop ends after
						// one pass.
						case ScheduleFrequencyType.OneTime:
							dtNextExecute = this.MonthEnd;
							dtNextExecute = dtNextExecute.AddDays(1.0);
							break;

					}
				}
			}
		}

		/// <summary>
		/// Exist apointment fake
		/// </summary>
		protected bool IsExistFake(DateTime dt)
		{
			foreach ( Appointment app in this.schedulerStorage1.Appointments.Items )
			{
				if ( app.Start == dt )
					return true;
			}
			return false;
		}

		/// <summary>
		/// Add fake appointment appointment
		/// </summary>
		/// <param name="resourceId"></param>
		/// <param name="dtNextExecute"></param>
		protected void AddFake(int resourceId, DateTime dtNextExecute)
		{
			DateTime dt = MiscUtils.DayStart(dtNextExecute).AddSeconds(1);

			if ( this.IsExistFake(dt) )
				return;
			Appointment app = new Appointment(AppointmentType.Pattern);
			if ( this.m_useOneControl )
				app.ResourceId = resourceId;
			app.LabelId = 4;
			app.Start = dt;
			app.End = dt;
			app.RecurrenceInfo.Start = dt;
			app.RecurrenceInfo.End = dt;
			app.RecurrenceInfo.Type = RecurrenceType.Daily;
			app.RecurrenceInfo.Periodicity = 1;
			app.RecurrenceInfo.Range = RecurrenceRange.OccurrenceCount;
			app.RecurrenceInfo.OccurrenceCount = 1;
			this.addAppointmentToStorage(app);
		}

		/// <summary>
		/// Nothing is added when the schedule ended before the server's clock or starts after
		/// MonthEnd. Otherwise the first occurrence is computed per frequency type and handed to
		/// generateAppointments.
		/// </summary>
		private void addAppointmentsForSchedule(ISchedule iSchedule, int resourceId)
		{
            Logger.Instance.Write("Adding appointments for schedule " + iSchedule.Name + " of job " + iSchedule.Job.Name + " on server " + iSchedule.Job.Server.Name);
			if ( iSchedule.ActiveEndDateTime < iSchedule.Job.Server.ServerDateTime ||
				iSchedule.ActiveStartDateTime > this.MonthEnd ) return;

			DateTime dtOccuresDate = iSchedule.ActiveStartDateTime;
			int iDayNumber;

			switch ( iSchedule.FrequencyType )
			{
				case ScheduleFrequencyType.Weekly:
					// FrequencyInterval is a weekday bitmask here. Each set day starts its own
					// walk from the first such weekday on or after the schedule start. For
					// example, Monday and Wednesday set with a Tuesday start begin on that
					// Wednesday and on the next Monday.
					iDayNumber = iSchedule.FrequencyInterval;
					if ( ( iDayNumber & (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Sunday ) == (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Sunday )
					{
						dtOccuresDate = SetFirstDayForWeekSchedules(iSchedule.ActiveStartDateTime,System.DayOfWeek.Sunday);
						this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
					}
					if ( ( iDayNumber & (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Monday ) == (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Monday )
					{
						dtOccuresDate = SetFirstDayForWeekSchedules(iSchedule.ActiveStartDateTime,System.DayOfWeek.Monday);
						this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
					}
					if ( ( iDayNumber & (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Tuesday ) == (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Tuesday )
					{
						dtOccuresDate = SetFirstDayForWeekSchedules(iSchedule.ActiveStartDateTime,System.DayOfWeek.Tuesday);
						this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
					}
					if ( ( iDayNumber & (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Wednesday ) == (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Wednesday )
					{
						dtOccuresDate = SetFirstDayForWeekSchedules(iSchedule.ActiveStartDateTime,System.DayOfWeek.Wednesday);
						this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
					}
					if ( ( iDayNumber & (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Thursday ) == (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Thursday )
					{
						dtOccuresDate = SetFirstDayForWeekSchedules(iSchedule.ActiveStartDateTime,System.DayOfWeek.Thursday);
						this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
					}
					if ( ( iDayNumber & (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Friday ) == (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Friday )
					{
						dtOccuresDate = SetFirstDayForWeekSchedules(iSchedule.ActiveStartDateTime,System.DayOfWeek.Friday);
						this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
					}
					if ( ( iDayNumber & (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Saturday ) == (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Saturday )
					{
						dtOccuresDate = SetFirstDayForWeekSchedules(iSchedule.ActiveStartDateTime,System.DayOfWeek.Saturday);
						this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
					}
					break;
				case ScheduleFrequencyType.Daily:
					this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
					break;
				case ScheduleFrequencyType.MonthlyRelative:
					// Moves to the configured day of the starting month, or to a later month when
					// that one is too short.
					dtOccuresDate = this.GetNextCorrectMonthDay(dtOccuresDate, iSchedule);
					this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
					break;
				case ScheduleFrequencyType.Monthly:
					// For monthly schedules FrequencyInterval holds the month-day type, and
					// FrequencyRelativeInterval picks which one in the month.
					switch (iSchedule.FrequencyInterval)
					{
						case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Sunday:
							dtOccuresDate = this.GetNthWeekDay(dtOccuresDate, DayOfWeek.Sunday, iSchedule);
							this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
							break;
						case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Monday:
							dtOccuresDate = this.GetNthWeekDay(dtOccuresDate, DayOfWeek.Monday, iSchedule);
							this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
							break;
						case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Tuesday:
							dtOccuresDate = this.GetNthWeekDay(dtOccuresDate, DayOfWeek.Tuesday, iSchedule);
							this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
							break;
						case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Wednesday:
							dtOccuresDate = this.GetNthWeekDay(dtOccuresDate, DayOfWeek.Wednesday, iSchedule);
							this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
							break;
						case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Thursday:
							dtOccuresDate = this.GetNthWeekDay(dtOccuresDate, DayOfWeek.Thursday, iSchedule);
							this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
							break;
						case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Friday:
							dtOccuresDate = this.GetNthWeekDay(dtOccuresDate, DayOfWeek.Friday, iSchedule);
							this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
							break;
						case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Saturday:
							dtOccuresDate = this.GetNthWeekDay(dtOccuresDate, DayOfWeek.Saturday, iSchedule);
							this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
							break;
						case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Day:
							dtOccuresDate = this.GetNthDay(dtOccuresDate, iSchedule);
							this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
							break;
						case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_WeekDay:
							dtOccuresDate = this.GetNthWorkWeekDay(dtOccuresDate, iSchedule);
							this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
							break;
						case (int)Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties.SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_WeekEndDay:
							dtOccuresDate = this.GetNthWeekEndDay(dtOccuresDate, iSchedule);
							this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
							break;
					}
					break;
				case ScheduleFrequencyType.OneTime:
					this.generateAppointments(iSchedule, dtOccuresDate, resourceId);
					break;
			}
		}

		/// <summary>
		/// First date on or after the start that falls on the given weekday. The time is kept to
		/// the second and milliseconds are dropped.
		/// </summary>
		private DateTime SetFirstDayForWeekSchedules(DateTime dtStartDate, System.DayOfWeek WeekDay)
		{
			DateTime newdt = new DateTime(dtStartDate.Year, dtStartDate.Month, dtStartDate.Day, dtStartDate.Hour, dtStartDate.Minute, dtStartDate.Second);
			while (newdt.DayOfWeek != WeekDay)
			{
				newdt = newdt.AddDays(1);
			}
			return newdt;
		}

		/// <summary>
		/// True when the whole minutes of the time divide by the scale's minutes. At 15 minutes,
		/// 10:45 (645) passes and 10:47 does not. Seconds are ignored.
		/// </summary>
		protected bool IsTimeAccordingToScale(TimeSpan tsTime)
		{
			int iMinutes = (int)tsTime.TotalMinutes;
			return iMinutes % (int)this.schedulerControl1.DayView.TimeScale.TotalMinutes == 0;
		}

		/// <summary>
		/// Last maps to 5, which the Nth-day helpers test as "count back from month end". Values
		/// not listed map to 0.
		/// </summary>
		private int GetIntegerWeekNumber(ScheduleFrequencyRelativeInterval sfriWeek)
		{
			switch ( sfriWeek )
			{
				case(ScheduleFrequencyRelativeInterval.First):
					return 1;
				case(ScheduleFrequencyRelativeInterval.Second):
					return 2;
				case(ScheduleFrequencyRelativeInterval.Third):
					return 3;
				case(ScheduleFrequencyRelativeInterval.Fourth):
					return 4;
				case(ScheduleFrequencyRelativeInterval.Last):
					return 5;
				default:
					return 0;
			}
		}
		/// <summary>
		/// Return datetime of Nth weeek day according to the date and week day name
		/// </summary>
		/// <param name="dtFromDate">Today date</param>
		/// <param name="dowDayOfWeek">Mounth week day</param>
		/// <returns></returns>
		protected DateTime GetNthWeekDay(DateTime dtFromDate, DayOfWeek dowDayOfWeek, ISchedule iSchedule)
		{
			int iWeekNumber = this.GetIntegerWeekNumber(iSchedule.FrequencyRelativeInterval);
			DateTime dt;
			if ( iWeekNumber == 5 )
			{
				dt = dtFromDate.AddDays(DateTime.DaysInMonth(dtFromDate.Year, dtFromDate.Month) - dtFromDate.Day);
				while ( dt.DayOfWeek != dowDayOfWeek )
				{
					dt = dt.AddDays(-1);
				}
				return dt;
			}

			dt = dtFromDate.AddDays(-dtFromDate.Day + 1);
			while ( dt.DayOfWeek != dowDayOfWeek )
			{
				dt = dt.AddDays(1);
			}

			if ( iWeekNumber != 1 )
			{
				dt = dt.AddDays((iWeekNumber - 1) * 7);
			}
			return dt;
		}

		/// <summary>
		/// Return datetime of Nth day according to the date
		/// </summary>
		/// <param name="dtFromDate"></param>
		/// <param name="iSchedule"></param>
		/// <returns></returns>
		private DateTime GetNthDay(DateTime dtFromDate, ISchedule iSchedule)
		{
			if ( this.GetIntegerWeekNumber(iSchedule.FrequencyRelativeInterval) == 5 )
			{
				return dtFromDate.AddDays(DateTime.DaysInMonth(dtFromDate.Year, dtFromDate.Month) - dtFromDate.Day);
			}
			return dtFromDate.AddDays(-dtFromDate.Day + this.GetIntegerWeekNumber(iSchedule.FrequencyRelativeInterval));
		}

		/// <summary>
		/// Counts Monday–Friday days from the 1st until the ordinal is reached. In a month starting
		/// on Saturday, the first weekday is the 3rd (Monday) and the second is the 4th. For Last
		/// it steps back from month end over weekend days. The interval must map to 1–5.
		/// </summary>
		private DateTime GetNthWorkWeekDay(DateTime dtFromDate, ISchedule iSchedule)
		{
			DateTime dt;
			if ( this.GetIntegerWeekNumber(iSchedule.FrequencyRelativeInterval) == 5 )
			{
				dt = dtFromDate.AddDays(DateTime.DaysInMonth(dtFromDate.Year, dtFromDate.Month) - dtFromDate.Day);
				while ( dt.DayOfWeek == DayOfWeek.Sunday || dt.DayOfWeek == DayOfWeek.Saturday )
				{
					dt = dt.AddDays(-1);
				}
				return dt;
			}

			dt = dtFromDate.AddDays(-dtFromDate.Day + 1);
			int weekdaynumber = 0;
		    if (dt.DayOfWeek != DayOfWeek.Sunday && dt.DayOfWeek != DayOfWeek.Saturday)
		        weekdaynumber++;
            while (weekdaynumber != GetIntegerWeekNumber(iSchedule.FrequencyRelativeInterval))
			{
                dt = dt.AddDays(1);
                if (dt.DayOfWeek != DayOfWeek.Sunday && dt.DayOfWeek != DayOfWeek.Saturday)
                    weekdaynumber++;
			}

			return dt;

		}

		/// <summary>
		/// Counts Saturdays and Sundays from the 1st. In a month starting on Wednesday, the first
		/// weekend day is the 4th and the second the 5th. For Last it steps back from month end to
		/// a weekend day.
		/// </summary>
		private DateTime GetNthWeekEndDay(DateTime dtFromDate, ISchedule iSchedule)
		{
			DateTime dt;
			if ( this.GetIntegerWeekNumber(iSchedule.FrequencyRelativeInterval) == 5 )
			{
				dt = dtFromDate.AddDays(DateTime.DaysInMonth(dtFromDate.Year, dtFromDate.Month) - dtFromDate.Day);
				while ( dt.DayOfWeek != DayOfWeek.Sunday && dt.DayOfWeek != DayOfWeek.Saturday )
				{
					dt = dt.AddDays(-1);
				}
				return dt;
			}

			dt = dtFromDate.AddDays(-dtFromDate.Day + 1);
			int weekdaynumber = 0;
            if (dt.DayOfWeek == DayOfWeek.Sunday || dt.DayOfWeek == DayOfWeek.Saturday)
                weekdaynumber++;
            
            while (weekdaynumber != GetIntegerWeekNumber(iSchedule.FrequencyRelativeInterval))
			{
                dt = dt.AddDays(1);
                if (dt.DayOfWeek == DayOfWeek.Sunday || dt.DayOfWeek == DayOfWeek.Saturday)
                    weekdaynumber++;
			}
			return dt;
		}

		/// <summary>
		/// Return correct next day if month duration is smoller than schedule.FrequencyInterval
		/// </summary>
		/// <returns></returns>
		protected DateTime GetNextCorrectMonthDay(DateTime dtThisExecute, ISchedule iSchedule)
		{
			DateTime dtNextExecute = new DateTime(dtThisExecute.Year, dtThisExecute.Month, dtThisExecute.Day, dtThisExecute.Hour, dtThisExecute.Minute, dtThisExecute.Second);

			if ( DateTime.DaysInMonth(dtNextExecute.Year, dtNextExecute.Month) >= iSchedule.FrequencyInterval )
			{
				dtNextExecute = new DateTime(dtNextExecute.Year, dtNextExecute.Month, iSchedule.FrequencyInterval, dtNextExecute.Hour, dtNextExecute.Minute, dtNextExecute.Second);
			}
			else
			{
				dtNextExecute = dtNextExecute.AddDays(-dtNextExecute.Day + 1);

				// upgrade init position if mounth lasts less then schedule.FrequencyInterval
				while ( DateTime.DaysInMonth(dtNextExecute.Year, dtNextExecute.Month) < iSchedule.FrequencyInterval )
				{
					dtNextExecute = this.getNextMonthForMontlyRelative(dtNextExecute, iSchedule);
				}

				dtNextExecute = dtNextExecute.AddDays(iSchedule.FrequencyInterval - 1);
			}
			return dtNextExecute;
		}

		/// <summary>
		/// Virtual so derived views can change month stepping. AddMonths clamps the day to the
		/// target month's length, so the 31st of January plus one month gives the last day of
		/// February.
		/// </summary>
		protected virtual DateTime getNextMonthForMontlyRelative(DateTime startDate, ISchedule schedule)
		{
			return startDate.AddMonths(schedule.FrequencyRecurrenceFactor);
		}

		#region subfunctions of set / get and other properties

		/// <summary>
		/// Keeps start plus duration within one day. A start of 20:00 with 8 hours becomes 16:00,
		/// while 08:00 with 8 hours stays unchanged.
		/// </summary>
		private void setStartTimeCorrectly(TimeSpan tsStart, TimeSpan tsNewDuration)
		{
			if ( tsStart + tsNewDuration <= this.m_tsDay )
				this.schedulerControl1.DayView.VisibleTime.Start = tsStart;
			else
				this.schedulerControl1.DayView.VisibleTime.Start = this.m_tsDay - tsNewDuration;
			this.schedulerControl1.DayView.VisibleTime.Duration = tsNewDuration;
		}

		/// <summary>
		/// Returns -1 when the current scale is not one of the listed slots.
		/// </summary>
		private int getCurrentTimeSlot()
		{
			int iRet = -1;
			for ( int i = 0; i < this.schedulerControl1.DayView.TimeSlots.Count; i++ )
			{
				if ( this.schedulerControl1.DayView.TimeSlots[i].Value.Equals(this.schedulerControl1.DayView.TimeScale) )
				{
					iRet = i;
					break;
				}
			}

			return iRet;
		}

		/// <summary>
		/// Converts the screen point to control coordinates and hit-tests it. The result carries
		/// the resource under the cursor and an appointment spanning the cell's interval, each null
		/// when not hit. It always returns a container.
		/// </summary>
		private CreateJobContainer getCreateJobContainerByPoint(Point pt)
		{
			Resource r = null;
			Appointment a = null;

			pt = this.schedulerControl1.PointToClient(pt);
			SchedulerHitInfo shi = this.schedulerControl1.ActiveView.ViewInfo.CalcHitInfo(pt, true);
			if ( shi.ViewInfo != null && shi.ViewInfo != null )
			{
				r = shi.ViewInfo.Resource;
				if ( shi.ViewInfo.Interval != null )
				{
					a = new Appointment(shi.ViewInfo.Interval.Start, shi.ViewInfo.Interval.End);
				}
			}

			return new CreateJobContainer(r, a);
		}

		#endregion // private methods


		/// <summary>
		/// Sends plain EventArgs through the CalendarEventHandler delegate.
		/// </summary>
		private void raiseCalendarEvent()
		{
			if ( !this.m_bBlockSchedulerRefreshing && this.VisibleAreaChanged != null )
			{
				EventArgs args = new EventArgs();
				this.VisibleAreaChanged(this, args);
			}
		}

		private void addImageByIndex(AppointmentImageInfoCollection c, int index)
		{
			AppointmentImageInfo ai = new AppointmentImageInfo();
			ai.ImageIndex = index;
			c.Add(ai);
		}
		#region Backround Operations
        /// <summary>
        /// Does nothing when no one listens to Progress.
        /// </summary>
        private void raiseProgress( string sMessage, int iPositionInc )
		{
			if( this.Progress != null )
			{
				ProgressArgs args = new ProgressArgs();
				args.Message = sMessage;
				args.PositionIncrement = iPositionInc;

				this.Progress(this, args);
			}
		}

		#endregion Backround Operations

        protected override HelpTopics GetHelpTopic()
        {
            return HelpTopics.Manage_Jobs_Calendar_Tab;
        }

        #region Maintenance window

        /// <summary>
        /// Maintenance frames come from options, keyed by server name. The result is null when the
        /// server has none, and derived classes can supply another source.
        /// </summary>
        protected virtual List<Quest.JobManagement.UI.MaintanceWindow.TimeFrame> GetListTimeFrame(string server)
        {
            List<Quest.JobManagement.UI.MaintanceWindow.TimeFrame> list = null;
            Options.Instance.MaintenWindowSQL.TryGetValue(server, out list);
            return list;
        }

        /// <summary>
        /// Compares day-of-week numbers (Sunday is 0) and hours against the frame's Start and End.
        /// A frame from day 1 at 22 to day 2 at 3 includes Monday at 23:00. It excludes Tuesday at
        /// 04:00, because the hour is past End.Hour on the end day.
        /// </summary>
        private bool IsInTimeFrame(Quest.JobManagement.UI.MaintanceWindow.TimeFrame tf, DateTime dt)
        {
            if ((int)dt.DayOfWeek > tf.Start.Day || (int)dt.DayOfWeek == tf.Start.Day && dt.Hour >= tf.Start.Hour)
            {
                if ((int)dt.DayOfWeek < tf.End.Day || (int)dt.DayOfWeek == tf.End.Day && dt.Hour <= tf.End.Hour)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A cell is painted blue, with default drawing suppressed, when both its start and its end
        /// lie inside one of its server's maintenance frames. A cell ending at an hour-0 time is
        /// tested one second earlier, so a 23:00–00:00 cell checks 23:59:59 of the same day.
        /// Selected cells keep their normal look.
        /// </summary>
        private void schedulerControl1_CustomDrawTimeCell(object sender, DevExpress.XtraScheduler.CustomDrawObjectEventArgs e)
        {
            SelectableIntervalViewInfo cell = e.ObjectInfo as SelectableIntervalViewInfo;
            if (cell.Selected)
                return;

            ServerStorage ss = this.m_serversStorage[cell.Resource];
            if (ss == null)
                return;

            List<Quest.JobManagement.UI.MaintanceWindow.TimeFrame> frames = this.GetListTimeFrame(ss.Server.Name);
            if (frames == null)
                return;

            using (SolidBrush brush = new SolidBrush(Color.Blue))
            {
                foreach (Quest.JobManagement.UI.MaintanceWindow.TimeFrame tf in frames)
                {
                    if (this.IsInTimeFrame(tf, cell.Interval.Start))
                    {
                        DateTime dtEnd = cell.Interval.End.Hour != 0 ? cell.Interval.End : cell.Interval.End.AddSeconds(-1);
                        if (this.IsInTimeFrame(tf, dtEnd))
                        {
                            e.Graphics.FillRectangle(brush, e.Bounds);
                            e.Handled = true;
                            break;
                        }
                    }
                }
            }
        }

        #endregion Maintenance window

        /// <summary>
        /// Label 4 marks the day markers added by AddFake, drawn with a transparent background.
        /// </summary>
        private void schedulerControl1_AppointmentViewInfoCustomizing(object sender, DevExpress.XtraScheduler.AppointmentViewInfoCustomizingEventArgs e)
        {
            if (e.ViewInfo.Appointment.LabelId == 4)
                e.ViewInfo.Appearance.BackColor = Color.Transparent;
        }

        /// <summary>
        /// The popup appears only when at least one server is loaded. PreparePopupMenu has already
        /// set its items' state.
        /// </summary>
        private void schedulerControl1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && this.m_serversStorage.Count > 0)
                this.popupMenuDevX123.ShowPopup(MousePosition);
        }

        private SchedulerDetails.ShowModeBase m_ShowModeBase;
        /// <summary>
        /// Change schedule show mode
        /// </summary>
        /// <param name="mode"></param>
        public void ModeShow(ShowMode mode)
        {
            m_ShowModeBase = CreateShowMode(mode);
            m_ShowModeBase.Show();
        }

        /// <summary>
        /// Create show mode
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        private ShowModeBase CreateShowMode(ShowMode mode)
        {
            switch (mode)
            {
                case ShowMode.Day:
                    return new Day(this);
                case ShowMode.WorkWeek:
                    return new WorkWeek(this);
                case ShowMode.Week:
                    return new Week(this);
                case ShowMode.Month:
                    return new Month(this);
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }
        }

        /// <summary>
        /// Show mode
        /// </summary>
        public class ShowModeBase
        {
            /// <summary>
            /// The control whose view type and navigator visibility the mode changes.
            /// </summary>
            protected SchedulerDetails m_sch;
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="sch"></param>
            public ShowModeBase(SchedulerDetails sch)
            {
                this.m_sch = sch;
            }
            /// <summary>
            /// Show
            /// </summary>
            virtual public void Show()
            {
            }
            /// <summary>
            /// Set visible or unvisible navigator
            /// </summary>
            /// <param name="IsShow"></param>
            public void ShowNavigator(bool IsShow)
            {
                this.m_sch.navigator1.Visible = IsShow;
                this.m_sch.zoomer1.Visible = IsShow;
            }
        }

        /// <summary>
        /// Day mode
        /// </summary>
        public class Day : SchedulerDetails.ShowModeBase
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="ctrl"></param>
            public Day(SchedulerDetails ctrl)
                : base(ctrl)
            {
            }
            /// <summary>
            /// Show day mode
            /// </summary>
            public override void Show()
            {
                m_sch.schedulerControl1.ActiveViewType = SchedulerViewType.Day;
                ShowNavigator(true);
            }
        }

        /// <summary>
        /// Month mode
        /// </summary>
        public class Month : SchedulerDetails.ShowModeBase
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="ctrl"></param>
            public Month(SchedulerDetails ctrl)
                : base(ctrl)
            {
            }
            /// <summary>
            /// Show month mode
            /// </summary>
            public override void Show()
            {
                m_sch.schedulerControl1.ActiveViewType = SchedulerViewType.Month;
                ShowNavigator(false);
            }
        }

        /// <summary>
        /// Week mode
        /// </summary>
        public class Week : SchedulerDetails.ShowModeBase
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="ctrl"></param>
            public Week(SchedulerDetails ctrl)
                : base(ctrl)
            {
            }
            /// <summary>
            /// Show week mode
            /// </summary>
            public override void Show()
            {
                m_sch.schedulerControl1.ActiveViewType = SchedulerViewType.Week;
                ShowNavigator(false);
            }
        }
        /// <summary>
        /// WorkWeek mode
        /// </summary>
        public class WorkWeek : SchedulerDetails.ShowModeBase
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="ctrl"></param>
            public WorkWeek(SchedulerDetails ctrl)
                : base(ctrl)
            {
            }
            /// <summary>
            /// Show work week mode
            /// </summary>
            public override void Show()
            {
                m_sch.schedulerControl1.ActiveViewType = SchedulerViewType.WorkWeek;
                ShowNavigator(false);
            }
        }

        #region Menu Click Job

        /// <summary>
        /// Assumes one appointment is selected; multi-select is off in the designer.
        /// </summary>
        private void smiDelete_Click(object sender, EventArgs e)
        {
            if (this.JobDeleting != null)
            {
                AppEventArgs args = new AppEventArgs();
                args.App = schedulerControl1.SelectedAppointments[0] as Appointment;

                this.JobDeleting(this, args);
            }
        }

        private void smiMoveUp_Click(object sender, EventArgs e)
        {
            this.PageUp();
        }

        private void smiMoveDown_Click(object sender, EventArgs e)
        {
            this.PageDown();
        }

        /// <summary>
        /// With resource grouping it zooms out. Otherwise it scrolls up one slot, ignoring any
        /// exception the scroll throws.
        /// </summary>
        private void smiZoomOut_Click(object sender, EventArgs e)
        {
            if (m_useOneControl)
                this.ZoomOut();
            else
            {
                try
                {
                    this.schedulerControl1.DayView.TopRowTime -= schedulerControl1.DayView.TimeScale;
                }
                catch
                {
                }
            }
        }

        private void smiZoomFull_Click(object sender, EventArgs e)
        {
            this.ZoomFullDay();
        }

        private void smiZoomIn_Click(object sender, EventArgs e)
        {
            this.ZoomIn();
        }

        /// <summary>
        /// Rebuilds the list on each opening so it matches the servers loaded at that moment. Each
        /// new item gets its own click handler.
        /// </summary>
        private void m_spmNewJobMenu_BeforePopup(object sender, EventArgs e)
        {
            m_spmNewJobMenu.Items.Clear();
            foreach (ServerStorage ss in this.m_serversStorage)
            {
                SchedulerMenuItem smi = new SchedulerMenuItem(ss.Server.Name);
                m_spmNewJobMenu.Items.Add(smi);
                smi.Click += new EventHandler(this.smiServer_Click);
            }
        }

        /// <summary>
        /// Items built in BeforePopup have no Tag, so their caption, the server name, is used.
        /// </summary>
        private void smiServer_Click(object sender, EventArgs e)
        {
            if (this.JobAdding != null)
            {
                AppEventArgs args = new AppEventArgs();
                SchedulerMenuItem smi = sender as SchedulerMenuItem;
                if (smi.Tag != null)
                {
                    args.ServerName = this.m_serversStorage[smi.Tag as Resource].Server.Name;
                }
                else
                {
                    args.ServerName = smi.Caption; 
                }
                this.JobAdding(this, args);
            }
        }
        #endregion // Menu Click Job

        #region schedulerControl1 section methods

        private void schedulerControl1_VisibleIntervalChanged(object sender, EventArgs e)
        {
            this.raiseCalendarEvent();
        }

        /// <summary>
        /// Maps labels to images: 1 ok, 2 failed, 3 service, and 0 or 6 by container state
        /// (unknown, ok or failed series). Other labels, such as 4 for markers, end with an empty
        /// image list because it is cleared first.
        /// </summary>
        private void schedulerControl1_InitAppointmentImages(object sender, DevExpress.XtraScheduler.AppointmentImagesEventArgs e)
        {
            if (e == null)
                return;
            int iOkImageIndex = 0, iBadImageIndex = 1, iAppIndex = 2, iSeriesUnknownIndex = 3, iSeriesOkIndex = 4, iSeriesBadIndex = 5;


            e.ImageInfoList.Clear();
            e.ImageInfoList.Images = this.imageCollection1;
            if (e.Appointment.LabelId == 1)
            {
                this.addImageByIndex(e.ImageInfoList, iOkImageIndex);
                return;
            }
            if (e.Appointment.LabelId == 2)
            {
                this.addImageByIndex(e.ImageInfoList, iBadImageIndex);
                return;
            }
            if (e.Appointment.LabelId == 3)
            {
                this.addImageByIndex(e.ImageInfoList, iAppIndex);
                return;
            }
            if ((e.Appointment.LabelId == 6 || e.Appointment.LabelId == 0))
            {
                AppointmentContainer apc = e.Appointment.CustomFields["Tag"] as AppointmentContainer;
                if (apc == null)
                    return;
                int iSeriesImageIndex = apc.State == CheckState.Indeterminate ? iSeriesUnknownIndex : apc.State == CheckState.Checked ? iSeriesOkIndex : iSeriesBadIndex;
                this.addImageByIndex(e.ImageInfoList, iSeriesImageIndex);
            }
        }

        /// <summary>
        /// Only job appointments (labels 0, 1, 2 and 6) get a custom tooltip, with a result suffix
        /// for runs. A ShowCustomToolTip handler may then replace the text and title.
        /// </summary>
        private void toolTipController1_BeforeShow(object sender, DevExpress.Utils.ToolTipControllerShowEventArgs e)
        {
            string title = string.Empty, text = string.Empty;
            DevExpress.XtraScheduler.Appointment app = null;
            if (!(e.SelectedObject is DevExpress.XtraScheduler.Drawing.AppointmentViewInfo))
                return;
            app = (e.SelectedObject as DevExpress.XtraScheduler.Drawing.AppointmentViewInfo).Appointment;
            if ((app.LabelId == 0 || app.LabelId == 1 || app.LabelId == 2 || app.LabelId == 6))
            {
                title = Quest.JobManagement.UI.Resources.Resource.strJobName + app.Subject;
                text = app.Description;
                if (app.LabelId == 1)
                {
                    text += Quest.JobManagement.UI.Resources.Resource.strResSuc;
                }
                else if (app.LabelId == 2)
                {
                    text += Quest.JobManagement.UI.Resources.Resource.strResFail;
                }
                if (this.ShowCustomToolTip != null)
                {
                    IJob iJob = MiscUtils.GetJobByAppointment(app);
                    if (iJob != null)
                        this.ShowCustomToolTip(this, ref text, ref title, new JobEventArgs(iJob));
                }
                e.Title = title;
                e.ToolTip = text;
            }
        }

        /// <summary>
        /// Only left-button drags of schedule-backed appointments are allowed. Executions, service
        /// appointments and markers cannot be dragged, and neither can schedules of type Autostart
        /// or with the raw frequency value 128.
        /// </summary>
        private void schedulerControl1_AllowAppointmentDrag(object sender, AppointmentOperationEventArgs e)
        {
            if (Control.MouseButtons != MouseButtons.Left)
            {
                e.Allow = false;
                return;
            }
            AppointmentContainer cont = e.Appointment.CustomFields["Tag"] as AppointmentContainer;
            if (cont == null || cont.Schedule == null)
            {
                e.Allow = false;
                return;
            }
            e.Allow = cont.Schedule.FrequencyType != ScheduleFrequencyType.Autostart && (int)cont.Schedule.FrequencyType != 128;
        }

        private void schedulerControl1_AllowAppointmentResize(object sender, DevExpress.XtraScheduler.AppointmentOperationEventArgs e)
        {
            // Resizing is always refused.
            e.Allow = false;
        }

        /// <summary>
        /// The built-in editor is suppressed. The host's custom dialog gets the first chance, and
        /// JobChanging is raised only when no custom dialog was shown.
        /// </summary>
        private void schedulerControl1_EditAppointmentFormShowing(object sender, DevExpress.XtraScheduler.AppointmentFormEventArgs e)
        {
            e.Handled = true;

            bool bIsShowCustomDialog = false;
            if (this.ShowCustomDialog != null)
            {
                IJob iJob = MiscUtils.GetJobByAppointment(e.Appointment);
                if (iJob != null)
                    bIsShowCustomDialog = this.ShowCustomDialog(this, new JobEventArgs(iJob.Server.Name, iJob.Name, iJob.ID));
            }
            if (this.JobChanging != null && !bIsShowCustomDialog)
            {
                AppEventArgs args = new AppEventArgs();
                args.App = e.Appointment;
                this.JobChanging(this, args);
            }
        }

        protected virtual void schedulerControl1_PreparePopupMenu(object sender, DevExpress.XtraScheduler.PreparePopupMenuEventArgs e)
        {
            // enter point for customize menu for end user CustomMenuInAppointment
            this.CreateDefaultMenu();

            #region Set default visibility
            // Records what lies under the mouse so createJob_Click knows the server and interval.
            this.createNewJobToolStripMenuItem.Tag = this.getCreateJobContainerByPoint(MousePosition);

            if (this.createNewJobToolStripMenuItem.Tag == null)
                this.createNewJobToolStripMenuItem.Tag = new CreateJobContainer(this.schedulerControl1.SelectedResource, null);

            // Create is offered only when nothing is selected. The job items are offered only
            // when an appointment is selected.
            this.createNewJobToolStripMenuItem.Visibility = (this.schedulerControl1.SelectedAppointments.Count == 0 ? BarItemVisibility.Always : BarItemVisibility.Never);

            // Job items are shown only when an appointment is selected; the delete, start and stop
            // items copy this visibility.
            this.editJobToolStripMenuItem.Visibility = (this.schedulerControl1.SelectedAppointments.Count != 0 ? BarItemVisibility.Always : BarItemVisibility.Never);
            this.deleteJobToolStripMenuItem.Visibility = this.editJobToolStripMenuItem.Visibility;
            this.startJobToolStripMenuItem.Visibility = this.editJobToolStripMenuItem.Visibility;
            this.stopJobToolStripMenuItem.Visibility = this.editJobToolStripMenuItem.Visibility;

            // Both run items start enabled, and they are narrowed below only when the selection
            // resolves to a job.
            this.stopJobToolStripMenuItem.Enabled = true;
            this.startJobToolStripMenuItem.Enabled = true;

            // Edit Schedule stays hidden without a selection.
            if (this.schedulerControl1.SelectedAppointments.Count == 0)
                this.editScheduleToolStripMenuItem.Visibility = BarItemVisibility.Never;
            else
            {
                // The container tells whether the selected appointment comes from a schedule.
                AppointmentContainer cont = this.schedulerControl1.SelectedAppointments[0].CustomFields["Tag"] as AppointmentContainer;

                // Schedule items are shown for appointments that carry a schedule and hidden for
                // other selections.
                if (cont != null && cont.Schedule != null)
                    this.editScheduleToolStripMenuItem.Visibility = BarItemVisibility.Always;
                else
                    this.editScheduleToolStripMenuItem.Visibility = BarItemVisibility.Never;

                // While the job is running only Stop is enabled, and otherwise only Start.
                IJob job = MiscUtils.GetJobByAppointment(this.schedulerControl1.SelectedAppointments[0]);
                if (job != null)
                {
                    this.stopJobToolStripMenuItem.Enabled = job.IsExecution;
                    this.startJobToolStripMenuItem.Enabled = !this.stopJobToolStripMenuItem.Enabled;
                }
            }

            // Delete Schedule follows Edit Schedule.
            this.deleteScheduleToolStripMenuItem.Visibility = this.editScheduleToolStripMenuItem.Visibility;

            // Zoom, paging, today and the separators apply only to day view and are hidden in
            // other views.
            this.zoomInToolStripMenuItem.Visibility = (this.schedulerControl1.ActiveViewType == SchedulerViewType.Day ? BarItemVisibility.Always : BarItemVisibility.Never);
            this.zoomOutToolStripMenuItem.Visibility = (this.schedulerControl1.ActiveViewType == SchedulerViewType.Day ? BarItemVisibility.Always : BarItemVisibility.Never);
            this.zoomToFullDayToolStripMenuItem.Visibility = (this.schedulerControl1.ActiveViewType == SchedulerViewType.Day ? BarItemVisibility.Always : BarItemVisibility.Never);

            this.pageDownToolStripMenuItem.Visibility = (this.schedulerControl1.ActiveViewType == SchedulerViewType.Day ? BarItemVisibility.Always : BarItemVisibility.Never);
            this.pageUpToolStripMenuItem.Visibility = (this.schedulerControl1.ActiveViewType == SchedulerViewType.Day ? BarItemVisibility.Always : BarItemVisibility.Never);
            this.goToTodayToolStripMenuItem.Visibility = (this.schedulerControl1.ActiveViewType == SchedulerViewType.Day ? BarItemVisibility.Always : BarItemVisibility.Never);

            this.toolStripSeparator1.Visibility = (this.schedulerControl1.ActiveViewType == SchedulerViewType.Day ? BarItemVisibility.Always : BarItemVisibility.Never);
            this.toolStripSeparator3.Visibility = (this.schedulerControl1.ActiveViewType == SchedulerViewType.Day ? BarItemVisibility.Always : BarItemVisibility.Never);
            this.toolStripSeparator4.Visibility = (this.schedulerControl1.ActiveViewType == SchedulerViewType.Day ? BarItemVisibility.Always : BarItemVisibility.Never);

            // Create is enabled only when the click hit a cell interval on a loaded server's
            // resource.
            CreateJobContainer obj = this.createNewJobToolStripMenuItem.Tag as CreateJobContainer;
            if (obj != null)
            {
                ServerStorage ss = this.m_serversStorage[obj.Resouce];
                this.createNewJobToolStripMenuItem.Enabled = (obj.Appointment != null && ss != null && ss.Server != null);
            }
            else
                this.createNewJobToolStripMenuItem.Enabled = false;

            // In day view each item is enabled from the matching ...Enabled property.
            if (this.schedulerControl1.ActiveViewType == SchedulerViewType.Day)
            {
                this.goToTodayToolStripMenuItem.Enabled = this.GoToTodayEnabled;
                this.zoomInToolStripMenuItem.Enabled = this.ZoomInEnabled;
                this.zoomOutToolStripMenuItem.Enabled = this.ZoomOutEnabled;
                this.zoomToFullDayToolStripMenuItem.Enabled = this.ZoomToFullDayEnabled;
                this.pageDownToolStripMenuItem.Enabled = this.PageDownEnabled;
                this.pageUpToolStripMenuItem.Enabled = this.PageUpEnabled;
            }
            #endregion 

            // The host's ShowMenu handler runs after the defaults are set, so it can override
            // them. The scheduler's built-in menu is then emptied because this control shows its
            // own popup on mouse-up.
            this.OnShowMenu();

            (e.Menu as DevExpress.Utils.Menu.DXSubMenuItem).Items.Clear();
        }

    
        #region IJobManagementContextMenu v 2.6 or later implementation

        /// <summary>
        /// Refills the item links in a fixed order each time. The separator items are not added as
        /// links.
        /// </summary>
        protected virtual void CreateDefaultMenu()
        {
            this.contextMenuStrip1.ItemLinks.Clear();
            this.contextMenuStrip1.ItemLinks.AddRange(new BarItem[]
			{this.createNewJobToolStripMenuItem,
             this.editScheduleToolStripMenuItem,
             this.deleteScheduleToolStripMenuItem,
			 this.editJobToolStripMenuItem,
			 this.deleteJobToolStripMenuItem,
			 this.startJobToolStripMenuItem,
			 this.stopJobToolStripMenuItem,
			 this.goToTodayToolStripMenuItem,
			 this.zoomInToolStripMenuItem,
			 this.zoomOutToolStripMenuItem,
			 this.zoomToFullDayToolStripMenuItem,
			 this.pageUpToolStripMenuItem,
			 this.pageDownToolStripMenuItem
			});
        }

        /// <summary>
        /// With a selection, the arguments name the job. Without one, they name the selected
        /// resource's server with empty job name and id. Nothing is raised when neither resolves.
        /// </summary>
        protected virtual void OnShowMenu()
        {
            if (this.ShowMenu != null)
            {
                if (this.schedulerControl1.SelectedAppointments.Count != 0)
                {
                    IJob job = MiscUtils.GetJobByAppointment(this.schedulerControl1.SelectedAppointments[0]);
                    if (job != null)
                    {
                        JobEventArgs args = new JobEventArgs(job.Server.Name, job.Name, job.ID);
                        this.ShowMenu(this, args, this.CreateIMenu(args));
                    }
                }
                else
                {
                    ServerStorage ss = this.m_serversStorage[this.schedulerControl1.SelectedResource];
                    if (ss != null && ss.Server != null)
                    {
                        JobEventArgs args = new JobEventArgs(ss.Server.Name, string.Empty, string.Empty);
                        this.ShowMenu(this, args, this.CreateIMenu(args));
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the menu so the host sees it through IMenu, with each item registered under its
        /// key.
        /// </summary>
        protected virtual IMenu CreateIMenu(IJobEventArgs arg)
        {
            JMMenu.Menu menu = new JobManagement.UI.Console.JMMenu.Menu(this.contextMenuStrip1, arg);
            this.SetKeys(menu);
            return menu;
        }


        /// <summary>
        /// Registers every item, separators included, under a stable key so the host can find items
        /// without referring to the fields.
        /// </summary>
        protected virtual void SetKeys(JMMenu.Menu mnu)
        {
            mnu.SetKey(this.createNewJobToolStripMenuItem, KeyCalenItem.New);
            mnu.SetKey(this.editScheduleToolStripMenuItem, KeyCalenItem.EditSched);
            mnu.SetKey(this.deleteScheduleToolStripMenuItem, KeyCalenItem.DeleteSched);
            mnu.SetKey(this.editJobToolStripMenuItem, KeyCalenItem.EditJob);
            mnu.SetKey(this.deleteJobToolStripMenuItem, KeyCalenItem.DeleteJob);
            mnu.SetKey(this.toolStripSeparator1, KeyCalenItem.Separ1);
            mnu.SetKey(this.startJobToolStripMenuItem, KeyCalenItem.Start);
            mnu.SetKey(this.stopJobToolStripMenuItem, KeyCalenItem.Stop);
            mnu.SetKey(this.toolStripSeparator2, KeyCalenItem.Separ2);
            mnu.SetKey(this.goToTodayToolStripMenuItem, KeyCalenItem.ToToday);
            mnu.SetKey(this.toolStripSeparator3, KeyCalenItem.Separ3);
            mnu.SetKey(this.zoomInToolStripMenuItem, KeyCalenItem.ZoomIn);
            mnu.SetKey(this.zoomOutToolStripMenuItem, KeyCalenItem.ZoomOut);
            mnu.SetKey(this.zoomToFullDayToolStripMenuItem, KeyCalenItem.ZoomToFullDay);
            mnu.SetKey(this.toolStripSeparator4, KeyCalenItem.Separ4);
            mnu.SetKey(this.pageUpToolStripMenuItem, KeyCalenItem.PageUp);
            mnu.SetKey(this.pageDownToolStripMenuItem, KeyCalenItem.PageDown);
        }

        #endregion // IJobManagementContextMenu

        #endregion schedulerControl1 section methods

        private void schedulerControl1_CustomDrawDayHeader(object sender, DevExpress.XtraScheduler.CustomDrawObjectEventArgs e)
        {
        }

        #region Zoom


        /// <summary>
        /// Centres the navigator over the time ruler and aligns the zoomer with it. It then
        /// restarts the caption timer so captions are refreshed after painting.
        /// </summary>
        private void schedulerControl1_CustomDrawDayViewTimeRuler(object sender, DevExpress.XtraScheduler.CustomDrawObjectEventArgs e)
        {
            navigator1.Left = (e.Bounds.Width - this.navigator1.Width) / 2;
            zoomer1.Left = navigator1.Left;
            this.m_setCaptionForServerTimer.Start();
        }
         /// <summary>
         /// Skipped when server time is hidden. Otherwise it paints the separator with a gradient
         /// and border, suppresses default drawing, and draws the local now-line. It also draws an
         /// arrow when the separator belongs to a server whose clock hour differs.
         /// </summary>
         private void schedulerControl1_CustomDrawGroupSeparator(object sender, DevExpress.XtraScheduler.CustomDrawObjectEventArgs e)
        {
            if (!this.m_showServerTime)
                return;
            // Saved for CustomDrawResourceHeader, which places each server's separator span from
            // it.
            this.m_resourceSeparatorWidth = e.Bounds.Width;
            Color gn = Color.FromArgb(189, 190, 206);
            Color b1 = Color.FromArgb(249, 250, 253);
            Color b = Color.FromArgb(128, 128, 128);
            this.fillGradient(e.Cache, e.Bounds, gn, b1, 45);
            e.Cache.DrawRectangle(e.Cache.GetPen(b), e.Bounds);
            e.Handled = true;
            this.drawCurrentTimeLine(e.Cache.Graphics, e.Bounds);

            ServerStorage ss = this.getServerStorageFromBounds(e.Bounds);
            if (ss == null)
                return;

            Point ptStart = this.getStartPoint(ss);
            if (ptStart.IsEmpty)
                return;
            this.drawArrow(e.Cache.Graphics, ptStart);

        }

        /// <summary>
        /// Records each server's separator span, the strip just left of its header, which
        /// getServerStorageFromBounds and getStartPoint use. The first storage's arrow is drawn
        /// with the time ruler's graphics.
        /// </summary>
        private void schedulerControl1_CustomDrawResourceHeader(object sender, DevExpress.XtraScheduler.CustomDrawObjectEventArgs e)
        {
            if (!this.m_showServerTime)
                return;

            // resource header

            ResourceHeader rh = e.ObjectInfo as ResourceHeader;
            if (rh == null)
                return;

            ServerStorage ss = this.m_serversStorage[rh.Resource];

            if (ss == null)
                return;

            ss.Left = rh.Bounds.Left - this.m_resourceSeparatorWidth;
            ss.Right = rh.Bounds.Left;

            if (this.m_serversStorage.IndexOf(ss) == 0)
            {
                TimeRulerViewInfo trvi = this.getTRVI();
                if (trvi == null)
                    return;
                if (trvi.Graphics == null)
                    return;
                Point ptStart = this.getStartPoint(ss);
                if (ptStart.IsEmpty)
                    return;
                this.drawArrow(trvi.Graphics, ptStart);
            }
        }

        /// <summary>
        /// Cancels every delete unless code has opened the gate around its own removal.
        /// </summary>
        private void schedulerStorage1_AppointmentDeleting(object sender, DevExpress.XtraScheduler.PersistentObjectCancelEventArgs e)
        {
            e.Cancel = !this.m_allowDeleteAppointments;
        }

        private void schedulerStorage1_AppointmentsChanged(object sender, DevExpress.XtraScheduler.PersistentObjectsEventArgs e)
        {

        }

        /// <summary>
        /// Does nothing without a selection or a listener. The host performs the start.
        /// </summary>
        private void startJobToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.schedulerControl1.SelectedAppointments.Count == 0 ||
                        this.JobStarting == null)
            {
                return;
            }
            AppEventArgs args = new AppEventArgs();
            args.App = schedulerControl1.SelectedAppointments[0] as Appointment;

            this.JobStarting(this, args);

        }

        /// <summary>
        /// Does nothing without a selection or a listener. The host performs the stop.
        /// </summary>
        private void stopJobToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.schedulerControl1.SelectedAppointments.Count == 0 ||
                        this.JobStopping == null)
            {
                return;
            }
            AppEventArgs args = new AppEventArgs();
            args.App = schedulerControl1.SelectedAppointments[0] as Appointment;

            this.JobStopping(this, args);
        }

        private void schedulerStorage1_AppointmentsDeleted(object sender, DevExpress.XtraScheduler.PersistentObjectsEventArgs e)
        {
        }
        #endregion // zoom & navigate


        /// <summary>
        /// The primary appointment is already at its new place when the drop arrives. A copy is
        /// kept for restoring, and the move itself is left to the timer tick.
        /// </summary>
        private void schedulerControl1_DragDrop(object sender, DragEventArgs e)
        {
            m_draggedAppointment = (e.Data.GetData(typeof(SchedulerDragData)) as SchedulerDragData).PrimaryAppointment;
            this.m_oldAppointment = this.getCloneAppointment(m_draggedAppointment);
            this.m_draggingTimer.Start();
        }

        /// <summary>
        /// Refreshes the target server's clock, then requires a start strictly after it.
        /// </summary>
        protected bool checkAppointmentForFutureExecution(IServer targetServer, DevExpress.XtraScheduler.Appointment app)
        {
            targetServer.RefreshServerDateTime();

            return app.Start > targetServer.ServerDateTime;
        }

        /// <summary>
        /// Only the time of day of the drop counts: the new time on the schedule's start date minus
        /// the old start. A schedule starting on the 1st at 09:00, dropped at 14:30 on any day,
        /// shifts by 5:30. Null inputs give zero.
        /// </summary>
        protected TimeSpan calcDraggedTimeSpan(DevExpress.XtraScheduler.Appointment draggedAppointment, ISchedule schedule)
        {
            if (draggedAppointment == null || schedule == null)
                return TimeSpan.Zero;

            DateTime dt = new DateTime(schedule.ActiveStartDateTime.Year, schedule.ActiveStartDateTime.Month, schedule.ActiveStartDateTime.Day, draggedAppointment.Start.Hour, draggedAppointment.Start.Minute, draggedAppointment.Start.Second);
            return new TimeSpan(dt.Ticks - schedule.ActiveStartDateTime.Ticks);
        }
        /// <summary>
        /// Stops itself first so it runs once per drop. The source server comes from the saved
        /// copy's schedule and the target from the dropped appointment's resource. A start in the
        /// target's past only warns, because the job may then be hidden. The schedule is cloned and
        /// shifted, and the move goes through the job on the same server or MoveSchedule across
        /// servers. Afterwards the host is asked to refresh. Warnings refresh too, and other errors
        /// restore the old appointment.
        /// </summary>
        protected virtual void m_draggingTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                m_draggingTimer.Stop();

                AppointmentContainer apc = this.m_oldAppointment.CustomFields["Tag"] as AppointmentContainer;
                if (apc != null)
                {
                    IServer serverSource = apc.Schedule.Job.Server;
                    IServer serverTarget = this.m_serversStorage.GetStorageByResurceId((int)m_draggedAppointment.ResourceId).Server;

                    if (!this.checkAppointmentForFutureExecution(serverTarget, m_draggedAppointment))
                        MiscUtils.MessageInform(Quest.JobManagement.UI.Resources.Resource.strJobWillHide, base.ParentForm);

                    // Keeps the dropped appointment within the visible range.
                    if (m_draggedAppointment.End > this.End)
                    {
                        m_draggedAppointment.End = this.End;
                    }

                    AppointmentContainer aptc = m_draggedAppointment.CustomFields["Tag"] as AppointmentContainer;
                    if (aptc != null)
                    {
                        ISchedule scheduleSource = aptc.Schedule;
                        ISchedule scheduleTarget = scheduleSource.Clone();

                        TimeSpan dTime = this.calcDraggedTimeSpan(m_draggedAppointment, scheduleTarget);

                        scheduleTarget.ActiveStartDateTime = scheduleTarget.ActiveStartDateTime.AddSeconds(dTime.TotalSeconds);
                        try
                        {
                            // AddSeconds throws when the end would pass DateTime's maximum. In
                            // that case the end is set to 23:59:59 of its current day.
                            scheduleTarget.ActiveEndDateTime = scheduleTarget.ActiveEndDateTime.AddSeconds(dTime.TotalSeconds);
                        }
                        catch
                        {
                            scheduleTarget.ActiveEndDateTime = new DateTime(
                                scheduleTarget.ActiveEndDateTime.Year,
                                scheduleTarget.ActiveEndDateTime.Month,
                                scheduleTarget.ActiveEndDateTime.Day, 23, 59, 59);
                        }

                        if (serverTarget == serverSource)
                        {
                            scheduleSource.Job.MoveShedule(scheduleTarget);
                        }
                        else
                        {
                            m_draggedAppointment.Location = serverTarget.Name;
                            this.MoveSchedule(serverTarget, scheduleTarget);
                        }
                    }
                }

                this.onRefreshPressed();
            }
            catch (JMException jmException)
            {
                if (jmException.JMResult == JMResult.Warnings)
                {
                    MiscUtils.MessageWarning(jmException.Message, base.ParentForm);
                    this.onRefreshPressed();
                }
                else
                {
                    this.handleException(jmException);
                }
            }
            catch (Exception exc)
            {
                this.handleException(exc);
            }
        }

        /// <summary>
        /// Virtual so derived controls can change cross-server moves. The source job comes from the
        /// dropped appointment's container.
        /// </summary>
        protected virtual void MoveSchedule(IServer targetServer, ISchedule newSchedule)
        {
            AppointmentContainer apc = m_draggedAppointment.CustomFields["Tag"] as AppointmentContainer;
            if (apc != null)
            {
                IJob sourceJob = apc.Schedule.Job;
                sourceJob.MoveShedule(targetServer, newSchedule);
            }
        }

        private IJob getJobByAppointment(Appointment app)
        {
            if (app == null)
                return null;

            AppointmentContainer cont = app.CustomFields["Tag"] as AppointmentContainer;
            if (cont == null)
                return null;

            if (cont.Schedule == null)
                return cont.JobExecute.Owner.Server.Jobs[(cont.JobExecute.Owner.JobName)];
            else
                return cont.Schedule.Job;
        }

        #region navigator1

        /// <summary>
        /// Left and right move one day and raise DateChanged, leaving the reload to the host.
        /// Bottom and Top scroll by one slot, and any exception from scrolling up is ignored.
        /// </summary>
        private void navigator1_Click(object sender, Navigator.ClickArgs args)
        {
            switch (args.ButtonType)
            {
                case Navigator.Buttons.Left:
                    this.schedulerControl1.Start = this.schedulerControl1.Start.AddDays(-1);
                    if (this.DateChanged != null)
                    {
                        this.DateChanged(this, EventArgs.Empty);
                    }
                    break;
                case Navigator.Buttons.Right:
                    this.schedulerControl1.Start = this.schedulerControl1.Start.AddDays(1);
                    if (this.DateChanged != null)
                    {
                        this.DateChanged(this, EventArgs.Empty);
                    }
                    break;
                case Navigator.Buttons.Refresh:
                    this.onRefreshPressed();
                    break;
                case Navigator.Buttons.Bottom:
                    this.schedulerControl1.DayView.TopRowTime += this.schedulerControl1.DayView.TimeScale;
                    break;
                case Navigator.Buttons.Top:
                    try
                    {
                        this.schedulerControl1.DayView.TopRowTime -= this.schedulerControl1.DayView.TimeScale;
                    }
                    catch
                    {
                    }
                    break;
            }
        }
        #endregion // navigator1

        #region zoomer1
        /// <summary>
        /// Minus zooms out; any other button zooms in.
        /// </summary>
        private void zoomer1_Click(object sender, Zoomer.ClickArgs args)
        {
            if (args.ButtonType == Zoomer.Buttons.Minus)
                this.ZoomOut();
            else
                this.ZoomIn();
        }
        #endregion

        /// <summary>
        /// The navigator is enabled only while servers are loaded. The zoomer is visible only when
        /// the navigator is both enabled and visible.
        /// </summary>
        private void m_serversStorage_CollectionChanged(object sender, EventArgs e)
        {
            this.navigator1.Enabled = (this.m_serversStorage.Count != 0);
            this.zoomer1.Visible = this.navigator1.Enabled && this.navigator1.Visible;
        }

        #region smiEditJob,smiEditSchedule,goToTodayToolStripMenuItem,deleteScheduleToolStripMenuItem

        /// <summary>
        /// Does nothing without a selection or a listener.
        /// </summary>
        private void editJobToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.schedulerControl1.SelectedAppointments.Count == 0 ||
                this.JobChanging == null)
            {
                return;
            }
            AppEventArgs args = new AppEventArgs();
            args.App = schedulerControl1.SelectedAppointments[0] as Appointment;
            this.JobChanging(this, args);
        }

        /// <summary>
        /// Does nothing without a selection or a listener.
        /// </summary>
        private void editScheduleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.schedulerControl1.SelectedAppointments.Count == 0 ||
                                    this.ScheduleChanging == null)
            {
                return;
            }
            AppEventArgs args = new AppEventArgs();
            args.App = schedulerControl1.SelectedAppointments[0] as Appointment;

            this.ScheduleChanging(this, args);
        }

        /// <summary>
        /// Jumps to today's midnight and raises DateChanged; it does not reload by itself.
        /// </summary>
        private void goToTodayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.schedulerControl1.Start = DateTime.Today;
            if (this.DateChanged != null)
            {
                DateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Assumes a selected appointment. The menu shows this item only when one carrying a
        /// schedule is selected.
        /// </summary>
        private void deleteScheduleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ScheduleDeleting != null)
            {
                AppEventArgs args = new AppEventArgs();
                args.App = schedulerControl1.SelectedAppointments[0] as Appointment;

                this.ScheduleDeleting(this, args);
            }
        }

        #endregion // smiEditJob,smiEditSchedule,goToTodayToolStripMenuItem,deleteScheduleToolStripMenuItem

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Drag and resize are set to Custom so the AllowAppointmentDrag and AllowAppointmentResize
        /// handlers decide. Multi-select is off, so index 0 is the only selection. In-place editing
        /// is off. The day view starts at a one-hour scale with minutes on its ruler. The status
        /// bar and status item start hidden. The 18 bar items carry ids 0–17, which matches
        /// MaxItemId 18.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraScheduler.TimeRuler timeRuler1 = new DevExpress.XtraScheduler.TimeRuler();
            DevExpress.XtraScheduler.TimeRuler timeRuler2 = new DevExpress.XtraScheduler.TimeRuler();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchedulerDetails));
            this.schedulerControl1 = new DevExpress.XtraScheduler.SchedulerControl();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.bsiStatus = new DevExpress.XtraBars.BarStaticItem();
            this.createNewJobToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.editScheduleToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.deleteScheduleToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.editJobToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.deleteJobToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.toolStripSeparator1 = new DevExpress.XtraBars.BarButtonItem();
            this.startJobToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.stopJobToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.toolStripSeparator2 = new DevExpress.XtraBars.BarButtonItem();
            this.goToTodayToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.toolStripSeparator3 = new DevExpress.XtraBars.BarButtonItem();
            this.zoomInToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.zoomOutToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.zoomToFullDayToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.toolStripSeparator4 = new DevExpress.XtraBars.BarButtonItem();
            this.pageUpToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.pageDownToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.schedulerStorage1 = new DevExpress.XtraScheduler.SchedulerStorage(this.components);
            this.toolTipController1 = new Quest.JobManagement.UI.Controls.QuestToolTipController(this.components);
            this.zoomer1 = new Zoomer();
            this.navigator1 = new Navigator();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.popupMenuDevX123 = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.schedulerControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerStorage1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuDevX123)).BeginInit();
            this.SuspendLayout();
            // 
            // schedulerControl1
            // 
            this.schedulerControl1.AppointmentImages = this.imageCollection1;
            resources.ApplyResources(this.schedulerControl1, "schedulerControl1");
            this.schedulerControl1.GroupType = DevExpress.XtraScheduler.SchedulerGroupType.Resource;
            this.schedulerControl1.MenuManager = this.barManager1;
            this.schedulerControl1.Name = "schedulerControl1";
            this.schedulerControl1.OptionsCustomization.AllowAppointmentDrag = DevExpress.XtraScheduler.UsedAppointmentType.Custom;
            this.schedulerControl1.OptionsCustomization.AllowAppointmentMultiSelect = false;
            this.schedulerControl1.OptionsCustomization.AllowAppointmentResize = DevExpress.XtraScheduler.UsedAppointmentType.Custom;
            this.schedulerControl1.OptionsCustomization.AllowInplaceEditor = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.schedulerControl1.OptionsView.ToolTipVisibility = DevExpress.XtraScheduler.ToolTipVisibility.Always;
            this.schedulerControl1.Start = new System.DateTime(2007, 9, 20, 0, 0, 0, 0);
            this.schedulerControl1.Storage = this.schedulerStorage1;
            this.schedulerControl1.ToolTipController = this.toolTipController1;
            this.schedulerControl1.Views.DayView.Appearance.AllDayArea.BackColor = System.Drawing.Color.FromArgb(215, 211, 203);
            this.schedulerControl1.Views.DayView.Appearance.AllDayArea.BackColor2 = System.Drawing.Color.FromArgb(251, 250, 249);
            this.schedulerControl1.Views.DayView.Appearance.AllDayArea.BorderColor = System.Drawing.Color.Black;
            this.schedulerControl1.Views.DayView.Appearance.AllDayArea.ForeColor = System.Drawing.Color.Black;
            this.schedulerControl1.Views.DayView.Appearance.AllDayArea.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.schedulerControl1.Views.DayView.Appearance.AllDayArea.Options.UseBackColor = true;
            this.schedulerControl1.Views.DayView.Appearance.AllDayArea.Options.UseBorderColor = true;
            this.schedulerControl1.Views.DayView.Appearance.AllDayArea.Options.UseForeColor = true;
            this.schedulerControl1.Views.DayView.Appearance.TimeRulerNowArea.BackColor = System.Drawing.Color.FromArgb(204, 255, 154);
            this.schedulerControl1.Views.DayView.Appearance.TimeRulerNowArea.BorderColor = System.Drawing.Color.FromArgb(92, 154, 31);
            this.schedulerControl1.Views.DayView.Appearance.TimeRulerNowArea.Options.UseBackColor = true;
            this.schedulerControl1.Views.DayView.Appearance.TimeRulerNowArea.Options.UseBorderColor = true;
            this.schedulerControl1.Views.DayView.Appearance.TimeRulerNowLine.BackColor = System.Drawing.Color.Blue;
            this.schedulerControl1.Views.DayView.Appearance.TimeRulerNowLine.Options.UseBackColor = true;
            this.schedulerControl1.Views.DayView.GroupSeparatorWidth = 10;
            this.schedulerControl1.Views.DayView.NavigationButtonVisibility = DevExpress.XtraScheduler.NavigationButtonVisibility.Never;
            timeRuler1.ShowMinutes = true;
            this.schedulerControl1.Views.DayView.TimeRulers.Add(timeRuler1);
            this.schedulerControl1.Views.DayView.TimeScale = System.TimeSpan.Parse("01:00:00");
            this.schedulerControl1.Views.MonthView.AppointmentDisplayOptions.EndTimeVisibility = DevExpress.XtraScheduler.AppointmentTimeVisibility.Never;
            this.schedulerControl1.Views.MonthView.AppointmentDisplayOptions.StartTimeVisibility = DevExpress.XtraScheduler.AppointmentTimeVisibility.Never;
            this.schedulerControl1.Views.WeekView.AppointmentDisplayOptions.EndTimeVisibility = DevExpress.XtraScheduler.AppointmentTimeVisibility.Never;
            this.schedulerControl1.Views.WeekView.AppointmentDisplayOptions.StartTimeVisibility = DevExpress.XtraScheduler.AppointmentTimeVisibility.Never;
            this.schedulerControl1.Views.WorkWeekView.TimeRulers.Add(timeRuler2);
            this.schedulerControl1.InitAppointmentImages += new DevExpress.XtraScheduler.AppointmentImagesEventHandler(this.schedulerControl1_InitAppointmentImages);
            this.schedulerControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.schedulerControl1_MouseUp);
            this.schedulerControl1.CustomDrawDayViewTimeRuler += new DevExpress.XtraScheduler.CustomDrawObjectEventHandler(this.schedulerControl1_CustomDrawDayViewTimeRuler);
            this.schedulerControl1.CustomDrawGroupSeparator += new DevExpress.XtraScheduler.CustomDrawObjectEventHandler(this.schedulerControl1_CustomDrawGroupSeparator);
            this.schedulerControl1.CustomDrawDayHeader += new DevExpress.XtraScheduler.CustomDrawObjectEventHandler(this.schedulerControl1_CustomDrawDayHeader);
            this.schedulerControl1.PreparePopupMenu += new DevExpress.XtraScheduler.PreparePopupMenuEventHandler(this.schedulerControl1_PreparePopupMenu);
            this.schedulerControl1.CustomDrawTimeCell += new DevExpress.XtraScheduler.CustomDrawObjectEventHandler(this.schedulerControl1_CustomDrawTimeCell);
            this.schedulerControl1.EditAppointmentFormShowing += new DevExpress.XtraScheduler.AppointmentFormEventHandler(this.schedulerControl1_EditAppointmentFormShowing);
            this.schedulerControl1.AllowAppointmentDrag += new DevExpress.XtraScheduler.AppointmentOperationEventHandler(this.schedulerControl1_AllowAppointmentDrag);
            this.schedulerControl1.VisibleIntervalChanged += new System.EventHandler(this.schedulerControl1_VisibleIntervalChanged);
            this.schedulerControl1.AppointmentViewInfoCustomizing += new DevExpress.XtraScheduler.AppointmentViewInfoCustomizingEventHandler(this.schedulerControl1_AppointmentViewInfoCustomizing);
            this.schedulerControl1.DragDrop += new System.Windows.Forms.DragEventHandler(this.schedulerControl1_DragDrop);
            this.schedulerControl1.CustomDrawResourceHeader += new DevExpress.XtraScheduler.CustomDrawObjectEventHandler(this.schedulerControl1_CustomDrawResourceHeader);
            this.schedulerControl1.AllowAppointmentResize += new DevExpress.XtraScheduler.AppointmentOperationEventHandler(this.schedulerControl1_AllowAppointmentResize);
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bsiStatus,
            this.createNewJobToolStripMenuItem,
            this.editScheduleToolStripMenuItem,
            this.deleteScheduleToolStripMenuItem,
            this.editJobToolStripMenuItem,
            this.deleteJobToolStripMenuItem,
            this.toolStripSeparator1,
            this.startJobToolStripMenuItem,
            this.stopJobToolStripMenuItem,
            this.toolStripSeparator2,
            this.goToTodayToolStripMenuItem,
            this.toolStripSeparator3,
            this.zoomInToolStripMenuItem,
            this.zoomOutToolStripMenuItem,
            this.zoomToFullDayToolStripMenuItem,
            this.toolStripSeparator4,
            this.pageUpToolStripMenuItem,
            this.pageDownToolStripMenuItem});
            this.barManager1.MaxItemId = 18;
            this.barManager1.StatusBar = this.bar1;
            // 
            // bar1
            // 
            this.bar1.BarName = "Status";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar1.FloatSize = new System.Drawing.Size(46, 22);
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            this.bar1.Visible = false;
            // 
            // bsiStatus
            // 
            this.bsiStatus.AutoSize = DevExpress.XtraBars.BarStaticItemSize.Spring;
            this.bsiStatus.Id = 0;
            this.bsiStatus.Name = "bsiStatus";
            this.bsiStatus.TextAlignment = System.Drawing.StringAlignment.Near;
            this.bsiStatus.UseOwnFont = true;
            this.bsiStatus.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            resources.ApplyResources(this.bsiStatus, "bsiStatus");
            // 
            // createNewJobToolStripMenuItem
            // 
            this.createNewJobToolStripMenuItem.Id = 1;
            this.createNewJobToolStripMenuItem.Name = "createNewJobToolStripMenuItem";
            // 
            // editScheduleToolStripMenuItem
            // 
            this.editScheduleToolStripMenuItem.Id = 2;
            this.editScheduleToolStripMenuItem.Name = "editScheduleToolStripMenuItem";
            // 
            // deleteScheduleToolStripMenuItem
            // 
            this.deleteScheduleToolStripMenuItem.Id = 3;
            this.deleteScheduleToolStripMenuItem.Name = "deleteScheduleToolStripMenuItem";
            // 
            // editJobToolStripMenuItem
            // 
            this.editJobToolStripMenuItem.Id = 4;
            this.editJobToolStripMenuItem.Name = "editJobToolStripMenuItem";
            // 
            // deleteJobToolStripMenuItem
            // 
            this.deleteJobToolStripMenuItem.Id = 5;
            this.deleteJobToolStripMenuItem.Name = "deleteJobToolStripMenuItem";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Id = 6;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // startJobToolStripMenuItem
            // 
            this.startJobToolStripMenuItem.Id = 7;
            this.startJobToolStripMenuItem.Name = "startJobToolStripMenuItem";
            // 
            // stopJobToolStripMenuItem
            // 
            this.stopJobToolStripMenuItem.Id = 8;
            this.stopJobToolStripMenuItem.Name = "stopJobToolStripMenuItem";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Id = 9;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // goToTodayToolStripMenuItem
            // 
            this.goToTodayToolStripMenuItem.Id = 10;
            this.goToTodayToolStripMenuItem.Name = "goToTodayToolStripMenuItem";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Id = 11;
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // zoomInToolStripMenuItem
            // 
            this.zoomInToolStripMenuItem.Id = 12;
            this.zoomInToolStripMenuItem.Name = "zoomInToolStripMenuItem";
            // 
            // zoomOutToolStripMenuItem
            // 
            this.zoomOutToolStripMenuItem.Id = 13;
            this.zoomOutToolStripMenuItem.Name = "zoomOutToolStripMenuItem";
            // 
            // zoomToFullDayToolStripMenuItem
            // 
            this.zoomToFullDayToolStripMenuItem.Id = 14;
            this.zoomToFullDayToolStripMenuItem.Name = "zoomToFullDayToolStripMenuItem";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Id = 15;
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // pageUpToolStripMenuItem
            // 
            this.pageUpToolStripMenuItem.Id = 16;
            this.pageUpToolStripMenuItem.Name = "pageUpToolStripMenuItem";
            // 
            // pageDownToolStripMenuItem
            // 
            this.pageDownToolStripMenuItem.Id = 17;
            this.pageDownToolStripMenuItem.Name = "pageDownToolStripMenuItem";
            // 
            // schedulerStorage1
            // 
            this.schedulerStorage1.AppointmentsChanged += new DevExpress.XtraScheduler.PersistentObjectsEventHandler(this.schedulerStorage1_AppointmentsChanged);
            this.schedulerStorage1.AppointmentsDeleted += new DevExpress.XtraScheduler.PersistentObjectsEventHandler(this.schedulerStorage1_AppointmentsDeleted);
            this.schedulerStorage1.AppointmentDeleting += new DevExpress.XtraScheduler.PersistentObjectCancelEventHandler(this.schedulerStorage1_AppointmentDeleting);
            // 
            // toolTipController1
            // 
            this.toolTipController1.BeforeShow += new DevExpress.Utils.ToolTipControllerBeforeShowEventHandler(this.toolTipController1_BeforeShow);
            // 
            // zoomer1
            // 
            resources.ApplyResources(this.zoomer1, "zoomer1");
            this.zoomer1.Name = "zoomer1";
            this.zoomer1.Click += new Zoomer.ClickHandler(this.zoomer1_Click);
            // 
            // navigator1
            // 
            resources.ApplyResources(this.navigator1, "navigator1");
            this.navigator1.Name = "navigator1";
            this.navigator1.Click += new Navigator.ClickHandler(this.navigator1_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "marker2 copy.gif");
            // 
            // popupMenuDevX123
            // 
            this.popupMenuDevX123.Manager = this.barManager1;
            this.popupMenuDevX123.Name = "popupMenuDevX123";
            // 
            // SchedulerDetails
            // 
            this.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.zoomer1);
            this.Controls.Add(this.navigator1);
            this.Controls.Add(this.schedulerControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "SchedulerDetails";
            ((System.ComponentModel.ISupportInitialize)(this.schedulerControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerStorage1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuDevX123)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion


    }
}
