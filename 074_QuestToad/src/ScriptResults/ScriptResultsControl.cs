using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraTab;
using Quest.FastData;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.ExplainPlan;
using Quest.Toad.Grid;
using Quest.Toad.Notification;
using Quest.Toad.Util;

namespace Quest.Toad.ScriptResults
{
    /// <summary>
    /// The results of running SQL: a tab per result set (each a ScriptResultsGridControl), the
    /// messages of the statements (output entries of its output connection and of the results
    /// added), and the explain plan. Used embedded in an editor or query builder, and as the
    /// tool window that results of other script engines go to.
    /// </summary>
    public class ScriptResultsControl : BaseUserControl
    {
        private readonly TabControl innerTabControl = new TabControl();
        private readonly TabPage resultsPage = new TabPage();
        private readonly TabPage messagesPage = new TabPage();
        private TabPage explainPage;
        private readonly XtraTabControl resultSetTabControl = new XtraTabControl();
        private readonly ScriptOutputControl outputControl = new ScriptOutputControl(true);
        private readonly OutputStorageHandler storage;
        private ExplainPlanControl explainPlanControl;
        private IConnection connection;
        private IConnection outputConnection;
        private IDbConnection outputDbConnection;

        public ScriptResultsControl()
            : this(null)
        {
        }

        public ScriptResultsControl(IConnection connection)
        {
            this.connection = connection;
            this.storage = new OutputStorageHandler(new OutputSelectionHandler(this.SelectOutput));

            this.resultsPage.Text = Global.GetString(typeof(ScriptResultsControl), "Data Grid");
            this.messagesPage.Text = Global.GetString(typeof(ScriptResultsControl), "Messages");
            this.resultSetTabControl.Dock = DockStyle.Fill;
            this.resultsPage.Controls.Add(this.resultSetTabControl);
            this.outputControl.Dock = DockStyle.Fill;
            this.outputControl.Storage = this.storage;
            this.messagesPage.Controls.Add(this.outputControl);
            this.innerTabControl.Dock = DockStyle.Fill;
            this.innerTabControl.TabPages.Add(this.resultsPage);
            this.innerTabControl.TabPages.Add(this.messagesPage);
            this.Controls.Add(this.innerTabControl);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.storage.Dispose();
            }
            base.Dispose(disposing);
        }

        public TabControl InnerTabControl
        {
            get { return this.innerTabControl; }
        }

        public XtraTabControl ResultSetTabControl
        {
            get { return this.resultSetTabControl; }
        }

        /// <summary>The messages: one row an output entry.</summary>
        public FastTable MessagesInternalData
        {
            get { return this.storage.FastTable; }
        }

        /// <summary>The result of the result set tab shown, or null.</summary>
        public CommandResult CommandResult
        {
            get
            {
                ScriptResultsGridControl grid = SelectedGrid;
                return grid != null ? grid.CommandResult : null;
            }
        }

        private ScriptResultsGridControl SelectedGrid
        {
            get
            {
                XtraTabPage page = this.resultSetTabControl.SelectedTabPage;
                return page != null && page.Controls.Count > 0 ? page.Controls[0] as ScriptResultsGridControl : null;
            }
        }

        private IEnumerable<ScriptResultsGridControl> Grids
        {
            get
            {
                foreach (XtraTabPage page in this.resultSetTabControl.TabPages)
                {
                    ScriptResultsGridControl grid = page.Controls.Count > 0 ? page.Controls[0] as ScriptResultsGridControl : null;
                    if (grid != null)
                    {
                        yield return grid;
                    }
                }
            }
        }

        /// <summary>Output entries of the output connection are shown here (not in the main output).</summary>
        private void SelectOutput(object sender, OutputSelectionArgs args)
        {
            OutputEventArgs.OutputCategory category = args.Entry.Category;
            if (this.outputConnection != null && category.Connection == this.outputConnection
                && (this.outputDbConnection == null || category.DbConnection == this.outputDbConnection))
            {
                args.Handled = true;
            }
        }

        public void SetOutputConnection(IConnection connection, IDbConnection dbConnection)
        {
            this.outputConnection = connection;
            this.outputDbConnection = dbConnection;
        }

