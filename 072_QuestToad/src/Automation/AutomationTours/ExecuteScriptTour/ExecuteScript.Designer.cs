using Quest.Toad.Automation.AutomationTours.TourControls;

namespace Quest.Toad.Automation.AutomationTours.ExecuteScriptTour
{
    partial class ExecuteScript
    {
        #region Properties

        /// <summary>
        /// The main wizard of this tour
        /// </summary>
        public override Quest.Toad.Controls.Wizard.Wizard Wizard
        {
            get { return this.wizardMain; }
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// TourEventArgs passed to other tours in the event
        /// </summary>
        private ExecuteScriptTourEventArgs tourEventArgs;

        /// <summary>
        /// Required Designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Quest.Toad.Controls.Wizard.Wizard wizardMain;
        private Quest.Toad.Controls.Wizard.WizardPage wizSaveAndSchedule;
        private Quest.Toad.Controls.Wizard.WizardPage wizDatasetSql;
        private Quest.Toad.Controls.Wizard.WizardPage wizSelectDataSource;
        private SelectDataSourceControl selectDataSourceControl;
        private SaveAndScheduleControl saveAndScheduleControl;
        private InputSqlStatementControl inputDatasetSql;

        #endregion
        private Quest.Toad.Controls.Wizard.WizardPage wizDestination;
        private DevExpress.XtraEditors.PanelControl pnlcTeamServer;
        private Quest.Toad.Workflow.Activities.Database.DatabaseConnectionComboBox cmbConnTS;
        private DevExpress.XtraEditors.CheckEdit chkeOverwriteExistingDataset;
        private Quest.Toad.Controls.ToadLabel tlblDataset;
        private Quest.Toad.Workflow.Activities.ComboBoxEditEx cmbeeDataset;
        private Quest.Toad.AutomationTours.TourControls.ChooseExecuteScriptDestinationControl chooseExecuteScriptDestinationControl1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExecuteScript));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            wizardMain = new Quest.Toad.Controls.Wizard.Wizard();
            wizDestination = new Quest.Toad.Controls.Wizard.WizardPage();
            chooseExecuteScriptDestinationControl1 = new Quest.Toad.AutomationTours.TourControls.ChooseExecuteScriptDestinationControl();
            wizDatasetSql = new Quest.Toad.Controls.Wizard.WizardPage();
            inputDatasetSql = new InputSqlStatementControl();
            wizSelectDataSource = new Quest.Toad.Controls.Wizard.WizardPage();
            selectDataSourceControl = new SelectDataSourceControl();
            wizSaveAndSchedule = new Quest.Toad.Controls.Wizard.WizardPage();
            saveAndScheduleControl = new SaveAndScheduleControl();
            pnlcTeamServer = new DevExpress.XtraEditors.PanelControl();
            cmbConnTS = new Quest.Toad.Workflow.Activities.Database.DatabaseConnectionComboBox();
            chkeOverwriteExistingDataset = new DevExpress.XtraEditors.CheckEdit();
            tlblDataset = new Quest.Toad.Controls.ToadLabel();
            cmbeeDataset = new Quest.Toad.Workflow.Activities.ComboBoxEditEx();
            wizardMain.SuspendLayout();
            wizDestination.SuspendLayout();
            wizDatasetSql.SuspendLayout();
            wizSelectDataSource.SuspendLayout();
            wizSaveAndSchedule.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pnlcTeamServer)).BeginInit();
            pnlcTeamServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(chkeOverwriteExistingDataset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cmbeeDataset.Properties)).BeginInit();
            SuspendLayout();
            // 
            // wizardMain
            // 
            wizardMain.Controls.Add(wizSaveAndSchedule);
            wizardMain.Controls.Add(wizDestination);
            wizardMain.Controls.Add(wizDatasetSql);
            wizardMain.Controls.Add(wizSelectDataSource);
            wizardMain.Dock = System.Windows.Forms.DockStyle.Fill;
            helpTopicProvider.SetHelpFile(wizardMain, "");
            helpTopicProvider.SetHelpTopic(wizardMain, "");
            wizardMain.Location = new System.Drawing.Point(191, 0);
            wizardMain.Name = "wizardMain";
            wizardMain.Pages.AddRange(new Quest.Toad.Controls.Wizard.WizardPage[] { wizSelectDataSource, wizDatasetSql, wizDestination, wizSaveAndSchedule });
            wizardMain.Size = new System.Drawing.Size(503, 481);
            wizardMain.TabIndex = 10;
            wizardMain.PageChanged += new System.EventHandler(wizardMain_PageChanged);
            wizardMain.Load += new System.EventHandler(wizardMain_Load);
            // 
            // wizDestination
            // 
            wizDestination.Controls.Add(chooseExecuteScriptDestinationControl1);
            wizDestination.Description = "";
            wizDestination.Dock = System.Windows.Forms.DockStyle.Fill;
            helpTopicProvider.SetHelpFile(wizDestination, "");
            helpTopicProvider.SetHelpTopic(wizDestination, "");
            wizDestination.Location = new System.Drawing.Point(0, 0);
            wizDestination.Name = "wizDestination";
            wizDestination.PageTitle = "Results Destination";
            wizDestination.Size = new System.Drawing.Size(503, 441);
            wizDestination.TabIndex = 9;
            wizDestination.Visible = false;
            // 
            // chooseExecuteScriptDestinationControl1
            // 
            helpTopicProvider.SetHelpFile(chooseExecuteScriptDestinationControl1, "");
            helpTopicProvider.SetHelpTopic(chooseExecuteScriptDestinationControl1, "");
            chooseExecuteScriptDestinationControl1.Location = new System.Drawing.Point(7, 72);
            chooseExecuteScriptDestinationControl1.Name = "chooseExecuteScriptDestinationControl1";
            chooseExecuteScriptDestinationControl1.Size = new System.Drawing.Size(474, 144);
            chooseExecuteScriptDestinationControl1.TabIndex = 5;
            chooseExecuteScriptDestinationControl1.TourEventArgs = null;
            // 
            // wizDatasetSql
            // 
            wizDatasetSql.Controls.Add(inputDatasetSql);
            wizDatasetSql.Description = "";
            wizDatasetSql.Dock = System.Windows.Forms.DockStyle.Fill;
            helpTopicProvider.SetHelpFile(wizDatasetSql, "");
            helpTopicProvider.SetHelpTopic(wizDatasetSql, "");
            wizDatasetSql.Location = new System.Drawing.Point(0, 0);
            wizDatasetSql.Name = "wizDatasetSql";
            wizDatasetSql.PageTitle = "Input Dataset Sql";
            wizDatasetSql.Size = new System.Drawing.Size(503, 441);
            wizDatasetSql.TabIndex = 5;
            wizDatasetSql.Visible = false;
            wizDatasetSql.ShowFromNext += new System.EventHandler(wizDatasetSql_ShowFromNext);
            // 
            // inputDatasetSql
            // 
            inputDatasetSql.DatasetVariable = "";
            inputDatasetSql.Dock = System.Windows.Forms.DockStyle.Fill;
            helpTopicProvider.SetHelpFile(inputDatasetSql, "");
            helpTopicProvider.SetHelpTopic(inputDatasetSql, "");
            inputDatasetSql.Location = new System.Drawing.Point(0, 60);
            inputDatasetSql.Name = "inputDatasetSql";
            inputDatasetSql.Paragraph = "Choose an existing SQL script by clicking browse, or input a SQL statement below." +
                "";
            inputDatasetSql.RequiresDataset = false;
            inputDatasetSql.Size = new System.Drawing.Size(503, 381);
            inputDatasetSql.TabIndex = 5;
            // 
            // wizSelectDataSource
            // 
            wizSelectDataSource.Controls.Add(selectDataSourceControl);
            wizSelectDataSource.Description = "";
            wizSelectDataSource.Dock = System.Windows.Forms.DockStyle.Fill;
            helpTopicProvider.SetHelpFile(wizSelectDataSource, "");
            helpTopicProvider.SetHelpTopic(wizSelectDataSource, "");
            wizSelectDataSource.Location = new System.Drawing.Point(0, 0);
            wizSelectDataSource.Name = "wizSelectDataSource";
            wizSelectDataSource.PageTitle = "Select Data Source";
            wizSelectDataSource.Size = new System.Drawing.Size(503, 441);
            wizSelectDataSource.TabIndex = 4;
            wizSelectDataSource.Visible = false;
            wizSelectDataSource.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(wizSelectDataSource_CloseFromNext);
            // 
            // selectDataSourceControl
            // 
            selectDataSourceControl.Dock = System.Windows.Forms.DockStyle.Fill;
            helpTopicProvider.SetHelpFile(selectDataSourceControl, "");
            helpTopicProvider.SetHelpTopic(selectDataSourceControl, "");
            selectDataSourceControl.Location = new System.Drawing.Point(0, 0);
            selectDataSourceControl.Name = "selectDataSourceControl";
            selectDataSourceControl.ParagraphText = resources.GetString("selectDataSourceControl.ParagraphText");
            selectDataSourceControl.Size = new System.Drawing.Size(503, 441);
            selectDataSourceControl.TabIndex = 5;
            // 
            // wizSaveAndSchedule
            // 
            wizSaveAndSchedule.Controls.Add(saveAndScheduleControl);
            wizSaveAndSchedule.Description = "";
            wizSaveAndSchedule.Dock = System.Windows.Forms.DockStyle.Fill;
            helpTopicProvider.SetHelpFile(wizSaveAndSchedule, "");
            helpTopicProvider.SetHelpTopic(wizSaveAndSchedule, "");
            wizSaveAndSchedule.Location = new System.Drawing.Point(0, 0);
            wizSaveAndSchedule.Name = "wizSaveAndSchedule";
            wizSaveAndSchedule.PageTitle = "Save results";
            wizSaveAndSchedule.Size = new System.Drawing.Size(503, 441);
            wizSaveAndSchedule.TabIndex = 8;
            wizSaveAndSchedule.Visible = false;
            wizSaveAndSchedule.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(wizSaveAndSchedule_CloseFromNext);
            // 
            // saveAndScheduleControl
            // 
            saveAndScheduleControl.Dock = System.Windows.Forms.DockStyle.Fill;
            helpTopicProvider.SetHelpFile(saveAndScheduleControl, "");
            helpTopicProvider.SetHelpTopic(saveAndScheduleControl, "");
            saveAndScheduleControl.Location = new System.Drawing.Point(0, 60);
            saveAndScheduleControl.Name = "saveAndScheduleControl";
            saveAndScheduleControl.Size = new System.Drawing.Size(503, 381);
            saveAndScheduleControl.TabIndex = 5;
            // 
            // pnlcTeamServer
            // 
            pnlcTeamServer.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlcTeamServer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            pnlcTeamServer.Controls.Add(cmbConnTS);
            pnlcTeamServer.Controls.Add(chkeOverwriteExistingDataset);
            pnlcTeamServer.Controls.Add(tlblDataset);
            pnlcTeamServer.Controls.Add(cmbeeDataset);
            helpTopicProvider.SetHelpFile(pnlcTeamServer, "");
            helpTopicProvider.SetHelpTopic(pnlcTeamServer, "");
            pnlcTeamServer.Location = new System.Drawing.Point(3, 41);
            pnlcTeamServer.Name = "pnlcTeamServer";
            pnlcTeamServer.Size = new System.Drawing.Size(476, 91);
            pnlcTeamServer.TabIndex = 42;
            // 
            // cmbConnTS
            // 
            cmbConnTS.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmbConnTS.BackColor = System.Drawing.SystemColors.Control;
            cmbConnTS.CurrentActivity = null;
            helpTopicProvider.SetHelpFile(cmbConnTS, "");
            helpTopicProvider.SetHelpTopic(cmbConnTS, "");
            cmbConnTS.InitialText = "";
            cmbConnTS.Location = new System.Drawing.Point(151, 5);
            cmbConnTS.Name = "cmbConnTS";
            cmbConnTS.Size = new System.Drawing.Size(302, 20);
            cmbConnTS.TabIndex = 47;
            // 
            // chkeOverwriteExistingDataset
            // 
            chkeOverwriteExistingDataset.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            helpTopicProvider.SetHelpFile(chkeOverwriteExistingDataset, "");
            helpTopicProvider.SetHelpTopic(chkeOverwriteExistingDataset, "");
            chkeOverwriteExistingDataset.Location = new System.Drawing.Point(302, 60);
            chkeOverwriteExistingDataset.Name = "chkeOverwriteExistingDataset";
            chkeOverwriteExistingDataset.Properties.AutoWidth = true;
            chkeOverwriteExistingDataset.Properties.Caption = "Overwrite existing dataset";
            chkeOverwriteExistingDataset.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            chkeOverwriteExistingDataset.Size = new System.Drawing.Size(151, 19);
            chkeOverwriteExistingDataset.TabIndex = 45;
            // 
            // tlblDataset
            // 
            tlblDataset.AutoSize = true;
            tlblDataset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            helpTopicProvider.SetHelpFile(tlblDataset, "");
            helpTopicProvider.SetHelpTopic(tlblDataset, "");
            tlblDataset.Location = new System.Drawing.Point(10, 37);
            tlblDataset.Name = "tlblDataset";
            tlblDataset.Size = new System.Drawing.Size(0, 13);
            tlblDataset.TabIndex = 46;
            tlblDataset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbeeDataset
            // 
            cmbeeDataset.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmbeeDataset.EditValue = "";
            helpTopicProvider.SetHelpFile(cmbeeDataset, "");
            helpTopicProvider.SetHelpTopic(cmbeeDataset, "");
            cmbeeDataset.Interval = 0;
            cmbeeDataset.Location = new System.Drawing.Point(107, 33);
            cmbeeDataset.Name = "cmbeeDataset";
            cmbeeDataset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, "Select a table", null, null, true) });
            cmbeeDataset.Properties.Sorted = true;
            cmbeeDataset.Size = new System.Drawing.Size(346, 20);
            cmbeeDataset.TabIndex = 44;
            // 
            // ExecuteScript
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(wizardMain);
            helpTopicProvider.SetHelpFile(this, "");
            helpTopicProvider.SetHelpTopic(this, "");
            Name = "ExecuteScript";
            Controls.SetChildIndex(wizardMain, 0);
            wizardMain.ResumeLayout(false);
            wizDestination.ResumeLayout(false);
            wizDatasetSql.ResumeLayout(false);
            wizSelectDataSource.ResumeLayout(false);
            wizSaveAndSchedule.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(pnlcTeamServer)).EndInit();
            pnlcTeamServer.ResumeLayout(false);
            pnlcTeamServer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(chkeOverwriteExistingDataset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(cmbeeDataset.Properties)).EndInit();
            ResumeLayout(false);

        }

        #endregion
    }
}
