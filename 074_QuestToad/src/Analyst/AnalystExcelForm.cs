/*
 * Shows a query result as an Excel workbook inside an embedded Office viewer control. If the
 * installed Excel interop major version is outside 0 through 12, it instead hands the result to a
 * one-click Excel export. The static AddCommandResult and AddSourceItem entry points choose
 * between these paths. On the viewer path they create the form, add it to the main window, and
 * then call the matching Internal method, which writes a timestamped .xlsx into the project
 * directory and opens it in the viewer. From then on, FileName is read back from the viewer, and
 * it is the shared state that the save, e-mail, network-share, FTP and Project Manager actions
 * start from. Viewer events refresh the control on resize, set license values when it is ready,
 * and prompt to save before a dirty document closes.
 */
namespace Quest.Toad.Analyst
{
   using System;
   using System.IO;
   using System.Web.Mail;
   using System.Windows.Forms;
   using Quest.Toad.Db;
   using Quest.Toad.Gui.Confirmations;
   using Quest.Toad.Gui.Dialogs;
   using Quest.Toad.ImportExport;
   using Quest.Toad.ProjectManager;
   using Quest.Toad.Settings;
   using Quest.Toad.SupportBundle;
   using Quest.Toad.Gui;
   using Quest.Toad.Util;
   using WebBrowser;

   /// <summary>
   /// View excel spreadhseet form for Analyst report etc.
   /// </summary>
   public sealed class AnalystExcelForm : ActionDocument
   {
      /// <summary>
      /// Adds the command result.
      /// </summary>
      /// <param name="result">The result.</param>
      public static void AddCommandResult(CommandResult result, DocumentForm form)
      {
         // Reads the installed Excel interop version. Only a major number from 0 through 12 takes
         // the embedded-viewer path; for example, major 14 or a negative major goes to the export
         // in the else branch.
         Version excelVersion = ImportExport.ExcelExportUserControl.ExcelPiaVersionInstalled();
         if (excelVersion.Major <= 12 && excelVersion.Major >= 0)
         {
            AnalystExcelForm newForm = new AnalystExcelForm();
            // The form stays hidden while it is registered and the workbook is generated.
            // AddCommandResultInternal makes it visible in its finally block, whether or not the
            // export succeeded.
            newForm.Visible = false;
            newForm.Connection = result.Connection;
            // The form is added to the main window before it is filled, so a failed export still
            // leaves an open, empty spreadsheet document behind the warning message.
            Global.MainForm.AddDocument(newForm);
            newForm.AddCommandResultInternal(result, form);
         }
         else
         {
            // Outside the accepted version range, no form is created and the result is exported
            // directly.
            Quest.Toad.ImportExport.OneClickActions.ExportToExcelInstance(null, result);
         }
      }

      /// <summary>
      /// Returns false, so this document never presents itself as the current connection's
      /// document, even though Connection is set when it is created.
      /// </summary>
      public override bool CurrentConnectionDocument
      {
         get { return false; }
      }

      /// <summary>
      /// Adds the source item.
      /// </summary>
      /// <param name="sourceItem">The source item.</param>
      public static void AddSourceItem(SourceItem sourceItem, DocumentForm form)
      {
         Version excelVersion = ImportExport.ExcelExportUserControl.ExcelPiaVersionInstalled();
         // Uses the same version gate as AddCommandResult. Unlike that path, the form is not
         // hidden before AddDocument, and AddSourceItemInternal never changes Visible.
         if (excelVersion.Major <= 12 && excelVersion.Major >= 0)
         {
            AnalystExcelForm newForm = new AnalystExcelForm();
            // The connection comes from the source item's command result, so
            // sourceItem.CommandResult must be non-null here.
            newForm.Connection = sourceItem.CommandResult.Connection;
            Global.MainForm.AddDocument(newForm);
            newForm.AddSourceItemInternal(sourceItem, form);
         }
         else
         {
            Quest.Toad.ImportExport.OneClickActions.ExportToExcelInstance(null, sourceItem);
         }
      }

