/*
 * Runs a five-page wizard that collects a data source, an initial dataset SQL, a looping SQL, a
 * file destination and save-and-schedule settings. The constructor sets the tour text and the
 * requirement checklist, builds the controls, and then fills the dataset page from the incoming
 * event args. The page handlers share the tourEventArgs field. Closing the data source page stores
 * the mediator, and the two SQL pages check it before they fill in default SQL. Closing the save
 * page copies every collected value into that field and publishes it through TourEventArgs.
 * Loading the wizard and each page change refresh the tasks and the validation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Quest.Toad.Automation.AutomationTours.CommonEventArgs;
using Quest.Toad.Util;


namespace Quest.Toad.Automation.AutomationTours.LoopDatasetTour
{
    public partial class LoopDataset : AutomationTour
    {
        /// <summary>
        /// This field is created only outside design mode, so the page handlers that read it depend
        /// on a running tour.
        /// </summary>
        private LoopDatasetTourEventArgs tourEventArgs;
        private readonly string defaultDatasetSql = "SELECT REGION_ID FROM REGION";
        /// <summary>
        /// The {0} placeholder takes the dataset variable name. For example, with Loop_data_1_SQL
        /// the condition becomes ADDRESS.REGION_ID = #Loop_data_1_SQL.REGION_ID#.
        /// </summary>
        private readonly string defaultLoopingSql = "SELECT *\r\nFROM \r\n\tADDRESS ADDRESS\r\nWHERE ADDRESS.REGION_ID = #{0}.REGION_ID#";

        public LoopDataset(ActivityEventArgs eventArgs)
        {
            TourName = Global.GetString(typeof(LoopDataset), "Loop Dataset");
            RequiredText = Global.GetString(typeof(LoopDataset), "loop a dataset");
            TourDescription = Global.GetString(typeof(LoopDataset), "This wizard will guide you through creating a loop dataset activity. Loop dataset can be useful when you need to use the results from an initial dataset in a second, looping sql statement, such as selecting the distinct departments, and then exporting a report for each department name.");
            IntroImage = Toad.Properties.Resources.LoopDatasetTour;
            
            // The tour is disabled only when event args arrive without SQL. A null eventArgs
            // leaves it enabled.
            if (eventArgs != null && string.IsNullOrEmpty(eventArgs.SqlStatement))
            {
                TourEnabled = false;
            }
            else
            {
                TourEnabled = true;
            }

            //Required items, such as database connection and SQL script.
            bool databaseConnected = !(Global.CurrentConnection == null);
            // A mediator in the event args counts as connected, even when there is no current
            // global connection.
            if (eventArgs != null && eventArgs.Mediator != null)
            {
                databaseConnected = true;
            }

            bool sqlScriptExists = false;
            if (eventArgs != null && !string.IsNullOrEmpty(eventArgs.SqlStatement))
            {
                sqlScriptExists = true;
            }


            // The looping SQL requirement starts unmet, because the event args carry no looping
            // statement.
            RequiredItems = new List<AutomationTourRequirements>() {new AutomationTourRequirements(databaseConnected, "A database connection"),
                                                                   new AutomationTourRequirements(sqlScriptExists, "SQL statement for dinstinct data"),
                                                                   new AutomationTourRequirements(false, "SQL statement for looping data")};

            // The controls must exist before InitializeAutomationData writes to the SQL input
            // controls.
            InitializeComponent();
            InitializeTasks();
            InitializeAutomationData(eventArgs);

            inputDatasetSql.LinkSqlFileVisible = false;
        }

        private void InitializeAutomationData(ActivityEventArgs eventArgs)
        {
            if (!Global.InDesignMode)
            {
                tourEventArgs = new LoopDatasetTourEventArgs();
            }

            // The dataset control is given a variable name that is later copied into
            // DatasetVariableName.
            inputDatasetSql.RequiresDataset = true;
            inputDatasetSql.DatasetVariable = "Loop_data_1_SQL";
            inputDatasetSql.Paragraph = Global.GetString(typeof(LoopDataset), "Input a SQL statement used to select your initial set of data to loop through, such as distinct department names or regions. Automation will then loop through each item in the result set.");

            inputLoopingSql.RequiresDataset = false;
            inputLoopingSql.Paragraph = Global.GetString(typeof(LoopDataset), "Now input the SQL statement to loop against the results of the initial dataset. Use a bind variable to access the results from the initial dataset.");

            if (eventArgs != null)
            {
                if (!string.IsNullOrEmpty(eventArgs.SqlStatement))
                {
                    inputDatasetSql.Sql = eventArgs.SqlStatement;
                }
            }
        }

        private void wizDatasetSql_ShowFromNext(object sender, EventArgs e)
        {
            // Next stays disabled while the dataset SQL has errors. The default SQL is filled in
            // only when a data source was chosen and the box is empty, so typed SQL is not
            // replaced.
            wizardMain.NextEnabled = !inputDatasetSql.HasErrors;
            if (tourEventArgs.Mediator != null && string.IsNullOrEmpty(inputDatasetSql.Sql))
            {
                inputDatasetSql.Sql = defaultDatasetSql;
            }
        }

        private void wizSaveAndSchedule_CloseFromNext(object sender, Controls.Wizard.PageEventArgs e)
        {
            // Reading the mediator again picks up the data source control's current value when the
            // tour finishes.
            tourEventArgs.Mediator = selectDataSourceControl.ConnectionMediator;
            tourEventArgs.InputDatasetSql = inputDatasetSql.InputSqlStatementEventArgs;
            tourEventArgs.DatasetVariableName = inputDatasetSql.DatasetVariable;
            tourEventArgs.InputLoopingSql = inputLoopingSql.InputSqlStatementEventArgs;
            tourEventArgs.ExcelOptions = chooseFileDestinationControl.ExcelExportInstanceOptions;
            // This class sets TourEventArgs only here, so the collected settings are published
            // only when this page closes through Next.
            TourEventArgs = tourEventArgs;
        }

        private void wizardMain_Load(object sender, EventArgs e)
        {
            UpdateTasks();
            ValidateInput();
        }

        private void wizardMain_PageChanged(object sender, EventArgs e)
        {
            UpdateTasks();
            ValidateInput();
        }

        private void wizInputLoopingSql_ShowFromNext(object sender, EventArgs e)
        {
            if (tourEventArgs.Mediator != null)
            {
                // The looping SQL is generated only while the dataset SQL still equals the
                // default, so its REGION_ID reference matches the selected column. An edited
                // dataset SQL leaves the looping SQL as it is.
                if (inputDatasetSql.Sql.Equals(defaultDatasetSql))
                {
                    inputLoopingSql.Sql = string.Format(defaultLoopingSql, inputDatasetSql.InputSqlStatementEventArgs.DatasetVariable);
                }
            }
        }

        private void wizSelectDataSource_CloseFromNext(object sender, Controls.Wizard.PageEventArgs e)
        {
            // Storing the mediator here is what lets the later SQL pages offer their default
            // statements.
            tourEventArgs.Mediator = selectDataSourceControl.ConnectionMediator;
        }

        /// <summary>
        /// Overrides the base Wizard property with the designer-built wizardMain.
        /// </summary>
        public override Controls.Wizard.Wizard Wizard
        {
            get { return wizardMain; }
        }
    }
}
