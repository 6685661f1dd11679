using Quest.Toad.Db;
using Quest.Toad.Gui;

namespace Quest.Toad.Analyst
{
    /// <summary>
    /// A document showing the result of a statement, which can be sent on to a report.
    /// </summary>
    public class AnalystResultsForm : DocumentForm
    {
        public CommandResult CommandResult { get; set; }

        /// <summary>
        /// Sends the result to a report (in Excel or the report designer, as the settings say).
        /// </summary>
        public void SaveResults()
        {
            AnalystActionManager.ReportFromCommandResult(CommandResult, this);
        }
    }
}
