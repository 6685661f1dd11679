using System.Linq;
using System.Windows.Forms;
using Quest.DataCompare.UI.ComparisonWizard;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.Controls;
using Quest.Toad.DataCompareAndSync.Plugin;
using Xunit;

namespace ToadDataCompareAndSync.Tests
{
    [Collection("dcui")]
    public class DiffViewerTests
    {
        readonly Databases db;
        public DiffViewerTests(Databases db) { this.db = db; }

        static FastTable Grid(params object[][] rows)
        {
            var t = new FastTable { TableName = "result" };
            t.Columns.Add("id", typeof(int));
            t.Columns.Add("name", typeof(string));
            foreach (var r in rows) t.AddRowAccepted(r);
            return t;
        }

        /// <summary>The grid diff viewer compares two grids' rows: the column chooser's key (id, chosen
        /// by the user: a grid has no key of its own) pairs the rows, and the view shows the counts.</summary>
        [Fact]
        public void DiffViewerComparesTwoGridsOnTheChosenKey()
        {
            var viewer = new DiffViewer();
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                var chooser = Application.OpenForms.OfType<FormChooseColumns>().FirstOrDefault();
                if (chooser == null)
                    return;
                timer.Stop();
                DataGridView columns = DataCompareDocumentTests.Find<DataGridView>(chooser);
                columns.Rows[0].Cells["Key"].Value = true;
                ((Button)chooser.AcceptButton).PerformClick();
            };
            timer.Start();
            viewer.CompareTable(Grid(new object[] { 1, "same" }, new object[] { 2, "old" }, new object[] { 3, "left" }), "Current",
                Grid(new object[] { 1, "same" }, new object[] { 2, "new" }, new object[] { 4, "right" }), "Saved");
            timer.Dispose();

            DataGridView results = DataCompareDocumentTests.Find<DataGridView>(viewer);
            Assert.Equal(new object[] { "Current - Saved", 1L, 1L, 1L, 1L, 0, null },
                results.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray());
        }

        /// <summary>The data compare actions take their icons from the plug-in's MigrationImages (the
        /// manifest's Plugin Extension), each its own picture in the program's image list.</summary>
        [Fact]
        public void ActionsTakeTheirIconsFromMigrationImages()
        {
            db.LayOutPlugin();
            int[] icons = new[] { "CompareNewProject", "CompareRefreshTree", "CompareSynchronize" }
                .Select(id => ActionManager.GetActionByName("ToadDataCompareAndSync." + id).ImageIndex).ToArray();
            Assert.All(icons, i => Assert.InRange(i, 0, GlobalComponent.Instance.ImageList.Images.Count - 1));
            Assert.Equal(3, icons.Distinct().Count());
        }
    }
}