      /// <summary>
      /// Save spreadsheet document to the Project Manager for use in later Dyanamic Data Automation reports
      /// </summary>
      public void SaveToProjectManager()
      {
         string fileName = string.Empty;
         

         // Only a document without a file name prompts for a target. A document the viewer already
         // reports as backed by a file goes straight to registration.
         if (string.IsNullOrEmpty(this.FileName))
         {
            using(SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
               saveFileDialog.Title = Global.GetString(typeof(AnalystExcelForm), "Enter name of file to be added to Project Manager");
               saveFileDialog.InitialDirectory = Global.Settings.FileOpenDirectory;
               // The filter comes from the file associations registered for this class. If none is
               // registered, it falls back to the Excel filter set in the constructor.
               saveFileDialog.Filter = FileAssociations.DialogFilterForClass(this.GetType().FullName);
               if((saveFileDialog.Filter == null) || (saveFileDialog.Filter.Length == 0))
                  saveFileDialog.Filter = this.FilterForSave;
               DialogResult _result = saveFileDialog.ShowDialog();
               if(_result == DialogResult.OK)
                  fileName = saveFileDialog.FileName;

               if(!string.IsNullOrEmpty(fileName))
               {
                  // DoFileSave saves through the viewer and does not use its argument. Assigning
                  // FileName afterwards runs the setter, which checks the path for '#' and for its
                  // extension and then opens the file in the viewer.
                  DoFileSave(fileName);
                  FileName = fileName;
               }
            }
         } 

         // FileName is read again from the viewer here, so the file is registered only if the
         // viewer now reports a document path.
         if (!string.IsNullOrEmpty(this.FileName))
         {
            // Adds the file to the Project Manager under the "Reports" group.
            ProjectManagerControl.Add(this.FileName, "Reports");
         }
         
      }

      /// <summary>
      /// Sends the spreadsheet document by e-mail.
      /// </summary>
      public void SendExcelReportToEmail()
      {
         // Only a document that exists on disk is sent. A never-saved spreadsheet is skipped
         // without a message.
         if (!string.IsNullOrEmpty(this.FileName) && File.Exists(this.FileName))
         {
            // Only the attachment is filled in. Sender, recipient, subject and body are empty
            // strings, and SendMail skips the sender and recipient steps when they are empty.
            SendMail(Global.MainForm, string.Empty, string.Empty, this.FileName, string.Empty, string.Empty);
         }

      }

      /// <summary>
      /// Save file to the Network Share.
      /// </summary>
      public void ShareExcelReportToNetwork()
      {
         // A document without a file name does nothing here.
         if (!string.IsNullOrEmpty(this.FileName))
         {
            // Yes/No confirmation that shows the currently configured share root and asks whether
            // to change it before copying.
            var dialogResult = Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(Quest.Toad.Gui.Confirmations.Confirmations.NetworkSharePath, 
               Quest.Toad.Gui.Confirmations.ConfirmationButtons.YesNo, 
               Global.GetString(typeof(AnalystExcelForm), "Network Share Path"), 
               Global.GetString(typeof(AnalystExcelForm), "The default Network Share Path is configured to: ") +
               Global.GetString(typeof(AnalystExcelForm), Global.Settings.NetworkShareRoot) +
               Global.GetString(typeof(AnalystExcelForm), ".\r\n" +
               "Do you want to change the default Network Share folder?\r\n"));

            if (dialogResult == DialogResult.Yes)
            {
               // Select the directory from the network share folder
               using (FolderBrowserDialog explorer = new FolderBrowserDialog())
               {
                  explorer.Description = Global.GetString(typeof(AnalystExcelForm), "Select Network Share Root Folder");

                  // The folder browser starts at the current root.
                  explorer.SelectedPath = Global.Settings.NetworkShareRoot;

                  if (explorer.ShowDialog(Global.MainForm) == DialogResult.OK)
                  {
                     var selectedPath = explorer.SelectedPath;

                     // The chosen folder is stored in settings only if it exists; otherwise the
                     // previous root stays in effect.
                     if (Directory.Exists(selectedPath))
                     {
                        Global.Settings.NetworkShareRoot = selectedPath;
                     }
                  }
               }
            }

            // Copy file selected to network share folder configured in the management settings                     
            string fileName = System.IO.Path.GetFileName(this.FileName);
            // Prompts for the target name, prefilled with the document's short name and forced to
            // .xls. A null or empty answer stays null or empty and stops the copy.
            fileName = GetFileName(fileName);
            if (!string.IsNullOrEmpty(fileName))
            {
               string newShareFile = Path.Combine(Global.Settings.NetworkShareRoot, fileName);

               // The stored root is checked for existence before copying. If the directory is
               // missing, an error message replaces the copy.
               if (Directory.Exists(Global.Settings.NetworkShareRoot))
               {
                  // CopyFile returns the full path actually written, or null when the user gave up
                  // choosing a name; in that case no success message is shown.
                  newShareFile = this.CopyFile(this.FileName, newShareFile);

                  if (newShareFile != null)
                     Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(Global.GetString(typeof(AnalystExcelForm), "{0} copied successfully", Path.Combine(Global.Settings.NetworkShareRoot, newShareFile)));
               }
               else
               {
                  Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(Global.GetString(typeof(AnalystExcelForm), "{0} directory not found", Global.Settings.NetworkShareRoot));
               }
            }
         }
      }

