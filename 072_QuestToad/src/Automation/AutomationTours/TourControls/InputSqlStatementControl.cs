/*
 * Collects the SQL that a wizard step runs, either typed into an embedded editor or loaded from a
 * .sql, .tsm or .tef file, plus an optional dataset variable name. Every answer goes into one
 * InputSqlStatementEventArgs object created in the constructor. The editor, the file combo, the
 * link checkbox and the dataset textbox each write their part into it and then call ValidateInput,
 * which marks errors and sets hasErrors before calling the base class. The Sql setter and the
 * editor's text-changed handler update each other, and each compares the text first so the
 * exchange stops after one pass. Load sizes the layout according to RequiresDataset.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Automation.AutomationTours.CommonEventArgs;
using Quest.Toad.ProjectManager;
using Quest.Toad.Util;

namespace Quest.Toad.Automation.AutomationTours.TourControls
{
    public partial class InputSqlStatementControl : BaseTourControl
    {
        /// <summary>
        /// Created only outside design mode, so the handlers and ValidateInput that use it assume a
        /// running application.
        /// </summary>
        private InputSqlStatementEventArgs inputSqlStatementEventArgs;
        /// <summary>
        /// Held apart from the args object so the flag can be stored even when the args do not
        /// exist, and read at Load to show or hide the dataset panel.
        /// </summary>
        private bool requiresDataset;

        /// <summary>
        /// Eventargs that contain answers chosen by user.
        /// </summary>
        public InputSqlStatementEventArgs InputSqlStatementEventArgs
        {
            get { return inputSqlStatementEventArgs; }
        }

        public bool RequiresDataset
        {
            get { return requiresDataset; }
            set
            {
                // The args object is null in design mode; the value is then kept only in the
                // field.
                if (inputSqlStatementEventArgs != null)
                {
                    inputSqlStatementEventArgs.RequiresDataset = value;
                }

                requiresDataset = value;
            }
        }

        public string Paragraph
        {
            get { return lblParagraph.Text; }
            set { lblParagraph.Text = value; }
        }

        public string Sql
        {
            get
            {
                return inputSqlStatementEventArgs.SqlStatement;
            }
            set
            {
                inputSqlStatementEventArgs.SqlStatement = value;
                // Setting the editor text raises DocumentTextChanged, which calls back into this
                // setter; this comparison ends that round trip.
                if (!ecSqlText.Editor.Text.Equals(value))
                {
                    ecSqlText.Editor.Text = value;
                }

                // Revalidating here lets the error marks follow each edit, whether it comes from
                // typing, a loaded file or Load.
                ValidateInput();
            }
        }

        public string DatasetVariable
        {
            get { return txtDatasetVariable.Text; }
            set { txtDatasetVariable.Text = value; }
        }

        /// <summary>
        /// Sets visibility on the 'link SQL file' checkbox.
        /// </summary>
        public bool LinkSqlFileVisible
        {
            set
            {
                if (chkeLinkFile != null)
                {
                    chkeLinkFile.Visible = value;
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public InputSqlStatementControl()
        {
            InitializeComponent();

            if (!Global.InDesignMode)
            {
                inputSqlStatementEventArgs = new InputSqlStatementEventArgs();

                if (ecSqlText.Editor != null)
                {
                    ecSqlText.Editor.DocumentTextChanged += new DocumentModificationEventHandler(Editor_DocumentChanged);
                }
            }
        }

        private void Editor_DocumentChanged(object sender, EventArgs e)
        {
            // Pushes the editor text only when it differs from the stored SQL, so a change that
            // started in the Sql setter is not applied twice.
            if (ecSqlText != null
                && ecSqlText.Editor != null
                && ecSqlText.Editor.Text != null
                && !Sql.Equals(ecSqlText.Editor.Text))
            {
                Sql = ecSqlText.Editor.Text;
            }
        }

        private void InputSqlStatementControl_Load(object sender, EventArgs e)
        {
            if (!Global.InDesignMode)
            {
                // Assigning the stored SQL again copies any SQL set before Load into the editor
                // and runs the first validation.
                Sql = inputSqlStatementEventArgs.SqlStatement;

                panelDatasetVariable.Visible = requiresDataset;
                if (!panelDatasetVariable.Visible)
                {
                    // Both panels dock to the bottom. A hidden dataset panel shrinks to 1 px and
                    // the editor takes 250 px, while a shown panel and the editor each get 125 px.
                    panelDatasetVariable.Size = new Size(panelDatasetVariable.Width, 1);
                    ecSqlText.Size = new Size(ecSqlText.Width, 250);
                }
                else
                {
                    panelDatasetVariable.Size = new Size(panelDatasetVariable.Width, 125);
                    ecSqlText.Size = new Size(ecSqlText.Width, 125);
                }
            }
        }

        private void ceSqlFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Indexes follow the button order in the designer: 0 is the combo drop-down and 1 is
            // the browse button. Only 1 opens a dialog, and any click still revalidates.
            int selectedButtonIndex = e.Button.Index;

            switch (selectedButtonIndex)
            {
                case 1:
                    {
                        using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog())
                        {
                            openFileDialog.Title = "Select SQL file to open";
                            openFileDialog.DefaultExt = "sql";
                            openFileDialog.Filter = "Supported files (*.sql; *.tsm; *.tef)|*.sql;*.tsm;*.tef|Query Builder files (*.tsm)|*.tsm|SQL files (*.sql;*.tef)|*.sql;*.tef|All files (*.*)|*.*";
                            // Turning off CheckFileExists lets a name that does not exist be
                            // returned.
                            openFileDialog.CheckFileExists = false;
                            openFileDialog.FileName = string.Empty;

                            // With an empty combo the dialog starts in the last folder used, or
                            // else in the project manager directory. Otherwise it preselects the
                            // current file.
                            if (string.IsNullOrEmpty(ceSqlFile.Text))
                            {
                                if (!string.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath))
                                {
                                    openFileDialog.InitialDirectory = AutomationSettings.Instance.LastFileOpenPath;
                                }
                                else
                                {
                                    openFileDialog.InitialDirectory = Settings.AnalystSettings.Instance.ProjectManagerDirectory;
                                }
                            }
                            else
                            {
                                openFileDialog.FileName = ceSqlFile.Text;
                            }

                            if (openFileDialog.ShowDialog() == DialogResult.OK)
                            {
                                string fileName = openFileDialog.FileName.Trim();
                                string selectedSql = BindVariableCheck.GetSql(fileName, string.Empty);
                                // Setting the editor text updates Sql through DocumentTextChanged.
                                // Checking the box then makes the editor read-only and sets
                                // LinkFile, and setting the combo text raises EditValueChanged,
                                // which records SqlFile and loads the file again.
                                ecSqlText.Editor.Text = selectedSql;
                                chkeLinkFile.Checked = true;
                                ceSqlFile.Text = fileName;
                            }
                        }
                    }
                    break;
            }

            this.ValidateInput();
        }

        private void ceSqlFile_EditValueChanged(object sender, EventArgs e)
        {
            // The path is stored even when no such file exists. The SQL is loaded only for an
            // existing file.
            inputSqlStatementEventArgs.SqlFile = ceSqlFile.Text;
            if (File.Exists(inputSqlStatementEventArgs.SqlFile))
            {
                string selectedSql = BindVariableCheck.GetSql(inputSqlStatementEventArgs.SqlFile, string.Empty);
                ecSqlText.Editor.Text = selectedSql;
                chkeLinkFile.Checked = true;
            }

            this.ValidateInput();
        }

        internal override void ValidateInput()
        {
            // Clearing the errors and resetting hasErrors first makes the result depend only on
            // the current answers. The link-file check and the blank-SQL check need opposite
            // LinkFile values, so at most one of them sets the error on ceSqlFile. For example,
            // with LinkFile false and blank SQL, only the SQL message shows.
            errorProvider.Clear();

            hasErrors = false;

            if (inputSqlStatementEventArgs.RequiresDataset && string.IsNullOrEmpty(inputSqlStatementEventArgs.DatasetVariable.Trim()))
            {
                errorProvider.SetError(txtDatasetVariable, Global.GetString(typeof(InputSqlStatementControl), "Please input a dataset variable name."));
                hasErrors = true;
            }

            if (inputSqlStatementEventArgs.LinkFile && string.IsNullOrEmpty(inputSqlStatementEventArgs.SqlFile))
            {
                errorProvider.SetError(ceSqlFile, Global.GetString(typeof(InputSqlStatementControl), "Please select a valid file-name."));
                hasErrors = true;
            }

            if (string.IsNullOrEmpty(inputSqlStatementEventArgs.SqlStatement.Trim()) && !inputSqlStatementEventArgs.LinkFile)
            {
                errorProvider.SetError(ceSqlFile, Global.GetString(typeof(InputSqlStatementControl), "Please input a valid SQL statement."));
                hasErrors = true;
            }

            base.ValidateInput();
        }

        private void ceSqlFile_Enter(object sender, EventArgs e)
        {
            // The list is rebuilt each time the combo gets focus, so it shows the project's
            // current files.
            ceSqlFile.Properties.Items.Clear();
            string[] list = ProjectManagerControl.GetProjectFileList(new string[] { ".sql", ".tsm", ".tef" });
            foreach (string file in list)
            {
                ceSqlFile.Properties.Items.Add(file);
            }
        }

        private void chkeLinkFile_CheckedChanged(object sender, EventArgs e)
        {
            // A linked file supplies the SQL, so the editor becomes read-only while the box is
            // checked.
            ecSqlText.ReadOnly = chkeLinkFile.Checked;
            inputSqlStatementEventArgs.LinkFile = chkeLinkFile.Checked;

            if (!chkeLinkFile.Checked)
            {
                // Clearing the combo raises EditValueChanged, which also empties SqlFile.
                ceSqlFile.Text = string.Empty;
            }

            ValidateInput();
        }

        private void ecSqlText_Leave(object sender, EventArgs e)
        {
            // Copies the editor text into the args when focus leaves, in addition to the
            // text-changed handler.
            Sql = ecSqlText.Editor.Text;
        }

        private void txtDatasetVariable_EditValueChanged(object sender, EventArgs e)
        {
            inputSqlStatementEventArgs.DatasetVariable = txtDatasetVariable.Text;
            ValidateInput();
        }
    }
}
