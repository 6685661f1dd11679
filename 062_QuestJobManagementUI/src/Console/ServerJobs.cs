/*
 * Shows the jobs of a set of servers in a DevExpress grid grouped by server, with a "JobSteps"
 * detail level for each job's steps, and turns the user's menu and double-click actions into job
 * events. RefreshJobList rebuilds m_JobList from Servers through fillList and getJobWrapper, then
 * either rebinds or refreshes the grid and restores a saved XML layout. A right-click stores the
 * hit row in m_iRowHandle and opens cmsActions. The Popup handler rebuilds the menu, enables items
 * from the focused row's state and lets ShowMenu or ShowMenu2 subscribers adjust it. Item clicks
 * set m_sCreateJobOn where a target server is needed, then call RaiseJobEvent, which packs server
 * name and jobs into AllJobsEventArgs for JobEvent. Custom-draw handlers paint status icons in the
 * job grid and readable subsystem names in the step grid.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using Quest.DBAdmin.MsSql.SqlNsJM.Helper;
using Quest.JobManagement.UI.Console.JMMenu;
using Quest.JobManagement.UI.Controls;
using Quest.JobManagement.UI.Resources;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using Quest.JobManagement.Factory;
using System.Collections.Generic;

namespace Quest.JobManagement.UI.Console
{
    /// <summary>
    /// Displayed table of servers jobs
    /// </summary>
    public class ServerJobs : BaseCtrlDevExp
    {
        #region Fields

        /// <summary>
        /// True until the first RefreshJobList completes, and again while each refresh rebinds and
        /// restores the layout; while it is true m_View_Layout does not forward LayoutGrid.
        /// </summary>
        protected bool initializing = true;
        /// <summary>
        /// Handle of the row last right-clicked or double-clicked; RaiseJobEvent and OnShowMenu
        /// read the job from it, so it must be set before those run. It stays -1 until the first
        /// such click.
        /// </summary>
        protected int m_iRowHandle = -1;
        /// <summary>
        /// The same ArrayList instance stays the grid's data source for the control's lifetime;
        /// fillList clears and refills it in place rather than replacing it.
        /// </summary>
        protected ArrayList m_JobList = new ArrayList();
        /// <summary>
        /// Target server name for New, Copy and Move events, written by the click handlers
        /// immediately before RaiseJobEvent reads it.
        /// </summary>
        protected string m_sCreateJobOn = string.Empty;
        protected IServerCol m_iscServers;
        protected JobWrapper[] m_selected_jobs_collection;
        /// <summary>
        /// Job type definitions handed to every JobWrapper and searched by SetDefaultTooltip for
        /// tooltip titles.
        /// </summary>
        private ITypeJobs<ITypeJob> m_TypeJobs = Options.Instance.TypeJobsSql;

        #endregion

        #region .ctor()

        /// <summary>
        /// Initializes a new instance of the ServerJobs class
        /// </summary>
        public ServerJobs()
        {
            // Must run first: the grid, views, columns and menu items used below are all created
            // inside InitializeComponent.
            InitializeComponent();
            // Binds the still-empty list so the grid's columns and grouping exist before any data
            // arrives.
            m_Grid.DataSource = m_JobList;
            m_View.Layout += m_View_Layout;
            Options.OptionsChanged += Options_OptionsChanged;
            // Sets the option to true before SetGrouping reads it, so a newly created control
            // always starts grouped by server.
            Options.Instance.GroupJobsByServer = true;
            // The gcPlusik column sits at position 0 only when steps are shown and not placed at
            // the bottom; a VisibleIndex of -1 hides it. Options_OptionsChanged applies the same
            // rule again later.
            gcPlusik.VisibleIndex = Options.Instance.IsShowSteps && !Options.Instance.IsBottomOfView ? 0 : -1;   //-1 -default behavior
            SetGrouping();
            // Fills cmsActions with its fixed item order so the popup has content before its first
            // Popup event rebuilds it.
            CreateDefaultMenu();
        }

        #endregion

        #region events

        /// <summary>
        /// Forwards the view's Layout event to LayoutGrid subscribers, but not while a refresh is
        /// rebinding the grid or before the grid has a data source, so layout changes made by the
        /// code itself are not reported as user changes.
        /// </summary>
        void m_View_Layout(object sender, EventArgs e)
        {
            if (LayoutGrid != null && !initializing && m_Grid.DataSource != null)
                LayoutGrid(sender, e);
        }

        /// <summary>
        /// Re-evaluates the gcPlusik visibility rule whenever the shared options change, so
        /// toggling step display takes effect without recreating the control.
        /// </summary>
        void Options_OptionsChanged(object sender, EventArgs e)
        {
            gcPlusik.VisibleIndex = Options.Instance.IsShowSteps && !Options.Instance.IsBottomOfView ? 0 : -1; 
        }

        #endregion

        #region property

        /// <summary>
        /// Gets or sets a settings file name
        /// </summary>
        public string SettingsFileName { get; set; }

        /// <summary>
        /// Gets or sets a settings directory
        /// </summary>
        public string SettingsDir { get; set; }

        /// <summary>
        /// Gets or sets a servers whose jobs
        /// will be displayed
        /// </summary>
        public IServerCol Servers
        {
            get
            {
                return m_iscServers;
            }
            set
            {
                m_iscServers = value;
            }
        }

        /// <summary>
        /// Returns the grid view
        /// </summary>
        public GridView GridView
        {
            get { return m_View; }
        }

        /// <summary>
        /// Returns the grid control
        /// </summary>
        public GridControl GridControl
        {
            get { return m_Grid; }
        }

        #endregion


        #region virtual function

        /// <summary>
        /// Show steps
        /// </summary>
        /// <param name="bIsShow">true -show, false -not displayed</param>
        /// <param name="isOnBottom"></param>
        public virtual void ShowSteps( bool bIsShow, bool isOnBottom )
        {            
        }

        /// <summary>
        /// Show history
        /// </summary>
        /// <param name="bIsShow">true -show, false -not displayed</param>
        /// <param name="bIsOnDemand">load on demand</param>
        public virtual void ShowStepHistory( bool bIsShow, bool bIsOnDemand )
        {
        }

        #endregion


        /// <summary>
        /// Exports a grid to xls
        /// </summary>
        public void ExportGridView()
        {
            // Builds a save dialog that starts on the desktop, asks before overwriting an existing
            // file and puts the current directory back afterwards.
            SaveFileDialog dlgSave = new SaveFileDialog();
            dlgSave.CheckFileExists = false;
            dlgSave.CreatePrompt = false ;
            dlgSave.Filter = Properties.Resources.strExportGridFilterString;
            dlgSave.FilterIndex = 1;
            dlgSave.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            dlgSave.OverwritePrompt = true;
            dlgSave.RestoreDirectory = true;
            dlgSave.Title = Properties.Resources.strExportGrid;
            dlgSave.ValidateNames = true;
            // The dialog is owned by the containing form; on Cancel nothing is exported.
            if (dlgSave.ShowDialog(FindForm()) == DialogResult.OK)
            {
                // Exports only the main view, m_View, in xls format to the chosen path.
                m_Grid.MainView.ExportToXls(dlgSave.FileName);
            }
        }

        /// <summary>
        /// Prints a grid
        /// </summary>
        public void PrintGrid()
        {
            // Orientation is set before CreateDocument so the document is built in landscape, and
            // the preview then shows that built document.
            printableComponentLink.Landscape = true;
            printableComponentLink.CreateDocument();
            printableComponentLink.ShowPreview();
        }

        /// <summary>
        /// Stores grid layout in xml format
        /// </summary>
        /// <param name="settingsFileName"></param>
        /// <param name="settingsDir"></param>
        public void SaveLayoutToXml( string settingsFileName, string settingsDir )
        {
            // Saving is skipped while the view is still loading a layout and when no file name is
            // given; in both cases the method returns silently.
            if ( m_View.IsLoading )
                return;
            if (string.IsNullOrEmpty( settingsFileName ) )
                return;

            // Creates the settings directory when it does not exist, so the first save on a
            // machine does not fail.
            if ( !System.IO.Directory.Exists( settingsDir ) )
                System.IO.Directory.CreateDirectory( settingsDir );

            // The path is the directory and the file name joined by a backslash; for example a
            // directory "Settings" and a file "Jobs.xml" give "Settings\Jobs.xml".
            m_View.SaveLayoutToXml( settingsDir + "\\" + settingsFileName );
        }

        /// <summary>
        /// Restores grid layout from xml format
        /// </summary>
        /// <param name="settingsFileName"></param>
        /// <param name="settingsDir"></param>
        public void RestoreLayoutFromXml( string settingsFileName, string settingsDir )
        {
            // Restores only while the control is visible and only when both the directory and the
            // file exist; any missing piece makes it return without a change.
            if ( !Visible)
                return;
            if ( !System.IO.Directory.Exists( settingsDir ) )
                return;

            if ( !System.IO.File.Exists( settingsDir + "\\" + settingsFileName ) )
                return;
            try
            {
                // The layout is applied only when the bound list holds rows. Any exception thrown
                // by the cast or by the restore is swallowed, so the grid keeps its current
                // layout.
                if (((ArrayList)m_Grid.DataSource).Count > 0)
                {
                    m_View.RestoreLayoutFromXml(settingsDir + "\\" + settingsFileName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Change grouping style between default and Group by Server
        /// </summary>
        public void SetGrouping()
        {
            // GroupIndex 0 makes gcServer the only grouping column; all groups are then expanded
            // so every job row stays visible.
            if (Options.Instance.GroupJobsByServer)
            {
                gcServer.GroupIndex = 0;
                m_View.ExpandAllGroups();
            }
            else
            {
                // A GroupIndex of -1 removes server grouping and shows a flat list.
                gcServer.GroupIndex = -1;
            }
            m_Grid.Refresh();
        }

        /// <summary>
        /// Fills a table of the servers jobs
        /// </summary>
        /// <param name="servers">servers to show</param>
        protected virtual void fillList( IServerCol servers )
        {
            // The list is cleared before the null check, so a null server collection leaves the
            // grid empty instead of showing stale rows.
            m_JobList.Clear();

            if (servers == null)
                return;

            // Rows are appended in server collection order and, within each server, in job order;
            // SelectJob relies on these list indexes.
            foreach (IServer server in servers)
            {
                foreach (IJob job in server.Jobs)
                {
                    // Wrapping goes through the virtual getJobWrapper, so a derived control can
                    // supply its own wrapper type for every row.
                    JobWrapperBase jobWrapper = getJobWrapper(job);

                    m_JobList.Add(jobWrapper);
                }
            }
        }

        /// <summary>
        /// Refreshes the grid
        /// </summary>
        public virtual void RefreshJobList()
        {
            // Records whether the list was empty before the refill; this decides between a full
            // rebind with column fitting and a cheaper in-place refresh.
            bool JobListCountIsNull = m_JobList.Count == 0;
            fillList(m_iscServers);
            // Set before rebinding so the Layout events raised by the rebind and by the layout
            // restore are not forwarded to LayoutGrid.
            initializing = true;
            // When the list was empty, the data source is set to null and back so the grid rebinds
            // the same list instance from scratch, and columns are best-fitted once; otherwise
            // RefreshDataSource only re-reads the rows and keeps the user's column widths.
            if (JobListCountIsNull)
            {
                m_Grid.DataSource = null;
                m_Grid.DataSource = m_JobList;
                m_View.BestFitColumns();
                // Groups are expanded again after a rebind, but only while grouping by server is
                // active.
                if (gcServer.GroupIndex == 0)
                    m_View.ExpandAllGroups();       
            }
            else
                m_Grid.RefreshDataSource();

            // BeginUpdate and EndUpdate bracket the refresh and the layout restore so the grid
            // repaints once at the end.
            m_Grid.BeginUpdate();
            m_Grid.Refresh();
            // The saved layout is restored only when both SettingsFileName and SettingsDir are
            // set.
            if (!string.IsNullOrEmpty(SettingsFileName) && !string.IsNullOrEmpty(SettingsDir))
                RestoreLayoutFromXml( SettingsFileName, SettingsDir );
            m_Grid.EndUpdate();
            // Cleared last, so later layout changes made by the user reach LayoutGrid subscribers.
            initializing = false;
        }

        /// <summary>
        /// Refreshes the grid data source
        /// </summary>
        public void UpdateJobStatuses()
        {
            // Re-reads values from the existing wrappers without refilling m_JobList, so it shows
            // status changes only for jobs that are already in the list.
            m_Grid.RefreshDataSource();
        }

        /// <summary>
        /// Selects row of the specified job
        /// </summary>
        /// <param name="ServerName">server name that job is located on</param>
        /// <param name="jobName">job name</param>
        /// <returns>true - if the server has such job, otherwise false</returns>
        public bool SelectJob(string ServerName, string jobName)
        {
            // Walks m_JobList by data index and converts each index to a row handle. Server and
            // job names are compared case-insensitively. The loop stops at the first match; for
            // example, with rows [A/j1, B/j2, B/j3], asking for B/j3 records B's group at index 1
            // and index 2, then finds the job at index 2 and stops.
            bool RetVal = false;

            // int.MinValue serves as the "not found" marker because valid row handles can be
            // negative; group rows use negative handles.
            int rhGroupHandle = int.MinValue;
            int dataRowHandle = int.MinValue;
            for (int i = 0; i < m_JobList.Count; i++)
            {
                JobWrapperBase rowData = m_JobList[i] as JobWrapperBase;
                if (string.Compare(rowData.ServerName, ServerName, true) == 0)
                {               
                    // The parent group is recorded for every row on the named server, so even when
                    // the job is not found the group of the last row on that server is still
                    // expanded below.
                    rhGroupHandle = m_View.GetParentRowHandle( m_View.GetRowHandle( i ));

                    if (string.Compare(rowData.Name, jobName, true) == 0 &&
                        string.Compare(rowData.ServerName, ServerName, true) == 0)
                    {
                        dataRowHandle = m_View.GetRowHandle(i);
                        RetVal = true;
                        break;
                    }
                }
            }

            // Focusing and selecting happen only when the job was found; the selection made here
            // is added to any existing selection.
            if (dataRowHandle > int.MinValue)
            {
                m_View.FocusedRowHandle = dataRowHandle;
                m_View.SelectRow(dataRowHandle);
            }

            if (rhGroupHandle > int.MinValue)
            {
                // The handle is expanded only if it really is a group row; when grouping is off
                // the parent handle is not a group row and nothing happens. The false argument
                // expands that level only.
                if (m_View.IsGroupRow(rhGroupHandle))
                    m_View.ExpandGroupRow(rhGroupHandle, false);
            }

            return RetVal;
        }

        /// <summary>
        /// Selects row of the specified job
        /// </summary>
        /// <param name="jobID">job identifier</param>
        /// <returns>true - if a server has such job, otherwise false</returns>
        public bool SelectJob(string jobID)
        {
            // Searches the live server collection rather than the grid list, matches the ID
            // case-insensitively and delegates the first match to the name-based overload; it
            // returns false if no server has that ID.
            foreach (IServer server in m_iscServers)
            {
                foreach (IJob job in server.Jobs)
                {
                    if (string.Compare(job.ID, jobID, true) == 0)
                        return SelectJob(server.Name, job.Name);
                }
            }
            return false;
        }

        /// <summary>
        /// Return a wraped job
        /// </summary>
        /// <param name="job">a job for wrapping </param>
        protected virtual JobWrapperBase getJobWrapper(IJob job)
        {
            // Default wrapper; every row shares the same m_TypeJobs definitions.
            return new JobWrapper(job, m_TypeJobs);
        }

        /// <see cref="BaseCtrlDevExp::GetHelpTopic"/>
        protected override HelpTopics GetHelpTopic()
        {
            // Ties this tab to its help topic through the base control.
            return HelpTopics.Manage_Jobs_List_Tab;
        }

        /// <summary>
        /// Return row from grid
        /// </summary>
        /// <param name="handle">row handle</param>
        /// <returns>A job wrapper</returns>
        protected JobWrapperBase getRow(int handle)
        {
            // Returns the wrapper bound to a row handle; callers such as cmsActions_Opening treat
            // a null result as "no job row here".
            return (JobWrapperBase)m_View.GetRow(handle);
        }

        /// <summary>
        /// Throws a job event of the specified type
        /// </summary>
        /// <param name="ekKind">event type</param>
        protected void RaiseJobEvent(EventKind ekKind)
        {
            // Nothing is built when JobEvent has no subscribers. New passes only m_sCreateJobOn.
            // View passes the server and job of the m_iRowHandle row. Copy and Move pass
            // m_sCreateJobOn as the target plus the source job. Enable, Disable, Start, Stop and
            // Delete pass a job list taken from the whole selection.
            if (JobEvent != null)
            {
                // Every event starts with an empty job collection from the factory; only the bulk
                // kinds below fill it.
                AllJobsEventArgs args = new AllJobsEventArgs(JMFactory.Factory.JobColCreate());
                if (ekKind == EventKind.New)   // If creating
                {
                    args.ServerName = m_sCreateJobOn;
                }
                else if (ekKind == EventKind.View)
                {
                    args.ServerName = getRow(m_iRowHandle).ServerName;
                    args.Job = getRow(m_iRowHandle).Job;
                }
                else if (ekKind == EventKind.Copy || ekKind == EventKind.Move)
                {
                    args.ServerName = m_sCreateJobOn;
                    args.Job = getRow(m_iRowHandle).Job;
                }
                else if (ekKind == EventKind.Enable || ekKind == EventKind.Disable || ekKind == EventKind.Start || ekKind == EventKind.Stop || ekKind == EventKind.Delete)
                {
                    // For bulk actions ServerName comes from the m_iRowHandle row alone, while the
                    // jobs come from all selected rows.
                    args.ServerName = getRow(m_iRowHandle).ServerName;

                    for (int i = 0; i < m_View.SelectedRowsCount; i++)
                    {
                        // Negative handles are group rows and carry no job, so they are skipped;
                        // selecting one server group plus two jobs yields two jobs.
                        if (m_View.GetSelectedRows()[i] >= 0)
                        {
                            args.Jobs.Add(getRow(m_View.GetSelectedRows()[i]).Job);
                            m_View.RefreshRow(m_View.GetSelectedRows()[i]); //sometimes grid settings don't change want refresh
                        }
                    }
                }
                // Set after the branches, so every kind gets it, including kinds that match none
                // of the branches above.
                args.KindOfEvent = ekKind;

                // Subscribers run synchronously here; the row refreshes in the loop above have
                // already been done before they run.
                JobEvent(this, args);
            }
        }

        #region events

        /// <summary>
        /// Occurs when the context menu is shown for a single job
        /// </summary>
        public event JMShowMenu ShowMenu;

        /// <summary>
        /// Occurs when the context menu is shown for several selected jobs
        /// </summary>
        public event JMShowMenu2 ShowMenu2;

        /// <summary>
        /// Occurs on double-click; lets a subscriber show its own dialog
        /// </summary>
        public event IsShowCustomDialog ShowCustomDialog;

        /// <summary>
        /// Occurs when a job tooltip is about to be shown
        /// </summary>
        public event ShowToolTip ShowCustomToolTip;

        /// <summary>
        /// Occurs when the grid layout changes
        /// </summary>
        public event EventHandler LayoutGrid;

        /// <summary>
        /// Occurs when the source is refreshed
        /// </summary>
        public event EventHandler SourceRefreshed;

        /// <summary>
        /// Occurs on job event
        /// </summary>
        public event AllJobsEventHandler JobEvent;

        #endregion

        /// <summary>
        /// Scans visible rows by index until an invalid handle marks the end, looking only at group
        /// rows. It stops early once both an expanded and a collapsed group have been seen. With no
        /// group rows both flags stay true, so both Expand all and Collapse all end up disabled.
        /// </summary>
        private void getGroupRowState(ref bool allExpanded, ref bool allCollapsed)
        {
            GridView view = m_Grid.MainView as GridView;

            allExpanded = true;
            allCollapsed = true;

            for (int i = 0; ; ++i)
            {
                int rh = view.GetVisibleRowHandle(i);
                if (!view.IsValidRowHandle(rh))
                    return;

                if (!view.IsGroupRow(rh))
                    continue;

                if (view.GetRowExpanded(rh))
                    allCollapsed = false;
                else
                    allExpanded = false;

                if (!allExpanded && !allCollapsed)
                    break;
            }

        }

        /// <summary>
        /// Fills the copy and move submenus with the other servers. You can override it in order it to show custome functions for a handled job.
        /// </summary>
        protected virtual void AddMenuCopyMoveServers()
        {
            // With more than one server, adds one Copy item and one Move item for every server
            // other than the focused job's own server. The server name goes into Tag for the click
            // handlers. The comparison with the job's server name is case-sensitive. With a single
            // server, both submenus are disabled.
            if (m_iscServers.Count > 1)
            {
                // Uses the focused row rather than m_iRowHandle; when the focused row is a group
                // row or no row, no items are added.
                JobWrapperBase focusedRow = getRow(m_View.FocusedRowHandle);
                foreach (IServer server in m_iscServers)
                {
                    if (focusedRow != null && focusedRow.Job.Server.Name != server.Name)
                    {
                        DevExpress.XtraBars.BarButtonItem tsiCopyJob = new DevExpress.XtraBars.BarButtonItem(barManager1, server.Name);
                        tsiCopyJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(tsiCopyJob_Click);
                        tsiCopyJob.Tag = server.Name;
                        DevExpress.XtraBars.BarButtonItem tsiMoveJob = new DevExpress.XtraBars.BarButtonItem(barManager1, server.Name);
                        tsiMoveJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(tsiMoveJob_Click);
                        tsiMoveJob.Tag = server.Name;

                        tsmiCopy.AddItem(tsiCopyJob);
                        // The item is added both as a link and as a persisted link;
                        // cmsActions_Opening clears both lists before each rebuild so that items
                        // do not pile up across popups.
                        tsmiCopy.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(tsiCopyJob));
                        tsmiMove.AddItem(tsiMoveJob);
                        tsmiMove.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(tsiMoveJob));

                        tsmiCopy.Enabled = true;
                        tsmiMove.Enabled = true;
                    }
                }
            }
            else
            {
                tsmiCopy.Enabled = false;
                tsmiMove.Enabled = false;
            }
        }

        /// <summary>
        /// Fills a management menu
        /// </summary>
        protected virtual void cmsActions_Opening(object sender, System.EventArgs e)
        {
            // With an empty list the menu is left untouched. Otherwise the order is: rebuild the
            // items, rebuild the Copy/Move submenus, set expand/collapse state, enable per row,
            // restrict for multi-selection, and finally let subscribers adjust the menu via
            // OnShowMenu.
            if (m_JobList.Count == 0)
                return;

            CreateDefaultMenu();
            // The focused row is stored on the New item so tsiNewJobClick can read the target
            // server later; when it is null that click does nothing.
            tsmiNewJob.Tag = getRow(m_View.FocusedRowHandle);
            tsmiCopy.LinksPersistInfo.Clear();
            tsmiCopy.ItemLinks.Clear();
            tsmiMove.LinksPersistInfo.Clear();
            tsmiMove.ItemLinks.Clear();
            AddMenuCopyMoveServers();
            bool allExpanded = true;
            bool allCollapsed = true;
            getGroupRowState(ref allExpanded, ref allCollapsed);
            // Expand all is offered only when some group is collapsed, and Collapse all only when
            // some group is expanded.
            expandAllToolStripMenuItem.Enabled = !allExpanded;
            collapseAllToolStripMenuItem.Enabled = !allCollapsed;

            JobWrapperBase row = getRow(m_View.FocusedRowHandle);
            // On a group row or an empty spot, every job action is disabled, overriding what
            // AddMenuCopyMoveServers enabled.
            if (row == null || m_View.IsGroupRow(m_View.FocusedRowHandle))
            {
                tsmiCopy.Enabled = false;
                tsmiMove.Enabled = false;
                tsmiDeleteJob.Enabled = false;
                tsmiEditJob.Enabled = false;
                tsmiDisableJob.Enabled = false;
                tsmiEnableJob.Enabled = false;
                tsmiStartJob.Enabled = false;
                tsmiStopJob.Enabled = false;
            }
            else
            {
                tsmiDeleteJob.Enabled = true;
                tsmiEditJob.Enabled = true;
                // Enable and Disable are mutually exclusive by the row's Enabled flag, and Start
                // and Stop by IsExecution; for example, a running enabled job offers only Disable
                // and Stop.
                tsmiDisableJob.Enabled = row.Enabled;
                tsmiEnableJob.Enabled = !row.Enabled;
                tsmiStartJob.Enabled = !row.IsExecution;
                tsmiStopJob.Enabled = row.IsExecution;
            }
            // With more than one selected row, Edit, Copy and Move are turned off; Delete, Enable,
            // Disable, Start and Stop stay available because RaiseJobEvent sends the whole
            // selection for those kinds.
            bool isMultiSelected = m_View.GetSelectedRows().Length > 1;
            tsmiEditJob.Enabled = tsmiEditJob.Enabled && !isMultiSelected;
            tsmiCopy.Enabled = tsmiCopy.Enabled && !isMultiSelected;
            tsmiMove.Enabled = tsmiMove.Enabled && !isMultiSelected;
            OnShowMenu();
        }

        /// <summary>
        /// Clears every link and re-adds the items in a fixed order; BeginGroup puts a divider
        /// before Enable, Start and Expand all. Because this runs on each popup, changes a
        /// subscriber made to the previous popup are discarded.
        /// </summary>
        protected virtual void CreateDefaultMenu()
        {
            cmsActions.ClearLinks();
            cmsActions.AddItem(tsmiNewJob);
            cmsActions.AddItem(tsmiCopy);
            cmsActions.AddItem(tsmiMove);
            cmsActions.AddItem(tsmiEditJob);
            cmsActions.AddItem(tsmiDeleteJob);
            cmsActions.AddItem(tsmiEnableJob).BeginGroup = true;
            cmsActions.AddItem(tsmiDisableJob);
            cmsActions.AddItem(tsmiStartJob).BeginGroup = true;
            cmsActions.AddItem(tsmiStopJob);
            cmsActions.AddItem(expandAllToolStripMenuItem).BeginGroup = true;
            cmsActions.AddItem(collapseAllToolStripMenuItem);
        }

        protected virtual void OnShowMenu()
        {
            // With a multi-selection and a ShowMenu2 subscriber, one argument per selected data
            // row is passed and the method returns. Otherwise, including a multi-selection without
            // a ShowMenu2 subscriber, ShowMenu is raised for the m_iRowHandle row alone.
            bool isMultiSelected = m_View.GetSelectedRows().Length > 1;

            if (ShowMenu2 != null && isMultiSelected)
            {
                IList<IJobEventArgs> args = new List<IJobEventArgs>();
                for (int i = 0; i < m_View.SelectedRowsCount; i++)
                {
                    if (m_View.GetSelectedRows()[i] >= 0)
                    {
                        IJob job = getRow(m_View.GetSelectedRows()[i]).Job;
                        // Each argument carries the job's server name, name and ID taken from the
                        // wrapped job.
                        args.Add(new JobEventArgs(job.Server.Name, job.Name, job.ID));
                        
                    }
                }
                ShowMenu2(this, args, CreateIMenu(args));
                return;
            }
            if (ShowMenu != null && getRow(m_iRowHandle) != null)
            {
                IJob job = getRow(m_iRowHandle).Job;
                IJobEventArgs arg = new JobEventArgs(job.Server.Name, job.Name, job.ID);
                ShowMenu(this, arg, CreateIMenu(arg));
            }
        }

        /// <summary>
        /// Wraps cmsActions for a multi-job popup and registers the item keys on it.
        /// </summary>
        protected virtual IMenu CreateIMenu(IList<IJobEventArgs> args)
        {
            JMMenu.Menu mnu = new JMMenu.Menu(cmsActions, args, 0);
            SetKeys(mnu);
            return mnu;
        }

        /// <summary>
        /// Single-job variant of the wrapper, with the same key registration.
        /// </summary>
        protected virtual IMenu CreateIMenu(IJobEventArgs arg)
        {
            JMMenu.Menu mnu = new JMMenu.Menu(cmsActions, arg);
            SetKeys(mnu);
            return mnu;
        }

        /// <summary>
        /// Registers each bar item of cmsActions, including the three separator items, under its
        /// KeyLvMenu key on the menu wrapper passed to subscribers.
        /// </summary>
        protected virtual void SetKeys(JMMenu.Menu mnu)
        {
            mnu.SetKey(tsmiNewJob, KeyLvMenu.New);
            mnu.SetKey(tsmiCopy, KeyLvMenu.Copy);
            mnu.SetKey(tsmiMove, KeyLvMenu.Move);
            mnu.SetKey(tsmiEditJob, KeyLvMenu.Edit);
            mnu.SetKey(tsmiDeleteJob, KeyLvMenu.Delete);
            mnu.SetKey(toolStripSeparator1, KeyLvMenu.Separ1);
            mnu.SetKey(tsmiEnableJob, KeyLvMenu.Enable);
            mnu.SetKey(tsmiDisableJob, KeyLvMenu.Disable);
            mnu.SetKey(toolStripSeparator2, KeyLvMenu.Separ2);
            mnu.SetKey(tsmiStartJob, KeyLvMenu.Start);
            mnu.SetKey(tsmiStopJob, KeyLvMenu.Stop);
            mnu.SetKey(toolStripMenuItem1, KeyLvMenu.Separ3);
            mnu.SetKey(expandAllToolStripMenuItem, KeyLvMenu.ExpandAll);
            mnu.SetKey(collapseAllToolStripMenuItem, KeyLvMenu.CollapseAll);
        }

        #region Duplicate or Move a Job

        /// <summary>
        /// Tag holds the target server name set in AddMenuCopyMoveServers; it must be stored in
        /// m_sCreateJobOn before RaiseJobEvent reads it.
        /// </summary>
        protected virtual void tsiCopyJob_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            m_sCreateJobOn = e.Item.Tag.ToString();
            RaiseJobEvent(EventKind.Copy);
        }

        /// <summary>
        /// Same path as copy, but raises a Move event for the source job.
        /// </summary>
        protected virtual void tsiMoveJob_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            m_sCreateJobOn = e.Item.Tag.ToString();
            RaiseJobEvent(EventKind.Move);
        }

        /// <summary>
        /// Edit is reported as a View event, the same kind a double-click raises.
        /// </summary>
        private void tsmiEditJob_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RaiseJobEvent(EventKind.View);
        }

        protected virtual void tsmiDeleteJob_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RaiseJobEvent(EventKind.Delete);
        }

        /// <summary>
        /// The m_iRowHandle row is repainted after the event handlers have run, so the changed
        /// Enabled state shows at once.
        /// </summary>
        private void tsmiEnableJob_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RaiseJobEvent(EventKind.Enable);
            m_View.RefreshRow(m_iRowHandle); //sometimes grid settings don't change want refresh
        }

        private void tsmiDisableJob_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RaiseJobEvent(EventKind.Disable);
        }

        private void tsmiStartJob_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RaiseJobEvent(EventKind.Start);
        }

        private void tsmiStopJob_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RaiseJobEvent(EventKind.Stop);
        }
        #endregion

        /// <summary>
        /// Custom painting applies only to the listed columns and to data rows, since group rows
        /// have negative handles. Boolean columns show image 0 centred when true and nothing when
        /// false. The last-result column shows one icon. The name column adds a run icon while the
        /// job executes.
        /// </summary>
        protected virtual void m_View_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if ((e.Column == gcHasSchedule || e.Column == gcEnabled || e.Column == gcName ||
                e.Column == gcLastRunDate || e.Column == gcNextRunDate || e.Column == gcDateLastModified ||
                e.Column == gcCreated || e.Column == gcLastResult) && e.RowHandle >= 0
                )
            {
                GridCellInfo cellInfo = (GridCellInfo)e.Cell;
                // Dotted pen in the cell's text colour, used for the focus border.
                System.Drawing.Pen p = new System.Drawing.Pen(e.Appearance.GetForePen(e.Cache).Color);
                p.DashStyle = DashStyle.Dot;
                JobWrapperBase row = getRow(e.RowHandle);

                if ((cellInfo.State & GridRowCellState.FocusedCell) == GridRowCellState.FocusedCell)//если ячейка сфокусирована, то
                    //то делаем выделение принудительно
                {
                    //Закрашиваем фон ячейки цветом, который лежит в Appearance.BackColor. 
                    e.Graphics.FillRectangle(e.Appearance.GetBackBrush(e.Cache), cellInfo.Bounds);
                    //Рисуем обрамление ячейки
                    e.Graphics.DrawRectangle(p, e.Bounds.Left - 1, e.Bounds.Top - 1, e.Bounds.Width + 1, e.Bounds.Height + 1);
                }

                if (e.Column == gcHasSchedule || e.Column == gcEnabled)
                {
                    // Centring example: a cell 60 pixels wide with a 16-pixel image draws at Left
                    // + (30 - 8) = Left + 22. The cell is marked handled even when the value is
                    // false, so no "True"/"False" text is drawn.
                    if ((bool)e.CellValue)
                        e.Graphics.DrawImage(imageList1.Images[0], e.Bounds.Left + (e.Bounds.Width / 2 - imageList1.Images[0].Width / 2),
                            e.Bounds.Top + (e.Bounds.Height / 2 - imageList1.Images[0].Height / 2));
                    e.Handled = true;
                }
                if (e.Column == gcLastResult)
                {
                    // Succeeded selects image 4 (key "ok.ico"), Failed image 5 ("error.ico"), and
                    // any other result image 7 ("empty.ico"); drawing ends here with no text.
                    int ndx = row.LastResult == LastResult.Succeeded ? 4 : (row.LastResult == LastResult.Failed) ? 5 : 7;
                    e.Graphics.DrawImage(imageList1.Images[ndx], e.Bounds.Left + (e.Bounds.Width / 2 - imageList1.Images[ndx].Width / 2),
                        e.Bounds.Top + (e.Bounds.Height / 2 - imageList1.Images[ndx].Height / 2));
                    e.Handled = true;
                    return;
                }
                if (e.Column == gcName)
                {
                    // The suffix is added to the display text only; when the job is not running
                    // the grid's default painter draws that text.
                    if (row.Job.Type == 2)
                        e.DisplayText = row.Job.Name + " (Multi-Server Job)";
                    if (row.IsExecution)
                    {

                        // Text starts after a 2-pixel margin, the width of image 2 and 2 more
                        // pixels; for a 200-pixel cell and a 16-pixel image, 180 pixels remain for
                        // text, vertically centred on the font height.
                        int width = e.Bounds.Width - (2 + imageList1.Images[2].Width + 2);
                        Rectangle rect = new Rectangle(e.Bounds.Left + 2 + imageList1.Images[2].Width + 2, e.Bounds.Top + e.Bounds.Height / 2 - e.Appearance.Font.Height / 2, width, e.Appearance.Font.Height);
                        System.Drawing.StringFormat SF = new StringFormat(e.Appearance.GetStringFormat());
                        // Long names are cut with an ellipsis instead of wrapping into the icon
                        // area.
                        SF.Trimming = StringTrimming.EllipsisCharacter;

                        int ndx = 6;
                        // Image 6 (key "run.ico") is drawn at the left edge, vertically centred,
                        // before the text.
                        e.Graphics.DrawImage(imageList1.Images[ndx], e.Bounds.Left + 2, e.Bounds.Top + e.Bounds.Height / 2 - imageList1.Images[ndx].Height / 2);
                        e.Graphics.DrawString(e.DisplayText, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), rect, SF);
                        e.Handled = true;
                    }

                }
            }
        }

        #region menu "Move way of display"
        private void expandAllToolStripMenuItem_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Expands every server group in one call.
            m_View.ExpandAllGroups();
        }

        private void collapseAllToolStripMenuItem_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            m_View.CollapseAllGroups();
        }
        #endregion

        /// <summary>
        /// Works on double-click on a job row: shows a custom dialog
        /// or, if none is shown, raises a view event for the job
        /// </summary>
        /// <param name="sender">grid</param>
        /// <param name="e">empty arguments</param>
        public virtual void m_Grid_DoubleClick(object sender, EventArgs e)
        {
            // Ignored when the list is empty or a group row is focused; the focused row is stored
            // in m_iRowHandle before the hit test, so it changes even if the click then lands
            // outside a row.
            if (m_JobList.Count == 0) return;
            if (m_View.IsGroupRow(m_View.FocusedRowHandle)) return;

            m_iRowHandle = m_View.FocusedRowHandle;

            // The screen mouse position is converted to grid client coordinates; only clicks on a
            // row or one of its cells continue.
            GridHitInfo hitInfo = m_View.CalcHitInfo(m_Grid.PointToClient(Control.MousePosition));
            if (hitInfo.HitTest != GridHitTest.RowCell &&
                hitInfo.HitTest != GridHitTest.Row)
                return;

            bool isShow = false;
            if (ShowCustomDialog != null)
            {
                IJob job = getRow(m_iRowHandle).Job;
                // A ShowCustomDialog subscriber that returns true handles the double-click itself
                // and suppresses the default View event.
                isShow = ShowCustomDialog(this, new JobEventArgs(job.Server.Name, job.Name, job.ID));
            }
            if (!isShow)
                RaiseJobEvent(EventKind.View);
        }

        private void m_Grid_MouseMove(object sender, MouseEventArgs e)
        {
            // Hides cell hints over date cells holding DateTime.MinValue or MaxValue and shows
            // them over any other date; moving over a non-date cell keeps the last setting.
            GridHitInfo info = m_View.CalcHitInfo(e.Location);

            if (info.InRowCell)
            {
                object obj = m_View.GetRowCellValue(info.RowHandle, info.Column);

                if (obj is DateTime)
                    m_View.OptionsHint.ShowCellHints = (DateTime)obj != DateTime.MinValue && (DateTime)obj != DateTime.MaxValue;
            }
        }

        #region Tootips

        /// <summary>
        /// A maintenance-plan job takes the title of that one type. Any other job takes the first
        /// Simple-filter type whose Filter occurs in the job name, using a case-sensitive IndexOf.
        /// If nothing matches, the caller's text and title stay unchanged.
        /// </summary>
        protected virtual void SetDefaultTooltip(IJob job, ref string tooltip, ref string title)
        {
            if (job.IsMaintainPlan)
            {
                ITypeJob type = m_TypeJobs[MaintainPlan.SQL_MaintainPlan];
                if (type != null)
                {
                    title = type.Title;
                    tooltip = string.Format(Resource.tooltip, job.Name, job.Description);
                }
            }
            else
            {
                foreach (ITypeJob type in m_TypeJobs)
                {
                    if (type.FilterType == TypeFilter.Simple)
                    {
                        if (job.Name.IndexOf(type.Filter) != -1)
                        {
                            title = type.Title;
                            tooltip = string.Format(Resource.tooltip, job.Name, job.Description);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Supplies tooltips only for name-column cells of the job grid, the only row cells the hit
        /// test here accepts.
        /// </summary>
        protected virtual void toolTip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if ( e.SelectedControl != m_Grid ) return;

            GridView view = m_Grid.GetViewAt(e.ControlMousePosition) as GridView;
            if (view == null) return;

            GridHitInfo hitInfo = view.CalcHitInfo(e.ControlMousePosition);
            if (hitInfo.HitTest == GridHitTest.RowCell && hitInfo.Column == gcName)
            {
                IJob job = getRow(hitInfo.RowHandle).Job;
                string tooltipText = job.Name;
                string title = "";

                // Defaults are filled in first, and a ShowCustomToolTip subscriber may then
                // overwrite either value through the ref parameters.
                SetDefaultTooltip(job, ref tooltipText, ref title);

                if (ShowCustomToolTip != null)
                {
                    ShowCustomToolTip(this, ref tooltipText, ref title, new JobEventArgs(job.Server.Name, job.Name, job.ID));
                }

                // The id joins the hit type and the row handle, for example "RowCell5", so each
                // row counts as a separate object for the tooltip controller.
                object id = hitInfo.HitTest.ToString() + hitInfo.RowHandle.ToString();

                e.Info = new ToolTipControlInfo(id, tooltipText, title);
            }
        }
        #endregion
        private void m_Grid_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void m_Grid_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a right-click while at least one server is loaded opens the menu; the hit row's
            // handle, which may be a group row, goes to m_iRowHandle before ShowPopup raises the
            // Popup event handled by cmsActions_Opening.
            if (e.Button == System.Windows.Forms.MouseButtons.Right && m_iscServers.Count > 0)
            {
                GridHitInfo info = m_View.CalcHitInfo(e.Location);
                if (info.InRow)
                {
                    m_iRowHandle = info.RowHandle;
                    cmsActions.ShowPopup(Control.MousePosition);
                }
            }
        }

        #region methods for GridView m_ViewStep

        /// <summary>
        /// Shows readable names of the step subsystems
        /// </summary>
        void m_ViewStep_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Replaces raw subsystem codes in the step grid with readable names; the column is
            // matched by Name because the step rows are drawn by clones of m_ViewStep whose
            // columns are separate objects.
            if (e.Column == null)
                return;
            if (clSubSystem == null)
                return;
            if (e.Column.Name == clSubSystem.Name)
            {
                // The value is lower-cased so the match ignores case, for example "TSQL" and
                // "tsql" both map; values not listed keep their raw text.
                switch (e.CellValue.ToString().ToLower())
                {
                    case "tsql":
                        e.DisplayText = "Transact-SQL Script (T-SQL)";
                        break;
                    case "activescripting":
                        e.DisplayText = "ActiveX Script";
                        break;
                    case "cmdexec":
                        e.DisplayText = "Operating System (CmdExec)";
                        break;
                    case "snapshot":
                        e.DisplayText = "Replication Snapshot";
                        break;
                    case "logreader":
                        e.DisplayText = "Replication Transaction-Log Reader";
                        break;
                    case "distribution":
                        e.DisplayText = "Replication Distributor";
                        break;
                    case "merge":
                        e.DisplayText = "Replication Merge";
                        break;
                    case "queuereader":
                        e.DisplayText = "Replication Queue Reader";
                        break;
                    case "analysisquery":
                        e.DisplayText = "SQL Server Analysis Services Query";
                        break;
                    case "analysiscommand":
                        e.DisplayText = "SQL Server Analysis Services Command";
                        break;
                    case "ssis":
                        e.DisplayText = "SQL Server Integration Services Package";
                        break;
                    case "dts":
                        e.DisplayText = "DTS package execution";
                        break;
                }
            }
        }
        #endregion

        private void m_Grid_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Reads the row stored on the New item by cmsActions_Opening and raises New on that row's
        /// server; without a stored row the click does nothing.
        /// </summary>
        private void tsiNewJobClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)	//Создать задание
        {
            JobWrapperBase wrowJob = tsmiNewJob.Tag as JobWrapperBase;
            if (wrowJob == null) return;
            m_sCreateJobOn = wrowJob.ServerName;
            RaiseJobEvent(EventKind.New);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer-created components (image list, bar manager, popup menu,
            // printing system) along with the control.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.ContextMenuStrip cmsActions_OLD;
        protected DevExpress.XtraBars.BarButtonItem tsmiEditJob;
        protected DevExpress.XtraBars.BarButtonItem tsmiEnableJob;
        protected DevExpress.XtraBars.BarButtonItem tsmiDeleteJob;
        protected DevExpress.XtraBars.BarButtonItem toolStripSeparator1;
        protected DevExpress.XtraBars.BarButtonItem tsmiDisableJob;
        protected DevExpress.XtraBars.BarButtonItem toolStripSeparator2;
        protected DevExpress.XtraBars.BarButtonItem tsmiStartJob;
        protected DevExpress.XtraBars.BarButtonItem tsmiStopJob;
        protected DevExpress.XtraBars.BarButtonItem tsmiNewJob;
        protected System.Windows.Forms.ImageList imageList1;
        protected DevExpress.XtraBars.BarButtonItem toolStripMenuItem1;
        protected DevExpress.XtraBars.BarButtonItem expandAllToolStripMenuItem;
        protected DevExpress.XtraBars.BarButtonItem collapseAllToolStripMenuItem;
        protected DevExpress.XtraBars.BarSubItem tsmiCopy;
        protected DevExpress.XtraBars.BarSubItem tsmiMove;
        protected DevExpress.XtraGrid.GridControl m_Grid;
        /// <summary>
        /// Main job view; gcServer on it is the grouping column toggled by SetGrouping.
        /// </summary>
        protected DevExpress.XtraGrid.Views.Grid.GridView m_View;
        protected DevExpress.XtraGrid.Columns.GridColumn gcName;
        protected DevExpress.XtraGrid.Columns.GridColumn gcEnabled;
        protected DevExpress.XtraGrid.Columns.GridColumn gcHasSchedule;
        protected DevExpress.XtraGrid.Columns.GridColumn gcOwner;
        protected DevExpress.XtraGrid.Columns.GridColumn gcDescription;
        protected DevExpress.XtraGrid.Columns.GridColumn gcCreated;
        protected DevExpress.XtraGrid.Columns.GridColumn gcDateLastModified;
        protected DevExpress.XtraGrid.Columns.GridColumn gcServer;
        protected DevExpress.XtraGrid.Columns.GridColumn gcLastRunDate;
        protected DevExpress.XtraGrid.Columns.GridColumn gcNextRunDate;
        protected DevExpress.XtraGrid.Columns.GridColumn gcScheduleDescription;
        protected DevExpress.XtraEditors.Repository.RepositoryItemImageEdit repositoryItemImageEdit1;
        protected DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox1;
        protected DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
        protected DevExpress.XtraEditors.PanelControl pnlBot;
        protected DevExpress.XtraEditors.SplitterControl m_splitter;
        protected DevExpress.XtraEditors.PanelControl pnlTop;
        /// <summary>
        /// Visibility is driven by the step-display options in the constructor and in
        /// Options_OptionsChanged.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn gcPlusik;
        /// <summary>
        /// Detail template for the "JobSteps" relation; its cells are relabelled by
        /// m_ViewStep_CustomDrawCell.
        /// </summary>
        protected DevExpress.XtraGrid.Views.Grid.GridView m_ViewStep;
        private DevExpress.XtraGrid.Columns.GridColumn clID;
        private DevExpress.XtraGrid.Columns.GridColumn clIDJob;
        private DevExpress.XtraGrid.Columns.GridColumn clName;
        private DevExpress.XtraGrid.Columns.GridColumn clSubSystem;
        private DevExpress.XtraGrid.Columns.GridColumn clSuccessAction;
        private DevExpress.XtraGrid.Columns.GridColumn clFailureAction;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView bandedGridView1;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
        private QuestToolTipController toolTip;
        private DevExpress.XtraGrid.Columns.GridColumn gcLastResult;
        protected DevExpress.XtraGrid.Columns.GridColumn gcImage;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageEdit repositoryItemImageEdit2;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        /// <summary>
        /// The popup actually shown on right-click; its Popup event drives cmsActions_Opening.
        /// </summary>
        protected DevExpress.XtraBars.PopupMenu cmsActions;
        protected DevExpress.XtraPrinting.PrintingSystem printingSystem;
        private DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerJobs));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.m_ViewStep = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.clID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.clIDJob = new DevExpress.XtraGrid.Columns.GridColumn();
            this.clName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.clSubSystem = new DevExpress.XtraGrid.Columns.GridColumn();
            this.clSuccessAction = new DevExpress.XtraGrid.Columns.GridColumn();
            this.clFailureAction = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_Grid = new DevExpress.XtraGrid.GridControl();
            this.m_View = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcImage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.gcName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcEnabled = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcHasSchedule = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcOwner = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcCreated = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDateLastModified = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcServer = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcLastRunDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcNextRunDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcScheduleDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPlusik = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcLastResult = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            this.repositoryItemImageComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.repositoryItemImageEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            this.toolTip = new QuestToolTipController(this.components);
            this.bandedGridView1 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.tsmiNewJob = new DevExpress.XtraBars.BarButtonItem();
            this.tsmiCopy = new DevExpress.XtraBars.BarSubItem();
            this.tsmiMove = new DevExpress.XtraBars.BarSubItem();
            this.tsmiEditJob = new DevExpress.XtraBars.BarButtonItem();
            this.tsmiDeleteJob = new DevExpress.XtraBars.BarButtonItem();
            this.toolStripSeparator1 = new DevExpress.XtraBars.BarButtonItem();
            this.tsmiEnableJob = new DevExpress.XtraBars.BarButtonItem();
            this.tsmiDisableJob = new DevExpress.XtraBars.BarButtonItem();
            this.toolStripSeparator2 = new DevExpress.XtraBars.BarButtonItem();
            this.tsmiStartJob = new DevExpress.XtraBars.BarButtonItem();
            this.tsmiStopJob = new DevExpress.XtraBars.BarButtonItem();
            this.toolStripMenuItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.expandAllToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.collapseAllToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.pnlBot = new DevExpress.XtraEditors.PanelControl();
            this.m_splitter = new DevExpress.XtraEditors.SplitterControl();
            this.pnlTop = new DevExpress.XtraEditors.PanelControl();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.cmsActions = new DevExpress.XtraBars.PopupMenu(this.components);
            this.printingSystem = new DevExpress.XtraPrinting.PrintingSystem(this.components);
            this.printableComponentLink = new DevExpress.XtraPrinting.PrintableComponentLink(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_ViewStep)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_View)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlBot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlTop)).BeginInit();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmsActions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printableComponentLink.ImageCollection)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ViewStep
            // 
            this.m_ViewStep.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.clID,
            this.clIDJob,
            this.clName,
            this.clSubSystem,
            this.clSuccessAction,
            this.clFailureAction});
            this.m_ViewStep.GridControl = this.m_Grid;
            this.m_ViewStep.Name = "m_ViewStep";
            this.m_ViewStep.OptionsCustomization.AllowFilter = false;
            this.m_ViewStep.OptionsFilter.AllowColumnMRUFilterList = false;
            this.m_ViewStep.OptionsFilter.AllowMRUFilterList = false;
            this.m_ViewStep.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.m_ViewStep.OptionsView.ShowGroupPanel = false;
            this.m_ViewStep.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.m_ViewStep_CustomDrawCell);
            // 
            // clID
            // 
            resources.ApplyResources(this.clID, "clID");
            this.clID.FieldName = "ID";
            this.clID.Name = "clID";
            this.clID.OptionsColumn.AllowEdit = false;
            this.clID.OptionsColumn.AllowIncrementalSearch = false;
            this.clID.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.clID.OptionsColumn.FixedWidth = true;
            // 
            // clIDJob
            // 
            resources.ApplyResources(this.clIDJob, "clIDJob");
            this.clIDJob.FieldName = "IDJob";
            this.clIDJob.Name = "clIDJob";
            this.clIDJob.OptionsColumn.AllowEdit = false;
            this.clIDJob.OptionsColumn.AllowIncrementalSearch = false;
            this.clIDJob.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.clIDJob.OptionsColumn.AllowMove = false;
            // 
            // clName
            // 
            resources.ApplyResources(this.clName, "clName");
            this.clName.FieldName = "Name";
            this.clName.Name = "clName";
            this.clName.OptionsColumn.AllowEdit = false;
            this.clName.OptionsColumn.AllowIncrementalSearch = false;
            this.clName.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.clName.OptionsColumn.AllowMove = false;
            // 
            // clSubSystem
            // 
            resources.ApplyResources(this.clSubSystem, "clSubSystem");
            this.clSubSystem.FieldName = "SubSystem";
            this.clSubSystem.Name = "clSubSystem";
            this.clSubSystem.OptionsColumn.AllowEdit = false;
            this.clSubSystem.OptionsColumn.AllowIncrementalSearch = false;
            this.clSubSystem.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.clSubSystem.OptionsColumn.AllowMove = false;
            // 
            // clSuccessAction
            // 
            resources.ApplyResources(this.clSuccessAction, "clSuccessAction");
            this.clSuccessAction.FieldName = "SuccessAction";
            this.clSuccessAction.Name = "clSuccessAction";
            this.clSuccessAction.OptionsColumn.AllowEdit = false;
            this.clSuccessAction.OptionsColumn.AllowIncrementalSearch = false;
            this.clSuccessAction.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.clSuccessAction.OptionsColumn.AllowMove = false;
            // 
            // clFailureAction
            // 
            resources.ApplyResources(this.clFailureAction, "clFailureAction");
            this.clFailureAction.FieldName = "FailureAction";
            this.clFailureAction.Name = "clFailureAction";
            this.clFailureAction.OptionsColumn.AllowEdit = false;
            this.clFailureAction.OptionsColumn.AllowIncrementalSearch = false;
            this.clFailureAction.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.clFailureAction.OptionsColumn.AllowMove = false;
            // 
            // m_Grid
            // 
            resources.ApplyResources(this.m_Grid, "m_Grid");
            gridLevelNode1.LevelTemplate = this.m_ViewStep;
            gridLevelNode1.RelationName = "JobSteps";
            this.m_Grid.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.m_Grid.MainView = this.m_View;
            this.m_Grid.Name = "m_Grid";
            this.m_Grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemImageEdit1,
            this.repositoryItemImageComboBox1,
            this.repositoryItemPictureEdit1,
            this.repositoryItemImageEdit2});
            this.m_Grid.ToolTipController = this.toolTip;
            this.m_Grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_View,
            this.bandedGridView1,
            this.m_ViewStep});
            this.m_Grid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.m_Grid_MouseClick);
            this.m_Grid.DoubleClick += new System.EventHandler(this.m_Grid_DoubleClick);
            this.m_Grid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Grid_MouseUp);
            this.m_Grid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_Grid_MouseMove);
            this.m_Grid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Grid_MouseDown);
            // 
            // m_View
            // 
            this.m_View.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(212, 208, 200);
            this.m_View.Appearance.HorzLine.Options.UseBackColor = true;
            this.m_View.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(212, 208, 200);
            this.m_View.Appearance.VertLine.Options.UseBackColor = true;
            resources.ApplyResources(this.m_View, "m_View");
            this.m_View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcImage,
            this.gcName,
            this.gcEnabled,
            this.gcHasSchedule,
            this.gcOwner,
            this.gcDescription,
            this.gcCreated,
            this.gcDateLastModified,
            this.gcServer,
            this.gcLastRunDate,
            this.gcNextRunDate,
            this.gcScheduleDescription,
            this.gcPlusik,
            this.gcLastResult});
            this.m_View.GridControl = this.m_Grid;
            this.m_View.GroupCount = 1;
            this.m_View.Name = "m_View";
            this.m_View.OptionsCustomization.AllowFilter = false;
            this.m_View.OptionsFilter.AllowColumnMRUFilterList = false;
            this.m_View.OptionsFilter.AllowMRUFilterList = false;
            this.m_View.OptionsMenu.EnableFooterMenu = false;
            this.m_View.OptionsMenu.EnableGroupPanelMenu = false;
            this.m_View.OptionsSelection.MultiSelect = true;
            this.m_View.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.m_View.OptionsView.ShowGroupPanel = false;
            this.m_View.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gcServer, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.m_View.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.m_View_CustomDrawCell);
            // 
            // gcImage
            // 
            this.gcImage.ColumnEdit = this.repositoryItemPictureEdit1;
            this.gcImage.FieldName = "Image";
            this.gcImage.Name = "gcImage";
            this.gcImage.OptionsColumn.AllowEdit = false;
            this.gcImage.OptionsColumn.AllowIncrementalSearch = false;
            this.gcImage.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcImage.OptionsColumn.AllowSize = false;
            this.gcImage.OptionsColumn.FixedWidth = true;
            this.gcImage.OptionsColumn.ReadOnly = true;
            this.gcImage.OptionsColumn.ShowCaption = false;
            resources.ApplyResources(this.gcImage, "gcImage");
            // 
            // repositoryItemPictureEdit1
            // 
            this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            // 
            // gcName
            // 
            resources.ApplyResources(this.gcName, "gcName");
            this.gcName.FieldName = "Name";
            this.gcName.Name = "gcName";
            this.gcName.OptionsColumn.AllowEdit = false;
            this.gcName.OptionsColumn.AllowIncrementalSearch = false;
            this.gcName.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcName.OptionsColumn.ReadOnly = true;
            // 
            // gcEnabled
            // 
            resources.ApplyResources(this.gcEnabled, "gcEnabled");
            this.gcEnabled.FieldName = "Enabled";
            this.gcEnabled.Name = "gcEnabled";
            this.gcEnabled.OptionsColumn.AllowEdit = false;
            this.gcEnabled.OptionsColumn.AllowIncrementalSearch = false;
            this.gcEnabled.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcEnabled.OptionsColumn.FixedWidth = true;
            this.gcEnabled.OptionsColumn.ReadOnly = true;
            // 
            // gcHasSchedule
            // 
            resources.ApplyResources(this.gcHasSchedule, "gcHasSchedule");
            this.gcHasSchedule.FieldName = "HasSchedule";
            this.gcHasSchedule.Name = "gcHasSchedule";
            this.gcHasSchedule.OptionsColumn.AllowEdit = false;
            this.gcHasSchedule.OptionsColumn.AllowIncrementalSearch = false;
            this.gcHasSchedule.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcHasSchedule.OptionsColumn.ReadOnly = true;
            // 
            // gcOwner
            // 
            resources.ApplyResources(this.gcOwner, "gcOwner");
            this.gcOwner.FieldName = "Owner";
            this.gcOwner.Name = "gcOwner";
            this.gcOwner.OptionsColumn.AllowEdit = false;
            this.gcOwner.OptionsColumn.AllowIncrementalSearch = false;
            this.gcOwner.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcOwner.OptionsColumn.FixedWidth = true;
            this.gcOwner.OptionsColumn.ReadOnly = true;
            // 
            // gcDescription
            // 
            resources.ApplyResources(this.gcDescription, "gcDescription");
            this.gcDescription.FieldName = "Description";
            this.gcDescription.Name = "gcDescription";
            this.gcDescription.OptionsColumn.AllowEdit = false;
            this.gcDescription.OptionsColumn.AllowIncrementalSearch = false;
            this.gcDescription.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcDescription.OptionsColumn.ReadOnly = true;
            // 
            // gcCreated
            // 
            resources.ApplyResources(this.gcCreated, "gcCreated");
            this.gcCreated.FieldName = "DateCreatedValue";
            this.gcCreated.FieldNameSortGroup = "DateCreated";
            this.gcCreated.Name = "gcCreated";
            this.gcCreated.OptionsColumn.AllowEdit = false;
            this.gcCreated.OptionsColumn.AllowIncrementalSearch = false;
            this.gcCreated.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcCreated.OptionsColumn.ReadOnly = true;
            // 
            // gcDateLastModified
            // 
            resources.ApplyResources(this.gcDateLastModified, "gcDateLastModified");
            this.gcDateLastModified.FieldName = "DateLastModifiedValue";
            this.gcDateLastModified.FieldNameSortGroup = "DateLastModified";
            this.gcDateLastModified.Name = "gcDateLastModified";
            this.gcDateLastModified.OptionsColumn.AllowEdit = false;
            this.gcDateLastModified.OptionsColumn.AllowIncrementalSearch = false;
            this.gcDateLastModified.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcDateLastModified.OptionsColumn.ReadOnly = true;
            this.gcDateLastModified.OptionsFilter.AllowAutoFilter = false;
            this.gcDateLastModified.OptionsFilter.AllowFilter = false;
            // 
            // gcServer
            // 
            resources.ApplyResources(this.gcServer, "gcServer");
            this.gcServer.FieldName = "ServerName";
            this.gcServer.Name = "gcServer";
            this.gcServer.OptionsColumn.AllowEdit = false;
            this.gcServer.OptionsColumn.AllowIncrementalSearch = false;
            this.gcServer.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcServer.OptionsColumn.ReadOnly = true;
            // 
            // gcLastRunDate
            // 
            resources.ApplyResources(this.gcLastRunDate, "gcLastRunDate");
            this.gcLastRunDate.FieldName = "LastRunDateValue";
            this.gcLastRunDate.FieldNameSortGroup = "LastRunDate";
            this.gcLastRunDate.Name = "gcLastRunDate";
            this.gcLastRunDate.OptionsColumn.AllowEdit = false;
            this.gcLastRunDate.OptionsColumn.AllowIncrementalSearch = false;
            this.gcLastRunDate.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcLastRunDate.OptionsColumn.ReadOnly = true;
            // 
            // gcNextRunDate
            // 
            resources.ApplyResources(this.gcNextRunDate, "gcNextRunDate");
            this.gcNextRunDate.FieldName = "NextRunDateValue";
            this.gcNextRunDate.FieldNameSortGroup = "NextRunDate";
            this.gcNextRunDate.Name = "gcNextRunDate";
            this.gcNextRunDate.OptionsColumn.AllowEdit = false;
            this.gcNextRunDate.OptionsColumn.AllowIncrementalSearch = false;
            this.gcNextRunDate.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcNextRunDate.OptionsColumn.ReadOnly = true;
            // 
            // gcScheduleDescription
            // 
            resources.ApplyResources(this.gcScheduleDescription, "gcScheduleDescription");
            this.gcScheduleDescription.FieldName = "ScheduleDescription";
            this.gcScheduleDescription.Name = "gcScheduleDescription";
            this.gcScheduleDescription.OptionsColumn.AllowEdit = false;
            this.gcScheduleDescription.OptionsColumn.AllowIncrementalSearch = false;
            this.gcScheduleDescription.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcScheduleDescription.OptionsColumn.ReadOnly = true;
            // 
            // gcPlusik
            // 
            this.gcPlusik.MinWidth = 10;
            this.gcPlusik.Name = "gcPlusik";
            this.gcPlusik.OptionsColumn.AllowMove = false;
            this.gcPlusik.OptionsColumn.FixedWidth = true;
            resources.ApplyResources(this.gcPlusik, "gcPlusik");
            // 
            // gcLastResult
            // 
            resources.ApplyResources(this.gcLastResult, "gcLastResult");
            this.gcLastResult.FieldName = "LastResult";
            this.gcLastResult.Name = "gcLastResult";
            this.gcLastResult.OptionsColumn.AllowEdit = false;
            this.gcLastResult.OptionsColumn.AllowIncrementalSearch = false;
            this.gcLastResult.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcLastResult.OptionsColumn.FixedWidth = true;
            this.gcLastResult.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemImageEdit1
            // 
            resources.ApplyResources(this.repositoryItemImageEdit1, "repositoryItemImageEdit1");
            this.repositoryItemImageEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageEdit1.Buttons"))))});
            this.repositoryItemImageEdit1.Name = "repositoryItemImageEdit1";
            this.repositoryItemImageEdit1.ReadOnly = true;
            this.repositoryItemImageEdit1.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.Never;
            this.repositoryItemImageEdit1.ShowMenu = false;
            // 
            // repositoryItemImageComboBox1
            // 
            resources.ApplyResources(this.repositoryItemImageComboBox1, "repositoryItemImageComboBox1");
            this.repositoryItemImageComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboBox1.Buttons"))))});
            this.repositoryItemImageComboBox1.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items"), resources.GetObject("repositoryItemImageComboBox1.Items1"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items2"))))});
            this.repositoryItemImageComboBox1.Name = "repositoryItemImageComboBox1";
            this.repositoryItemImageComboBox1.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.Never;
            // 
            // repositoryItemImageEdit2
            // 
            resources.ApplyResources(this.repositoryItemImageEdit2, "repositoryItemImageEdit2");
            this.repositoryItemImageEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageEdit2.Buttons"))))});
            this.repositoryItemImageEdit2.Name = "repositoryItemImageEdit2";
            this.repositoryItemImageEdit2.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            // 
            // toolTip
            // 
            this.toolTip.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTip_GetActiveObjectInfo);
            // 
            // bandedGridView1
            // 
            this.bandedGridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1});
            this.bandedGridView1.GridControl = this.m_Grid;
            this.bandedGridView1.Name = "bandedGridView1";
            // 
            // gridBand1
            // 
            resources.ApplyResources(this.gridBand1, "gridBand1");
            // 
            // tsmiNewJob
            // 
            resources.ApplyResources(this.tsmiNewJob, "tsmiNewJob");
            this.tsmiNewJob.Id = 0;
            this.tsmiNewJob.Name = "tsmiNewJob";
            this.tsmiNewJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.tsiNewJobClick);
            // 
            // tsmiCopy
            // 
            resources.ApplyResources(this.tsmiCopy, "tsmiCopy");
            this.tsmiCopy.Id = 1;
            this.tsmiCopy.Name = "tsmiCopy";
            // 
            // tsmiMove
            // 
            resources.ApplyResources(this.tsmiMove, "tsmiMove");
            this.tsmiMove.Id = 2;
            this.tsmiMove.Name = "tsmiMove";
            // 
            // tsmiEditJob
            // 
            resources.ApplyResources(this.tsmiEditJob, "tsmiEditJob");
            this.tsmiEditJob.Id = 3;
            this.tsmiEditJob.Name = "tsmiEditJob";
            this.tsmiEditJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.tsmiEditJob_Click);
            // 
            // tsmiDeleteJob
            // 
            resources.ApplyResources(this.tsmiDeleteJob, "tsmiDeleteJob");
            this.tsmiDeleteJob.Id = 4;
            this.tsmiDeleteJob.Name = "tsmiDeleteJob";
            this.tsmiDeleteJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.tsmiDeleteJob_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Id = 20;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // tsmiEnableJob
            // 
            resources.ApplyResources(this.tsmiEnableJob, "tsmiEnableJob");
            this.tsmiEnableJob.Id = 6;
            this.tsmiEnableJob.Name = "tsmiEnableJob";
            this.tsmiEnableJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.tsmiEnableJob_Click);
            // 
            // tsmiDisableJob
            // 
            resources.ApplyResources(this.tsmiDisableJob, "tsmiDisableJob");
            this.tsmiDisableJob.Id = 7;
            this.tsmiDisableJob.Name = "tsmiDisableJob";
            this.tsmiDisableJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.tsmiDisableJob_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Id = 21;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // tsmiStartJob
            // 
            resources.ApplyResources(this.tsmiStartJob, "tsmiStartJob");
            this.tsmiStartJob.Id = 9;
            this.tsmiStartJob.Name = "tsmiStartJob";
            this.tsmiStartJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.tsmiStartJob_Click);
            // 
            // tsmiStopJob
            // 
            resources.ApplyResources(this.tsmiStopJob, "tsmiStopJob");
            this.tsmiStopJob.Id = 10;
            this.tsmiStopJob.Name = "tsmiStopJob";
            this.tsmiStopJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.tsmiStopJob_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Id = 22;
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // expandAllToolStripMenuItem
            // 
            resources.ApplyResources(this.expandAllToolStripMenuItem, "expandAllToolStripMenuItem");
            this.expandAllToolStripMenuItem.Id = 12;
            this.expandAllToolStripMenuItem.Name = "expandAllToolStripMenuItem";
            this.expandAllToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.expandAllToolStripMenuItem_Click);
            // 
            // collapseAllToolStripMenuItem
            // 
            resources.ApplyResources(this.collapseAllToolStripMenuItem, "collapseAllToolStripMenuItem");
            this.collapseAllToolStripMenuItem.Id = 13;
            this.collapseAllToolStripMenuItem.Name = "collapseAllToolStripMenuItem";
            this.collapseAllToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.collapseAllToolStripMenuItem_Click);
            // 
            // pnlBot
            // 
            resources.ApplyResources(this.pnlBot, "pnlBot");
            this.pnlBot.Name = "pnlBot";
            // 
            // m_splitter
            // 
            resources.ApplyResources(this.m_splitter, "m_splitter");
            this.m_splitter.Name = "m_splitter";
            this.m_splitter.TabStop = false;
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.m_Grid);
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.Name = "pnlTop";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "ok.ico");
            this.imageList1.Images.SetKeyName(5, "error.ico");
            this.imageList1.Images.SetKeyName(6, "run.ico");
            this.imageList1.Images.SetKeyName(7, "empty.ico");
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar2,
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.tsmiNewJob,
            this.tsmiCopy,
            this.tsmiMove,
            this.tsmiEditJob,
            this.tsmiDeleteJob,
            this.toolStripSeparator1,
            this.tsmiEnableJob,
            this.tsmiDisableJob,
            this.toolStripSeparator2,
            this.tsmiStartJob,
            this.tsmiStopJob,
            this.toolStripMenuItem1,
            this.expandAllToolStripMenuItem,
            this.collapseAllToolStripMenuItem});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 23;
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 1;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            resources.ApplyResources(this.bar1, "bar1");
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
            resources.ApplyResources(this.bar2, "bar2");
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
            resources.ApplyResources(this.bar3, "bar3");
            this.bar3.Visible = false;
            // 
            // cmsActions
            // 
            this.cmsActions.Manager = this.barManager1;
            this.cmsActions.Name = "cmsActions";
            this.cmsActions.Popup += new System.EventHandler(this.cmsActions_Opening);
            // 
            // printingSystem
            // 
            this.printingSystem.Links.AddRange(new object[] {
            this.printableComponentLink});
            // 
            // printableComponentLink
            // 
            this.printableComponentLink.Component = this.m_Grid;
            this.printableComponentLink.ImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("printableComponentLink.ImageCollection.ImageStream")));
            this.printableComponentLink.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.printableComponentLink.PrintingSystem = this.printingSystem;
            this.printableComponentLink.PrintingSystemBase = this.printingSystem;
            // 
            // ServerJobs
            // 
            this.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.m_splitter);
            this.Controls.Add(this.pnlBot);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ServerJobs";
            ((System.ComponentModel.ISupportInitialize)(this.m_ViewStep)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_View)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlBot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlTop)).EndInit();
            this.pnlTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmsActions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printableComponentLink.ImageCollection)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        
	}
}
