using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quest.Toad.ImportExport;
using Quest.Toad.ImportExport.Readers;
using Quest.Toad.Util;

namespace Quest.Toad.Automation.AutomationTours.TourControls {
  using Gui.Confirmations;

  public partial class ChooseImportFileControl : BaseTourControl {
    /// <summary>
    /// These candidates are tried in this order by both detection methods, so the order decides
    /// which delimiter wins when several fit.
    /// </summary>
    private char[] possibleDelimiter = new[] { ';', '\t', ',', '|', '/',
      '\\', '~' };
    private char[] possibleQuote = new[] { '\'', '"' };

    ImportData _currentImport;
    /// <summary>
    /// for multiple import sources
    /// </summary>
    List<ImportData> _importObjects;
    int _fileFormatIndex;
    FormatSettings _formatSettings;
    private readonly ImportExportSettings _settings;

    public List<StatusObject> StatusObjects => _importObjects.Cast<StatusObject>().ToList();

    public object DataSource => gridPreviewMulti.DataSource;

    public ImportData ImportData => (_importObjects != null && _importObjects.Count > 0) ? _importObjects[0] : null;

    public ChooseImportFileControl() {
      InitializeComponent();
      if (Global.InDesignMode) return;
      _settings = ImportExportSettings.Instance;
      //next line must be after _settings asignment, since it relies on it
      _formatSettings = _settings.GetFormatSettings(_settings.LastFormatType);
      _importObjects = new List<ImportData>();
    }

    internal override void ValidateInput() {
      hasErrors = false;
      ErrorProvider.Clear();

      if (string.IsNullOrEmpty(txtFileName.Text)) {
        ErrorProvider.SetError(simpleButtonAddFile,
                               Global.GetString(typeof (ChooseImportFileControl), "Please choose a file."));
        hasErrors = true;
      }

      base.ValidateInput();
    }

    private static string GetOpenFileFilter() {
      return
        Global.GetString(typeof (ChooseImportFileControl), "Supported Import Files (*.csv;*.xls;*.xlsx;*.xlsm;*.fil;*.txt;*.xml)|*.csv;*.xls;*.xlsx;*.xlsm;*.fil;*.txt;*.xml")
        + "|" +
        Global.GetString(typeof (ChooseImportFileControl), "Comma Separated Values Files (*.csv)|*.csv") + "|" +
        Global.GetString(typeof (ChooseImportFileControl), "Excel Files (*.xls)|*.xls") + "|" +
        Global.GetString(typeof (ChooseImportFileControl), "Excel (2007) Files (*.xlsx)|*.xlsx") + "|" +
        Global.GetString(typeof (ChooseImportFileControl), "Excel (2007) Macro Enabled Files (*.xlsm)|*.xlsm") + "|" +
        Global.GetString(typeof (ChooseImportFileControl), "Flat Files (*.fil)|*.fil") + "|" +
        Global.GetString(typeof (ChooseImportFileControl), "Text files (*.txt)|*.txt") + "|" +
        Global.GetString(typeof (ChooseImportFileControl), "Xml files (*.xml)|*.xml") + "|" +
        Global.GetString(typeof (ChooseImportFileControl), "All Files (*.*)|*.*");
    }

    private void UpdateFormatForKnownExtension(string fileName) {
      var ext = Path.GetExtension(fileName).ToUpper();
      switch (ext) {
        case ".CSV":
          // The index values match a list of format types defined elsewhere. Other extensions
          // leave the previous index unchanged.
          _fileFormatIndex = 0;
          break;
        case ".FIL":
          _fileFormatIndex = 1;
          break;
        case ".TXT":
          _fileFormatIndex = 3;
          break;
        case ".TAB":
          _fileFormatIndex = 2;
          break;
        case ".XML":
          _fileFormatIndex = 4;
          break;
        case ".XLS":
        case ".XLSX":
        case ".XLSM":
          _fileFormatIndex = 5;
          break;

      }
    }

    /// <summary>
    /// Runs a 250-row preview and returns the first failure, or null when the reader works. On
    /// duplicate column names it switches to treating the first row as data and retries once; the
    /// second pass cannot raise the same error from header names.
    /// </summary>
    private Exception TestReader(ImportData newImport) {
      try {
        newImport.Reader.GeneratePreviewTable(250);
      } catch (DuplicateNameException) {
        newImport.Reader.ColumnNamesAreFirstRow = false;
        return TestReader(newImport);
      } catch (Exception ex) {
        return ex;
      }
      return null;
    }

