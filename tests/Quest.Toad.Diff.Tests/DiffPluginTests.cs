using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Map;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Xunit;

namespace Quest.Toad.Diff.Tests
{
	/// <summary>
	/// The compare plug-in as the program joins it: its manifest read from the plug-in folder,
	/// the action's class found by name, and two texts compared by the code that class runs.
	/// </summary>
	public class DiffPluginTests
	{
		/// <summary>
		/// Lays the plug-in out as the build does (Plugins/Quest.Toad.Diff/ with its manifest) and
		/// reads the manifests; returns the action.
		/// </summary>
		private static readonly object layoutLock = new object();
		private static bool laidOut;

		private static ActionEntry LoadAction(string name)
		{
			lock (layoutLock)
			{
				if (!laidOut)
				{
					string dir = Path.Combine(Path.GetTempPath(), "DiffTests-" + Guid.NewGuid().ToString("N"));
					Directory.CreateDirectory(dir);
					Global.ApplicationDataDirectory = dir;
					ToadSettings settings = new ToadSettings();
					settings.SetupDefaults();
					Global.Settings = settings;
					MapValidation.Initialize();
					string bin = AppDomain.CurrentDomain.BaseDirectory;
					string plugin = Path.Combine(Global.LazyLoadedPluginDirectory.Replace('\\', Path.DirectorySeparatorChar), "Quest.Toad.Diff");
					Directory.CreateDirectory(plugin);
					File.Copy(Path.Combine(bin, "Quest.Toad.Diff.actions.xml"), Path.Combine(plugin, "Quest.Toad.Diff.actions.xml"), true);
					File.Copy(Path.Combine(bin, "Quest.Toad.Diff.dll"), Path.Combine(plugin, "Quest.Toad.Diff.dll"), true);
					ActionManager.Init();
					laidOut = true;
				}
			}
			return ActionManager.GetActionByName(name);
		}

		private static List<SyntaxEditor> Editors(Control parent)
		{
			List<SyntaxEditor> editors = new List<SyntaxEditor>();
			foreach (Control child in parent.Controls)
			{
				if (child is SyntaxEditor)
					editors.Add((SyntaxEditor)child);
				else
					editors.AddRange(Editors(child));
			}
			return editors;
		}

		/// <summary>The lines of each side that carry a difference.</summary>
		private static List<int>[] DiffLines(Control diffControl)
		{
			List<SyntaxEditor> editors = Editors(diffControl);
			Assert.Equal(2, editors.Count);
			List<int>[] lines = new List<int>[2];
			for (int side = 0; side < 2; side++)
			{
				lines[side] = new List<int>();
				for (int i = 0; i < editors[side].Document.Lines.Count; i++)
				{
					if (editors[side].Document.Lines[i].Tag != null)
						lines[side].Add(i);
				}
			}
			return lines;
		}

		/// <summary>A DiffForm made from the action's class, as the action's CompareStrings makes it.</summary>
		private static Control NewDiffControl(ActionEntry action)
		{
			object form = Activator.CreateInstance(action.Invoker.ActionType);
			return (Control)action.Invoker.ActionType.GetProperty("DiffControl").GetValue(form, null);
		}

