/*
 * Presents scheduled tasks from every server as rows of a DevExpress grid, adding application,
 * working directory and status columns and a rename command to the job list it inherits. fillList
 * and getJobWrapper wrap each job in a TaskWrapper that shares one set of job types, m_TypeJobs,
 * which also chooses the tooltip title. The constructor must build the designer components before
 * the columns and menu are set up, since both use grid and menu items already present. The rename,
 * copy and move handlers ask for a name and credentials in a PasswordForm, call the task, then
 * reload the list; any exception is shown as an error message over the parent form.
 */
using System;
using Quest.JobManagement.UI.Console;


namespace Quest.JobManagement.UI.TaskScheduler
{
    /// <summary>Вспомогательный класс, для заданий в Windows TaskScheduller</summary>
    public class TaskList : ServerJobs
    {
        /// <summary>
        /// Created anew on each initContextMenuItems call; setRenameMenuItem switches its Enabled
        /// state as focus moves and when the menu opens.
        /// </summary>
        DevExpress.XtraBars.BarItem m_tsmiRename;
        System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridColumnContainer;
        private DevExpress.XtraGrid.Views.Grid.GridView viewColumnContainer;
        private DevExpress.XtraGrid.Columns.GridColumn gcAppName;
        private DevExpress.XtraGrid.Columns.GridColumn gcStatus;
        private DevExpress.XtraGrid.Columns.GridColumn gcWorkDir;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        /// <summary>
        /// Read from the Options singleton when the control is built and handed to every
        /// TaskWrapper, so icons and tooltip titles use the same list of job types.
        /// </summary>
        private ITypeJobs<ITypeJobWin> m_TypeJobs = Options.Instance.TypeJobsWinTask;

        /// <summary>Конструктор</summary>
        public TaskList()
        {
            // Must run first: the column and menu setup below work on grid and menu items that
            // already exist.
            InitializeComponent();
            initAdvancedColumns();
            initContextMenuItems();
        }

        private void initContextMenuItems()
        {
            // Clearing both link collections first lets CreateDefaultMenu call this again without
            // doubling the entries.
            cmsActions.LinksPersistInfo.Clear();
            cmsActions.ItemLinks.Clear();
            m_tsmiRename = new DevExpress.XtraBars.BarButtonItem();
            m_tsmiRename.Caption = Quest.JobManagement.UI.Resources.Resource.strRenameJob;
            m_tsmiRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(tsmiRename_Click);


            cmsActions.AddItem(tsmiNewJob);
            cmsActions.AddItem(tsmiCopy);
            cmsActions.AddItem(tsmiMove);
            cmsActions.AddItem(tsmiEditJob);
            cmsActions.AddItem(m_tsmiRename);
            cmsActions.AddItem(tsmiDeleteJob);
            // BeginGroup draws a separator, splitting the menu into edit, enable/disable,
            // start/stop and expand/collapse groups.
            cmsActions.AddItem(tsmiEnableJob).BeginGroup = true;
            cmsActions.AddItem(tsmiDisableJob);
            cmsActions.AddItem(tsmiStartJob).BeginGroup = true;
            cmsActions.AddItem(tsmiStopJob);
            cmsActions.AddItem(expandAllToolStripMenuItem).BeginGroup = true;
            cmsActions.AddItem(collapseAllToolStripMenuItem);

            tsmiNewJob.Caption = Quest.JobManagement.UI.Resources.Resource.strNewTask;
            tsmiEditJob.Caption = Quest.JobManagement.UI.Resources.Resource.strEditTask;
            tsmiDeleteJob.Caption = Quest.JobManagement.UI.Resources.Resource.strDeleteTask;
            tsmiStartJob.Caption = Quest.JobManagement.UI.Resources.Resource.strStartTask;
            tsmiStopJob.Caption = Quest.JobManagement.UI.Resources.Resource.strStopTask;
            tsmiCopy.Caption = Quest.JobManagement.UI.Resources.Resource.strCopyTask;
            tsmiMove.Caption = Quest.JobManagement.UI.Resources.Resource.strMoveTask;
            tsmiEnableJob.Caption = Quest.JobManagement.UI.Resources.Resource.strEnableTask;
            tsmiDisableJob.Caption = Quest.JobManagement.UI.Resources.Resource.strDisableTask;
        }

