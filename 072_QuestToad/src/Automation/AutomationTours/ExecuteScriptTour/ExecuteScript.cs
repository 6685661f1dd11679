using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.Toad.Automation.AutomationTours.TourControls;
using Quest.Toad.Controls.Wizard;
using Quest.Toad.Map;
using Quest.Toad.Properties;
using Resources = Quest.Toad.Properties.Resources;
using Quest.Toad.Util;
using Quest.Toad.Automation.AutomationTours.CommonEventArgs;

namespace Quest.Toad.Automation.AutomationTours.ExecuteScriptTour
{
    public partial class ExecuteScript : AutomationTour
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ExecuteScript(ActivityEventArgs eventArgs)
        {
            this.TourName = Global.GetString(typeof(ExecuteScript), "Execute script");
            this.RequiredText = Global.GetString(typeof(ExecuteScript), "execute script");
            this.TourDescription = Global.GetString(typeof(ExecuteScript), "This wizard will guide you through creating an execute script activity. ");
            this.IntroImage = Resources.ExecuteScript;

            // Test whether we can enable this automation tour
            if (eventArgs != null && string.IsNullOrEmpty(eventArgs.SqlStatement))
            {
                this.TourEnabled = false;
            }
            else
            {
                this.TourEnabled = true;
            }

            // A mediator in the arguments counts as a connection even when there is no current
            // global connection.
            bool dbConnection = true;
            if (Global.CurrentConnection == null)
                dbConnection = false;

            if (eventArgs != null && eventArgs.Mediator != null)
            {
                dbConnection = true;
            }

            bool requiresTable = false;
            if (eventArgs != null && !string.IsNullOrEmpty(eventArgs.SqlStatement))
            {
                requiresTable = true;
            }
            // Update what items are required for the execution of this tour
            this.RequiredItems = new List<AutomationTourRequirements> {new AutomationTourRequirements(dbConnection, "A database connection"),
                new AutomationTourRequirements(requiresTable, "SQL statement"),
                new AutomationTourRequirements(false, "Script results destination")};

            // The controls must exist before the tasks are set up, the destination page is
            // disabled and the data is loaded.
            InitializeComponent();
            InitializeTasks();
            
            // The results destination page is only enabled in the analysts app.
            if (!Quest.Toad.Map.MapValidation.IsAnalystsApp())
                this.wizDestination.Enabled = false;

            InitializeAutomationData(eventArgs);
        }

        /// <summary>
        /// Initializes the tour data from the SQL statement passed in through the eventArgs.
        /// </summary>
        /// <param name="eventArgs"></param>
        private void InitializeAutomationData(ActivityEventArgs eventArgs)
        {
            // Ensures that the following is not executed at design time
            if (!Global.InDesignMode)
            {
                // Created newly, as it is not passed in through eventArgs
                this.tourEventArgs = new ExecuteScriptTourEventArgs();
            }
            
            //Show the linked file command option
            this.inputDatasetSql.LinkSqlFileVisible = true;

            //Disable the dataset name option
            this.inputDatasetSql.RequiresDataset = false;

            // Pass in the textArgs to the InputRunScript Wizard page
            if (eventArgs != null && !String.IsNullOrEmpty(eventArgs.SqlStatement))
            {
                // Only a non-empty statement is passed on, so an empty one leaves the page's own
                // SQL unchanged.
                this.inputDatasetSql.Sql = eventArgs.SqlStatement;
            }

            this.chooseExecuteScriptDestinationControl1.TourEventArgs = this.tourEventArgs;
        }

        #endregion

        #region Wizard Handling
        /// <summary>
        /// Filled in only for the sample-database connection when the statement is still empty.
        /// </summary>
        private readonly string defaultSql = "SELECT REGION_ID FROM REGION";

        /// <summary>
        /// When showing from the Next button, disable the next button
        ///     if there is no SQL
        /// </summary>
        private void wizDatasetSql_ShowFromNext(object sender, EventArgs e)
        {
            // Next is enabled from the page's errors before the default SQL is put in, so it
            // reflects the state before that step.
            wizardMain.NextEnabled = !inputDatasetSql.HasErrors;

            // The mediator is read from tourEventArgs, which is set when the data-source page is
            // left with Next.
            if (this.tourEventArgs.Mediator != null && this.tourEventArgs.Mediator.Name.Equals("Toad Sample Database") &&
                String.IsNullOrEmpty(inputDatasetSql.Sql))
            {
                inputDatasetSql.Sql = defaultSql;
            }
        }

        /// <summary>
        /// Closes the wizard, handles data generated in all wizard pages
        /// </summary>
        private void wizSaveAndSchedule_CloseFromNext(object sender, PageEventArgs e)
        {
            // The mediator is read again here so the result holds the final data source choice,
            // even if the user went back and changed it.
            this.tourEventArgs.Mediator = this.selectDataSourceControl.ConnectionMediator;

            this.tourEventArgs.InputDatasetSql = this.inputDatasetSql.InputSqlStatementEventArgs;

            // The result is published only when the last page is left with Next.
            this.TourEventArgs = this.tourEventArgs;
        }


        /// <summary>
        /// Updates the window on load, updates the tasks
        /// </summary>
        private void wizardMain_Load(object sender, EventArgs e)
        {
            // Load and PageChanged do the same work so the tasks and the Next button match
            // whichever page is showing.
            UpdateTasks();
            ValidateInput();
        }

        /// <summary>
        /// Revalidates the input, can the wizard page go to the next page, tasks can switch to active
        /// </summary>
        private void wizardMain_PageChanged(object sender, EventArgs e)
        {
            UpdateTasks();
            ValidateInput();
        }

        /// <summary>
        /// Gets the connection from WizardPage <c>selectDataSourceEventArgs_CloseFromNext</c>
        /// </summary>
        private void wizSelectDataSource_CloseFromNext(object sender, PageEventArgs e)
        {
            // Set here so the SQL page can see the chosen connection before the wizard finishes.
            this.tourEventArgs.Mediator = this.selectDataSourceControl.ConnectionMediator;
        }

        # endregion
    }
}
