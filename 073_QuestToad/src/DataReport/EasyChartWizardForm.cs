/*
 * A two-page wizard dialog builds one chart series and attaches it to a report chart. On the first
 * page, the user clicks or tabs into one of twelve picture tiles, and the chosen tile's view type
 * is applied to the series when Next is pressed. On the second page, two popup editors pick the X
 * argument and the Y value members through one shared DataMemberPicker. Validating these editors
 * sets scale types and data members on the series and shows that same series object in a preview
 * chart. Leaving the data page copies rows of the chart's DataSet into series points and adds the
 * series to the report chart. Only the (chart, host) constructor creates the series and sets
 * xrChart, and the handlers below read both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Charts.Native;
using DevExpress.Data.Browsing;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Design;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraReports.UI;
using Quest.Toad.Controls;
using Quest.Toad.Controls.Wizard;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui;
using Quest.Toad.Util;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Properties;
using Resources = Quest.Toad.Properties.Resources;

namespace Quest.Toad.DataReport
{
    public class EasyChartWizardForm : BaseDialogForm
    {
        /// <summary>
        /// Passed with this form's type to Global.GetString, whose result becomes the series name.
        /// </summary>
        private const string seriesName = "Series 1";
        private Series ChartSeries { get; set; }
        /// <summary>
        /// The view chosen on the first page; it starts as Bar in the chart constructor and keeps
        /// its last value when no tile is selected.
        /// </summary>
        private ViewType TypeView { get; set; }

        public EasyChartWizardForm()
        {
            InitializeComponent();
            // Makes the wizard open on the chart type page instead of the data page.
            chartWizard.StartPageIndex = chartWizard.Pages.IndexOf(wizardPageChartOptions);
            dataMemberPicker = new DataMemberPicker();
            dataMemberContainer = new PopupContainerControl();
        }

        public EasyChartWizardForm(XRChart chart, IDesignerHost host)
        {
            InitializeComponent();
            chartWizard.StartPageIndex = chartWizard.Pages.IndexOf(wizardPageChartOptions);
            dataMemberPicker = new DataMemberPicker();
            dataMemberContainer = new PopupContainerControl();
            chartContainer = chart;
            designerHost = host;
            TypeView = ViewType.Bar;
            xrChart = chart;
            // The series starts as a Bar view and shares the report chart's DataSource, so the
            // member names picked later are resolved against that source.
            series = new Series(Global.GetString(typeof(EasyChartWizardForm), seriesName), TypeView);
            series.DataSource = xrChart.DataSource;
            // A double click in the picker tree closes whichever popup is open and refreshes the
            // preview.
            dataMemberPicker.TreeViewDoubleClick += dataMemberPicker_TreeViewDoubleClick;
        }
        DevExpress.XtraCharts.ScaleType[] ArgumentScaleTypes
        {
            // Returns only Numerical once the series exists and has a view; otherwise it returns
            // Numerical and Qualitative.
            get
            {
                if (series != null && series.View != null)
                    return new[] { ScaleType.Numerical };
                return new [] { ScaleType.Numerical, ScaleType.Qualitative };
            }
        }
        DevExpress.XtraCharts.ScaleType[] ValueScaleTypes
        {
            // Same rule as ArgumentScaleTypes, but the fallback pair is Numerical and DateTime.
            get {
                if (series != null && series.View != null)
                    return new[] { ScaleType.Numerical};
                return new[] { ScaleType.Numerical, ScaleType.DateTime  }; 
            }
        }

        private void cbValueScale_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void cbArgument_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Both editors share one picker, so each popup opening re-points it at the editor
            // being opened.
            StartDataMemberPicker(cbArgument, ArgumentScaleTypes, false);
        }

        /// <summary>
        /// Records the editor in currentPopupEdit so a tree double click closes the right popup. It
        /// moves the shared picker into the shared container and refills it from xrChart.DataSource
        /// every time. When the editor is empty, no member is selected, so the other editor's last
        /// choice is not shown as a selection.
        /// </summary>
        public void StartDataMemberPicker(DevExpress.XtraEditors.PopupContainerEdit edit, DevExpress.XtraCharts.ScaleType[] filterScaleTypes, bool filterOnlyLists)
        {
            currentPopupEdit = edit;
            edit.Properties.PopupControl = dataMemberContainer;
            dataMemberPicker.Parent = dataMemberContainer;
            dataMemberPicker.FillDataSource(xrChart.DataSource);
            dataMemberPicker.Start();
            dataMemberPicker.ExpandTree();
            string dataMember = (string)edit.EditValue;
            if (String.IsNullOrEmpty(dataMember))
            {
                dataMemberPicker.SelectNoneDataMember();
            }
        }

        private void cbArgument_EditValueChanged(object sender, EventArgs e)
        {
        }

        private void cbValue_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            StartDataMemberPicker(cbValue, ValueScaleTypes, false);
        }

        private void dataMemberPicker_TreeViewDoubleClick(object sender, EventArgs e)
        {
            // Null until a popup has been opened once, so a double click before that only
            // refreshes the preview.
            if (currentPopupEdit != null)
            {
                currentPopupEdit.ClosePopup();
            }
            UpdateWizardChartControl();
        }

        private void cbArgument_Validated(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// The scale type is computed from the chosen member and set before ArgumentDataMember. If
        /// either step throws, the cancel keeps focus in the editor and the exception message is
        /// shown as its error text.
        /// </summary>
        private void cbArgument_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string editValue = (string)cbArgument.EditValue;
            if (series != null && !String.IsNullOrEmpty(editValue))
            {
                object dataSource = xrChart.DataSource;
                try
                {
                    series.ArgumentScaleType = GetScaleType(dataSource, editValue);
                    series.ArgumentDataMember = editValue;
                }
                catch (Exception ex)
                {
                    e.Cancel = true;
                    cbArgument.ErrorText = ex.Message;
                }
            }
        }
        /// <summary>
        /// An empty editor clears the value slot at index. Otherwise the scale type is resolved
        /// against the member combined with xrChart.DataMember, and the raw edit text is stored in
        /// the slot. Any failure is rethrown as InformationException carrying only the message.
        /// </summary>
        void SetValueDataMember(int index, PopupContainerEdit edit)
        {
            try
            {
                if (series != null)
                {
                    string editValue = (string)edit.EditValue;
                    if (String.IsNullOrEmpty(editValue))
                        series.ValueDataMembers[index] = String.Empty;
                    else
                    {
                        DevExpress.XtraCharts.ScaleType vs = DevExpress.XtraCharts.Native.WizardScaleTypeHelper.GetScaleType(
                                xrChart.DataSource, DevExpress.Charts.Native.BindingProcedure.ConvertToActualDataMember(xrChart.DataMember, editValue));
                        series.ValueScaleType = vs;
                        series.ValueDataMembers[index] = (string)edit.EditValue;

                    }
                }
            }
            catch (Exception ex)
            {
                throw new InformationException(ex.Message);
            }
        }

        private void cbValue_Validated(object sender, System.EventArgs e)
        {
            // Validated runs only after Validating did not cancel, so slot 0 is written here and
            // the preview is refreshed afterwards.
            SetValueDataMember(0, cbValue);
            UpdateWizardChartControl();
        }

        private void cbValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only refreshes the preview and never cancels, so any value is accepted at this
            // stage.
            UpdateWizardChartControl();
        }

        /// <summary>
        /// Adds the series only while the preview is empty, so repeated calls never add it twice.
        /// Because the preview holds the same series object, later view or member changes show up
        /// without re-adding it.
        /// </summary>
        private void UpdateWizardChartControl()
        {
            if (wizardChartControl.Series.Count == 0)
                wizardChartControl.Series.Add(series);            
            wizardChartControl.Legend.Visible = false;
        }
        void cbValue_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // The picker result is empty when the selected node is not a data member. The
            // extracted member is relative to xrChart.DataMember.
            e.Value = BindingHelper.ExtractDataMember(GetPickerResult(true), xrChart.DataMember);
            UpdateWizardChartControl();
        }
        public string GetPickerResult(bool onlyDataMembers)
        {
            // With onlyDataMembers set, selecting a list node yields String.Empty instead of its
            // path.
            if (onlyDataMembers && !dataMemberPicker.IsDataMemberNode)
                return String.Empty;
            return dataMemberPicker.DataMember;
        }

        void cbArgument_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            e.Value = BindingHelper.ExtractDataMember(GetPickerResult(true), xrChart.DataMember);
        }
        /// <summary>
        /// The editor whose popup currently hosts the shared picker.
        /// </summary>
        private DevExpress.XtraEditors.PopupContainerEdit currentPopupEdit;
        private void button_Paint(object sender, PaintEventArgs e)
        {

        }
        /// <summary>
        /// Reads the first table of the chart's DataSet row by row, looking up both columns by
        /// their names with the list prefix stripped. Any exception in the loop is caught and
        /// ignored, including a source that is not a DataSet or a column that is not found. Points
        /// added before the exception stay, and the series is added to the report chart in every
        /// case.
        /// </summary>
        private void wizardPageDataBinding_CloseFromNext(object sender, Quest.Toad.Controls.Wizard.PageEventArgs e)
        {

            System.Data.DataSet ds = xrChart.DataSource as System.Data.DataSet;
            try
            {
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                object valor = ds.Tables[0].Rows[i][GetDataMember(cbValue.EditValue.ToString())];

                object nom = ds.Tables[0].Rows[i][GetDataMember(cbArgument.EditValue.ToString())];


                // DBNull.Value.ToString() is empty, so rows with a null argument are skipped as
                // well as rows with an empty string.
                if (!string.IsNullOrEmpty(nom.ToString()))
                {
                    series.Points.Add(new SeriesPoint(nom.ToString(), valor));

                }
            }
            }
            catch
            {
				}
            xrChart.Series.Add(series);
            xrChart.Legend.Visible = false;
        }

        /// <summary>
        /// Keeps the text after the first dot: "Orders.Amount" becomes "Amount", "A.B.C" becomes
        /// "B.C", and "Amount" is returned unchanged.
        /// </summary>
        private static  string GetDataMember(string dataMember)
        {
            int index = dataMember.IndexOf('.');
            if (index == -1)
            {
                return dataMember;
            }

            if (dataMember.Length > 0)
            {
                dataMember = dataMember.Substring(index + 1);
            }
            return dataMember;
        }

        /// <summary>
        /// Falls back to Qualitative when there is no browser, no matching property, or any
        /// exception. Numerical wins first if BindingHelper accepts the member as numeric.
        /// Otherwise it walks the dotted path: for "Orders.Date", it first looks up "Orders.Date"
        /// on the root browser. If that finds nothing, listName becomes "Orders", the member
        /// becomes "Date", and the lookup repeats on the browser for that list. A property
        /// assignable to DateTime gives DateTime, and any other property gives Qualitative.
        /// </summary>
        public static ScaleType GetScaleType(object dataSource, string dataMember)
        {
            DataContext dataContext = new DataContext();
            try
            {
                DataBrowser browser = dataContext[dataSource];
                if (browser == null)
                    return ScaleType.Qualitative;

                if (BindingHelper.CheckDataMember(dataSource, dataMember, ScaleType.Numerical))
                    return ScaleType.Numerical;
                string listName = String.Empty;
                PropertyDescriptor prop;
                while (true)
                {
                    prop = browser.FindItemProperty(dataMember, false);
                    if (prop != null) break;
                    int delimIndex = dataMember.IndexOf('.');
                    if (delimIndex == -1) break;
                    if (listName.Length > 0) listName += ".";
                    listName += dataMember.Substring(0, delimIndex);
                    dataMember = dataMember.Substring(delimIndex + 1);
                    browser = dataContext[dataSource, listName];


                }
                if (prop == null) return ScaleType.Qualitative;
                else
                {
                    if (typeof(DateTime).IsAssignableFrom(prop.PropertyType))
                        return ScaleType.DateTime;

                    return ScaleType.Qualitative;
                }
            }
            catch
            {
                return ScaleType.Qualitative;
            }
            finally
            {
                // Runs on every exit path, including the early returns.
                dataContext.Clear();
            }
        }

        /// <summary>
        /// Checks the tiles in order and takes the first selected one. ChangeView changes the
        /// shared series, so the preview on the next page already uses the new view.
        /// </summary>
        private void wizardPageChartOptions_CloseFromNext(object sender, Quest.Toad.Controls.Wizard.PageEventArgs e)
        {
            if (pictureEdit1.Selected)
            {
                TypeView = ViewType.Bar;
            }
            else if (pictureEdit2.Selected)
            {
                TypeView = ViewType.StackedBar;
            }
            else if (pictureEdit3.Selected)
            {
                TypeView = ViewType.FullStackedBar;
            }
            else if (pictureEdit4.Selected)
            {
                TypeView = ViewType.RangeBar;
            }
            else if (pictureEdit5.Selected)
            {
                TypeView = ViewType.Area;
            }
            else if (pictureEdit6.Selected)
            {
                TypeView = ViewType.StackedArea;
            }
            else if (pictureEdit7.Selected)
            {
                TypeView = ViewType.SplineArea;
            }
            else if (pictureEdit8.Selected)
            {
                TypeView = ViewType.StackedSplineArea;
            }
            else if (pictureEdit9.Selected)
            {
                TypeView = ViewType.Point;
            }
            else if (pictureEdit10.Selected)
            {
                TypeView = ViewType.Spline;
            }
            else if (pictureEdit11.Selected)
            {
                TypeView = ViewType.Pie;
            }
            else if (pictureEdit12.Selected)
            {
                TypeView = ViewType.Bubble;
            }

            series.ChangeView(TypeView);
        }
        /// <summary>
        /// Together with pictureEdit_Click, this keeps at most one tile selected through these
        /// handlers.
        /// </summary>
        void ResetSelectedFalse()
        {
            pictureEdit1.Selected = false;
            pictureEdit2.Selected = false; 
            pictureEdit3.Selected = false; 
            pictureEdit4.Selected = false; 
            pictureEdit5.Selected = false; 
            pictureEdit6.Selected = false; 
            pictureEdit7.Selected = false; 
            pictureEdit8.Selected = false; 
            pictureEdit9.Selected = false; 
            pictureEdit10.Selected = false; 
            pictureEdit11.Selected = false; 
            pictureEdit12.Selected = false; 
        }
        private IContainer components;
        private Wizard chartWizard;
        private WizardPage wizardPageChartOptions;
        private WizardPage wizardPageDataBinding;
        private GroupControl groupControl1;
        private GroupControl groupControl2;
        private LabelControl labelControl5;
        private LabelControl labelControl3;
        private DevExpress.XtraEditors.PopupContainerEdit cbArgument;
        private DevExpress.XtraEditors.PopupContainerEdit cbValue;
        private CustomPictureEdit pictureEdit1;
        private CustomPictureEdit pictureEdit8;
        private CustomPictureEdit pictureEdit7;
        private CustomPictureEdit pictureEdit5;
        private CustomPictureEdit pictureEdit4;
        private CustomPictureEdit pictureEdit3;
        private CustomPictureEdit pictureEdit2;
        private CustomPictureEdit pictureEdit6;
        private CustomPictureEdit pictureEdit12;
        private CustomPictureEdit pictureEdit11;
        private CustomPictureEdit pictureEdit10;
        private CustomPictureEdit pictureEdit9;
        private LabelControl labelControl6;
        private LabelControl labelControl16;
        private LabelControl labelControl15;
        private LabelControl labelControl14;
        private LabelControl labelControl13;
        private LabelControl labelControl12;
        private LabelControl labelControl11;
        private LabelControl labelControl10;
        private LabelControl labelControl9;
        private LabelControl labelControl8;
        private LabelControl labelControl7;
        private LabelControl labelControl17;
        private DevExpress.XtraCharts.ChartControl wizardChartControl;
        /// <summary>
        /// The report chart that supplies DataSource and DataMember for member picking and receives
        /// the finished series.
        /// </summary>
        private XRChart xrChart;
        private IChartContainer chartContainer;
        private IDesignerHost designerHost;
        private DataMemberPicker dataMemberPicker;
        private PopupContainerControl dataMemberContainer;
        /// <summary>
        /// The single series shared by the preview chart and, after the data page closes, the
        /// report chart.
        /// </summary>
        private Series series;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both tiles' Enter and Click events go to pictureEdit_Click, so tabbing onto a tile
        /// selects it just like clicking. The preview chart starts with an empty series list, which
        /// UpdateWizardChartControl relies on.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel1 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            chartWizard = new Wizard();
            wizardPageChartOptions = new WizardPage();
            labelControl16 = new LabelControl();
            labelControl17 = new LabelControl();
            labelControl15 = new LabelControl();
            labelControl14 = new LabelControl();
            labelControl13 = new LabelControl();
            labelControl12 = new LabelControl();
            labelControl11 = new LabelControl();
            labelControl10 = new LabelControl();
            labelControl9 = new LabelControl();
            labelControl8 = new LabelControl();
            labelControl7 = new LabelControl();
            labelControl6 = new LabelControl();
            pictureEdit12 = new CustomPictureEdit();
            pictureEdit11 = new CustomPictureEdit();
            pictureEdit10 = new CustomPictureEdit();
            pictureEdit9 = new CustomPictureEdit();
            pictureEdit8 = new CustomPictureEdit();
            pictureEdit7 = new CustomPictureEdit();
            pictureEdit6 = new CustomPictureEdit();
            pictureEdit5 = new CustomPictureEdit();
            pictureEdit4 = new CustomPictureEdit();
            pictureEdit3 = new CustomPictureEdit();
            pictureEdit2 = new CustomPictureEdit();
            pictureEdit1 = new CustomPictureEdit();
            wizardPageDataBinding = new WizardPage();
            wizardChartControl = new ChartControl();
            groupControl2 = new GroupControl();
            cbValue = new PopupContainerEdit();
            labelControl5 = new LabelControl();
            groupControl1 = new GroupControl();
            cbArgument = new PopupContainerEdit();
            labelControl3 = new LabelControl();
            ((System.Windows.Forms.Control)chartWizard).SuspendLayout();
            ((System.Windows.Forms.Control)wizardPageChartOptions).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit12.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit11.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit10.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit9.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit8.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit7.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit6.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit5.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit1.Properties)).BeginInit();
            ((System.Windows.Forms.Control)wizardPageDataBinding).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(wizardChartControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(groupControl2)).BeginInit();
            ((System.Windows.Forms.Control)groupControl2).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(cbValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(groupControl1)).BeginInit();
            ((System.Windows.Forms.Control)groupControl1).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(cbArgument.Properties)).BeginInit();
            ((System.Windows.Forms.Control)this).SuspendLayout();
            globalImageListManager.SetGlobalImages(toolTip, null);
            ((System.Windows.Forms.Control)chartWizard).Controls.Add((System.Windows.Forms.Control)(object)wizardPageChartOptions);
            ((System.Windows.Forms.Control)chartWizard).Controls.Add((System.Windows.Forms.Control)(object)wizardPageDataBinding);
            ((System.Windows.Forms.Control)chartWizard).Dock = System.Windows.Forms.DockStyle.Fill;
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)chartWizard, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)chartWizard, "");
            ((System.Windows.Forms.Control)chartWizard).Location = new System.Drawing.Point(0, 0);
            ((System.Windows.Forms.Control)chartWizard).Name = "chartWizard";
            chartWizard.Pages.AddRange(new WizardPage[]
			{
			wizardPageChartOptions,
			wizardPageDataBinding
			});
            ((System.Windows.Forms.Control)chartWizard).Size = new System.Drawing.Size(454, 372);
            ((System.Windows.Forms.Control)chartWizard).TabIndex = 0;
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)labelControl16);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)labelControl17);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)labelControl15);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)labelControl14);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)labelControl13);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)labelControl12);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)labelControl11);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)labelControl10);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)labelControl9);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)labelControl8);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)labelControl7);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)labelControl6);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)pictureEdit12);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)pictureEdit11);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)pictureEdit10);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)pictureEdit9);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)pictureEdit8);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)pictureEdit7);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)pictureEdit6);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)pictureEdit5);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)pictureEdit4);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)pictureEdit3);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)pictureEdit2);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Controls.Add((System.Windows.Forms.Control)(object)pictureEdit1);
            wizardPageChartOptions.Description = "Choose a chart type you want to use in the report.";
            ((System.Windows.Forms.Control)wizardPageChartOptions).Dock = System.Windows.Forms.DockStyle.Fill;
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)wizardPageChartOptions, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)wizardPageChartOptions, "");
            ((System.Windows.Forms.Control)wizardPageChartOptions).Location = new System.Drawing.Point(0, 0);
            ((System.Windows.Forms.Control)wizardPageChartOptions).Name = "wizardPageChartOptions";
            wizardPageChartOptions.PageTitle = "Select Chart Type";
            ((System.Windows.Forms.Control)wizardPageChartOptions).Size = new System.Drawing.Size(454, 332);
            ((System.Windows.Forms.Control)wizardPageChartOptions).TabIndex = 4;
            ((System.Windows.Forms.Control)wizardPageChartOptions).Visible = false;
            wizardPageChartOptions.CloseFromNext += new PageEventHandler(wizardPageChartOptions_CloseFromNext);
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)labelControl16, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)labelControl16, "");
            ((System.Windows.Forms.Control)labelControl16).Location = new System.Drawing.Point(283, 309);
            ((System.Windows.Forms.Control)labelControl16).Name = "labelControl16";
            ((System.Windows.Forms.Control)labelControl16).Size = new System.Drawing.Size(14, 13);
            ((System.Windows.Forms.Control)labelControl16).TabIndex = 39;
            ((System.Windows.Forms.Control)labelControl16).Text = "Pie";
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)labelControl17, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)labelControl17, "");
            ((System.Windows.Forms.Control)labelControl17).Location = new System.Drawing.Point(380, 308);
            ((System.Windows.Forms.Control)labelControl17).Name = "labelControl17";
            ((System.Windows.Forms.Control)labelControl17).Size = new System.Drawing.Size(32, 13);
            ((System.Windows.Forms.Control)labelControl17).TabIndex = 40;
            ((System.Windows.Forms.Control)labelControl17).Text = "Bubble";
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)labelControl15, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)labelControl15, "");
            ((System.Windows.Forms.Control)labelControl15).Location = new System.Drawing.Point(152, 308);
            ((System.Windows.Forms.Control)labelControl15).Name = "labelControl15";
            ((System.Windows.Forms.Control)labelControl15).Size = new System.Drawing.Size(28, 13);
            ((System.Windows.Forms.Control)labelControl15).TabIndex = 38;
            ((System.Windows.Forms.Control)labelControl15).Text = "Spline";
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)labelControl14, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)labelControl14, "");
            ((System.Windows.Forms.Control)labelControl14).Location = new System.Drawing.Point(39, 308);
            ((System.Windows.Forms.Control)labelControl14).Name = "labelControl14";
            ((System.Windows.Forms.Control)labelControl14).Size = new System.Drawing.Size(24, 13);
            ((System.Windows.Forms.Control)labelControl14).TabIndex = 37;
            ((System.Windows.Forms.Control)labelControl14).Text = "Point";
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)labelControl13, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)labelControl13, "");
            ((System.Windows.Forms.Control)labelControl13).Location = new System.Drawing.Point(351, 223);
            ((System.Windows.Forms.Control)labelControl13).Name = "labelControl13";
            ((System.Windows.Forms.Control)labelControl13).Size = new System.Drawing.Size(95, 13);
            ((System.Windows.Forms.Control)labelControl13).TabIndex = 36;
            ((System.Windows.Forms.Control)labelControl13).Text = "Stacked Spline Area";
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)labelControl12, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)labelControl12, "");
            ((System.Windows.Forms.Control)labelControl12).Location = new System.Drawing.Point(258, 224);
            ((System.Windows.Forms.Control)labelControl12).Name = "labelControl12";
            ((System.Windows.Forms.Control)labelControl12).Size = new System.Drawing.Size(54, 13);
            ((System.Windows.Forms.Control)labelControl12).TabIndex = 35;
            ((System.Windows.Forms.Control)labelControl12).Text = "Spline Area";
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)labelControl11, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)labelControl11, "");
            ((System.Windows.Forms.Control)labelControl11).Location = new System.Drawing.Point(140, 223);
            ((System.Windows.Forms.Control)labelControl11).Name = "labelControl11";
            ((System.Windows.Forms.Control)labelControl11).Size = new System.Drawing.Size(64, 13);
            ((System.Windows.Forms.Control)labelControl11).TabIndex = 34;
            ((System.Windows.Forms.Control)labelControl11).Text = "Stacked Area";
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)labelControl10, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)labelControl10, "");
            ((System.Windows.Forms.Control)labelControl10).Location = new System.Drawing.Point(40, 224);
            ((System.Windows.Forms.Control)labelControl10).Name = "labelControl10";
            ((System.Windows.Forms.Control)labelControl10).Size = new System.Drawing.Size(23, 13);
            ((System.Windows.Forms.Control)labelControl10).TabIndex = 33;
            ((System.Windows.Forms.Control)labelControl10).Text = "Area";
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)labelControl9, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)labelControl9, "");
            ((System.Windows.Forms.Control)labelControl9).Location = new System.Drawing.Point(380, 138);
            ((System.Windows.Forms.Control)labelControl9).Name = "labelControl9";
            ((System.Windows.Forms.Control)labelControl9).Size = new System.Drawing.Size(31, 13);
            ((System.Windows.Forms.Control)labelControl9).TabIndex = 32;
            ((System.Windows.Forms.Control)labelControl9).Text = "Range";
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)labelControl8, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)labelControl8, "");
            ((System.Windows.Forms.Control)labelControl8).Location = new System.Drawing.Point(253, 138);
            ((System.Windows.Forms.Control)labelControl8).Name = "labelControl8";
            ((System.Windows.Forms.Control)labelControl8).Size = new System.Drawing.Size(82, 13);
            ((System.Windows.Forms.Control)labelControl8).TabIndex = 31;
            ((System.Windows.Forms.Control)labelControl8).Text = "Full Stacked Bar  ";
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)labelControl7, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)labelControl7, "");
            ((System.Windows.Forms.Control)labelControl7).Location = new System.Drawing.Point(140, 138);
            ((System.Windows.Forms.Control)labelControl7).Name = "labelControl7";
            ((System.Windows.Forms.Control)labelControl7).Size = new System.Drawing.Size(57, 13);
            ((System.Windows.Forms.Control)labelControl7).TabIndex = 30;
            ((System.Windows.Forms.Control)labelControl7).Text = "Stacked Bar";
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)labelControl6, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)labelControl6, "");
            labelControl6.ImageAlignToText = ImageAlignToText.BottomCenter;
            ((System.Windows.Forms.Control)labelControl6).Location = new System.Drawing.Point(47, 138);
            ((System.Windows.Forms.Control)labelControl6).Name = "labelControl6";
            ((System.Windows.Forms.Control)labelControl6).Size = new System.Drawing.Size(16, 13);
            ((System.Windows.Forms.Control)labelControl6).TabIndex = 29;
            ((System.Windows.Forms.Control)labelControl6).Text = "Bar";
            ((DevExpress.XtraEditors.BaseEdit)pictureEdit12).EditValue = Resources.Bubble;
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)pictureEdit12, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)pictureEdit12, "");
            ((System.Windows.Forms.Control)pictureEdit12).Location = new System.Drawing.Point(351, 243);
            ((System.Windows.Forms.Control)pictureEdit12).Name = "pictureEdit12";
            ((CustomPictureEdit)pictureEdit12).Selected = false;
            ((System.Windows.Forms.Control)pictureEdit12).Size = new System.Drawing.Size(90, 60);
            ((System.Windows.Forms.Control)pictureEdit12).TabIndex = 28;
            pictureEdit12.TabStop = true;
            ((System.Windows.Forms.Control)pictureEdit12).Tag = "Bubble";
            ((System.Windows.Forms.Control)pictureEdit12).Enter += new EventHandler(pictureEdit_Click);
            ((System.Windows.Forms.Control)pictureEdit12).Click += new EventHandler(pictureEdit_Click);
            ((DevExpress.XtraEditors.BaseEdit)pictureEdit11).EditValue = Resources.Pie;
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)pictureEdit11, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)pictureEdit11, "");
            ((System.Windows.Forms.Control)pictureEdit11).Location = new System.Drawing.Point(245, 243);
            ((System.Windows.Forms.Control)pictureEdit11).Name = "pictureEdit11";
            ((CustomPictureEdit)pictureEdit11).Selected = false;
            ((System.Windows.Forms.Control)pictureEdit11).Size = new System.Drawing.Size(90, 60);
            ((System.Windows.Forms.Control)pictureEdit11).TabIndex = 27;
            pictureEdit11.TabStop = true;
            ((System.Windows.Forms.Control)pictureEdit11).Tag = "Pie";
            ((System.Windows.Forms.Control)pictureEdit11).Enter += new EventHandler(pictureEdit_Click);
            ((System.Windows.Forms.Control)pictureEdit11).Click += new EventHandler(pictureEdit_Click);
            ((DevExpress.XtraEditors.BaseEdit)pictureEdit10).EditValue = Resources.Spline;
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)pictureEdit10, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)pictureEdit10, "");
            ((System.Windows.Forms.Control)pictureEdit10).Location = new System.Drawing.Point(127, 242);
            ((System.Windows.Forms.Control)pictureEdit10).Name = "pictureEdit10";
            ((CustomPictureEdit)pictureEdit10).Selected = false;
            ((System.Windows.Forms.Control)pictureEdit10).Size = new System.Drawing.Size(90, 60);
            ((System.Windows.Forms.Control)pictureEdit10).TabIndex = 26;
            pictureEdit10.TabStop = true;
            ((System.Windows.Forms.Control)pictureEdit10).Tag = "Spline";
            ((System.Windows.Forms.Control)pictureEdit10).Enter += new EventHandler(pictureEdit_Click);
            ((System.Windows.Forms.Control)pictureEdit10).Click += new EventHandler(pictureEdit_Click);
            ((DevExpress.XtraEditors.BaseEdit)pictureEdit9).EditValue = Resources.Point;
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)pictureEdit9, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)pictureEdit9, "");
            ((System.Windows.Forms.Control)pictureEdit9).Location = new System.Drawing.Point(12, 243);
            ((System.Windows.Forms.Control)pictureEdit9).Name = "pictureEdit9";
            ((CustomPictureEdit)pictureEdit9).Selected = false;
            ((System.Windows.Forms.Control)pictureEdit9).Size = new System.Drawing.Size(90, 60);
            ((System.Windows.Forms.Control)pictureEdit9).TabIndex = 25;
            pictureEdit9.TabStop = true;
            ((System.Windows.Forms.Control)pictureEdit9).Tag = "Point";
            ((System.Windows.Forms.Control)pictureEdit9).Enter += new EventHandler(pictureEdit_Click);
            ((System.Windows.Forms.Control)pictureEdit9).Click += new EventHandler(pictureEdit_Click);
            ((DevExpress.XtraEditors.BaseEdit)pictureEdit8).EditValue = Resources.Spline_Area_Stack;
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)pictureEdit8, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)pictureEdit8, "");
            ((System.Windows.Forms.Control)pictureEdit8).Location = new System.Drawing.Point(351, 157);
            ((System.Windows.Forms.Control)pictureEdit8).Name = "pictureEdit8";
            ((CustomPictureEdit)pictureEdit8).Selected = false;
            ((System.Windows.Forms.Control)pictureEdit8).Size = new System.Drawing.Size(90, 60);
            ((System.Windows.Forms.Control)pictureEdit8).TabIndex = 24;
            pictureEdit8.TabStop = true;
            ((System.Windows.Forms.Control)pictureEdit8).Tag = "Stacked Spline Area";
            ((System.Windows.Forms.Control)pictureEdit8).Enter += new EventHandler(pictureEdit_Click);
            ((System.Windows.Forms.Control)pictureEdit8).Click += new EventHandler(pictureEdit_Click);
            ((DevExpress.XtraEditors.BaseEdit)pictureEdit7).EditValue = Resources.Spline_Area;
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)pictureEdit7, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)pictureEdit7, "");
            ((System.Windows.Forms.Control)pictureEdit7).Location = new System.Drawing.Point(245, 157);
            ((System.Windows.Forms.Control)pictureEdit7).Name = "pictureEdit7";
            ((CustomPictureEdit)pictureEdit7).Selected = false;
            ((System.Windows.Forms.Control)pictureEdit7).Size = new System.Drawing.Size(90, 60);
            ((System.Windows.Forms.Control)pictureEdit7).TabIndex = 23;
            pictureEdit7.TabStop = true;
            ((System.Windows.Forms.Control)pictureEdit7).Tag = "Spline Area";
            ((System.Windows.Forms.Control)pictureEdit7).Enter += new EventHandler(pictureEdit_Click);
            ((System.Windows.Forms.Control)pictureEdit7).Click += new EventHandler(pictureEdit_Click);
            ((DevExpress.XtraEditors.BaseEdit)pictureEdit6).EditValue = Resources.Area_Stacked;
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)pictureEdit6, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)pictureEdit6, "");
            ((System.Windows.Forms.Control)pictureEdit6).Location = new System.Drawing.Point(127, 158);
            ((System.Windows.Forms.Control)pictureEdit6).Name = "pictureEdit6";
            ((CustomPictureEdit)pictureEdit6).Selected = false;
            ((System.Windows.Forms.Control)pictureEdit6).Size = new System.Drawing.Size(90, 60);
            ((System.Windows.Forms.Control)pictureEdit6).TabIndex = 22;
            pictureEdit6.TabStop = true;
            ((System.Windows.Forms.Control)pictureEdit6).Tag = "Stacked Area";
            ((System.Windows.Forms.Control)pictureEdit6).Enter += new EventHandler(pictureEdit_Click);
            ((System.Windows.Forms.Control)pictureEdit6).Click += new EventHandler(pictureEdit_Click);
            ((DevExpress.XtraEditors.BaseEdit)pictureEdit5).EditValue = Resources.Area;
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)pictureEdit5, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)pictureEdit5, "");
            ((System.Windows.Forms.Control)pictureEdit5).Location = new System.Drawing.Point(12, 158);
            ((System.Windows.Forms.Control)pictureEdit5).Name = "pictureEdit5";
            ((CustomPictureEdit)pictureEdit5).Selected = false;
            ((System.Windows.Forms.Control)pictureEdit5).Size = new System.Drawing.Size(90, 60);
            ((System.Windows.Forms.Control)pictureEdit5).TabIndex = 21;
            pictureEdit5.TabStop = true;
            ((System.Windows.Forms.Control)pictureEdit5).Tag = "Area";
            ((System.Windows.Forms.Control)pictureEdit5).Enter += new EventHandler(pictureEdit_Click);
            ((System.Windows.Forms.Control)pictureEdit5).Click += new EventHandler(pictureEdit_Click);
            ((DevExpress.XtraEditors.BaseEdit)pictureEdit4).EditValue = Resources.Range;
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)pictureEdit4, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)pictureEdit4, "");
            ((System.Windows.Forms.Control)pictureEdit4).Location = new System.Drawing.Point(351, 72);
            ((System.Windows.Forms.Control)pictureEdit4).Name = "pictureEdit4";
            ((CustomPictureEdit)pictureEdit4).Selected = false;
            ((System.Windows.Forms.Control)pictureEdit4).Size = new System.Drawing.Size(90, 60);
            ((System.Windows.Forms.Control)pictureEdit4).TabIndex = 20;
            pictureEdit4.TabStop = true;
            ((System.Windows.Forms.Control)pictureEdit4).Tag = "Range";
            ((System.Windows.Forms.Control)pictureEdit4).Enter += new EventHandler(pictureEdit_Click);
            ((System.Windows.Forms.Control)pictureEdit4).Click += new EventHandler(pictureEdit_Click);
            ((DevExpress.XtraEditors.BaseEdit)pictureEdit3).EditValue = Resources.Full_Bar_stacked;
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)pictureEdit3, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)pictureEdit3, "");
            ((System.Windows.Forms.Control)pictureEdit3).Location = new System.Drawing.Point(245, 72);
            ((System.Windows.Forms.Control)pictureEdit3).Name = "pictureEdit3";
            ((CustomPictureEdit)pictureEdit3).Selected = false;
            ((System.Windows.Forms.Control)pictureEdit3).Size = new System.Drawing.Size(90, 60);
            ((System.Windows.Forms.Control)pictureEdit3).TabIndex = 19;
            pictureEdit3.TabStop = true;
            ((System.Windows.Forms.Control)pictureEdit3).Tag = "Full Stacked Bar";
            ((System.Windows.Forms.Control)pictureEdit3).Enter += new EventHandler(pictureEdit_Click);
            ((System.Windows.Forms.Control)pictureEdit3).Click += new EventHandler(pictureEdit_Click);
            ((DevExpress.XtraEditors.BaseEdit)pictureEdit2).EditValue = Resources.Bar_stacked;
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)pictureEdit2, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)pictureEdit2, "");
            ((System.Windows.Forms.Control)pictureEdit2).Location = new System.Drawing.Point(127, 72);
            ((System.Windows.Forms.Control)pictureEdit2).Name = "pictureEdit2";
            ((CustomPictureEdit)pictureEdit2).Selected = false;
            ((System.Windows.Forms.Control)pictureEdit2).Size = new System.Drawing.Size(90, 60);
            ((System.Windows.Forms.Control)pictureEdit2).TabIndex = 18;
            pictureEdit2.TabStop = true;
            ((System.Windows.Forms.Control)pictureEdit2).Tag = "Stacked Bar";
            ((System.Windows.Forms.Control)pictureEdit2).Enter += new EventHandler(pictureEdit_Click);
            ((System.Windows.Forms.Control)pictureEdit2).Click += new EventHandler(pictureEdit_Click);
            ((DevExpress.XtraEditors.BaseEdit)pictureEdit1).EditValue = Resources.Bar;
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)pictureEdit1, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)pictureEdit1, "");
            ((System.Windows.Forms.Control)pictureEdit1).Location = new System.Drawing.Point(12, 72);
            ((System.Windows.Forms.Control)pictureEdit1).Name = "pictureEdit1";
            ((CustomPictureEdit)pictureEdit1).Selected = false;
            ((System.Windows.Forms.Control)pictureEdit1).Size = new System.Drawing.Size(90, 60);
            ((System.Windows.Forms.Control)pictureEdit1).TabIndex = 17;
            pictureEdit1.TabStop = true;
            ((System.Windows.Forms.Control)pictureEdit1).Tag = "Bar";
            ((System.Windows.Forms.Control)pictureEdit1).Enter += new EventHandler(pictureEdit_Click);
            ((System.Windows.Forms.Control)pictureEdit1).Click += new EventHandler(pictureEdit_Click);
            ((System.Windows.Forms.Control)wizardPageDataBinding).Controls.Add((System.Windows.Forms.Control)(object)wizardChartControl);
            ((System.Windows.Forms.Control)wizardPageDataBinding).Controls.Add((System.Windows.Forms.Control)(object)groupControl2);
            ((System.Windows.Forms.Control)wizardPageDataBinding).Controls.Add((System.Windows.Forms.Control)(object)groupControl1);
            wizardPageDataBinding.Description = "Specify data source settings for the series. ";
            ((System.Windows.Forms.Control)wizardPageDataBinding).Dock = System.Windows.Forms.DockStyle.Fill;
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)wizardPageDataBinding, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)wizardPageDataBinding, "");
            ((System.Windows.Forms.Control)wizardPageDataBinding).Location = new System.Drawing.Point(0, 0);
            ((System.Windows.Forms.Control)wizardPageDataBinding).Name = "wizardPageDataBinding";
            wizardPageDataBinding.PageTitle = "Define Data Series";
            ((System.Windows.Forms.Control)wizardPageDataBinding).Size = new System.Drawing.Size(454, 332);
            ((System.Windows.Forms.Control)wizardPageDataBinding).TabIndex = 5;
            ((System.Windows.Forms.Control)wizardPageDataBinding).Visible = false;
            wizardPageDataBinding.CloseFromNext += new PageEventHandler(wizardPageDataBinding_CloseFromNext);
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)wizardChartControl, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)wizardChartControl, "");
            ((System.Windows.Forms.Control)wizardChartControl).Location = new System.Drawing.Point(6, 212);
            ((System.Windows.Forms.Control)wizardChartControl).Name = "wizardChartControl";
            wizardChartControl.SeriesSerializable = new Series[0];
            sideBySideBarSeriesLabel1.LineVisible = true;
            wizardChartControl.SeriesTemplate.Label = sideBySideBarSeriesLabel1;
            ((System.Windows.Forms.Control)wizardChartControl).Size = new System.Drawing.Size(440, 109);
            ((System.Windows.Forms.Control)wizardChartControl).TabIndex = 7;
            ((System.Windows.Forms.Control)groupControl2).Controls.Add((System.Windows.Forms.Control)(object)cbValue);
            ((System.Windows.Forms.Control)groupControl2).Controls.Add((System.Windows.Forms.Control)(object)labelControl5);
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)groupControl2, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)groupControl2, "");
            ((System.Windows.Forms.Control)groupControl2).Location = new System.Drawing.Point(6, 143);
            ((System.Windows.Forms.Control)groupControl2).Name = "groupControl2";
            ((System.Windows.Forms.Control)groupControl2).Size = new System.Drawing.Size(440, 63);
            ((System.Windows.Forms.Control)groupControl2).TabIndex = 6;
            ((System.Windows.Forms.Control)groupControl2).Text = "Axis Y:";
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)cbValue, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)cbValue, "");
            ((System.Windows.Forms.Control)cbValue).Location = new System.Drawing.Point(159, 26);
            ((System.Windows.Forms.Control)cbValue).Name = "cbValue";
            ((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)cbValue.Properties).Buttons.AddRange(new EditorButton[]
			{
				new EditorButton(ButtonPredefines.Combo)
			});
            ((System.Windows.Forms.Control)cbValue).Size = new System.Drawing.Size(255, 20);
            ((System.Windows.Forms.Control)cbValue).TabIndex = 3;
            ((System.Windows.Forms.Control)cbValue).Validating += new System.ComponentModel.CancelEventHandler(cbValue_Validating);
            ((DevExpress.XtraEditors.PopupContainerEdit)cbValue).QueryResultValue += new QueryResultValueEventHandler(cbValue_QueryResultValue);
            ((System.Windows.Forms.Control)cbValue).Validated += new EventHandler(cbValue_Validated);
            ((PopupBaseEdit)cbValue).QueryPopUp += new System.ComponentModel.CancelEventHandler(cbValue_QueryPopUp);
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)labelControl5, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)labelControl5, "");
            ((System.Windows.Forms.Control)labelControl5).Location = new System.Drawing.Point(26, 29);
            ((System.Windows.Forms.Control)labelControl5).Name = "labelControl5";
            ((System.Windows.Forms.Control)labelControl5).Size = new System.Drawing.Size(125, 13);
            ((System.Windows.Forms.Control)labelControl5).TabIndex = 1;
            ((System.Windows.Forms.Control)labelControl5).Text = "Choose column for Y-axis:";
            ((System.Windows.Forms.Control)groupControl1).Controls.Add((System.Windows.Forms.Control)(object)cbArgument);
            ((System.Windows.Forms.Control)groupControl1).Controls.Add((System.Windows.Forms.Control)(object)labelControl3);
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)groupControl1, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)groupControl1, "");
            ((System.Windows.Forms.Control)groupControl1).Location = new System.Drawing.Point(6, 77);
            ((System.Windows.Forms.Control)groupControl1).Name = "groupControl1";
            ((System.Windows.Forms.Control)groupControl1).Size = new System.Drawing.Size(440, 60);
            ((System.Windows.Forms.Control)groupControl1).TabIndex = 5;
            ((System.Windows.Forms.Control)groupControl1).Text = "Axis X:";
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)cbArgument, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)cbArgument, "");
            ((System.Windows.Forms.Control)cbArgument).Location = new System.Drawing.Point(159, 25);
            ((System.Windows.Forms.Control)cbArgument).Name = "cbArgument";
            ((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)cbArgument.Properties).Buttons.AddRange(new EditorButton[]
			{
				new EditorButton(ButtonPredefines.Combo)
			});
            ((System.Windows.Forms.Control)cbArgument).Size = new System.Drawing.Size(255, 20);
            ((System.Windows.Forms.Control)cbArgument).TabIndex = 3;
            ((System.Windows.Forms.Control)cbArgument).Validating += new System.ComponentModel.CancelEventHandler(cbArgument_Validating);
            ((BaseEdit)cbArgument).EditValueChanged += new EventHandler(cbArgument_EditValueChanged);
            ((DevExpress.XtraEditors.PopupContainerEdit)cbArgument).QueryResultValue += new QueryResultValueEventHandler(cbArgument_QueryResultValue);
            ((System.Windows.Forms.Control)cbArgument).Validated += new EventHandler(cbArgument_Validated);
            ((PopupBaseEdit)cbArgument).QueryPopUp += new System.ComponentModel.CancelEventHandler(cbArgument_QueryPopUp);
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)(object)labelControl3, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)(object)labelControl3, "");
            ((System.Windows.Forms.Control)labelControl3).Location = new System.Drawing.Point(26, 28);
            ((System.Windows.Forms.Control)labelControl3).Name = "labelControl3";
            ((System.Windows.Forms.Control)labelControl3).Size = new System.Drawing.Size(125, 13);
            ((System.Windows.Forms.Control)labelControl3).TabIndex = 1;
            ((System.Windows.Forms.Control)labelControl3).Text = "Choose column for X-axis:";
            ((ContainerControl)this).AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            ((ContainerControl)this).AutoScaleMode = AutoScaleMode.Font;
            ((System.Windows.Forms.Form)this).ClientSize = new System.Drawing.Size(454, 372);
            ((System.Windows.Forms.Control)this).Controls.Add((System.Windows.Forms.Control)(object)chartWizard);
            helpTopicProvider.SetHelpFile((System.Windows.Forms.Control)this, "");
            helpTopicProvider.SetHelpTopic((System.Windows.Forms.Control)this, "");
            ((System.Windows.Forms.Control)this).Name = "EasyChartWizardForm";
            ((System.Windows.Forms.Control)this).Text = "Chart Wizard";
            ((System.Windows.Forms.Form)this).Load += new EventHandler(EasyChartWizardForm_Load);
            ((System.Windows.Forms.Control)chartWizard).ResumeLayout(false);
            ((System.Windows.Forms.Control)wizardPageChartOptions).ResumeLayout(false);
            ((System.Windows.Forms.Control)wizardPageChartOptions).PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit12.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit11.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit10.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit9.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit8.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit7.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit6.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit5.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureEdit1.Properties)).EndInit();
            ((System.Windows.Forms.Control)wizardPageDataBinding).ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(wizardChartControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(groupControl2)).EndInit();
            ((System.Windows.Forms.Control)groupControl2).ResumeLayout(false);
            ((System.Windows.Forms.Control)groupControl2).PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(cbValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(groupControl1)).EndInit();
            ((System.Windows.Forms.Control)groupControl1).ResumeLayout(false);
            ((System.Windows.Forms.Control)groupControl1).PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(cbArgument.Properties)).EndInit();
            ((System.Windows.Forms.Control)this).ResumeLayout(false);
        }

        private void pictureEdit_EditValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The sender is cast with as, which works because this handler is attached only to
        /// CustomPictureEdit tiles.
        /// </summary>
        private void pictureEdit_Click(object sender, EventArgs e)
        {
            ResetSelectedFalse();
            (sender as CustomPictureEdit).Selected = true;
        }

        private void EasyChartWizardForm_Load(object sender, EventArgs e)
        {
            // Focusing the first tile raises Enter and therefore pictureEdit_Click, so Bar is
            // selected as soon as the form opens.
            pictureEdit1.Focus();
        }
    }
}
