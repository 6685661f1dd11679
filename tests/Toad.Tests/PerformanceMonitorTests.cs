/*
 * Runs the performance monitor control against a fake TRL whose controller emits data points only
 * when the test calls TestData.Point. Capture clicks the toolbar's start/stop button, feeds
 * points, then clicks it again. The monitor writes each finished capture as a .psnp snapshot and
 * compares the latest capture with the earlier one in its counter grid. Private members (the
 * button field, the snapshot loader, PointsCount) are reached by reflection. The tests also set
 * Global.Settings and Global.ApplicationDataDirectory, so they depend on the assembly-wide serial
 * test order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.PerformanceMonitor;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Xunit;

namespace Toad.Tests
{
	/// <summary>
	/// The performance monitor over an object whose TRL hands out a performance controller (none of
	/// the program's TRLs does): a capture started and stopped from its toolbar is saved as a
	/// snapshot, and a second capture is compared with it, counter by counter, in the grid.
	/// </summary>
	public class PerformanceMonitorTests
	{
		/// <summary>The data source: the test hands it each data point.</summary>
		public sealed class TestData : IPerformanceData
		{
			public event Action<DateTime, Dictionary<string, double>> NewDataPoint;
			public void PrepareGetData() { }
			public void Pause() { }
			public void Resume() { }
			public int IntervalTime { get; set; }
			public void Dispose() { }
			/// <summary>
			/// Raises NewDataPoint directly, so it must only be called once the monitor has
			/// subscribed; Capture calls it only after the start click. Each point carries one
			/// value, under the key that InitCharts registers as the counter.
			/// </summary>
			public void Point(DateTime time, double cpu) { NewDataPoint(time, new Dictionary<string, double> { { "cpu_usage", cpu } }); }
		}

		/// <summary>One chart with one counter, where less is better.</summary>
		public sealed class TestController : PerformanceController
		{
			public readonly TestData Data = new TestData();
			protected override IPerformanceData GetPerformanceData(IConnection connection) { return Data; }
			protected override void InitCharts()
			{
				CreateChart("cpu", "CPU", true);
				CreateCounter("cpu", "cpu_usage", "CPU usage", "Server", Color.Red, "N2", "%", true, true);
			}
		}

		/// <summary>An object of the given interfaces answering each property from a table.</summary>
		private sealed class Fake : RealProxy
		{
			/// <summary>
			/// Answers each interface call from this table. A "get_" prefix is stripped first, so a
			/// property getter looks up the bare property name. Any name not in the table returns
			/// the return type's default: zero or false for value types, and null for reference
			/// types and void.
			/// </summary>
			private readonly Dictionary<string, object> values;
			private Fake(Type type, Dictionary<string, object> values) : base(type) { this.values = values; }
			public static T Of<T>(Dictionary<string, object> values) { return (T)new Fake(typeof(T), values).GetTransparentProxy(); }
			public override IMessage Invoke(IMessage msg)
			{
				var call = (IMethodCallMessage)msg;
				object value;
				string name = call.MethodName.StartsWith("get_") ? call.MethodName.Substring(4) : call.MethodName;
				if (!values.TryGetValue(name, out value))
				{
					Type type = ((MethodInfo)call.MethodBase).ReturnType;
					value = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
				}
				return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
			}
		}

		/// <summary>The monitored object: a TRL that hands out the controller.</summary>
		public sealed class MonitoredTrl : ITrl, IPerformanceMonitorTrl
		{
			/// <summary>
			/// One controller per TRL instance, handed out on every request, so the test can reach
			/// the data source the monitor reads through trl.Controller.Data.
			/// </summary>
			public readonly TestController Controller = new TestController();
			public IConnection Connection { get; set; }
			public ITrlParser Parser { get { return null; } }
			public string Name { get { return "server"; } }
			public string Description { get; set; }
			public string Location { get { return "test://server"; } }
			public bool Disposed { get { return false; } }
			public PerformanceController GetPermormanceMonitorController() { return Controller; }
		}

		/// <summary>
		/// Walks the whole control tree depth first, yielding each parent before its children, so
		/// that grids and labels nested inside panels are found.
		/// </summary>
		private static IEnumerable<Control> All(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				yield return c;
				foreach (Control d in All(c))
					yield return d;
			}
		}

		/// <summary>
		/// One toolbar button toggles between starting and stopping a capture, so two clicks
		/// bracket one capture.
		/// </summary>
		private static void ClickStartStop(PerformanceControl monitor)
		{
			((DevExpress.XtraBars.BarItem)typeof(PerformanceControl).GetField("barbtnStopStart", BindingFlags.NonPublic | BindingFlags.Instance)
				.GetValue(monitor)).PerformClick();
		}

		/// <summary>
		/// Sends a point of 0 at start, then each value two seconds apart. For example, 20 and 30
		/// go out at +2 s and +4 s.
		/// </summary>
		private static void Capture(PerformanceControl monitor, TestData data, DateTime start, params double[] values)
		{
			ClickStartStop(monitor);
			data.Point(start, 0);
			for (int i = 0; i < values.Length; i++)
				data.Point(start.AddSeconds(2 * (i + 1)), values[i]);
			ClickStartStop(monitor);
		}

		/// <summary>
		/// Reaches the snapshot manager's non-public static loader, which takes a file path.
		/// Because it is called through MethodInfo.Invoke, its exceptions arrive wrapped in
		/// TargetInvocationException.
		/// </summary>
		private static readonly MethodInfo LoadSnapshot = typeof(PerformanceControl).Assembly.GetType("Quest.Toad.PerformanceMonitor.PerformanceSnapshotManager")
			.GetMethod("LoadSnapshot", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(string) }, null);

		/// <summary>A snapshot file whose header holds a type that no snapshot holds is refused.</summary>
		[Fact]
		public void ASnapshotFileHoldingAnotherTypeIsRefused()
		{
			string file = Path.GetTempFileName();
			try
			{
				// A serialized FileInfo is a valid BinaryFormatter stream whose type is not a
				// snapshot type, so the loader's type check is expected to reject it with a
				// SerializationException.
				using (Stream stream = File.Create(file))
					new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, new FileInfo(file));
				var error = Assert.Throws<TargetInvocationException>(() => LoadSnapshot.Invoke(null, new object[] { file }));
				Assert.IsType<System.Runtime.Serialization.SerializationException>(error.InnerException);
			}
			finally
			{
				File.Delete(file);
			}
		}

		/// <summary>
		/// The counters' settings are written out when the monitor first opens and applied when it
		/// opens again: a counter hidden in the grid stays hidden.
		/// </summary>
		[Fact]
		public void ACounterHiddenInTheGridStaysHiddenWhenTheMonitorOpensAgain()
		{
			ToadSettings settings = new ToadSettings();
			settings.SetupDefaults();
			Global.Settings = settings;
			// Hides the first counter through the grid's view, then disposes the monitor. The
			// second monitor, built on a fresh TRL, should read that choice back from the saved
			// settings.
			using (var monitor = new PerformanceControl(new MonitoredTrl()))
				((DevExpress.XtraGrid.Views.Base.ColumnView)All(monitor).OfType<DevExpress.XtraGrid.GridControl>().Single().MainView).SetRowCellValue(0, "Visible", false);
			using (var monitor = new PerformanceControl(new MonitoredTrl()))
			{
				DataTable counters = (DataTable)All(monitor).OfType<DevExpress.XtraGrid.GridControl>().Single().DataSource;
				Assert.Equal(false, counters.Rows[0]["Visible"]);
			}
		}

		[Fact]
		public void CapturesAreSavedAsSnapshotsAndTheSecondIsComparedWithTheFirst()
		{
			// A fresh data folder per run, deleted at the end, so that earlier runs leave nothing
			// behind.
			string dir = Path.Combine(Path.GetTempPath(), "ToadTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Global.ApplicationDataDirectory = dir;
			try
			{
				ToadSettings settings = new ToadSettings();
				settings.SetupDefaults();
				Global.Settings = settings;
				var trl = new MonitoredTrl();
				// The connection's ConnectOptions yields a mediator whose HostName is expected to
				// prefix the snapshot's file name.
				var mediator = Fake.Of<IConnectMediator>(new Dictionary<string, object> { { "HostName", "perfhost" } });
				trl.Connection = Fake.Of<IConnection>(new Dictionary<string, object> { { "ConnectOptions", mediator } });

				using (var monitor = new PerformanceControl(trl))
				{
					Capture(monitor, trl.Controller.Data, new DateTime(2024, 1, 1, 10, 0, 0), 20, 30);
					string[] snapshots = Directory.GetFiles(PerformanceMonitorSettings.Instance.PerformanceMonitorSnapshotFolderPath, "*.psnp");
					Assert.Single(snapshots);
					Assert.StartsWith("perfhost_", Path.GetFileName(snapshots[0]));
					// the saved snapshot opens as the snapshot manager opens it
					object loaded = LoadSnapshot.Invoke(null, new object[] { snapshots[0] });
					// Expects 2 of the three points sent, the leading 0 not being counted.
					Assert.Equal(2, (int)loaded.GetType().GetProperty("PointsCount", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(loaded));

					// With the first capture now saved, this second capture is compared against
					// it.
					Capture(monitor, trl.Controller.Data, new DateTime(2024, 1, 1, 11, 0, 0), 50, 70);
					Assert.Equal(2, Directory.GetFiles(PerformanceMonitorSettings.Instance.PerformanceMonitorSnapshotFolderPath, "*.psnp").Length);

					DataTable counters = (DataTable)All(monitor).OfType<DevExpress.XtraGrid.GridControl>().Single().DataSource;
					DataRow cpu = counters.Rows[0];
					Assert.Equal("CPU usage", cpu["Counter"]);
					// Expects 60.00 = (50+70)/2 for this capture and 25.00 = (20+30)/2 for the
					// snapshot, neither counting the leading 0. For a counter where less is
					// better, 60 against 25 should read "worse".
					Assert.Equal("60.00", cpu["Avg"]);
					Assert.Equal("25.00", cpu["SnapshotAvg"]);
					Assert.Equal("worse", cpu["Result"]);
					Assert.Contains("is worse than", All(monitor).OfType<DevExpress.XtraEditors.LabelControl>().Single(l => l.Name == "lblVerdict").Text);
				}
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}
	}
}
