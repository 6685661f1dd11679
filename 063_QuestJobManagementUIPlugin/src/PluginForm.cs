/*
 * Hosts the job management console as a document window in the main application and also serves as
 * the scheduling service other modules call. The constructor sets the help file and the shared
 * config path, builds the console (analyst or standard variant) and wires its events. Static
 * launchers reuse an open form, tracked by the static m_Running flag, or create and add a new one.
 * Toolbar actions forward to the console, and each matching Idle method sets the action item's
 * enabled, caption or check state from console flags. Opening a file selects the local machine's
 * server, then a short timer and a posted call select the named task in the Windows task list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Quest.JobManagement;
using Quest.JobManagement.UI;
using Quest.JobManagement.UI.Console;
using Quest.Toad.Db;
using Quest.Toad.Map;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.Plugin;
using Quest.Windows.UI.Shared;
using Quest.Toad.Analyst;
using Quest.JobManagement.UI.Plugin.Analyst;
using Quest.Toad;


namespace Quest.JobManagement.UI.Plugin
{
    /// <summary>
    /// Also implements ISchedulingService; every task request below first switches the console to
    /// its Windows tab.
    /// </summary>
    public class PluginForm : DocumentForm, ISchedulingService
    {
        /// <summary>
        /// Static, so it is shared by all instances: it is set true once a console exists and false
        /// when a form closes, and the static launchers read it to decide whether to create a form
        /// or look for an open one.
        /// </summary>
        private static bool                 m_Running = false;
        /// <summary>
        /// Static flag read on each activation; when set, the user is asked whether to reload the
        /// server list, and it is cleared whatever the answer.
        /// </summary>
        private static bool                 m_ConnectionManagerChangesDetected = false;
        /// <summary>
        /// Signature of PluginForm_ActivatedAndReady, used to post that call through BeginInvoke.
        /// </summary>
        private delegate void ShowTaskForm(string FullNameOfTask);
        protected ConcoleToad               concole;
        /// <summary>
        /// One-shot timer that DoFileOpen creates and the tick handler clears to null once it has
        /// fired.
        /// </summary>
        private Timer                       m_newconnecttimer = null;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Task file name handed to DoFileOpen, held until the posted ready call uses it and then
        /// reset to empty.
        /// </summary>
        private string                      m_file = string.Empty;

        #region INIT

        public PluginForm()
        {
            helpTopicProvider.SetHelpFile(this, "JobScheduler.chm");
            helpTopicProvider.SetHelpTopic(this, "JM_Manage_Jobs");
            // Sets the shared config path before StartAll builds the console control.
            initConfigFile();
            InitializeComponent();
            StartAll();
        }     

        private void StartAll()
        {
            CreateMainControl();

            // This document has no file of its own to save.
            CanSaveFileAs = false;
            CanSaveFile = false;

            // Passes task creation events from the console on to subscribers of this form's
            // TaskCreated event.
            ConsoleTaskDer.TaskCreated += new SchedulingServiceEvent(ConsoleTaskDer_TaskCreated);

            Activated += new EventHandler(PluginForm_Activated);
            Closed += new EventHandler(PluginForm_Closed);
        } 

        #endregion

        #region MAIN CONTROL

        public ConcoleToad ConcoleToad
        {
            get { return concole; }
        }

        public ConsoleTaskDer ConsoleTaskDer
        {
            get { return concole.ConsoleTaskDer; }
        }

        /// <summary>
        /// Points the job management config file at a fixed file name inside the application data
        /// directory.
        /// </summary>
        private void initConfigFile()
        {
            Quest.JobManagement.Common.ConfigFile = Quest.Toad.Plugin.Plugin.ApplicationDataDirectory + @"\JobManagement20options.dat";     
        }

        /// <summary>
        /// Virtual, so subclasses can supply a different console; it sets the concole field and the
        /// running flag.
        /// </summary>
        protected virtual void CreateMainControl()
        {
            // The analyst build gets the analyst console subclass; every other build gets the
            // plain console.
            if (MapValidation.IsAnalystsApp())
            {
                concole = new ConcoleToadAnalyst();
            }
            else
            {
                concole = new ConcoleToad();
            }
            // Fill docking sizes the console to the form, whatever the fixed size set below.
            concole.Dock = DockStyle.Fill;
            concole.Location = new Point(0, 0);
            concole.Name = "concole";
            concole.Size = new Size(635, 424);
            concole.TabIndex = 0;
            Controls.Add(concole);

            // Marks that a console exists, so later launcher calls reuse this form instead of
            // making another.
            m_Running = true;
        } 
        #endregion;

        #region OVERRIDED
        /// <summary>
        /// Picks the help topic from the console's active view (calendar, list, or neither) before
        /// the base class shows help.
        /// </summary>
        public override bool InvokeContextHelp()
        {
            if (concole.IsActiveViewCalendar)
                helpTopicProvider.SetHelpTopic(this, "Jobs/Manage_Jobs_Calendar_Tab.htm");
            else if (concole.IsActiveViewList)
                helpTopicProvider.SetHelpTopic(this, "Jobs/Manage_Jobs_List_Tab.htm");
            else
                helpTopicProvider.SetHelpTopic(this, "Jobs/Manage_Jobs.htm");
            return base.InvokeContextHelp();
        }

        /// <summary>
        /// Overridden with an empty body, so new connections cause no action here.
        /// </summary>
        public override void ConnectionCreatedHandler(object sender, ConnectionEventArgs args)
        {
        }

        private void PluginForm_Load(object sender, EventArgs e)
        {
            // Warns the user when the console holds no servers.
            if (concole.CountServers == 0)
            {
                Quest.Toad.Plugin.ConfirmationForm.Show(ConfirmationButtons.OK, Text, ResourceExtractor.GetStringFromResources("wrnThereIsSQLServers"));
            }
        } 

        #endregion;
        
        #region Tool
            #region Scheduler

                    public void SchedulerZoomFullDay()
                    {
                        concole.ZoomFullDay();
                    }
                    /// <summary>
                    /// Same pattern as every Idle method here: the item is enabled from a console
                    /// flag, and any exception while reading that flag leaves the item disabled
                    /// rather than passing the exception on.
                    /// </summary>
                    public void IdleSchedulerZoomFullDay(ActionItem item)
                    {
                        try
                        {
                            item.Enabled = concole.ZoomToFullDayEnabled;
                        }
                        catch
                        {
                            item.Enabled = false;
                        }
                    }

                    public void SchedulerZoomIn()
                    {
                        concole.ZoomIn();
                    }

                    public void IdleSchedulerZoomIn(ActionItem item)
                    {
                        try
                        {
                            item.Enabled = concole.ZoomInEnabled;
                        }
                        catch
                        {
                            item.Enabled = false;
                        }
                    }

                    public void SchedulerZoomOut()
                    {
                        concole.ZoomOut();
                    }

                    public void IdleSchedulerZoomOut(ActionItem item)
                    {
                        try
                        {
                            item.Enabled = concole.ZoomOutEnabled;
                        }
                        catch
                        {
                            item.Enabled = false;
                        }
                    }

                    public void SchedulerPageUp()
                    {
                        concole.PageUp();
                    }

                    public void IdleSchedulerPageUp(ActionItem item)
                    {
                        try
                        {
                            item.Enabled = concole.PageUpEnabled;
                        }
                        catch
                        {
                            item.Enabled = false;
                        }
                    }

                    public void SchedulerPageDown()
                    {
                        concole.PageDown();
                    }

                    public void IdleSchedulerPageDown(ActionItem item)
                    {
                        try
                        {
                            item.Enabled = concole.PageDownEnabled;
                        }
                        catch
                        {
                            item.Enabled = false;
                        }
                    }


                    public override bool CanRefresh
                    {
                        get
                        {
                            return true;
                        }
                    }

                    /// <summary>
                    /// Returns false for every connection, and Connection below returns null and
                    /// ignores assignments, so this document is not tied to a database connection.
                    /// </summary>
                    public override bool CanHandle(IConnection connection)
                    {
                        return false;
                    }

                    public void ExportToExcel()
                    {
                        concole.DoExportToExcel();
                    }

                    public void RefreshDown()
                    {
                        concole.RefreshAll();
                    }

                    public void IdleRefreshDown(ActionItem item)
                    {
                        try
                        {
                            item.Enabled = concole.RefreshEnabled;
                        }
                        catch
                        {
                            item.Enabled = false;
                        }
                    }

                    /// <summary>
                    /// Brings up or reuses the form and shows the local machine's Windows tasks.
                    /// </summary>
                    public void TestDown()
                    {
                        ScheduleWindowsTask();
                    }

                    public void IdleTestDown(ActionItem item)
                    {
                        item.Enabled = true;
                    }

                    /// <summary>
                    /// Creates a task with a fixed name, program path, argument and working
                    /// directory through the four-argument CreateTask.
                    /// </summary>
                    public void TaskDown()
                    {
                        CreateTask("MyTask", @"c:\temp\test.exe", @"/par1", @"c:\temp");
                    }

                    public void IdleTaskDown(ActionItem item)
                    {
                        item.Enabled = true;
                    }

                    /// <summary>
                    /// Looks up the task named "New Task2" and selects it in the Windows task list.
                    /// </summary>
                    public void SelectTaskDown()
                    {
                        SelectTask(GetTask("New Task2"));
                    }              

                    /// <summary>
                    /// Here the task is addressed by its file name, with the ".job" extension.
                    /// </summary>
                    public void EditTaskDown()
                    {
                        ConsoleTaskDer.EditTask("New Task2.job");
                    }

                    public void FullView()
                    {
                        concole.FullView();
                    }

                    /// <summary>
                    /// Reports false for file support and ignores any assignment.
                    /// </summary>
                    public bool SupportsFiles { get { return false; } set { } }

                    /// <summary>
                    /// Makes the item a check item whose checked value mirrors whether the console
                    /// is in full view.
                    /// </summary>
                    public void IdleFullView(ActionItem item)
                    {
                        item.Enabled = true;
                        item.ItemType = ActionItemTypeEnum.Check;
                        if (concole.IsFullView())
                        {
                            item.EditValue = true;
                        }
                        else
                        {
                            item.EditValue = false;
                        }
                    }

                    /// <summary>
                    /// The first assignment is overwritten in both branches, so the item ends up
                    /// enabled exactly when the console reports export as enabled.
                    /// </summary>
                    public void IdleExportToExcel(ActionItem item)
                    {
                        item.Enabled = true;
                        if (concole.ExportToExcelEnabled)
                        {
                            item.Enabled = true;
                            return;
                        }
                        item.Enabled = false;
                    }

                    public void DayView()
                    {
                        concole.DayView();
                    }

                    /// <summary>
                    /// Each view button shares the console's one enable flag and takes its caption
                    /// from resources, shown as text.
                    /// </summary>
                    public void IdleDayView(ActionItem item)
                    {
                        try
                        {
                            item.Enabled = concole.ViewButtonsEnabled;
                            item.Caption = ResourceExtractor.GetStringFromResources("btnDay");
                            item.Display = ActionItemDisplayEnum.Caption;
                        }
                        catch
                        {
                            item.Enabled = false;
                        }
                    }

                    public void WorkWeekView()
                    {
                        concole.WorkWeekView();
                    }

                    public void IdleWorkWeekView(ActionItem item)
                    {
                        try
                        {
                            item.Enabled = concole.ViewButtonsEnabled;
                            item.Caption = ResourceExtractor.GetStringFromResources("btnWorkWeek");
                            item.Display = ActionItemDisplayEnum.Caption;
                        }
                        catch
                        {
                            item.Enabled = false;
                        }
                    }

                    public void WeekView()
                    {
                        concole.WeekView();
                    }

                    public void IdleWeekView(ActionItem item)
                    {
                        try
                        {
                            item.Enabled = concole.ViewButtonsEnabled;
                            item.Caption = ResourceExtractor.GetStringFromResources("btnWeek");
                            item.Display = ActionItemDisplayEnum.Caption;
                        }
                        catch
                        {
                            item.Enabled = false;
                        }
                    }

                    public void MonthView()
                    {
                        concole.MonthView();
                    }

                    public void IdleMonthView(ActionItem item)
                    {
                        try
                        {
                            item.Enabled = concole.ViewButtonsEnabled;
                            item.Caption = ResourceExtractor.GetStringFromResources("btnMonth");
                            item.Display = ActionItemDisplayEnum.Caption;
                        }
                        catch
                        {
                            item.Enabled = false;
                        }
                    }
            #endregion);

            #region STATIC 

                    /// <summary>
                    /// Opens or reuses the job manager document and, when the host has a current
                    /// connection, switches the console to full view, connects its SQL servers pane
                    /// to that connection by name and activates the SQL tab.
                    /// </summary>
                    public static void WithConnectingToActiveSQLServer(object sender, Quest.Toad.Trl.ITrl[] trls)
                    {
                            PluginForm f = null;
                            // With no form running, a new one is created, named, and added to the
                            // main window; otherwise the first open PluginForm among the main
                            // window's documents becomes the active one.
                            if (!m_Running)
                            {
                                f = new PluginForm();
                                f.Name = "ShowJobManagementPluginControl";
                                Global.MainForm.AddDocument(f);
                            }
                            else
                            {
                                foreach (DocumentForm d in Quest.Toad.Plugin.Plugin.MainForm.Documents)
                                {
                                    if (d is PluginForm)
                                    {
                                        f = (PluginForm)d;
                                        Quest.Toad.Plugin.Plugin.MainForm.ActiveDocument = f;
                                        break;
                                    }
                                }
                            }
                            // With no current connection the form is shown but nothing is
                            // connected.
                            if (null != Quest.Toad.Plugin.Plugin.CurrentConnection)
                            {
                                f.concole.DoFullView();
                                ((Quest.JobManagement.UI.Console.SQLServers)f.concole.sqlServersDer1).ConnectTo(Quest.Toad.Plugin.Plugin.CurrentConnection.Name);
                                f.concole.ActivateSQLTab();
                            }
                    }

                    /// <summary>
                    /// Same open-or-reuse steps as above, without connecting to any server.
                    /// </summary>
                    public static void JustShow(object sender, Quest.Toad.Trl.ITrl[] trls)
                    {
                        PluginForm f = null;
                        if (!m_Running)
                        {
                            f = new PluginForm();
                            f.Name = "ShowJobManagementPluginControl";
                            Global.MainForm.AddDocument(f);
                        }
                        else
                        {
                            foreach (DocumentForm d in Quest.Toad.Plugin.Plugin.MainForm.Documents)
                            {
                                if (d is PluginForm)
                                {
                                    f = (PluginForm)d;
                                    Quest.Toad.Plugin.Plugin.MainForm.ActiveDocument = f;
                                    break;
                                }
                            }
                        }
                    }

                    /// <summary>
                    /// Open-or-reuse like the launchers above, but it leaves the new form's Name
                    /// unchanged before adding it.
                    /// </summary>
                    public static void ScheduleWindowsTask()
                    {
                        PluginForm f = null;
                        if (!m_Running)
                        {
                            f = new PluginForm();
                            Global.MainForm.AddDocument(f);
                        }
                        else
                        {
                            foreach (DocumentForm d in Quest.Toad.Plugin.Plugin.MainForm.Documents)
                            {
                                if (d is PluginForm)
                                {
                                    f = (PluginForm)d;
                                    Quest.Toad.Plugin.Plugin.MainForm.ActiveDocument = f;
                                    break;
                                }
                            }
                        }
                        // Selects the local machine's server by its machine name, then shows its
                        // Windows tab.
                        f.ConcoleToad.SelectServer(Environment.MachineName);
                        f.concole.ActivateWinTab();
                    }
            #endregion

        #endregion;


        /// <summary>
        /// Reloads console data through RefreshDown before the base refresh runs.
        /// </summary>
        public override void DoRefresh()
        {
            RefreshDown();
            base.DoRefresh();
        }


        public override IConnection Connection
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Keeps the file name, then requires the local machine's server to be selected, either by
        /// selecting it now or because it already was; if neither holds, the name is cleared and
        /// nothing else happens.
        /// </summary>
        public override void DoFileOpen(string file)
        {
            m_file = file;
            bool serverActivated = false;
            if ((true == ConcoleToad.SelectServer(Environment.MachineName)) || (true == ConcoleToad.IsSelectedServer(Environment.MachineName)))
                serverActivated = true;
            if (serverActivated == false)
            {
                m_file = string.Empty;
                return;
            }
            // Stops and disposes any timer still pending from an earlier open, so only the newest
            // request fires.
            if (m_newconnecttimer != null)
            {
                m_newconnecttimer.Stop();
                m_newconnecttimer.Dispose();
            }
            // Waits 500 ms on a WinForms timer, which ticks on the UI thread, before acting on the
            // file.
            m_newconnecttimer = new Timer();
            m_newconnecttimer.Interval = 500;
            m_newconnecttimer.Enabled = true;
            m_newconnecttimer.Tick += new EventHandler(m_newconnecttimer_Tick);
        }

        void m_newconnecttimer_Tick(object sender, EventArgs e)
        {
            // The Enabled check makes a later tick do nothing, so the ready call is posted only
            // once per timer.
            if (m_newconnecttimer.Enabled == true)
            {
                m_newconnecttimer.Stop();
                m_newconnecttimer.Enabled = false;
                ShowTaskForm d = new ShowTaskForm(PluginForm_ActivatedAndReady);
                // BeginInvoke queues the call behind pending UI messages and passes m_file as it
                // is at this moment.
                this.BeginInvoke(d, m_file);
                m_newconnecttimer = null;
            }
        }

        /// <summary>
        /// For a non-empty name it shows the Windows tab, selects the task and calls the task list
        /// grid's double-click handler as if the row had been double-clicked; an empty name does
        /// nothing.
        /// </summary>
        private void PluginForm_ActivatedAndReady(string TaskName)
        { 
            if (TaskName != string.Empty)
            {
                try
                {
                    ConcoleToad.ActivateWinTab();
                    ConsoleTaskDer.SelectTask(TaskName);
                    ((ServerJobs)ConsoleTaskDer.TaskList).m_Grid_DoubleClick(null, new EventArgs());
                }
                finally
                {
                    // Clears the pending file name even when selecting or opening the task throws.
                    m_file = string.Empty;
                }
            }
        }

        private void PluginForm_Activated(object sender, EventArgs e)
        {
            if (m_ConnectionManagerChangesDetected)
            {
                if (DialogResult.OK == Quest.Toad.Plugin.ConfirmationForm.Show(ConfirmationButtons.OKCancel, this.Text, "Job Manager has datected changes in connection manager. Would you like to re-load the information now?"))
                {
                    // Reloads the servers only when the user chooses OK.
                    concole.LoadServers();
                }
                m_ConnectionManagerChangesDetected = false;
            }
        }

        /// <summary>
        /// Clearing the flag makes the next launcher call create a new form instead of searching
        /// the documents.
        /// </summary>
        private void PluginForm_Closed(object sender, EventArgs e)
        {
            m_Running = false;
        }

        #region Implementation of ISchedulingService
        /// <summary>
        /// The overloads chain, filling each missing argument with an empty string: CreateTask("X")
        /// calls CreateTask("X", ""), then CreateTask("X", "", ""), then the four-argument form, so
        /// the Windows tab is activated four times.
        /// </summary>
        public IWindowsTask CreateTask(string maskName)
        {
            ConcoleToad.ActivateWinTab();
            return CreateTask(maskName, string.Empty);
        }

        public IWindowsTask CreateTask(string maskName, string appName)
        {
            ConcoleToad.ActivateWinTab();
            return CreateTask(maskName, appName, string.Empty);
        }

        public IWindowsTask CreateTask(string maskName, string appName, string parameters)
        {
            ConcoleToad.ActivateWinTab();
            return CreateTask(maskName, appName, parameters, string.Empty);
        }

        public IWindowsTask CreateTask(string maskName, string appName, string parameters, string workDir)
        {
            ConcoleToad.ActivateWinTab();
            // The new task is handed the current time when it is created.
            return ConsoleTaskDer.CreateTask(maskName, appName, parameters, workDir, DateTime.Now);
        }

        /// <summary>
        /// Casts the analyst Platform value to the Platform type the console method takes.
        /// </summary>
        public void EnablePlatforms(Quest.Toad.Analyst.Platform platforms)
        {
            ConcoleToad.EnablePlatforms((Platform)platforms);
        }

        public IWindowsTask GetTask(string taskName)
        {
            ConcoleToad.ActivateWinTab();
            return ConsoleTaskDer.GetTask(taskName);
        }

        public void SelectTask(IWindowsTask taskName)
        {
            ConcoleToad.ActivateWinTab();
            ConsoleTaskDer.SelectTask(taskName);
        }

        #region Events
        /// <summary>
        /// Private backing event behind the public TaskCreated accessors.
        /// </summary>
        private event SchedulingServiceEvent _taskCreated;

        /// <summary>
        /// Forwards a console task creation to this form's subscribers; when none are attached the
        /// event is dropped.
        /// </summary>
        void ConsoleTaskDer_TaskCreated(SchedulingServiceEventArgs e)
        {
            if (_taskCreated != null)
            {
                _taskCreated(e);
            }
        }

        public event SchedulingServiceEvent TaskCreated
        {
            add { _taskCreated += value; }
            remove { _taskCreated -= value; }
        }

        #endregion


        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Has the console save its grids while it still exists, before base.Dispose tears down
            // the child controls; this runs even when disposing is false.
            if (concole != null)
            {

                concole.SaveGrids();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // PluginForm
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.Caption = global::Quest.JobManagement.UI.Plugin.Resources.Resource.documentWindowName;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(635, 424);
            this.Name = "PluginForm";
            this.Text = "PluginForm";
            this.ResumeLayout(false);

        }

        #endregion
    }

}
