/*
 * Shows a job's step history as a read-only tree list. The caller sets StepHist and then calls
 * RefreshHistoryList, which wraps each IStepHistory in a StepHistoryWrapper and nests step rows
 * under the preceding group row. It then either rebinds or refreshes the tree. Double-clicking a
 * row opens a HistoryPropertyFrm whose up and down buttons move the tree's focus and return the
 * newly focused row. The Show History button raises OnDemand, and StepHistoryWrapper maps run
 * status to an image index and a result text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.JobManagement.UI.Resources;
using Quest.JobManagement.UI.Console.PropertyForm.Dialogs;
using Quest.JobManagement.UI.Console.PropertyForm.Wrappers;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors.Repository;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;

namespace Quest.JobManagement.UI.Console.Steps
{
    public class StepHistory : BaseCtrlDevExp
    {
        /// <summary>
        /// Source records set through StepHist; they must be non-null before fillList runs, since
        /// it iterates them directly.
        /// </summary>
        protected List<IStepHistory> m_StepHistory;
        private System.ComponentModel.IContainer components;

        protected System.Windows.Forms.ImageList imageList1;
        protected History.CustomDETreeList m_treeList;
        protected DevExpress.XtraTreeList.Columns.TreeListColumn stStatus;
        protected DevExpress.XtraTreeList.Columns.TreeListColumn stStepName;
        protected DevExpress.XtraTreeList.Columns.TreeListColumn stRun;
        protected DevExpress.XtraTreeList.Columns.TreeListColumn stResult;
        protected DevExpress.XtraTreeList.Columns.TreeListColumn stNotified;
        protected DevExpress.XtraTreeList.Columns.TreeListColumn stDuration;
        protected DevExpress.XtraEditors.LabelControl lblInfo;
        private SimpleButton btnHistory;
        public event EventHandler OnDemand;
        /// <summary>
        /// Bound data source, holding StepHistoryWrapper items in the same order as m_StepHistory.
        /// </summary>
        protected ArrayList m_StepHistoryList = new ArrayList();

        public StepHistory()
		{
			InitializeComponent();

            // The tree is bound to the list while it is still empty; RefreshHistoryList rebinds it
            // once the list has rows.
            m_treeList.DataSource = m_StepHistoryList;

            stRun.ColumnEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		}

        public bool UseDisabledStatePainter
        {
            get { return m_treeList.UseDisabledStatePainter; }
            set { m_treeList.UseDisabledStatePainter = value; }
        }

        public override DevExpress.LookAndFeel.UserLookAndFeel Style
        {
            set
            {
                // Applies the chosen look and feel to both the tree list and the button.
                SetStyle(m_treeList.LookAndFeel, value);
                SetStyle(btnHistory.LookAndFeel, value);
            }
        }
        
        public List<IStepHistory> StepHist
        {
            get { return m_StepHistory; }
            set { m_StepHistory = value; }
        }

        public TreeList TreeList
        {
            get { return m_treeList; }
        }

        public String Info
        {
            set
            {
                lblInfo.Text = value;
            }
        }

        /// <summary>
        /// Enables or disables the Show History button, which raises OnDemand.
        /// </summary>
        public bool IsOnDemand
        {
            set
            {
                btnHistory.Enabled = value;
            }
        }

        public void RefreshHistoryList()
        {
            // An empty list means this is the first load or follows a Clear, which also unbound
            // the tree. In that case the data source is reattached and the columns are fitted;
            // otherwise the existing binding is only refreshed.
            bool changedSource = m_StepHistoryList.Count == 0;

            this.fillList();

            if (changedSource)
            {
                m_treeList.DataSource = null;
                m_treeList.DataSource = m_StepHistoryList;
                m_treeList.BestFitColumns();
            }
            else
            {
                m_treeList.RefreshDataSource();
            }

            m_treeList.Refresh();
        }

        public void Clear()
        {
            m_StepHistoryList.Clear();
            // Unbinding here is what makes the next RefreshHistoryList rebind the tree and refit
            // its columns.
            m_treeList.DataSource = null;
            m_treeList.RefreshDataSource();
            m_treeList.Refresh();
        }

        protected virtual void fillList()
        {
            m_StepHistoryList.Clear();
            // Rows before the first group row (StepID 0) keep parent -1. For example, records (ID
            // 5, StepID 0), (ID 6, StepID 2), (ID 7, StepID 0), (ID 8, StepID 1) get parents -1,
            // 5, -1, 7.
            int MasterID = -1;
            foreach (IStepHistory sh in m_StepHistory)
            {
                if (sh.StepID == 0)
                    MasterID = sh.ID;  // set ref to master if step is group item, else parentId=-1
                StepHistoryWrapper histWrap = new StepHistoryWrapper(sh, sh.StepID == 0 ? -1:MasterID);
                m_StepHistoryList.Add(histWrap);
            }
        }
        /// <summary>
        /// Gives a topic for Help button
        /// </summary>
        /// <returns>Help topic</returns>
        protected override Quest.JobManagement.UI.Console.HelpTopics GetHelpTopic()
        {
            return Quest.JobManagement.UI.Console.HelpTopics.Manage_Jobs_List_Tab;
        }

        private void m_treeList_CustomDrawNodeCell(object sender, DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs e)
        {
            if (e.Column == stRun)
            {
                // The Ran column's value is cast to DateTime and shown as a short date followed by
                // a long time.
                DateTime run = (DateTime)e.CellValue;
                e.CellText = run.ToShortDateString() + " " + run.ToLongTimeString();
            }
        }

        private void btnHistory_Click(object sender, System.EventArgs e)
        {
            // The event is raised only when a handler is attached.
            if (OnDemand != null) OnDemand(sender, e);
        }

        private void m_treeList_DoubleClick(object sender, System.EventArgs e)
        {
            if (m_treeList.FocusedNode != null)
            {
                // The focused node's Id is used as an index into m_StepHistoryList, so node Ids
                // are expected to match list positions.
                StepHistoryWrapper sh = (StepHistoryWrapper)m_StepHistoryList[m_treeList.FocusedNode.Id];
                HistoryPropertyFrm prpFrm = new HistoryPropertyFrm("Notified", new PGStepHistoryWrapper(sh));
                // The dialog calls back into these handlers to step through rows and to decide
                // whether its navigation buttons are enabled.
                prpFrm.BtnDown += new HistoryPropertyFrm.BtnDown_(prpFrm_BtnDown);
                prpFrm.BtnUp += new HistoryPropertyFrm.BtnUp_(prpFrm_BtnUp);
                prpFrm.BtnDownEnb += new HistoryPropertyFrm.IsBtnDownEnb(prpFrm_BtnDownEnb);
                prpFrm.BtnUpEnb += new HistoryPropertyFrm.IsBtnUpEnb(prpFrm_BtnUpEnb);
                prpFrm.ShowDialog(this);
            }
        }

        private PGStepHistoryWrapper prpFrm_BtnUp()
        {
            // Moves the focus first, then wraps whichever row is now focused.
            m_treeList.MovePrev();
            StepHistoryWrapper sh = (StepHistoryWrapper)m_StepHistoryList[m_treeList.FocusedNode.Id];
            return new PGStepHistoryWrapper(sh);
        }

        private PGStepHistoryWrapper prpFrm_BtnDown()
        {
            m_treeList.MoveNext();
            StepHistoryWrapper sh = (StepHistoryWrapper)m_StepHistoryList[m_treeList.FocusedNode.Id];
            return new PGStepHistoryWrapper(sh);
        }

        private bool prpFrm_BtnUpEnb()
        {
            // Up is enabled unless the focus is on the first top-level node.
            return (m_treeList.FocusedNode != m_treeList.Nodes[0]);
        }

        private bool prpFrm_BtnDownEnb()
        {
            // Down is enabled unless the focus is on the last top-level node.
            return (m_treeList.FocusedNode != m_treeList.Nodes[m_treeList.Nodes.Count - 1]);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer-created components only on explicit disposal, then lets the
			// base class clean up.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepHistory));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.m_treeList = new Quest.JobManagement.UI.Console.History.CustomDETreeList();
            this.stStatus = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.stStepName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.stRun = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.stResult = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.stNotified = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.stDuration = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.lblInfo = new DevExpress.XtraEditors.LabelControl();
            this.btnHistory = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_treeList)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "ok.ico");
            this.imageList1.Images.SetKeyName(1, "error.ico");
            this.imageList1.Images.SetKeyName(2, "ok.ico");
            this.imageList1.Images.SetKeyName(3, "error.ico");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "");
            this.imageList1.Images.SetKeyName(6, "");
            this.imageList1.Images.SetKeyName(7, "");
            this.imageList1.Images.SetKeyName(8, "run.ico");
            this.imageList1.Images.SetKeyName(9, "empty.ico");
            this.imageList1.Images.SetKeyName(10, "ok2.ico");
            // 
            // m_treeList
            // 
            this.m_treeList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.stStatus,
            this.stStepName,
            this.stRun,
            this.stResult,
            this.stNotified,
            this.stDuration});
            this.m_treeList.Location = new System.Drawing.Point(0, 32);
            this.m_treeList.Name = "m_treeList";
            this.m_treeList.OptionsBehavior.PopulateServiceColumns = true;
            this.m_treeList.OptionsView.AutoWidth = false;
            this.m_treeList.SelectImageList = this.imageList1;
            this.m_treeList.Size = new System.Drawing.Size(639, 468);
            this.m_treeList.TabIndex = 7;
            this.m_treeList.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.m_treeList_CustomDrawNodeCell);
            this.m_treeList.DoubleClick += new System.EventHandler(this.m_treeList_DoubleClick);
            // 
            // stStatus
            // 
            this.stStatus.Caption = "Status";
            this.stStatus.FieldName = "Status";
            this.stStatus.MinWidth = 27;
            this.stStatus.Name = "stStatus";
            this.stStatus.OptionsColumn.AllowEdit = false;
            this.stStatus.OptionsColumn.AllowMove = false;
            this.stStatus.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.stStatus.OptionsColumn.ReadOnly = true;
            this.stStatus.Visible = true;
            this.stStatus.VisibleIndex = 0;
            this.stStatus.Width = 92;
            // 
            // stStepName
            // 
            this.stStepName.Caption = "Step Name";
            this.stStepName.FieldName = "StepName";
            this.stStepName.Name = "stStepName";
            this.stStepName.OptionsColumn.AllowEdit = false;
            this.stStepName.OptionsColumn.AllowMove = false;
            this.stStepName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.stStepName.OptionsColumn.ReadOnly = true;
            this.stStepName.Visible = true;
            this.stStepName.VisibleIndex = 1;
            // 
            // stRun
            // 
            this.stRun.Caption = "Ran";
            this.stRun.FieldName = "Run";
            this.stRun.Format.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.stRun.Name = "stRun";
            this.stRun.OptionsColumn.AllowEdit = false;
            this.stRun.OptionsColumn.AllowMove = false;
            this.stRun.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.stRun.OptionsColumn.ReadOnly = true;
            this.stRun.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Bound;
            this.stRun.Visible = true;
            this.stRun.VisibleIndex = 2;
            // 
            // stResult
            // 
            this.stResult.Caption = "Result";
            this.stResult.FieldName = "Result";
            this.stResult.Name = "stResult";
            this.stResult.OptionsColumn.AllowEdit = false;
            this.stResult.OptionsColumn.AllowMove = false;
            this.stResult.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.stResult.OptionsColumn.ReadOnly = true;
            this.stResult.Visible = true;
            this.stResult.VisibleIndex = 3;
            // 
            // stNotified
            // 
            this.stNotified.Caption = "Notified";
            this.stNotified.FieldName = "Notified";
            this.stNotified.Name = "stNotified";
            this.stNotified.OptionsColumn.AllowEdit = false;
            this.stNotified.OptionsColumn.AllowMove = false;
            this.stNotified.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.stNotified.OptionsColumn.ReadOnly = true;
            this.stNotified.Visible = true;
            this.stNotified.VisibleIndex = 5;
            // 
            // stDuration
            // 
            this.stDuration.Caption = "Duration";
            this.stDuration.FieldName = "Duration";
            this.stDuration.Name = "stDuration";
            this.stDuration.OptionsColumn.AllowEdit = false;
            this.stDuration.OptionsColumn.AllowMove = false;
            this.stDuration.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.stDuration.OptionsColumn.ReadOnly = true;
            this.stDuration.Visible = true;
            this.stDuration.VisibleIndex = 4;
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.AutoEllipsis = true;
            this.lblInfo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblInfo.Location = new System.Drawing.Point(3, 13);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(544, 13);
            this.lblInfo.TabIndex = 9;
            this.lblInfo.Text = "History for job:";
            // 
            // btnHistory
            // 
            this.btnHistory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHistory.Location = new System.Drawing.Point(553, 3);
            this.btnHistory.Name = "btnHistory";
            this.btnHistory.Size = new System.Drawing.Size(83, 23);
            this.btnHistory.TabIndex = 10;
            this.btnHistory.Text = "&Show History";
            this.btnHistory.Click += new System.EventHandler(this.btnHistory_Click);
            // 
            // StepHistory
            // 
            this.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnHistory);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.m_treeList);
            this.Name = "StepHistory";
            this.Size = new System.Drawing.Size(639, 500);
            ((System.ComponentModel.ISupportInitialize)(this.m_treeList)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }

    /// <summary>
    /// Read-only row view of one IStepHistory for the tree list, plus a settable parent link.
    /// </summary>
    public class StepHistoryWrapper
    {
        protected IStepHistory m_StepHistory;
        private int m_iParentID;

        /// <summary>
        /// A parent of -1 places the row at the top level.
        /// </summary>
        public StepHistoryWrapper(IStepHistory sh)
            : this(sh, -1) { }

        public StepHistoryWrapper(IStepHistory sh, int iParentID)
        {
            m_StepHistory = sh;
            m_iParentID = iParentID;
        }

        public int ID
        {
            get { return m_StepHistory.ID; }
        }

        public int ParentID
        {
            get { return m_iParentID; }
            set { m_iParentID = value; }
        }

        /// <summary>
        /// Succeeded maps to image 0, InProgressMsg to 10, and every other status to 1.
        /// </summary>
        public int ImageIndex
        {
            get
            {
                if (m_StepHistory.Status == RunStatus.Succeeded)
                {
                    return 0;
                }
                else if (m_StepHistory.Status == RunStatus.InProgressMsg)
                {
                    return 10; 
                }
                else
                {
                    return 1;
                }
            }
        }

        public int Status
        {
            // Returns the step ID, not the run status; the run status shows up through Result and
            // ImageIndex.
            get { return m_StepHistory.StepID; }
        }

        public string StepName
        {
            get { return m_StepHistory.StepName; }
        }

        public DateTime Run
        {
            get { return m_StepHistory.Run; }
        }

        public string Result
        {
            get { return GetStringFromStatus(m_StepHistory.Status); }
        }

        public string Notified
        {
            get { return m_StepHistory.Notified; }
        }

        public TimeSpan Duration
        {
            get { return m_StepHistory.Duration; }
        }

        /// <summary>
        /// Every status other than Succeeded and InProgressMsg gets the failed text, which matches
        /// ImageIndex's fallback to 1.
        /// </summary>
        protected string GetStringFromStatus(RunStatus status)
        {
            string str = "";
            switch (status)
            {
                case RunStatus.Succeeded:
                    str = Resource.strSucceeded;
                    break;
                case RunStatus.InProgressMsg:
                    str = Resource.strInProgressMsg;
                    break;
                default:
                    str = Resource.strFailed;
                    break;
            }
            return str;
        }

    }
}