        /// <summary>
        /// Adds the AppName, WorkDir and Status columns to the inherited view and hides the
        /// created-date column.
        /// </summary>
        private void initAdvancedColumns()
        {
            gcName.Caption = Quest.JobManagement.UI.Resources.Resource.strColCaptionTaskName;

            DevExpress.XtraGrid.Columns.GridColumn gcAppName = new DevExpress.XtraGrid.Columns.GridColumn();
            gcAppName.FieldName = "AppName";
            gcAppName.Caption = Quest.JobManagement.UI.Resources.Resource.strColCaptionAppName;
            gcAppName.OptionsColumn.AllowMove = true;
            m_View.Columns.Add(gcAppName);
            // A VisibleIndex of -1 adds the column to the view but hides it; only Status is given
            // a visible position (1, right after the name).
            gcAppName.VisibleIndex = -1;

            DevExpress.XtraGrid.Columns.GridColumn gcWorkDir = new DevExpress.XtraGrid.Columns.GridColumn();
            gcWorkDir.FieldName = "WorkDir";
            gcWorkDir.Caption = Quest.JobManagement.UI.Resources.Resource.strColCaptionWorkDir;
            gcWorkDir.OptionsColumn.AllowMove = true;
            m_View.Columns.Add(gcWorkDir);
            gcWorkDir.VisibleIndex = -1;

            DevExpress.XtraGrid.Columns.GridColumn gcStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            gcStatus.FieldName = "Status";
            gcStatus.Caption = Quest.JobManagement.UI.Resources.Resource.strColCaptionStatus;
            gcStatus.OptionsColumn.AllowMove = true;
            m_View.Columns.Add(gcStatus);
            gcStatus.VisibleIndex = 1;

            // Assign copies the name column's options onto each added column, replacing the
            // AllowMove values set above, so all of them act like the name column.
            gcAppName.OptionsColumn.Assign(gcName.OptionsColumn);
            gcWorkDir.OptionsColumn.Assign(gcName.OptionsColumn);
            gcStatus.OptionsColumn.Assign(gcName.OptionsColumn);

            gcCreated.VisibleIndex = -1;
            gcCreated.OptionsColumn.AllowMove = false;

            // Keeps the rename item in step with the focused row; the menu opening calls the same
            // check.
            m_View.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(m_View_FocusedRowChanged);
        }

        private void setRenameMenuItem()
        {
            TaskWrapper tw = getRow(m_View.FocusedRowHandle);
            if (tw == null)
                return;

            // Enabled only when exactly one row is selected and its task is not running. If no row
            // has focus, tw is null and the item keeps its previous state.
            m_tsmiRename.Enabled = (m_View.GetSelectedRows().Length == 1 && !tw.Task.IsExecution) ? true : false;
        }

        protected TaskWrapper getRow(int handle)
        {
            // Rows are TaskWrapper objects made by fillList, so the cast holds for data rows; an
            // invalid handle gives null.
            return (TaskWrapper)m_View.GetRow(handle);
        }

        protected override JobWrapperBase getJobWrapper(Quest.JobManagement.IJob job)
        {
            return new TaskWrapper(job as ISTJob, m_TypeJobs);
        }

        /// <summary>
        /// Rebuilds the list from scratch, flattening every server's jobs in server order; with no
        /// servers the list ends up empty.
        /// </summary>
        protected override void fillList(Quest.JobManagement.IServerCol servers)
        {
            m_JobList.Clear();
            foreach (Quest.JobManagement.IServer s in servers)
            {
                foreach (Quest.JobManagement.IJob j in s.Jobs)
                {
                    TaskWrapper tw = new TaskWrapper(j as ISTJob, m_TypeJobs);
                    m_JobList.Add(tw);
                }
            }
        }



        /// <summary>
        /// Sets the rename item's state before the base menu logic in OnShowMenu runs.
        /// </summary>
        protected override void cmsActions_Opening(object sender, EventArgs e)
        {
            base.cmsActions_Opening(sender, e);
            setRenameMenuItem();
            base.OnShowMenu();
        }

