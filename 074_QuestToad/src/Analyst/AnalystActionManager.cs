/*
 * Static entry points that menu and toolbar actions call to act on the main window's active
 * document. Most methods cast Global.MainForm.ActiveDocument to the form type they expect, forward
 * to one method on it, and do nothing when the cast yields null. The send-to-automation methods
 * find the bar item bound to the automation action and make sure the source document has a file
 * name. They then click that item in code and pass the source details to whichever document is
 * active afterwards, through IAnalystContext. Other methods route query results to a report, open
 * files into documents, open tutorials, and create documents for a named action once a connection
 * exists.
 */
#region Using Directives

using System;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;


using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;

using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.DecisionPointIntegration;
using Quest.Toad.Editor;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.ImportExport;
using Quest.Toad.Map;
using Quest.Toad.Settings;
using Quest.Toad.QueryBuilder;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Diagramming;
using Quest.Toad.VersionControl;
using Quest.Toad.WebBrowser;

#endregion

namespace Quest.Toad.Analyst
{
    /// <summary>
    /// Holds no fields, so every method reads and changes shared state only through Global and the
    /// main form, and acts on whatever document is active at the moment it is called.
    /// </summary>
    public static class AnalystActionManager
    {

        #region Document Selectors

        /// <summary>
        /// The four selectors differ only in the enum value: each records the group as current on
        /// the main form first, then asks the group monitor to open that group's form.
        /// </summary>
        public static void UnderstandDocumentGroup()
        {
            Global.MainForm.CurrentDocumentGroup = Gui.DocumentGroup.DocumentGroupEnum.UnderstandGroup;
            Gui.DocumentGroup.DocumentGroupMonitor.OpenFormForGroup(Gui.DocumentGroup.DocumentGroupEnum.UnderstandGroup);
        }

        public static void QueryDocumentGroup()
        {
            Global.MainForm.CurrentDocumentGroup = Gui.DocumentGroup.DocumentGroupEnum.QueryGroup;
            Gui.DocumentGroup.DocumentGroupMonitor.OpenFormForGroup(Gui.DocumentGroup.DocumentGroupEnum.QueryGroup);
        }

        public static void ReportDocumentGroup()
        {
            Global.MainForm.CurrentDocumentGroup = Gui.DocumentGroup.DocumentGroupEnum.ReportGroup;
            Gui.DocumentGroup.DocumentGroupMonitor.OpenFormForGroup(Gui.DocumentGroup.DocumentGroupEnum.ReportGroup);
        }

        public static void AutomateDocumentGroup()
        {
            Global.MainForm.CurrentDocumentGroup = Gui.DocumentGroup.DocumentGroupEnum.AutomateGroup;
            Gui.DocumentGroup.DocumentGroupMonitor.OpenFormForGroup(Gui.DocumentGroup.DocumentGroupEnum.AutomateGroup);
        }

        #endregion

        #region Diagram actions

        public static void DiagramSendToQueryBuilder()
        {
            // The `as` cast gives null both when no document is open and when the active one is
            // not a diagram, and either way the action does nothing.
            DiagramForm form = Global.MainForm.ActiveDocument as DiagramForm;

            if (form != null)
                form.ToQueryBuilder();
        }

        public static void DiagramSendToDataBrowser()
        {
            DiagramForm form = Global.MainForm.ActiveDocument as DiagramForm;

            if (form != null)
                form.ToDataBrowser();
        }

        #endregion

        #region Query Builder actions

        public static void QueryBuilderSendToResults()
        {
            // Same cast-and-forward pattern as the diagram actions; ReportResults is called only
            // when a query builder is the active document.
            QueryBuilder.QueryBuilder form = Global.MainForm.ActiveDocument as QueryBuilder.QueryBuilder;

            if (form != null)
                form.ReportResults();
        }

        public static void QueryBuilderToVirtualView()
        {
            QueryBuilder.QueryBuilder form = Global.MainForm.ActiveDocument as QueryBuilder.QueryBuilder;

            // The virtual view dialog is opened only when the builder has text. A builder with
            // empty or null text makes the action do nothing.
            if (form != null && !string.IsNullOrEmpty(form.EditorText))
            {
                // The dialog receives the statement text, the selected database, the connection's
                // name and the connection itself; form.Connection is dereferenced here, so it must
                // be set whenever there is editor text.
                Quest.Toad.VirtualViews.VirtualViewsConfirmationForm virtualView = new Quest.Toad.VirtualViews.VirtualViewsConfirmationForm(form.EditorText, form.SelectedDatabase, form.Connection.Name, form.Connection );
                // ShowDialog blocks until the user closes the dialog, and a form shown modally is
                // not disposed on close, so the explicit Dispose on the next line releases it.
                virtualView.ShowDialog();
                virtualView.Dispose();
            }
        }

        #endregion

        #region Editor actions