      /// <summary>
      /// Offers a Save As dialog to save the document with another name.
      /// </summary>
      public void SaveAsExcelReport()
      {
          this.DoFileSaveAs(this.FileName);
      }

      /// <summary>
      /// Saves the file to an FTP site.
      /// </summary>
      public void SendToFTP()
      {
          if (this.axOfficeViewer1.IsOpened)
          {
              using (SelectConnection selectConnection = new SelectConnection())
              {
                  if (selectConnection.ShowDialog() == DialogResult.OK)
                  {
                      FTPHub.OpenFTPDocument(selectConnection.ConnectionXML, this.FileName);
                  }
              }
          }
      }

      /// <summary>
      /// Copies fileName to newShareFile and resolves name clashes by asking the user, returning
      /// the path written or null on cancel. Example: if root\Sales.xls exists and the user answers
      /// No and then enters "Q1", the call recurses with root\Q1.xls. If that also exists, the
      /// question is asked again.
      /// </summary>
      private string CopyFile(string fileName, string newShareFile)
      {
         if (File.Exists(newShareFile))
         {
            var newShareShortFile = System.IO.Path.GetFileName(fileName);
            
            // Overwrite existing file
            if (Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(ConfirmationButtons.YesNo, Global.GetString(typeof(AnalystExcelForm), "File Exists"), Global.GetString(typeof(AnalystExcelForm), "File {0} exists, do you want to overwrite?", newShareFile))
               == DialogResult.Yes)
            {
               // The overwrite flag is required here because the target is known to exist.
               File.Copy(fileName, newShareFile, true);
               return newShareFile;
            }
            else // Enter new name
            {
               // The replacement-name prompt defaults to a localized "Untitled", and GetFileName
               // forces the .xls extension.
               newShareShortFile = GetFileName(Global.GetString(typeof(AnalystExcelForm), "Untitled"));
               if (string.IsNullOrEmpty(newShareShortFile))
               {
                  return null;
               }
               // Recursing re-runs the existence check for the new name. Each clash asks again
               // until a free name is found, an overwrite is accepted, or an empty answer ends the
               // process with null.
               return this.CopyFile(fileName, Path.Combine(Global.Settings.NetworkShareRoot, Path.ChangeExtension(newShareShortFile, ".xls")));
            }

         }

         // This copy does not overwrite; it is reached only when the target did not exist.
         File.Copy(fileName, newShareFile);
         // This plain copy does not overwrite; it runs only when the target did not exist.
         return newShareFile;
      }

      /// <summary>
      /// Shows a single-line input dialog prefilled with fileName and returns the answer with its
      /// extension replaced by .xls. For example, "Report.xlsx" becomes "Report.xls" and "Q1"
      /// becomes "Q1.xls"; null or empty input comes back unchanged.
      /// </summary>
      private static string GetFileName(string fileName)
      {         
         string result = LineInputForm.Show(
             Global.GetString(typeof(AnalystExcelForm), "Enter Name"),
             Global.GetString(typeof(AnalystExcelForm), "Enter name of file to save."),
             fileName);
         // Ensure extension xls for spreadsheets
         return Path.ChangeExtension(result, ".xls");
         
      }


      /// <summary>
      /// Gets the last connection mediator.
      /// </summary>
      /// <value>The last connection mediator.</value>
      public IConnectMediator LastConnectionMediator
      {
         // Set from the command result's connection options when the form is filled by one of the
         // Internal methods.
         get { return this.lastConnectionMediator; }
      }

      /// <summary>
      /// Gets or sets the last script file name.
      /// </summary>
      /// <value>The last script file name.</value>
      public string LastScriptFileName
      {
         get { return this.lastScriptFileName; }
         set { this.lastScriptFileName = value; }
      }

      /// <summary>
      /// Gets the last source document.
      /// </summary>
      /// <value>The last source document.</value>
      public DocumentForm LastDocumentForm
      {
         get { return this.lastDocumentForm; }
      }

