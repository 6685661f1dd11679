/*
 * Shows the inherited vertical property grid with a chart panel docked below it, separated by a
 * collapsible splitter that hides or shows that panel. Whenever the displayed Trl implements
 * ITrlPropertyChart, the panel and splitter are made visible and the chart receives the same Trl;
 * for any other Trl both are hidden. The chartVisible flag remembers whether the chart is
 * expanded, so updates skip feeding a collapsed chart and the splitter toggle catches it up on
 * reopening. CheckControl decides whether an existing control can be reused for a new Trl.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;

using Quest.Toad.Trl;

using Quest.Toad.Util;

namespace Quest.Toad.Dov
{
    public class ExtendedPropertyViewControl : BasePropertyViewControl
    {
        private PanelControl panelChart;
        private BaseDovChartControl baseDovChartControl;
        private NJFLib.Controls.CollapsibleSplitter collapsibleSplitter;
        /// <summary>
        /// True while the chart panel is expanded; TrlUpdated reads it so that a collapsed chart is
        /// not refreshed.
        /// </summary>
        bool chartVisible = true;

        public ExtendedPropertyViewControl()
        {
            InitializeComponent();
            collapsibleSplitter.SplitterStateToggled += new EventHandler(collapsibleSplitter_SplitterStateToggled);
        }

        void collapsibleSplitter_SplitterStateToggled(object sender, EventArgs e)
        {
            // Read after the splitter has toggled, so it reflects the new state; on expanding, the
            // chart is given the current Trl, which it may have missed while collapsed.
            chartVisible = baseDovChartControl.Visible;
            if (chartVisible)
            {
                ITrlPropertyChart chartTrl = Trl as ITrlPropertyChart;
                if (chartTrl != null)
                {
                    baseDovChartControl.Trl = Trl;
                }
            }
        }

        #region Vendor Code

        private void InitializeComponent()
        {
            this.panelChart = new DevExpress.XtraEditors.PanelControl();
            this.baseDovChartControl = new Quest.Toad.Dov.BaseDovChartControl();
            this.collapsibleSplitter = new NJFLib.Controls.CollapsibleSplitter();
            ((System.ComponentModel.ISupportInitialize)(this.panelChart)).BeginInit();
            this.panelChart.SuspendLayout();
            this.SuspendLayout();
            // 
            // verticalGridControl
            //
            this.verticalGridControl.AutoSize = true;
            this.helpTopicProvider.SetHelpFile(this.verticalGridControl, "");
            this.helpTopicProvider.SetHelpTopic(this.verticalGridControl, "");
            this.verticalGridControl.Size = new System.Drawing.Size(647, 259);
            // 
            // panelChart
            // 
            this.panelChart.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelChart.Controls.Add(this.baseDovChartControl);
            this.panelChart.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpTopicProvider.SetHelpFile(this.panelChart, "");
            this.helpTopicProvider.SetHelpTopic(this.panelChart, "");
            this.panelChart.Location = new System.Drawing.Point(0, 268);
            this.panelChart.Name = "panelChart";
            this.panelChart.Size = new System.Drawing.Size(647, 165);
            this.panelChart.TabIndex = 2;
            // 
            // baseDovChartControl
            // 
            this.baseDovChartControl.Connection = null;
            this.baseDovChartControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.baseDovChartControl, "");
            this.helpTopicProvider.SetHelpTopic(this.baseDovChartControl, "");
            this.baseDovChartControl.InvocationPoint = null;
            this.baseDovChartControl.Location = new System.Drawing.Point(0, 0);
            this.baseDovChartControl.Name = "baseDovChartControl";
            this.baseDovChartControl.Size = new System.Drawing.Size(647, 165);
            this.baseDovChartControl.TabIndex = 0;
            this.baseDovChartControl.Trl = null;
            // 
            // collapsibleSplitter
            // 
            this.collapsibleSplitter.AnimationDelay = 20;
            this.collapsibleSplitter.AnimationStep = 20;

            this.collapsibleSplitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.collapsibleSplitter.ControlToHide = this.panelChart;
            this.collapsibleSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.collapsibleSplitter.ExpandParentForm = false;
            this.helpTopicProvider.SetHelpFile(this.collapsibleSplitter, "");
            this.helpTopicProvider.SetHelpTopic(this.collapsibleSplitter, "");
            this.collapsibleSplitter.HotColor = System.Drawing.Color.Lavender;
            this.collapsibleSplitter.Location = new System.Drawing.Point(0, 259);
            this.collapsibleSplitter.Name = "collapsibleSplitter";
            this.collapsibleSplitter.TabIndex = 3;
            this.collapsibleSplitter.TabStop = false;
            this.collapsibleSplitter.UseAnimations = false;
            this.collapsibleSplitter.VisualStyle = NJFLib.Controls.VisualStyles.XP;
            // 
            // ExtendedPropertyViewControl
            // 
            this.Controls.Add(this.collapsibleSplitter);
            this.Controls.Add(this.panelChart);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ExtendedPropertyViewControl";
            this.Controls.SetChildIndex(this.panelChart, 0);
            this.Controls.SetChildIndex(this.collapsibleSplitter, 0);
            this.Controls.SetChildIndex(this.verticalGridControl, 0);
            ((System.ComponentModel.ISupportInitialize)(this.panelChart)).EndInit();
            this.panelChart.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected override void TrlUpdated(object sender, EventArgs eventArgs)
        {
            base.TrlUpdated(sender, eventArgs);
            ITrlPropertyChart chartTrl = sender as ITrlPropertyChart;
            if (chartTrl != null && chartVisible)
            {
                collapsibleSplitter.Visible = panelChart.Visible = true;
                baseDovChartControl.Trl = (ITrl)chartTrl;
            }
            else if (chartTrl == null)
            {
                // A chart Trl arriving while the chart is collapsed falls through both branches,
                // so visibility and the chart's Trl stay as they were.
                collapsibleSplitter.Visible = panelChart.Visible = false;
            }
        }

        public static ExtendedPropertyViewControl CheckControl(ITrl trl, Control oldControl)
        {
            // Reuse needs matching Trls: two non-SQL Trls of the same runtime type, or two
            // BaseSqlTrl of the same type with equal Statement. A mix of SQL and non-SQL, or a
            // null Trl on the non-SQL path, yields a fresh control.
            ExtendedPropertyViewControl newControl = oldControl as ExtendedPropertyViewControl;

            if (newControl != null)
            {
                BaseSqlTrl scriptTrl = newControl.Trl as BaseSqlTrl;
                BaseSqlTrl newTrl = trl as BaseSqlTrl;
                if (scriptTrl == null && newTrl == null)
                {
                    if (newControl.Trl != null && trl != null && trl.GetType() == newControl.Trl.GetType())
                        return newControl;
                }
                else if (scriptTrl != null && newTrl != null && scriptTrl.GetType() == newTrl.GetType() && scriptTrl.Statement == newTrl.Statement)
                {
                    return newControl;
                }
            }

            newControl = new ExtendedPropertyViewControl();
            newControl.Trl = trl;
            return newControl;
        }
    }
}
