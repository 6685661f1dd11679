/*
 * Gives this namespace its own ResourceExtractor that adds nothing to the shared base.
 */
namespace Quest.JobManagement.ScheduledTasks.PL
{
        internal class ResourceExtractor : Quest.Windows.UI.Shared.ResourceExtractor
        {
                public ResourceExtractor()
                {
                }
        }

}
