using Quest.JobManagement;

namespace Quest.JobManagement.UI.Plugin.Analyst
{
    /// <summary>
    /// The console of the analyst edition: it schedules Windows tasks only.
    /// </summary>
    public class ConcoleToadAnalyst : ConcoleToad
    {
        public override void EnablePlatforms(Platform platforms)
        {
            base.EnablePlatforms(platforms & Platform.Windows);
        }
    }
}
