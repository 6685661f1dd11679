/*
 * Builds a five-page wizard that collects the parts of an exception report: a data source, a SQL
 * statement, an expected row count, e-mail details and save/schedule settings. The constructor
 * records which prerequisites are already met. InitializeAutomationData then creates one shared
 * ExceptionReportingTourEventArgs that the page handlers write into. Each page's CloseFromNext
 * handler copies that page's result into the shared object, and closing the last page hands it to
 * the base TourEventArgs. Later handlers read what earlier pages stored, such as the mediator
 * chosen on the data source page, so the page order matters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Automation.AutomationTours.CommonEventArgs;
using Quest.Toad.Automation.AutomationTours.TourControls;
using Quest.Toad.Controls.Wizard;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.Automation.AutomationTours.ExceptionReportingTour
{
    public class ExceptionReporting : AutomationTour
    {
        #region Members

        private IContainer components;
        private Wizard wizard1;
        private WizardPage wizSelectDataSource;
        private WizardPage wizInputEmailDetails;
        private WizardPage wizExpectedResults;
        private WizardPage wizInputSqlStatement;
        private SelectDataSourceControl selectDataSourceControl1;
        private EmailSettingsControl emailSettingsControl;
        private WizardPage wizSaveAndSchedule;
        private SaveAndScheduleControl saveAndSchedule;
        private InputSqlStatementControl inputSqlStatementControl;
        private DevExpress.XtraEditors.LabelControl lblExpectedRows;
        private DevExpress.XtraEditors.LabelControl lblExpectedResultsParagraph;
        private DevExpress.XtraEditors.SpinEdit seExpectedRows;
        private PictureBox pictureBox1;
        private DevExpress.XtraEditors.LabelControl lblRightSideBranch;
        private DevExpress.XtraEditors.LabelControl lblLeftBranchExpression;
        private readonly string emailParagraph = Global.GetString(typeof(ExceptionReporting), "Compose an e-mail which will contain the exported data as an attached file.");
        /// <summary>
        /// Inserted into the SQL page only when the chosen source is the sample database and the
        /// user has typed nothing.
        /// </summary>
        private readonly string defaultSqlStatement = "SELECT * \r\n  FROM orders \r\n WHERE amount_billed < 1 OR amount_billed IS NULL";
        /// <summary>
        /// Used as the row-count variable shown on both sides of the branch expression labels.
        /// </summary>
        private readonly string defaultRowCountName = "#Execute_Data_1_RCOUNT#";
        private IConnection connection;
        /// <summary>
        /// Shared state filled page by page; it is created only outside design mode.
        /// </summary>
        private ExceptionReportingTourEventArgs tourEventArgs;

        #endregion

        #region Constructors

        public ExceptionReporting(ActivityEventArgs eventArgs)
        {
            InitializeComponent();

            // Gives each BaseTourControl found among the direct children this tour as its parent.
            foreach (Control control in Controls)
            {
                if (control is BaseTourControl)
                    control.Parent = this;
            }
            TourName = Global.GetString(typeof(ExceptionReporting), "Exception Reporting");
            RequiredText = Global.GetString(typeof(ExceptionReporting), "create an exception report");
            TourDescription = Global.GetString(typeof(ExceptionReporting),
                                               "This wizard will guide you through creating a simple exception report. Choose a SQL statement that identifies bad data, and then an exception report will be created based on the row count from that statement. For more complex scenarios, use the Automation window to expand your criteria.");
            IntroImage = Properties.Resources.ExceptionReportingTour;

            // A connection counts as present if either a global connection exists or the caller
            // supplied a mediator. For example, with no global connection but eventArgs.Mediator
            // set, this is still true.
            bool mediatorSet = Global.CurrentConnection != null;
            if (eventArgs != null && eventArgs.Mediator != null)
            {
                mediatorSet = true;
            }

            bool sqlStatementSet = false;
            if (eventArgs != null && !string.IsNullOrEmpty(eventArgs.SqlStatement))
            {
                sqlStatementSet = true;
            }

            bool smtpServerSet = false;
            if (!string.IsNullOrEmpty(AutomationSettings.Instance.SmtpServer))
            {
                smtpServerSet = true;
            }

            // The recipient requirement is always reported as unmet, since nothing known at
            // construction supplies one.
            RequiredItems = new List<AutomationTourRequirements>
                                { new AutomationTourRequirements(mediatorSet, "A database connection"),
                                    new AutomationTourRequirements(sqlStatementSet, "A select statement"),
                                    new AutomationTourRequirements(smtpServerSet, "E-mail settings"),
                                    new AutomationTourRequirements(false, "E-mail recipient"),
                                };
            // The tour is disabled only when arguments are given but carry no SQL; null eventArgs
            // leaves it enabled.
            if (eventArgs != null && string.IsNullOrEmpty(eventArgs.SqlStatement))
            {
                TourEnabled = false;
            }
            else
            {
                TourEnabled = true;
            }
            //setup the tasks for the left side navigation bar
            InitializeTasks();

            //setup my controls
            InitializeAutomationData();
            // Prefills the SQL page with the caller's statement so the user starts from it.
            if (eventArgs != null && !string.IsNullOrEmpty(eventArgs.SqlStatement))
            {
                inputSqlStatementControl.Sql = eventArgs.SqlStatement;
            }
        }

        #endregion

        #region Private Methods

        private void InitializeAutomationData()
        {
            connection = Global.CurrentConnection != null ? Global.CurrentConnection : null;

            // With no current connection the data source control is left without a preset
            // connection.
            if (connection != null)
            {
                selectDataSourceControl1.SetConnection(connection);
            }
            emailSettingsControl.OpeningParagraph = emailParagraph;

            if (Global.InDesignMode == false)
            {
                tourEventArgs = new ExceptionReportingTourEventArgs();
                tourEventArgs.RowCountVariableName = defaultRowCountName;
                tourEventArgs.ExpectedResultsVariableName = "expectedResults";
                lblLeftBranchExpression.Text = String.Format("{0} <> {1}",
                                                             tourEventArgs.
                                                                 RowCountVariableName
                                                             , tourEventArgs.
                                                                   ExpectedRows);
                lblRightSideBranch.Text = String.Format("{0} = {1}",
                                                            tourEventArgs.
                                                                RowCountVariableName
                                                            , tourEventArgs.
                                                                  ExpectedRows);
            }
            // Resets the spin edit to zero and rebuilds both branch labels from ExpectedRows. With
            // ExpectedRows at 0 they read "#Execute_Data_1_RCOUNT# <> 0" and
            // "#Execute_Data_1_RCOUNT# = 0".
            seExpectedRows.Value = 0;
            lblLeftBranchExpression.Text = String.Format("{0} <> {1}",
                                                         tourEventArgs.
                                                             RowCountVariableName
                                                         , tourEventArgs.ExpectedRows);
            lblRightSideBranch.Text = String.Format("{0} = {1}",
                                                        tourEventArgs.RowCountVariableName
                                                        , tourEventArgs.ExpectedRows);
        }

        #endregion

        #region Event handlers

        private void wizSaveAndSchedule_CloseFromNext(object sender, PageEventArgs e)
        {
            // Leaving the final page publishes the accumulated settings to the base class.
            TourEventArgs = tourEventArgs;
        }

        private void wizExpectedResults_CloseFromNext(object sender, PageEventArgs e)
        {
            // Commits the count when moving forward. The spin edit allows integers only and caps
            // them at int.MaxValue, so the cast from decimal does not overflow on the high side.
            tourEventArgs.ExpectedRows = (int)seExpectedRows.Value;
        }

        /// <summary>
        /// Keeps the labels in step while the user edits. Entering 5 gives "#Execute_Data_1_RCOUNT#
        /// &lt;&gt; 5" on the left and "#Execute_Data_1_RCOUNT# = 5" on the right.
        /// </summary>
        private void seExpectedRows_EditValueChanged(object sender, EventArgs e)
        {
            tourEventArgs.ExpectedRows = (int)seExpectedRows.Value;
            lblLeftBranchExpression.Text = String.Format("{0} <> {1}",
                                                         tourEventArgs.
                                                             RowCountVariableName
                                                         , tourEventArgs.ExpectedRows);
            lblRightSideBranch.Text = String.Format("{0} = {1}",
                                                        tourEventArgs.RowCountVariableName
                                                        , tourEventArgs.ExpectedRows);
        }

        private void wizSelectDataSource_CloseFromNext(object sender, PageEventArgs e)
        {
            // Stored here so the SQL and expected-results pages can check which data source was
            // picked.
            tourEventArgs.Mediator = selectDataSourceControl1.ConnectionMediator;
        }


        private void wizInputSqlStatement_ShowFromNext(object sender, EventArgs e)
        {
            inputSqlStatementControl.ValidateInput();
            // The name match is exact and case-sensitive. Because the default SQL is used only
            // when the field is empty, text the user already entered is kept.
            if (tourEventArgs.Mediator != null && tourEventArgs.Mediator.Name.Equals("Toad Sample Database"))
            {
                if (String.IsNullOrEmpty(inputSqlStatementControl.Sql))
                {
                    inputSqlStatementControl.Sql = defaultSqlStatement;
                }
            }
        }


        private void wizExpectedResults_ShowFromNext(object sender, EventArgs e)
        {
            if (tourEventArgs.Mediator != null && tourEventArgs.Mediator.Name.Equals("Toad Sample Database"))
            {
                // When the user kept the default sample query, the row-count variable is reset to
                // its default name.
                if (inputSqlStatementControl.InputSqlStatementEventArgs.SqlStatement.Equals(defaultSqlStatement))
                {
                    tourEventArgs.RowCountVariableName = defaultRowCountName;
                }
            }
        }

        private void wizInputSqlStatement_CloseFromNext(object sender, PageEventArgs e)
        {
            // Copies the statement settings from the SQL control into the shared arguments.
            tourEventArgs.InputSqlStatementEventArgs = inputSqlStatementControl.InputSqlStatementEventArgs;
        }

        private void wizInputEmailDetails_CloseFromNext(object sender, PageEventArgs e)
        {
            tourEventArgs.EmailActivityEventArgs = emailSettingsControl.EmailActivityEventArgs;
        }

        private void wizSelectDataSource_ShowFromNext(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs after every page change so the navigation tasks and input validation reflect the
        /// page now shown.
        /// </summary>
        private void wizard1_PageChanged(object sender, EventArgs e)
        {
            UpdateTasks();
            ValidateInput();
        }

        #endregion

        #region Overridden Methods


        /// <summary>
        /// Exposes the designer-built wizard to the base class.
        /// </summary>
        public override Wizard Wizard
        {
            get { return wizard1; }
            set { wizard1 = value; }
        }

        /// <summary>
        /// components is disposed only on explicit disposal, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The Pages.AddRange order (data source, SQL, expected results, e-mail, save) sets the
        /// navigation order; the Controls.Add order only sets z-order. SetChildIndex(wizard1, 0)
        /// puts the fill-docked wizard first in the child list, so WinForms lays it out last and it
        /// takes only the space left by the base class's other docked controls.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExceptionReporting));
            this.wizard1 = new Wizard();
            this.wizInputSqlStatement = new WizardPage();
            this.inputSqlStatementControl = new InputSqlStatementControl();
            this.wizExpectedResults = new WizardPage();
            this.lblLeftBranchExpression = new DevExpress.XtraEditors.LabelControl();
            this.lblRightSideBranch = new DevExpress.XtraEditors.LabelControl();
            this.pictureBox1 = new PictureBox();
            this.lblExpectedRows = new DevExpress.XtraEditors.LabelControl();
            this.lblExpectedResultsParagraph = new DevExpress.XtraEditors.LabelControl();
            this.seExpectedRows = new DevExpress.XtraEditors.SpinEdit();
            this.wizInputEmailDetails = new WizardPage();
            this.emailSettingsControl = new EmailSettingsControl();
            this.wizSaveAndSchedule = new WizardPage();
            this.saveAndSchedule = new SaveAndScheduleControl();
            this.wizSelectDataSource = new WizardPage();
            this.selectDataSourceControl1 = new SelectDataSourceControl();
            this.wizard1.SuspendLayout();
            this.wizInputSqlStatement.SuspendLayout();
            this.wizExpectedResults.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.seExpectedRows.Properties)).BeginInit();
            this.wizInputEmailDetails.SuspendLayout();
            this.wizSaveAndSchedule.SuspendLayout();
            this.wizSelectDataSource.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizard1
            // 
            this.wizard1.Controls.Add(this.wizExpectedResults);
            this.wizard1.Controls.Add(this.wizInputSqlStatement);
            this.wizard1.Controls.Add(this.wizSelectDataSource);
            this.wizard1.Controls.Add(this.wizSaveAndSchedule);
            this.wizard1.Controls.Add(this.wizInputEmailDetails);
            this.wizard1.Dock = DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.wizard1, "");
            this.helpTopicProvider.SetHelpTopic(this.wizard1, "");
            this.wizard1.Location = new Point(191, 0);
            this.wizard1.Name = "wizard1";
            this.wizard1.Pages.AddRange(new WizardPage[] {
            this.wizSelectDataSource,
            this.wizInputSqlStatement,
            this.wizExpectedResults,
            this.wizInputEmailDetails,
            this.wizSaveAndSchedule});
            this.wizard1.Size = new Size(503, 481);
            this.wizard1.TabIndex = 0;
            this.wizard1.PageChanged += new EventHandler(this.wizard1_PageChanged);
            // 
            // wizInputSqlStatement
            // 
            this.wizInputSqlStatement.Controls.Add(this.inputSqlStatementControl);
            this.wizInputSqlStatement.Description = "";
            this.wizInputSqlStatement.Dock = DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.wizInputSqlStatement, "");
            this.helpTopicProvider.SetHelpTopic(this.wizInputSqlStatement, "");
            this.wizInputSqlStatement.Location = new Point(0, 0);
            this.wizInputSqlStatement.Name = "wizInputSqlStatement";
            this.wizInputSqlStatement.PageTitle = "Input Sql Statement";
            this.wizInputSqlStatement.Size = new Size(503, 441);
            this.wizInputSqlStatement.TabIndex = 5;
            this.wizInputSqlStatement.Visible = false;
            this.wizInputSqlStatement.CloseFromNext += new PageEventHandler(this.wizInputSqlStatement_CloseFromNext);
            this.wizInputSqlStatement.ShowFromNext += new EventHandler(this.wizInputSqlStatement_ShowFromNext);
            // 
            // inputSqlStatementControl
            // 
            this.inputSqlStatementControl.Dock = DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.inputSqlStatementControl, "");
            this.helpTopicProvider.SetHelpTopic(this.inputSqlStatementControl, "");
            this.inputSqlStatementControl.Location = new Point(0, 60);
            this.inputSqlStatementControl.Name = "inputSqlStatementControl";
            this.inputSqlStatementControl.Paragraph = "Choose an existing SQL script by clicking browse, or input a SQL statement below.";
            this.inputSqlStatementControl.RequiresDataset = false;
            this.inputSqlStatementControl.Size = new Size(503, 381);
            this.inputSqlStatementControl.TabIndex = 5;
            // 
            // wizExpectedResults
            // 
            this.wizExpectedResults.Controls.Add(this.lblLeftBranchExpression);
            this.wizExpectedResults.Controls.Add(this.lblRightSideBranch);
            this.wizExpectedResults.Controls.Add(this.pictureBox1);
            this.wizExpectedResults.Controls.Add(this.lblExpectedRows);
            this.wizExpectedResults.Controls.Add(this.lblExpectedResultsParagraph);
            this.wizExpectedResults.Controls.Add(this.seExpectedRows);
            this.wizExpectedResults.Description = "";
            this.wizExpectedResults.Dock = DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.wizExpectedResults, "");
            this.helpTopicProvider.SetHelpTopic(this.wizExpectedResults, "");
            this.wizExpectedResults.Location = new Point(0, 0);
            this.wizExpectedResults.Name = "wizExpectedResults";
            this.wizExpectedResults.PageTitle = "Input Expected Results";
            this.wizExpectedResults.Size = new Size(503, 441);
            this.wizExpectedResults.TabIndex = 6;
            this.wizExpectedResults.Visible = false;
            this.wizExpectedResults.CloseFromNext += new PageEventHandler(this.wizExpectedResults_CloseFromNext);
            this.wizExpectedResults.ShowFromNext += new EventHandler(this.wizExpectedResults_ShowFromNext);
            // 
            // lblLeftBranchExpression
            // 
            this.lblLeftBranchExpression.Appearance.BackColor = Color.Transparent;
            this.lblLeftBranchExpression.Appearance.BackColor2 = Color.Transparent;
            this.lblLeftBranchExpression.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblLeftBranchExpression.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.helpTopicProvider.SetHelpFile(this.lblLeftBranchExpression, "");
            this.helpTopicProvider.SetHelpTopic(this.lblLeftBranchExpression, "");
            this.lblLeftBranchExpression.Location = new Point(42, 276);
            this.lblLeftBranchExpression.Name = "lblLeftBranchExpression";
            this.lblLeftBranchExpression.Size = new Size(184, 28);
            this.lblLeftBranchExpression.TabIndex = 11;
            this.lblLeftBranchExpression.Text = "labelControl1";
            // 
            // lblRightSideBranch
            // 
            this.lblRightSideBranch.Appearance.BackColor = Color.Transparent;
            this.lblRightSideBranch.Appearance.BackColor2 = Color.Transparent;
            this.lblRightSideBranch.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblRightSideBranch.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.helpTopicProvider.SetHelpFile(this.lblRightSideBranch, "");
            this.helpTopicProvider.SetHelpTopic(this.lblRightSideBranch, "");
            this.lblRightSideBranch.Location = new Point(251, 276);
            this.lblRightSideBranch.Name = "lblRightSideBranch";
            this.lblRightSideBranch.Size = new Size(183, 25);
            this.lblRightSideBranch.TabIndex = 12;
            this.lblRightSideBranch.Text = "labelControl2";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.BackgroundImage = Properties.Resources.ExceptionRowCount;
            this.pictureBox1.BackgroundImageLayout = ImageLayout.Center;
            this.helpTopicProvider.SetHelpFile(this.pictureBox1, "");
            this.helpTopicProvider.SetHelpTopic(this.pictureBox1, "");
            this.pictureBox1.Location = new Point(29, 151);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(420, 270);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // lblExpectedRows
            // 
            this.helpTopicProvider.SetHelpFile(this.lblExpectedRows, "");
            this.helpTopicProvider.SetHelpTopic(this.lblExpectedRows, "");
            this.lblExpectedRows.Location = new Point(42, 128);
            this.lblExpectedRows.Name = "lblExpectedRows";
            this.lblExpectedRows.Size = new Size(78, 13);
            this.lblExpectedRows.TabIndex = 7;
            this.lblExpectedRows.Text = "Expected Rows:";
            // 
            // lblExpectedResultsParagraph
            // 
            this.lblExpectedResultsParagraph.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.lblExpectedResultsParagraph.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblExpectedResultsParagraph.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.helpTopicProvider.SetHelpFile(this.lblExpectedResultsParagraph, "");
            this.helpTopicProvider.SetHelpTopic(this.lblExpectedResultsParagraph, "");
            this.lblExpectedResultsParagraph.Location = new Point(7, 68);
            this.lblExpectedResultsParagraph.Name = "lblExpectedResultsParagraph";
            this.lblExpectedResultsParagraph.Size = new Size(495, 54);
            this.lblExpectedResultsParagraph.TabIndex = 6;
            this.lblExpectedResultsParagraph.Text = "Create an expression to match what your expected results are if the data was clean and had no exceptions. This criteria will be valued against to determine whether to send an exception report or not.";
            // 
            // seExpectedRows
            // 
            this.seExpectedRows.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.helpTopicProvider.SetHelpFile(this.seExpectedRows, "");
            this.helpTopicProvider.SetHelpTopic(this.seExpectedRows, "");
            this.seExpectedRows.Location = new Point(126, 125);
            this.seExpectedRows.Name = "seExpectedRows";
            this.seExpectedRows.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.seExpectedRows.Properties.IsFloatValue = false;
            this.seExpectedRows.Properties.Mask.EditMask = "N00";
            this.seExpectedRows.Properties.MaxValue = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.seExpectedRows.Size = new Size(100, 20);
            this.seExpectedRows.TabIndex = 5;
            this.seExpectedRows.EditValueChanged += new EventHandler(this.seExpectedRows_EditValueChanged);
            // 
            // wizInputEmailDetails
            // 
            this.wizInputEmailDetails.Controls.Add(this.emailSettingsControl);
            this.wizInputEmailDetails.Description = "";
            this.wizInputEmailDetails.Dock = DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.wizInputEmailDetails, "");
            this.helpTopicProvider.SetHelpTopic(this.wizInputEmailDetails, "");
            this.wizInputEmailDetails.Location = new Point(0, 0);
            this.wizInputEmailDetails.Name = "wizInputEmailDetails";
            this.wizInputEmailDetails.PageTitle = "Input E-mail Details";
            this.wizInputEmailDetails.Size = new Size(505, 441);
            this.wizInputEmailDetails.TabIndex = 7;
            this.wizInputEmailDetails.Visible = false;
            this.wizInputEmailDetails.CloseFromNext += new PageEventHandler(this.wizInputEmailDetails_CloseFromNext);
            // 
            // emailSettingsControl
            // 
            this.emailSettingsControl.Dock = DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.emailSettingsControl, "");
            this.helpTopicProvider.SetHelpTopic(this.emailSettingsControl, "");
            this.emailSettingsControl.Location = new Point(0, 60);
            this.emailSettingsControl.Name = "emailSettingsControl";
            this.emailSettingsControl.OpeningParagraph = "Opening paragraph";
            this.emailSettingsControl.Size = new Size(505, 381);
            this.emailSettingsControl.TabIndex = 5;
            // 
            // wizSaveAndSchedule
            // 
            this.wizSaveAndSchedule.Controls.Add(this.saveAndSchedule);
            this.wizSaveAndSchedule.Description = "";
            this.wizSaveAndSchedule.Dock = DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.wizSaveAndSchedule, "");
            this.helpTopicProvider.SetHelpTopic(this.wizSaveAndSchedule, "");
            this.wizSaveAndSchedule.Location = new Point(0, 0);
            this.wizSaveAndSchedule.Name = "wizSaveAndSchedule";
            this.wizSaveAndSchedule.PageTitle = "Save and Schedule";
            this.wizSaveAndSchedule.Size = new Size(505, 441);
            this.wizSaveAndSchedule.TabIndex = 8;
            this.wizSaveAndSchedule.Visible = false;
            this.wizSaveAndSchedule.CloseFromNext += new PageEventHandler(this.wizSaveAndSchedule_CloseFromNext);
            // 
            // saveAndSchedule
            // 
            this.saveAndSchedule.Dock = DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.saveAndSchedule, "");
            this.helpTopicProvider.SetHelpTopic(this.saveAndSchedule, "");
            this.saveAndSchedule.Location = new Point(0, 60);
            this.saveAndSchedule.Name = "saveAndSchedule";
            this.saveAndSchedule.Size = new Size(505, 381);
            this.saveAndSchedule.TabIndex = 5;
            // 
            // wizSelectDataSource
            // 
            this.wizSelectDataSource.Controls.Add(this.selectDataSourceControl1);
            this.wizSelectDataSource.Description = "";
            this.wizSelectDataSource.Dock = DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.wizSelectDataSource, "");
            this.helpTopicProvider.SetHelpTopic(this.wizSelectDataSource, "");
            this.wizSelectDataSource.Location = new Point(0, 0);
            this.wizSelectDataSource.Name = "wizSelectDataSource";
            this.wizSelectDataSource.PageTitle = "Select Data Source";
            this.wizSelectDataSource.Size = new Size(503, 441);
            this.wizSelectDataSource.TabIndex = 4;
            this.wizSelectDataSource.Visible = false;
            this.wizSelectDataSource.CloseFromNext += new PageEventHandler(this.wizSelectDataSource_CloseFromNext);
            this.wizSelectDataSource.ShowFromNext += new EventHandler(this.wizSelectDataSource_ShowFromNext);
            // 
            // selectDataSourceControl1
            // 
            this.selectDataSourceControl1.Cursor = Cursors.Default;
            this.selectDataSourceControl1.Dock = DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.selectDataSourceControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.selectDataSourceControl1, "");
            this.selectDataSourceControl1.Location = new Point(0, 0);
            this.selectDataSourceControl1.Name = "selectDataSourceControl1";
            this.selectDataSourceControl1.ParagraphText = resources.GetString("selectDataSourceControl1.ParagraphText");
            this.selectDataSourceControl1.Size = new Size(503, 441);
            this.selectDataSourceControl1.TabIndex = 6;
            // 
            // ExceptionReporting
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.wizard1);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ExceptionReporting";
            this.Controls.SetChildIndex(this.wizard1, 0);
            this.wizard1.ResumeLayout(false);
            this.wizInputSqlStatement.ResumeLayout(false);
            this.wizExpectedResults.ResumeLayout(false);
            this.wizExpectedResults.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.seExpectedRows.Properties)).EndInit();
            this.wizInputEmailDetails.ResumeLayout(false);
            this.wizSaveAndSchedule.ResumeLayout(false);
            this.wizSelectDataSource.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