        /// <summary>
        /// Left empty so calls that dispatch to this override do nothing; cmsActions_Opening calls
        /// the base version directly, after the rename item is updated.
        /// </summary>
        protected override void OnShowMenu()
        {
        }


        protected override void CreateDefaultMenu()
        {
            initContextMenuItems();
        }

        protected override void SetKeys(Quest.JobManagement.UI.Console.JMMenu.Menu mnu)
        {
            // Binds the rename shortcut before the base class binds the shared keys.
            mnu.SetKey(m_tsmiRename, KeyLvMenu.Rename);
            base.SetKeys(mnu);
        }
        protected override void SetDefaultTooltip(Quest.JobManagement.IJob job,
            ref string tooltip, ref string title)
        {
            // The first job type whose Filter occurs anywhere in the job name wins: with a filter
            // "Backup", a job "Backup_Daily" gives IndexOf 0 and matches. If none match, title and
            // tooltip keep the values passed in.
            foreach (ITypeJobWin t in m_TypeJobs)
            {
                if (job.Name.IndexOf(t.Filter) != -1)
                {
                    title = t.Title;
                    tooltip = String.Format(Resources.Resource.tooltip, job.Name, job.Description);
                    break;
                }
            }
        }


        private void tsmiRename_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Acts on the focused row, not on every selected row.
                ISTJob j = getRow(m_View.FocusedRowHandle).Task;
                Quest.JobManagement.UI.Controls.PasswordForm frm = new Quest.JobManagement.UI.Controls.PasswordForm(
                    Quest.JobManagement.UI.Resources.Resource.strRename, j.Name, j.Owner);

