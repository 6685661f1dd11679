/*
 * Lets a user pick the export file's location, name, suffix, format and overwrite flag in an
 * automation tour step, and keeps one ExcelExportInstanceOptions object in step with the editors.
 * The format buttons, the browse dialog and typed text all feed into updateSaveFile and
 * SetFileType. These split a path into directory, name and extension on the options and rewrite
 * the file box. Handlers that change the options call ValidateInput, which sets hasErrors and the
 * error marks, and the text box pushes its value into the options only once validation passes.
 */
using System;
using System.Text;
using Quest.Toad.ImportExport;
using System.IO;
using System.Windows.Forms;
using Quest.Toad.Workflow.Activities;
using Quest.Toad.Util;

namespace Quest.Toad.Automation.AutomationTours.TourControls
{
    public partial class ChooseFileDestinationControl : BaseTourControl
    {
        #region Fields (1) 

        /// <summary>
        /// Export settings edited by every handler and returned by the ExcelExportInstanceOptions
        /// property; left null in design mode.
        /// </summary>
        private ExcelExportInstanceOptions instanceOptions = null;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="ChooseFileDestinationControl"/> class.
        /// </summary>
        public ChooseFileDestinationControl()
        {
            if (!Global.InDesignMode)
            {
                instanceOptions = new ExcelExportInstanceOptions();                
            }
            InitializeComponent();
            // Checking Excel after InitializeComponent has wired the handlers fires
            // cbtnExcel_CheckedChanged, so SetFileType fills in the format, extension and box text
            // for the default choice.
            cbtnExcel.Checked = true;
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// Gets the excel export instance options.
        /// </summary>
        /// <value>The excel export instance options.</value>
        public ExcelExportInstanceOptions ExcelExportInstanceOptions
        {
            // Returns the live instance, so callers see edits made through the editors as they
            // happen.
            get { return this.instanceOptions; }
        }

        #endregion Properties 

        #region Methods (11) 

        // Private Methods (10) 

        private void beExportFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            if (beExportFile.Text != "Please enter or pick your folder and file name")
            {
                // A text with no file part, such as one ending in a separator, starts the dialog
                // with an empty name; otherwise the whole typed path is offered.
                saveFileDialog.FileName = Path.GetFileName(beExportFile.Text) == string.Empty ? string.Empty : beExportFile.Text;
            }
            else 
            {
				saveFileDialog.FileName = "ToadExport";
            }
            // The dialog's default extension and filter follow whichever format button is checked;
            // Excel is the fallback when neither CSV nor HTML is checked.
            if (cbtnCSV.Checked)
            {
                saveFileDialog.DefaultExt = ".csv";
                saveFileDialog.Filter = "CSV File (*.csv)|*.csv|All files (*.*)|*.*";
            }
            else if (cbtnHTML.Checked)
            {
                saveFileDialog.DefaultExt = ".html";
                saveFileDialog.Filter = "Html Table (*.html)|*.html|All files (*.*)|*.*";
            }
            else
            {
                Version excelVersion = ExcelExportUserControl.ExcelVersionFromRegistry();
                // A major version of 12 or higher offers xlsx first, with xlsm and xls as
                // alternatives; a lower version, say 11, offers only xls.
                if (excelVersion.Major >= 12)
                {
                    saveFileDialog.DefaultExt = ".xlsx";
                    saveFileDialog.Filter = "Excel Files (*.xlsx)|*.xlsx|Excel Macro Enabled Files (*.xlsm)|*.xlsm|Excel (*.xls)|*.xls|All files (*.*)|*.*";

                }
                else
                {
                    saveFileDialog.DefaultExt = ".xls";
                    saveFileDialog.Filter = "Excel (*.xls)|*.xls|All files (*.*)|*.*";
                }
            }
            // The dialog does not ask about replacing an existing file; that choice lives in the
            // FileOverwrite option set through chkeOverwrite.
            saveFileDialog.OverwritePrompt = false;
            saveFileDialog.Title = Global.GetString(typeof(ChooseFileDestinationControl), "Save File");

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Only an OK result changes the options; cancelling leaves the box and the options
                // as they were.
                updateSaveFile(saveFileDialog.FileName);
            }

            saveFileDialog.Dispose();
        }

        private void beExportFile_EditValueChanged(object sender, EventArgs e)
        {
            ValidateInput();            
            // Typed text reaches the options only when it has passed validation. The designer
            // buffers this event for a second, so it does not fire on every keystroke.
            if (!this.hasErrors)
            {
                updateSaveFile(this.beExportFile.Text);
            }
        }

        private void cbtnCSV_CheckedChanged(object sender, EventArgs e)
        {
            // All three format buttons share group index 1, so checking one unchecks the others
            // and each change lands in SetFileType.
            SetFileType();
        }

        private void cbtnExcel_CheckedChanged(object sender, EventArgs e)
        {
            SetFileType();
        }

