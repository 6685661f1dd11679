using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quest.Toad.Db;
using Quest.Toad.Doe.Components;
using Quest.Toad.Doe.Testing;
using Quest.Toad.Doe.Testing.Changes;
using Quest.Toad.Doe.Testing.Scripting;
using Quest.Toad.Processing.Callbacks;
using Quest.Toad.Trl;
using Xunit;

namespace Toad.Tests
{
	/// <summary>
	/// An object-dialog test as the test document saves and opens it: a .doetestx package with the
	/// controller that made it, the metadata, the scripts and the recorded steps (written by the
	/// serialization core's formatters), read back through the controller the file names, and its
	/// steps applied to a dialog's property object.
	/// </summary>
	public class DoeTestingTests
	{
		/// <summary>
		/// The controller of the test's own tests: its tests are change-recording ones.
		/// </summary>
		public sealed class RecordingController : DoeTestController
		{
			protected override DoeTest CreateTestInternal() { return new TestChangesDoeTest(); }
			public override string GetDDLScript(ICallBack callback, IConnection connection, string changeScript, DoeTestMetadata metadata) { throw new NotSupportedException(); }
			protected override string CreateEnvironment(ICallBack callback, DoeTest test, IConnection connection) { throw new NotSupportedException(); }
			protected override void ClearEnvironments(ICallBack callback, IConnection connection, params string[] schemas) { throw new NotSupportedException(); }
			protected override void CompareChangesInternal(ICallBack callback, DoeTest test, string actualScript, IConnection connection, string baseSchema) { throw new NotSupportedException(); }
			protected override void FillSteps(ICallBack callback, IDoeFormTesting form, DoeTest test) { throw new NotSupportedException(); }
			protected override IDoeFormTesting CreateFormInternal(DoeTest test, ITrl trl) { throw new NotSupportedException(); }
		}

		public sealed class Column
		{
			[Testing(true)]
			public string Name { get; set; }
			public string Type { get; set; }
		}

		public sealed class Storage
		{
			public string Engine { get; set; }
		}

		/// <summary>A table dialog's properties: plain values, an object and a collection.</summary>
		public sealed class TableProperties
		{
			public TableProperties()
			{
				Storage = new Storage();
				Columns = new List<Column> { new Column { Name = "id", Type = "int" }, new Column { Name = "old", Type = "text" } };
			}
			public string Comment { get; set; }
			public int RowFormat { get; set; }
			public Storage Storage { get; private set; }
			public List<Column> Columns { get; private set; }
			public Column AddColumn()
			{
				var column = new Column();
				Columns.Add(column);
				return column;
			}
		}

		private static TestObjectChanges Changes(EnumActionType action, params TestPropertyChanges[] properties)
		{
			var changes = new TestObjectChanges { ActionType = action };
			changes.Properties.AddRange(properties);
			return changes;
		}

		private static TestPropertyChanges Set(string name, object value)
		{
			return new TestPropertyChanges { PropertyName = name, Value = value };
		}

