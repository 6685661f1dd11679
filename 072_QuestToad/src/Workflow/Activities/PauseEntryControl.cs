using System;
using System.Workflow.ComponentModel.Design;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Class that handles Pause activity
    /// </summary>
    public partial class PauseEntryControl : BaseEntryControl
    {
        #region Constructors (1) 

        /// <summary>
        /// Default constuctor
        /// </summary>
        public PauseEntryControl()
        {
            InitializeComponent();
        }

        #endregion Constructors 

        #region Methods (1) 


        // Public Methods (1) 

        /// <summary>
        /// Loads activity values and display on entry panel.
        /// </summary>
        public override void LoadActivityValues()
        {
            // set control to contain pause seconds
            tseSeconds.Text = ((PauseActivity)CurrentActivity).Seconds.ToString();
        }



        #endregion Methods 

        #region Event Handlers (1) 

        /// <summary>
        /// when seconds change update activity 
        /// </summary>
        private void tseSeconds_EditValueChanged(object sender, EventArgs e)
        {
            // get intValue from button
            int iNewSeconds;

            try
            {
                // The same handler runs on Leave as well as on EditValueChanged, which is delayed
                // 1000 ms, so the value is committed when focus moves away even before the delay
                // ends.
                iNewSeconds = Int32.Parse(tseSeconds.Text);
            }
            catch (FormatException)
            {
                // user deleted the value just set it to 0 to be used
                tseSeconds.Value = iNewSeconds = 0;
                // An empty box is treated as 0 and written back so the control shows what the
                // activity will store.
                tseSeconds.Refresh();
            }
            catch (OverflowException)
            {
                tseSeconds.Value = iNewSeconds = 0;
                tseSeconds.Refresh();
            }

            // if different update the command
            if (iNewSeconds != ((PauseActivity)this.CurrentActivity).Seconds)
            {
                // The update is made only when the value differs, so repeated events (change plus
                // Leave) do not push the same value twice.
                UpdateActivity(GetPropertyDescriptor("Seconds"), iNewSeconds);
            }
        }

        #endregion Event Handlers 
    }
}
