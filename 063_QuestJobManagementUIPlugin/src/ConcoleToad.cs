/*
 * Hosts one job-management console with two sides: SQL jobs read from the application's saved
 * connection tree, and Windows scheduled tasks read from a persisted server list. The left side
 * has a tab control and a navigation bar that both switch between the SQL tree and the Windows
 * tree. The right side has list and scheduler pages. For the SQL side, the base console's job
 * views are used. For the Windows side, the scheduler, task list and calendar of a separate
 * ConsoleTaskDer are used. Checking servers in a tree loads them into the matching console. Job
 * actions are sent as TRL descriptors to the shared job-management action handler. Database-object
 * notifications and settings notifications keep the cached jobs and the grid layouts current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Quest.JobManagement;
using Quest.JobManagement.Factory;
using Quest.JobManagement.UI.Console;
using Quest.JobManagement.UI.Console.ProgressForm;

using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Grouping;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Grid;
using Quest.Toad.Trl;
using Quest.Toad.Plugin;
using Quest.Toad.Util;
using Quest.Toad.Controls;
using Quest.Toad.ActionManagement;
using Quest.Toad.JobManagement;

using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraNavBar;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Design;

using Quest.Windows.UI.Shared;

namespace Quest.JobManagement.UI.Plugin
{
   /// <summary>
   /// Derives from the base ConsoleCtrl, which owns the SQL job views (m_serverJobs,
   /// m_schedulerDetails, m_monthCalendar). The two sink interfaces let the notification manager
   /// push settings changes and job create/alter/drop events into this control.
   /// </summary>
   public class ConcoleToad : Console.ConsoleCtrl, Quest.Toad.Notification.ISettingsEventSink,
      Quest.Toad.Notification.IDBObjectEventSink
   {
      #region Members & Constructor

		/// <summary>
		/// Number of grid layouts saved and restored. It must equal the number of slots that
		/// SaveGrids and LoadGrids fill, and LoadGrids ignores any stored array whose length
		/// differs.
		/// </summary>
		protected const int  m_ciCount = 5;
      /// <summary>
      /// Read only by CountServers.
      /// </summary>
      protected JMServerCol m_treeServers;
      /// <summary>
      /// Root folder built by LoadServers from the connection tree. The DB-object notifications
      /// look up servers here by connection title.
      /// </summary>
      protected JMFolder m_sqlFolder;
        #region WinServersTreeTabMembers

      /// <summary>
      /// In-memory Windows servers shown in winServersTree, each wrapping an entry of
      /// m_winServersPL.
      /// </summary>
      protected JMServerCol m_winServers;
      /// <summary>
      /// Persisted Windows server list. It is loaded in LoadServers and rewritten whenever the tree
      /// reports a change to its server collection.
      /// </summary>
      protected ISTServerCol m_winServersPL;
      /// <summary>
      /// Right-hand scheduler page. Its selection decides m_WhatLoad, the zoom and paging
      /// enablement, and whether the calendar panel is shown.
      /// </summary>
      protected IPage m_pageScheduler;
      /// <summary>
      /// Right-hand list page. Its Name is switched between the job-list and task-list captions
      /// when the side changes.
      /// </summary>
      protected IPage m_pageList;
      protected IPage m_page_win_tasks;
      protected IPage m_page_sql_jobs;
      /// <summary>
      /// Console for Windows tasks. Its Scheduler, TaskList and Calendar are hosted in this
      /// control's pages and shown in place of the SQL views while the Windows side is active.
      /// </summary>
      protected ConsoleTaskDer consoleTasks;
      /// <summary>
      /// Caption for lnkAddServer while the SQL navigation group is active. m_linkTextWin is the
      /// caption for the Windows group.
      /// </summary>
      protected string m_linkTextSql;
      protected string m_linkTextWin;
      #endregion

      /// <summary>
      /// Job-steps view that GetServerJobs hands to the base console. It is assigned only there, so
      /// the grid setup in the constructor depends on that override having run first.
      /// </summary>
      protected Console.JobStep.JobStepControl m_JobSteps;
      
      /// <summary>
      /// Order matters here: designer controls must exist before initControls, and initControls
      /// creates consoleTasks before setGridProperties reads its TaskList grid.
      /// </summary>
      public ConcoleToad()
      {
         InitializeComponent();
         initControls();
         setGridProperties();

         // Registers for settings and DB-object notifications. Dispose removes the subscription
         // again.
         NotificationManager.AddSubscriber(this);

         // The filter's print and export buttons act on the job-steps grids rather than on the job
         // list.
         m_filter.PrintBtnClicked += new EventHandler(m_filter_PrintBtnClicked);
         m_filter.ExportToXml += new EventHandler(m_filter_ExportToXml);         
      }

      void m_filter_ExportToXml(object sender, EventArgs e)
      {
         this.m_JobSteps.ExportGridView();
      }

      void m_filter_PrintBtnClicked(object sender, EventArgs e)
      {
         this.m_JobSteps.PrintGrid();
      }

      #endregion      

      #region Initialize
      /// <summary>
      /// Builds the Windows task console and places its views beside the SQL views in the shared
      /// pages and calendar panel. It then sets splitter limits, applies licensing, loads both
      /// server trees and wires the tree events.
      /// </summary>
      private void initControls()
      {
          this.consoleTasks = new ConsoleTaskDer();
          this.consoleTasks.JMResultEvent += new Quest.JobManagement.UI.Console.ConsoleCtrl.JMResultDelegate(consoleTasks_JMResultEvent);
          // Parent is usually still null at this point. ConcoleToad_ParentChanged copies the real
          // parent later.
          consoleTasks.Parent = this.Parent;

          // Indexes 0 and 1 are the SQL and Windows pages in the order the designer adds them.
          // This runs before EnablePlatforms can remove either page.
          this.xtraTabControl1.TabPages[0].Text = ResourceExtractor.GetStringFromResources("sqlJobs");
          this.xtraTabControl1.TabPages[1].Text = ResourceExtractor.GetStringFromResources("winTasks");
          this.xtraTabControl1.Selecting += new TabPageCancelEventHandler(tabLeft_PageClick);

          m_pageList = this.tabRight.AddTab(ResourceExtractor.GetStringFromResources("strJobList"));
          m_pageScheduler = this.tabRight.AddTab(ResourceExtractor.GetStringFromResources("strScheduler"));
          
          // Both schedulers share the scheduler page, and the tab handlers toggle which one is
          // visible. The list page and the calendar panel use the same pattern.
          m_pageScheduler.Controls.Add(m_schedulerDetails);
          m_pageScheduler.Controls.Add(this.consoleTasks.Scheduler);          

          this.m_pageList.Controls.Add(m_serverJobs);
          this.m_pageList.Controls.Add(this.consoleTasks.TaskList);

          this.tabRight.PageClick += new PageClickEventHandler(tabRight_PageClick);
          this.pnlCalendar.Controls.Add(m_monthCalendar);
          this.pnlCalendar.Controls.Add(this.consoleTasks.Calendar);

          // Simulates a click on the list page so the splitters and m_WhatLoad start in list mode.
          tabRight_PageClick(this, new PageEventArgs(m_pageList));
          // Calendar panel height covers the month calendar plus the add-server link above it and
          // a 12-pixel margin scaled for DPI.
          pnlCalendar.Height = m_monthCalendar.Height + lnkAddServer.Top + lnkAddServer.Height + MiscUtils.Y2dpiY(this, 12);

          this.splitContainer1.Panel1.MinSize = m_monthCalendar.Width;
          this.splitContainer1.Panel2.MinSize = 200;
          this.splitContainerWIN.Panel1.MinSize = splitContainerWIN.Panel2.MinSize = 200;
          // Places the splitter 200 pixels above the bottom, so the lower calendar panel starts at
          // its minimum size.
          this.splitContainerWIN.SplitterPosition = splitContainerWIN.Height - 200;
          this.splitContainerSQL.Panel1.MinSize = splitContainerSQL.Panel2.MinSize = 200;
          this.splitContainerSQL.SplitterPosition = splitContainerSQL.Height - 200;
          // Licensing may remove a tab page, so it runs before the trees are filled and before the
          // tabs are used.
          EnablePlatforms();
          LoadServers();
          m_linkTextSql = ResourceExtractor.GetStringFromResources("strAddLinkCaptionSql");
          m_linkTextWin = ResourceExtractor.GetStringFromResources("strAddLinkCaptionWin");
          this.lnkAddServer.Text = m_linkTextWin;
          lnkAddServer.BackColor = this.lnkAddServer.Parent.BackColor;

          sqlServersDer1.SetToadStyles();
          winServersTree.SetToadStyles();

          sqlServersDer1.SelectedFolderEvent += new CheckFolderHandle(sqlServersTree_SelectedFolderEvent);
          sqlServersDer1.CreateNewJob += new FocusedServerHandler(sqlServersTree_CreateNewJob);
          sqlServersDer1.SelectedServersEvent += new CheckServerHandle(sqlServersTree_SelectedServersEvent);

          winServersTree.CreateNewJob += new FocusedServerHandler(winServersTree_CreateNewJob);
          winServersTree.SelectedServersEvent += new CheckServerHandle(winServersTree_SelectedServersEvent);
          winServersTree.ServersCollectionChanged += new EventHandler(winServersTree_ServersCollectionChanged);
          pnlCalendar.SizeChanged += new EventHandler(pnlCalendar_SizeChanged);
      }
      /// <summary>
      /// Builds the platform set from the licensed providers. Windows is always included, and
      /// SqlServer is added only when some provider string matches "SqlServer" exactly, with case
      /// significant.
      /// </summary>
      private void EnablePlatforms()
      {
        Platform environPlatforms = Platform.Windows;
         foreach (string provider in Global.LicensedProviders)
         {
            if (string.Compare("SqlServer", provider) == 0)
            {
              environPlatforms |= Platform.SqlServer;
            }
         }

        EnablePlatforms(environPlatforms);
      }

      /// <summary>
      /// Switches between the list and scheduler layouts. The scheduler layout shows the lower
      /// calendar panel of both left splitters, and the list layout collapses them to the tree
      /// panel.
      /// </summary>
      private void tabRight_PageClick(object sender, PageEventArgs args)
      {
         if(args.m_page == m_pageScheduler)
         {
            // m_WhatLoad records the current layout. The tab handlers, the nav-bar handler and
            // IsActiveViewCalendar/IsActiveViewList all read it.
            m_WhatLoad = WhatLoad.Sheduler;
             splitContainerSQL.PanelVisibility = SplitPanelVisibility.Both;
             splitContainerWIN.PanelVisibility = SplitPanelVisibility.Both;
             base.ShowSheduler();
             // ShowSheduler shows the SQL console's calendar; the Windows tab shows the tasks'
             // calendar, which moves the Windows day view.
             m_monthCalendar.Visible = (m_WhatType != Tasks.WinSchedulerTask);
             consoleTasks.Calendar.Visible = !m_monthCalendar.Visible;
         }
         else
         {
            // In list mode only Panel1 (the server tree) stays visible, which hides the calendar
            // panel.
            m_WhatLoad = WhatLoad.ListView;
            splitContainerSQL.PanelVisibility = SplitPanelVisibility.Panel1;
            splitContainerWIN.PanelVisibility = SplitPanelVisibility.Panel1;
             base.ShowListView();
            
         } 
      }
      /// <summary>
      /// Selects the Windows page if licensing left it in place. It then calls the tab handler
      /// directly, so the Windows layout is applied whether or not the selection change raised
      /// Selecting.
      /// </summary>
      public void ActivateWinTab()
      {
          DevExpress.XtraTab.TabPageCancelEventArgs e = new TabPageCancelEventArgs(WINTasks, 0, false, System.Windows.Forms.TabControlAction.Selected); ;
          if (this.xtraTabControl1.TabPages.Contains(this.WINTasks))
          {
              xtraTabControl1.SelectedTabPage = WINTasks;
          }
          this.tabLeft_PageClick(null, e);
      }
       /// <summary>
       /// True only when neither server tree's container holds focus and the scheduler layout is
       /// loaded.
       /// </summary>
       public bool IsActiveViewCalendar
       {
          get
          {
             return (!winServersTree.Parent.ContainsFocus && !sqlServersDer1.Parent.ContainsFocus &&
                  m_WhatLoad == WhatLoad.Sheduler);
          }


       }

       /// <summary>
       /// Same focus rule as IsActiveViewCalendar, but for the list layout.
       /// </summary>
       public bool IsActiveViewList
       {
          get
          {
             return (!winServersTree.Parent.ContainsFocus && !sqlServersDer1.Parent.ContainsFocus && 
                  m_WhatLoad == WhatLoad.ListView);
          }

       }

      /// <summary>
      /// Mirror of ActivateWinTab for the SQL page.
      /// </summary>
      public void ActivateSQLTab()
      {
          TabPageCancelEventArgs e = new TabPageCancelEventArgs(SQLJobs, 0, false, System.Windows.Forms.TabControlAction.Selected);
          if (this.xtraTabControl1.TabPages.Contains(this.SQLJobs))
          {
              xtraTabControl1.SelectedTabPage = SQLJobs;
          }
          this.tabLeft_PageClick(null, e);
      }

      /// <summary>
      /// Applies one side's layout. The Windows page shows the task console's views, and any other
      /// non-null page is treated as the SQL side.
      /// </summary>
      private void tabLeft_PageClick(object sender, TabPageCancelEventArgs e)
      {
        if(e.Page == null)
              return;

          if (e.Page == this.WINTasks)
          {
              m_WhatType = Tasks.WinSchedulerTask;
              this.consoleTasks.Scheduler.Visible = true;
              this.m_schedulerDetails.Visible = false;
              this.consoleTasks.TaskList.Visible = true;
              this.m_serverJobs.Visible = false;
              // One calendar panel is shared by both tabs. It is moved into the lower panel of the
              // active tab's splitter.
              pnlCalendar.Parent = this.splitContainerWIN.Panel2;
              pnlCalendar.Visible = true;
              // The calendar shows only in scheduler mode, and only the calendar that belongs to
              // the active side.
              consoleTasks.Calendar.Visible = (m_WhatLoad == WhatLoad.Sheduler);
              this.m_monthCalendar.Visible = false;
              // m_FocusedScheduler tells the base console which scheduler the shared commands act
              // on.
              this.m_FocusedScheduler = consoleTasks.Scheduler;
              m_pageList.Name = ResourceExtractor.GetStringFromResources("strTaskList");
          }
          else
          {
              m_WhatType = Tasks.SqlServerJob;
              m_schedulerDetails.Visible = true;
              this.consoleTasks.Scheduler.Visible = false;
              this.m_serverJobs.Visible = true;
              this.consoleTasks.TaskList.Visible = false;
              pnlCalendar.Parent = this.splitContainerSQL.Panel2;
              pnlCalendar.Visible = true;
              this.m_monthCalendar.Visible = (m_WhatLoad == WhatLoad.Sheduler);
              consoleTasks.Calendar.Visible = false;
              this.m_FocusedScheduler = m_schedulerDetails;
              m_pageList.Name = ResourceExtractor.GetStringFromResources("strJobList");
          }
       }

       /// <summary>
       /// Serialises the five grid layouts into fixed slots 0 to 4 and stores them in the settings.
       /// LoadGrids reads the same slots in the same order, so both methods must change together.
       /// </summary>
       public void SaveGrids()
       {
           byte[][] grs = new byte[Quest.JobManagement.UI.Plugin.ConcoleToad.m_ciCount][];
           SaveGrids(m_serverJobs.GridView, ref grs[0]);
           SaveGrids(m_JobSteps.JobSteps.GridView, ref grs[1]);
           SaveGrids(m_JobSteps.StepsView, ref grs[2]);
           SaveGrids(consoleTasks.TaskList.GridView, ref grs[3]);
           SaveGrids(m_JobSteps.StepHistory.TreeList, ref grs[4]);

           STSettings.Instance.GridsSettings = grs;
       }

       /// <summary>
       /// Restores layouts only when the stored array has exactly m_ciCount entries. With any other
       /// count, every grid keeps its designer layout.
       /// </summary>
       public void LoadGrids()
       {
           byte[][] grs = STSettings.Instance.GridsSettings;

           if (grs.Length == m_ciCount)
           {
               LoadGrids(m_serverJobs.GridView, grs[0]);
               LoadGrids(m_JobSteps.JobSteps.GridView, grs[1]);
               LoadGrids(m_JobSteps.StepsView, grs[2]);
               LoadGrids(consoleTasks.TaskList.GridView, grs[3]);
               LoadGrids(m_JobSteps.StepHistory.TreeList, grs[4]);
           }
        }

       /// <summary>
       /// Saves the layout to a memory stream and returns its bytes through grids. The TreeList
       /// overload below does the same.
       /// </summary>
       protected void SaveGrids(GridView grid, ref byte[] grids)
       {
     
           using (MemoryStream stream = new MemoryStream())
           {
               grid.SaveLayoutToStream(stream);
               grids = stream.ToArray();
           }
       }

       protected void SaveGrids(TreeList grid, ref byte[] grids)
       {

           using (MemoryStream stream = new MemoryStream())
           {
               grid.SaveLayoutToStream(stream);
               grids = stream.ToArray();
           }
       }

       /// <summary>
       /// Restores a layout from bytes that a SaveGrids overload produced. The TreeList overload
       /// below does the same.
       /// </summary>
       protected void LoadGrids(GridView grid, byte[] grids)
       {
           using (MemoryStream stream = new MemoryStream(grids))
           {
               grid.RestoreLayoutFromStream(stream);
           }
       }

       protected void LoadGrids(TreeList grid, byte[] grids)
       {
           using (MemoryStream stream = new MemoryStream(grids))
           {
               grid.RestoreLayoutFromStream(stream);
           }
       }

      #endregion      
       
      #region GridSetting

      /// <summary>
      /// Applies the global grid settings to one view. Grouping stays allowed in customization, but
      /// when the settings forbid grouping every grouped column is ungrouped and the group panel is
      /// hidden.
      /// </summary>
      protected virtual void setGridProperties(GridView gridView, GridControl gridControl)
      {
        GridSettings options = GridSettings.Instance;
        
        gridView.OptionsCustomization.AllowFilter = options.AllowFiltering;
        gridView.OptionsCustomization.AllowGroup = true;
        
        if(!options.AllowGrouping)
        {
          foreach(GridColumn column in gridView.Columns)
          {
            // GroupIndex is -1 for ungrouped columns, so only grouped columns are touched.
            if(column.GroupIndex >= 0)
            {
              column.UnGroup();
            }
          }
        }
        
        gridView.OptionsCustomization.AllowSort = options.AllowSorting;
        gridView.OptionsView.ShowGroupPanel = options.AllowGrouping;
        gridView.OptionsView.ShowFooter = options.AllowFooter;
        gridView.BestFitMaxRowCount = options.BestFitMaxRowCount;
        gridView.OptionsBehavior.AllowIncrementalSearch = options.AllowIncrementalSearch;
        gridView.OptionsBehavior.AutoSelectAllInEditor = options.AutoSelectAllInEditor;
        gridView.OptionsNavigation.AutoMoveRowFocus = options.AutoMoveRowFocus;
        gridView.OptionsNavigation.EnterMoveNextColumn = options.EnterMoveNextColumn;
        gridView.OptionsNavigation.UseTabKey = options.UseTabKey;
        
        // Best-fit uses BestFitMaxRowCount, which is set just above.
        if(options.AutoBestFit)
        {
          gridView.BestFitColumns();
        }

        // The control is initialised before the style scheme is applied to its view.
        gridControl.ForceInitialize();

        Quest.Toad.Util.GridStyleSchemeManager.ApplyStyle(options.StyleScheme, gridView);
      }

       /// <summary>
       /// Enables the column, footer and group-panel menus and makes every header bold, deriving
       /// the new font from the header's current font.
       /// </summary>
       private void setCommonGridViewOptions(GridView view)
       {
           view.OptionsMenu.EnableColumnMenu = true;
           view.OptionsMenu.EnableFooterMenu = true;
           view.OptionsMenu.EnableGroupPanelMenu = true;
           foreach (GridColumn column in view.Columns)
           {
               column.OptionsColumn.AllowGroup = DefaultBoolean.True;
               column.OptionsColumn.AllowMove = true;
               Font fo = new Font(column.AppearanceHeader.Font, FontStyle.Bold);
               column.AppearanceHeader.Font = fo;
           }
       }

       /// <summary>
       /// TreeList version of the common options. There is no group-panel menu or per-column
       /// grouping here.
       /// </summary>
       private void setCommonTreeListOptions(TreeList view)
       {
           view.OptionsMenu.EnableColumnMenu = true;
           view.OptionsMenu.EnableFooterMenu = true;
           foreach (TreeListColumn column in view.Columns)
           {
               column.OptionsColumn.AllowMove = true;
               Font fo = new Font(column.AppearanceHeader.Font, FontStyle.Bold);
               column.AppearanceHeader.Font = fo;
           }
       }


       /// <summary>
       /// LoadGrids runs first so that restored layouts are then overlaid with the common options
       /// and the global settings. The job-steps grid has grouping and footer turned off after
       /// setGridProperties, which would otherwise enable them again.
       /// </summary>
       private void setGridProperties()
       {
           LoadGrids();

           setCommonGridViewOptions(m_serverJobs.GridView);
           setCommonGridViewOptions(m_JobSteps.JobSteps.GridView);
           setCommonGridViewOptions(m_JobSteps.StepsView);
           setCommonGridViewOptions(consoleTasks.TaskList.GridView);
           setCommonTreeListOptions(m_JobSteps.StepHistory.TreeList);
   
     
           setGridProperties(m_serverJobs.GridView, m_serverJobs.GridControl);
           setGridProperties(m_JobSteps.JobSteps.GridView, m_JobSteps.JobSteps.GridControl);

           m_JobSteps.JobSteps.GridView.OptionsView.ShowGroupPanel = false;
           m_JobSteps.JobSteps.GridView.OptionsView.ShowFooter = false;
           m_JobSteps.JobSteps.GridView.OptionsCustomization.AllowGroup = false;
           m_JobSteps.JobSteps.GridView.OptionsMenu.EnableGroupPanelMenu = false;
           // StepsView is reached through its own GridControl property because it is not wrapped
           // like the other views.
           setGridProperties(m_JobSteps.StepsView, m_JobSteps.StepsView.GridControl);
           setGridProperties(consoleTasks.TaskList.GridView, consoleTasks.TaskList.GridControl);
           // The tree-list style comes from an XML file in the styles directory. Any failure is
           // swallowed, which leaves the tree list with its default appearance.
           try
           {
               XAppearances sa = new XAppearances(Path.Combine(Toad.Util.Global.StylesDirectory, "DevExpress.XtraTreeList.Appearances.xml"));
               sa.LoadScheme(GridSettings.Instance.StyleScheme, m_JobSteps.StepHistory.TreeList);
           }
           catch
           {
           }
       }
      #endregion
      /// <summary>
      /// Supplies the base console's server-jobs view. A JobStepControl is created here and kept in
      /// m_JobSteps so that this class can reach its grids and history.
      /// </summary>
      protected override ServerJobs GetServerJobs()
      {
          m_JobSteps = new Console.JobStep.JobStepControl();
          m_JobSteps.JobHistoryRequestedEvent += new EventHandler(m_JobSteps_JobHistoryRequestedEvent);
          return m_JobSteps;
      }

      /// <summary>
      /// The sender itself carries the request parameters. A history volume of zero shows an
      /// OK-only notice naming the job and server.
      /// </summary>
      private void m_JobSteps_JobHistoryRequestedEvent(object sender, EventArgs e)
      {
          JobHistoryRequestedEventParams p = sender as JobHistoryRequestedEventParams;
          if (p.HistoryVolume == 0)
          {
              Quest.Toad.Plugin.ConfirmationForm.Show(Quest.Toad.Gui.Confirmations.ConfirmationButtons.OK,
                   String.Format("History - {0} - {1}", p.JobName, p.ServerTitle),
                   "There is no history information for this job.");
          }
      }
       

       /// <summary>
       /// Recursively copies the connection tree into JM folders and servers. Groups become
       /// JMFolder nodes. Leaves become JMServer objects built from their connection options, and
       /// each one keeps the ConnectMediator in Tag for later dialogs and actions.
       /// </summary>
       protected void LoadToadServers(ConnGroupNode parent, JMFolder folder)
       { 
          foreach (Node n in parent)
          {
             // At the level directly under the node named "root", only the node named "SQL Server"
             // (case-insensitive) is taken. Below that level every node is taken. For example,
             // under a root with "SQL Server" and another group, only the "SQL Server" subtree is
             // copied.
             if (string.Compare(n.Parent.Name, "root", true) != 0 ||
                  string.Compare(n.Name, "SQL Server", true) == 0)
             {
                if (n.IsGroup)
                {
                   JMFolder jmFolder = new JMFolder(n.Name);
                   folder.JMFolderCol.Add(jmFolder);
                   LoadToadServers((ConnGroupNode)n, jmFolder);
                }
                else
                {

                   ConnectMediator cOpt = (ConnectMediator)n.ConnectOptions;

                   string serviceName = cOpt.Name;
                   string host = cOpt.HostName;
                   bool win = cOpt.WindowsAuthentication;
                   // With Windows authentication the login and password stay empty.
                   string login = "";
                   string psw = "";
                   if (!cOpt.WindowsAuthentication)
                   {
                      login = cOpt.UserName;
                      // A missing saved password becomes an empty string, and the server is
                      // flagged below as needing credentials.
                      psw = cOpt.Password == null ? "" : Encryption.Decrypt(cOpt.Password);
                   }
                   IServer server = JMFactory.Factory.ServerCreate(new Connection(host, login, psw, win, serviceName));
                   server.Tag = cOpt;
                   JMServer jms = new JMServer(server);
                   // Only SQL-authentication servers without a saved password need credentials.
                   // CheckOrUncheckServer prompts for them when such a server is checked.
                   jms.IsNeedSpecifyCredentials = !cOpt.WindowsAuthentication && (cOpt.Password == null);
                   folder.JMServerCol.Add(jms);
                }
             }
          }
       }

      private void openToadNewConnectionDialog()
      {
      }

      /// <summary>
      /// Forwards server states reported by the task console to the Windows tree.
      /// </summary>
      private void consoleTasks_JMResultEvent(JMServerCol servers)
      {
          winServersTree.UpdateServersState(servers);
      }

      /// <summary>
      /// Adds or removes a batch of SQL servers in the base console and keeps
      /// sqlServersDer1.SelectedNodesCount in step. When checking, servers that need credentials
      /// prompt for a password first. If the prompt is cancelled, the server is unchecked and
      /// skipped. For example, when checking a folder of three servers where one prompt is
      /// cancelled, two servers are added and the count rises by two.
      /// </summary>
      private void CheckOrUncheckServer(JMServer[] ServersCol, CheckFolderEventArgs e)
      {
         IServerCol col = JMFactory.Factory.ServerColCreate();

         foreach (JMServer server in ServersCol)
         {
            if (e.IsChecked)
            {
                if (server.IsNeedSpecifyCredentials)
                {
                    ConnectMediator om = (ConnectMediator)server.Server.Tag;
                    
                    // Notifications from the mediator are switched off while the prompt is open
                    // and switched back on after it.
                    om.Notification = false;

                    Quest.Toad.Db.Connection cn = ConnectionPropertiesForm.ShowDialog(om, ConnectionFormStyle.PromptForPassword);

                    if (cn != null) 
                    {
                        // The prompt's connection is used only to collect credentials. It is
                        // closed at once, and its options are copied into the JM server.
                        cn.Close();

                        server.Server.IsWinAuthentication = cn.ConnectOptions.WindowsAuthentication;
                        server.Server.Login = cn.ConnectOptions.UserName;
                        server.Server.Password = Encryption.Decrypt(cn.ConnectOptions.Password);

                        col.Add(server.Server);

                        sqlServersDer1.SelectedNodesCount++;
                    }
                    else
                    {
                        server.Checked = false;
                    }

                    om.Notification = true;
                }
                else
                { 
                    col.Add(server.Server);
                    sqlServersDer1.SelectedNodesCount++;
                }
            }
            else
                {
                    col.Add(server.Server);
                    sqlServersDer1.SelectedNodesCount--;
                }
             
         }

         if (e.IsChecked)
         {
             // After adding, any console server that is unchecked and not currently refreshing is
             // removed, so the console keeps only checked servers plus those still in refresh.
             base.AddServers(col);
             IServerCol col2 = JMFactory.Factory.ServerColCreate(); ;
             foreach (var serv in this.Servers)
             {
                 if (!serv.Checked && m_refreshingServersNames[serv.Name].ServerState != ServerState.Refresh)
                     col2.Add(serv);
             }
             RemoveServers(col2);

         }
         else
            RemoveServers(col);
      }

      /// <summary>
      /// Routes a single-server check through the batch path. The folder-args collection is null
      /// because CheckOrUncheckServer reads only IsChecked from it.
      /// </summary>
      private void sqlServersTree_SelectedServersEvent(object sender, CheckServerEventArgs e)
      {

         CheckOrUncheckServer(new JMServer[1] { e.Server }, new CheckFolderEventArgs((JMServerCol)null, e.IsChecked));
      }

      /// <summary>
      /// Updates m_WhatLoad from the right-hand tab first, then adds or removes the one server in
      /// the task console and adjusts the Windows tree's selected count.
      /// </summary>
      private void winServersTree_SelectedServersEvent(object sender, CheckServerEventArgs e)
      {
         m_WhatLoad = tabRight.SelectedPage == m_pageScheduler ? WhatLoad.Sheduler : WhatLoad.ListView;
         if (e.IsChecked)
         {
            consoleTasks.AddServer(e.Server.Server);
            winServersTree.SelectedNodesCount++;
         }
         else
         {
            consoleTasks.RemoveServer(e.Server.Server);
            winServersTree.SelectedNodesCount--;
         }
      }

      /// <summary>
      /// Nav-bar counterpart of tabLeft_PageClick. It also moves the shared tree panel into the
      /// active group's container and shows the add-server link only for the Windows group.
      /// </summary>
      private void navBarControl1_ActiveGroupChanged(object sender, NavBarGroupEventArgs e)
      {
          if (e.Group == this.navBarGroupSql)
          {
             lnkAddServer.Visible = false;
             this.lnkAddServer.Text = this.m_linkTextSql;
             pnlLeftTree.Parent = navBarGroupControlContainerSql;
             this.m_schedulerDetails.Visible = true;
             this.consoleTasks.Scheduler.Visible = false;
             this.m_serverJobs.Visible = true;
             this.consoleTasks.TaskList.Visible = false;
             this.sqlServersDer1.Visible = true;
             this.winServersTree.Visible = false;
             this.m_monthCalendar.Visible = (m_WhatLoad == WhatLoad.Sheduler);
             consoleTasks.Calendar.Visible = false;
             this.m_FocusedScheduler = m_schedulerDetails;
             m_pageList.Name = ResourceExtractor.GetStringFromResources("strJobList");
          }
          else
          {
             lnkAddServer.Visible = true;
             this.lnkAddServer.Text = this.m_linkTextWin;
             pnlLeftTree.Parent = navBarGroupControlContainerWin;
              this.consoleTasks.Scheduler.Visible = true;
              this.m_schedulerDetails.Visible = false;
              this.consoleTasks.TaskList.Visible = true;
              this.m_serverJobs.Visible = false;
              this.winServersTree.Visible = true;
              this.sqlServersDer1.Visible = false;
              this.consoleTasks.Calendar.Visible = (m_WhatLoad == WhatLoad.Sheduler);
              this.m_monthCalendar.Visible = false;
              this.m_FocusedScheduler = consoleTasks.Scheduler;
              m_pageList.Name = ResourceExtractor.GetStringFromResources("strTaskList");
          }
      }

      /// <summary>
      /// Keeps the task console's parent the same as this control's parent, because the parent is
      /// not yet known when initControls runs.
      /// </summary>
      private void ConcoleToad_ParentChanged(object sender, EventArgs e)
      {
          consoleTasks.Parent = this.Parent;
      }

      /// <summary>
      /// Rewrites the persisted Windows server list from m_winServers and saves it, so the list
      /// matches the tree after each change.
      /// </summary>
      private void winServersTree_ServersCollectionChanged(object sender, EventArgs e)
      {
          m_winServersPL.Clear();
          foreach (JMServer s in m_winServers)
          {
              m_winServersPL.Add(s.Server as ISTServer);
          }
          m_winServersPL.Save();
      }

      /// <summary>
      /// Centres the calendars horizontally and places them 6 DPI-scaled pixels below the
      /// add-server link. For example, a 300-pixel panel and a 220-pixel calendar give Left = 40.
      /// The task calendar is placed using m_monthCalendar's width.
      /// </summary>
      private void pnlCalendar_SizeChanged(object sender, EventArgs e)
      {
          if ( m_monthCalendar != null)
          {
             m_monthCalendar.Left = (pnlCalendar.Width - m_monthCalendar.Width) / 2;
             m_monthCalendar.Top = lnkAddServer.Top + lnkAddServer.Height + MiscUtils.Y2dpiY(this, 6);
          }
          if ( consoleTasks != null && consoleTasks.Calendar != null)
          {
             consoleTasks.Calendar.Left = (pnlCalendar.Width - m_monthCalendar.Width) / 2;
             consoleTasks.Calendar.Top = lnkAddServer.Top + lnkAddServer.Height + MiscUtils.Y2dpiY(this, 6);
          }
      }

      private void lnkAddServer_Click(object sender, EventArgs e)
      {
          winServersTree.AddServer();
      }

       /// <summary>
       /// Rebuilds both server trees. Servers from the previous SQL folder are first removed from
       /// the base console. The connection tree is then copied into a new folder, and the Windows
       /// servers are reloaded from their persisted list.
       /// </summary>
       public virtual void LoadServers()
       {
           Common.SetApplication();
           m_sqlFolder = new Quest.JobManagement.UI.Console.JMFolder();

           if (this.sqlServersDer1.Folders != null)
           {
               JMServerCol col = this.sqlServersDer1.Folders.Servers;
               foreach (JMServer server in col)
               {
                   RemoveServer(server.Server);
               }
           }
           LoadToadServers(Global.ConnHierarchy.Root, m_sqlFolder);
          // The keys are the image names the SQL tree looks up. The images are taken from the
          // shared list by index, and "sqlagent_run_16.png" uses a composite of two indexes.
          ImageList list = new ImageList();
          list.Images.Add("sqlagent_stop_16.png", Toad.Util.Global.ImageList.Images[41]);
          list.Images.Add("sqlagent_run_16.png", Toad.Util.Global.ImageList.Images[CompositeImageManager.CompositeImageIndex(new int[] { 42, 41 })]);
          list.Images.Add("server_error_16.png", Toad.Util.Global.ImageList.Images[41]);

          list.Images.Add("servers_group.ico", Toad.Util.Global.ImageList.Images[162]);
          list.Images.Add("root.ico", Toad.Util.Global.ImageList.Images[69]);

          this.sqlServersDer1.SetNewImageList(list);

          // The folder must be fully built before it is assigned to the tree.
          this.sqlServersDer1.Folders = m_sqlFolder;

          m_winServers = new JMServerCol();
          m_winServersPL = new STServerCol();
          m_winServersPL.Load();
          foreach (ISTServer p in m_winServersPL)
          {
              m_winServers.Add(new JMServer(p));
          }
          this.winServersTree.Servers = m_winServers;
       }

       /// <summary>
       /// Walks every group and activates each visible one, so the last visible group ends up
       /// active.
       /// </summary>
       protected void selectNextGroup()
       {
           foreach (NavBarGroup group in navBarControl1.Groups)
           {
               if (group.Visible)
               {
                   navBarControl1.ActiveGroup = group;
               }
           }
       }

      /// <summary>
      /// Shows or hides each side. A side that is not licensed has its nav group hidden and its tab
      /// page removed from the tab control, which is why the Activate methods check Contains. When
      /// both sides are enabled, the SQL check runs last and leaves SQLJobs selected.
      /// </summary>
      public virtual void EnablePlatforms(Platform platforms)
      {
        if((platforms & Platform.Windows) != 0)
        {
          this.navBarGroupWin.Visible = true;          
          if(this.xtraTabControl1.TabPages.Contains(this.WINTasks))
          {
            this.xtraTabControl1.SelectedTabPage = this.WINTasks;
          }
        }
        else
        {
          navBarGroupWin.Visible = false;
          xtraTabControl1.TabPages.Remove(this.WINTasks);
        }
        if((platforms & Platform.SqlServer) != 0)
        {
          this.navBarGroupSql.Visible = true;
          if(this.xtraTabControl1.TabPages.Contains(this.SQLJobs))
          {
            this.xtraTabControl1.SelectedTabPage = this.SQLJobs;
          }
        }
        else
        {
          this.navBarGroupSql.Visible = false;
          xtraTabControl1.TabPages.Remove(this.SQLJobs);
        }
      }


        /// <summary>
        /// Selects the node of the server in the Windows servers tree
        /// </summary>
        /// <param name="strServer">Server</param>
        /// <returns>
        /// True - the node was not selected before and has been selected
        /// False - the node was already selected
        /// </returns>
       public bool SelectServer(string strServer)
       {
           bool res = false;
           if(!winServersTree.IsSelectedNode(strServer))
           {
               winServersTree.SelectNode(strServer);
               res = true;
           }
           return res;
       }

       /// <summary>
       /// Reports whether the Windows tree has the named node selected, without changing the
       /// selection.
       /// </summary>
       public bool IsSelectedServer(string strServer)
       {
            return winServersTree.IsSelectedNode(strServer);
       }

       public int CountServers
       {
            get{ return m_treeServers.Count;}
       }

       public ConsoleTaskDer ConsoleTaskDer
       {
           get
           {
               return this.consoleTasks;
           }
       }
       /// <summary>
       /// After the base handling, pushes the refreshed server states into the SQL tree.
       /// </summary>
       protected override void OnJMResultEvent()
       {
           base.OnJMResultEvent();
          sqlServersDer1.UpdateServersState(m_refreshingServersNames); 
       }

      #region Toolbar functions
      /// <summary>
      /// Refreshes only the active side: the base console for SQL jobs, the task console for
      /// Windows tasks.
      /// </summary>
      public override void RefreshAll()
      {
         if (xtraTabControl1.SelectedTabPage == SQLJobs)
            base.RefreshAll();
         else if (xtraTabControl1.SelectedTabPage == WINTasks)
               consoleTasks.RefreshAll();
      }
      /// <summary>
      /// Exports the base console's server-jobs view, which is the JobStepControl from
      /// GetServerJobs.
      /// </summary>
      public void DoExportToExcel()
      {
         ServerJobs.ExportGridView();
      }
      /// <summary>
      /// Collapses splitContainer1 to Panel2, the right-hand views.
      /// </summary>
      public void DoFullView()
      {
         splitContainer1.PanelVisibility = SplitPanelVisibility.Panel2;
      }
      /// <summary>
      /// Toggles between the right panel alone and both panels.
      /// </summary>
      public void FullView()
      {
         if (splitContainer1.PanelVisibility == SplitPanelVisibility.Panel2)
            splitContainer1.PanelVisibility = SplitPanelVisibility.Both;
         else
            splitContainer1.PanelVisibility = SplitPanelVisibility.Panel2;
      }
      /// <summary>
      /// Returns true for any state other than both panels visible.
      /// </summary>
      public bool IsFullView()
      {

         if (splitContainer1.PanelVisibility == SplitPanelVisibility.Both)
            return false;

         return true;
      }
      #endregion

      /// <summary>
      /// sender.ToString() is the key of the refreshed server. After the base handling, every SQL
      /// tree server with the same name stops needing credentials, so checking it again skips the
      /// password prompt.
      /// </summary>
      protected override void m_threadPool_Complete(object sender, object retVal)
      {
         base.m_threadPool_Complete(sender, retVal);
         JMServer val = m_refreshingServersNames[sender.ToString()];
         if (val != null && sqlServersDer1.Folders != null)
            foreach (JMServer jmval in sqlServersDer1.Folders.Servers)
            {
               if (string.Compare(jmval.Name, val.Name) == 0)
                  jmval.IsNeedSpecifyCredentials = false;
            }
       }

      /// <summary>
      /// Creates the progress form for a background or foreground run and wires its cancel,
      /// interrupt and destroyed events to the base handlers. The maximum position is set after the
      /// task count and styles.
      /// </summary>
      protected override void createProgressForm(int progressMax, int countOfServers, bool IsBackgroundProgress)
      {
         m_ProgressForm = Progress.CreateProgress(IsBackgroundProgress);

         m_ProgressForm.IsToad = true;
         m_ProgressForm.InitializeStyles();
         m_ProgressForm.CountOfTasks = countOfServers;

         m_ProgressForm.CancelClick += new EventHandler(m_ProgressForm_CancelClick);
         m_ProgressForm.InterruptClick += new EventHandler(m_ProgressForm_InterruptClick);
         m_ProgressForm.HandleDestroyed += new EventHandler(m_ProgressForm_HandleDestroyed);

          m_ProgressForm.MaxPosition = progressMax;
      }
    
      /// <summary>
      /// Zoom and paging commands are enabled only on the scheduler page, and then only when the
      /// base console also allows them.
      /// </summary>
      public override bool ZoomToFullDayEnabled
      {
         get
         {
            return tabRight.SelectedPage == m_pageScheduler && base.ZoomToFullDayEnabled;
         }
      }

      public override bool ZoomInEnabled
      {
         get
         {
            return tabRight.SelectedPage == m_pageScheduler && base.ZoomInEnabled;
         }
      }

      public override bool ZoomOutEnabled
      {
         get
         {
            return tabRight.SelectedPage == m_pageScheduler && base.ZoomOutEnabled;
         }
      }

      public override bool PageUpEnabled
      {
         get
         {
            return tabRight.SelectedPage == m_pageScheduler && base.PageUpEnabled;
         }
      }

      /// <summary>
      /// Export is enabled only on the list page.
      /// </summary>
      public bool ExportToExcelEnabled
      {
         get
         {
            return tabRight.SelectedPage == m_pageList;
         }
      }
      public override bool PageDownEnabled
      {
         get
         {
            return tabRight.SelectedPage == m_pageScheduler && base.PageDownEnabled;
         }
      }

      /// <summary>
      /// View buttons belong to the scheduler page only.
      /// </summary>
      public bool ViewButtonsEnabled
      {
         get
         {
            return tabRight.SelectedPage == m_pageScheduler;
         }
      }

      /// <summary>
      /// Refresh is enabled when the active side's tree has at least one checked server. The counts
      /// are kept by the check handlers.
      /// </summary>
      public override bool RefreshEnabled
      {
         get
         {
            if (xtraTabControl1.SelectedTabPage == SQLJobs)
            {
               if(sqlServersDer1.SelectedNodesCount > 0) 
                  return true;
               else
                  return false;
            }
            else
            {
             if(winServersTree.SelectedNodesCount > 0 )
               return true;
             else
               return false;
            }

         }

      }

      /// <summary>
      /// Finds the server by its title in the SQL folder and opens the create-job editor through
      /// AddJob.
      /// </summary>
      private void sqlServersTree_CreateNewJob(object sender, string sServerName)
      {
          AddJob(sqlServersDer1.Folders.Servers.GetByTitle(sServerName).Server);
      }

       /// <summary>
       /// Copies the event's servers into an array before the batch check or uncheck.
       /// </summary>
       private void sqlServersTree_SelectedFolderEvent(object sender, CheckFolderEventArgs e)
       {
           JMServer[] tmpServ = new JMServer[e.Servers.Count];
           e.Servers.CopyTo(tmpServ);
           CheckOrUncheckServer(tmpServ, e);
       }

      /// <summary>
      /// The Windows tree's servers are indexed by name, and the new task is created by the task
      /// console.
      /// </summary>
      private void winServersTree_CreateNewJob(object sender, string sServerName)
       {
           consoleTasks.AddJob(winServersTree.Servers[sServerName].Server);
       }

    #region IDBObjectEventSink Members
    #region IDBObjectEventSink Members

      /// <summary>
      /// Handles only JOB objects on a server known to m_sqlFolder. The cached job is removed and
      /// reloaded from the server, then the scheduler and the job grid are redrawn.
      /// </summary>
      public void DBObjectAlterNotification(object sender, DBObjectEventArgs args)
    {
      if(args.Trl.Parser.Type != "JOB")
        return;

      JMServer server = m_sqlFolder.Servers.GetByTitle(args.Trl.Connection.Name);
      if(server == null) return;

      IJob job = server.Server.Jobs[args.Trl.Name];
      server.Server.Jobs.Remove(job);
      server.Server.FillJobFromServer(args.Trl.Name);
      
      m_schedulerDetails.ShowVisiblePeriod();

      // BeginUpdate and EndUpdate wrap the refresh into a single repaint.
      m_serverJobs.GridControl.BeginUpdate();
      m_serverJobs.GridControl.RefreshDataSource();
      m_serverJobs.GridControl.Refresh();
      m_serverJobs.GridControl.EndUpdate();
    }

    /// <summary>
    /// Refreshes an already cached job in place. Otherwise the new job is fetched from the server.
    /// </summary>
    public void DBObjectCreateNotification(object sender, DBObjectEventArgs args)
    {
      if(args.Trl.Parser.Type != "JOB")
        return;

      JMServer server = m_sqlFolder.Servers.GetByTitle(args.Trl.Connection.Name);
      if(server == null) return;

      if (server.Server.Jobs[args.Trl.Name] != null)
      {
        server.Server.Jobs[args.Trl.Name].FillFromServer();
      }
      else
      {
        server.Server.FillJobFromServer(args.Trl.Name);
      }

      m_schedulerDetails.ShowVisiblePeriod();

      m_serverJobs.RefreshJobList();
    }

    /// <summary>
    /// Removes the first cached job with the dropped name. The loop breaks right after Remove
    /// because the enumerator cannot continue over a modified collection.
    /// </summary>
    public void DBObjectDropNotification(object sender, DBObjectEventArgs args)
    {
      if(args.Trl.Parser.Type != "JOB")
        return;
      
      JMServer server = m_sqlFolder.Servers.GetByTitle(args.Trl.Connection.Name);
      if(server == null) return;

      foreach(IJob job in server.Server.Jobs)
      {
        if(job.Name == args.Trl.Name)
        {
          server.Server.Jobs.Remove(job);
          break;
        }
      }
      
      m_schedulerDetails.ShowVisiblePeriod();

      m_serverJobs.RefreshJobList();
    }
    #endregion

    #endregion


      #region ISettingsEventSink Members

      /// <summary>
      /// No settings paths are listened to.
      /// </summary>
      public object[] GetListenPaths()
      {
         return new object[] { };
      }
      /// <summary>
      /// Restores the default options, reapplies the grid settings and tells listeners that the
      /// options changed.
      /// </summary>
      void ISettingsEventSink.RevertSettings(object sender, EventArgs args)
      {
         Quest.JobManagement.UI.Options.Instance.LoadDefault();
         setGridProperties();
         Quest.JobManagement.UI.Options.RaiseOptionsChangedNotify(this, new EventArgs());
      }

      /// <summary>
      /// Grids are reapplied and listeners notified only when the options report a change.
      /// </summary>
      void ISettingsEventSink.SettingsChanged(object sender, EventArgs args)
      {
         if (Quest.JobManagement.UI.Options.Instance.IsChanged)
         {
            setGridProperties();
           
            Quest.JobManagement.UI.Options.RaiseOptionsChangedNotify(this, new EventArgs());
         }
      }

      #endregion

      #region IDisposable Members

      /// <summary>
      /// Unsubscribes from the notification manager. Any exception there is ignored, so the
      /// components and the base control are still disposed.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         try
         {
            NotificationManager.RemoveSubscriber(this);
         }
         catch
         {

         }
        if(disposing && (components != null))
        {
          components.Dispose();
        }
        base.Dispose(disposing);
      }
      #endregion

    #region Component Designer generated code
    #region Component Designer generated code

    /// <summary>
    /// Designer container. Dispose frees it.
    /// </summary>
    private System.ComponentModel.IContainer components;
    protected DevExpress.XtraEditors.SplitContainerControl splitContainer1;
    protected TabCtrl tabRight;
    protected DevExpress.XtraEditors.PanelControl panelTree;
    protected DevExpress.XtraNavBar.NavBarControl navBarControl1;
    protected DevExpress.XtraNavBar.NavBarGroup navBarGroupSql;
    protected DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainerSql;
    protected DevExpress.XtraNavBar.NavBarGroup navBarGroupWin;
    protected DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainerWin;
    protected System.Windows.Forms.Panel pnlLeftTree;
    protected System.Windows.Forms.ImageList smallImages;
    protected System.Windows.Forms.ImageList largeImages;
    protected DevExpress.XtraTab.XtraTabControl xtraTabControl1;
    protected DevExpress.XtraTab.XtraTabPage SQLJobs;
    protected DevExpress.XtraTab.XtraTabPage WINTasks;
    private DevExpress.XtraEditors.SplitContainerControl splitContainerSQL;
    protected DevExpress.XtraEditors.PanelControl pnlCalendar;
    private DevExpress.XtraEditors.SplitContainerControl splitContainerWIN;
    public Quest.JobManagement.UI.Console.SQLServersDer sqlServersDer1;
    protected System.Windows.Forms.LinkLabel linkLabel1;
    public ToadWinServersTree winServersTree;
    protected DevExpress.XtraEditors.LabelControl lnkAddServer;

    /// <summary>
    /// Builds the layout. The left panel of splitContainer1 holds the tab control and the nav bar,
    /// and the right panel holds tabRight. Each tab page holds a vertical splitter whose top panel
    /// has a server tree and whose bottom panel receives pnlCalendar. The inherited
    /// m_FocusedScheduler, m_monthCalendar and m_serverJobs must already exist because their
    /// appearance is set here.
    /// </summary>
    private void InitializeComponent()
    {
          this.components = new System.ComponentModel.Container();
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConcoleToad));
          this.splitContainer1 = new DevExpress.XtraEditors.SplitContainerControl();
          this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
          this.SQLJobs = new DevExpress.XtraTab.XtraTabPage();
          this.splitContainerSQL = new DevExpress.XtraEditors.SplitContainerControl();
          this.sqlServersDer1 = new Quest.JobManagement.UI.Console.SQLServersDer();
          this.pnlCalendar = new DevExpress.XtraEditors.PanelControl();
          this.WINTasks = new DevExpress.XtraTab.XtraTabPage();
          this.splitContainerWIN = new DevExpress.XtraEditors.SplitContainerControl();
          this.lnkAddServer = new DevExpress.XtraEditors.LabelControl();
          this.winServersTree = new Quest.JobManagement.UI.Plugin.ToadWinServersTree();
          this.linkLabel1 = new System.Windows.Forms.LinkLabel();
          this.panelTree = new DevExpress.XtraEditors.PanelControl();
          this.navBarControl1 = new DevExpress.XtraNavBar.NavBarControl();
          this.navBarGroupSql = new DevExpress.XtraNavBar.NavBarGroup();
          this.navBarGroupControlContainerSql = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
          this.pnlLeftTree = new System.Windows.Forms.Panel();
          this.navBarGroupControlContainerWin = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
          this.navBarGroupWin = new DevExpress.XtraNavBar.NavBarGroup();
          this.largeImages = new System.Windows.Forms.ImageList(this.components);
          this.smallImages = new System.Windows.Forms.ImageList(this.components);
          this.tabRight = new Quest.JobManagement.UI.Plugin.TabCtrl();
          ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
          this.splitContainer1.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
          this.xtraTabControl1.SuspendLayout();
          this.SQLJobs.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.splitContainerSQL)).BeginInit();
          this.splitContainerSQL.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.pnlCalendar)).BeginInit();
          this.WINTasks.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.splitContainerWIN)).BeginInit();
          this.splitContainerWIN.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.panelTree)).BeginInit();
          this.panelTree.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.navBarControl1)).BeginInit();
          this.navBarControl1.SuspendLayout();
          this.navBarGroupControlContainerSql.SuspendLayout();
          this.SuspendLayout();
          // 
          // m_FocusedScheduler
          // 
          this.m_FocusedScheduler.Appearance.BackColor = System.Drawing.SystemColors.Control;
          this.m_FocusedScheduler.Appearance.Options.UseBackColor = true;
          // 
          // m_monthCalendar
          // 
          this.m_monthCalendar.Appearance.BackColor = System.Drawing.Color.White;
          this.m_monthCalendar.Appearance.Options.UseBackColor = true;
          // 
          // m_serverJobs
          // 
          this.m_serverJobs.Appearance.BackColor = System.Drawing.SystemColors.Control;
          this.m_serverJobs.Appearance.Options.UseBackColor = true;
          // 
          // splitContainer1
          // 
          resources.ApplyResources(this.splitContainer1, "splitContainer1");
          this.splitContainer1.Name = "splitContainer1";
          // 
          // splitContainer1.Panel1
          // 
          this.splitContainer1.Panel1.Controls.Add(this.xtraTabControl1);
          this.splitContainer1.Panel1.Controls.Add(this.panelTree);
          // 
          // splitContainer1.Panel2
          // 
          this.splitContainer1.Panel2.Controls.Add(this.tabRight);
          this.splitContainer1.SplitterPosition = 293;
          // 
          // xtraTabControl1
          // 
          resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
          this.xtraTabControl1.Name = "xtraTabControl1";
          this.xtraTabControl1.SelectedTabPage = this.SQLJobs;
          this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.SQLJobs,
            this.WINTasks});
          // 
          // SQLJobs
          // 
          this.SQLJobs.Controls.Add(this.splitContainerSQL);
          this.SQLJobs.Name = "SQLJobs";
          resources.ApplyResources(this.SQLJobs, "SQLJobs");
          // 
          // splitContainerSQL
          // 
          resources.ApplyResources(this.splitContainerSQL, "splitContainerSQL");
          this.splitContainerSQL.Horizontal = false;
          this.splitContainerSQL.Name = "splitContainerSQL";
          // 
          // splitContainerSQL.Panel1
          // 
          this.splitContainerSQL.Panel1.Controls.Add(this.sqlServersDer1);
          // 
          // splitContainerSQL.Panel2
          // 
          this.splitContainerSQL.Panel2.Controls.Add(this.pnlCalendar);
          this.splitContainerSQL.SplitterPosition = 224;
          // 
          // sqlServersDer1
          // 
          this.sqlServersDer1.Appearance.BackColor = System.Drawing.Color.White;
          this.sqlServersDer1.Appearance.Options.UseBackColor = true;
          resources.ApplyResources(this.sqlServersDer1, "sqlServersDer1");
          this.sqlServersDer1.Folders = null;
          this.sqlServersDer1.Name = "sqlServersDer1";
          this.sqlServersDer1.Servers = null;
          // 
          // pnlCalendar
          // 
          this.pnlCalendar.Appearance.BackColor = System.Drawing.Color.White;
          this.pnlCalendar.Appearance.Options.UseBackColor = true;
          resources.ApplyResources(this.pnlCalendar, "pnlCalendar");
          this.pnlCalendar.Name = "pnlCalendar";
          // 
          // WINTasks
          // 
          this.WINTasks.Controls.Add(this.splitContainerWIN);
          this.WINTasks.Name = "WINTasks";
          resources.ApplyResources(this.WINTasks, "WINTasks");
          // 
          // splitContainerWIN
          // 
          resources.ApplyResources(this.splitContainerWIN, "splitContainerWIN");
          this.splitContainerWIN.Horizontal = false;
          this.splitContainerWIN.Name = "splitContainerWIN";
          // 
          // splitContainerWIN.Panel1
          // 
          this.splitContainerWIN.Panel1.Controls.Add(this.lnkAddServer);
          this.splitContainerWIN.Panel1.Controls.Add(this.winServersTree);
          this.splitContainerWIN.Panel1.Controls.Add(this.linkLabel1);
          this.splitContainerWIN.SplitterPosition = 261;
          // 
          // lnkAddServer
          // 
          resources.ApplyResources(this.lnkAddServer, "lnkAddServer");
          this.lnkAddServer.Cursor = System.Windows.Forms.Cursors.Hand;
          this.lnkAddServer.Name = "lnkAddServer";
          this.lnkAddServer.Click += new System.EventHandler(this.lnkAddServer_Click);
          // 
          // winServersTree
          // 
          this.winServersTree.Appearance.BackColor = System.Drawing.Color.White;
          this.winServersTree.Appearance.Options.UseBackColor = true;
          resources.ApplyResources(this.winServersTree, "winServersTree");
          this.winServersTree.Name = "winServersTree";
          this.winServersTree.Servers = null;
          // 
          // linkLabel1
          // 
          resources.ApplyResources(this.linkLabel1, "linkLabel1");
          this.linkLabel1.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
          this.linkLabel1.Name = "linkLabel1";
          this.linkLabel1.TabStop = true;
          // 
          // panelTree
          // 
          this.panelTree.Controls.Add(this.navBarControl1);
          resources.ApplyResources(this.panelTree, "panelTree");
          this.panelTree.Name = "panelTree";
          // 
          // navBarControl1
          // 
          this.navBarControl1.ActiveGroup = this.navBarGroupSql;
          this.navBarControl1.ContentButtonHint = null;
          this.navBarControl1.Controls.Add(this.navBarGroupControlContainerSql);
          this.navBarControl1.Controls.Add(this.navBarGroupControlContainerWin);
          this.navBarControl1.ExplorerBarGroupInterval = 10;
          this.navBarControl1.ExplorerBarGroupOuterIndent = 10;
          this.navBarControl1.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
            this.navBarGroupSql,
            this.navBarGroupWin});
          this.navBarControl1.LargeImages = this.largeImages;
          resources.ApplyResources(this.navBarControl1, "navBarControl1");
          this.navBarControl1.Name = "navBarControl1";
          this.navBarControl1.OptionsNavPane.ExpandedWidth = 179;
          this.navBarControl1.OptionsNavPane.ShowExpandButton = false;
          this.navBarControl1.PaintStyleKind = DevExpress.XtraNavBar.NavBarViewKind.NavigationPane;
          this.navBarControl1.SmallImages = this.smallImages;
          this.navBarControl1.View = new DevExpress.XtraNavBar.ViewInfo.NavigationPaneViewInfoRegistrator();
          this.navBarControl1.ActiveGroupChanged += new DevExpress.XtraNavBar.NavBarGroupEventHandler(this.navBarControl1_ActiveGroupChanged);
          // 
          // navBarGroupSql
          // 
          resources.ApplyResources(this.navBarGroupSql, "navBarGroupSql");
          this.navBarGroupSql.ControlContainer = this.navBarGroupControlContainerSql;
          this.navBarGroupSql.Expanded = true;
          this.navBarGroupSql.GroupClientHeight = 80;
          this.navBarGroupSql.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
          this.navBarGroupSql.Name = "navBarGroupSql";
          // 
          // navBarGroupControlContainerSql
          // 
          this.navBarGroupControlContainerSql.Controls.Add(this.pnlLeftTree);
          this.navBarGroupControlContainerSql.Name = "navBarGroupControlContainerSql";
          resources.ApplyResources(this.navBarGroupControlContainerSql, "navBarGroupControlContainerSql");
          // 
          // pnlLeftTree
          // 
          resources.ApplyResources(this.pnlLeftTree, "pnlLeftTree");
          this.pnlLeftTree.Name = "pnlLeftTree";
          // 
          // navBarGroupControlContainerWin
          // 
          this.navBarGroupControlContainerWin.Name = "navBarGroupControlContainerWin";
          resources.ApplyResources(this.navBarGroupControlContainerWin, "navBarGroupControlContainerWin");
          // 
          // navBarGroupWin
          // 
          resources.ApplyResources(this.navBarGroupWin, "navBarGroupWin");
          this.navBarGroupWin.ControlContainer = this.navBarGroupControlContainerWin;
          this.navBarGroupWin.GroupClientHeight = 80;
          this.navBarGroupWin.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
          this.navBarGroupWin.Name = "navBarGroupWin";
          // 
          // largeImages
          // 
          this.largeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("largeImages.ImageStream")));
          this.largeImages.TransparentColor = System.Drawing.Color.Transparent;
          this.largeImages.Images.SetKeyName(0, "job_management_24.png");
          this.largeImages.Images.SetKeyName(1, "win_tasks_24.png");
          // 
          // smallImages
          // 
          this.smallImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImages.ImageStream")));
          this.smallImages.TransparentColor = System.Drawing.Color.Transparent;
          this.smallImages.Images.SetKeyName(0, "job_management_24.png");
          this.smallImages.Images.SetKeyName(1, "win_tasks_24.png");
          // 
          // tabRight
          // 
          resources.ApplyResources(this.tabRight, "tabRight");
          this.tabRight.Name = "tabRight";
          // 
          // ConcoleToad
          // 
          resources.ApplyResources(this, "$this");
          this.Controls.Add(this.splitContainer1);
          this.Name = "ConcoleToad";
          this.ParentChanged += new System.EventHandler(this.ConcoleToad_ParentChanged);
          ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
          this.splitContainer1.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
          this.xtraTabControl1.ResumeLayout(false);
          this.SQLJobs.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this.splitContainerSQL)).EndInit();
          this.splitContainerSQL.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this.pnlCalendar)).EndInit();
          this.WINTasks.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this.splitContainerWIN)).EndInit();
          this.splitContainerWIN.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this.panelTree)).EndInit();
          this.panelTree.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this.navBarControl1)).EndInit();
          this.navBarControl1.ResumeLayout(false);
          this.navBarGroupControlContainerSql.ResumeLayout(false);
          this.ResumeLayout(false);

    }
    #endregion
    #endregion

      /// <summary>
      /// Asks for confirmation before deleting jobs. At least one job is required, since the first
      /// job supplies the server in the caption. One job is named, and several jobs get a general
      /// question.
      /// </summary>
      protected override System.Windows.Forms.DialogResult MessageQuestion(IJobCol jobs)
      {
         if (jobs.Count == 1)
             return Quest.Toad.Plugin.ConfirmationForm.Show(ConfirmationButtons.YesNo
                 , string.Format("Drop Objects - {0}", jobs[0].Server.Title)
                 , string.Format("Are you sure you want to delete task '{0}' from server [{1}] ?", jobs[0].Name,jobs[0].Server.Name));
         else
             return Quest.Toad.Plugin.ConfirmationForm.Show(ConfirmationButtons.YesNo
             , string.Format("Drop Objects - [{0}]", jobs[0].Server.Title)
             , "Are you sure you want to delete selected tasks?");
      }

      /// <summary>
      /// Ignores stringformat and uses its own text. param must supply at least two values: the
      /// schedule name first, then the job name.
      /// </summary>
      protected override System.Windows.Forms.DialogResult MessageQuestion(string stringformat, params string[] param)
      {
         return Quest.Toad.Plugin.ConfirmationForm.Show(ConfirmationButtons.YesNo,
            string.Format("Drop Objects"),
            string.Format("Are you sure you want to delete scheduler '{0}' for job '{1}'",param));
      }

      /// <summary>
      /// Opens the job editor on one schedule. The job TRL carries the job ID and name, and the
      /// schedule TRL carries the schedule ID and name. Both are built on the connection from the
      /// server's Tag, and nothing is sent when there is no connection or no action handler.
      /// CreateConnectionDocumentsEnabled is switched off during the call and restored to its
      /// earlier value afterwards.
      /// </summary>
      public override void ChangeJob(IJob job, int scheduleId)
      {
          List<PluginAssembly> assemblies = new List<PluginAssembly>();
          assemblies.Add(PluginAssembly.GetPlugin("Plugins\\SqlServer\\ToadSqlServer.dll", String.Empty));
          ActionEntry action = new ActionEntry(new ActionModule("SqlServer", assemblies),
            "AlterJob", "Quest.Toad.SqlServer.Doe.Job.JobEditForm.Alter", Guid.Empty);
          action.Signed = true;
          action.SetImageSource("AlterDbObject,Jobs");
          bool opt = Toad.Util.Global.CreateConnectionDocumentsEnabled;
          Toad.Util.Global.CreateConnectionDocumentsEnabled = false;
          
          IConnection con = ConnectionFacade.GetConnection((ConnectMediator)job.Server.Tag, true); 
          if (con != null)
          {
              TrlParser trlSchedule;
              TrlParser trlJob;

              trlSchedule = new TrlParser(con.SchemaTrl);
              trlSchedule.Type = "SCHEDULE";
              trlSchedule.Schema = scheduleId.ToString();
              trlSchedule.DatabaseObject = job.Schedules.GetShedule(scheduleId).Name;

              trlJob = new TrlParser(con.SchemaTrl);
              trlJob.Type = "JOB";
              trlJob.Schema = job.ID;
              trlJob.DatabaseObject = job.Name;

              if (Toad.JobManagement.JobManagementActionHandler.Instance != null)
                  Toad.JobManagement.JobManagementActionHandler.Instance.AlterJobSchedule(action, new ITrl[] { new BaseTrl(trlJob, con) }, new BaseTrl(trlSchedule, con));
          }

          Toad.Util.Global.CreateConnectionDocumentsEnabled = opt;
      }

      /// <summary>
      /// Same pattern as ChangeJob(job, scheduleId), but sends a drop-schedule request. The
      /// schedule TRL also carries an Extra pair of an empty string and the schedule name.
      /// </summary>
      protected override void SchedulerDelete(ISchedule sch)
      {

          List<PluginAssembly> assemblies = new List<PluginAssembly>();
          assemblies.Add(PluginAssembly.GetPlugin("Plugins\\SqlServer\\ToadSqlServer.dll", String.Empty));
          ActionEntry action = new ActionEntry(new ActionModule("SqlServer", assemblies),
            "AlterJob", "Quest.Toad.SqlServer.Doe.Job.JobEditForm.Alter", Guid.Empty);
          action.Signed = true;
          action.SetImageSource("AlterDbObject,Jobs");
          bool opt = Toad.Util.Global.CreateConnectionDocumentsEnabled;
          Toad.Util.Global.CreateConnectionDocumentsEnabled = false;

          IConnection con = ConnectionFacade.GetConnection((ConnectMediator)sch.Job.Server.Tag, true);
          if (con != null)
          {
              TrlParser trlSchedule;
              TrlParser trlJob;

              trlSchedule = new TrlParser(con.SchemaTrl);
              trlSchedule.Type = "SCHEDULE";
              trlSchedule.Schema = sch.ID.ToString();
              trlSchedule.Extra = new string[] { string.Empty, sch.Name };
              trlSchedule.DatabaseObject = sch.Name;

              trlJob = new TrlParser(con.SchemaTrl);
              trlJob.Type = "JOB";
              trlJob.Schema = sch.Job.ID;
              trlJob.DatabaseObject = sch.Job.Name;

              if (Toad.JobManagement.JobManagementActionHandler.Instance != null)
                  Toad.JobManagement.JobManagementActionHandler.Instance.DropJobSchedule(action, new ITrl[] { new BaseTrl(trlJob, con) }, new BaseTrl(trlSchedule, con));
          }

          Toad.Util.Global.CreateConnectionDocumentsEnabled = opt;
      }

      /// <summary>
      /// Opens the alter editor for one job using a TRL with its ID and name. It returns true
      /// whether or not a connection or handler was available.
      /// </summary>
      public override bool ChangeJob(IJob job)
      {
          List<PluginAssembly> assemblies = new List<PluginAssembly>();
          assemblies.Add(PluginAssembly.GetPlugin("Plugins\\SqlServer\\ToadSqlServer.dll", String.Empty));
          ActionEntry action = new ActionEntry( new ActionModule("SqlServer", assemblies),
            "AlterJob", "Quest.Toad.SqlServer.Doe.Job.JobEditForm.Alter", Guid.Empty);
          action.Signed = true;
		  action.SetImageSource("AlterDbObject,Jobs");

         ITrl[] trlJobCol;
         bool opt = Toad.Util.Global.CreateConnectionDocumentsEnabled;
         Toad.Util.Global.CreateConnectionDocumentsEnabled = false;

         IConnection con = ConnectionFacade.GetConnection((ConnectMediator)job.Server.Tag, true);

         if (con != null)
         {
             TrlParser newTrl = new TrlParser(con.SchemaTrl);
             newTrl.Type = "JOB";
             newTrl.DatabaseObject = job.Name;
             newTrl.Schema = job.ID;

             trlJobCol = new ITrl[] { new BaseTrl(newTrl, con) };

             if (Toad.JobManagement.JobManagementActionHandler.Instance != null)
                 Toad.JobManagement.JobManagementActionHandler.Instance.AlterJob(action, trlJobCol);
         }

         Toad.Util.Global.CreateConnectionDocumentsEnabled = opt;

         return true;
      }

      /// <summary>
      /// Sends one drop request for all the jobs. Every TRL is built on the connection of the first
      /// job's server.
      /// </summary>
      public override void DeleteJob(IJobCol jobs)
      {
          
          List<PluginAssembly> assemblies = new List<PluginAssembly>();
          assemblies.Add(PluginAssembly.GetPlugin("Plugins\\SqlServer\\ToadSqlServer.dll", String.Empty));
          ActionEntry action = new ActionEntry(new ActionModule("SqlServer", assemblies),
            "DropJob", "Quest.Toad.SqlServer.ActionHandler.SqlServerDropEditForm2.Alter", Guid.Empty);
          action.Signed = true;
		  action.SetImageSource("DropDbObject,Jobs");

          ITrl[] jobCol; 
          bool opt = Toad.Util.Global.CreateConnectionDocumentsEnabled;
          Toad.Util.Global.CreateConnectionDocumentsEnabled = false;

          IConnection con = ConnectionFacade.GetConnection((ConnectMediator)jobs[0].Server.Tag, true);

          if (con != null)
          {
             jobCol= new ITrl[jobs.Count];
             for (int i = 0; i < jobs.Count; i++)
             {
                 TrlParser newTrl = new TrlParser(con.SchemaTrl);
                 newTrl.Type = "JOB";
                 newTrl.Schema = jobs[i].ID;
                 newTrl.DatabaseObject = jobs[i].Name;

                 jobCol[i] = new BaseTrl(newTrl, con);
             }

             if (Toad.JobManagement.JobManagementActionHandler.Instance != null)
                 Toad.JobManagement.JobManagementActionHandler.Instance.DropJob(action, jobCol);
        }

         Toad.Util.Global.CreateConnectionDocumentsEnabled = opt;
    
      }

      /// <summary>
      /// Opens the create-job editor. The TRL is built from the connection's TypeTrl and carries
      /// only the type JOB, since no job exists yet.
      /// </summary>
      public override bool AddJob(IServer sServer)
      {
          List<PluginAssembly> assemblies = new List<PluginAssembly>();
          assemblies.Add(PluginAssembly.GetPlugin("Plugins\\SqlServer\\ToadSqlServer.dll", String.Empty));
          ActionEntry action = new ActionEntry( new ActionModule("SqlServer", assemblies),
            "CreateJob", "Quest.Toad.SqlServer.Doe.Job.JobEditForm.Create", Guid.Empty);
          action.Signed = true;
		  action.SetImageSource("CreateDbObject,Jobs");

          bool opt = Toad.Util.Global.CreateConnectionDocumentsEnabled;
          Toad.Util.Global.CreateConnectionDocumentsEnabled = false;

          IConnection con = ConnectionFacade.GetConnection((ConnectMediator)sServer.Tag, true);

          if (con != null)
          {
              TrlParser newTrl = new TrlParser(con.TypeTrl);
              newTrl.Type = "JOB";
              ITrl trlJob = new BaseTrl(newTrl, con);

              if (Toad.JobManagement.JobManagementActionHandler.Instance != null)
                  Toad.JobManagement.JobManagementActionHandler.Instance.CreateJob(action, trlJob);
          }

          Toad.Util.Global.CreateConnectionDocumentsEnabled = opt;

          return true;
      }

      /// <summary>
      /// The start time is not used, and the plain AddJob runs.
      /// </summary>
      public override bool AddJob(IServer sServer, DateTime start)
      {
          return AddJob(sServer);
      }

      /// <summary>
      /// Builds one TRL per job on the first job's server connection and sends a single start
      /// request.
      /// </summary>
      public override void StartJob(IJobCol jobs)
      {
          List<PluginAssembly> assemblies = new List<PluginAssembly>();
          assemblies.Add(PluginAssembly.GetPlugin("Plugins\\SqlServer\\ToadSqlServer.dll", String.Empty));
          ActionEntry action = new ActionEntry( new ActionModule("SqlServer", assemblies),
            "StartJob", "Quest.Toad.SqlServer.Doe.Action.ActionEditForm.JobStart", Guid.Empty);
          action.Signed = true;
		  action.SetImageSource("StartJob");

          ITrl[] jobCol; 
          bool opt = Toad.Util.Global.CreateConnectionDocumentsEnabled;
          Toad.Util.Global.CreateConnectionDocumentsEnabled = false;

          IConnection con = ConnectionFacade.GetConnection((ConnectMediator)jobs[0].Server.Tag, true);

          if (con != null)
          {
              jobCol = new ITrl[jobs.Count];
              for (int i = 0; i < jobs.Count; i++)
              {
                 TrlParser newTrl = new TrlParser(con.SchemaTrl);
                 newTrl.Type = "JOB";
                 newTrl.Schema = jobs[i].ID;
                 newTrl.DatabaseObject = jobs[i].Name;
                 jobCol[i] = new BaseTrl(newTrl, con);
              }
              if (Toad.JobManagement.JobManagementActionHandler.Instance != null)
                  Toad.JobManagement.JobManagementActionHandler.Instance.StartJob(action, jobCol);

          }

          Toad.Util.Global.CreateConnectionDocumentsEnabled = opt;
      }


      /// <summary>
      /// Same as StartJob but sends a stop request.
      /// </summary>
      public override void StopJob(IJobCol jobs)
      {

          List<PluginAssembly> assemblies = new List<PluginAssembly>();
          assemblies.Add(PluginAssembly.GetPlugin("Plugins\\SqlServer\\ToadSqlServer.dll", String.Empty));
          ActionEntry action = new ActionEntry(new ActionModule("SqlServer", assemblies),
            "StopJob", "Quest.Toad.SqlServer.Doe.Action.ActionEditForm.JobStop", Guid.Empty);
          action.Signed = true;
		  action.SetImageSource("StopJob");

          ITrl[] jobCol; 
          bool opt = Toad.Util.Global.CreateConnectionDocumentsEnabled;
          Toad.Util.Global.CreateConnectionDocumentsEnabled = false;

          IConnection con = ConnectionFacade.GetConnection((ConnectMediator)jobs[0].Server.Tag, true);

         if (con != null)
         {
             jobCol= new ITrl[jobs.Count];
             for (int i = 0; i < jobs.Count; i++)
             {
                 TrlParser newTrl = new TrlParser(con.SchemaTrl);
                 newTrl.Type = "JOB";
                 newTrl.Schema = jobs[i].ID;
                 newTrl.DatabaseObject = jobs[i].Name;

                 jobCol[i] = new BaseTrl(newTrl, con);
             }

             if (Toad.JobManagement.JobManagementActionHandler.Instance != null)
                 Toad.JobManagement.JobManagementActionHandler.Instance.StopJob(action, jobCol);
         }

         Toad.Util.Global.CreateConnectionDocumentsEnabled = opt;
      }

      /// <summary>
      /// Same TRL building as StartJob. The handler also gets a callback that refreshes the job
      /// list.
      /// </summary>
      public override void EnableJob(IJobCol jobs)
      {
          List<PluginAssembly> assemblies = new List<PluginAssembly>();
          assemblies.Add(PluginAssembly.GetPlugin("Plugins\\SqlServer\\ToadSqlServer.dll", String.Empty));
          ActionEntry action = new ActionEntry(new ActionModule("SqlServer", assemblies),
            "EnableJob", "Quest.Toad.SqlServer.Doe.Action.ActionEditForm.JobEnable", Guid.Empty);
          action.Signed = true;
		  action.SetImageSource("EnableDisableJob");

          bool opt = Toad.Util.Global.CreateConnectionDocumentsEnabled;
          Toad.Util.Global.CreateConnectionDocumentsEnabled = false;

          IConnection con = ConnectionFacade.GetConnection((ConnectMediator)jobs[0].Server.Tag, true);

         if (con != null)
         {
             ITrl[] jobCol = new ITrl[jobs.Count];
             for (int i = 0; i < jobs.Count; i++)
             {
                 TrlParser newTrl = new TrlParser(con.SchemaTrl);
                 newTrl.Type = "JOB";
                 newTrl.Schema = jobs[i].ID;
                 newTrl.DatabaseObject = jobs[i].Name;

                 jobCol[i] = new BaseTrl(newTrl, con);
             }

             if (Toad.JobManagement.JobManagementActionHandler.Instance != null)
                 Toad.JobManagement.JobManagementActionHandler.Instance.JobEnable(action, jobCol, new System.Action(() => m_serverJobs.RefreshJobList()));

         }

         Toad.Util.Global.CreateConnectionDocumentsEnabled = opt;
      }

      /// <summary>
      /// Mirror of EnableJob that sends a disable request.
      /// </summary>
      public override void DisableJob(IJobCol jobs)
      {
          List<PluginAssembly> assemblies = new List<PluginAssembly>();
          assemblies.Add(PluginAssembly.GetPlugin("Plugins\\SqlServer\\ToadSqlServer.dll", String.Empty));
          ActionEntry action = new ActionEntry(new ActionModule("SqlServer", assemblies),
            "DisableJob", "Quest.Toad.SqlServer.Doe.Action.ActionEditForm.JobDisable", Guid.Empty);
          action.Signed = true;
		  action.SetImageSource("Jobs");

          bool opt = Toad.Util.Global.CreateConnectionDocumentsEnabled;
          Toad.Util.Global.CreateConnectionDocumentsEnabled = false;

          IConnection con = ConnectionFacade.GetConnection((ConnectMediator)jobs[0].Server.Tag, true);

         if (con != null)
         {
             ITrl[] jobCol = new ITrl[jobs.Count];
             for (int i = 0; i < jobs.Count; i++)
             {
                 TrlParser newTrl = new TrlParser(con.SchemaTrl);
                 newTrl.Type = "JOB";
                 newTrl.Schema = jobs[i].ID;
                 newTrl.DatabaseObject = jobs[i].Name;

                 jobCol[i] = new BaseTrl(newTrl, con);
             }

             if (Toad.JobManagement.JobManagementActionHandler.Instance != null)
                 Toad.JobManagement.JobManagementActionHandler.Instance.JobDisable(action, jobCol, new System.Action( ()=>m_serverJobs.RefreshJobList()));

         }
         Toad.Util.Global.CreateConnectionDocumentsEnabled = opt;
      }

      /// <summary>
      /// Checks CanCopyTo before copying and shows a message if a job with the same name already
      /// exists on the target. Any exception raised by the copy is shown as a message. The job list
      /// is refreshed afterwards in every case except the early return.
      /// </summary>
      public override void copyJob(IJob job, IServer targetServer)
      {
         string message;
         string caption = string.Format(@"Copy Job - {0} - {1}", job.Name, job.Server.Title);
         message = String.Format(@"Can not copy the job. Job with same name exists on {0}.",
            targetServer.Title);
         if (!job.CanCopyTo(targetServer))
         {
            Toad.Plugin.ConfirmationForm.Show(Toad.Gui.Confirmations.ConfirmationButtons.OK, caption, message);
            return;
         }
         try
         {
            job.CopyJob(targetServer);
         }
         catch (JMException ex)
         {
            if (ex.JMResult == JMResult.JobAlreadyExistInprogress)
               Toad.Plugin.ConfirmationForm.Show(Toad.Gui.Confirmations.ConfirmationButtons.OK, caption, ex.Message);
            else
               Toad.Plugin.ConfirmationForm.Show(Toad.Gui.Confirmations.ConfirmationButtons.OK, caption, ex.Message);
         }
         catch (Exception ex)
         {
            Toad.Plugin.ConfirmationForm.Show(Toad.Gui.Confirmations.ConfirmationButtons.OK, caption, ex.Message);
         }

         m_serverJobs.RefreshJobList();
       
      }
      /// <summary>
      /// Same flow as copyJob, using the same CanCopyTo check before the move.
      /// </summary>
      public override void moveJob(IJob job, IServer targetServer)
      {
         string message;
         string caption = string.Format(@"Move Job - {0} - {1}", job.Name, job.Server.Title);
         message = String.Format(@"Can not move the job. Job with same name exists on {0}.",
            targetServer.Title);
         if (!job.CanCopyTo(targetServer))
         {
            Toad.Plugin.ConfirmationForm.Show(Toad.Gui.Confirmations.ConfirmationButtons.OK, caption, message);
            return;
         }
         try
         {
            job.MoveJob(targetServer);
         }
         catch (JMException ex)
         {
            if (ex.JMResult == JMResult.JobAlreadyExistInprogress)
               Toad.Plugin.ConfirmationForm.Show(Toad.Gui.Confirmations.ConfirmationButtons.OK, caption, ex.Message);
            else
               Toad.Plugin.ConfirmationForm.Show(Toad.Gui.Confirmations.ConfirmationButtons.OK, caption, ex.Message);
         }
         catch (Exception ex)
         {
            Toad.Plugin.ConfirmationForm.Show(Toad.Gui.Confirmations.ConfirmationButtons.OK, caption, ex.Message);
         }

         m_serverJobs.RefreshJobList();

      }
    }
}
