/*
 * Carries what the import wizard tour passes along: the chosen connection's options, the import
 * file name and the import data.
 */
using Quest.Toad.Automation.AutomationTours.CommonEventArgs;
using Quest.Toad.ConnectionManager;
using Quest.Toad.ImportExport;

namespace Quest.Toad.Automation.AutomationTours.ImportWizardTour {
  public sealed class ImportWizardTourEventArgs : ITourEventArgs {
    public ConnectMediator Mediator { get; set; }
    public string ImportFileName { get; set; }
    public ImportData ImportData { get; set; }
  }
}