                if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // The list is reloaded only after the rename succeeds; if it throws, the catch
                    // below shows the message and the grid is left as it was.
                    j.RenameJob(frm.TaskName, frm.RunAs, frm.Password);
                    RefreshJobList();
                }
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, ParentForm);
            }
        }

        private void m_View_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            setRenameMenuItem();
        }

        protected override void tsiCopyJob_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                ISTJob j = getRow(m_View.FocusedRowHandle).Task;
                Quest.JobManagement.UI.Controls.PasswordForm frm = new Quest.JobManagement.UI.Controls.PasswordForm(
                    Quest.JobManagement.UI.Resources.Resource.strCopy, j.Name, j.Owner, true);

                if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // The clicked menu item's Tag holds the key of the target server in
                    // m_iscServers.
                    j.CopyJob(m_iscServers[e.Item.Tag.ToString()], frm.RunAs, frm.Password);
                    RefreshJobList();
                }
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, ParentForm);
            }
        }

        protected override void tsiMoveJob_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                ISTJob j = getRow(m_View.FocusedRowHandle).Task;
                Quest.JobManagement.UI.Controls.PasswordForm frm = new Quest.JobManagement.UI.Controls.PasswordForm(
                    Quest.JobManagement.UI.Resources.Resource.strMove, j.Name, j.Owner, true);

                if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // Uses the same server key in the Tag as copying; the list is reloaded
                    // afterwards so the moved task appears under its new server.
                    j.MoveJob(m_iscServers[e.Item.Tag.ToString()], frm.RunAs, frm.Password);
                    RefreshJobList();
                }
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, ParentForm);
            }
        }



        protected override void toolTip_GetActiveObjectInfo(object sender,
            DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Tooltips are shown only for name cells of this grid; every other position returns
            // without setting e.Info, so no tooltip appears.
            if (e.SelectedControl != m_Grid)
                return;
            DevExpress.XtraGrid.Views.Grid.GridView tlv;
            tlv = m_Grid.GetViewAt(e.ControlMousePosition) as DevExpress.XtraGrid.Views.Grid.GridView;
            if (tlv == null)
                return;
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hi = tlv.CalcHitInfo(e.ControlMousePosition);
            if (hi.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowCell && hi.Column == gcName)
            {


                IJob j = getRow(hi.RowHandle).Job;
                ISTJob ssj = j as ISTJob;

                string tooltip = ssj.Name;
                string title = "";
                // Only the title from SetDefaultTooltip is kept; the text it sets is replaced by
                // the detailed one built below.
                SetDefaultTooltip(j as IJob, ref tooltip, ref title);

                tooltip = String.Format("Task name: {0};" + Environment.NewLine +
                    "Description: {1};" + Environment.NewLine +
                    "Application: {2};" + Environment.NewLine +
                    "Exit Code: {3}" + Environment.NewLine,
                    ssj.Name, ssj.Description, ssj.AppName, ssj.ExitCode);

                // The id joins hit type and row handle, e.g. "RowCell" + "5" gives "RowCell5", so
                // the tooltip controller treats each row as a separate object and updates the text
                // when the mouse moves to another row.
                Object id = hi.HitTest.ToString() + hi.RowHandle.ToString();
                e.Info = new DevExpress.Utils.ToolTipControlInfo(id, tooltip, title);
                return;
            }
        }

        /// <summary>
        /// Disposes the designer container, if any, before the base class releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds a separate grid with its own view and four read-only columns, loads the image
        /// list from resources and reorders the child controls so gridColumnContainer ends at index
        /// 0; layout is suspended while this runs.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Quest.JobManagement.UI.TaskScheduler.TaskList));
            this.gridColumnContainer = new DevExpress.XtraGrid.GridControl();
            this.viewColumnContainer = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcAppName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcWorkDir = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridColumnContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewColumnContainer)).BeginInit();
            this.SuspendLayout();
            // imageList1
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "ok.ico");
            this.imageList1.Images.SetKeyName(5, "error.ico");
            this.imageList1.Images.SetKeyName(6, "run.ico");
            this.imageList1.Images.SetKeyName(7, "empty.ico");
            // gridColumnContainer
            this.gridColumnContainer.EmbeddedNavigator.Name = "";
            resources.ApplyResources(this.gridColumnContainer, "gridColumnContainer");
            this.gridColumnContainer.MainView = this.viewColumnContainer;
            this.gridColumnContainer.Name = "gridColumnContainer";
            this.gridColumnContainer.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewColumnContainer});
            // viewColumnContainer
            this.viewColumnContainer.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcAppName,
            this.gcStatus,
            this.gcWorkDir,
            this.gridColumn4});
            this.viewColumnContainer.GridControl = this.gridColumnContainer;
            this.viewColumnContainer.Name = "viewColumnContainer";
            // gcAppName
            resources.ApplyResources(this.gcAppName, "gcAppName");
            this.gcAppName.FieldName = "AppName";
            this.gcAppName.Name = "gcAppName";
            this.gcAppName.OptionsColumn.AllowEdit = false;
            this.gcAppName.OptionsColumn.AllowIncrementalSearch = false;
            this.gcAppName.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.True;
            this.gcAppName.OptionsColumn.AllowMove = false;
            this.gcAppName.OptionsColumn.ReadOnly = true;
            // gcStatus
            resources.ApplyResources(this.gcStatus, "gcStatus");
            this.gcStatus.FieldName = "Status";
            this.gcStatus.Name = "gcStatus";
            this.gcStatus.OptionsColumn.AllowEdit = false;
            this.gcStatus.OptionsColumn.AllowIncrementalSearch = false;
            this.gcStatus.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.True;
            this.gcStatus.OptionsColumn.AllowMove = false;
            this.gcStatus.OptionsColumn.ReadOnly = true;
            // gcWorkDir
            resources.ApplyResources(this.gcWorkDir, "gcWorkDir");
            this.gcWorkDir.FieldName = "WorkDir";
            this.gcWorkDir.Name = "gcWorkDir";
            this.gcWorkDir.OptionsColumn.AllowEdit = false;
            this.gcWorkDir.OptionsColumn.AllowIncrementalSearch = false;
            this.gcWorkDir.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.True;
            this.gcWorkDir.OptionsColumn.AllowMove = false;
            this.gcWorkDir.OptionsColumn.ReadOnly = true;
            // gridColumn4
            resources.ApplyResources(this.gridColumn4, "gridColumn4");
            this.gridColumn4.Name = "gridColumn4";
            // TaskList
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridColumnContainer);
            this.Name = "TaskList";
            this.Controls.SetChildIndex(this.pnlBot, 0);
            this.Controls.SetChildIndex(this.m_splitter, 0);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.gridColumnContainer, 0);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridColumnContainer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewColumnContainer)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
