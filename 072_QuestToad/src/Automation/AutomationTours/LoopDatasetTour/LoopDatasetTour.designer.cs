using System.ComponentModel;
using System.Windows.Forms;

namespace Quest.Toad.Automation.AutomationTours.LoopDatasetTour
{
	partial class LoopDataset
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoopDataset));
            this.wizardMain = new Quest.Toad.Controls.Wizard.Wizard();
            this.wizInputLoopingSql = new Quest.Toad.Controls.Wizard.WizardPage();
            this.inputLoopingSql = new Automation.AutomationTours.TourControls.InputSqlStatementControl();
            this.wizDatasetSql = new Quest.Toad.Controls.Wizard.WizardPage();
            this.inputDatasetSql = new Automation.AutomationTours.TourControls.InputSqlStatementControl();
            this.wizSelectDataSource = new Quest.Toad.Controls.Wizard.WizardPage();
            this.selectDataSourceControl = new Automation.AutomationTours.TourControls.SelectDataSourceControl();
            this.wizSaveAndSchedule = new Quest.Toad.Controls.Wizard.WizardPage();
            this.saveAndScheduleControl = new Automation.AutomationTours.TourControls.SaveAndScheduleControl();
            this.wizChooseFileDestination = new Quest.Toad.Controls.Wizard.WizardPage();
            this.chooseFileDestinationControl = new Automation.AutomationTours.TourControls.ChooseFileDestinationControl();
            this.wizardMain.SuspendLayout();
            this.wizInputLoopingSql.SuspendLayout();
            this.wizDatasetSql.SuspendLayout();
            this.wizSelectDataSource.SuspendLayout();
            this.wizSaveAndSchedule.SuspendLayout();
            this.wizChooseFileDestination.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizardMain
            // 
            this.wizardMain.Controls.Add(this.wizSelectDataSource);
            this.wizardMain.Controls.Add(this.wizSaveAndSchedule);
            this.wizardMain.Controls.Add(this.wizChooseFileDestination);
            this.wizardMain.Controls.Add(this.wizInputLoopingSql);
            this.wizardMain.Controls.Add(this.wizDatasetSql);
            this.wizardMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.wizardMain, "");
            this.helpTopicProvider.SetHelpTopic(this.wizardMain, "");
            this.wizardMain.Location = new System.Drawing.Point(191, 0);
            this.wizardMain.Name = "wizardMain";
            this.wizardMain.Pages.AddRange(new Quest.Toad.Controls.Wizard.WizardPage[] {
            this.wizSelectDataSource,
            this.wizDatasetSql,
            this.wizInputLoopingSql,
            this.wizChooseFileDestination,
            this.wizSaveAndSchedule});
            this.wizardMain.Size = new System.Drawing.Size(503, 481);
            this.wizardMain.TabIndex = 10;
            this.wizardMain.PageChanged += new System.EventHandler(this.wizardMain_PageChanged);
            this.wizardMain.Load += new System.EventHandler(this.wizardMain_Load);
            // 
            // wizInputLoopingSql
            // 
            this.wizInputLoopingSql.Controls.Add(this.inputLoopingSql);
            this.wizInputLoopingSql.Description = "";
            this.wizInputLoopingSql.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.wizInputLoopingSql, "");
            this.helpTopicProvider.SetHelpTopic(this.wizInputLoopingSql, "");
            this.wizInputLoopingSql.Location = new System.Drawing.Point(0, 0);
            this.wizInputLoopingSql.Name = "wizInputLoopingSql";
            this.wizInputLoopingSql.PageTitle = "Input Looping Sql";
            this.wizInputLoopingSql.Size = new System.Drawing.Size(503, 441);
            this.wizInputLoopingSql.TabIndex = 6;
            this.wizInputLoopingSql.Visible = false;
            this.wizInputLoopingSql.ShowFromNext += new System.EventHandler(this.wizInputLoopingSql_ShowFromNext);
            // 
            // inputLoopingSql
            // 
            this.inputLoopingSql.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.inputLoopingSql, "");
            this.helpTopicProvider.SetHelpTopic(this.inputLoopingSql, "");
            this.inputLoopingSql.Location = new System.Drawing.Point(0, 60);
            this.inputLoopingSql.Name = "inputLoopingSql";
            this.inputLoopingSql.Paragraph = "Choose an existing SQL script by clicking browse, or input a SQL statement below." +
    "";
            this.inputLoopingSql.RequiresDataset = false;
            this.inputLoopingSql.Size = new System.Drawing.Size(503, 381);
            this.inputLoopingSql.TabIndex = 5;
            // 
            // wizDatasetSql
            // 
            this.wizDatasetSql.Controls.Add(this.inputDatasetSql);
            this.wizDatasetSql.Description = "";
            this.wizDatasetSql.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.wizDatasetSql, "");
            this.helpTopicProvider.SetHelpTopic(this.wizDatasetSql, "");
            this.wizDatasetSql.Location = new System.Drawing.Point(0, 0);
            this.wizDatasetSql.Name = "wizDatasetSql";
            this.wizDatasetSql.PageTitle = "Input Dataset Sql";
            this.wizDatasetSql.Size = new System.Drawing.Size(503, 441);
            this.wizDatasetSql.TabIndex = 5;
            this.wizDatasetSql.Visible = false;
            this.wizDatasetSql.ShowFromNext += new System.EventHandler(this.wizDatasetSql_ShowFromNext);
            // 
            // inputDatasetSql
            // 
            this.inputDatasetSql.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.inputDatasetSql, "");
            this.helpTopicProvider.SetHelpTopic(this.inputDatasetSql, "");
            this.inputDatasetSql.Location = new System.Drawing.Point(0, 60);
            this.inputDatasetSql.Name = "inputDatasetSql";
            this.inputDatasetSql.Paragraph = "Choose an existing SQL script by clicking browse, or input a SQL statement below." +
    "";
            this.inputDatasetSql.RequiresDataset = false;
            this.inputDatasetSql.Size = new System.Drawing.Size(503, 381);
            this.inputDatasetSql.TabIndex = 5;
            // 
            // wizSelectDataSource
            // 
            this.wizSelectDataSource.Controls.Add(this.selectDataSourceControl);
            this.wizSelectDataSource.Description = "";
            this.wizSelectDataSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.wizSelectDataSource, "");
            this.helpTopicProvider.SetHelpTopic(this.wizSelectDataSource, "");
            this.wizSelectDataSource.Location = new System.Drawing.Point(0, 0);
            this.wizSelectDataSource.Name = "wizSelectDataSource";
            this.wizSelectDataSource.PageTitle = "Select Data Source";
            this.wizSelectDataSource.Size = new System.Drawing.Size(503, 441);
            this.wizSelectDataSource.TabIndex = 4;
            this.wizSelectDataSource.Visible = false;
            this.wizSelectDataSource.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wizSelectDataSource_CloseFromNext);
            // 
            // selectDataSourceControl
            // 
            this.selectDataSourceControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.selectDataSourceControl, "");
            this.helpTopicProvider.SetHelpTopic(this.selectDataSourceControl, "");
            this.selectDataSourceControl.Location = new System.Drawing.Point(0, 60);
            this.selectDataSourceControl.Name = "selectDataSourceControl";
            this.selectDataSourceControl.ParagraphText = resources.GetString("selectDataSourceControl.ParagraphText");
            this.selectDataSourceControl.Size = new System.Drawing.Size(503, 381);
            this.selectDataSourceControl.TabIndex = 5;
            // 
            // wizSaveAndSchedule
            // 
            this.wizSaveAndSchedule.Controls.Add(this.saveAndScheduleControl);
            this.wizSaveAndSchedule.Description = "";
            this.wizSaveAndSchedule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.wizSaveAndSchedule, "");
            this.helpTopicProvider.SetHelpTopic(this.wizSaveAndSchedule, "");
            this.wizSaveAndSchedule.Location = new System.Drawing.Point(0, 0);
            this.wizSaveAndSchedule.Name = "wizSaveAndSchedule";
            this.wizSaveAndSchedule.PageTitle = "Save and Schedule";
            this.wizSaveAndSchedule.Size = new System.Drawing.Size(505, 441);
            this.wizSaveAndSchedule.TabIndex = 8;
            this.wizSaveAndSchedule.Visible = false;
            this.wizSaveAndSchedule.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wizSaveAndSchedule_CloseFromNext);
            // 
            // saveAndScheduleControl
            // 
            this.saveAndScheduleControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.saveAndScheduleControl, "");
            this.helpTopicProvider.SetHelpTopic(this.saveAndScheduleControl, "");
            this.saveAndScheduleControl.Location = new System.Drawing.Point(0, 60);
            this.saveAndScheduleControl.Name = "saveAndScheduleControl";
            this.saveAndScheduleControl.Size = new System.Drawing.Size(505, 381);
            this.saveAndScheduleControl.TabIndex = 5;
            // 
            // wizChooseFileDestination
            // 
            this.wizChooseFileDestination.Controls.Add(this.chooseFileDestinationControl);
            this.wizChooseFileDestination.Description = "";
            this.wizChooseFileDestination.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.wizChooseFileDestination, "");
            this.helpTopicProvider.SetHelpTopic(this.wizChooseFileDestination, "");
            this.wizChooseFileDestination.Location = new System.Drawing.Point(0, 0);
            this.wizChooseFileDestination.Name = "wizChooseFileDestination";
            this.wizChooseFileDestination.PageTitle = "Choose File Destination";
            this.wizChooseFileDestination.Size = new System.Drawing.Size(505, 441);
            this.wizChooseFileDestination.TabIndex = 7;
            this.wizChooseFileDestination.Visible = false;
            // 
            // chooseFileDestinationControl
            // 
            this.chooseFileDestinationControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.chooseFileDestinationControl, "");
            this.helpTopicProvider.SetHelpTopic(this.chooseFileDestinationControl, "");
            this.chooseFileDestinationControl.Location = new System.Drawing.Point(0, 60);
            this.chooseFileDestinationControl.Name = "chooseFileDestinationControl";
            this.chooseFileDestinationControl.Size = new System.Drawing.Size(505, 381);
            this.chooseFileDestinationControl.TabIndex = 5;
            // 
            // LoopDataset
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wizardMain);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "LoopDataset";
            this.Controls.SetChildIndex(this.wizardMain, 0);
            this.wizardMain.ResumeLayout(false);
            this.wizInputLoopingSql.ResumeLayout(false);
            this.wizDatasetSql.ResumeLayout(false);
            this.wizSelectDataSource.ResumeLayout(false);
            this.wizSaveAndSchedule.ResumeLayout(false);
            this.wizChooseFileDestination.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        private Controls.Wizard.Wizard wizardMain;
        private Controls.Wizard.WizardPage wizSaveAndSchedule;
        private Controls.Wizard.WizardPage wizChooseFileDestination;
        private Controls.Wizard.WizardPage wizInputLoopingSql;
        private Controls.Wizard.WizardPage wizDatasetSql;
        private Controls.Wizard.WizardPage wizSelectDataSource;
        private TourControls.SelectDataSourceControl selectDataSourceControl;
        private TourControls.ChooseFileDestinationControl chooseFileDestinationControl;
        private TourControls.SaveAndScheduleControl saveAndScheduleControl;
        private TourControls.InputSqlStatementControl inputDatasetSql;
        private TourControls.InputSqlStatementControl inputLoopingSql;
    }
}
