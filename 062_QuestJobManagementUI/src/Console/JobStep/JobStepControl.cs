/*
 * Extends the SQL jobs view so a job's steps can appear as an expandable detail level inside the
 * job grid instead of in the bottom list. When ShowSteps asks for steps but not at the bottom,
 * RefreshJobList binds the grid to a JobWrapperCol, whose IRelationList members give the grid one
 * "JobSteps" relation per job built from StepWrapper objects. Otherwise the grid binds straight to
 * the job list. The detail view must be registered under the same relation name for the grid to
 * use it, and each refresh captures the selected jobs before rebinding and reselects them by
 * server and job name.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.Data;

using Quest.JobManagement.UI.Console;
using Quest.JobManagement.UI.Console.Steps;
using Quest.JobManagement.UI.Resources;


namespace Quest.JobManagement.UI.Console.JobStep
{
    public partial class JobStepControl : SQLJobs
    {
        /// <summary>
        /// Rebuilt from m_JobList on every refresh while steps are shown under jobs; null until the
        /// first such refresh.
        /// </summary>
        JobWrapperCol m_jwc;
        /// <summary>
        /// True only when steps are visible and not placed in the bottom panel; RefreshJobList uses
        /// it to choose between the two data sources.
        /// </summary>
        bool m_stepsUnderJobs = false;

        public DevExpress.XtraGrid.Views.Grid.GridView StepsView
        {
            get { return m_stepsView; }
        }

        public JobStepControl()
        {
            InitializeComponent();
            // Adds the detail view and its level once, at construction, so later refreshes only
            // swap or reread the data source.
            initStepsView();
        }

        public override void ShowSteps(bool bIsShow, bool isOnBottom)
        {
            base.ShowSteps(bIsShow, isOnBottom);
            // For example, ShowSteps(true, false) sets the flag and the refresh below binds the
            // grid to the relation-aware collection; ShowSteps(true, true) clears it, and the
            // steps go to the bottom list instead.
            m_stepsUnderJobs = (bIsShow && !isOnBottom);

            // Refreshing right away makes the grid switch data source to match the new mode.
            RefreshJobList();
        }

        private void fillDataSetFromJobList()
        {
            // A new collection is made each time, so the detail lists are built from the current
            // job objects.
            m_jwc = new JobWrapperCol();

            foreach (JobWrapper job in m_JobList)
                m_jwc.Add(job);
        }

        protected virtual void initStepsView()
        {
            // Detail tabs are hidden because the collection exposes a single relation, so a tab
            // strip would only repeat its name.
            this.m_View.OptionsDetail.ShowDetailTabs = false;
            this.m_stepsView = new DevExpress.XtraGrid.Views.Grid.GridView() ;
            // Step rows are read-only; the detail view only displays StepWrapper data.
            this.m_stepsView.OptionsBehavior.Editable = false;
            this.m_Grid.ViewCollection.Add(this.m_stepsView);
            // The level name is registered as "JobSteps", which matches the "JobSteps"
            // relation name from JobWrapperCol.
            this.m_Grid.LevelTree.Nodes.Add("JobSteps", this.m_stepsView);
        }//initStepsView

        public override void RefreshJobList()
        {
            // Selection is kept as JobWrapper objects rather than row handles, because rebinding
            // below rebuilds the rows and their handles.
            if (this.m_View.SelectedRowsCount > 0)
            {
                m_selected_jobs_collection = new JobWrapper[ this.m_View.SelectedRowsCount];

                int[] selected_rows = this.m_View.GetSelectedRows();
                for (int i = 0; i < selected_rows.Length; i++)
                {
                    m_selected_jobs_collection[i] = (JobWrapper)this.m_View.GetRow( selected_rows    [i] );
                }
            }
            else
            {
                m_selected_jobs_collection = null;
            }



            // The base refresh runs after the selection is captured and before the grid is bound
            // to the job data.
            base.RefreshJobList();

            if (false == m_stepsUnderJobs)
            {
                m_Grid.DataSource = m_JobList;
            }
            else
            {

                fillDataSetFromJobList();

                // Assigns the source only when it is a different object; otherwise asks the grid
                // to reread the current one.
                if (m_Grid.DataSource != m_jwc)
                    m_Grid.DataSource = m_jwc;
                else
                    m_Grid.RefreshDataSource();
            }

            this.m_View.ClearSelection();

            if (m_selected_jobs_collection != null)
            {
                for (int i = 0; i < m_selected_jobs_collection.Length; i++)
                {
                    // Reselects by server name and job name so the same jobs stay selected even
                    // though their rows were rebuilt.
                    this.SelectJob(m_selected_jobs_collection[i].ServerName, m_selected_jobs_collection[i].Job.Name);
                }
            }
            else
            {
                // With nothing selected, row handle -1 is tested as a group row and expanded so
                // the first group's jobs are visible.
                if (this.m_View.IsGroupRow(-1))
                    this.m_View.SetRowExpanded(-1, true);
            }

            // Steps and history in the bottom panel then follow the row focused after rebinding.
            RefreshStepAndHistory();
        }

        #region wrappers for detail reporing

        /// <summary>
        /// Lets the grid find child rows itself: RelationCount is 1, GetRelationName returns
        /// "JobSteps" to match the registered level, and IsMasterRowEmpty reports a job with zero
        /// steps as having no detail.
        /// </summary>
        public class JobWrapperCol : List<JobWrapper>, DevExpress.Data.IRelationList
        {
            #region IRelationList Members

            public IList GetDetailList(int index, int relationIndex)
            {
                ArrayList l = new ArrayList();

                // Builds a fresh list of StepWrapper objects for the job at the master index on
                // each call; relationIndex is not read, since there is only one relation.
                foreach (IStep step in this[index].Job.Steps)
                {
                    StepWrapper sw = new StepWrapper(step);
                    l.Add(sw);
                }

                return l;
            }

            public string GetRelationName(int index, int relationIndex)
            {
                return "JobSteps";
            }

            public bool IsMasterRowEmpty(int index, int relationIndex)
            {
                return this[index].Job.Steps.Count == 0;
            }

            public int RelationCount
            {
                get { return 1; }
            }

            #endregion
        }


        #endregion
    }//JobStepControl
}
