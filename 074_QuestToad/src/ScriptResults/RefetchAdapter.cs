/*
 * Reexecutes a grid's query in the background after the user confirms and swaps the grid's table
 * for the refetched one. RefetchData checks the grid, cancels any running fetch, prepares the
 * connection (schema and commit), then creates an instance that subscribes to the adapter and grid
 * events and starts the fill. The instance is kept alive only by those subscriptions, and it
 * unhooks itself when the fill is done or the grid is disposed.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Grid;
using Quest.Toad.Editor;
using Quest.Toad.Parser;
using Quest.Toad.Util;
using Quest.Toad.Gui.Confirmations;

namespace Quest.Toad.ScriptResults {
  public class RefetchAdapter : IDisposable {
    private ToadGridControl grid;
    private CommandResult result;
    private IFastDataAdapter adapter;
    private readonly int index;

    public delegate void ModifyAdapterDelegate(ToadGridControl control, ToadDataAdapter adapter,
        CommandResult result);

    /// <summary>
    /// The current table's index is captured so only the matching result set replaces the grid
    /// data. If the adapter has no select text, a command is built from the first parser chunk of
    /// the statement; it is taken from a temporary adapter and cleared there before that adapter is
    /// disposed.
    /// </summary>
    private RefetchAdapter(ToadGridControl grid, CommandResult result) {
      this.grid = grid;
      this.result = result;
      index = ((FastTable)grid.DataSource).TableIndex;
      adapter = grid.Adapter;
      grid.Disposed += grid_Disposed;
      adapter.SchemaReady += adapter_SchemaReady;
      adapter.Done += adapter_Done;
      ToadDataAdapter tda = adapter as ToadDataAdapter;
      if (tda != null && String.IsNullOrEmpty(tda.DbDataAdapter.SelectCommand.CommandText))
        foreach (IParserChunk chunk in tda.Connection.Parser.Chunks(result.Command))
          using (ToadDataAdapter xpda = tda.Connection.AdapterSpecialExecute(ConnectionType.Read,
              result.Command, Global.StatementParameters(tda.Connection, chunk.Text, null, chunk))) {
            adapter.DbDataAdapter.SelectCommand = xpda.DbDataAdapter.SelectCommand;
            xpda.DbDataAdapter.SelectCommand = null;
            break;
          }
      adapter.FillBackground();
    }

    private void adapter_SchemaReady(object sender, FastTableArgs args) {
      // Ignored once the grid uses another adapter; the command result is updated only if it still
      // pointed at the grid's old table.
      if (args.Table.TableIndex == index && grid != null && grid.Adapter == adapter) {
        if (result != null && grid.DataSource == result.Result)
          result.Result = args.Table;
        grid.DataSource = args.Table;
      }
    }

    /// <summary>
    /// Unhooking and clearing adapter first means the following Dispose does not cancel the
    /// completed fill.
    /// </summary>
    private void adapter_Done(object sender, EventArgs e) {
      if (adapter != null) {
        adapter.SchemaReady -= adapter_SchemaReady;
        adapter.Done -= adapter_Done;
        adapter = null;
      }
      ((IDisposable)this).Dispose();
    }

    private void grid_Disposed(object sender, EventArgs e) {
      ((IDisposable)this).Dispose();
    }

    void IDisposable.Dispose() {
      if (adapter != null) {
        adapter.SchemaReady -= adapter_SchemaReady;
        adapter.Done -= adapter_Done;
        adapter.Cancel();
        adapter = null;
      }
      if (grid != null) {
        grid.Disposed -= grid_Disposed;
        grid = null;
      }
      result = null;
    }

    /// <summary>
    /// Returns true only when a refetch was started; a non-adapter grid, a non-table data source, a
    /// "No" answer or a failed running-script check return false. The result's default schema takes
    /// precedence over the grid's, and autocommit connections are committed before reexecution.
    /// </summary>
    public static bool RefetchData(ToadGridControl control, CommandResult result,
        ModifyAdapterDelegate modifyAdapter) {
      ToadDataAdapter adapter = control.Adapter as ToadDataAdapter;
      FastTable tb = control.DataSource as FastTable;
      if (adapter != null && tb != null && ConfirmationForm.Show(
          Gui.Confirmations.Confirmations.ReexecuteReadAll, ConfirmationButtons.YesNo,
          Global.ApplicationTitle, Global.GetString(typeof(RefetchAdapter), "To fetch this " +
          "data, Toad must reexecute the entire query.\nIf you want to fetch all the data at " +
          "the same time, please check Options > Database > General > Read LOBs when " +
          "initially fetching data.\n\nDo you want to continue?")) == DialogResult.Yes) {
        if (adapter.IsAlive)
          adapter.Cancel();
        if (ScriptEngineManager.CheckRunningScripts(adapter.DbDataAdapter.SelectCommand.Connection)) {
          CommandResult useresult = result ?? control.Tag as CommandResult;
          adapter.CheckConnectionAvailable();
          if (modifyAdapter != null)
            modifyAdapter(control, adapter, useresult);
          if (useresult != null && useresult.DefaultSchema != null)
            adapter.Connection.ChangeSchema(
                adapter.DbDataAdapter.SelectCommand.Connection, useresult.DefaultSchema);
          else if (control.DefaultSchema != null)
            adapter.Connection.ChangeSchema(
                adapter.DbDataAdapter.SelectCommand.Connection, control.DefaultSchema);
          if (adapter.Connection.AutoCommitEnabled(adapter.DbDataAdapter.SelectCommand.Connection))
            adapter.Connection.CommitConnection(adapter.DbDataAdapter.SelectCommand.Connection);
          new RefetchAdapter(control, useresult);
          return true;
        }
      }
      return false;
    }

  }
}