    /// <summary>
    /// Only use this is user has not specified any Format
    /// </summary>
    /// <param name="newImport"></param>
    /// <returns></returns>
    private bool TryFindDelimiterQuoteByBruteforce(ImportData newImport) {
      var reader = (ReaderDelimited)newImport.Reader;
      foreach (var delimiter in possibleDelimiter) {
        foreach (var quote in possibleQuote) {
          // Skips a pair the reader already holds. Either that pair was set and failed an earlier
          // test, or it is the starting state, so testing it again would only repeat the result.
          if (reader.Quote != quote || reader.Delimiter != delimiter) {
            reader.Quote = quote;
            reader.Delimiter = delimiter;
            if (TestReader(newImport) == null) return true;
          }
        }
        //no quote
        reader.Quote = '\0';
        reader.Delimiter = delimiter;
        if (TestReader(newImport) == null) return true;
      }

      return false;
    }

    /// <summary>
    /// Gives the import the reader of the file's format and checks that it reads the file: a
    /// delimited file with the user's delimiter and quote, else with those guessed from its first
    /// line, else with the first pair that works; other formats by their preview. Shows the
    /// reader's error when none works.
    /// </summary>
    private bool TryInitializeReader(ImportData newImport) {
      newImport.AssignReaderToImportData(_fileFormatIndex);
      if (newImport.Reader is ReaderDelimited
          && (TryUserSettingDelimiterQuote(newImport) || TryFindDelimiterQuoteByIntelligence(newImport) || TryFindDelimiterQuoteByBruteforce(newImport))) {
        return true;
      }
      var error = TestReader(newImport);
      if (error == null) return true;
      ConfirmationForm.Show(SystemIcons.Error, error.Message);
      return false;
    }

    private bool TryUserSettingDelimiterQuote(ImportData newImport) {
      //Skip header if user has specify
      if (_formatSettings.HeaderRow) {
        // Row numbering starts at 1, so 2 skips a single header row.
        newImport.Reader.FirstDataRow = 2;
      }
      newImport.Reader.UseRegionalSettings = _formatSettings.UseCurrentLocale;
      // the reader skips colums if the user chooses not to import a column
      // but that assumption is good for flat file imports, not delimited files
      newImport.Reader.SpanInputSource = true;

      return TestReader(newImport) == null;
    }

    private int NumberOfOccurence(string line, char findChar) {
      var count = 0;
      var cs = line.ToCharArray();
      foreach (var c in cs) {
        if (c == findChar) count++;
      }
      return count;
    }

    private bool CheckNullChar(string line) {
      if (NumberOfOccurence(line, '\0') > 0) {
        ConfirmationForm.Show(SystemIcons.Error, Global.GetString(typeof (ImportWizard),
                                                                  "The file contains null character and cannot be processed, please do save as in Notepad and try again."));
        return true;
      }
      return false;
    }

    private char FindQuote(string line) {
      foreach (var c in possibleQuote) {
        var count = NumberOfOccurence(line, c);
        // A quote counts only when it appears a nonzero, even number of times, taken as balanced
        // pairs. For example "a","b" has four double quotes and is accepted, while it's has one
        // single quote and is rejected.
        if (count != 0 && count % 2 == 0) return c;
      }
      return '\0';
    }

