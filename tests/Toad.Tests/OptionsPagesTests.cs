using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.ActionManagement;
using Quest.Toad.Cache;
using Quest.Toad.Debugger;
using Quest.Toad.Diagramming;
using Quest.Toad.Editor;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Util.Facilities;
using Xunit;

namespace Toad.Tests
{
	/// <summary>
	/// Pages of the options dialog as it makes them: from the SettingControl facilities of the
	/// core's facilities file, saved by SaveConfig when the dialog's OK is pressed.
	/// </summary>
	public class OptionsPagesTests
	{
		private static IConfigControl Page(string category, string name)
		{
			QueryBuilderTests.Connection();
			FacilityGroup group = FacilityFactory.GetGroups("SettingCategory").Single(g => g.Name == category);
			return (IConfigControl)group.GetFacilitiesByType("SettingControl").Single(f => f.Name == name).CreateInstance();
		}

		private static T Find<T>(IConfigControl page, string name) where T : Control
		{
			return (T)((Control)page).Controls.Find(name, true).Single();
		}

		/// <summary>Environment > Interface keeps its choices in the program's settings.</summary>
		[Fact]
		public void TheInterfacePageSavesTheDocumentChoices()
		{
			IConfigControl page = Page("001Environment", "100Interface");
			Find<CheckEdit>(page, "currentConnectionDocument").Checked = true;
			Find<CheckEdit>(page, "chkDocumentTabHeadersLocationLeft").Checked = true;
			page.SaveConfig();
			Assert.True(Global.Settings.OnlyShowCurrentConnectionDocuments);
			Assert.True(Global.Settings.DocumentTabHeadersLocationLeft);
		}

		/// <summary>Environment > Cache keeps the object cache's limits in the cache settings.</summary>
		[Fact]
		public void TheCachePageSavesTheObjectCacheChoices()
		{
			IConfigControl page = Page("001Environment", "400Cache");
			Find<CheckEdit>(page, "useDiskCacheCheckEdit").Checked = false;
			Find<SpinEdit>(page, "maxCacheSizeEdit").Value = 64;
			page.SaveConfig();
			Assert.True(CacheSettings.Instance.DontUseDiskCache);
			Assert.Equal(64L * 1024 * 1024, CacheSettings.Instance.MaxMemoryCacheSize);
		}

		/// <summary>
		/// Editor > Templates opens on the SQL code templates that ship with the program
		/// (Templates\CodeTemplates), showing their Auto-replace category; without a licence its
		/// OK keeps the user's templates file unwritten (the page's freeware rule).
		/// </summary>
		[Fact]
		public void TheTemplatesPageShowsTheShippedAutoReplaceTemplates()
		{
			IConfigControl page = Page("200Editor", "200Templates");
			Form host = new Form();
			host.Controls.Add((Control)page);
			host.Show();
			try
			{
				TreeList list = Find<TreeList>(page, "treeList");
				Assert.Equal("Auto-replace", list.Nodes.Cast<TreeListNode>().Single().GetValue(0));
				page.SaveConfig();
				Assert.False(System.IO.File.Exists(System.IO.Path.Combine(Global.ApplicationDataDirectory, "Templates/CodeTemplates/CodeTemplate.SQL.merge.xml")));
			}
			finally
			{
				host.Close();
			}
		}

