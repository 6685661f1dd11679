/*
 * Runs an automation tour around a multi-page import wizard and ends by handing an
 * ImportWizardTourEventArgs to the base tour. The user either picks an existing .tim template or
 * checks the create-new box, and the two choices switch each other off. When a new template is
 * chosen, the import file, destination and save-template pages are enabled, and the collected
 * ImportData is written out as XML to the chosen save path. Page close handlers fill the shared
 * tourEventArgs in order: the data source page sets the mediator, the import file page sets
 * ImportData and the data source, the destination page adds table and column mapping, and the
 * final page sets the template file name.
 */
namespace Quest.Toad.Automation.AutomationTours.ImportWizardTour
{
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using Quest.Toad;
    using Quest.Toad.Automation.AutomationTours;
    using Quest.Toad.Automation.AutomationTours.CommonEventArgs;
    using Quest.Toad.Automation.AutomationTours.TourControls;
    using Quest.Toad.ConnectionManager;
    using Quest.Toad.Controls.Wizard;
    using Quest.Toad.Db;
    using Quest.Toad.Gui.Confirmations;
    using Quest.Toad.ImportExport;
    using Quest.Toad.Properties;
    using Quest.Toad.Settings;
    using Quest.Toad.Util;
    using Resources = Quest.Toad.Properties.Resources;
    using Quest.Toad.Workflow.Activities;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    public partial class ImportWizard : AutomationTour
    {
        /// <summary>
        /// Data source object taken from the import file page and later passed to the destination
        /// control together with ImportData.
        /// </summary>
        private object m_oDataSource;
        private IContainer components;
        private ChooseImportDestinationControl chooseImportDestination;
        private ChooseImportFileControl chooseImportFileControl;
        private ComboBoxEditEx cbeeImportTemplate;
        private ComboBoxEditEx cbeSaveFile;
        private CheckEdit ceCreateNewTemplate;
        private ErrorProvider errorProvider;
        private LabelControl labelControl1;
        private LabelControl lblWizardTemplateParagraph;
        private SaveAndScheduleControl saveAndScheduleControl;
        private SelectDataSourceControl selectDataSourceControl;
        private Wizard wizardMain;
        private WizardPage wizChooseDestination;
        private WizardPage wizChooseImportFile;
        private WizardPage wizChooseWizardTemplate;
        private WizardPage wizSaveAndSchedule;
        private WizardPage wizSaveTemplate;
        private WizardPage wizSelectDataSource;
        /// <summary>
        /// State built up across pages and handed to the base tour on the last page; it stays null
        /// in design mode.
        /// </summary>
        private ImportWizardTourEventArgs tourEventArgs;

        public ImportWizard(ActivityEventArgs eventArgs)
        {
            this.InitializeComponent();
            base.TourName = Global.GetString(typeof(ImportWizard), "Import Wizard", new object[0]);
            base.RequiredText = Global.GetString(typeof(ImportWizard), "import data", new object[0]);
            // The requirement counts as met with either a current global connection or a mediator
            // supplied in the event args.
            bool hasConnection = Global.CurrentConnection != null;
            if ((eventArgs != null) && (eventArgs.Mediator != null))
            {
                hasConnection = true;
            }
            bool itemStatus = false;
            if ((eventArgs != null) && !string.IsNullOrEmpty(eventArgs.ImportTemplateFileName))
            {
                itemStatus = true;
                // The TextChanged handler writes into tourEventArgs, which is still null until
                // InitializeAutomationData runs below, so the handler is detached while the preset
                // template name is assigned.
                this.cbeeImportTemplate.TextChanged -= new EventHandler(this.cbeeImportTemplate_TextChanged);
                this.cbeeImportTemplate.Text = eventArgs.ImportTemplateFileName;
                this.cbeeImportTemplate.TextChanged += new EventHandler(this.cbeeImportTemplate_TextChanged);
            }
            // The spreadsheet requirement is always reported as unmet, while the template
            // requirement is met only when a template file name was passed in.
            base.RequiredItems = new List<AutomationTourRequirements> { 
                new AutomationTourRequirements(hasConnection, Global.GetString(typeof(ImportWizard), "A database connection", new object[0])), 
                new AutomationTourRequirements(false, Global.GetString(typeof(ImportWizard), "An Excel spreadsheet", new object[0])), 
                new AutomationTourRequirements(itemStatus, Global.GetString(typeof(ImportWizard), "or An Import Template", new object[0]))
             };
            base.TourDescription = Global.GetString(typeof(ImportWizard), "This wizard will guide you through creating an import wizard template, which can be used to import data from files, folders or a query from another data source into your destination database. You can use an existing import wizard template, or create one from scratch.", new object[0]);
            base.IntroImage = Resources.ImportWizardTour;
            base.Tasks = new List<AutomationTourTask>();
            // Event args that carry a SQL statement disable the tour; null args or args without
            // SQL leave it enabled.
            if ((eventArgs != null) && !string.IsNullOrEmpty(eventArgs.SqlStatement))
            {
                base.TourEnabled = false;
            }
            else
            {
                base.TourEnabled = true;
            }
            // InitializeAutomationData must run before any handler that touches tourEventArgs can
            // fire.
            this.InitializeTasks();
            this.InitializeAutomationData();
            this.selectDataSourceControl.ConnectionControl.HideAllGroupsByType(new string[] { "Cloud Database", "TeamServer" }, false);
        }

        private void cbeeImportTemplate_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            OpenFileDialog dialog;
            // Button 1 browses for a template file, and buttons 2 and 3 only show an information
            // message. Any other index does nothing here, but ValidateInput still runs afterwards.
            switch (e.Button.Index)
            {
                case 1:
                    dialog = new OpenFileDialog();
                    dialog.Title = "Select Import Template File";
                    dialog.DefaultExt = "tim";
                    dialog.Filter = "Import template files (*.tim)|*.tim|All files (*.*)|*.*";
                    // Opens in the last folder used for a file, or in the project manager
                    // directory when no such folder was stored yet.
                    dialog.InitialDirectory = string.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath) ? AnalystSettings.Instance.ProjectManagerDirectory : AutomationSettings.Instance.LastFileOpenPath;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        AutomationSettings.Instance.LastFileOpenPath = Path.GetDirectoryName(dialog.FileName);
                        // Setting Text raises TextChanged, which copies the path into
                        // tourEventArgs.ImportFileName.
                        this.cbeeImportTemplate.Text = this.cbeeImportTemplate.ToolTip = dialog.FileName;
                    }
                    break;

