/*
 * Tests two status-bar progress types. Preparing a new ProgressFactoryWCancel for Status must
 * leave its status item visible only at run time. ProgressStatus and ProgressStatusWCancel must
 * each show an index as a percentage of an interval set beforehand. Each status is given its own
 * bar edit item with a progress-bar editor and a button item.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using Quest.Compare.General.UI.Progress;
using Quest.Compare.General.UI.ProgressWithCancel;
using Quest.Compare.Schema.MySQL.UI;
using Xunit;

namespace Quest.Compare.Schema.MySQL.Tests
{
	/// <summary>
	/// The status-bar progress of a comparison, in the MySQL UI and in the general UI.
	/// </summary>
	public class ProgressStatusTests
	{
		[Fact]
		public void TheStatusProgressOfANewFactoryIsPreparedAndShown()
		{
			ProgressFactoryWCancel factory = new ProgressFactoryWCancel();

			factory.Prepare(ProgressTypes.Status);

			Assert.Equal(BarItemVisibility.OnlyInRuntime, factory.ProgressInStatus.ProgressItem.Visibility);
		}

		[Fact]
		public void TheBarShowsTheIndexAsAPercentOfItsInterval()
		{
			ProgressStatus status = new ProgressStatus(new BarEditItem() { Edit = new RepositoryItemProgressBar() }, new BarButtonItem());
			status.SetIndexInterval(0, 1000);
			status.SetCurrentIndex(500);
			// 500 in the interval 0..1000 is (500 − 0) × 100 / (1000 − 0) = 50. The comparison
			// goes through object equality, so EditValue must hold the int 50.
			Assert.Equal(50, status.ProgressItem.EditValue);

			ProgressStatusWCancel statusWCancel = new ProgressStatusWCancel(new BarEditItem() { Edit = new RepositoryItemProgressBar() }, new BarButtonItem());
			statusWCancel.SetIndexInterval(0, 1000);
			statusWCancel.SetCurrentIndex(500);
			Assert.Equal(50, statusWCancel.ProgressItem.EditValue);
		}
	}
}
