/*
 * Binds a DataTable with one row per counter to a DevExpress grid, and keeps the rows in the same
 * order as the counter list. Init builds the columns and rows and subscribes each counter's point
 * and visibility events to RefreshValues, which copies the counters' statistics into the rows on
 * the UI thread. SwitchGridCompareMode shows or hides the compared-snapshot columns and the
 * verdict label, then refreshes. Edits to the Show and Weight cells flow back to the counters
 * through CellValueChanged, which the _refreshing flag mutes while the code itself writes the
 * rows. Init adds the columns, so it must run once before anything else touches the grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Quest.Toad.Controls;
using Quest.Toad.Util;

namespace Quest.Toad.PerformanceMonitor
{
    /// <summary>
    /// The counters as a grid under the charts: whether each is shown, its category, name and unit, and
    /// its last, minimum, maximum and average values, refreshed as points arrive. In compare mode
    /// the compared snapshot's values, whether the capture did better or worse on each counter and
    /// its weight in the verdict are added, with the verdict over all counters above the grid.
    /// </summary>
    internal sealed class PerformanceGridCountesControl : BaseUserControl
    {
        private const string ColVisible = "Visible";
        private const string ColCategory = "Category";
        private const string ColCounter = "Counter";
        private const string ColMeasure = "Unit";
        private const string ColLast = "Last";
        private const string ColMin = "Min";
        private const string ColMax = "Max";
        private const string ColAvg = "Avg";
        private const string ColSnapshotMin = "SnapshotMin";
        private const string ColSnapshotMax = "SnapshotMax";
        private const string ColSnapshotAvg = "SnapshotAvg";
        private const string ColResult = "Result";
        private const string ColWeight = "Weight";
        /// <summary>
        /// These columns are hidden outside compare mode, and Weight is one of them, so a weight
        /// can only be edited while comparing.
        /// </summary>
        private static readonly string[] CompareColumns = { ColSnapshotMin, ColSnapshotMax, ColSnapshotAvg, ColResult, ColWeight };

        private LabelControl lblVerdict;
        private GridControl gridControl;
        private GridView gridView;

        /// <summary>
        /// Row i always belongs to _counters[i]; both RefreshValues and the edit handler depend on
        /// that index match.
        /// </summary>
        private readonly DataTable _table = new DataTable("Counters");
        private List<PerformanceCounter> _counters = new List<PerformanceCounter>();
        private bool _compareMode;
        /// <summary>
        /// Set while RefreshValues writes the rows, so the change handler does not push those
        /// values back into the counters.
        /// </summary>
        private bool _refreshing;

        public PerformanceGridCountesControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblVerdict = new LabelControl();
            this.gridControl = new GridControl();
            this.gridView = new GridView();
            this.SuspendLayout();
            this.lblVerdict.Dock = DockStyle.Top;
            this.lblVerdict.Name = "lblVerdict";
            this.lblVerdict.Size = new System.Drawing.Size(400, 18);
            this.lblVerdict.Visible = false;
            this.gridControl.Dock = DockStyle.Fill;
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.ViewCollection.AddRange(new BaseView[] { this.gridView });
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.CellValueChanged += new CellValueChangedEventHandler(this.gridView_CellValueChanged);
            this.Controls.Add(this.gridControl);
            this.Controls.Add(this.lblVerdict);
            this.Name = "PerformanceGridCountesControl";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Adds the table's columns, so a second call would fail on the duplicate column names. The
        /// list reference is kept, not copied.
        /// </summary>
        public void Init(List<PerformanceCounter> counters)
        {
            _counters = counters;
            _table.Columns.Add(ColVisible, typeof(bool));
            _table.Columns.Add(ColCategory, typeof(string));
            _table.Columns.Add(ColCounter, typeof(string));
            _table.Columns.Add(ColMeasure, typeof(string));
            foreach (string column in new[] { ColLast, ColMin, ColMax, ColAvg, ColSnapshotMin, ColSnapshotMax, ColSnapshotAvg, ColResult })
            {
                _table.Columns.Add(column, typeof(string));
            }
            _table.Columns.Add(ColWeight, typeof(int));
            foreach (PerformanceCounter counter in _counters)
            {
                // Only the first four values are given here; the statistic cells stay empty until
                // the RefreshValues call at the end of Init fills them.
                _table.Rows.Add(counter.Visible, counter.Category, counter.VisibleName, counter.Measure);
                // Any new point or visibility change on one counter rewrites every row, not only
                // that counter's.
                counter.PointAdded += time => RefreshValues();
                counter.SeriesVisibleChanged += visible => RefreshValues();
            }
            gridControl.DataSource = _table;
            gridView.PopulateColumns();
            SetCaption(ColVisible, "Show");
            SetCaption(ColSnapshotMin, "Compared Min");
            SetCaption(ColSnapshotMax, "Compared Max");
            SetCaption(ColSnapshotAvg, "Compared Avg");
            SetCaption(ColResult, "Capture was");
            foreach (GridColumn column in gridView.Columns)
            {
                // Only Show and Weight accept edits; all other columns are read-only output.
                column.OptionsColumn.AllowEdit = column.FieldName == ColVisible || column.FieldName == ColWeight;
            }
            // The grid starts in normal mode; only SwitchGridCompareMode brings the compare
            // columns back.
            SetCompareColumnsVisible(false);
            RefreshValues();
        }

        /// <summary>
        /// Compare mode shows, beside the current capture's values, those of the compared one and
        /// the verdict.
        /// </summary>
        public void SwitchGridCompareMode(bool turnOn, PerformanceSnapshot current, PerformanceSnapshot compared)
        {
            _compareMode = turnOn;
            SetCompareColumnsVisible(turnOn);
            lblVerdict.Visible = turnOn;
            if (turnOn)
            {
                // Only the sign of GetBetter is used. For example, -2 reads "better than", 3 reads
                // "worse than" and 0 reads "as good as".
                int better = new PerformanceCounterAnalyzer(_counters).GetBetter();
                string verdict = better < 0 ? "better than" : better > 0 ? "worse than" : "as good as";
                // Both the template and the verdict phrase are looked up as localisable strings.
                // current and compared are dereferenced only when turning compare mode on.
                lblVerdict.Text = string.Format(Global.GetString(typeof(PerformanceGridCountesControl), "{0} is {1} {2}"),
                                                current.Name, Global.GetString(typeof(PerformanceGridCountesControl), verdict), compared.Name);
            }
            // Turning compare mode off only hides the compare cells; values written earlier stay
            // in the rows.
            RefreshValues();
        }

        private void SetCaption(string fieldName, string caption)
        {
            gridView.Columns[fieldName].Caption = Global.GetString(typeof(PerformanceGridCountesControl), caption);
        }

        private void SetCompareColumnsVisible(bool visible)
        {
            foreach (string fieldName in CompareColumns)
            {
                gridView.Columns[fieldName].Visible = visible;
            }
        }

        /// <summary>
        /// Points arrive on the data source's thread; the values are read again on the grid's.
        /// </summary>
        private void RefreshValues()
        {
            // Before the handle exists nothing can be marshalled, so the rows are written on the
            // calling thread. BeginInvoke queues the call without waiting, so the counter's thread
            // is never blocked.
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new Action(RefreshValues));
                return;
            }
            _refreshing = true;
            try
            {
                for (int i = 0; i < _counters.Count; i++)
                {
                    PerformanceCounter counter = _counters[i];
                    DataRow row = _table.Rows[i];
                    row[ColVisible] = counter.Visible;
                    row[ColLast] = counter.LastValue;
                    row[ColMin] = counter.MinValue;
                    row[ColMax] = counter.MaxValue;
                    row[ColAvg] = counter.AvgValue;
                    row[ColWeight] = counter.CompareWeight;
                    // Compare cells are written only for counters that have a snapshot series;
                    // other rows keep whatever those cells already held.
                    if (_compareMode && counter.SnapshotSeries != null)
                    {
                        row[ColSnapshotMin] = counter.MinSnapshotValue;
                        row[ColSnapshotMax] = counter.MaxSnapshotValue;
                        row[ColSnapshotAvg] = counter.AvgSnapshotValue;
                        // SnapshotIsBetter is from the compared snapshot's side.
                        row[ColResult] = !counter.NeedValuesCompare ? ""
                                         : Global.GetString(typeof(PerformanceGridCountesControl),
                                                            counter.SnapshotIsBetter > 0 ? "worse" : counter.SnapshotIsBetter < 0 ? "better" : "the same");
                    }
                }
                // Runs after all rows are written, so the grid repaints once per refresh rather
                // than once per cell.
                gridView.RefreshData();
            }
            finally
            {
                _refreshing = false;
            }
        }

        private void gridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (_refreshing)
                return;
            // Maps the view's row handle to the table row, which is also the counter index, even
            // when the grid is sorted or filtered.
            int index = gridView.GetDataSourceRowIndex(e.RowHandle);
            if (index < 0 || index >= _counters.Count)
                return;
            if (e.Column.FieldName == ColVisible)
            {
                // The counter owns the value; the row only mirrors it and is overwritten on the
                // next refresh.
                _counters[index].Visible = (bool)e.Value;
            }
            else if (e.Column.FieldName == ColWeight)
            {
                // Convert.ToInt32 accepts the boxed editor value whatever numeric type it arrives
                // as.
                _counters[index].CompareWeight = Convert.ToInt32(e.Value);
            }
        }
    }
}
