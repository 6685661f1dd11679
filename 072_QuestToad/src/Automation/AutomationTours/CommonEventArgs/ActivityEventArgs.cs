/*
 * Bundles a connection mediator, a SQL statement and an import template file name in settable
 * properties, all null until assigned.
 */
using Quest.Toad.ConnectionManager;

namespace Quest.Toad.Automation.AutomationTours.CommonEventArgs
{
    public class ActivityEventArgs
    {
        public ActivityEventArgs()
        {
        }

        public ConnectMediator Mediator { get; set; }

        public string SqlStatement { get; set; }

        public string ImportTemplateFileName { get; set; }
    }
}
