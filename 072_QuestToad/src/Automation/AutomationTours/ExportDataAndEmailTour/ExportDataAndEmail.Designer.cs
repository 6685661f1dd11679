namespace Quest.Toad.Automation.AutomationTours.ExportDataAndEmailTour
{
    partial class ExportDataAndEmail
    {
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportDataAndEmail));
        	this.wizardMain = new Quest.Toad.Controls.Wizard.Wizard();
        	this.wizSelectDataSource = new Quest.Toad.Controls.Wizard.WizardPage();
        	this.selectDataSourceControl = new Quest.Toad.Automation.AutomationTours.TourControls.SelectDataSourceControl();
        	this.wizSaveAndSchedule = new Quest.Toad.Controls.Wizard.WizardPage();
        	this.saveAndScheduleControl = new Quest.Toad.Automation.AutomationTours.TourControls.SaveAndScheduleControl();
        	this.wizAddAttachments = new Quest.Toad.Controls.Wizard.WizardPage();
        	this.addAttachmentsControl = new Quest.Toad.Automation.AutomationTours.TourControls.AddAttachmentsControl();
        	this.wizInputEmailSettings = new Quest.Toad.Controls.Wizard.WizardPage();
        	this.emailSettingsControl = new Quest.Toad.Automation.AutomationTours.TourControls.EmailSettingsControl();
        	this.wizChooseFileDestination = new Quest.Toad.Controls.Wizard.WizardPage();
        	this.chooseFileDestinationControl = new Quest.Toad.Automation.AutomationTours.TourControls.ChooseFileDestinationControl();
        	this.wizInputSelectStatement = new Quest.Toad.Controls.Wizard.WizardPage();
        	this.inputSqlStatementControl = new Quest.Toad.Automation.AutomationTours.TourControls.InputSqlStatementControl();
        	this.wizardMain.SuspendLayout();
        	this.wizSelectDataSource.SuspendLayout();
        	this.wizSaveAndSchedule.SuspendLayout();
        	this.wizAddAttachments.SuspendLayout();
        	this.wizInputEmailSettings.SuspendLayout();
        	this.wizChooseFileDestination.SuspendLayout();
        	this.wizInputSelectStatement.SuspendLayout();
        	this.SuspendLayout();
        	// 
        	// wizardMain
        	// 
        	this.wizardMain.Controls.Add(this.wizChooseFileDestination);
        	this.wizardMain.Controls.Add(this.wizInputSelectStatement);
        	this.wizardMain.Controls.Add(this.wizSelectDataSource);
        	this.wizardMain.Controls.Add(this.wizSaveAndSchedule);
        	this.wizardMain.Controls.Add(this.wizAddAttachments);
        	this.wizardMain.Controls.Add(this.wizInputEmailSettings);
        	this.wizardMain.Dock = System.Windows.Forms.DockStyle.Fill;
        	this.helpTopicProvider.SetHelpFile(this.wizardMain, "");
        	this.helpTopicProvider.SetHelpTopic(this.wizardMain, "");
        	this.wizardMain.Location = new System.Drawing.Point(191, 0);
        	this.wizardMain.Name = "wizardMain";
        	this.wizardMain.Pages.AddRange(new Quest.Toad.Controls.Wizard.WizardPage[] {
        	        	        	this.wizSelectDataSource,
        	        	        	this.wizInputSelectStatement,
        	        	        	this.wizChooseFileDestination,
        	        	        	this.wizInputEmailSettings,
        	        	        	this.wizAddAttachments,
        	        	        	this.wizSaveAndSchedule});
        	this.wizardMain.Size = new System.Drawing.Size(503, 481);
        	this.wizardMain.TabIndex = 0;
        	this.wizardMain.PageChanged += new System.EventHandler(this.wizardMain_PageChanged);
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
        	this.selectDataSourceControl.Location = new System.Drawing.Point(0, 0);
        	this.selectDataSourceControl.Name = "selectDataSourceControl";
        	this.selectDataSourceControl.ParagraphText = resources.GetString("selectDataSourceControl.ParagraphText");
        	this.selectDataSourceControl.Size = new System.Drawing.Size(503, 441);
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
        	this.wizSaveAndSchedule.TabIndex = 9;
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
        	// wizAddAttachments
        	// 
        	this.wizAddAttachments.Controls.Add(this.addAttachmentsControl);
        	this.wizAddAttachments.Description = "";
        	this.wizAddAttachments.Dock = System.Windows.Forms.DockStyle.Fill;
        	this.helpTopicProvider.SetHelpFile(this.wizAddAttachments, "");
        	this.helpTopicProvider.SetHelpTopic(this.wizAddAttachments, "");
        	this.wizAddAttachments.Location = new System.Drawing.Point(0, 0);
        	this.wizAddAttachments.Name = "wizAddAttachments";
        	this.wizAddAttachments.PageTitle = "Add Attachments";
        	this.wizAddAttachments.Size = new System.Drawing.Size(505, 441);
        	this.wizAddAttachments.TabIndex = 8;
        	this.wizAddAttachments.Visible = false;
        	this.wizAddAttachments.ShowFromNext += new System.EventHandler(this.wizAddAttachments_ShowFromNext);
        	// 
        	// addAttachmentsControl
        	// 
        	this.addAttachmentsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        	this.helpTopicProvider.SetHelpFile(this.addAttachmentsControl, "");
        	this.helpTopicProvider.SetHelpTopic(this.addAttachmentsControl, "");
        	this.addAttachmentsControl.Location = new System.Drawing.Point(0, 60);
        	this.addAttachmentsControl.Name = "addAttachmentsControl";
        	this.addAttachmentsControl.Size = new System.Drawing.Size(505, 381);
        	this.addAttachmentsControl.TabIndex = 5;
        	// 
        	// wizInputEmailSettings
        	// 
        	this.wizInputEmailSettings.Controls.Add(this.emailSettingsControl);
        	this.wizInputEmailSettings.Description = "";
        	this.wizInputEmailSettings.Dock = System.Windows.Forms.DockStyle.Fill;
        	this.helpTopicProvider.SetHelpFile(this.wizInputEmailSettings, "");
        	this.helpTopicProvider.SetHelpTopic(this.wizInputEmailSettings, "");
        	this.wizInputEmailSettings.Location = new System.Drawing.Point(0, 0);
        	this.wizInputEmailSettings.Name = "wizInputEmailSettings";
        	this.wizInputEmailSettings.PageTitle = "Input E-mail Settings";
        	this.wizInputEmailSettings.Size = new System.Drawing.Size(505, 441);
        	this.wizInputEmailSettings.TabIndex = 7;
        	this.wizInputEmailSettings.Visible = false;
        	// 
        	// emailSettingsControl
        	// 
        	this.emailSettingsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        	this.helpTopicProvider.SetHelpFile(this.emailSettingsControl, "");
        	this.helpTopicProvider.SetHelpTopic(this.emailSettingsControl, "");
        	this.emailSettingsControl.Location = new System.Drawing.Point(0, 60);
        	this.emailSettingsControl.Name = "emailSettingsControl";
        	this.emailSettingsControl.OpeningParagraph = resources.GetString("emailSettingsControl.OpeningParagraph");
        	this.emailSettingsControl.Size = new System.Drawing.Size(505, 381);
        	this.emailSettingsControl.TabIndex = 5;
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
        	this.wizChooseFileDestination.Size = new System.Drawing.Size(503, 441);
        	this.wizChooseFileDestination.TabIndex = 5;
        	this.wizChooseFileDestination.Visible = false;
        	this.wizChooseFileDestination.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wizChooseFileDestination_CloseFromNext);
        	// 
        	// chooseFileDestinationControl
        	// 
        	this.chooseFileDestinationControl.Dock = System.Windows.Forms.DockStyle.Fill;
        	this.helpTopicProvider.SetHelpFile(this.chooseFileDestinationControl, "");
        	this.helpTopicProvider.SetHelpTopic(this.chooseFileDestinationControl, "");
        	this.chooseFileDestinationControl.Location = new System.Drawing.Point(0, 60);
        	this.chooseFileDestinationControl.Name = "chooseFileDestinationControl";
        	this.chooseFileDestinationControl.Size = new System.Drawing.Size(503, 381);
        	this.chooseFileDestinationControl.TabIndex = 5;
        	// 
        	// wizInputSelectStatement
        	// 
        	this.wizInputSelectStatement.Controls.Add(this.inputSqlStatementControl);
        	this.wizInputSelectStatement.Description = "";
        	this.wizInputSelectStatement.Dock = System.Windows.Forms.DockStyle.Fill;
        	this.helpTopicProvider.SetHelpFile(this.wizInputSelectStatement, "");
        	this.helpTopicProvider.SetHelpTopic(this.wizInputSelectStatement, "");
        	this.wizInputSelectStatement.Location = new System.Drawing.Point(0, 0);
        	this.wizInputSelectStatement.Name = "wizInputSelectStatement";
        	this.wizInputSelectStatement.PageTitle = "Export Data Statement";
        	this.wizInputSelectStatement.Size = new System.Drawing.Size(503, 441);
        	this.wizInputSelectStatement.TabIndex = 10;
        	this.wizInputSelectStatement.Visible = false;
        	// 
        	// inputSqlStatementControl
        	// 
        	this.inputSqlStatementControl.DatasetVariable = "";
        	this.inputSqlStatementControl.Dock = System.Windows.Forms.DockStyle.Fill;
        	this.helpTopicProvider.SetHelpFile(this.inputSqlStatementControl, "");
        	this.helpTopicProvider.SetHelpTopic(this.inputSqlStatementControl, "");
        	this.inputSqlStatementControl.Location = new System.Drawing.Point(0, 60);
        	this.inputSqlStatementControl.Name = "inputSqlStatementControl";
        	this.inputSqlStatementControl.Paragraph = "Choose an existing SQL script by clicking browse, or input a SQL statement below.";
        	this.inputSqlStatementControl.RequiresDataset = false;
        	this.inputSqlStatementControl.Size = new System.Drawing.Size(503, 381);
        	this.inputSqlStatementControl.TabIndex = 5;
        	// 
        	// ExportDataAndEmail
        	// 
        	this.Controls.Add(this.wizardMain);
        	this.helpTopicProvider.SetHelpFile(this, "");
        	this.helpTopicProvider.SetHelpTopic(this, "");
        	this.Name = "ExportDataAndEmail";
        	this.Controls.SetChildIndex(this.wizardMain, 0);
        	this.wizardMain.ResumeLayout(false);
        	this.wizSelectDataSource.ResumeLayout(false);
        	this.wizSaveAndSchedule.ResumeLayout(false);
        	this.wizAddAttachments.ResumeLayout(false);
        	this.wizInputEmailSettings.ResumeLayout(false);
        	this.wizChooseFileDestination.ResumeLayout(false);
        	this.wizInputSelectStatement.ResumeLayout(false);
        	this.ResumeLayout(false);
        }

        private Quest.Toad.Controls.Wizard.Wizard wizardMain;
        private Quest.Toad.Controls.Wizard.WizardPage wizChooseFileDestination;
        private Quest.Toad.Controls.Wizard.WizardPage wizSelectDataSource;
        private Quest.Toad.Controls.Wizard.WizardPage wizSaveAndSchedule;
        private Quest.Toad.Controls.Wizard.WizardPage wizAddAttachments;
        private Quest.Toad.Controls.Wizard.WizardPage wizInputEmailSettings;
        private Quest.Toad.Automation.AutomationTours.TourControls.SaveAndScheduleControl saveAndScheduleControl;
        private Quest.Toad.Automation.AutomationTours.TourControls.EmailSettingsControl emailSettingsControl;
        private Quest.Toad.Automation.AutomationTours.TourControls.ChooseFileDestinationControl chooseFileDestinationControl;
        private Quest.Toad.Controls.Wizard.WizardPage wizInputSelectStatement;
        private Quest.Toad.Automation.AutomationTours.TourControls.AddAttachmentsControl addAttachmentsControl;
        private Quest.Toad.Automation.AutomationTours.TourControls.SelectDataSourceControl selectDataSourceControl;
        private Quest.Toad.Automation.AutomationTours.TourControls.InputSqlStatementControl inputSqlStatementControl;
    }
}
