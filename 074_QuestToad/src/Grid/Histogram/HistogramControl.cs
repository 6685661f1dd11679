/*
 * Bar chart of value counts for one column, drawn as a single DevExpress XtraCharts series. The
 * column combo, the view-type combo and the Refresh button all call OnRefreshData, which raises
 * RefreshData so that a listener can assign SeriesData, MinVal and MaxVal. Setting SeriesData
 * replaces the series and redraws the chart. Every change made to the combos from code is wrapped
 * in the _loading flag, so only user selections and Refresh raise the event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;

namespace Quest.Toad.Grid.Histogram
{
	/// <summary>
	/// Bar chart of how often each value of one column occurs. The column and the kind of view
	/// (top or bottom N values) are picked above the chart; picking one raises RefreshData, which
	/// the ColumnHistogramController answers by filling SeriesData.
	/// </summary>
	public class HistogramControl : Quest.Toad.Controls.BaseUserControl
	{
		/// <summary>
		/// The combo lists these values in declaration order, because they are added through
		/// Enum.GetValues.
		/// </summary>
		public enum HistogramViewType
		{
			Top5,
			Top10,
			Top25,
			Top100,
			Bottom5,
			Bottom10,
			Bottom25,
			Bottom100
		}

		public delegate void RefreshSeriesData(HistogramControl sender, CancelEventArgs e);

		public event RefreshSeriesData RefreshData;

		private ChartControl chartHistogram;
		private DevExpress.Utils.ToolTipController toolTipController1;
		private ComboBoxEdit cbeColumn;
		private ComboBoxEdit cbeViewType;
		private SimpleButton btnRefresh;
		private LabelControl lblMinMax;
		private LabelControl lblStatus;
		private List<string> _columns = new List<string>();
		private Dictionary<string, int> _seriesData = new Dictionary<string, int>();
		private string _minVal = string.Empty;
		private string _maxVal = string.Empty;
		/// <summary>
		/// True while code fills or selects combo items; OnRefreshData does nothing while it is
		/// set.
		/// </summary>
		private bool _loading;

		public HistogramControl()
		{
			InitializeComponent();
		}

		[Browsable(false)]
		public ColumnHistogramController Controller { get; set; }

		public ChartControl ChartHistogram
		{
			get { return chartHistogram; }
		}

		public DevExpress.Utils.ToolTipController ToolTipController1
		{
			get { return toolTipController1; }
		}

		public Diagram ChartDiagram
		{
			get { return chartHistogram.Diagram; }
		}

		public string ChartTitle
		{
			// Returns an empty string when the chart has no title.
			get { return chartHistogram.Titles.Count > 0 ? chartHistogram.Titles[0].Text : string.Empty; }
			set
			{
				if (chartHistogram.Titles.Count == 0)
				{
					// The first title is created on the first set; later sets only change its
					// text.
					chartHistogram.Titles.Add(new ChartTitle());
				}
				chartHistogram.Titles[0].Text = value;
			}
		}

		public List<string> Columns
		{
			get { return _columns; }
			set
			{
				_columns = value ?? new List<string>();
				// Clearing and refilling the items can raise SelectedIndexChanged; the flag stops
				// that from requesting data.
				_loading = true;
				cbeColumn.Properties.Items.Clear();
				cbeColumn.Properties.Items.AddRange(_columns.ToArray());
				_loading = false;
			}
		}

		public string SelectedColumn
		{
			get { return cbeColumn.EditValue as string; }
			set
			{
				_loading = true;
				cbeColumn.EditValue = value;
				_loading = false;
			}
		}

		public HistogramViewType SelectedHistogramViewType
		{
			// Falls back to Top10 when EditValue is not a HistogramViewType, for example when it
			// is null.
			get { return cbeViewType.EditValue is HistogramViewType ? (HistogramViewType)cbeViewType.EditValue : HistogramViewType.Top10; }
			set
			{
				_loading = true;
				cbeViewType.EditValue = value;
				_loading = false;
			}
		}

		/// <summary>
		/// Value and count of each bar; setting it redraws the chart.
		/// </summary>
		public Dictionary<string, int> SeriesData
		{
			get { return _seriesData; }
			set
			{
				_seriesData = value ?? new Dictionary<string, int>();
				// Example: {"A": 3, "B": 1} gives two bars, A with height 3 and B with height 1,
				// in dictionary enumeration order.
				Series series = new Series("Count", ViewType.Bar);
				foreach (KeyValuePair<string, int> pair in _seriesData)
				{
					series.Points.Add(new SeriesPoint(pair.Key, pair.Value));
				}
				// Clearing first leaves only the new series on the chart.
				chartHistogram.Series.Clear();
				chartHistogram.Series.Add(series);
				chartHistogram.RefreshData();
			}
		}

		public string StatusMessage
		{
			get { return lblStatus.Text; }
			set
			{
				lblStatus.Text = value;
				// The label is hidden whenever the message is null or empty.
				lblStatus.Visible = !string.IsNullOrEmpty(value);
			}
		}

		public string MinVal
		{
			get { return _minVal; }
			set
			{
				_minVal = value;
				UpdateMinMax();
			}
		}

		public string MaxVal
		{
			get { return _maxVal; }
			set
			{
				_maxVal = value;
				UpdateMinMax();
			}
		}

		private void UpdateMinMax()
		{
			// Example: MinVal "1" and MaxVal "9" show "Min: 1   Max: 9"; either setter redraws the
			// label from both fields.
			lblMinMax.Text = string.Format("Min: {0}   Max: {1}", _minVal, _maxVal);
		}

		private void OnRefreshData()
		{
			// Does nothing while loading or when no listener is attached.
			if (_loading || RefreshData == null)
			{
				return;
			}
			RefreshData(this, new CancelEventArgs());
		}

		private void selection_Changed(object sender, EventArgs e)
		{
			OnRefreshData();
		}

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			OnRefreshData();
		}

		/// <summary>
		/// Puts the combos, the button and the min/max label in one top row, anchors the chart on
		/// all sides below them, and docks the status label at the bottom. Both combos share
		/// selection_Changed.
		/// </summary>
		private void InitializeComponent()
		{
			this.chartHistogram = new DevExpress.XtraCharts.ChartControl();
			this.toolTipController1 = new DevExpress.Utils.ToolTipController();
			this.cbeColumn = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbeViewType = new DevExpress.XtraEditors.ComboBoxEdit();
			this.btnRefresh = new DevExpress.XtraEditors.SimpleButton();
			this.lblMinMax = new DevExpress.XtraEditors.LabelControl();
			this.lblStatus = new DevExpress.XtraEditors.LabelControl();
			this.SuspendLayout();
			// 
			// cbeColumn
			// 
			this.cbeColumn.Location = new System.Drawing.Point(3, 3);
			this.cbeColumn.Name = "cbeColumn";
			this.cbeColumn.Size = new System.Drawing.Size(160, 20);
			this.cbeColumn.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbeColumn.SelectedIndexChanged += new System.EventHandler(this.selection_Changed);
			// 
			// cbeViewType
			// 
			this.cbeViewType.Location = new System.Drawing.Point(169, 3);
			this.cbeViewType.Name = "cbeViewType";
			this.cbeViewType.Size = new System.Drawing.Size(100, 20);
			this.cbeViewType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbeViewType.Properties.Items.AddRange(Enum.GetValues(typeof(HistogramViewType)));
			this.cbeViewType.EditValue = HistogramViewType.Top10;
			this.cbeViewType.SelectedIndexChanged += new System.EventHandler(this.selection_Changed);
			// 
			// btnRefresh
			// 
			this.btnRefresh.Location = new System.Drawing.Point(275, 2);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(75, 22);
			this.btnRefresh.Text = "Refresh";
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// lblMinMax
			// 
			this.lblMinMax.Location = new System.Drawing.Point(356, 6);
			this.lblMinMax.Name = "lblMinMax";
			// 
			// lblStatus
			// 
			this.lblStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblStatus.Name = "lblStatus";
			// 
			// chartHistogram
			// 
			this.chartHistogram.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.chartHistogram.Location = new System.Drawing.Point(3, 29);
			this.chartHistogram.Name = "chartHistogram";
			this.chartHistogram.Size = new System.Drawing.Size(444, 230);
			this.chartHistogram.Legend.Visible = false;
			// 
			// HistogramControl
			// 
			this.Controls.Add(this.chartHistogram);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.lblMinMax);
			this.Controls.Add(this.btnRefresh);
			this.Controls.Add(this.cbeViewType);
			this.Controls.Add(this.cbeColumn);
			this.Name = "HistogramControl";
			this.Size = new System.Drawing.Size(450, 280);
			this.ResumeLayout(false);
		}
	}
}
