using Quest.JobManagement.UI.Plugin;
using Xunit;

namespace Quest.JobManagement.UI.Tests
{
	/// <summary>
	/// The console's General options page (ConsoleCtrl.GetOptions) over the job manager's shared
	/// options.
	/// </summary>
	public class GeneralOptionsPageTests
	{
		[Fact]
		public void RestoredDefaultsStayOnThePageUntilItIsSaved()
		{
			PluginForm form = JobManagerPluginTests.OpenJobManager();
			bool before = Options.Instance.ShowSQLTime;
			Options.Instance.ShowSQLTime = false;
			try
			{
				OptionPages.General page = (OptionPages.General)form.ConcoleToad.GetOptions();
				page.ResetToDefault();

				// The dialog cancelled here: the shared options are as they were, and the page
				// reports the defaults as a change for its Save.
				Assert.False(Options.Instance.ShowSQLTime);
				Assert.True(page.Changed);
			}
			finally
			{
				Options.Instance.ShowSQLTime = before;
			}
		}
	}
}