      private void AddCommandResultInternal(CommandResult result, DocumentForm form)
      {
         // The three "last" values are recorded before the export, so the Last... properties
         // describe the source even if the export below fails.
         this.lastConnectionMediator = result.Connection.ConnectOptions;
         this.lastScriptFileName = result.FileName;
         this.lastDocumentForm = form;
         string projectDirectory = AnalystSettings.Instance.ProjectManagerDirectory;
         // Falls back to the application data directory when no Project Manager directory is
         // configured.
         if (string.IsNullOrEmpty(projectDirectory))
         {
            projectDirectory = Global.ApplicationDataDirectory;
         }

         // Builds "ExcelFile_" plus the sortable "s" timestamp (yyyy-MM-ddTHH:mm:ss) and appends
         // .xlsx. That timestamp contains no dot, so ChangeExtension only appends. For example, a
         // time part of T14:05:09 becomes T140509.xlsx after the stripping below.
         string fileName = Path.ChangeExtension(Global.GetString(typeof(AnalystExcelForm), "ExcelFile_{0}", DateTime.Now.ToString("s")), "xlsx");
         // Removes every character the platform forbids in file names. The extension survives
         // because '.' is allowed.
         foreach (char invalidFileNameChar in Path.GetInvalidFileNameChars())
         {
            fileName = fileName.Replace(invalidFileNameChar.ToString(), "");
         }

         // Colons are removed explicitly as well, so the time part never contains them, whatever
         // the invalid-character list holds.
         fileName = fileName.Replace(":", "");
         // filePathName holds the full path of the workbook generated for this form.
         this.filePathName = Path.Combine(projectDirectory, fileName);

         try
         {
            // Layout of the viewer panel is suspended during export and open, and resumed in
            // finally on every path.
            this.offiviewerPanel.SuspendLayout();

            // The command result is wrapped in a new SourceItem so this export uses the same call
            // as the source-item path.
            OneClickActions.ExportToExcelFile(this, this.filePathName, new SourceItem(result));
            
            DebugLogging.Debug("ANALYSTEXCEL", "Open office viewer");
            // Opens the generated file in the embedded viewer. An exception from either the export
            // or the open ends up in the catch below.
            this.axOfficeViewer1.Open(this.filePathName);
         }
         catch(Exception ex)
         {
            DebugLogging.Debug("ANALYSTEXCEL", "There has been an error by the axOfficeViewer");
            DebugLogging.Debug("ANALYSTEXCEL", ex.Message);
            // Shows the inner exception's message if there is one, otherwise the exception's own
            // message, inside a warning that asks the user to confirm Excel is installed.
            ConfirmationForm.Show(ConfirmationButtons.OK,
                                  System.Drawing.SystemIcons.Warning,
                                  Global.GetString(typeof(AnalystExcelForm), "Error opening report"),
                                  Global.GetString(typeof(AnalystExcelForm), " {0} Please confirm Microsoft Excel has been installed on this system.", (ex.InnerException ?? ex).Message));
         }
         finally
         {
            // Makes the form hidden by AddCommandResult visible, even after a failure.
            Visible = true;
            this.offiviewerPanel.ResumeLayout();
         }
      }

      /// <summary>
      /// Follows the same steps as AddCommandResultInternal but exports the given item as is.
      /// item.CommandResult and its Connection must be non-null.
      /// </summary>
      private void AddSourceItemInternal(SourceItem item, DocumentForm form)
      {
         CommandResult result = item.CommandResult;
         this.lastConnectionMediator = result.Connection.ConnectOptions;
         this.lastScriptFileName = result.FileName;
         this.lastDocumentForm = form;
         string projectDirectory = AnalystSettings.Instance.ProjectManagerDirectory;
         if (string.IsNullOrEmpty(projectDirectory))
         {
            projectDirectory = Global.ApplicationDataDirectory;
         }

         string fileName = Path.ChangeExtension(Global.GetString(typeof(AnalystExcelForm), "ExcelFile_{0}", DateTime.Now.ToString("s")), "xlsx");
         foreach (char invalidFileNameChar in Path.GetInvalidFileNameChars())
         {
            fileName = fileName.Replace(invalidFileNameChar.ToString(), "");
         }

         fileName = fileName.Replace(":", "");
         this.filePathName = Path.Combine(projectDirectory, fileName);

         try
         {
            this.offiviewerPanel.SuspendLayout();            
            OneClickActions.ExportToExcelFile(this, this.filePathName, item);
            
            DebugLogging.Debug("ANALYSTEXCEL", "Open office viewer");
            this.axOfficeViewer1.Open(this.filePathName);
         }
         catch (Exception ex)
         {
            DebugLogging.Debug("ANALYSTEXCEL", "There has been an error by the axOfficeViewer");
            DebugLogging.Debug("ANALYSTEXCEL", ex.Message);
            ConfirmationForm.Show(ConfirmationButtons.OK,
                                  System.Drawing.SystemIcons.Warning,
                                  Global.GetString(typeof(AnalystExcelForm), "Error opening report"),
                                  Global.GetString(typeof(AnalystExcelForm), " {0} Please confirm Microsoft Excel has been installed on this system.", (ex.InnerException ?? ex).Message));
         }
         finally
         {            
            // Only layout is resumed here; visibility stays as AddSourceItem left it.
            this.offiviewerPanel.ResumeLayout();
         }
      }

