/*
 * Adds a bottom panel to the server job grid that shows the focused job's steps on the left and
 * its step history filling the rest, separated by a vertical splitter. The constructor builds the
 * designer parts. Then myInit creates both child controls through overridable factory methods and
 * wires control resize, focused-row changes and the history control's on-demand request.
 * RefreshStepAndHistory reloads both panes from the focused JobWrapper according to the Options
 * settings, and ShowSteps and ShowStepHistory decide which panes, the bottom panel and the
 * splitters are visible. In on-demand mode history loads only on request, and
 * JobHistoryRequestedEvent then reports which job was loaded.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Repository;
using System.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;

using Quest.JobManagement.Factory;
using Quest.JobManagement.UI.Console.Steps;

namespace Quest.JobManagement.UI.Console
{
    public partial class SQLJobs : ServerJobs
    {
        /// <summary>
        /// Raised after on-demand history loads; the sender argument is the
        /// JobHistoryRequestedEventParams object, not this control, and the EventArgs is empty.
        /// </summary>
        public event System.EventHandler JobHistoryRequestedEvent;

        protected StepHistory m_stepHistory;
        protected JobSteps m_jobSteps;

        public SQLJobs()
		{
			// Runs before myInit because the visibility code later uses m_splitterV, which it
			// creates.
			InitializeComponent();
			
            myInit();
		}

        /// <summary>
        /// init step control
        /// </summary>
        protected virtual void initJobSteps()
        {
            // Created through the factory method so a derived control can supply its own JobSteps.
            m_jobSteps = createJobSteps();
            pnlBot.Controls.Add(m_jobSteps);
            m_jobSteps.Dock = DockStyle.Left;
            m_jobSteps.Location = new System.Drawing.Point(0, 0);
            m_jobSteps.Name = "m_jobSteps";
            // The width matches the vertical splitter's designer position at 247, and the height
            // matches the bottom panel's 255.
            m_jobSteps.Size = new System.Drawing.Size(247, 255);
            // Starts with no steps until a job row is focused.
            m_jobSteps.Steps = null;
            this.m_jobSteps.TabIndex = 0;
        }

        /// <summary>
        /// Factory method for JobSteps
        /// </summary>
        /// <returns>JobSteps object</returns>
        protected virtual JobSteps createJobSteps()
        {
            return new JobSteps();
        }
        /// <summary>
        /// init step history control
        /// </summary>

        protected virtual void initStepHistoryControl()
        {
            m_stepHistory = createStepHistoryControl();
            pnlBot.Controls.Add(m_stepHistory);
            m_stepHistory.BringToFront();
            // Docked Fill so it takes whatever width the left-docked steps list leaves.
            m_stepHistory.Dock = DockStyle.Fill;
            m_stepHistory.Name = "m_stepHistory";
            m_stepHistory.StepHist = null;
            m_stepHistory.TabIndex = 2;
            m_stepHistory.Load += new System.EventHandler(m_stepHistory_Load);
        }

        /// <summary>
        /// Factory method for StepHistory
        /// </summary>
        /// <returns>StepHistory object</returns>
        protected virtual StepHistory createStepHistoryControl()
        {
            return new StepHistory();
        }
        /// <summary>
        /// init control
        /// </summary>
        protected virtual void myInit()
        {
            // Both child controls must exist before the handlers below are wired, since the resize
            // and OnDemand handlers use them.
            initStepHistoryControl();
            initJobSteps();

            this.Resize+=new EventHandler(SQLJobs_Resize);

            m_View.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(m_View_FocusedRowChanged);

            m_stepHistory.OnDemand += new EventHandler(m_stepHistory_OnDemand);
        }

        /// <summary>
        /// Processes control resize
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void SQLJobs_Resize(object sender, EventArgs e)
        {
            // Keeps the bottom panel at half the height and the steps list at half the width; for
            // a 516 by 452 control that gives a 226 pixel panel and a 258 pixel list, with integer
            // division dropping any odd pixel.
            pnlBot.Height = Height / 2;
            m_jobSteps.Width = Width / 2;
        }
        /// <summary>
        /// Refresh the steps and history
        /// </summary>
        public void RefreshStepAndHistory()
        {
            try
            {
                // Both panes are cleared first so a job with no steps or history never shows the
                // previous job's data.
                m_jobSteps.Clear();
                m_stepHistory.Clear();

                // A negative handle means no data row is focused, for example an empty grid or a
                // focused group row, so placeholder text is shown instead.
                if (m_View.FocusedRowHandle < 0)
                {
                    m_stepHistory.Info = Resources.Resource.strHistoryInfo2;
                    m_jobSteps.Info = Resources.Resource.strSteps2;
                    return;
                };

                JobWrapper ws = (JobWrapper)m_View.GetRow(m_View.FocusedRowHandle);
                if (ws != null)
                {
                    // Steps load here only when shown at the bottom; when they are shown under the
                    // jobs, the grid's detail rows display them instead.
                    if (Options.Instance.IsShowSteps && Options.Instance.IsBottomOfView)
                    {
                        m_jobSteps.Steps = ws.Job.Steps;
                        m_jobSteps.RefreshJobList();
                    };
                    if (Options.Instance.IsShowHistory)
                    {
                        // In on-demand mode the history pane stays empty until the OnDemand
                        // handler loads it.
                        if (!Options.Instance.IsOnDemand)
                        {
                            m_stepHistory.StepHist = ws.Job.StepHistories;
                            m_stepHistory.RefreshHistoryList();
                        }
                        else
                        {
                            m_stepHistory.Clear();
                        }
                    };
                    // The Info captions name the job even when a pane was not filled.
                    m_stepHistory.Info = string.Format(Resources.Resource.strHistoryInfo, ws.Job.Name);
                    m_jobSteps.Info = string.Format(Resources.Resource.strSteps, ws.Job.Name);
                }
            }
            catch (System.Exception e)
            {
                // Any failure while loading is shown as an error message owned by the parent form
                // rather than escaping the grid event.
                MiscUtils.MessageError(e.Message, ParentForm);
            }//catch
        }//RefreshStepAndHistory

        private void m_View_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            RefreshStepAndHistory();
        }

        /// <summary>
        /// Show or hide JobSteps screen
        /// </summary>
        public override void ShowSteps(bool bIsShow, bool isOnBottom)
        {
            // The bottom panel and horizontal splitter stay visible while either pane is wanted;
            // for example, ShowSteps(true, true) with history shown makes the panel, the steps
            // list and the vertical splitter all visible.
            pnlBot.Visible = m_splitter.Visible = bIsShow || m_stepHistory.Visible;
            
            // Steps shown under the jobs (isOnBottom false) leave the list hidden here.
            m_jobSteps.Visible = bIsShow && isOnBottom;
            m_splitterV.Visible = (m_jobSteps.Visible && m_stepHistory.Visible);
        }//ShowSteps

        /// <summary>
        /// Show or hide Step history screen
        /// </summary>
        public override void ShowStepHistory(bool bIsShow, bool bIsOnDemand)
        {      
            // Mirrors ShowSteps: the panel stays open while the steps list is visible, even if
            // history is hidden.
            pnlBot.Visible = m_splitter.Visible = bIsShow || m_jobSteps.Visible ;
            m_stepHistory.Visible = bIsShow;
            m_stepHistory.IsOnDemand = bIsOnDemand;
            //Dock property must change when changing state of JobStepControl and JobHistoryControl visibility states
            m_jobSteps.Dock = (bIsShow ?  DockStyle.Left  : DockStyle.Fill);
            m_splitterV.Visible = (m_jobSteps.Visible && m_stepHistory.Visible);
        }

        /// <summary>
        /// Exposes the child controls so hosts can reach them directly.
        /// </summary>
        public JobSteps JobSteps
        {
            get
            {
                return m_jobSteps;
            }
        }

        public StepHistory StepHistory
        {
            get
            {
                return m_stepHistory;
            }

        }
        public override DevExpress.LookAndFeel.UserLookAndFeel Style
        {
            set
            {
                base.Style = value;
                // Only the history control receives the new look and feel; the steps list keeps
                // its own.
                this.m_stepHistory.Style = value;
            }
        }

        private void m_stepHistory_Load(object sender, EventArgs e)
        {
            
        }

        protected void m_stepHistory_OnDemand(object sender, EventArgs e)
        {
            // Does nothing when no data row is focused, matching the placeholder state set by
            // RefreshStepAndHistory.
            if (m_View.FocusedRowHandle >= 0)
            {
                JobWrapper ws = (JobWrapper)m_View.GetRow(m_View.FocusedRowHandle);
      
                m_stepHistory.StepHist = ws.Job.StepHistories;
                m_stepHistory.RefreshHistoryList();

                JobHistoryRequestedEventParams eventParam = new JobHistoryRequestedEventParams();
                eventParam.ServerTitle = ws.Job.Server.Title;
                eventParam.JobName = ws.Job.Name;
                eventParam.JobID = ws.Job.ID;
                // HistoryVolume is the number of history entries the job holds after the refresh
                // just above.
                eventParam.HistoryVolume = ws.Job.StepHistories.Count;

                HistoryOnDemand(eventParam);
            }
        }

        private void HistoryOnDemand(JobHistoryRequestedEventParams param)
        {
            // With no subscribers, the request ends once the pane is loaded.
            if (JobHistoryRequestedEvent != null)
            {
                JobHistoryRequestedEvent(param, EventArgs.Empty);
            }
        }
    }//SQLJobs
}