        private void cbtnHTML_CheckedChanged(object sender, EventArgs e)
        {
            SetFileType();
        }

        private void chkeOverwrite_CheckedChanged(object sender, EventArgs e)
        {
            instanceOptions.FileOverwrite = chkeOverwrite.Checked;
            ValidateInput();
        }

        private void cmbsSuffix_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Index 1 is the second button added in the designer; clicks on other buttons are left
            // to the editor's default behaviour.
            if (e.Button.Index == 1)
            {
                string source = cmbsSuffix.Text;
                // The current suffix goes to BindVarExpressionForm.Execute, and a result equal to
                // the input is treated as no change.
                string s = BindVarExpressionForm.Execute(source);
                if (!s.Equals(source))
                {
                    // The handler is detached while the text is set so that the assignment does
                    // not re-enter cmbsSuffix_EditValueChanged; FileSuffix is already set in the
                    // same statement.
                    cmbsSuffix.EditValueChanged -= new EventHandler(cmbsSuffix_EditValueChanged);
                    cmbsSuffix.Text = instanceOptions.FileSuffix = s;
                    cmbsSuffix.EditValueChanged += new EventHandler(cmbsSuffix_EditValueChanged);
                }
            }
        }

        private void cmbsSuffix_EditValueChanged(object sender, EventArgs e)
        {
            instanceOptions.FileSuffix = cmbsSuffix.Text;
            ValidateInput();
        }

        /// <summary>
        /// Validates the users input.
        /// </summary>
        internal override void ValidateInput()
        {
            // hasErrors and all error marks are reset first, so each run reports only the problems
            // found now.
            this.hasErrors = false;

            ErrorProvider.Clear();
            
            //Check the filename
            if (string.IsNullOrEmpty(ExcelExportInstanceOptions.FileName))
            {
                ErrorProvider.SetError(beExportFile, Global.GetString(typeof(ChooseFileDestinationControl),"Please select a file name."));
                hasErrors = true;
            }
            else
            {
                //Is this a valid filename
                try
                {
                    // These Path calls throw on malformed paths, such as ones with invalid
                    // characters, and that throw is what sends control to the catch; their results
                    // are discarded.
                    Path.GetDirectoryName(beExportFile.Text);
                    Path.GetFileNameWithoutExtension(beExportFile.Text);
                    // The extension loses its dot, so "C:\out\data.csv" gives "csv" and
                    // "C:\out\data" gives an empty string.
                    string fileExt = Path.GetExtension(beExportFile.Text).Replace(".", " ").Trim();
                    if (string.IsNullOrEmpty(fileExt))
                    {
                        // With no extension typed, the path is stored and SetFileType then
                        // supplies the checked format's extension and rewrites the box from
                        // FileFullName.
                        updateSaveFile(beExportFile.Text);
                        SetFileType();
                    }
                }
                catch
                {
                    ErrorProvider.SetError(beExportFile, Global.GetString(typeof(ChooseFileDestinationControl), "File name is not in correct form."));
                    hasErrors = true;
                }
            }

            // Base validation runs last, after this class has set hasErrors.
            base.ValidateInput();
        }

        private void updateSaveFile(string filename)
        {
            //Don't allow a location to be entered if no values have been entered yet
            if (!string.IsNullOrEmpty(filename) && Path.GetFileNameWithoutExtension(filename) != "Please enter or pick your folder and file name")
            {
                // Empty input and the prompt text are ignored, so the prompt never becomes a file
                // name. For "C:\out\report.xlsx" this stores directory "C:\out", name "report" and
                // extension "xlsx".
                beExportFile.Text = filename;
                instanceOptions.FileDirctory = Path.GetDirectoryName(filename);
                instanceOptions.FileName = Path.GetFileNameWithoutExtension(filename);
                instanceOptions.FormatSettings.FileExtension = Path.GetExtension(filename).Replace(".", " ").Trim();
            }
        }

        private void SetFileType()
        {
            // The checks are independent ifs. With grouped buttons at most one is normally
            // checked; if none is, the format stays as it was but the box is still rewritten.
            // Excel always maps to xlsx here, whatever the browse dialog offered.
            if (cbtnExcel.Checked)
            {
                instanceOptions.FormatSettings.FormatType = FileFormatType.ExcelFile2007;
                instanceOptions.FormatSettings.FileExtension = "xlsx";
            }
            if (cbtnCSV.Checked)
            {
                instanceOptions.FormatSettings.FormatType = FileFormatType.CommaSeperatedValues;
                instanceOptions.FormatSettings.FileExtension = "csv";
            }

            if (cbtnHTML.Checked)
            {
                instanceOptions.FormatSettings.FormatType = FileFormatType.HtmlTable;
                instanceOptions.FormatSettings.FileExtension = "html";
            }

            // The box shows the FileFullName built by the options, replacing whatever the user
            // typed.
            beExportFile.Text = instanceOptions.FileFullName;
        }

        #endregion Methods 
    }
}
