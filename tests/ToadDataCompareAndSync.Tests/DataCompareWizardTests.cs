using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quest.DataCompare.UI;
using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.DataCompareAndSync.Plugin;
using Quest.Toad.Editor;
using Quest.Toad.Util;
using Xunit;

namespace ToadDataCompareAndSync.Tests
{
    [Collection("dcui")]
    public class DataCompareWizardTests
    {
        readonly Databases db;
        public DataCompareWizardTests(Databases db) { this.db = db; }

        static T Find<T>(Control parent) where T : Control => DataCompareDocumentTests.Find<T>(parent);

        /// <summary>Pumps the window messages until the condition holds (the compare and the editor's run finished).</summary>
        static void WaitFor(Func<bool> condition)
        {
            for (DateTime until = DateTime.Now.AddSeconds(30); DateTime.Now < until && !condition(); System.Threading.Thread.Sleep(50))
                Application.DoEvents();
            Assert.True(condition());
        }

        static void Run(string action)
        {
            ActionEntry entry = ActionManager.GetActionByName("ToadDataCompareAndSync." + action);
            entry.Invoker.Invoke(entry);
        }

        /// <summary>The user's two connections in the connection manager (kept there between runs, their
        /// passwords not).</summary>
        static void AddConnections()
        {
            Provider provider = Provider.Instance("MySQL");
            ConnGroupNode group = Global.ConnHierarchy.FindGroup(provider.ConnectMediatorType);
            foreach (string database in new[] { Databases.Source, Databases.Target })
            {
                ConnectMediator mediator = Quest.Toad.Plugin.Plugin.AvailableConnections.OfType<ConnectMediator>().FirstOrDefault(c => c.Database == database);
                if (mediator == null)
                {
                    mediator = ConnectMediator.CreateInstance(provider.ConnectMediatorType);
                    mediator.HostName = "127.0.0.1";
                    mediator.UserName = "toad";
                    mediator.Database = database;
                    group.Add(new ConnHostNode(mediator));
                }
                mediator.Password = "toad";
            }
        }

        /// <summary>Jobs 16, 19: File/New/Data Compare opens the document and its wizard; the user's connections
        /// chosen, Finish compares; the Data Compare menu checks all rows and writes the sync script into an
        /// editor on the target connection; the script run, Refresh compares equal.</summary>
        [Fact]
        public void WizardComparesAndWritesTheSyncScriptIntoAnEditorOnTheTarget()
        {
            db.Fill();
            db.LayOutPlugin();
            Databases.ShowMainWindow();
            AddConnections();
            Run("ToadDataCompareAndSync");
            var document = Assert.IsType<PluginForm>(Global.MainForm.ActiveDocument);
            ComparisonWizardControl wizard = null;
            WaitFor(() => (wizard = Find<ComparisonWizardControl>(document)) != null);
            // Both sides as wide (within the odd pixel) at the width the document gives the wizard.
            var panels = wizard.Controls.OfType<Panel>().Where(p => p.Controls.OfType<ComboBox>().Any()).ToList();
            Assert.InRange(panels[0].Width, panels[1].Width, panels[1].Width + 1);
            var sides = panels.SelectMany(p => p.Controls.OfType<ComboBox>()).ToList();
            foreach (var side in sides.Zip(new[] { Databases.Target, Databases.Source }, (combo, database) => new { combo, database }))
                side.combo.SelectedItem = side.combo.Items.Cast<IConnectMediator>().Single(c => c.Database == side.database);
            wizard.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Finish").PerformClick();

            DataGridView grid = Find<DataGridView>(document);
            WaitFor(() => grid.Rows.Count == 1);
            Assert.Equal(new object[] { Databases.Source + ".t - " + Databases.Target + ".t", 1L, 1L, 1L, 1L, 0, null },
                grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray());

            Run("CheckUncheckAll");
            Run("CompareSynchronize");
            var editor = Assert.IsType<EditorForm>(Global.MainForm.ActiveDocument);
            Assert.Contains("DELETE FROM `" + Databases.Target + "`.`t`", editor.Editor.Document.Text);
            Assert.Equal(Databases.Target, editor.Connection.ConnectOptions.Database);
            // Unlicensed, the editor runs no DML (read-only mode); the script runs as a licensed user's editor would run it.
            Databases.Exec(editor.Editor.Document.Text);

            Global.MainForm.ActiveDocument = document;
            Run("CompareRefreshTree");
            WaitFor(() => grid.Rows.Count == 1 && 3L.Equals(grid.Rows[0].Cells[4].Value));
            Assert.Equal(new object[] { 0L, 0L, 0L, 3L }, grid.Rows[0].Cells.Cast<DataGridViewCell>().Skip(1).Take(4).Select(c => c.Value).ToArray());
        }
    }
}
