/*
 * Hosts a resizable window around a single HistogramControl and ties its lifetime to a database
 * connection. The constructor subscribes the dialog to NotificationManager, and Dispose
 * unsubscribes it. Of the connection events, only the closing one acts: it closes the dialog when
 * the connection being closed is the one used by the control's Controller.
 */
namespace Quest.Toad.Grid.Histogram
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Quest.Toad.Gui;
    using Quest.Toad.Notification;
    using Quest.Toad.Util;

    /// <summary>
    /// Handles viewing histogram on distribution of rows over selected columns.
    /// </summary>
    public class HistogramDialog : BaseDialogForm, IConnectionEventSink
    {
        #region Fields

        /// <summary>
        /// Designer variable.
        /// </summary>
        private IContainer components;

        private HistogramControl histogramControl1;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HistogramDialog"/> class.
        /// </summary>
        public HistogramDialog()
        {
            this.InitializeComponent();
            NotificationManager.AddSubscriber(this);
            // This runs after InitializeComponent, so outside design mode it replaces the series
            // data loaded from resources with an empty dictionary.
            if (!Global.InDesignMode)
                histogramControl1.SeriesData = new Dictionary<string, int>();
            // Set after InitializeComponent so that it overrides the border style set up earlier.
            this.FormBorderStyle = FormBorderStyle.Sizable;
        }

        #endregion

        #region Properties

        public HistogramControl HistogramControl
        {
            get
            {
                return this.histogramControl1;
            }
        }

        #endregion

        #region Methods

        #region Connection Notification Methods

        public void ConnectionCreatedHandler(object sender, ConnectionEventArgs e)
        {
        }

        public void ConnectionChangedHandler(object sender, ConnectionEventArgs e)
        {
        }

        public void ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e)
        {
            // Compares object identity, not connection settings; a control with no Controller
            // never closes the dialog.
            if (histogramControl1.Controller != null && ReferenceEquals(histogramControl1.Controller.Connection, e.Connection))
            {
                this.Close();
            }
        }

        public void ConnectionClosedHandler(object sender, ConnectionEventArgs e)
        {
        }

        public void ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs e)
        {
        }

        #endregion Connection Notification Methods

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes whether or not disposing is true, balancing the AddSubscriber call in
            // the constructor.
            NotificationManager.RemoveSubscriber(this);
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer generated method.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Quest.Toad.Grid.Histogram.HistogramDialog));
            this.histogramControl1 = new Quest.Toad.Grid.Histogram.HistogramControl();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // histogramControl1
            // 
            this.histogramControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.histogramControl1.ChartTitle = "Histogram Data";
            this.histogramControl1.Columns = ((System.Collections.Generic.List<string>)(resources.GetObject("histogramControl1.Columns")));
            this.histogramControl1.Controller = null;
            this.helpTopicProvider.SetHelpFile(this.histogramControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.histogramControl1, "");
            this.histogramControl1.Location = new System.Drawing.Point(12, 12);
            this.histogramControl1.Name = "histogramControl1";
            this.histogramControl1.SelectedColumn = null;
            this.histogramControl1.SelectedHistogramViewType = Quest.Toad.Grid.Histogram.HistogramControl.HistogramViewType.Top10;
            this.histogramControl1.SeriesData = ((System.Collections.Generic.Dictionary<string, int>)(resources.GetObject("histogramControl1.SeriesData")));
            this.histogramControl1.Size = new System.Drawing.Size(458, 279);
            this.histogramControl1.StatusMessage = "Status Label";
            this.histogramControl1.TabIndex = 1;
            // 
            // HistogramDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(482, 303);
            this.Controls.Add(this.histogramControl1);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.MaximizeBox = true;
            this.Name = "HistogramDialog";
            this.Text = "Histogram Data";
            this.ResumeLayout(false);
            
        }

        #endregion Methods
    }
}