        public void UpdateConnection(IConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Shows a table result before its statement has finished, so its rows stream in; adding it
        /// again when the statement finishes does not repeat it.
        /// </summary>
        public void PrePostCommandResult(CommandResult result)
        {
            ShowResultSet(result);
        }

        /// <summary>Shows a table result in a result set tab and writes the statement's message.</summary>
        public void AddCommandResult(CommandResult result)
        {
            if (result == null)
            {
                return;
            }
            if (result.Result is FastTable)
            {
                ShowResultSet(result);
            }
            this.storage.AddEntry(result);
        }

        public void AddCommandResult(List<CommandResult> results)
        {
            foreach (CommandResult result in results)
            {
                AddCommandResult(result);
            }
        }

        private void ShowResultSet(CommandResult result)
        {
            foreach (ScriptResultsGridControl grid in Grids)
            {
                if (grid.HasResult(result))
                {
                    return;
                }
            }
            ScriptResultsGridControl gridControl = new ScriptResultsGridControl();
            gridControl.Dock = DockStyle.Fill;
            XtraTabPage page = new XtraTabPage();
            page.Text = Global.GetString(typeof(ScriptResultsControl), "Result {0}", this.resultSetTabControl.TabPages.Count + 1);
            // The grids' compare menus name a result by its Tag.
            result.Tag = page.Text;
            page.Controls.Add(gridControl);
            this.resultSetTabControl.TabPages.Add(page);
            gridControl.AddCommandResult(result);
            this.resultSetTabControl.SelectedTabPage = page;
            this.innerTabControl.SelectedTab = this.resultsPage;
        }

        /// <summary>The results of every result set tab.</summary>
        public List<CommandResult> GetCommandResults()
        {
            List<CommandResult> results = new List<CommandResult>();
            foreach (ScriptResultsGridControl grid in Grids)
            {
                results.AddRange(grid.GetCommandResults());
            }
            return results;
        }

        public List<ToadGridControl> GetResultGrids()
        {
            List<ToadGridControl> grids = new List<ToadGridControl>();
            foreach (ScriptResultsGridControl grid in Grids)
            {
                grids.Add(grid.GridControl);
            }
            return grids;
        }

        /// <summary>Saves the edits pending in the result grids.</summary>
        public void PostChanges()
        {
            foreach (ScriptResultsGridControl grid in Grids)
            {
                grid.PostChanges();
            }
        }

        public void RemoveOutputCategory(string caption)
        {
            this.storage.RemoveCategory(caption);
        }

        public void ClearScriptOutput()
        {
            this.storage.Clear();
        }

        /// <summary>Removes the result sets and the messages.</summary>
        public void Clear()
        {
            foreach (XtraTabPage page in new List<XtraTabPage>(this.resultSetTabControl.TabPages))
            {
                this.resultSetTabControl.TabPages.Remove(page);
                page.Dispose();
            }
            ClearScriptOutput();
        }

        public void ShowResults()
        {
            this.innerTabControl.SelectedTab = this.resultsPage;
        }

        public void FocusResultSetsGrid()
        {
            ShowResults();
            ScriptResultsGridControl grid = SelectedGrid;
            if (grid != null)
            {
                grid.GridControl.Focus();
            }
        }

        public void Explain(IConnection connection)
        {
            Explain((Connection)connection, false);
        }

        /// <summary>Shows the explain plan tab and explains the statement of the active document.</summary>
        public void Explain(Connection connection, bool refresh)
        {
            if (this.explainPage == null)
            {
                this.explainPlanControl = new ExplainPlanControl();
                this.explainPlanControl.Dock = DockStyle.Fill;
                this.explainPage = new TabPage(Global.GetString(typeof(ScriptResultsControl), "Explain Plan"));
                this.explainPage.Controls.Add(this.explainPlanControl);
                this.innerTabControl.TabPages.Add(this.explainPage);
            }
            this.innerTabControl.SelectedTab = this.explainPage;
            this.explainPlanControl.Explain(connection, refresh);
        }

        public void CloseExplainPlan()
        {
            if (this.explainPage != null)
            {
                // the results tab first: Mono's TabControl, removing the selected last tab, reads it at its old index, past the end
                this.innerTabControl.SelectedTab = this.resultsPage;
                this.innerTabControl.TabPages.Remove(this.explainPage);
                this.explainPage.Dispose();
                this.explainPage = null;
                this.explainPlanControl = null;
            }
        }

        /// <summary>Shows the result in the results tool window.</summary>
        public static void ShowCommandResult(CommandResult result, bool bringToFront)
        {
            ScriptResultsControl control = (ScriptResultsControl)Global.MainForm.GetToolWin(typeof(ScriptResultsControl), bringToFront);
            if (control != null)
            {
                control.AddCommandResult(result);
            }
        }

        /// <summary>A script engine's CommandExecuted handler that shows its results in the results tool window.</summary>
        public static void ShowCommandResultCallback(object sender, ScriptEngineEventArgs e)
        {
            Global.BeginInvoke(new Action<CommandResult, bool>(ShowCommandResult), new object[] { e.Result, true });
        }
    }
}