      /// <summary>
      /// Blocks until the file can be opened for exclusive write access. Every IOException causes a
      /// retry after pumping the message queue, so the UI keeps responding while it waits. The
      /// handle is closed and disposed as soon as it has been acquired.
      /// </summary>
      private static void WaitForFile(string fileName)
      {
         bool ready = false;
         FileStream testFile = null;
         while (!ready)
         {
            try
            {
               testFile = File.Open(fileName, FileMode.Open, FileAccess.Write, FileShare.None);
               ready = true;
            }
            catch (IOException)
            {
               Application.DoEvents();
            }
         }

         testFile.Close();
         testFile.Dispose();
         testFile = null;
      }

      /// <summary>
      /// Returns false for every connection, so this form never claims a connection.
      /// </summary>
      public override bool CanHandle(IConnection connection)
      {
         return false;
      }

      /// <summary>
      /// Opening a file only assigns FileName; the setter performs the checks and loads the file
      /// into the viewer.
      /// </summary>
      public override void DoFileOpen(string file)
      {
         this.FileName = file;
      }

      public override void DoRefresh()
      {
          this.axOfficeViewer1.Refresh();
      }

      /// <summary>
      /// Saving is always reported as available, while the setter still forwards to the base class.
      /// </summary>
      public override bool CanSaveFile
      {
         get { return true; }
         set { base.CanSaveFile = value; }
      }

      public override bool CanCut
      {
         get { return false; }
      }

      public override bool CanCopy
      {
         get { return false; }
      }

      public override bool CanPaste
      {
         get { return false; }
      }

      /// <summary>
      /// Leaves print preview before printing through the viewer. Nothing happens when no document
      /// is open.
      /// </summary>
      public override void DoPrint(bool prompt)
      {
         if (this.axOfficeViewer1.IsOpened)
         {
            this.axOfficeViewer1.PrintPreviewExit();
            this.axOfficeViewer1.PrintOut();
         }
      }

      public override void DoPrintPreview()
      {
         if (this.axOfficeViewer1.IsOpened)
         {
            this.axOfficeViewer1.PrintPreview();
         }
      }

      /// <summary>
      /// Saves the open document in place through the viewer; the file argument is not used as a
      /// target.
      /// </summary>
      public override void DoFileSave(string file)
      {
         if (this.axOfficeViewer1.IsOpened)
         {
            this.axOfficeViewer1.Save();
         }
      }

      /// <summary>
      /// Shows the viewer's own Save As dialog instead of saving to the file argument.
      /// </summary>
      public override void DoFileSaveAs(string file)
      {
         if (this.axOfficeViewer1.IsOpened)
         {
            this.axOfficeViewer1.ShowDialog(OfficeViewer.ShowDialogType.msoDialogSaveAs);
         }
      }

      /// <summary>
      /// Returns null because printing goes through the viewer's PrintOut in DoPrint.
      /// </summary>
      public override System.Drawing.Printing.PrintDocument GetPrintDocument()
      {
         return null;
      }

      public override void DoFind()
      {
         
      }

      /// <summary>
      /// Find, cut, copy and paste do nothing here, which matches CanCut, CanCopy and CanPaste
      /// returning false.
      /// </summary>
      public override void DoCut()
      {
          
      }

      public override void DoCopy()
      {
         
      }

      public override void DoPaste()
      {
         
      }