        public static void EditorSendToResults()
        {
            EditorForm form = Global.MainForm.ActiveDocument as EditorForm;

            if (form != null)
                form.ReportResults();
        }

        public static void EditorToVirtualView()
        {
            EditorForm form = Global.MainForm.ActiveDocument as EditorForm;

            // Same flow as QueryBuilderToVirtualView, but the text, database and connection come
            // from the active SQL editor instead of a query builder.
            if (form != null && !string.IsNullOrEmpty(form.EditorText))
            {
                Quest.Toad.VirtualViews.VirtualViewsConfirmationForm virtualView = new Quest.Toad.VirtualViews.VirtualViewsConfirmationForm(form.EditorText, form.SelectedDatabase, form.Connection.Name, form.Connection);
                virtualView.ShowDialog();
                virtualView.Dispose();
            }
         
        }

        #endregion

        #region Results action
        public static void ResultsSendToReport()
        {
            // For a results document, "send to report" is carried out by the form's own
            // SaveResults.
            AnalystResultsForm form = Global.MainForm.ActiveDocument as AnalystResultsForm;

            if (form != null)
                form.SaveResults();
        }

        /// <summary>
        /// Send to Automation action for Excel Report form.
        /// </summary>
        /// <remarks>
        /// This method was required because Automate needs to create its own copy of the document in
        /// addition to capturing data that isn't available to the Automation action manager nor 
        /// from the ActiveDocument property of the main form.
        /// </remarks>
        public static void ExcelSendToAutomate()
        {
            // The automation action is looked up by its registered name; when it is not registered
            // the method ends without any prompt.
            var action = ActionManager.GetActionByName("Automation.ToadAutomation");
            if (action != null)
            {
                var guid = action.Guid;
                // An action whose Guid is empty is treated as unusable and nothing further
                // happens.
                if (guid != Guid.Empty)
                {
                    // Each bar item is scanned for the one whose UI entry invokes the automation
                    // action, because opening automation here means clicking that item in code.
                    foreach (BarItem item in Global.MainForm.BarManager.Items)
                    {
                        // Bar items that were not created from an action have no UI entry and are
                        // skipped.
                        UIActionEntry uiActionEntry = UIActionEntry.GetUIActionEntry(item);
                        if (uiActionEntry != null)
                        {
                            ActionEntry actionEntry = uiActionEntry.InvocationPoint.Action;
                            // Items are matched by ActionID, not by name or Guid.
                            if (actionEntry.ActionID == action.ActionID)
                            {
                                // If the active document is not a spreadsheet report form, nothing
                                // is invoked for the matching item and the loop just moves on
                                // through the remaining items.
                                var excelForm = Global.MainForm.ActiveDocument as AnalystExcelForm;
                                if (excelForm != null)
                                {
                                    // LastDocumentForm is the document the report was built from.
                                    // The prompt appears only when that document has unsaved
                                    // changes and no script file name has been recorded for the
                                    // report yet.
                                    var activeDoc = excelForm.LastDocumentForm;
                                    if (activeDoc != null && activeDoc.IsModified && string.IsNullOrEmpty(excelForm.LastScriptFileName))
                                    {
                                        // Yes is the default button. Yes saves first, No carries
                                        // on without a script file, and Cancel ends the method
                                        // before automation opens.
                                        var result = ConfirmationForm.Show(Global.MainForm, ConfirmationButtons.YesNoCancel, DialogResult.Yes, SystemIcons.Warning,
                                            Global.ApplicationTitle, Global.GetString(typeof(AnalystActionManager), "The file used to create this report has not been saved to disk.\nWould you like to save it before sending the report to Automation?"), null);
                                        if (result == DialogResult.Cancel)
                                            return;
                                        // The script file name is recorded only when save-as
                                        // succeeds. After No, or after a failed or cancelled save,
                                        // LastScriptFileName stays empty and automation still
                                        // opens.
                                        if (result == DialogResult.Yes && Global.MainForm.SaveFileAs(activeDoc))
                                            excelForm.LastScriptFileName = activeDoc.FileName;
                                    }
                                    // The click arguments use the item's first link, so the item
                                    // must have at least one link for the invocation to look like
                                    // a user click.
                                    ItemClickEventArgs args = new ItemClickEventArgs(item, item.Links[0]);
                                    // After this call returns, ActiveDocument is read again, so
                                    // the context below goes to whatever document is active then,
                                    // not to excelForm, whose fields are still read for the
                                    // arguments.
                                    UIActionEntry.Invoke(Global.MainForm.BarManager, args);

                                    // If the document active after the click does not implement
                                    // IAnalystContext, automation opens but receives no source
                                    // details.
                                    var context = Global.MainForm.ActiveDocument as IAnalystContext;
                                    if (context != null)
                                        context.ContextData = new ExcelSendToAutomationEventArgs(excelForm.LastConnectionMediator, excelForm.LastScriptFileName, excelForm.FileName);
                                    
                                    // Leaving the loop at the first matching item means automation
                                    // is invoked at most once per call.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Send to Automation action for PDF Report form.
        /// </summary>
        /// <remarks>
        /// This method was required because Automate needs to create its own copy of the document in
        /// addition to capturing data that isn't available to the Automation action manager.
        /// </remarks>
        public static void ReportSendToAutomate()
        {
            var action = ActionManager.GetActionByName("Automation.ToadAutomation");
            if (action != null)
            {
                var guid = action.Guid;
                if (guid != Guid.Empty)
                {
                    foreach (BarItem item in Global.MainForm.BarManager.Items)
                    {
                        UIActionEntry uiActionEntry = UIActionEntry.GetUIActionEntry(item);
                        if (uiActionEntry != null)
                        {
                            ActionEntry actionEntry = uiActionEntry.InvocationPoint.Action;
                            if (actionEntry.ActionID == action.ActionID)
                            {
                                var doc = Global.MainForm.ActiveDocument;
                                if(doc != null)
                                {
                                    // A report that was never saved has to be saved first. Cancel,
                                    // or a failed save, aborts without opening automation.
                                    if (string.IsNullOrEmpty(doc.FileName))
                                    {
                                        // OK is the default here; unlike the spreadsheet flow
                                        // there is no option to continue without saving.
                                        var result = ConfirmationForm.Show(Global.MainForm, ConfirmationButtons.OKCancel, DialogResult.OK, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString(typeof(AnalystActionManager), "The report must be saved before it can be added to automation."), null);
                                        if (result == DialogResult.Cancel)
                                            return;
                                        if (result == DialogResult.OK && !Global.MainForm.SaveFileAs(doc))
                                            return;
                                    }
                                    // This second check covers every path: a document that already
                                    // had a name passes straight through, and one that is still
                                    // unnamed after the prompt stops here before anything is
                                    // invoked.
                                    if (string.IsNullOrEmpty(doc.FileName))
                                        return;
                                    // As in ExcelSendToAutomate, the matching item is clicked
                                    // through its first link, which opens automation and changes
                                    // the active document.
                                    ItemClickEventArgs args = new ItemClickEventArgs(item, item.Links[0]);
                                    UIActionEntry.Invoke(Global.MainForm.BarManager, args);

                                    var context = Global.MainForm.ActiveDocument as IAnalystContext;
                                    if (context != null)
                                        context.ContextData = new ToadReportSendToAutomationEventArgs(doc.Connection.ConnectOptions, doc.FileName, Path.Combine(Path.GetDirectoryName(doc.FileName), Path.GetFileNameWithoutExtension(doc.FileName) + ".pdf"));
                                    
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Send to Automation action for Data Cleansing form and Visualization form.
        /// </summary>
        /// <remarks>
        /// This method was required because Automate needs to create its own copy of the document in
        /// addition to capturing data that isn't available to the Automation action manager.
        /// </remarks>
        public static void DataCleansingSendToAutomate()
        {
            var action = ActionManager.GetActionByName("Automation.ToadAutomation");
            if (action != null)
            {
                var guid = action.Guid;
                if (guid != Guid.Empty)
                {
                    foreach (BarItem item in Global.MainForm.BarManager.Items)
                    {
                        UIActionEntry uiActionEntry = UIActionEntry.GetUIActionEntry(item);
                        if (uiActionEntry != null)
                        {
                            ActionEntry actionEntry = uiActionEntry.InvocationPoint.Action;
                            if (actionEntry.ActionID == action.ActionID)
                            {
                                var doc = Global.MainForm.ActiveDocument; 
                                if (doc != null)
                                {
                                    // The prompt appears only for a modified, unnamed document. An
                                    // unmodified, unnamed document skips the prompt and is then
                                    // stopped by the file-name check below without any message.
                                    if (doc.IsModified && string.IsNullOrEmpty(doc.FileName))
                                    {
                                        var result = ConfirmationForm.Show(Global.MainForm, ConfirmationButtons.OKCancel, DialogResult.OK, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString(typeof(AnalystActionManager), "The form must be saved before it can be added to automation."), null);
                                        if (result == DialogResult.Cancel)
                                            return;
                                        if (result == DialogResult.OK && !Global.MainForm.SaveFileAs(doc))
                                            return;
                                    }
                                    if (string.IsNullOrEmpty(doc.FileName))
                                        return;
                                    ItemClickEventArgs args = new ItemClickEventArgs(item, item.Links[0]);
                                    UIActionEntry.Invoke(Global.MainForm.BarManager, args);

                                    var context = Global.MainForm.ActiveDocument as IAnalystContext;
                                    if (context != null)
                                        context.ContextData = new CleansingSendToAutomationEventArgs(doc.Connection.ConnectOptions, doc.FileName, doc.FileName);
                                    
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same prompt-and-click flow as DataCleansingSendToAutomate, but has no
        /// file-name check after the prompt. An unmodified, unnamed document therefore still opens
        /// automation, and the arguments carry only doc.FileName, whatever its value.
        /// </summary>
        public static void VisualizationSendToAutomate()
        {
            var action = ActionManager.GetActionByName("Automation.ToadAutomation");
            if (action != null)
            {
                var guid = action.Guid;
                if (guid != Guid.Empty)
                {
                    foreach (BarItem item in Global.MainForm.BarManager.Items)
                    {
                        UIActionEntry uiActionEntry = UIActionEntry.GetUIActionEntry(item);
                        if (uiActionEntry != null)
                        {
                            ActionEntry actionEntry = uiActionEntry.InvocationPoint.Action;
                            if (actionEntry.ActionID == action.ActionID)
                            {
                                var doc = Global.MainForm.ActiveDocument;
                                if (doc != null)
                                {
                                    if (doc.IsModified && string.IsNullOrEmpty(doc.FileName))
                                    {
                                        var result = ConfirmationForm.Show(Global.MainForm, ConfirmationButtons.OKCancel, DialogResult.OK, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString(typeof(AnalystActionManager), "The form must be saved before it can be added to automation."), null);
                                        if (result == DialogResult.Cancel)
                                            return;
                                        if (result == DialogResult.OK && !Global.MainForm.SaveFileAs(doc))
                                            return;
                                    }
                                    ItemClickEventArgs args = new ItemClickEventArgs(item, item.Links[0]);
                                    UIActionEntry.Invoke(Global.MainForm.BarManager, args);

                                    var context = Global.MainForm.ActiveDocument as IAnalystContext;
                                    if (context != null)
                                        context.ContextData = new VisualizationSendToAutomationEventArgs(doc.FileName);
                                    
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Import Export Actions

        public static void OpenExportTemplate(string file)
        {
            // A template can only be edited against the current connection; without one, only a
            // warning is shown and the wizard is not opened.
            if(Global.CurrentConnection!=null)
            {
                ExportWizard.Export(file, Global.CurrentConnection);
            }
            else
            {
                ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.GetString(typeof(AnalystActionManager), "Edit Export Template"), Global.GetString(typeof(AnalystActionManager), "A database connection is required to edit template files."), null, null);
            }
        }

        public static void OpenImportTemplate(string file)
        {
            // Mirrors OpenExportTemplate for import templates, with its own dialog title but the
            // same message.
            if (Global.CurrentConnection != null)
            {
                ImportWizard.Import(file, Global.CurrentConnection);
            }
            else
            {
                ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.GetString(typeof(AnalystActionManager), "Edit Import Template"), Global.GetString(typeof(AnalystActionManager), "A database connection is required to edit template files."), null, null);
            }
        }

        #endregion

        #region Query Builder Actions

        public static void QueryBuilderRun()
        {
            // Runs the statement of the active query builder; the call is skipped when another
            // kind of document is active.
            QueryBuilder.QueryBuilder form = Global.MainForm.ActiveDocument as QueryBuilder.QueryBuilder;
            if (form != null)
            {
                form.ExecuteSqlStatement();
            }
        }
        #endregion

        #region Editor Actions
        public static void EditorRun()
        {
            // Runs the statement of the active SQL editor; the call is skipped when another kind
            // of document is active.
            EditorForm form = Global.MainForm.ActiveDocument as EditorForm;
            if (form != null)
            {
                form.ExecuteSqlStatement();
            }
        }
        #endregion

        #region Excel Report Actions

        /// <summary>
        /// A null result is ignored. The UseExcel setting chooses the target: the spreadsheet
        /// report form receives the result together with the source form, and the data report path
        /// receives only the result.
        /// </summary>
        public static void ReportFromCommandResult( CommandResult commandResult, DocumentForm form )
        {
            if(commandResult != null)
            {
                if (AnalystSettings.Instance.UseExcel)
                {
                    AnalystExcelForm.AddCommandResult(commandResult, form);
                }
                else
                {
                    // When the data report action is not registered, the result is dropped without
                    // any message.
                    ActionEntry action = ActionManager.GetActionByName("DataReport.DataReport");
                    if (action != null)
                    {
                        // The report type is known only through the action registry, so its static
                        // AddCommandResult is found by reflection. The lookup accepts public or
                        // non-public and inherited statics (FlattenHierarchy), with exactly one
                        // CommandResult parameter.
                        Type type = action.Invoker.ActionType;
                        MethodInfo method = type.GetMethod("AddCommandResult", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy, null, new Type[] { typeof(CommandResult) }, null);
                        // The target is null because the method is static; any exception thrown
                        // inside it reaches the caller wrapped in a TargetInvocationException.
                        method.Invoke(null, new object[] { commandResult });
                    }

                }
            }
        }

        /// <summary>
        /// A source item without a CommandResult is ignored. The spreadsheet path gets the whole
        /// source item and the source form, while the data report path gets only its CommandResult.
        /// </summary>
        public static void ReportFromSourceItem(SourceItem sourceItem, DocumentForm form )
        {
            if (sourceItem != null && sourceItem.CommandResult!=null)
            {
                if(AnalystSettings.Instance.UseExcel)
                {
                    AnalystExcelForm.AddSourceItem(sourceItem, form);
                }
                else
                {
                    if(sourceItem.CommandResult != null)
                    {
                        ActionEntry action = ActionManager.GetActionByName("DataReport.DataReport");
                        if (action != null)
                        {
                            
                            Type type = action.Invoker.ActionType;
                            MethodInfo method = type.GetMethod("AddCommandResult", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy, null, new Type[] { typeof(CommandResult) }, null);
                            method.Invoke(null, new object[] { sourceItem.CommandResult });
                        }
                    }
                }
            }
        }

        public static void SaveAsExcelReport()
        {
            // Saving as a spreadsheet report applies only when a spreadsheet report form is
            // active.
            AnalystExcelForm excelReport = Global.MainForm.ActiveDocument as AnalystExcelForm;
            if(excelReport!=null)
            {
                excelReport.SaveAsExcelReport();
            }
        }

        public static void SendToFTP()
        {
            // The upload is done by the active spreadsheet report form itself; with no such form
            // active, nothing happens.
            AnalystExcelForm excelReport = Global.MainForm.ActiveDocument as AnalystExcelForm;
            if(excelReport!=null)
            {
                excelReport.SendToFTP();
            }
        }
        #endregion

        #region Document Opening and Closing

        public static void OpenErDiagram()
        {
            // The file name stays empty when the dialog is cancelled, so the length check below
            // stands for "a file was chosen". The dialog is disposed by the using block before the
            // file is loaded.
            string filename = string.Empty;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = Global.GetString(typeof(AnalystActionManager), "Database Diagram (*.ter)|*.ter|All files (*.*)|*.*");
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    filename = dialog.FileName;
                }
            }

            if (filename.Length > 0)
            {
                // The diagram is loaded into the diagram that is already active, and with no
                // diagram active the chosen file is ignored.
                DiagramForm form = Global.MainForm.ActiveDocument as DiagramForm;

                if (form != null)
                {
                    try
                    {
                        form.DoFileOpen(filename);
                    }
                    catch (Exception e)
                    {
                        // Any failure to load is reported as an unsupported extension, whatever
                        // its actual cause, and the diagram form is then closed.
                        string message = Global.GetString(typeof(AnalystActionManager), "Only files with a .ter extension are supported.");
                        string caption = Global.GetString(typeof(AnalystActionManager), "Cannot Open Database Diagram");
                        Global.DisplayMessage(caption, message);
                        form.Close();
                    }
                }
            }
        }

        public static void OpenQueryBuilder()
        {
            string filename = string.Empty;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = Global.GetString(typeof(AnalystActionManager), "Query Builder (*.tsm)|*.tsm|All files (*.*)|*.*");
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    filename = dialog.FileName;
                }
            }

            if (filename.Length > 0)
            {
                // Unlike the diagram case, a new query builder document is created first. That
                // step may prompt for or wait on a connection, and the file is then loaded into
                // the builder that became active.
                OpenQueryBuilderDocument();
                QueryBuilder.QueryBuilder form = Global.MainForm.ActiveDocument as QueryBuilder.QueryBuilder; ;
                if (form != null)
                {
                    try
                    {
                        form.DoFileOpen(filename);
                    }
                    catch(Exception e)
                    {
                        string message = Global.GetString(typeof(AnalystActionManager), "Only files with a .tsm extension are supported.");
                        string caption = Global.GetString(typeof(AnalystActionManager), "Cannot Open Query Builder File");
                        Global.DisplayMessage(caption, message);
                        // If loading fails, the builder that was just created for this file is
                        // closed again after the message.
                        form.Close();
                    }
                }
            }
        }

        public static void OpenSQL()
        {
            string filename = string.Empty;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = Global.GetString(typeof(AnalystActionManager), "SQL File (*.sql)|*.sql|All files (*.*)|*.*");
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    filename = dialog.FileName;
                }
            }

            if (filename.Length > 0)
            {
                // The SQL file is loaded only into an editor that is already active. There is no
                // try/catch here, so a load failure reaches the caller.
                EditorForm form = Global.MainForm.ActiveDocument as EditorForm; ;
                if (form != null)
                {
                    form.DoFileOpen(filename);
                }
            }
        }

        public static void OpenExcelFile()
        {
            string filename = string.Empty;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = Global.GetString(typeof(AnalystActionManager), "Excel File (*.xls; *.xlsx)|*.xls;*.xlsx|All files (*.*)|*.*");
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    filename = dialog.FileName;
                }
            }

            if (filename.Length > 0)
            {
                // An active spreadsheet report form is reused. Otherwise a new form is added to
                // the main window and the file is loaded into it.
                AnalystExcelForm form = Global.MainForm.ActiveDocument as AnalystExcelForm;
                if (form != null)
                {
                    form.DoFileOpen(filename);
                }
                else
                {
                    AnalystExcelForm excelFile = new AnalystExcelForm();
                    if (excelFile != null)
                    {
                        Global.MainForm.AddDocument(excelFile);
                        excelFile.DoFileOpen(filename);
                    }
                    // After a new form is opened, the first report intro document found is closed.
                    // The loop stops right after that close, so at most one intro document is
                    // closed per call.
                    foreach (DocumentForm docForm in Global.MainForm.Documents)
                    {
                        if (docForm is AnalystReportIntroForm)
                        {
                            Global.MainForm.CloseDocument(docForm);
                            break;
                        }
                    }
                }
            }
        }

        public static void OpenReportFile()
        {
            string filename = string.Empty;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = Global.GetString(typeof(AnalystActionManager), "Toad Report File (*.tdr)|*.tdr|All files (*.*)|*.*");
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    filename = dialog.FileName;
                }
            }

            if (filename.Length > 0)
            {
                // The main form's general OpenFile decides how the chosen report file is opened,
                // instead of a specific form being targeted here.
                Global.MainForm.OpenFile(filename);
            }
        }

        public static void AddErDiagramToProjectManager()
        {
            // Each of these three actions asks the active form of its type to save itself to the
            // project manager and does nothing for other document types.
            DiagramForm form = Global.MainForm.ActiveDocument as DiagramForm;

            if (form != null)
            {
                form.SaveToProjectManager();
            }

          }

        public static void AddSQLScriptToProjectManager()
        {
            EditorForm form = Global.MainForm.ActiveDocument as EditorForm;

            if (form != null)
            {
                form.SaveToProjectManager();
            }

          }

        public static void AddQueryBuilderToProjectManager()
        {
            QueryBuilder.QueryBuilder form = Global.MainForm.ActiveDocument as QueryBuilder.QueryBuilder;

            if (form != null)
            {
                form.SaveToProjectManager();
            }

          }

        #endregion


        #region Tutorials

        public static void OpenGettingStartedTutorial()
        {
            // Each tutorial pairs a web link with a video file below the application folder's Help
            // directory; OpenTutorial prefers the local file when it exists.
            OpenTutorial("toad://watsontutorialstarted/", Global.ApplicationDirectory + @"\Help\IntroPage\images\GettingStarted.avi");
            
        }
        public static void OpenConnectingTutorial()
        {
            OpenTutorial("toad://watsontutorialconnecting/", Global.ApplicationDirectory + @"\Help\IntroPage\images\Connecting.avi");
        }
        public static void OpenConfigurationTutorial()
        {
            OpenTutorial("toad://watsontutorialconfig/", Global.ApplicationDirectory + @"\Help\IntroPage\images\Configuration.avi");
            
        }
        public static void OpenErDiagramTutorial()
        {
            OpenTutorial("toad://watsontutorialdiagram/", Global.ApplicationDirectory + @"\Help\IntroPage\images\Er_ Diagram.avi" );
        }
        public static void OpenDatabaseBrowserTutorial()
        {
            OpenTutorial("toad://watsontutorialbrowser/", Global.ApplicationDirectory + @"\Help\IntroPage\images\Database_Browser.avi");
        }
        public static void OpenQueryBuilderTutorial()
        {
            OpenTutorial("toad://watsontutorialquerybuilder/", Global.ApplicationDirectory + @"\Help\IntroPage\images\Query_Builder.avi");
        }
        public static void OpenPivotGridTutorial()
        {
            OpenTutorial("toad://watsontutorialpivotgrid/", Global.ApplicationDirectory + @"\Help\IntroPage\images\PivotGrid.avi");
        }
        public static void OpenEditorTutorial()
        {
            OpenTutorial("toad://watsontutorialeditor/", Global.ApplicationDirectory + @"\Help\IntroPage\images\SQL_Editor.avi");
        }
        public static void OpenExcelReportTutorial()
        {
            OpenTutorial("toad://watsontutorialexcel/", Global.ApplicationDirectory + @"\Help\IntroPage\images\Excel_Report.avi");
        }
        public static void OpenToadReportTutorial()
        {
            OpenTutorial("toad://watsontutorialreport/", Global.ApplicationDirectory + @"\Help\IntroPage\images\Toad_Reports.avi");
        }

        /// <summary>
        /// The local path wins when File.Exists finds it; otherwise ResolveLink turns the web path
        /// into a URL. The result is handed to the shell, which opens it with the associated
        /// program.
        /// </summary>
        public static void OpenTutorial(string webpath, string filepath)
        {
            string tutorialUrl = string.Empty;
            if (File.Exists(filepath))
                tutorialUrl = filepath;
            else
                tutorialUrl = ToadResolver.ResolveLink(webpath);
            string errorMessage = Global.GetString(typeof(AnalystActionManager), "The Tutorial is not available because Internet access or a copy (local/remote) of the file is not available. Please make sure you have Internet access and try again.");
            // An empty URL skips the start and goes straight to the plain message at the end.
            if (!string.IsNullOrEmpty(tutorialUrl))
            {
                System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo(tutorialUrl);
                psi.CreateNoWindow = true;
                try
                {
                    System.Diagnostics.Process.Start(psi);
                    // Only a successful start returns early. A failed start shows the error with
                    // its exception and then falls through to the plain message as well, so the
                    // user sees two messages.
                    return;
                }
                catch (Exception ex)
                {
                    Global.DisplayMessage(errorMessage, ex);
                }
            }
            ConfirmationForm.Show(errorMessage);

        }

        #endregion

        public static void Dummy()
        {
            // Action bindings that have no implementation can point here, and the user is told the
            // action is not defined.
            ConfirmationForm.Show(Global.GetString(typeof(AnalystActionManager), "Action is not defined."));
        }

        #region Open Documents
        /// <summary>
        /// Creates the document for an action only after a connection exists, prompting for one or
        /// waiting for an automatic one. The actual creation is left to the overload that takes a
        /// connection.
        /// </summary>
        private static void OpenDocument(string actionId)
        {
            ActionManager.UpdateToolbarVisibility();
            // The dialog is shown only when there is no current connection and no automatic
            // connections are configured to supply one.
            if (Global.CurrentConnection == null && !ConnectionHierarchy.Instance.HasAutoConnections())
            {
                // Document creation on connect is switched off only while the dialog is open, and
                // the finally block turns it back on even if the dialog throws.
                Global.CreateConnectionDocumentsEnabled = false;
                try
                {
                    ConnectionForm.ShowConnectionDialog();
                }
                finally
                {
                    Global.CreateConnectionDocumentsEnabled = true;
                }                
            }

            // do not open the document until a connection selected
            if (Global.CurrentConnection == null && ConnectionHierarchy.Instance.HasAutoConnections())
            {
                // With automatic connections configured, this waits for one to become current.
                // DoEvents keeps the message loop running so that can happen, and the loop ends
                // only once CurrentConnection is set.
                while (Global.CurrentConnection == null)
                {
                    Application.DoEvents();
                }
            }

            // If the dialog was closed without connecting, CurrentConnection is still null and the
            // overload below creates nothing.
            OpenDocument(actionId, Global.CurrentConnection);
        }

        private static void OpenDocument(string actionId, Db.IConnection iconnection)
        {
            // Layout is suspended while the document is created. The finally block always resumes
            // it with an immediate layout pass and then lets pending messages run, even when
            // creation throws.
            Global.MainForm.SuspendLayout();
            try
            {
                // A null connection or an action id that is not registered leaves the window
                // unchanged, apart from the layout pass.
                if (iconnection != null)
                {
                    ActionEntry actionEntry = ActionManager.GetActionByName(actionId);
                    if (actionEntry != null)
                    {
                        DocumentForm.CreateDocument(actionEntry, iconnection);
                    }
                }
            }
            finally
            {
                Global.MainForm.ResumeLayout(true);
                Application.DoEvents();
            }
        }

        public static void OpenQueryBuilderDocument()
        {
            // Each of these wrappers passes a fixed registered action id to OpenDocument, so the
            // connection prompt and the waiting apply to all of them.
            OpenDocument("QueryBuilder.QueryBuilder");
        }

        public static void OpenAutomationDocument()
        {
            OpenDocument("Automation.ToadAutomation");
        }

        public static void OpenSqlEditorDocument()
        {
            OpenDocument("Editor.ShowEditor");
        }

        public static void OpenDatabaseBrowserDocument()
        {
            // Passing null sends the call through the path that prompts for or waits on a
            // connection.
            OpenDatabaseBrowserDocument(null);
        }

        /// <summary>
        /// The analyst-specific browser is used when the map has an entry for it and the product
        /// registered it (only the analyst product does), otherwise the standard one. A null
        /// connection goes through the path that prompts for a connection.
        /// </summary>
        public static void OpenDatabaseBrowserDocument(Db.IConnection iconnection)
        {
            string action = MapResolver.CheckEntry("Action:DatabaseBrowser:ShowAnalystDatabaseBrowser") && ActionManager.GetActionByName("DatabaseBrowser.ShowAnalystDatabaseBrowser") != null ? "DatabaseBrowser.ShowAnalystDatabaseBrowser" : "DatabaseBrowser.ShowDatabaseBrowser";

            if (iconnection == null)
                OpenDocument(action);
            else
                OpenDocument(action, iconnection);
        }

        public static void OpenERDiagramDocument()
        {
            OpenDocument("Diagrammer.Diagrammer");
        }

        public static void ShowConnectionDialog()
        {
            // Shows the connection dialog directly, without the document-creation switch that
            // OpenDocument uses.
            ConnectionForm.ShowConnectionDialog();
        }

        public static bool FipsEnforced()
        {
            // The result starts as true, so any exception from the constructor below counts as
            // enforced.
            bool enforced = true;
            try
            {
                // On the .NET Framework, constructing the MD5 provider throws when the Windows
                // FIPS policy is enforced, so reaching the next line means the policy is off. The
                // instance is used only for this test.
                var alg = new System.Security.Cryptography.MD5CryptoServiceProvider();
                enforced = false;
            }
            catch
            { }
            return enforced;
        }

        public static void ShowFipsMessage()
        {
            LinkLabel link = new LinkLabel();
            // The link range starts at 0 and is 21 characters long, which is the whole of "FIPS
            // 140-2 Definition". Its link data holds the address that the click handler opens.
            link.Text = "FIPS 140-2 Definition";
            link.Links.Add(0, 21, "http://www.itl.nist.gov/fipspubs/by-num.htm");
            link.LinkClicked += new LinkLabelLinkClickedEventHandler(link_LinkClicked);
            ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.OK, SystemIcons.Question, Global.ApplicationTitle, Global.GetString(typeof(AnalystActionManager), "The Automation feature uses encryption that is not FIPS 140-2 compliant and has been disabled. FIPS 140-2 is enabled by default on Windows desktops that comply with Federal Desktop Core Configuration (FDCC)."), null, link);
        }

        static void link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link data is passed to Process.Start, which opens the address with the system's
            // default handler.
            System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
        }

        #endregion

        #region Object Explorer

        /// <summary>
        /// Sets an object-explorer menu item's Enabled state, not its visibility, from the objects
        /// it acts on. The state starts false and is worked out across the objects in order.
        /// </summary>
        public static void ObjectExplorerMenuIdleDelegate(BarItem item)
        {
            UIActionEntry uiActionEntry = UIActionEntry.GetUIActionEntry(item);
            // A null array leaves the item disabled.
            Trl.ITrl[] trls = uiActionEntry.UIInvocationPoint.GetDataTrls();
            bool visible = false;

            if (trls != null)
            {
                foreach (ITrl trl in trls)
                {
                    // Any cube object, cube slice or cloud database entry disables the item and
                    // ends the scan at once, whatever earlier objects decided.
                    if(trl.IsCubeObject() || trl.IsCubeSlice() || trl.Connection.Type.Equals("Cloud Database",StringComparison.InvariantCultureIgnoreCase)) 
                    {
                        visible = false; 
                        break;
                    }
                    // Objects that match none of these types leave the running value as it was,
                    // while matching objects recompute it.
                    if ((trl is ITrlSource) || trl.Connection.Type.Equals("Cloud Database", StringComparison.InvariantCultureIgnoreCase) || 
                        trl.Connection.Type.Equals("Local Storage", StringComparison.InvariantCultureIgnoreCase) || (trl.Connection.Type.Equals("TeamServer", StringComparison.InvariantCultureIgnoreCase) && (trl.Parser.Type.Equals("DATASET") || trl.Parser.Type.Equals("VIEW"))))
                    {
                        // && binds tighter than ||, so this reads as "not an auth key, or an auth
                        // key that is data keyed"; a non-keyed auth key leaves visible unchanged.
                        if (!(trl is ITrlAuthKey) || (trl is ITrlAuthKey) && ((ITrlAuthKey)trl).IsDataKeyed)
                        {
                            visible = true;
                        }
                        ITrlTypeExtended trlx = trl as ITrlTypeExtended;
                        bool isEntityCategory = (trlx != null) && trlx.SupportsColumnCategories;
                        // An object that supports column categories forces the value back to
                        // false. For example, a plain source followed by a categorised view ends
                        // disabled, unless a later qualifying object sets it true again.
                        visible = visible && !isEntityCategory;
                    }
                }
            }
            item.Enabled = visible;
        }

        #endregion

        #region DecisionPointIntegration 

        public static void DecisionPointIntegration(object sender, ITrl[] trls)
        {
            // A new integration manager is created for each call and receives the sender and the
            // selected objects unchanged.
            DecisionPointIntegrationManager integrationManager = new DecisionPointIntegrationManager();
            integrationManager.DecisionPointIntegrationStarter(sender,trls);
        }

        #endregion
    }
}