		/// <summary>
		/// Editor > Drop Actions lists, per object type, the browser's actions on the editor's drop
		/// point (Core.actions.xml), starting at the default GenerateName; the choice made for a
		/// type is what the editor looks up when an object of that type is dropped.
		/// </summary>
		[Fact]
		public void TheDropActionsPageSavesTheActionChosenForATableDrop()
		{
			IConfigControl page = Page("200Editor", "300Drop Actions");
			TreeList list = Find<TreeList>(page, "treeList");
			TreeListNode table = list.Nodes.Cast<TreeListNode>().Single(n => (string)n.Tag == "TABLE");
			Assert.Equal("DatabaseBrowser.GenerateName", ((ActionEntry)table[1]).Module.Name + "." + ((ActionEntry)table[1]).ActionID);
			Assert.Contains(list.Nodes.Cast<TreeListNode>(), n => (string)n.Tag == "ANY");
			table[1] = ActionManager.GetActionByName("DatabaseBrowser.GenerateSelectStatement");
			page.SaveConfig();
			Assert.Equal("DatabaseBrowser.GenerateSelectStatement", EditorSettings.Instance.DropAction["TABLE"]);
			Assert.Equal("DatabaseBrowser.GenerateName", EditorSettings.Instance.DropAction["VIEW"]);
		}

		/// <summary>
		/// The pages of the database, editor and environment settings that were in no manifest:
		/// each is found under its category, a value changed on it is kept by OK (SaveConfig) in
		/// the settings the program reads, and the page opened again after the next start shows it.
		/// </summary>
		[Fact]
		public void TheDatabaseEditorAndDiagramPagesSaveTheirSettings()
		{
			IConfigControl page = Page("300Database", "100General");
			string folder = System.IO.Path.GetTempPath().TrimEnd(System.IO.Path.DirectorySeparatorChar);
			bool closeEditors = !DebuggerSettings.Instance.CloseEditors;
			bool showDependencies = !DefaultDiagramSettings.Instance.ShowDependencies;
			Find<SpinEdit>(page, "prefetch").Value = 300;
			page.SaveConfig();
			page = Page("300Database", "200Timeouts");
			Find<SpinEdit>(page, "edCommandTimeout").Value = 30;
			page.SaveConfig();
			page = Page("300Database", "300Connections");
			Find<ComboBoxEdit>(page, "connectionDirectoryEdit").Text = folder;
			page.SaveConfig();
			page = Page("200Editor", "100Tools");
			Find<SpinEdit>(page, "speMaxObjPaletteObjs").Value = 7;
			page.SaveConfig();
			page = Page("200Editor", "400Debugger");
			Find<CheckEdit>(page, "chkCloseEditors").Checked = closeEditors;
			page.SaveConfig();
			page = Page("001Environment", "500Diagrams");
			Find<CheckEdit>(page, "showDependencies").Checked = showDependencies;
			Find<SpinEdit>(page, "toadSpinEditMaxObjects").Value = 7;
			page.SaveConfig();
			Global.Settings.SaveSettings();
			Global.Settings = ToadSettings.LoadSettings();

			Assert.Equal(300, Global.Settings.InitialQueryFetch);
			Assert.Equal(30, Global.Settings.CommandTimeout);
			Assert.Equal(folder, Global.Settings.ConnectionImportExportDir);
			Assert.Equal(7, EditorSettings.Instance.MaxObjectDetailsObjects);
			Assert.Equal(closeEditors, DebuggerSettings.Instance.CloseEditors);
			Assert.Equal(showDependencies, DefaultDiagramSettings.Instance.ShowDependencies);
			Assert.Equal(300m, Find<SpinEdit>(Page("300Database", "100General"), "prefetch").Value);
			Assert.Equal(30m, Find<SpinEdit>(Page("300Database", "200Timeouts"), "edCommandTimeout").Value);
			Assert.Equal(folder, Find<ComboBoxEdit>(Page("300Database", "300Connections"), "connectionDirectoryEdit").Text);
			Assert.Equal(7m, Find<SpinEdit>(Page("200Editor", "100Tools"), "speMaxObjPaletteObjs").Value);
			Assert.Equal(closeEditors, Find<CheckEdit>(Page("200Editor", "400Debugger"), "chkCloseEditors").Checked);
			Assert.Equal(showDependencies, Find<CheckEdit>(Page("001Environment", "500Diagrams"), "showDependencies").Checked);
			Assert.Equal(7m, Find<SpinEdit>(Page("001Environment", "500Diagrams"), "toadSpinEditMaxObjects").Value);
		}
	}
}