      /// <summary>
      /// The getter reads the viewer's DocumentFullName, so the name reflects what the viewer has
      /// loaded rather than a stored field. The setter rejects paths containing '#', accepts only
      /// .xls, .xlsx and .xlsm, and loads accepted files into the viewer.
      /// </summary>
      public override string FileName
      {
         get
         {
            return this.axOfficeViewer1.DocumentFullName;
         }

         set
         {
            // A '#' anywhere in the path shows a message and leaves both the viewer and
            // CanSaveFileAs unchanged.
            if ( ! string.IsNullOrEmpty( value ) && value.Contains( "#" ) )
            {
               Quest.Toad.Gui.Confirmations.ConfirmationForm.Show( Global.GetString( typeof( AnalystExcelForm ), "Cannot Open Excel File" ),
                   Global.GetString( typeof( AnalystExcelForm ), "The file path contains the \"#\" character, which prevents the file from being opened. "
                       + "Please move the file or rename the folder and try again." ) );
            }
            else
            {
                // Save As is enabled for any path without '#', before the extension is checked.
                this.CanSaveFileAs = true;
                string ext = Path.GetExtension(value);
                // The comparison is exact and case-sensitive, so "Book.XLSX" takes the
                // unsupported-file branch. A null or empty value has no extension and ends there
                // too.
                if (ext == ".xls" || ext == ".xlsx" || ext == ".xlsm")
                {
               try
               {
                  // Open failures are shown to the user instead of being thrown to the caller.
                  this.axOfficeViewer1.Open(value);
               }
               catch (Exception ex)
               {
                  ConfirmationForm.Show(ConfirmationButtons.OK,
                                                     System.Drawing.SystemIcons.Warning,
                                                     Global.GetString(typeof(AnalystExcelForm), "Error opening file"),
                                                     Global.GetString(typeof(AnalystExcelForm), " {0} Please confirm Microsoft Excel has been installed on this system.", (ex.InnerException ?? ex).Message));
               }
            }
            else
            {
                    Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(Global.GetString(typeof(AnalystExcelForm), "Cannot Open Excel File"),
                        Global.GetString(typeof(AnalystExcelForm), "Only Excel files with a .xls or .xlsx extension are supported."));
         }
         }
         }
      }

      /// <summary>
      /// Sends the mail.
      /// </summary>
      /// <param name="owner">The owner.</param>
      /// <param name="sender">The sender.</param>
      /// <param name="recipient">The recipient.</param>
      /// <param name="attachment">The attachment.</param>
      /// <param name="subject">The subject.</param>
      /// <param name="text">The text.</param>
      private void SendMail(Form owner, string sender, string recipient, string attachment, string subject, string text)
      {
         // The localized format has one placeholder, which both catch blocks fill with the
         // exception message.
         string format = Global.GetString(typeof(AnalystExcelForm), "An error occured when sending email with error message {0}.");
         try
         {
            // The parent handle stays IntPtr.Zero when there is no owner.
            IntPtr parentHandle = IntPtr.Zero;
            if (owner != null)
            {
               // The owner is disabled while MAPI dialogs may be shown; finally re-enables it on
               // every exit path.
               owner.Enabled = false;
               parentHandle = owner.Handle;
            }
            
            // The Mapi instance is created on first use and kept in the field for later calls.
            if (mapi == null)
            {
               mapi = new Quest.Toad.EMail.Mapi();
            }

            // If logon fails, the method returns without sending and without showing an error.
            if (mapi.Logon(parentHandle))
            {
               if (!string.IsNullOrEmpty(sender))
               {
                  mapi.SetSender(string.Empty, sender);
               }

               // add recipients
               if (recipient.Length > 0)
               {
                  // recipient and attachment must be non-null because .Length is read directly;
                  // empty strings skip the step.
                  mapi.AddRecip(recipient, null, false);
               }

               // add attachments
               if (attachment.Length > 0)
               {
                  mapi.Attach(attachment);
               }

               // Send mail
               if (!mapi.Send(subject, text) && mapi.ErrorValue != Quest.Toad.EMail.Mapi.ReturnValue.MAPI_USER_ABORT)
               {
                  // A failed send becomes an exception unless the user aborted, which counts as a
                  // normal end. The generic catch below reports the exception.
                  throw new Exception(mapi.Error);
               }

               // Reset runs only after a send attempt that did not throw.
               mapi.Reset();
            }
         }
         catch (Quest.Toad.EMail.MapiException exm)
         {
            DialogResult result = DialogResult.Yes;
            // Shows the MAPI error in a warning. If the dialog returns Yes, the owner is
            // re-enabled and the attachment's folder opens in a browser window.
            result = ConfirmationForm.Show(ConfirmationButtons.OK, System.Drawing.SystemIcons.Warning, Global.GetString(typeof(AnalystExcelForm), "Error sending spreadsheet"), Global.GetString(typeof(AnalystExcelForm), string.Format(format, exm.Message, recipient)));
            if (result == DialogResult.Yes)
            {
               if (owner != null)
               {
                  owner.Enabled = true;
               }

               BrowserForm.OpenNewBrowser(System.IO.Path.GetDirectoryName(attachment));
            }
            
         }
         catch (Exception ex)
         {
            DialogResult result = DialogResult.Yes;
            // Handles any other failure, including the exception thrown above after a failed send,
            // in the same way.
            result = ConfirmationForm.Show(ConfirmationButtons.OK, System.Drawing.SystemIcons.Warning, Global.GetString(typeof(AnalystExcelForm), "Error sending spreadsheet"), Global.GetString(typeof(AnalystExcelForm), string.Format(format, ex.Message, recipient)));
            if (result == DialogResult.Yes)
            {
               if (owner != null)
               {
                  owner.Enabled = true;
               }

               BrowserForm.OpenNewBrowser(System.IO.Path.GetDirectoryName(attachment));
            }
            
         }
         finally
         {
            if (owner != null)
            {
               owner.Enabled = true;
            }
         }
      }