		[Fact]
		public void ManifestJoinsTheThreeActionsToTheCompareMethodsCallersUse()
		{
			ActionEntry text = LoadAction("Diff.ShowDiffViewer");
			Assert.NotNull(text);
			Assert.Equal("Quest.Toad.Diff.DiffForm", text.Invoker.ActionType.FullName);
			Assert.NotNull(text.Invoker.ActionType.GetMethod("CompareStrings", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string) }));
			ActionEntry history = ActionManager.GetActionByName("Diff.CompareStrings");
			Assert.NotNull(history.Invoker.GetActionType("Quest.Toad.Diff.DiffForm").GetMethod("CompareStrings", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) }));
			ActionEntry grid = ActionManager.GetActionByName("Diff.ShowGridDiffViewer");
			Assert.NotNull(grid.Invoker.ActionType.GetMethod("CompareTables", new Type[] { typeof(FastTable), typeof(string), typeof(FastTable), typeof(string) }));
		}

		[Fact]
		public void TwoTextsAreComparedLineByLine()
		{
			Control diff = NewDiffControl(LoadAction("Diff.ShowDiffViewer"));
			diff.GetType().GetMethod("CompareStrings", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string) })
				.Invoke(diff, new object[] { "select a\nfrom t\nwhere x = 1\norder by a", "Left", "select a\nfrom t2\nwhere x = 1\ngroup by a\norder by a", "Right" });
			List<int>[] lines = DiffLines(diff);
			// "from t" became "from t2" (line 1 on both sides); "group by a" was inserted (line 3 on the right).
			Assert.Contains(1, lines[0]);
			Assert.Contains(1, lines[1]);
			Assert.Contains(3, lines[1]);
			Assert.DoesNotContain(0, lines[0]);
			Assert.DoesNotContain(2, lines[1]);
			Assert.DoesNotContain(4, lines[1]);
		}

		/// <summary>A result set (id, name, price) of the rows given.</summary>
		private static FastTable Items(params object[][] rows)
		{
			DataTable table = new DataTable("item");
			table.Columns.Add("id", typeof(int));
			table.Columns.Add("name", typeof(string));
			table.Columns.Add("price", typeof(int));
			foreach (object[] row in rows)
				table.Rows.Add(row);
			return new FastTable(table);
		}

		[Fact]
		public void DecliningTheKeyColumnsOpensNoGridViewer()
		{
			// The grid compare asks for the key columns from a list; Cancel there compared nothing
			// and yet opened the viewer, reporting 0 rows different.
			ActionEntry grid = LoadAction("Diff.ShowGridDiffViewer");
			// What the program's start gives a result grid: the plug-in hooks and the main window.
			PluginHookup.Hookup();
			Global.CommandLineArguments = new CommandLineArguments(new string[0]);
			if (Global.MainForm == null)
				new Quest.Toad.Gui.MainForm();
			List<string> offered = new List<string>();
			ConfirmationForm.SetConfirmationBypass(Thread.CurrentThread, delegate(object context, string text, ConfParam[] parameters)
			{
				foreach (ConfParam p in parameters)
				{
					ConfExtra extra = p as ConfExtra;
					if (extra != null && extra.Control is CheckedListBoxControl)
						foreach (CheckedListBoxItem item in ((CheckedListBoxControl)extra.Control).Items)
							offered.Add((string)item.Value);
				}
				return DialogResult.Cancel;
			}, null);
			try
			{
				object viewer = grid.Invoker.ActionType.GetMethod("CompareTables", new Type[] { typeof(FastTable), typeof(string), typeof(FastTable), typeof(string) })
					.Invoke(null, new object[] { Items(new object[] { 1, "a", 10 }, new object[] { 4, "only a", 40 }), "Left", Items(new object[] { 1, "a", 10 }, new object[] { 5, "only b", 50 }), "Right" });
				Assert.Null(viewer);
			}
			finally
			{
				ConfirmationForm.SetConfirmationBypass(Thread.CurrentThread, null, null);
			}
			Assert.Equal(new[] { "id", "name", "price" }, offered);
		}

		[Fact]
		public void GridViewerMatchesRowsByKeyAndValueAndSwapsSides()
		{
			// Keys id and name, the right result set listing them the other way round and its
			// price as a long: rows 1 and 2 are the same on both sides.
			ActionEntry grid = LoadAction("Diff.ShowGridDiffViewer");
			PluginHookup.Hookup();
			Global.CommandLineArguments = new CommandLineArguments(new string[0]);
			if (Global.MainForm == null)
				new Quest.Toad.Gui.MainForm();
			DataTable right = new DataTable("item");
			right.Columns.Add("name", typeof(string));
			right.Columns.Add("id", typeof(int));
			right.Columns.Add("price", typeof(long));
			right.Rows.Add("a", 1, 10L);
			right.Rows.Add("b", 2, 20L);
			right.Rows.Add("e", 5, 50L);
			ConfirmationForm.SetConfirmationBypass(Thread.CurrentThread, delegate(object context, string text, ConfParam[] parameters)
			{
				foreach (ConfParam p in parameters)
				{
					ConfExtra extra = p as ConfExtra;
					if (extra != null && extra.Control is CheckedListBoxControl)
						foreach (CheckedListBoxItem item in ((CheckedListBoxControl)extra.Control).Items)
							item.CheckState = (string)item.Value == "price" ? CheckState.Unchecked : CheckState.Checked;
				}
				return DialogResult.OK;
			}, null);
			try
			{
				object viewer = grid.Invoker.ActionType.GetMethod("CompareTables", new Type[] { typeof(FastTable), typeof(string), typeof(FastTable), typeof(string) })
					.Invoke(null, new object[] { Items(new object[] { 1, "a", 10 }, new object[] { 2, "b", 20 }, new object[] { 3, "c", 30 }, new object[] { 4, "d", 40 }), "Left", new FastTable(right), "Right" });
				Control diff = (Control)viewer.GetType().GetProperty("GridDiffControl").GetValue(viewer, null);
				Control status = diff.Controls.Find("statusLabel", true)[0];
				Assert.Equal("2 rows only on left, 1 rows only on right, 0 rows modified", status.Text);

				// Swapped, the right side's row is the one only on the left, and stays so when refreshed.
				diff.GetType().GetMethod("SwapSides").Invoke(diff, null);
				Assert.Equal("1 rows only on left, 2 rows only on right, 0 rows modified", status.Text);
				diff.GetType().GetMethod("RefreshDiffs").Invoke(diff, null);
				Assert.Equal("1 rows only on left, 2 rows only on right, 0 rows modified", status.Text);
			}
			finally
			{
				ConfirmationForm.SetConfirmationBypass(Thread.CurrentThread, null, null);
			}
		}

		[Fact]
		public void ScrollingTheRightPaneAfterTheLeftDraggedItMovesBothByOneLine()
		{
			Control diff = NewDiffControl(LoadAction("Diff.ShowDiffViewer"));
			string text = string.Join("\n", Array.ConvertAll(new int[200], i => "line"));
			diff.GetType().GetMethod("CompareStrings", new Type[] { typeof(string), typeof(string) }).Invoke(diff, new object[] { text, text });
			List<SyntaxEditor> editors = Editors(diff);
			using (Form form = new Form { Width = 800, Height = 400 })
			{
				diff.Dock = DockStyle.Fill;
				form.Controls.Add(diff);
				// The caret in line 15 of each pane, so that it stays in view while the panes scroll.
				foreach (SyntaxEditor editor in editors)
					editor.SelectedView.Selection.SelectRange(editor.Document.Lines[15].StartOffset, 0);
				form.Show();
				// The left pane scrolled drags the right one along; then the right pane is scrolled one line.
				editors[0].SelectedView.FirstVisibleDisplayLineIndex = 5;
				Assert.Equal(5, editors[1].SelectedView.FirstVisibleDisplayLineIndex);
				editors[1].SelectedView.FirstVisibleDisplayLineIndex = 6;
				Assert.Equal(6, editors[0].SelectedView.FirstVisibleDisplayLineIndex);
			}
		}

		/// <summary>
		/// The splitter grip dragged 30 pixels to the right, held there while the drag timer ticks
		/// twice, then released: the left pane is 30 pixels wider, and a later click on the centre
		/// strip leaves it so.
		/// </summary>
		[Fact]
		public void DraggingTheSplitterWidensTheLeftPaneByTheDragDistance()
		{
			Control diff = NewDiffControl(LoadAction("Diff.ShowDiffViewer"));
			using (Form form = new Form { Width = 800, Height = 400 })
			{
				diff.Dock = DockStyle.Fill;
				form.Controls.Add(diff);
				form.Show();
				Control left = diff.Controls.Find("pnlLeft", true)[0];
				Control centre = diff.Controls.Find("pnlCenter", true)[0];
				System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)diff.GetType().GetField("splitTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(diff);
				MethodInfo mouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
				MethodInfo mouseMove = typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance);
				MethodInfo mouseUp = typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
				MethodInfo tick = typeof(System.Windows.Forms.Timer).GetMethod("OnTick", BindingFlags.NonPublic | BindingFlags.Instance);
				int width = left.Width;

				// Pressed on the grip, moved 30 pixels right; the panes follow at each tick and the
				// cursor then stands on the grip again.
				mouseDown.Invoke(centre, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 20, 10, 0) });
				mouseMove.Invoke(centre, new object[] { new MouseEventArgs(MouseButtons.Left, 0, 50, 10, 0) });
				tick.Invoke(timer, new object[] { EventArgs.Empty });
				tick.Invoke(timer, new object[] { EventArgs.Empty });
				mouseUp.Invoke(centre, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 20, 10, 0) });
				Assert.Equal(width + 30, left.Width);

				// A click on the centre strip below the grip.
				mouseDown.Invoke(centre, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 100, 0) });
				mouseUp.Invoke(centre, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 100, 0) });
				Assert.Equal(width + 30, left.Width);
			}
		}

		[Fact]
		public void EqualTextsHaveNoDifferencesAndCaseCountsUnlessIgnored()
		{
			Control diff = NewDiffControl(LoadAction("Diff.ShowDiffViewer"));
			MethodInfo compare = diff.GetType().GetMethod("CompareStrings", new Type[] { typeof(string), typeof(string) });
			compare.Invoke(diff, new object[] { "a\nb", "a\nb" });
			Assert.Empty(DiffLines(diff)[0]);
			Assert.Empty(DiffLines(diff)[1]);

			compare.Invoke(diff, new object[] { "a\nSELECT", "a\nselect" });
			Assert.Equal(new[] { 1 }, DiffLines(diff)[0]);

			diff.GetType().GetProperty("IgnoreCase").SetValue(diff, true, null);
			diff.GetType().GetMethod("RefreshDiffs").Invoke(diff, null);
			Assert.Empty(DiffLines(diff)[0]);
		}
	}
}
