/*
 * User control that lists a job's steps in a read-only grid. The caller assigns Steps and then
 * calls RefreshJobList. That call wraps each IStep through getStepWrapper into m_StepList, the
 * list the grid is bound to. Subclasses can override fillList and getStepWrapper to supply other
 * wrappers. The designer label lblSteps is hidden and an ExLabel placed over it displays its text,
 * kept in sync through TextChanged and resized with the control. CustomDrawCell turns the
 * SubSystem codes in the Type column into readable names.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using DevExpress.LookAndFeel;
using Quest.JobManagement.UI.Resources;
using Quest.Windows.UI.Shared;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;


namespace Quest.JobManagement.UI.Console.Steps
{
    public class JobSteps : BaseCtrlDevExp
    {
        /// <summary>
        /// Must be assigned before RefreshJobList, because fillList enumerates it.
        /// </summary>
        protected IStepCol m_Steps = null;
        /// <summary>
        /// Grid data source; after fillList it holds one wrapper per step, in the collection's
        /// order.
        /// </summary>
        protected ArrayList m_StepList = new ArrayList();
        protected ExLabel m_lblInfo = null;

        private System.ComponentModel.IContainer components;
        protected DevExpress.XtraGrid.GridControl m_Grid;
        protected DevExpress.XtraGrid.Views.Grid.GridView m_View;
        protected DevExpress.XtraGrid.Columns.GridColumn stName;
        protected DevExpress.XtraGrid.Columns.GridColumn stStepID;
        protected DevExpress.XtraGrid.Columns.GridColumn stStepType;
        protected DevExpress.XtraGrid.Columns.GridColumn stSuccessAction;
        protected DevExpress.XtraEditors.Repository.RepositoryItemImageEdit repositoryItemImageEdit1;
        protected DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox1;
        protected DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn stFailureAction;
        protected LabelControl lblSteps;

        public JobSteps()
		{			
			InitializeComponent();
            m_Grid.DataSource = m_StepList;

            // The designer label stays as the text holder and layout reference; the ExLabel copies
            // its parent, position and font and does the actual display.
            lblSteps.Visible = false;
            m_lblInfo = new ExLabel();
            m_lblInfo.Parent = lblSteps.Parent;
            m_lblInfo.Location = lblSteps.Location;
            m_lblInfo.Font = lblSteps.Font;                        
            this.SizeChanged += new EventHandler(StepHistory_SizeChanged);

            lblSteps.TextChanged += new EventHandler(lblInfo_TextChanged);

            m_View.OptionsView.ShowGroupPanel = false;
            m_View.OptionsView.ShowFooter = false;
            m_View.OptionsCustomization.AllowGroup = false;
            m_View.OptionsMenu.EnableGroupPanelMenu = false;
        }

        private void lblInfo_TextChanged(object sender, EventArgs e)
        {
            m_lblInfo.Text = lblSteps.Text;
        }

        private void StepHistory_SizeChanged(object sender, EventArgs e)
        {            
            // Keeps a 10-pixel right margin: a width of 591 with the label at left 3 gives 591 - 3
            // - 10 = 578.
            m_lblInfo.Width = this.Width - m_lblInfo.Left - 10;
        }

        public bool UseDisabledStatePainter 
        {
            get { return m_Grid.UseDisabledStatePainter; }
            set { m_Grid.UseDisabledStatePainter = value; }
        }

        public override DevExpress.LookAndFeel.UserLookAndFeel Style
        {
            set
            {
                BaseCtrlDevExp.SetStyle(m_Grid.LookAndFeel, value);
            }
        }

        public IStepCol Steps
        {
            get
            {
                return m_Steps;
            }

            set
            {
                m_Steps = value;
            }
        }

        public DevExpress.XtraGrid.Views.Grid.GridView GridView
        {
            get
            {
                return m_View;
            }

        }
        
        public DevExpress.XtraGrid.GridControl GridControl
        {
            get{
                return m_Grid;
            }
        }

        public string Info
        {
            set {
                lblSteps.Text = value;
            }
        }

        public void RefreshJobList()
        {
            // Full or light refresh is decided before fillList refills the list. An empty list
            // (first load, or after Clear) makes the grid rebind and best-fit its columns.
            // Otherwise only the bound data is refreshed and the column widths are left as they
            // are.
            bool bFillList = m_StepList.Count == 0;
            fillList();
            // BeginUpdate and EndUpdate batch the grid redraw around the rebind or refresh.
            m_Grid.BeginUpdate();
            if (bFillList) //full refresh
            {
                m_Grid.DataSource = null;                
                m_Grid.DataSource = m_StepList;                
                m_View.BestFitColumns();
            }
            else
            {
                m_Grid.RefreshDataSource();
            }
            m_Grid.Refresh();
            m_Grid.EndUpdate();
        }

        /// <summary>
        /// Unbinds the grid and empties the list, so the next RefreshJobList takes the full-refresh
        /// path.
        /// </summary>
        public void Clear()
        {
            m_StepList.Clear();
            m_Grid.DataSource = null;
            m_Grid.RefreshDataSource();
            m_Grid.Refresh();
        }

        /// <summary>
        /// Rebuilds m_StepList from scratch on every call; an empty step collection leaves the grid
        /// empty.
        /// </summary>
        protected virtual void fillList()
        {
            m_StepList.Clear();
            foreach (IStep step in m_Steps)
            {
                StepWrapper wrapper = getStepWrapper(step);
                m_StepList.Add(wrapper);
            }
        }

        /// <summary>
        /// Default wrapper; the grid columns bind to its property names ID, Name, SubSystem,
        /// SuccessAction and FailureAction.
        /// </summary>
        protected virtual StepWrapper getStepWrapper(IStep step)
        {
            return new StepWrapper(step);
        }

        protected override HelpTopics GetHelpTopic()
        {
            return HelpTopics.Manage_Jobs_List_Tab;
        }

        /// <summary>
        /// Only the Type column's display text changes; the cell value is untouched.
        /// </summary>
        private void m_View_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column == null)
            {
                return;
            }

            if (stStepType == null)
            {
                return;
            }

            if (e.Column.Name == stStepType.Name)
            {
                // The code is lower-cased first, so matching ignores case; codes not listed keep
                // their raw text.
                switch( e.CellValue.ToString().ToLower())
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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.m_Grid = new DevExpress.XtraGrid.GridControl();
            this.m_View = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.stStepID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.stStepType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.stName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.stSuccessAction = new DevExpress.XtraGrid.Columns.GridColumn();
            this.stFailureAction = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            this.repositoryItemImageComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.lblSteps = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_View)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            this.SuspendLayout();
            //
            // m_Grid
            //
            this.m_Grid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom 
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gridLevelNode1.RelationName = "Level1";
            this.m_Grid.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {gridLevelNode1});
            this.m_Grid.Location = new System.Drawing.Point(0, 32);
            this.m_Grid.MainView = this.m_View;
            this.m_Grid.Name = "m_Grid";
            this.m_Grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemImageEdit1,
            this.repositoryItemImageComboBox1,
            this.repositoryItemPictureEdit1});
            this.m_Grid.Size = new System.Drawing.Size(591, 402);
            this.m_Grid.TabIndex = 2;
            this.m_Grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_View});
            //
            // m_View
            //
            this.m_View.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.m_View.Appearance.HorzLine.Options.UseBackColor = true;
            this.m_View.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.m_View.Appearance.VertLine.Options.UseBackColor = true;
            this.m_View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.stStepID,
            this.stStepType,
            this.stName,
            this.stSuccessAction,
            this.stFailureAction});
            this.m_View.GridControl = this.m_Grid;
            this.m_View.Name = "m_View";
            this.m_View.OptionsCustomization.AllowFilter = false;
            this.m_View.OptionsCustomization.AllowGroup = false;
            this.m_View.OptionsFilter.AllowColumnMRUFilterList = false;
            this.m_View.OptionsFilter.AllowMRUFilterList = false;
            this.m_View.OptionsMenu.EnableColumnMenu = false;
            this.m_View.OptionsMenu.EnableFooterMenu = false;
            this.m_View.OptionsMenu.EnableGroupPanelMenu = false;
            this.m_View.OptionsSelection.MultiSelect = true;
            this.m_View.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.m_View.OptionsView.ShowGroupPanel = false;
            this.m_View.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.m_View_CustomDrawCell);
            //
            // stStepID
            //
            this.stStepID.Caption = "Step";
            this.stStepID.FieldName = "ID";
            this.stStepID.Name = "stStepID";
            this.stStepID.OptionsColumn.AllowEdit = false;
            this.stStepID.OptionsColumn.AllowIncrementalSearch = false;
            this.stStepID.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.stStepID.OptionsColumn.AllowMove = false;
            this.stStepID.OptionsColumn.FixedWidth = true;
            this.stStepID.OptionsColumn.ReadOnly = true;
            this.stStepID.Visible = true;
            this.stStepID.VisibleIndex = 0;
            this.stStepID.Width = 53;
            //
            // stStepType
            //
            this.stStepType.Caption = "Type";
            this.stStepType.FieldName = "SubSystem";
            this.stStepType.Name = "stStepType";
            this.stStepType.OptionsColumn.AllowEdit = false;
            this.stStepType.OptionsColumn.AllowIncrementalSearch = false;
            this.stStepType.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.stStepType.OptionsColumn.AllowMove = false;
            this.stStepType.OptionsColumn.ReadOnly = true;
            this.stStepType.Visible = true;
            this.stStepType.VisibleIndex = 2;
            this.stStepType.Width = 144;
            //
            // stName
            //
            this.stName.Caption = "Name";
            this.stName.FieldName = "Name";
            this.stName.Name = "stName";
            this.stName.OptionsColumn.AllowEdit = false;
            this.stName.OptionsColumn.AllowIncrementalSearch = false;
            this.stName.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.stName.OptionsColumn.AllowMove = false;
            this.stName.OptionsColumn.ReadOnly = true;
            this.stName.Visible = true;
            this.stName.VisibleIndex = 1;
            this.stName.Width = 112;
            //
            // stSuccessAction
            //
            this.stSuccessAction.Caption = "On Success";
            this.stSuccessAction.FieldName = "SuccessAction";
            this.stSuccessAction.Name = "stSuccessAction";
            this.stSuccessAction.OptionsColumn.AllowEdit = false;
            this.stSuccessAction.OptionsColumn.AllowIncrementalSearch = false;
            this.stSuccessAction.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.stSuccessAction.OptionsColumn.AllowMove = false;
            this.stSuccessAction.OptionsColumn.ReadOnly = true;
            this.stSuccessAction.Visible = true;
            this.stSuccessAction.VisibleIndex = 3;
            this.stSuccessAction.Width = 140;
            //
            // stFailureAction
            //
            this.stFailureAction.Caption = "On Failure";
            this.stFailureAction.FieldName = "FailureAction";
            this.stFailureAction.Name = "stFailureAction";
            this.stFailureAction.OptionsColumn.AllowEdit = false;
            this.stFailureAction.OptionsColumn.AllowIncrementalSearch = false;
            this.stFailureAction.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.stFailureAction.OptionsColumn.AllowMove = false;
            this.stFailureAction.OptionsColumn.ReadOnly = true;
            this.stFailureAction.Visible = true;
            this.stFailureAction.VisibleIndex = 4;
            this.stFailureAction.Width = 121;
            //
            // repositoryItemImageEdit1
            //
            this.repositoryItemImageEdit1.AutoHeight = false;
            this.repositoryItemImageEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImageEdit1.Name = "repositoryItemImageEdit1";
            this.repositoryItemImageEdit1.ReadOnly = true;
            this.repositoryItemImageEdit1.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.Never;
            this.repositoryItemImageEdit1.ShowMenu = false;
            //
            // repositoryItemImageComboBox1
            //
            this.repositoryItemImageComboBox1.AutoHeight = false;
            this.repositoryItemImageComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImageComboBox1.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", 0, 0)});
            this.repositoryItemImageComboBox1.Name = "repositoryItemImageComboBox1";
            this.repositoryItemImageComboBox1.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.Never;
            //
            // repositoryItemPictureEdit1
            //
            this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            //
            // lblSteps
            //
            this.lblSteps.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSteps.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.lblSteps.Appearance.Options.UseBackColor = true;
            this.lblSteps.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblSteps.Location = new System.Drawing.Point(3, 13);
            this.lblSteps.Name = "lblSteps";
            this.lblSteps.Size = new System.Drawing.Size(575, 13);
            this.lblSteps.TabIndex = 3;
            this.lblSteps.Text = "Step(s) for job:";
            //
            // JobSteps
            //
            this.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_Grid);
            this.Controls.Add(this.lblSteps);
            this.Name = "JobSteps";
            this.Size = new System.Drawing.Size(591, 434);
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_View)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on explicit disposal, not on the finalizer
            // path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