      /// <summary>
      /// Handles the OnDocumentClosed event of the axOfficeViewer1 control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void axOfficeViewer1_OnDocumentClosed(object sender, EventArgs e)
      {
         // Closes the viewer's document only if it is still open.
         if(this.axOfficeViewer1.IsOpened)
         {
            this.axOfficeViewer1.Close();
         }
      }

      /// <summary>
      /// Handles the Closing event of the AnalystExcelForm control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
      private void AnalystExcelForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
      {
         // Reads AxHost's non-public oleSite field by reflection and suppresses its finalizer when
         // the form closes. This depends on a field with that exact name existing in the Windows
         // Forms version in use.
         if (this.axOfficeViewer1 != null)
         {
            System.Reflection.FieldInfo pi = typeof(System.Windows.Forms.AxHost).GetField("oleSite", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            object obj = pi.GetValue(this.axOfficeViewer1);
            System.GC.SuppressFinalize(obj);
         }
      }

      /// <summary>
      /// Handles the Resize event of the axOfficeViewer1 control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void axOfficeViewer1_Resize(object sender, EventArgs e)
      {
          // Redraws the viewer after each resize.
          this.axOfficeViewer1.Refresh();
      }

      /// <summary>
      /// Handles the BeforeDocumentClosed event of the axOfficeViewer1 control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="AxOfficeViewer._DOfficeViewerEvents_BeforeDocumentClosedEvent"/> instance containing the event data.</param>
      private void axOfficeViewer1_BeforeDocumentClosed(object sender, AxOfficeViewer._DOfficeViewerEvents_BeforeDocumentClosedEvent e)
      {         
         // The save question is asked only while the open document has unsaved changes.
         if (this.axOfficeViewer1.IsOpened)
         {
            // IsDirty is re-checked after each answer. Yes opens Save As, and the question repeats
            // if the document is still dirty afterwards. No returns and lets it close unsaved. Any
            // other answer, such as Cancel, repeats the question.
            while (this.axOfficeViewer1.IsDirty)
            {
               string documentName = this.axOfficeViewer1.DocumentName;
               DialogResult result = DialogResult.Yes;

               result = ConfirmationForm.Show(ConfirmationButtons.YesNoCancel,
                   System.Drawing.SystemIcons.Warning,
                   Global.GetString(typeof(AnalystExcelForm), "Microsoft Excel"),
                   Global.GetString(typeof(AnalystExcelForm), "Do you want to save the changes you made to '{0}'?", documentName));

               if (result == DialogResult.Yes)
               {
                  this.axOfficeViewer1.ShowDialog(OfficeViewer.ShowDialogType.msoDialogSaveAs);
               }
               else if (result == DialogResult.No)
               {
                  return;
               }
            }            
         }
      }

      /// <summary>
      /// Handles the NotifyCtrlReady event of the axOfficeViewer1 control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void axOfficeViewer1_NotifyCtrlReady(object sender, EventArgs e)
      {
         // License values are assigned only once the control signals that it is ready.
         axOfficeViewer1.LicenseName = "EXAMPLE LICENSEE";
         axOfficeViewer1.LicenseKey = "YOUR-LICENSE-KEY";
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false. </param>
      protected override void Dispose(bool disposing)
      {
         // Designer components are disposed only on an explicit Dispose call, not during
         // finalization.
         if (disposing && (this.components != null))
         {
            this.components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalystExcelForm));
          this.offiviewerPanel = new System.Windows.Forms.Panel();
          this.axOfficeViewer1 = new AxOfficeViewer.AxOfficeViewer();
          this.offiviewerPanel.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.axOfficeViewer1)).BeginInit();
          this.SuspendLayout();
          //
          // offiviewerPanel
          //
          this.offiviewerPanel.Controls.Add(this.axOfficeViewer1);
          resources.ApplyResources(this.offiviewerPanel, "offiviewerPanel");
          this.helpTopicProvider.SetHelpFile(this.offiviewerPanel, "");
          this.helpTopicProvider.SetHelpTopic(this.offiviewerPanel, "");
          this.offiviewerPanel.Name = "offiviewerPanel";
          //
          // axOfficeViewer1
          //
          resources.ApplyResources(this.axOfficeViewer1, "axOfficeViewer1");
          this.helpTopicProvider.SetHelpFile(this.axOfficeViewer1, "");
          this.helpTopicProvider.SetHelpTopic(this.axOfficeViewer1, "");
          this.axOfficeViewer1.Name = "axOfficeViewer1";
          this.axOfficeViewer1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axOfficeViewer1.OcxState")));
          this.axOfficeViewer1.NotifyCtrlReady += new System.EventHandler(this.axOfficeViewer1_NotifyCtrlReady);
          this.axOfficeViewer1.BeforeDocumentClosed += new AxOfficeViewer._DOfficeViewerEvents_BeforeDocumentClosedEventHandler(this.axOfficeViewer1_BeforeDocumentClosed);
          this.axOfficeViewer1.Resize += new System.EventHandler(this.axOfficeViewer1_Resize);
          this.axOfficeViewer1.OnDocumentClosed += new System.EventHandler(this.axOfficeViewer1_OnDocumentClosed);
          //
          // AnalystExcelForm
          //
          resources.ApplyResources(this, "$this");
          this.Controls.Add(this.offiviewerPanel);
          this.helpTopicProvider.SetHelpFile(this, "");
          this.helpTopicProvider.SetHelpTopic(this, "");
          this.Name = "AnalystExcelForm";
          this.offiviewerPanel.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this.axOfficeViewer1)).EndInit();
          this.ResumeLayout(false);

      }

      #endregion

      /// <summary>
      /// InitializeComponent must run first, because the following lines use axOfficeViewer1 and
      /// the base-class properties.
      /// </summary>
      public AnalystExcelForm()
      {
         InitializeComponent();
         // Places the form in the application document group with a localized "Spreadsheet"
         // caption.
         DocumentGroup = Gui.DocumentGroup.DocumentGroupEnum.ApplicationDocument;
         Caption = Global.GetString(typeof(AnalystExcelForm), "Spreadsheet");

         // Save As stays off until the FileName setter accepts a path.
         this.CanSaveFileAs = false;
         // SaveToProjectManager uses this filter when file associations provide none.
         this.FilterForSave = Global.GetString(typeof(AnalystExcelForm), "Microsoft Excel (*.xls; *.xlsx; *.xlsm)|*.xls;*.xlsx; *.xlsm");

         this.axOfficeViewer1.Caption = "   ";
      }

      #region Variables

      /// <summary>
      /// Name of last Command Result Script
      /// </summary>
      private string lastScriptFileName;

      /// <summary>
      /// The document passed to an entry point, exposed through LastDocumentForm.
      /// </summary>
      private DocumentForm lastDocumentForm;

      /// <summary>
      /// Connection options of the source result, exposed through LastConnectionMediator.
      /// </summary>
      private IConnectMediator lastConnectionMediator;

      /// <summary>
      /// Full Pathname of generated Excel Document
      /// </summary>
      private string filePathName;

      /// <summary>
      /// Created by SendMail on first use and reused for later sends.
      /// </summary>
      private Quest.Toad.EMail.Mapi mapi;

      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Panel that hosts the viewer; its layout is suspended around the export and open.
      /// </summary>
      private Panel offiviewerPanel;
      /// <summary>
      /// Embedded Office viewer that performs open, save, Save As, print and preview for this form.
      /// </summary>
      private AxOfficeViewer.AxOfficeViewer axOfficeViewer1;
      
      #endregion
   }
}
