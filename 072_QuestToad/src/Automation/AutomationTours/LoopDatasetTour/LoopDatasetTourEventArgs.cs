/*
 * Bundles the inputs of a dataset-looping tour: a connection mediator, two separate SQL input
 * settings (one for the dataset, one for looping), the dataset variable name and Excel export
 * options.
 */
using System;
using Quest.Toad.Workflow.Activities.Database;
using Quest.Toad.ConnectionManager;
using Quest.Toad.ImportExport;

namespace Quest.Toad.Automation.AutomationTours.LoopDatasetTour
{
    public sealed class LoopDatasetTourEventArgs : EventArgs, Quest.Toad.Automation.AutomationTours.CommonEventArgs.ITourEventArgs
    {
        /// <summary>
        /// Only ExcelOptions gets an instance here; Mediator, both SQL settings and
        /// DatasetVariableName stay null until a caller sets them.
        /// </summary>
        public LoopDatasetTourEventArgs()
        {
            ExcelOptions = new ExcelExportInstanceOptions();

        }

        public ConnectMediator Mediator { get; set; }

        public Quest.Toad.Automation.AutomationTours.CommonEventArgs.InputSqlStatementEventArgs InputDatasetSql { get; set; }

        public Quest.Toad.Automation.AutomationTours.CommonEventArgs.InputSqlStatementEventArgs InputLoopingSql { get; set; }

        public string DatasetVariableName { get; set; }

        public ExcelExportInstanceOptions ExcelOptions { get; set; }
    }

}