		[Fact]
		public void SavedTestOpensThroughItsControllerAndItsStepsReplayOnTheDialogProperties()
		{
			var steps = Changes(EnumActionType.Alter, Set("Comment", "orders of the day"), Set("RowFormat", 3));
			TestObjectChanges storage = Changes(EnumActionType.Modify, Set("Engine", "InnoDB"));
			storage.PropertyName = "Storage";
			steps.Objects.Add(storage);
			var columns = new TestCollectionPropertyChanges { PropertyName = "Columns", AddNewItemMethod = "AddColumn" };
			columns.Changes.Add(new KeyValuePair<object, TestObjectChanges>(null, Changes(EnumActionType.Create, Set("Name", "added"), Set("Type", "date"))));
			columns.Changes.Add(new KeyValuePair<object, TestObjectChanges>("id", Changes(EnumActionType.Modify, Set("Type", "bigint"))));
			columns.Changes.Add(new KeyValuePair<object, TestObjectChanges>("old", Changes(EnumActionType.Drop)));
			steps.Collections.Add(columns);

			var test = (TestChangesDoeTest)new RecordingController().CreateTest();
			test.Name = "orders";
			test.Metadata.ProviderType = "MySQL";
			test.Metadata.ActionType = EnumActionType.Alter;
			test.Metadata.ObjectTrl = "mysql://h15b_doe/TABLE/orders";
			test.BaseScript = "CREATE TABLE orders (id INT, old TEXT);";
			test.ChangeScript = "ALTER TABLE orders COMMENT 'orders of the day';";
			test.Steps = steps;

			string dir = Path.Combine(Path.GetTempPath(), "DoeTest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				test.Save(new FileInfo(Path.Combine(dir, "orders.txt")));
				string file = Path.Combine(dir, "orders" + DoeTest.FileExtension);

				var loaded = Assert.IsType<TestChangesDoeTest>(DoeTest.LoadTest(file));
				Assert.Equal("orders", loaded.Name);
				Assert.Equal(typeof(RecordingController).FullName, loaded.ControllerInfo.TypeName);
				Assert.Equal(EnumActionType.Alter, loaded.Metadata.ActionType);
				Assert.Equal("mysql://h15b_doe/TABLE/orders", loaded.Metadata.ObjectTrl);
				Assert.Equal(test.BaseScript, loaded.BaseScript);
				Assert.Equal(test.ChangeScript, loaded.ChangeScript);

				var properties = new TableProperties();
				PropertyLoader.ApplyChanges(properties, loaded.Steps);
				Assert.Equal("orders of the day", properties.Comment);
				Assert.Equal(3, properties.RowFormat);
				Assert.Equal("InnoDB", properties.Storage.Engine);
				Assert.Equal(new[] { "id:bigint", "added:date" }, properties.Columns.Select(c => c.Name + ":" + c.Type));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		/// <summary>A test file whose steps hold a value of a type that no dialog property holds is refused.</summary>
		[Fact]
		public void ATestWhoseStepsHoldAnotherTypeIsRefused()
		{
			var test = (TestChangesDoeTest)new RecordingController().CreateTest();
			test.Name = "orders";
			test.Steps = Changes(EnumActionType.Alter, Set("Comment", new FileInfo("orders.txt")));
			string dir = Path.Combine(Path.GetTempPath(), "DoeTest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				test.Save(new FileInfo(Path.Combine(dir, "orders.txt")));
				Assert.Throws<FileFormatException>(() => DoeTest.LoadTest(Path.Combine(dir, "orders" + DoeTest.FileExtension)));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		/// <summary>
		/// A test opened from its file in the main window (as File > Open does, through the
		/// file association), saved with Save As to another file, then saved with plain Save: the
		/// plain Save goes to the file of the Save As, and the opened file is left alone.
		/// </summary>
		[Fact]
		public void SaveAfterSaveAsWritesTheNewFileNotTheOpenedOne()
		{
			QueryBuilderTests.Connection();
			var window = (Quest.Toad.Gui.MainForm)Quest.Toad.Util.Global.MainForm;
			var test = new RecordingController().CreateTest();
			test.Name = "orders";
			test.Metadata.ObjectTrl = "mysql://h15b_doe/TABLE/orders";
			string dir = Path.Combine(Path.GetTempPath(), "DoeTest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				string opened = Path.Combine(dir, "orders" + DoeTest.FileExtension);
				string savedAs = Path.Combine(dir, "orders-copy" + DoeTest.FileExtension);
				test.Save(new FileInfo(opened));
				window.OpenFile(opened);
				var document = window.Documents.Cast<Quest.Toad.Gui.DocumentForm>().Single(d => d.FileName == opened);

				document.DoFileSaveAs(savedAs);
				File.Delete(opened);
				File.Delete(savedAs);
				Assert.True(window.SaveFile(document));

				Assert.True(File.Exists(savedAs));
				Assert.False(File.Exists(opened));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}
	}
}
