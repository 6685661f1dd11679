using System.Linq;
using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.Util;
using Xunit;

namespace Toad.Tests
{
	/// <summary>
	/// The main window as the program's start makes it (settings, licence, manifests, the window
	/// subscribed to the notifications): its idle processing and its menus.
	/// </summary>
	public class MainFormTests
	{
		private static bool subscribed;

		/// <summary>The window the query builder tests make, subscribed to the notifications as the program's start does.</summary>
		private static MainForm Window()
		{
			QueryBuilderTests.Connection();
			if (!subscribed)
			{
				NotificationManager.AddSubscriber(Global.MainForm);
				subscribed = true;
			}
			return (MainForm)Global.MainForm;
		}

		private sealed class Task : IBackgroundTask
		{
			public string Description { get { return "Reading rows"; } }
			public bool CanCancel { get { return false; } }
			public int TotalSteps { get { return 0; } }
			public bool Processing { get { return true; } }
			public int FinishedSteps { get { return 0; } }
			public void Cancel() { }
		}

		/// <summary>
		/// A background process (as the script engine starts one) shows in the status bar at the
		/// next idle time as one task, with its description as hint, and goes when it ends.
		/// </summary>
		[Fact]
		public void IdleTimeShowsARunningBackgroundTaskInTheStatusBar()
		{
			MainForm window = Window();
			BarEditItem progress = window.StatusBar.ItemLinks.Cast<BarItemLink>().Select(l => l.Item).OfType<BarEditItem>()
				.Single(i => i.Name == "progressItem");
			using (new BackgroundProcess(new Task()))
			{
				NotificationManager.LazyIdle(window);
				Assert.Equal("1 task", progress.EditValue);
				Assert.Equal("Reading rows", progress.Hint);
				Assert.Equal(BarItemVisibility.OnlyInRuntime, progress.Visibility);
			}
			NotificationManager.LazyIdle(window);
			Assert.Equal(BarItemVisibility.Never, progress.Visibility);
		}
	
		/// <summary>
		/// The core's manifest declares the Query menu, and the query builder's commands declared
		/// at Main/Query go on it.
		/// </summary>
		[Fact]
		public void TheQueryMenuHoldsTheQueryBuildersCommands()
		{
			MainForm window = Window();
			BarSubItem query = window.MenuBar.ItemLinks.Cast<BarItemLink>().Select(l => l.Item).OfType<ActionSubItem>()
				.Single(i => i.Caption == "&Query");
			Assert.Contains(query.ItemLinks.Cast<BarItemLink>(), l => l.Item.Caption == "E&xecute Query");
		}
	}
}
