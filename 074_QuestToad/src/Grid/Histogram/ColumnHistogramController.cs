/*
 * Charts how often each value occurs in one column of a FastTable, showing the most or least
 * frequent values. When the table carries a "TableName" extended property, RefreshData starts
 * three background script engines, each on its own executing connection: a grouped frequency
 * query, the supplied row-count SQL and a MIN/MAX query. Their CommandExecuted handlers fill
 * _data, _count and the min/max labels, and each ExecutionFinished handler releases its
 * connection. Without a table name, the counts are computed in memory with LINQ on a worker
 * thread, and the results reach the UI through Global.BeginInvoke and the LinqDone event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Processing;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;
using System.Threading;
using Quest.Toad.Notification;
using System.Globalization;
using Quest.Toad.Gui;
using System.Data;
using Quest.Toad.Trl;

namespace Quest.Toad.Grid.Histogram {
	/// <summary>
	/// Binds one HistogramControl to a FastTable and a connection, and reloads the series whenever
	/// the control raises RefreshData.
	/// </summary>
	public class ColumnHistogramController : IBackgroundTask, IDisposable, IHasConnection {
		private HistogramControl _histogramControl;
		private IConnection _connection;
		/// <summary>
		/// Connection used for the row-count script; it is released in
		/// calcengine_ExecutionFinished.
		/// </summary>
		private IDbConnection _calcconnection;
		/// <summary>
		/// Connection used for the MIN/MAX script; it is released in
		/// minnmaxengine_ExecutionFinished.
		/// </summary>
		private IDbConnection _minMaxConnection;
		private FastTable _fastTable;
		private Thread _linqThread;

		/// <summary>
		/// Script whose first cell of the first row is parsed into _count.
		/// </summary>
		private string _rowCountSql = null;
		/// <summary>
		/// Total row count used as the denominator for tooltip percentages; while it is 0, tooltips
		/// show no percentage.
		/// </summary>
		private long _count;

		/// <summary>
		/// Value text to occurrence count; the same dictionary instance is handed to the control as
		/// SeriesData.
		/// </summary>
		private Dictionary<string, int> _data = new Dictionary<string, int>();
		/// <summary>
		/// Size captured at construction, restored when the chosen view does not call for an
		/// enlarged dialog.
		/// </summary>
		private System.Drawing.Size _lastSize;


		/// <summary>
		/// The LinqDone handler is attached before the first RefreshData because that call may
		/// start the LINQ worker. LoadColumns runs first so the requested column overrides its
		/// first-column default.
		/// </summary>
		public ColumnHistogramController(HistogramControl histogramControl, IConnection connection, FastTable fastTable, string column, string rowcountsql)
		{
			_histogramControl = histogramControl;
			_lastSize = histogramControl.Size;
			_connection = connection;
			_fastTable = fastTable;
			_rowCountSql = rowcountsql;

			LinqDone += new EventHandler(ColumnHistogramController_LinqDone);

			LoadColumns();
			_histogramControl.SelectedColumn = column;

			DevExpress.XtraCharts.XYDiagram xyDiagram = (XYDiagram)_histogramControl.ChartDiagram;
			xyDiagram.EnableAxisXScrolling = true;
			xyDiagram.EnableAxisXZooming = true;
			xyDiagram.EnableAxisYScrolling = true;
			xyDiagram.EnableAxisYZooming = true;
			this.RefreshData();

			_histogramControl.ChartHistogram.ObjectHotTracked += new DevExpress.XtraCharts.HotTrackEventHandler(chartHistogram_ObjectHotTracked);
			_histogramControl.RefreshData += new HistogramControl.RefreshSeriesData(_histogramControl_RefreshData);
		}

		public IConnection Connection {
			get { return _connection; }
		}

		void _histogramControl_RefreshData(HistogramControl sender, System.ComponentModel.CancelEventArgs e)
		{
			RefreshData();
		}

		/// <summary>
		/// Chooses the database path or the in-memory path, then starts the queries without waiting
		/// for them. The labels are reset to "?" so that stale min/max values are not shown while
		/// the queries run.
		/// </summary>
		private void RefreshData()
		{
			try
			{
				_histogramControl.SeriesData.Clear();
				_histogramControl.StatusMessage = "Fetching histogram data, please wait...";

				if (_connection == null)
				{
					throw new IgnoredException("Data not available, connection is null");
				}

				_histogramControl.MaxVal = "?";
				_histogramControl.MinVal = "?";

				// A table with no source table name cannot be queried again, so its rows are
				// counted in memory instead.
				if (_fastTable.ExtendedProperties["TableName"] == null)
				{
					RefreshDataLinq();
					return;
				}

				String strTableName = _fastTable.ExtendedProperties["TableName"].ToString();

				string sql = null;
				int cnt = 0;

				// Top views use the descending query and Bottom views the ascending one. Any other
				// view type leaves sql null and ends in the IgnoredException below.
				switch (_histogramControl.SelectedHistogramViewType)
				{
					case HistogramControl.HistogramViewType.Top5:
						sql = CommonSql.ColumnHistogramTop.String(_connection);
						cnt = 5;
						break;
					case HistogramControl.HistogramViewType.Top10:
						sql = CommonSql.ColumnHistogramTop.String(_connection);
						cnt = 10;
						break;
					case HistogramControl.HistogramViewType.Top25:
						sql = CommonSql.ColumnHistogramTop.String(_connection);
						cnt = 25;
						break;
					case HistogramControl.HistogramViewType.Top100:
						sql = CommonSql.ColumnHistogramTop.String(_connection);
						cnt = 100;
						break;
					case HistogramControl.HistogramViewType.Bottom5:
						sql = CommonSql.ColumnHistogramBottom.String(_connection);
						cnt = 5;
						break;
					case HistogramControl.HistogramViewType.Bottom10:
						sql = CommonSql.ColumnHistogramBottom.String(_connection);
						cnt = 10;
						break;
					case HistogramControl.HistogramViewType.Bottom25:
						sql = CommonSql.ColumnHistogramBottom.String(_connection);
						cnt = 25;
						break;
					case HistogramControl.HistogramViewType.Bottom100:
						sql = CommonSql.ColumnHistogramBottom.String(_connection);
						cnt = 100;
						break;
				}

				if (sql == null)
				{
					throw new IgnoredException("Data not available, sql is null");
				}

				IDbConnection dbConn = _connection.Db(ConnectionType.Executing);
				ScriptEngine engine = new ScriptEngine(_connection, dbConn);
				engine.DefaultSchema = _connection.CurrentSchema(dbConn);

				engine.CommandExecuted += new ScriptEngineEventHandler(this.engine_CommandExecuted);
				engine.ExecutionFinished += new ScriptEngineDoneHandler(this.engine_ExecutionFinished);

				if (_connection.Type == "SqlAzure")
				{
					//At this point _fastTable has new ExtendedProperties["Trl"] with same schema as used in populating this table
					TrlParser trlParser = new TrlParser(_fastTable.ExtendedProperties["Trl"].ToString());

					//This call will make sure that schema has been changed to the one specified when table was populated
					_connection.ChangeSchema(dbConn, trlParser.Schema);
				}

				// {0} receives cnt + 2, {1} the quoted column and {2} the table name; for Top10
				// the query asks for 12 rows. The surplus rows let engine_CommandExecuted skip
				// null or empty values and still reach cnt entries.
				sql = string.Format(sql, cnt + 2, _connection.Scheme.Quote(_connection, _histogramControl.SelectedColumn, true), strTableName);
				engine.BackgroundExecuteScript(sql);


				// Each of the three engines gets its own executing connection, so the scripts can
				// run side by side.
				_calcconnection = _connection.Db(ConnectionType.Executing);
				ScriptEngine calcengine = new ScriptEngine(_connection, _calcconnection);
				calcengine.DefaultSchema = _connection.DefaultSchema;

				calcengine.CommandExecuted += new ScriptEngineEventHandler(this.calcengine_CommandExecuted);
				calcengine.ExecutionFinished += new ScriptEngineDoneHandler(this.calcengine_ExecutionFinished);

				calcengine.BackgroundExecuteScript(_rowCountSql);

				_minMaxConnection = _connection.Db(ConnectionType.Executing);

				ScriptEngine minnmaxengine = new ScriptEngine(_connection, _minMaxConnection);
				minnmaxengine.DefaultSchema = _connection.DefaultSchema;
				minnmaxengine.CommandExecuted += new ScriptEngineEventHandler(this.minnmaxengine_CommandExecuted);
				minnmaxengine.ExecutionFinished += new ScriptEngineDoneHandler(this.minnmaxengine_ExecutionFinished);

				string minMaxSql = string.Format("Select MIN({0}), MAX({1}) from {2}"
					, _connection.Scheme.Quote(_connection, _histogramControl.SelectedColumn, true)
					, _connection.Scheme.Quote(_connection, _histogramControl.SelectedColumn, true)
					, strTableName);

				minnmaxengine.BackgroundExecuteScript(minMaxSql);

				// For the 100-value views the dialog is widened to 950x790 if it was narrower than
				// 950 pixels. For the 25-value views it becomes 650x375 if it was narrower than
				// 650. In every other case it returns to the size captured at construction.
				if (_histogramControl.Parent is BaseDialogForm)
				{
					if (cnt == 100 && _lastSize.Width < 950)
					{
						((BaseDialogForm)_histogramControl.Parent).Size = new System.Drawing.Size(950, 790);
						((BaseDialogForm)_histogramControl.Parent).StartPosition = FormStartPosition.CenterParent;
					}
					else if (cnt == 25 && _lastSize.Width < 650)
					{
						((BaseDialogForm)_histogramControl.Parent).Size = new System.Drawing.Size(650, 375);
						((BaseDialogForm)_histogramControl.Parent).StartPosition = FormStartPosition.CenterParent;
					}
					else
					{
						((BaseDialogForm)_histogramControl.Parent).Size = _lastSize;
					}
				}
			}
			catch (IgnoredException ex)
			{
				// Expected conditions are reported in the status line rather than raised.
				_histogramControl.StatusMessage = ex.Message;
			}
		}

		/// <summary>
		/// Fills the labels from the two cells of the first result row. Any failure, such as an
		/// empty result, is swallowed and the labels keep "?".
		/// </summary>
		void minnmaxengine_CommandExecuted(object sender, ScriptEngineEventArgs e)
		{
			try
			{
				if (e.Result.Result is FastTable)
				{
					_histogramControl.MinVal = ((FastTable)e.Result.Result).Rows[0].ItemArray.GetValue(0).ToString();
					_histogramControl.MaxVal = ((FastTable)e.Result.Result).Rows[0].ItemArray.GetValue(1).ToString();
				}
			}
			catch
			{
			}
		}

		private void minnmaxengine_ExecutionFinished(object sender, ScriptEngineDoneArgs e)
		{
			_connection.Release((sender as ScriptEngine).DbConnection);
		}

		/// <summary>
		/// Parses the row count. If parsing fails, _count keeps its previous value.
		/// </summary>
		private void calcengine_CommandExecuted(object sender, ScriptEngineEventArgs e)
		{
			try
			{
				if (e.Result.Result is FastTable)
				{
					_count = long.Parse(((FastTable)e.Result.Result).Rows[0].ItemArray.GetValue(0).ToString());
				}
			}
			catch
			{
			}
		}

		private void calcengine_ExecutionFinished(object sender, ScriptEngineDoneArgs e)
		{
			_connection.Release((sender as ScriptEngine).DbConnection);
		}

		/// <summary>
		/// Recomputes cnt from the current view type instead of receiving it from RefreshData.
		/// </summary>
		private void engine_CommandExecuted(object sender, ScriptEngineEventArgs e)
		{
			int cnt = 0;

			switch (_histogramControl.SelectedHistogramViewType)
			{
				case HistogramControl.HistogramViewType.Top5:
					cnt = 5;
					break;
				case HistogramControl.HistogramViewType.Top10:
					cnt = 10;
					break;
				case HistogramControl.HistogramViewType.Top25:
					cnt = 25;
					break;
				case HistogramControl.HistogramViewType.Top100:
					cnt = 100;
					break;
				case HistogramControl.HistogramViewType.Bottom5:
					cnt = 5;
					break;
				case HistogramControl.HistogramViewType.Bottom10:
					cnt = 10;
					break;
				case HistogramControl.HistogramViewType.Bottom25:
					cnt = 25;
					break;
				case HistogramControl.HistogramViewType.Bottom100:
					cnt = 100;
					break;
			}

			// Builds a status message from the exception and its inner exception. ODBC connections
			// get a fixed message that points to the Editor histogram.
			if (e.Result != null && e.Result.Exception != null)
			{
				string strError = e.Result.Exception.Message;

				if (e.Result.Exception.InnerException != null)
				{
					strError = strError + e.Result.Exception.InnerException.Message;
				}

				if (_connection.Type == "Odbc")
				{
					_histogramControl.StatusMessage = Global.GetString(typeof(ColumnHistogramController), "We are unable to provide histogram data for this database type. Try Histogram in Editor.");

				}
				else
				{
					_histogramControl.StatusMessage = Global.GetString(typeof(ColumnHistogramController), "We are unable to provide histogram data for this column type." + Environment.NewLine + strError);
				}
			}

			if (e.Result.Result is FastTable)
			{
				_data.Clear();

				string str = string.Empty;

				int cnt1 = 0;
				int min = 0;
				int max = 0;
				object val = null;

				foreach (FastRow row in ((FastTable)e.Result.Result).Rows)
				{
					// The result rows carry the count in column 0 and the value in column 1.
					val = row.ItemArray.GetValue(1);

					if (val != null)
					{
						str = row.ItemArray.GetValue(1).ToString();
					}
					else
					{
						str = null;
					}

					cnt1 = int.Parse(row.ItemArray.GetValue(0).ToString());

					// Empty strings are treated like nulls, so they never become bars.
					if (string.IsNullOrEmpty(str))
					{
						str = null;
					}

					if (str != null)
					{
						if (_data.ContainsKey(str))
						{       //This is here just for insurance and should never happen. Existing only distinct values should come from query.
							_data[str] = _data[str] + cnt1;
						}
						else
						{
							_data.Add(str, cnt1);
						}

						// A value of 0 means "not yet set", which works because a counted group
						// has at least one row. For counts 40, 12 and 7, min ends at 7 and max at
						// 40.
						if (cnt1 < min || min == 0)
						{
							min = cnt1;
						}
						if (cnt1 > max || max == 0)
						{
							max = cnt1;
						}
					}

					// Stops once cnt distinct non-null values are collected, discarding the
					// surplus rows.
					if (_data.Count == cnt)
					{
						break;
					}
				}

				// The results can arrive after the control has been closed.
				if (!_histogramControl.IsDisposed)
				{
					this.SetGraphRanges(min, max);

					_histogramControl.StatusMessage = string.Empty;
					_histogramControl.SeriesData = _data;
				}
			}
		}

		private void engine_ExecutionFinished(object sender, ScriptEngineDoneArgs e)
		{
			_connection.Release((sender as ScriptEngine).DbConnection);
		}

		/// <summary>
		/// Raised on the UI thread after the LINQ worker finishes, whether it succeeded or failed.
		/// </summary>
		public event EventHandler LinqDone;

		private void RefreshDataLinq()
		{
			_histogramControl.SeriesData.Clear();
			_histogramControl.StatusMessage = "Fetching histogram data, please wait...";

			// Runs the in-memory counting off the UI thread.
			_linqThread = new Thread(DoRefreshDataLinq);
			_linqThread.Start();
		}

		/// <summary>
		/// Clears the status only when data was found, so a message set by the worker, such as "No
		/// data available.", stays visible.
		/// </summary>
		void ColumnHistogramController_LinqDone(object sender, EventArgs e)
		{
			if (!_histogramControl.IsDisposed)
			{
				if (_data.Count > 0)
				{
					_histogramControl.StatusMessage = string.Empty;
				}

				_histogramControl.SeriesData = _data;
			}
		}

		private void DoRefreshDataLinq()
		{
			// Presents this controller as an IBackgroundTask for the duration of the query; it is
			// disposed in the finally block.
			BackgroundProcess process = new BackgroundProcess(this);

			try
			{
				try
				{
					GetLinqData();
				}
				catch (IgnoredException ex)
				{
					_histogramControl.StatusMessage = ex.Message;
				}
				catch (Exception ex)
				{
					NotificationManager.Exception(this, ex);
				}
			}
			finally
			{
				process.Dispose();

				// Raised even after an exception, so the control always receives _data, which may
				// be empty.
				if (LinqDone != null)
				{
					Global.BeginInvoke((MethodInvoker)delegate
							{ LinqDone(this, null); });
				}
			}
		}

		/// <summary>
		/// Computes the same top or bottom list as the database path, grouping the FastTable rows
		/// by the selected column's value.
		/// </summary>
		private void GetLinqData()
		{
			bool top = true;

			int cnt = 0;

			switch (_histogramControl.SelectedHistogramViewType)
			{
				case HistogramControl.HistogramViewType.Top5:
					cnt = 5;
					break;
				case HistogramControl.HistogramViewType.Top10:
					cnt = 10;
					break;
				case HistogramControl.HistogramViewType.Top25:
					cnt = 25;
					break;
				case HistogramControl.HistogramViewType.Top100:
					cnt = 100;
					break;
				case HistogramControl.HistogramViewType.Bottom5:
					top = false;
					cnt = 5;
					break;
				case HistogramControl.HistogramViewType.Bottom10:
					top = false;
					cnt = 10;
					break;
				case HistogramControl.HistogramViewType.Bottom25:
					top = false;
					cnt = 25;
					break;
				case HistogramControl.HistogramViewType.Bottom100:
					top = false;
					cnt = 100;
					break;
			}

			_count = _fastTable.Rows.Count;

			string maxStr = string.Empty;
			string minStr = string.Empty;

			if (string.IsNullOrEmpty(_histogramControl.SelectedColumn))
			{
				throw new IgnoredException("Data for this column cannot be generated. Please provide a valid alias for the column.");
			}

			// These IgnoredExceptions are caught in DoRefreshDataLinq and shown as the status
			// message.
			if (_count == 0)
			{
				throw new IgnoredException("No data available.");
			}

			// Max and Min compare the raw cell objects. If the column's values cannot be compared,
			// both labels stay empty.
			try
			{
				object max = _fastTable.AsEnumerable().Select(tab1 => tab1[_histogramControl.SelectedColumn]).Max();
				maxStr = max.ToString();
				object min = _fastTable.AsEnumerable().Select(tab1 => tab1[_histogramControl.SelectedColumn]).Min();
				minStr = min.ToString();
			}
			catch
			{
			}

			// Cells that are null are excluded. Values whose type is named OracleNumber are
			// grouped by their text rather than by the object, while all other values group by the
			// object itself.
			var data = (from row in _fastTable.AsEnumerable() where row[_histogramControl.SelectedColumn] != null group row by new { val = row[_histogramControl.SelectedColumn].GetType().Name.Equals("OracleNumber", StringComparison.InvariantCultureIgnoreCase) ? row[_histogramControl.SelectedColumn].ToString() : row[_histogramControl.SelectedColumn] } into grp select new { grp.Key.val, cnt = grp.Count() });

			var result = from row in data.AsEnumerable() orderby (row.cnt) descending select new { cnt = row.cnt, val = row.val };

			if (!top)
			{
				// The ascending order selects the least frequent values for the Bottom views.
				result = from row in data.AsEnumerable() orderby (row.cnt) select new { cnt = row.cnt, val = row.val };
			}

			result = result.Take(cnt + 4);//cnt+4 so we can filter out nulls later if needed and still have +1

			_data.Clear();

			string str = string.Empty;

			int min1 = 0;
			int max1 = 0;

			foreach (var row in result)
			{
				// DBNull, empty text and the literal text "Null" are all skipped as null values.
				if (row.val == null || row.val == DBNull.Value)
				{
					str = null;
				}
				else
				{
					str = row.val.ToString();

					if (str.Length == 0)
					{
						str = null;
					}

					if (str == "Null")
					{
						str = null;
					}
				}

				if (str != null)
				{
					if (_data.ContainsKey(str))
					{       //This is here just for insurance and should never happen. Existing only distinct values should come from query.
						_data[str] = _data[str] + row.cnt;
					}
					else
					{
						_data.Add(str, row.cnt);
					}

					if (row.cnt < min1 || min1 == 0)
					{
						min1 = row.cnt;
					}
					if (row.cnt > max1 || max1 == 0)
					{
						max1 = row.cnt;
					}
				}

				// Like the database path, this keeps at most cnt distinct values.
				if (_data.Count == cnt)
				{
					break;
				}
			}

			if (!_histogramControl.IsDisposed)
			{
				// Chart and dialog updates are posted to the UI thread because this method runs on
				// the worker.
				Global.BeginInvoke((MethodInvoker)delegate
				{
					this.SetGraphRanges(min1, max1);
					_histogramControl.MinVal = minStr;
					_histogramControl.MaxVal = maxStr;

					if (_histogramControl.Parent is BaseDialogForm)
					{
						// Only the 100-value views enlarge the dialog here; every other view
						// restores _lastSize.
						if (cnt == 100)
						{
							((BaseDialogForm)_histogramControl.Parent).Size = new System.Drawing.Size(950, 790);
						}
						else
						{
							((BaseDialogForm)_histogramControl.Parent).Size = _lastSize;
						}
					}
				});
			}
		}

		/// <summary>
		/// Fits the Y axis to the smallest and largest bar counts. Setting AxisX Range.Auto to true
		/// and then false resets the X range to the new data before it is fixed.
		/// </summary>
		private void SetGraphRanges(int min, int max)
		{
			XYDiagram xyDiagram = (XYDiagram)_histogramControl.ChartDiagram;

			xyDiagram.AxisX.Range.Auto = true;
			xyDiagram.AxisX.Range.Auto = false;

			xyDiagram.EnableAxisXScrolling = true;
			xyDiagram.EnableAxisYScrolling = true;
			xyDiagram.AxisX.Range.ScrollingRange.SideMarginsEnabled = true;
			xyDiagram.AxisX.Range.ScrollingRange.Auto = false;

			if (max != 0)
			{
				// The scroll range always starts at zero and extends 10% above the tallest bar.
				xyDiagram.AxisY.Range.ScrollingRange.SetMinMaxValues(0, max + max * 0.1);
			}

			// Equal min and max would give an empty visible range, so the visible range is left
			// unchanged in that case.
			if (min != max)
			{
				xyDiagram.AxisY.Range.SetMinMaxValues(min - min * 0.1, max + max * 0.1);
				xyDiagram.AxisY.Range.SetInternalMinMaxValues(min - min * 0.1, max + max * 0.1);
			}

			xyDiagram.AxisY.Range.Auto = false;

			// When the largest count is more than ten times the smallest, the initial view is cut
			// to half the spread so that small bars stay readable. For min 20 and max 300, 200 <
			// 300 holds, adj = (300 - 20) / 2 = 140, and the view becomes 18..140 inside the
			// scroll range 0..330.
			if (min > 0 && (min * 10) < max)
			{
				int adj = (max - min) / 2;
				xyDiagram.AxisY.Range.SetInternalMinMaxValues(min - min * 0.1, adj);
			}

			// Small counts get a fixed 0..10 axis, so a single bar does not fill the whole chart.
			if (max < 10)
			{
				xyDiagram.AxisY.Range.ScrollingRange.SetMinMaxValues(0, 10);
				xyDiagram.AxisY.Range.SetInternalMinMaxValues(0, 10);
			}
		}

		/// <summary>
		/// Offers every column of the table and selects the first one by default.
		/// </summary>
		private void LoadColumns()
		{
			List<string> columns = new List<string>();

			foreach (FastColumn fc in _fastTable.Columns)
			{
				columns.Add(fc.ColumnName);
			}
			_histogramControl.Columns = columns;

			if (_histogramControl.Columns.Count > 0)
			{
				_histogramControl.SelectedColumn = _histogramControl.Columns[0];
			}
		}

		/// <summary>
		/// Shows the hovered bar's value and count. When _count is known, it adds the share of all
		/// rows; a count of 25 out of 200 gives 12.5 percent, formatted with one decimal in the
		/// invariant culture.
		/// </summary>
		private void chartHistogram_ObjectHotTracked(object sender, HotTrackEventArgs e)
		{
			SeriesPoint point = e.AdditionalObject as SeriesPoint;

			if (point != null)
			{
				string txt = string.Format("{0} {1}", point.Argument, point.Values[0]);

				if (_count > 0)
				{
					var cnt = (double)point.Values[0] / _count;
					txt = string.Format("Value {0} = {1} ({2} of total)", point.Argument, point.Values[0], cnt.ToString("P1", CultureInfo.InvariantCulture));
				}

				_histogramControl.ToolTipController1.ShowHint(txt);
			}
			else
			{
				_histogramControl.ToolTipController1.HideHint();
			}
		}
		/// <summary>
		/// Creates a dialog whose control is driven by a new controller, shows it non-modally owned
		/// by the main form and returns it without waiting.
		/// </summary>
		public static HistogramDialog NewHistogramDialog(IConnection connection, FastTable fastTable, string column, string rowCountSql)
		{
			HistogramDialog dlg = new HistogramDialog();

			ColumnHistogramController cont = new ColumnHistogramController(dlg.HistogramControl, connection, fastTable, column, rowCountSql);
			dlg.HistogramControl.Controller = cont;
			dlg.Show(Global.MainForm);
			return dlg;
		}

		/// <summary>
		/// Creates a standalone control with an empty row-count script; the caller is responsible
		/// for placing it.
		/// </summary>
		public static HistogramControl NewHistogramControl(IConnection connection, FastTable fastTable, string column)
		{
			HistogramControl control = new HistogramControl();

			ColumnHistogramController cont = new ColumnHistogramController(control, connection, fastTable, column, string.Empty);
			control.Controller = cont;

			return control;
		}

		#region IBackgroundTask Members

		/// <summary>
		/// The values reported to the background-task display are constants; no step progress is
		/// tracked.
		/// </summary>
		string IBackgroundTask.Description {
			get { return "Histogram Query"; }
		}

		bool IBackgroundTask.CanCancel {
			get { return true; }
		}

		int IBackgroundTask.TotalSteps {
			get { return 0; }
		}

		bool IBackgroundTask.Processing {
			get { return true; }
		}

		int IBackgroundTask.FinishedSteps {
			get { return 0; }
		}

		/// <summary>
		/// Cancel and Dispose have empty bodies, so a started query or worker runs until it
		/// finishes.
		/// </summary>
		void IBackgroundTask.Cancel()
		{
		}

		void IDisposable.Dispose()
		{
		}

		#endregion
	}
}
