using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;
using Quest.Toad.Plugin;
using Quest.Toad.Util;
using Xunit;

namespace Toad.Tests
{
	/// <summary>
	/// A plug-in's action item as the core puts it on the main window's bars.
	/// </summary>
	public class ActionItemTests
	{
		/// <summary>
		/// A toggle item shows as a check button; a click presses it, and the item takes the new
		/// value and tells its plug-in.
		/// </summary>
		[Fact]
		public void ClickingAToggleItemSetsItsValue()
		{
			QueryBuilderTests.Connection();
			ActionItem item = new ActionItem(ActionItemTypeEnum.Toggle, "Wrap lines");
			int changes = 0;
			item.EditValueChanged += delegate { changes++; };
			BarButtonItem button = (BarButtonItem)ActionItemImplementation.Implement(item, null, Global.MainForm.BarManager);
			try
			{
				button.PerformClick();
				Assert.True(button.Down);
				Assert.Equal(true, item.EditValue);
				Assert.Equal(1, changes);
			}
			finally
			{
				button.Dispose();
			}
		}
	}
}
