using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Util.Facilities;
using Xunit;

namespace Quest.Toad.MySQL.Tests
{
	/// <summary>
	/// Options > Database Browser > Tabs as the options dialog makes it, with the MySQL plug-in in
	/// its folder: the page lists the browser types the plug-in's security provider offers.
	/// </summary>
	public class BrowserTabsPageTests
	{
		/// <summary>
		/// A type hidden on the page is stored, under "MySQL:" and its name, as the browser reads
		/// it (BrowserSettings.TypeSettings).
		/// </summary>
		[Fact]
		public void TheTabsPageListsTheMySqlTypesAndSavesAHiddenOne()
		{
			MySqlPluginTests.MySqlProvider();
			FacilityGroup group = FacilityFactory.GetGroups("SettingCategory").Single(g => g.Name == "300Database Browser");
			IConfigControl page = (IConfigControl)group.GetFacilitiesByType("SettingControl").Single(f => f.Name == "100Tabs").CreateInstance();
			DevExpress.XtraTreeList.TreeList list = (DevExpress.XtraTreeList.TreeList)((Control)page).Controls.Find("captionList", true).Single();
			TreeListNode triggers = list.Nodes.Cast<TreeListNode>().Single(n => (string)n.Tag == "MySQL:TRIGGER");
			Assert.Contains(list.Nodes.Cast<TreeListNode>(), n => (string)n.Tag == "MySQL:TABLE");
			triggers[2] = false;
			page.SaveConfig();
			Assert.False(((BrowserSettings.TabSetting)BrowserSettings.Instance.TypeSettings["MySQL:TRIGGER"]).Visible);
			Assert.True(((BrowserSettings.TabSetting)BrowserSettings.Instance.TypeSettings["MySQL:TABLE"]).Visible);
		}

		/// <summary>
		/// A caption typed for one type stays when the tabs of another type are then sorted by
		/// caption (Include tabs on, a tab of Tables focused, Sort by caption).
		/// </summary>
		[Fact]
		public void ACaptionTypedStaysWhenAnotherGroupIsSorted()
		{
			MySqlPluginTests.MySqlProvider();
			FacilityGroup group = FacilityFactory.GetGroups("SettingCategory").Single(g => g.Name == "300Database Browser");
			Control page = (Control)group.GetFacilitiesByType("SettingControl").Single(f => f.Name == "100Tabs").CreateInstance();
			DevExpress.XtraTreeList.TreeList list = (DevExpress.XtraTreeList.TreeList)page.Controls.Find("captionList", true).Single();
			((DevExpress.XtraEditors.CheckEdit)page.Controls.Find("includeTabs", true).Single()).Checked = true;
			list.Nodes.Cast<TreeListNode>().Single(n => (string)n.Tag == "MySQL:FUNCTION")[1] = "Routines";
			list.FocusedNode = list.Nodes.Cast<TreeListNode>().Single(n => (string)n.Tag == "MySQL:TABLE").Nodes.Cast<TreeListNode>().Single(n => (string)n.Tag == "MySQL:TABLE.DATA");
			((DevExpress.XtraEditors.SimpleButton)page.Controls.Find("sortCaptionButton", true).Single()).PerformClick();
			Assert.Equal("Routines", list.Nodes.Cast<TreeListNode>().Single(n => (string)n.Tag == "MySQL:FUNCTION")[1]);
		}
	}
}