    private bool TryFindDelimiterQuoteByIntelligence(ImportData newImport) {
      var sr = new StreamReader(newImport.FileInfo.FullName);
      var reader = (ReaderDelimited)newImport.Reader;
      try {
        var s = sr.ReadLine();
        var firstLine = s;
        //No null character
        if (s.Contains('\0')) throw new ImportNullCharException(Global.GetString(typeof (ImportWizard), "Null character found in first line."));

        var cnt = 1;
        // A file that begins with a SQL statement has a block of text before the data. The loop
        // reads up to the first empty line, so cnt ends on the line after it, and cnt > 1 marks
        // that such a preamble was skipped.
        if (s.StartsWith("select", StringComparison.InvariantCultureIgnoreCase)
          || s.StartsWith("SQL Statement which produced this data:", StringComparison.InvariantCultureIgnoreCase)) {
          //Find the position of the header/first row
          while (!string.IsNullOrEmpty(s = sr.ReadLine())) {
            cnt++;
          }
          cnt++;
        }
        //Find Quote
        reader.Quote = FindQuote(firstLine);
        //for 1st 5 lines
        for (var i = 0; i < 5; i++) {
          s = sr.ReadLine();
          //EOF
          if (s == null) break;
          //No null character
          if (s.Contains('\0')) throw new ImportNullCharException(Global.GetString(typeof (ImportWizard), "Null character found in the file to import."));
          // When a preamble was skipped, the first line read after it replaces firstLine as the
          // reference row for counting columns.
          if (i == 0 && cnt > 1)  //update 1st line for Add-inds logs
            firstLine = s;
          //Find Quote
          var quote = FindQuote(s);
          if (quote != '\0') reader.Quote = quote;
          //Find Delimiter
          foreach (var delimiter in possibleDelimiter) {
            if (s.IndexOf(delimiter) != -1) {
              var cols = s.Split(delimiter);
              //Equal number of columns
              if (cols.Length == firstLine.Split(delimiter).Length) {
                reader.Delimiter = delimiter;
                if (reader.Quote == '\0') break;
                //No column is single quoted
                foreach (var col in cols) {
                  var index = col.IndexOf(reader.Quote);
                  if (index == 0 && col.LastIndexOf(reader.Quote) == col.Length - 1) {
                    reader.Delimiter = delimiter;
                    break;
                  }
                }
                break;
              }
            }
          }
        }


        //Check whether validated
        if (TestReader(newImport) == null) return true;
      } catch (ImportNullCharException e) {
        // The null-character error is rethrown so the caller sees it. Any other failure just means
        // detection did not work and yields false.
        throw e;
      } catch (Exception) {
        return false;
      } finally {
        sr.Close();
      }
      return false;
    }

    private void LoadData(ImportData newImport) {
      if (newImport == null) return;

      // The grid is cleared only when a different import object arrives.
      // InternalRefreshMultiSourceGrid does nothing while the grid still has a DataSource, so the
      // same import keeps its current preview.
      if (ReferenceEquals(_currentImport, newImport) == false) {
        gridPreviewMulti.DataSource = null;
      }
      _currentImport = newImport;

      InternalRefreshMultiSourceGrid();
    }

    private void InternalRefreshMultiSourceGrid() {
      if (gridPreviewMulti.DataSource != null) return;
      //Initial the column info according to the checked sources.
      /* Initialize the list that allows the user to select the source or pane id 
       * they're interested in or null as the source name if unsupported reader.  
       * If supported we'll also set the current SourceName and SourceIndex but will 
       * not update the column state in the ReaderMonitored data set.  In general we 
       * will allow the user to store column State independently of the SelectedSource 
       * in the readers, but in certain cases with Excel we're going to assume the 
       * user is updating the SelectedSource and will overwrite the ColumnState, 
       * DataTypes and Constraints of the readers.
       * 
       * This happens when we load the grid with new data and when the clbSourceNames
       * is assigned a freshly generated List of SourceNames.  Those events are figured
       * out by knowing we're loading up multiple SourceNames back up to the grid AND 
       * know that the grid does NOT have a datasource... meaning the column data needs
       * to be updated to reflect the source/pane selected for import.
       */
      var reader = (_currentImport == null) ? null : _currentImport.Reader as ReaderExcel;
      // The sheet list is built only when it has no DataSource. The Add File handler and a new
      // file both set it to null, so sheet selection and header settings are set up once per file.
      if (reader != null && clbSourceNames.DataSource == null) {
        if (reader.SourceCount == 0) {
          reader.ColumnNamesAreFirstRow = _formatSettings.HeaderRow;
        }
        clbSourceNames.DataSource = reader.GetSourceNames();
        var sourceNames = (List<string>)clbSourceNames.DataSource;
        var inited = false;
        // initialize source if we have lastExportedSourceName in enabled list
        var lastExportedSourceName = reader.GetEnabledSources();
        // GetEnabledSources returns sheet names separated by tabs. Every name that is still
        // present gets checked, and the last one found becomes the selection.
        foreach (var stemp in lastExportedSourceName.Split('\t')) {
          var index = sourceNames.IndexOf(stemp);
          if (index != -1) {
            inited = true;
            clbSourceNames.SelectedIndex = index;
            clbSourceNames.SetItemChecked(index, true);
          }
        }

        if (!inited) {
          // If no earlier sheet matches, the first sheet is checked. This assumes the reader
          // returned at least one sheet name.
          clbSourceNames.SetItemChecked(0, true);
        }

        var name = reader.SourceName = (string)clbSourceNames.SelectedValue;
        if (!string.IsNullOrEmpty(name)) {
          var dset = reader.GetSourceOffset(name);
          reader.ColumnNamesAreFirstRow = dset.FirstRowContainsHeaders;
          reader.FirstDataRow = dset.FirstRowContainsHeaders ? 2 : 1;

          //read the sheetSchema first before set SourceName;
          var tmp = reader.NormalizedColumns;
          reader.SourceName = name;
        }
      }

      if (gridPreviewMulti.DataSource == null) {
        gridViewMulti.Columns.Clear();

        //generate the preview table from reader 
        //will trigger reading again if the size of da.Rows < NumRowsPreview
        gridPreviewMulti.DataSource = _currentImport.GetPreviewTable(250);

        gridViewMulti.BestFitColumns();

        // The sheet is saved as enabled only while its item is checked. The third argument records
        // whether its preview produced any rows.
        var i = clbSourceNames.SelectedIndex;
        if (i != -1 && clbSourceNames.GetItemCheckState(i).Equals(CheckState.Checked)) {
          var enableState = gridPreviewMulti.DefaultView.RowCount > 0;
          reader.EnableSource((string)clbSourceNames.SelectedValue, true, enableState);
        }
      }
    }

