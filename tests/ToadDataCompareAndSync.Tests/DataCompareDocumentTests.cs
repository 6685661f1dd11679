using System.Linq;
using System.Windows.Forms;
using Quest.Toad.ActionManagement;
using Quest.Toad.DataCompareAndSync.Plugin;
using Quest.Toad.Util;
using Xunit;

namespace ToadDataCompareAndSync.Tests
{
    [Collection("dcui")]
    public class DataCompareDocumentTests
    {
        readonly Databases db;
        public DataCompareDocumentTests(Databases db) { this.db = db; }

        internal static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Jobs 16, 18, 19: the Data Compare action opens the document; a project file opened in it
        /// opened in the program (File > Open, project manager) is compared, each pair's counts in its grid, the document named after the file and not modified.</summary>
        [Fact]
        public void DocumentOpensAndComparesAProjectFile()
        {
            db.LayOutPlugin();
            string file = db.SaveProject("document", "toad");
            ActionEntry action = ActionManager.GetActionByName("ToadDataCompareAndSync.ToadDataCompareAndSync");
            Assert.NotNull(action);
            Databases.ShowMainWindow();
            action.Invoker.Invoke(action);
            Assert.IsType<PluginForm>(Global.MainForm.ActiveDocument);

            Global.MainForm.OpenFile(file);
            var document = Assert.IsType<PluginForm>(Global.MainForm.ActiveDocument);

            Assert.Equal(file, document.FileName);
            Assert.False(document.IsModified);
            Assert.True(document.CanSaveFile);
            DataGridView grid = Find<DataGridView>(document);
            Assert.Equal(new object[] { "dcui_src.t - dcui_tgt.t", 1L, 1L, 1L, 1L, 0, null },
                grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray());
        }
    }
}