                case 2:
                    ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Information, e.Button.ToolTip, "In the Automation Designer this action will send your SQL to an editor.", null);
                    break;

                case 3:
                    ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Information, e.Button.ToolTip, "In the Automation Designer this action will open your template into the Import Wizard for editing.", null);
                    break;
            }
            this.ValidateInput();
        }

        private void cbeeImportTemplate_Enter(object sender, EventArgs e)
        {
            // The drop-down is rebuilt on every focus, so it stays empty when the project manager
            // is not in use.
            this.cbeeImportTemplate.Properties.Items.Clear();
            if (AutomationSettings.Instance.UseProjectManager)
            {
                string[] projectFileList = ProjectManager.ProjectManagerControl.GetProjectFileList(new string[] { ".tim" });
                foreach (string str in projectFileList)
                {
                    this.cbeeImportTemplate.Properties.Items.Add(str);
                }
            }
        }

        private void cbeeImportTemplate_EditValueChanged(object sender, EventArgs e)
        {
            // A typed or chosen template disables and clears the create-new option, so that an
            // existing template and a new one are never both selected.
            this.ceCreateNewTemplate.Enabled = string.IsNullOrEmpty(this.cbeeImportTemplate.Text);
            if (!string.IsNullOrEmpty(this.cbeeImportTemplate.Text))
            {
                this.ceCreateNewTemplate.Checked = false;
            }
            this.CheckInput();
        }

        private void cbeeImportTemplate_TextChanged(object sender, EventArgs e)
        {
            this.tourEventArgs.ImportFileName = this.cbeeImportTemplate.Text;
        }

        private void cbeSaveFile_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = Global.GetString(typeof(ImportWizard), "Import files (*.tim)|*.tim", new object[0]);
                // With only one filter entry, index 0 and index 1 pick the same filter.
                dialog.FilterIndex = 0;
                dialog.OverwritePrompt = true;
                dialog.Title = Global.GetString(typeof(ImportWizard), "Save Import Wizard Control File", new object[0]);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.cbeSaveFile.Text = dialog.FileName;
                }
            }
        }

        private void cbeSaveFile_EditValueChanged(object sender, EventArgs e)
        {
            this.CheckInput();
        }

        /// <summary>
        /// Recomputes all error markers from scratch, and Clear removes markers left by an earlier
        /// page. The checks are tied to fixed page positions 4 and 1, so reordering the wizard's
        /// pages requires changing these numbers.
        /// </summary>
        private void CheckInput()
        {
            bool hasError = false;
            this.errorProvider.Clear();
            if (string.IsNullOrEmpty(this.cbeSaveFile.Text) && (this.wizardMain.PageIndex == 4))
            {
                this.errorProvider.SetError(this.cbeSaveFile, Global.GetString(typeof(ImportWizard), "Please choose a save location for the import wizard template.", new object[0]));
                hasError = true;
            }
            if (string.IsNullOrEmpty(this.cbeeImportTemplate.Text) && !this.ceCreateNewTemplate.Checked && (this.wizardMain.PageIndex == 1))
            {
                this.errorProvider.SetError(this.cbeeImportTemplate, Global.GetString(typeof(ImportWizard), "Please select an existing import wizard template, or choose to create a new one.", new object[0]));
                hasError = true;
            }
            // Next stays disabled while any check on the current page fails.
            this.wizardMain.NextEnabled = !hasError;
        }

        private void ceCreateNewTemplate_CheckStateChanged(object sender, EventArgs e)
        {
            // Keeps the template box unusable while a new template is being created, so the two
            // choices stay exclusive.
            this.cbeeImportTemplate.Enabled = !this.ceCreateNewTemplate.Checked;
            this.CheckInput();
        }

        /// <summary>
        /// Builds a document with an ImportDataList root and lets each ImportData append its own
        /// XML. Status objects of any other type are skipped, and an empty list yields just the
        /// empty root.
        /// </summary>
        internal static XmlDocument GenerateXml(List<StatusObject> importDataList)
        {
            XmlDocument document = new XmlDocument();
            XmlNode node = document.AppendChild(document.CreateElement("ImportDataList"));
            foreach (StatusObject statusObject in importDataList)
            {
                ImportData data = statusObject as ImportData;
                if (data != null)
                {
                    data.GenerateXML(document, node);
                }
            }
            return document;
        }

        private void InitializeAutomationData()
        {
            if (!Global.InDesignMode)
            {
                this.tourEventArgs = new ImportWizardTourEventArgs();
            }
        }

        private void SaveTemplate()
        {
            XmlDocument document = GenerateXml(this.chooseImportFileControl.StatusObjects);
            // The file named in the save box is created here, before any XML is written.
            XmlWriter writer = XmlWriter.Create(this.cbeSaveFile.Text);
            try
            {
                // Reassigning InnerXml re-parses the serialized text with every null-character
                // reference removed, so none of them reach the file.
                document.InnerXml = document.InnerXml.Replace("&#x0;", "");
                document.WriteTo(writer);
            }
            finally
            {
                // The writer is closed in finally so the file handle is released even if
                // serialization throws.
                writer.Close();
            }
        }

        private void wizardMain_PageChanged(object sender, EventArgs e)
        {
            this.UpdateTasks();
            this.ValidateInput();
        }

        private void wizChooseDestination_CloseFromNext(object sender, PageEventArgs e)
        {
            // For a new table the control gathers the input itself. Otherwise the selected table
            // and column map are stored on the ImportData that the import file page put into
            // tourEventArgs, so that page must have closed through Next first.
            if (this.chooseImportDestination.NewTable)
            {
                this.chooseImportDestination.GetAllUserInput();
            }
            else
            {
                ImportData importData = this.tourEventArgs.ImportData;
                importData.TableTrl = this.chooseImportDestination.SelectedTableTrl;
                importData.Reader.MapTable = this.chooseImportDestination.GetColumnMapHashTable();
            }
        }

        private void wizChooseDestination_ShowFromNext(object sender, EventArgs e)
        {
            // Uses the mediator stored by the data source page, and the ImportData and data source
            // stored by the import file page.
            Connection connection = ConnectionFacade.GetConnection(this.tourEventArgs.Mediator, true);
            this.chooseImportDestination.InitializeControl(connection, this.tourEventArgs.ImportData, this.m_oDataSource);
        }

        private void wizChooseImportFile_CloseFromNext(object sender, PageEventArgs e)
        {
            this.tourEventArgs.ImportData = this.chooseImportFileControl.ImportData;
            this.m_oDataSource = this.chooseImportFileControl.DataSource;
        }

        private void wizChooseWizardTemplate_CloseFromNext(object sender, PageEventArgs e)
        {
            // The file, destination and save-template pages are enabled only when a new template
            // is being created; with an existing template they stay disabled.
            this.wizChooseDestination.Enabled = this.ceCreateNewTemplate.Checked;
            this.wizChooseImportFile.Enabled = this.ceCreateNewTemplate.Checked;
            this.wizSaveTemplate.Enabled = this.ceCreateNewTemplate.Checked;
        }

        private void wizSaveAndSchedule_CloseFromNext(object sender, PageEventArgs e)
        {
            // A new template is written to disk first and its path is reported. Otherwise the path
            // of the chosen existing template is reported.
            if (this.ceCreateNewTemplate.Checked)
            {
                this.SaveTemplate();
                this.tourEventArgs.ImportFileName = this.cbeSaveFile.Text;
            }
            else
            {
                this.tourEventArgs.ImportFileName = this.cbeeImportTemplate.Text;
            }
            // Passing the completed state to the base tour is the step that finishes the wizard's
            // output.
            base.TourEventArgs = this.tourEventArgs;
        }

        private void wizSaveTemplate_ShowFromNext(object sender, EventArgs e)
        {
            // Runs the save-location check as soon as the page appears, so Next starts disabled
            // when no path has been entered.
            this.CheckInput();
        }

        private void wizSelectDataSource_CloseFromNext(object sender, PageEventArgs e)
        {
            // The mediator stored here is later used to open the connection for the destination
            // page.
            this.tourEventArgs.Mediator = this.selectDataSourceControl.ConnectionMediator;
        }
    }
}