    #region Button Click Event

    private void simpleButtonAddFile_Click(object sender, EventArgs e) {
      using (var dlg = new OpenFileDialog()) {
        dlg.Filter = GetOpenFileFilter();
        if (dlg.ShowDialog() == DialogResult.OK) {
          var newImport = new ImportData { FileInfo = new FileInfo(dlg.FileName) };

          txtFileName.Text = Path.GetFileName(dlg.FileName);
          // The handler is detached while the sheet list is reset, so clearing the DataSource does
          // not run a refresh against the old reader.
          clbSourceNames.SelectedIndexChanged -= clbSourceNames_SelectedIndexChanged;
          clbSourceNames.DataSource = null;
          clbSourceNames.SelectedIndexChanged += clbSourceNames_SelectedIndexChanged;
          gridPreviewMulti.DataSource = null;

          // Only one import source is kept. ImportData and StatusObjects always reflect the file
          // chosen last.
          _importObjects.Clear();
          _importObjects.Add(newImport);
          UpdateFormatForKnownExtension(dlg.FileName);

          if (TryInitializeReader(newImport)) {
            hasErrors = false;
            LoadData(newImport);
          } else {
            hasErrors = true;
          }
        }
      }
    }

    #endregion

    #region Excel Source Name Check Box list

    private void clbSourceNames_SelectedIndexChanged(object sender, EventArgs e) {
      if (Global.InDesignMode) return;
      var reader = (_currentImport == null) ? null : _currentImport.Reader as ReaderExcel;
      if (reader != null) {
        // Choosing a sheet unchecks the others, so only the selected sheet stays checked. The
        // preview is then rebuilt for it.
        clbSourceNames.UnCheckAll();
        if (clbSourceNames.SelectedIndex != -1) {
          clbSourceNames.SetItemChecked(clbSourceNames.SelectedIndex, true);
          reader.SourceName = clbSourceNames.SelectedItem.ToString();
        }

        gridPreviewMulti.DataSource = null;
        InternalRefreshMultiSourceGrid();
      }
    }

    private void clbSourceNames_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e) {
      if (Global.InDesignMode) return;
      var reader = (_currentImport == null) ? null : _currentImport.Reader as ReaderExcel;
      if (reader != null && e.Index != -1) {
        // enableState comes from the grid currently shown, which may still hold the previous
        // sheet's preview.
        var enableState = gridPreviewMulti.DefaultView.RowCount > 0;
        //allows saving the enabledstate of a source.
        var sourceName = clbSourceNames.GetItem(e.Index).ToString();
        reader.EnableSource(sourceName, e.State == CheckState.Checked, enableState);
      }
    }
    #endregion

    #region Others Event

    private void txtFileName_EditValueChanged(object sender, EventArgs e) {
      ValidateInput();
    }

    #endregion
  }
}
