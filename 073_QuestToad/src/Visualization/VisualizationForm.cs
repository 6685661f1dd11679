/*
 * Hosts one data visualization. A setup panel edits a VisualizationDocument, and each edit
 * restarts a short UI timer. Its tick loads a data adapter for the document in the background and,
 * once the adapter is done, asks the document's output facility for a control to show in the
 * output pane. Documents reached by drilling down are kept newest-first in a history list, and the
 * active document's index in that list is the history position, so going back means a higher
 * index. Static entry points build a star schema from a grid's data tab, from a typed SQL
 * statement or from an existing adapter, on worker threads, and open a new form for it; a shared
 * five-second timer warns about long runs. A schema that was built but never saved is removed when
 * the form is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.IO;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.Analyst;
using Quest.Toad.Db;
using Quest.Toad.DataCleansing.Utilities;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.LocalStorage;
using Quest.Toad.MasterDetail;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using Quest.Toad.ProjectManager;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.Visualization.Output;
using Quest.Toad.WebBrowser;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.Visualization
{
    /// <summary>
    /// The document's history is exposed through IHistoryControl, whose members near the end of the
    /// class all derive from documentHierarchy and activeDocument.
    /// </summary>
    public class VisualizationForm : ActionDocument, IHistoryControl, IVisualizationContainer
    {
        private System.ComponentModel.IContainer components;
        private ActiproSoftware.UIStudio.Dock.DockManager dockManager;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer1;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolVisualize;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolDefine;
        private VisualizationSetupControl visualizationSetup;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer2;
        private System.Windows.Forms.Timer updatedTimer;

        /// <summary>
        /// A star schema created for this form stays in storage only if DoFileSave ran, because
        /// that is the only place unsavedSchema goes back to false; otherwise the schema of the
        /// active document is removed here before the components are released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (unsavedSchema && activeDocument != null)
            {
                activeDocument.StarSchema.Remove();
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds two docked tool windows. toolVisualize holds the rendered output and cannot be
        /// auto-hidden, re-docked or given a title bar. toolDefine holds the setup control and
        /// cannot be closed. Floating is turned off for both. The update timer gets its Tick
        /// handler but no Interval, so it keeps the framework default.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer visualStudio2005DockRenderer1 = new ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient1 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient2 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer visualStudio2005DocumentWindowTabStripRenderer1 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient3 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient4 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer visualStudio2005ToolWindowTabStripRenderer1 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient5 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient6 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisualizationForm));
            this.dockManager = new ActiproSoftware.UIStudio.Dock.DockManager(this.components);
            this.toolVisualize = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.toolWindowContainer1 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.toolDefine = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.visualizationSetup = new VisualizationSetupControl();
            this.toolWindowContainer2 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.updatedTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            this.toolWindowContainer1.SuspendLayout();
            this.toolDefine.SuspendLayout();
            this.toolWindowContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // dockManager
            // 
            this.dockManager.AutoHideHideSteps = 4;
            this.dockManager.AutoHideShowSteps = 4;
            this.dockManager.DockHintStyle = (ActiproSoftware.UIStudio.Dock.DockHintStyle)2;
            multiColorLinearGradient1.Angle = 90F;
            multiColorLinearGradient1.EndColor = System.Drawing.Color.FromArgb(255, 203, 136);
            multiColorLinearGradient1.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 225, 172), 0.5F)};
            multiColorLinearGradient1.StartColor = System.Drawing.Color.FromArgb(255, 255, 222);
            visualStudio2005DockRenderer1.DockContainerTitleBarButtonHotBackgroundFill = multiColorLinearGradient1;
            multiColorLinearGradient2.Angle = 90F;
            multiColorLinearGradient2.EndColor = System.Drawing.Color.FromArgb(255, 223, 154);
            multiColorLinearGradient2.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 177, 109), 0.5F)};
            multiColorLinearGradient2.StartColor = System.Drawing.Color.FromArgb(254, 128, 62);
            visualStudio2005DockRenderer1.DockContainerTitleBarButtonHotPressedBackgroundFill = multiColorLinearGradient2;
            this.dockManager.DockRenderer = visualStudio2005DockRenderer1;
            this.dockManager.DocumentMdiStyle = (ActiproSoftware.UIStudio.Dock.DocumentMdiStyle)3;
            this.globalImageListManager.SetGlobalImages(this.dockManager, (string[])null);
            this.dockManager.HostContainerControl = this;
            this.dockManager.KeyboardNavigationEnabled = false;
            this.dockManager.NextWindowNavigationEnabled = false;
            multiColorLinearGradient3.Angle = 90F;
            multiColorLinearGradient3.EndColor = System.Drawing.Color.FromArgb(255, 203, 136);
            multiColorLinearGradient3.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 225, 172), 0.5F)};
            multiColorLinearGradient3.StartColor = System.Drawing.Color.FromArgb(255, 255, 222);
            visualStudio2005DocumentWindowTabStripRenderer1.TabStripButtonHotBackgroundFill = multiColorLinearGradient3;
            multiColorLinearGradient4.Angle = 90F;
            multiColorLinearGradient4.EndColor = System.Drawing.Color.FromArgb(255, 223, 154);
            multiColorLinearGradient4.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 177, 109), 0.5F)};
            multiColorLinearGradient4.StartColor = System.Drawing.Color.FromArgb(254, 128, 62);
            visualStudio2005DocumentWindowTabStripRenderer1.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient4;
            this.dockManager.TabbedMdiContainerTabStripRenderer = visualStudio2005DocumentWindowTabStripRenderer1;
            multiColorLinearGradient5.Angle = 90F;
            multiColorLinearGradient5.EndColor = System.Drawing.Color.FromArgb(255, 203, 136);
            multiColorLinearGradient5.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 225, 172), 0.5F)};
            multiColorLinearGradient5.StartColor = System.Drawing.Color.FromArgb(255, 255, 222);
            visualStudio2005ToolWindowTabStripRenderer1.TabStripButtonHotBackgroundFill = multiColorLinearGradient5;
            multiColorLinearGradient6.Angle = 90F;
            multiColorLinearGradient6.EndColor = System.Drawing.Color.FromArgb(255, 223, 154);
            multiColorLinearGradient6.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 177, 109), 0.5F)};
            multiColorLinearGradient6.StartColor = System.Drawing.Color.FromArgb(254, 128, 62);
            visualStudio2005ToolWindowTabStripRenderer1.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient6;
            this.dockManager.ToolWindowContainerTabStripRenderer = visualStudio2005ToolWindowTabStripRenderer1;
            this.dockManager.ToolWindowsCanFloat = false;
            // 
            // toolVisualize
            // 
            this.toolVisualize.CanAutoHide = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.toolVisualize.CanDockHostBottom = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.toolVisualize.CanDockHostLeft = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.toolVisualize.CanDockHostRight = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.toolVisualize.CanDockHostTop = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            resources.ApplyResources(this.toolVisualize, "toolVisualize");
            this.toolVisualize.DockedSize = new System.Drawing.Size(351, 485);
            this.toolVisualize.DockManager = this.dockManager;
            this.toolVisualize.HasTitleBar = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.helpTopicProvider.SetHelpFile(this.toolVisualize, "");
            this.helpTopicProvider.SetHelpTopic(this.toolVisualize, "");
            this.toolVisualize.Name = "toolVisualize";
            // 
            // toolWindowContainer1
            // 
            this.toolWindowContainer1.Controls.Add(this.toolVisualize);
            resources.ApplyResources(this.toolWindowContainer1, "toolWindowContainer1");
            this.toolWindowContainer1.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.toolWindowContainer1, "");
            this.helpTopicProvider.SetHelpTopic(this.toolWindowContainer1, "");
            this.toolWindowContainer1.Name = "toolWindowContainer1";
            // 
            // toolDefine
            // 
            this.toolDefine.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.toolDefine.Controls.Add(this.visualizationSetup);
            resources.ApplyResources(this.toolDefine, "toolDefine");
            this.toolDefine.DockedSize = new System.Drawing.Size(269, 200);
            this.toolDefine.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.toolDefine, "");
            this.helpTopicProvider.SetHelpTopic(this.toolDefine, "");
            this.toolDefine.Name = "toolDefine";
            // 
            // visualizationSetup
            // 
            resources.ApplyResources(this.visualizationSetup, "visualizationSetup");
            this.visualizationSetup.Document = null;
            this.helpTopicProvider.SetHelpFile(this.visualizationSetup, "");
            this.helpTopicProvider.SetHelpTopic(this.visualizationSetup, "");
            this.visualizationSetup.Name = "visualizationSetup";
            // 
            // toolWindowContainer2
            // 
            this.toolWindowContainer2.Controls.Add(this.toolDefine);
            resources.ApplyResources(this.toolWindowContainer2, "toolWindowContainer2");
            this.toolWindowContainer2.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.toolWindowContainer2, "");
            this.helpTopicProvider.SetHelpTopic(this.toolWindowContainer2, "");
            this.toolWindowContainer2.Name = "toolWindowContainer2";
            // 
            // updatedTimer
            // 
            this.updatedTimer.Tick += new System.EventHandler(this.updatedTimer_Tick);
            // 
            // VisualizationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolWindowContainer1);
            this.Controls.Add(this.toolWindowContainer2);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "VisualizationForm";
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            this.toolWindowContainer1.ResumeLayout(false);
            this.toolDefine.ResumeLayout(false);
            this.toolDefine.PerformLayout();
            this.toolWindowContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Index 0 holds the newest document, because CreateDocumentAdapter inserts at the front.
        /// Drill-down adds entries there, and an edit either trims entries from the front or clears
        /// the list.
        /// </summary>
        private List<VisualizationDocument> documentHierarchy = new List<VisualizationDocument>();

        public VisualizationForm()
        {
            // The form takes the Guid of the action that creates star schemas, so the framework
            // treats this document as belonging to that action.
            ActionEntry ae = ActionManager.GetActionByName("Visualization.CreateStarSchema");
            this.Guid = ae.Guid;

            InitializeComponent();
            DocumentGroup = Gui.DocumentGroup.DocumentGroupEnum.Understand;
            this.CanSaveFile = true;
            CanSaveFileAs = true;
            CanPrint = true;

            CanRefresh = true;
            CanCopy = true;

            FilterForSave = Global.GetString(typeof(VisualizationForm), "Toad Visualization (*.tdv)|*.tdv");

            // The setup control calls back into this form for history navigation, and its two
            // events drive the rebuild cycle and dimension jumps below.
            visualizationSetup.HistoryControl = this;
            visualizationSetup.DocumentChanged += new VisualizationDocumentChangedHandler(visualizationSetup_DocumentChanged);
            visualizationSetup.DimensionChanged += new EventHandler(visualizationSetup_DimensionChanged);
            this.helpTopicProvider.SetHelpTopic(this, "Data_Grid/Visualize_Data.htm");
        }

        public static void OpenVisualizationTutorial()
        {
            DataCleansingActionManager.OpenTutorial("toad://watsontutorialdatavisualization/", Global.ApplicationDirectory + "\\Help\\IntroPage\\images\\Toad_DataVisualization.avi");
        }

        /// <summary>
        /// When the user selects a dimension in the setup panel, this jumps to the newest history
        /// entry in which a column of that name is visible. If a document holds the column but
        /// hides it, the inner break moves on to the next, older document. With no match, or with a
        /// selected column that is not a dimension, the history position stays as it is.
        /// </summary>
        private void visualizationSetup_DimensionChanged(object sender, EventArgs e)
        {
            ColumnObject column = visualizationSetup.SelectedColumn;
            if (column != null && column.ColumnType == ColumnTypeEnum.Dimension)
            {
                foreach (VisualizationDocument doc in documentHierarchy)
                {
                    foreach (ColumnObject col in doc.Columns)
                    {
                        if (col.ColumnName == column.ColumnName)
                        {
                            if (col.Visible)
                            {
                                // Setting HistoryIndex reloads that document through
                                // CreateDocumentAdapter, unless it is already the active one.
                                this.HistoryIndex = documentHierarchy.IndexOf(doc);
                                return;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the first child of the output pane that implements IVisualizationControl prints. If
        /// the pane is empty, nothing happens.
        /// </summary>
        public override void DoPrint(bool prompt)
        {
            foreach (Control ctrl in toolVisualize.Controls)
            {
                IVisualizationControl visController = ctrl as IVisualizationControl;
                if (visController != null)
                {
                    visController.DoPrint(prompt);
                    break;
                }
            }
        }

        /// <summary>
        /// Refresh rebuilds from the schema rather than from the cached document, so data changed
        /// in storage is read again.
        /// </summary>
        public override void DoRefresh()
        {
            visualizationSetup.RefreshSchema();
        }

        public override void DoPrintPreview()
        {
            DoPrint(true);
        }

        /// <summary>
        /// Printing goes through the visualization control itself (see DoPrint), so no
        /// PrintDocument is offered to the framework.
        /// </summary>
        public override PrintDocument GetPrintDocument()
        {
            return null;
        }

        /// <summary>
        /// Files are read as SOAP first. A file that is not XML raises XmlException, and then the
        /// same stream is rewound to offset 0 and read again with a binary formatter. Both
        /// formatters use the same filtering binder to restrict which types may be created.
        /// </summary>
        public override void DoFileOpen(string file)
        {
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                IFormatter formatter = new SoapFormatter();
                formatter.Binder = new DatabaseBrowser.ObjectPaletteControl.FilterFileBinder(new LazyTypeBinder());
                VisualizationDocument document;
                try
                {
                    document = (VisualizationDocument)formatter.Deserialize(fs);
                }
                catch (XmlException)
                {
                    formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Binder = new DatabaseBrowser.ObjectPaletteControl.FilterFileBinder(new LazyTypeBinder());
                    fs.Seek(0, SeekOrigin.Begin);
                    document = (VisualizationDocument)formatter.Deserialize(fs);
                }
                // Assigning the document to the setup control is what starts the display; the form
                // itself keeps no separate copy.
                visualizationSetup.Document = document;
            }
            FileName = file;
            // The reset is queued rather than done at once. If a DocumentChanged notification that
            // follows the assignment sets IsModified to true, the queued reset still leaves a
            // freshly opened file marked unmodified.
            Global.BeginInvoke((Action)(() => IsModified = false));
        }

        /// <summary>
        /// A read-only target is never written: the user is told, and the framework's Save As flow
        /// starts instead.
        /// </summary>
        public override void DoFileSave(string file)
        {
            if (Editor.EditorControl.FileIsReadOnly(file))
            {
                ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Exclamation,
                    Global.GetString(typeof(VisualizationForm), "Read Only File Detected"),
                    Global.GetString(typeof(VisualizationForm), "If you wish to save this file, it must be as another file name."));
                Global.MainForm.SaveFileAs(Global.MainForm.CurrentEditControl);
                return;
            }
            // The existing file is deleted first because FileMode.CreateNew fails when the file
            // already exists. This also means a failed write leaves no old copy behind.
            if (File.Exists(file)) File.Delete(file);
            using (FileStream fs = new FileStream(file, FileMode.CreateNew))
            {
                SoapFormatter formatter = new SoapFormatter();
                formatter.Serialize(fs, visualizationSetup.Document);
            }
            FileName = file;
            IsModified = false;
            // Once saved, the star schema belongs to the file, so Dispose no longer removes it.
            unsavedSchema = false;
        }

        /// <summary>
        /// Only saving over the current read-only file is refused here. Any other name goes to
        /// DoFileSave, which makes its own read-only check.
        /// </summary>
        public override void DoFileSaveAs(string file)
        {
            if (file == FileName && Editor.EditorControl.FileIsReadOnly(file))
            {
                ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error,
                    Global.GetString(typeof(VisualizationForm), "Access Denied"),
                    Global.GetString(typeof(VisualizationForm), file + " is Read-Only; Please choose another file name."));
                return;
            }
            DoFileSave(file);
        }

        /// <summary>
        /// Saves to the known file name, or falls back to the Save As flow when the document has
        /// never been saved.
        /// </summary>
        public void DoSaveWizard()
        {
            if (!string.IsNullOrEmpty(FileName))
            {
                DoFileSave(FileName);
                return;
            }
            Global.MainForm.SaveFileAs(Global.MainForm.CurrentEditControl);
        }

        /// <summary>
        /// A document without a file name is saved first through a dialog. Cancelling the dialog
        /// leaves FileName empty, so nothing is added to the project manager.
        /// </summary>
        public void SaveToProjectManager()
        {
            string newfile = string.Empty;
            if (string.IsNullOrEmpty(FileName))
            {
                using (SaveFileDialog sav = new SaveFileDialog())
                {
                    sav.Title = Global.GetString(typeof(VisualizationForm), "Enter name of file to be added to Project Manager");
                    sav.InitialDirectory = Global.Settings.FileOpenDirectory;
                    // The filter registered for this form's class takes priority; FilterForSave is
                    // used only when no association gives a non-empty filter.
                    sav.Filter = FileAssociations.DialogFilterForClass(GetType().FullName);
                    if (sav.Filter == null || sav.Filter.Length == 0)
                        sav.Filter = FilterForSave;
                    DialogResult result = sav.ShowDialog();
                    if (result == DialogResult.OK)
                        newfile = sav.FileName;
                }
                if (!String.IsNullOrEmpty(newfile))
                {
                    DoFileSave(newfile);
                    this.FileName = newfile;
                }
            }

            if (!String.IsNullOrEmpty(this.FileName))
            {
                ProjectManagerControl.Add(this.FileName, "Visualizations");
            }
        }

        /// <summary>
        /// The chart is cloned so that resizing it to 800 by 600 for the export does not disturb
        /// the chart on screen. The clone is rendered to PNG in memory, loaded as a bitmap and
        /// placed on the clipboard. Output that is not a ChartControl, or a chart that cannot
        /// print, copies nothing.
        /// </summary>
        public override void DoCopy()
        {
            ChartControl container = null;
            foreach (Control ctrl in toolVisualize.Controls)
            {
                IVisualizationControl visController = ctrl as IVisualizationControl;
                if (visController != null)
                {
                    container = visController.Printable as ChartControl == null ? 
                        null : 
                        (ChartControl)((ChartControl)visController.Printable).Clone();
                    break;
                }
            }
            if (container != null && container.IsPrintingAvailable)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    container.Size = new Size(800, 600);
                    container.ExportToImage(stream, ImageFormat.Png);
                    stream.Seek(0, SeekOrigin.Begin);
                    using (Bitmap img = new Bitmap(stream))
                    {
                        Clipboard.SetImage(img);
                    }
                }
                container.Dispose();
            }
        }

        /// <summary>
        /// Debounces edits. Each change marks the form modified and restarts updatedTimer, so a
        /// burst of edits causes only one rebuild on the next tick. pendingColumn keeps the column
        /// that changed only while every pending change touched that same column. For example,
        /// edits to X then X leave X; X then Y leave null, and later edits keep it null until a
        /// rebuild resets the state.
        /// </summary>
        private void visualizationSetup_DocumentChanged(object sender, VisualizationDocumentChangedArgs e)
        {
            IsModified = true;
            if (pendingChange && e.Column != pendingColumn)
                pendingColumn = null;
            else
            {
                pendingColumn = e.Column;
                pendingChange = true;
            }
            updatedTimer.Stop();
            updatedTimer.Start();
        }

        void updatedTimer_Tick(object sender, EventArgs e)
        {
            // Windows hands an exception of a timer's Tick ("No diagram to show") to
            // Application.ThreadException, which tells it, and the program runs on; Mono's message
            // loop raises Tick outside that, so the exception is handed there here.
            try
            {
                UpdateDocument();
            }
            catch (Exception ex)
            {
                Application.OnThreadException(ex);
            }
        }

        /// <summary>
        /// Rebuilds the visualization after edits settle. When exactly one column changed, history
        /// entries are dropped from the newest end until the newest one contains that column, and
        /// that entry is rebuilt, so drill-down levels below it survive. When the column appears
        /// nowhere, or several columns changed, the whole history is cleared and the setup
        /// control's document becomes the single root entry.
        /// </summary>
        private void UpdateDocument()
        {
            updatedTimer.Stop();
            // An adapter still filling for the previous document is disposed, so its results never
            // reach the screen.
            if (activeAdapter != null)
                activeAdapter.Dispose();
            if (pendingColumn != null)
            {
                //We can't iterate over documentHierarchy, because it may be changed in the loop
                while (documentHierarchy.Count > 0 &&
                    !documentHierarchy[0].Columns.Contains(pendingColumn))
                    documentHierarchy.RemoveAt(0);
                if (documentHierarchy.Count > 0)
                {
                    CreateDocumentAdapter(documentHierarchy[0]);
                    return;
                }
            }
            documentHierarchy.Clear();
            CreateDocumentAdapter(visualizationSetup.Document);
        }

        /// <summary>
        /// The adapter whose results are awaited; handlers compare sender against it and ignore
        /// results from any other adapter.
        /// </summary>
        private ToadDataAdapter activeAdapter;
        /// <summary>
        /// The document being shown. Its position in documentHierarchy is HistoryIndex, and it is
        /// also used by Dispose and changeColor.
        /// </summary>
        internal VisualizationDocument activeDocument;
        /// <summary>
        /// Filled by the document when it creates an adapter, then passed back to it to map the
        /// result table to visualized columns.
        /// </summary>
        private List<ColumnObject> activeColumns;
        /// <summary>
        /// The single column that all pending edits touched, or null when the rebuild must start
        /// from the root document.
        /// </summary>
        private ColumnObject pendingColumn;
        private bool pendingChange;
        /// <summary>
        /// True while this form created a star schema that no file has saved yet. Dispose removes
        /// the schema in that case.
        /// </summary>
        private bool unsavedSchema;

        /// <summary>
        /// Makes the document active and starts its data load in the background. The result arrives
        /// through adapter_SchemaReady and adapter_Done. A document that is already in the history
        /// keeps its place; a new one becomes the newest entry at index 0.
        /// </summary>
        private void CreateDocumentAdapter(VisualizationDocument document)
        {
            pendingChange = false;
            pendingColumn = null;
            if (!documentHierarchy.Contains(document))
                documentHierarchy.Insert(0, document);

            activeDocument = document;
            try
            {
                activeAdapter = activeDocument.CreateDocumentAdapter(ref activeColumns);
                activeAdapter.SchemaReady += new FastTableHandler(adapter_SchemaReady);
                activeAdapter.Done += new EventHandler(adapter_Done);
                activeAdapter.FillBackground(new CommandResult());
            }
            catch (StarSchemaRebuildException)
            {
                // A schema that has to be rebuilt is treated as unsaved and regenerated through
                // the setup control, which leads back here with a fresh document.
                unsavedSchema = true;
                visualizationSetup.RefreshSchema();
            }
            catch (InformationException ex)
            {
                // An InformationException with the message "NULL" is swallowed. Any other message
                // is rethrown to the caller, and the message about a missing diagram first clears
                // the output pane so a stale chart is not left on screen.
                if (ex.Message != "NULL")
                {
                    if (ex.Message == "No diagram to show. Please make sure that there is at least one visible Dimension and one Measurement")
                    {
                        // IterIsolate is used here because disposing a control takes it out of the
                        // Controls collection being looped over.
                        foreach (Control ctrl in new IterIsolate(toolVisualize.Controls))
                        {
                            ctrl.Dispose();
                        }
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Opens a child level under the active document. A clone gets each column whose name
        /// matches one of the given dimensions replaced by that dimension, and the scan stops once
        /// every given dimension has been placed. For example, with columns [A, B, C] and a new B,
        /// only index 1 changes. When cascading types is on, the visualization facility of the
        /// visualized column is carried over from before the swap.
        /// </summary>
        public void DrillDown(ColumnObject[] superseedDimensions)
        {
            VisualizationDocument document = activeDocument.Clone();
            string oldVisualizationType = null;
            if (visualizationSetup.CascadeTypes && document.VisualizedColumn != null)
                oldVisualizationType = document.VisualizedColumn.VisualizationFacility;
            int i = 0, superseed = superseedDimensions.Length;
            foreach (ColumnObject dim in new IterIsolate(document.Columns))
            {
                for (int j = 0; j < superseedDimensions.Length; j++)
                    if (dim.ColumnName == superseedDimensions[j].ColumnName)
                    {
                        document.Columns[i] = superseedDimensions[j];
                        superseed--;
                        break;
                    }
                if (superseed == 0)
                    break;
                i++;
            }

            // Entries newer than the active document are discarded first, so the new level sits
            // directly above the level it came from, just as navigating in a browser after going
            // back discards the forward entries.
            while (this.HistoryIndex > 0)
            {
                documentHierarchy.RemoveAt(0);
            }

            if (visualizationSetup.CascadeTypes && document.VisualizedColumn != null)
            {
                document.VisualizedColumn.VisualizationFacility = oldVisualizationType;
            }
            CreateDocumentAdapter(document);
        }

        internal void RefreshPropertyGrid()
        {
            visualizationSetup.RefreshPropertyGrid();
        }

        /// <summary>
        /// Goes up one level toward the root. For a dimension, it jumps straight to the oldest
        /// history entry that holds that column object. Reverse is called with an explicit type
        /// argument so that the LINQ copy-and-reverse is used and not List.Reverse, which would
        /// reorder documentHierarchy in place. A null name, a non-dimension or no match steps one
        /// entry toward older documents.
        /// </summary>
        public void MoveUp(string dimensionName)
        {
            if (dimensionName != null)
            {
                VisualizationDocument document = visualizationSetup.Document;
                ColumnObject column = document.Columns.Find(c => c.ColumnName == dimensionName);
                if (column.ColumnType == ColumnTypeEnum.Dimension)
                {
                    foreach (VisualizationDocument doc in documentHierarchy.Reverse<VisualizationDocument>())
                    {
                        if (doc.Columns.Contains(column))
                        {
                            this.HistoryIndex = documentHierarchy.IndexOf(doc);
                            return;
                        }
                    }
                }
            }
            this.HistoryIndex -= 1;
        }

        /// <summary>
        /// Keeps the first result table of the active adapter in its Tag for adapter_Done, then
        /// stops listening so later tables do not replace it.
        /// </summary>
        void adapter_SchemaReady(object sender, FastTableArgs args)
        {
            if (sender == activeAdapter && activeAdapter.Tag == null)
            {
                activeAdapter.Tag = args.Table;
                activeAdapter.SchemaReady -= new FastTableHandler(adapter_SchemaReady);
            }
        }

        /// <summary>
        /// Handles the end of a load. When the active adapter failed, the schema is treated as
        /// missing: it is marked unsaved and rebuilt. On success, the facility named by the
        /// document creates the display options and the control, the new control replaces every
        /// older one in the output pane, and the setup control is told about the current
        /// dimensions. The sender is disposed in all cases, stale adapters included.
        /// </summary>
        void adapter_Done(object sender, EventArgs e)
        {
            if (sender == activeAdapter)
            {
                if (activeAdapter.CommandResult != null && activeAdapter.CommandResult.Exception != null)
                {
                    NotificationManager.PreProcessException(activeAdapter.CommandResult.Exception);
                    unsavedSchema = true;
                    if (!Global.BatchMode)
                        ConfirmationForm.Show("One or more temporary tables needed for this document are missing; Document will now refresh. Note: The document will go to the first listed dimension");
                    visualizationSetup.RefreshSchema();
                }
                else
                {
                    FastTable result = (FastTable)activeAdapter.Tag;
                    List<VisualizedColumnInfo> columns = activeDocument.GetVisualizationColumns(result, activeColumns);
                    // The adapter is cleared before the facility is called, so the later Dispose
                    // in this handler is the only release of it, and UpdateDocument will not
                    // dispose it again.
                    activeAdapter = null;
                    Facility facility = FacilityFactory.GetFacility(activeDocument.VisualizationFacility);
                    IVisualizationOutput output = (IVisualizationOutput)facility.Instance;
                    GlobalizedObject options = output.DisplayOptions(activeDocument, result, columns.ToArray(), activeDocument.VisualizationDisplayOptions);
                    // Options returned by the facility are stored in the document, so they are
                    // saved with it and reused on the next rebuild.
                    activeDocument.ChangeVisualizationDisplayOptions(options);
                    Control c = output.DisplayDocument(this, activeDocument, result, columns.ToArray(), options);
                    c.Dock = DockStyle.Fill;
                    toolVisualize.Controls.Add(c);
                    foreach (Control ctrl in new IterIsolate(toolVisualize.Controls))
                    {
                        if (ctrl != c)
                            ctrl.Dispose();
                    }
                    visualizationSetup.UpdateCurrentDimensions(activeDocument, output, options);
                }
            }
            ((ToadDataAdapter)sender).Dispose();
        }

        /// <summary>
        /// Done handler for the shared star-schema queries. It commits and returns the background
        /// connection, then unhooks itself. A failure or an empty result stops the progress
        /// warning. In batch mode an empty result raises InformationException, because no dialog
        /// can be shown.
        /// </summary>
        private static void releaseAdapter(object sender, EventArgs e)
        {
            ToadDataAdapter adapter = (ToadDataAdapter)sender;
            adapter.Connection.CommitConnection(adapter.DbDataAdapter.SelectCommand.Connection);
            adapter.Connection.Release(adapter.DbDataAdapter.SelectCommand.Connection);
            adapter.Done -= new EventHandler(releaseAdapter);
            if (adapter.CommandResult != null && adapter.CommandResult.Exception != null)
            {
                stopTimer();
                NotificationManager.PreProcessException(adapter.CommandResult.Exception);
                return;
            }
            if (adapter.CommandResult != null && adapter.CommandResult.Result == null)
            {
                stopTimer();
                if (!Global.BatchMode)
                {
                    ConfirmationForm.Show(Confirmations.Warning, "No result set to show", "Query produced no result set.");
                    return;
                }
                throw new InformationException("Query produced no result set.");
            }
        }

        /// <summary>
        /// The form is not tied to a connection: it reads null and ignores any value set.
        /// </summary>
        public override IConnection Connection
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public override bool CanHandle(IConnection connection)
        {
            return false;
        }

        /// <summary>
        /// Decides whether the create-star-schema action is enabled. It needs exactly one selected
        /// object that is not an authorization key lacking a data key, that does not support column
        /// categories, and that has a child at a location ending in "/DATA" which is a data tab.
        /// Every other case disables the item.
        /// </summary>
        public static void CreateStarSchemaIdle(BarItem item)
        {
            UIActionEntry ae = UIActionEntry.GetUIActionEntry(item);
            ITrl[] trls = ae.UIInvocationPoint.GetDataTrls();
            if (trls.Length == 1)
            {
                if (trls[0] is ITrlAuthKey && !((ITrlAuthKey)trls[0]).IsDataKeyed)
                {
                    item.Enabled = false;
                    return;
                }
                ITrlTypeExtended trl = trls[0] as ITrlTypeExtended;
                bool culture = trl != null && trl.SupportsColumnCategories;
                if (culture)
                {
                    item.Enabled = false;
                    return;
                }
                
                ITrl child = trls[0].GetTrls().Find(c => c.Location.EndsWith("/DATA"));
                if (child != null)
                {
                    item.Enabled = child is DataTabShowTrl;
                    return;
                }
            }
            item.Enabled = false;
        }

        /// <summary>
        /// Starts building a star schema. With one selected object, its data tab runs its query on
        /// a background connection. With null, the user types SQL instead. In both cases
        /// createSchema continues once the schema of the result is known, and releaseAdapter
        /// returns the connection. A non-null array whose length is not one does nothing.
        /// </summary>
        public static void CreateStarSchema(object sender, ITrl[] trls)
        {
            if (trls != null)
            {
                if (trls.Length == 1)
                {
                    foreach (ITrl trl in trls[0].GetTrls())
                    {
                        if (trl.Location.EndsWith("/DATA"))
                        {
                            DataTabShowTrl dataTrl = trl as DataTabShowTrl;
                            if (dataTrl == null)
                                break;
                            dataTrl.ReadRows = -1;
                            IDbConnection connection = trl.Connection.Db(ConnectionType.Background);
                            ToadDataAdapter adapter = dataTrl.CreateAdapter(connection);
                            adapter.Done += new EventHandler(releaseAdapter);
                            adapter.SchemaReady += new FastTableHandler(createSchema);
                            // The object in Tag lets createSchema name the schema after it and not
                            // after the SQL text.
                            adapter.Tag = trls[0];
                            resetTimer();
                            adapter.FillBackground(new CommandResult());
                            break;
                        }
                    }
                }
            }
            else
            {
                using (AddSQLForTableDialog ask = new AddSQLForTableDialog(null))
                {
                    ask.AllowHeterogeneous = true;
                    ask.Title = "Please provide SQL statement";
                    if (ask.ShowDialog() != DialogResult.OK)
                        return;
                    ask.PromptForBinds = false;
                    object[] parms = ask.Parms;
                    Connection conn = ask.Connection;
                    IDbConnection connection = conn.Db(ConnectionType.Background);
                    // Connections that cannot query across sources are switched back to their last
                    // schema first, so unqualified names resolve as they did in the dialog.
                    if (!conn.Capabilities.Heterogeneous)
                        conn.ChangeSchema(connection, conn.LastSchema);
                    ToadDataAdapter adapter = conn.AdapterSpecialExecute(connection, ask.Sql, parms);
                    adapter.Done += new EventHandler(releaseAdapter);
                    adapter.SchemaReady += new FastTableHandler(createSchema);
                    CommandResult result = new CommandResult();
                    // The last schema travels with the result, so the star schema can resolve
                    // names against it.
                    result.DefaultSchema = conn.LastSchema;
                    resetTimer();
                    adapter.FillBackground(result);
                }
            }
        }

        /// <summary>
        /// A single timer shared by every static visualization run. A new request replaces it, so
        /// only the most recent run can trigger the warning.
        /// </summary>
        private static System.Timers.Timer messageTimer = null;

        private static void resetTimer()
        {
            if (messageTimer != null)
            {
                messageTimer.Stop();
                messageTimer.Elapsed -= new ElapsedEventHandler(timer_Elapsed);
                messageTimer.Dispose();
            }
            // 5000 milliseconds: a run still going after five seconds shows the warning once,
            // because the Elapsed handler stops and discards the timer.
            messageTimer = new System.Timers.Timer(5000);
            messageTimer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            messageTimer.Start();
        }

        private static void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            stopTimer();
            if (!Global.BatchMode)
                ConfirmationForm.Show(Confirmations.Warning, ConfirmationButtons.OK,
                    "Visualization Working...", 
                    Global.GetString(typeof(VisualizationForm), "Visualization is processing a large table. You can use {0} while Visualization is processing.", AnalystApp.AnalystAppTitle()));
        }

        /// <summary>
        /// Stopping more than once is harmless, because the field is set to null and every later
        /// call skips the stop.
        /// </summary>
        private static void stopTimer()
        {
            if (messageTimer != null)
            {
                messageTimer.Stop();
                messageTimer.Elapsed -= new ElapsedEventHandler(timer_Elapsed);
                messageTimer.Dispose();
            }
            messageTimer = null;
        }

        /// <summary>
        /// Lets the user delete temporary tables from local storage. The query lists each table
        /// that is tracked in the object table with its size, computed from data plus index bytes
        /// divided by 1024 and rounded to two places (5120 bytes shows as 5). The last access time
        /// falls back to the creation time when no access was recorded.
        /// </summary>
        public void deleteTables()
        {
            //First make sure we can even connect to the storage
            Provider p = Provider.Instance("Local Storage");
            if (p != null)
            {
                try
                {
                    // A failed attempt to connect is ignored here; the provider's connection below
                    // is used either way.
                    p.ConnectToBundledDatabase(true);
                }
                catch
                { } //Don't do anything
            }
            IConnection connection = LocalStorage.LocalStorage.Provider.Connection;
            string query = "SELECT \"NO\" AS `Make Selection`,table_name AS name,round(((data_length + index_length) / 1024), 2) AS `Size (in KB)`,IF(lastaccess IS NOT NULL, lastaccess, created) AS `Last Accessed On` FROM information_schema.tables JOIN _TOADLS.OBJECTTABLE ON information_schema.`TABLES`.TABLE_NAME = _TOADLS.OBJECTTABLE.id";
            ToadDataAdapter ta = ((Connection)connection).Adapter(query, null);
            List<FastTable> result = ta.Fill();
            ta.FillBackground();
            using (DeleteTempTablesForm form = new DeleteTempTablesForm())
            {
                // Only the first result table is shown. The form returns the names of the selected
                // tables, and each one is dropped separately.
                form.Data = result[0];
                if (form.ShowDialog() == DialogResult.OK)
                {
                    List<string> selectedTables = form.Result;
                    if (selectedTables.Count > 0)
                    {
                        foreach (string tableName in selectedTables)
                        {
                            LocalStorage.LocalStorage.Provider.DropObject(tableName); 
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the palette editor on the chart that is currently displayed and stores the chosen
        /// palette name in the document's display options, so the choice is saved and applied on
        /// rebuild. Output without a ChartControl opens nothing.
        /// </summary>
        public void changeColor()
        {
            using (PaletteEditForm form = new PaletteEditForm())
            {
                ChartControl superClient = null;
                foreach (Control ctrl in toolVisualize.Controls)
                {
                    IVisualizationControl visController = ctrl as IVisualizationControl;
                    if (visController != null)
                    {
                        superClient = visController.Printable as ChartControl;
                        break;
                    }
                }
                if (superClient != null)
                {
                    form.PaletteEdit.Chart = superClient;
                    form.ShowDialog();
                    ((XYDiagramOptions)activeDocument.VisualizationDisplayOptions).CurrentPalette = form.PaletteEdit.SelectedPalette.Name;
                }
            }
        }

        /// <summary>
        /// Replaces the data of this visualization with a new SQL query, prefilled with the current
        /// one. The same form is then re-pointed at the new result by adapterReexecute_SchemaReady
        /// and newSchema_RefreshDone, instead of opening a new form.
        /// </summary>
        public void changeSQL()
        {
            using (AddSQLForTableDialog ask = new AddSQLForTableDialog(null))
            {
                ask.AllowHeterogeneous = true;
                ask.Title = "Please provide SQL statement";
                ask.Sql = visualizationSetup.Document.StarSchema.Query;
                if (ask.ShowDialog() != DialogResult.OK)
                    return;
                ask.PromptForBinds = false;
                object[] parms = ask.Parms;
                Connection conn = ask.Connection;
                IDbConnection connection = conn.Db(ConnectionType.Background);
                if (!conn.Capabilities.Heterogeneous)
                    conn.ChangeSchema(connection, conn.LastSchema);
                ToadDataAdapter adapter = conn.AdapterSpecialExecute(connection, ask.Sql, parms);
                adapter.SchemaReady += new FastTableHandler(adapterReexecute_SchemaReady);
                adapter.Done += new EventHandler(releaseAdapter);
                resetTimer();
                adapter.FillBackground(new CommandResult());
            }
        }

        /// <summary>
        /// Runs once the new query's result schema is known. It drops the active document, the
        /// whole history, the pending adapter and the cached columns, then builds the new star
        /// schema on a worker thread. The handler unhooks itself, so a second table from the same
        /// adapter does not start another build.
        /// </summary>
        void adapterReexecute_SchemaReady(object sender, FastTableArgs args)
        {
            activeDocument = null;
            documentHierarchy.Clear();
            if (activeAdapter != null)
            {
                activeAdapter.Dispose();
                activeAdapter = null;
            }
            foreach (ColumnObject column in activeColumns)
                if (column != null)
                    column.Dispose();
            activeColumns.Clear();
            if (pendingColumn != null)
            {
                pendingColumn.Dispose();
                pendingColumn = null;
            }
            ToadDataAdapter adapter = (ToadDataAdapter)sender;
            adapter.SchemaReady -= new FastTableHandler(adapterReexecute_SchemaReady);
            if (adapter.CommandResult != null)
            {
                adapter.CommandResult.Result = args.Table;
            }
            Plugin.Plugin.CreateThread(new ParameterizedThreadStart(changeVisualizeData)).Start(new VisualizeParameters(adapter.OriginalSql,
                (FastTable)args.Table,
                adapter,
                true));
        }

        /// <summary>
        /// Worker-thread step for changeSQL. A schema that is still loading reports completion
        /// through RefreshDone; one that has already finished is passed straight to the same
        /// handler on the UI thread. Errors are reported and do not reach the thread.
        /// </summary>
        private void changeVisualizeData(object obj)
        {
            try
            {
                VisualizeParameters param = (VisualizeParameters)obj;
                ResultStarSchema schema = new ResultStarSchema(param.Name, param.Table, param.Adapter, param.Force);
                if (schema.IsAlive)
                    schema.RefreshDone += new EventHandler(newSchema_RefreshDone);
                else
                    Global.BeginInvoke((EventHandler)newSchema_RefreshDone, new object[] { schema, null });
            }
            catch (Exception ex)
            {
                NotificationManager.Exception(obj, ex);
            }
        }

        /// <summary>
        /// Installs the new schema as this form's document. It is marked modified and unsaved, so
        /// closing without saving removes the schema.
        /// </summary>
        void newSchema_RefreshDone(object sender, EventArgs e)
        {
            ResultStarSchema schema = (ResultStarSchema)sender;
            schema.RefreshDone -= new EventHandler(newSchema_RefreshDone);
            stopTimer();
            visualizationSetup.Document = new VisualizationDocument(schema);
            IsModified = true;
            unsavedSchema = true;
        }

        /// <summary>
        /// Moves schema construction onto a worker thread; the static overload that takes an object
        /// does the work.
        /// </summary>
        private static void VisualizeData(FastTable table, ToadDataAdapter adapter, bool force)
        {
            Plugin.Plugin.CreateThread(new ParameterizedThreadStart(VisualizeData)).Start(new VisualizeParameters(adapter.OriginalSql,
                (FastTable)table,
                adapter, 
                force));
        }

        public static void VisualizeData(FastTable table, ToadDataAdapter adapter)
        {
            VisualizeData((FastTable)table, adapter, true);
        }

        /// <summary>
        /// Entry point for an adapter that has not run yet. Its first schema continues through
        /// helperAdapter_SchemaReady. Both handlers unhook both events, so whichever comes first
        /// ends the subscription, even when the query ends without a schema.
        /// </summary>
        public static void VisualizeData(ToadDataAdapter adapter)
        {
            adapter.SchemaReady += new FastTableHandler(helperAdapter_SchemaReady);
            adapter.Done += new EventHandler(helperAdapter_Done);
            adapter.FillBackground();
        }

        private static void helperAdapter_SchemaReady(object sender, FastTableArgs args)
        {
            ToadDataAdapter adapter = (ToadDataAdapter)sender;
            adapter.SchemaReady -= new FastTableHandler(helperAdapter_SchemaReady);
            adapter.Done -= new EventHandler(helperAdapter_Done);
            VisualizeData((FastTable)args.Table, adapter);
        }

        private static void helperAdapter_Done(object sender, EventArgs e)
        {
            ToadDataAdapter adapter = (ToadDataAdapter)sender;
            adapter.SchemaReady -= new FastTableHandler(helperAdapter_SchemaReady);
            adapter.Done -= new EventHandler(helperAdapter_Done);
        }

        /// <summary>
        /// Worker-thread body for the static paths. It fails early when local storage is
        /// unreachable. Without Force, the adapter's SQL runs again with freshly prompted statement
        /// parameters, and reExecuteSchema_SchemaReady comes back here with Force set. With Force,
        /// the star schema is built, and schema_RefreshDone opens a form for it when loading ends,
        /// or at once through the UI thread when it already has.
        /// </summary>
        private static void VisualizeData(object obj)
        {
            try
            {
                VisualizeParameters parameters = (VisualizeParameters)obj;
                if (LocalStorage.LocalStorage.Provider == null || LocalStorage.LocalStorage.Provider.Connection == null)
                {
                    // Connection to the database is broken, inform the user.
                    throw new InformationException(Global.GetString(typeof(VisualizationForm), "Couldn't connect to local storage database"));
                }
                if (!(bool)parameters.Force)
                {
                    // OriginalSql is preferred; the command text of the select command is used
                    // only when no original SQL was kept.
                    object[] statementParameters = Global.StatementParameters(parameters.Adapter.Connection, parameters.Adapter.OriginalSql ?? parameters.Adapter.DbDataAdapter.SelectCommand.CommandText);
                    ToadDataAdapter adapter = parameters.Adapter.Connection.AdapterSpecialExecute(parameters.Adapter.DbDataAdapter.SelectCommand.Connection, parameters.Adapter.OriginalSql ?? parameters.Adapter.DbDataAdapter.SelectCommand.CommandText, statementParameters);
                    adapter.SchemaReady += new FastTableHandler(reExecuteSchema_SchemaReady);
                    adapter.FillBackground(parameters.Adapter.CommandResult);
                    return;
                }
                else
                {
                    ResultStarSchema schema = new ResultStarSchema(parameters.Name, parameters.Table, parameters.Adapter, parameters.Force);
                    if (schema.IsAlive)
                        schema.RefreshDone += new EventHandler(schema_RefreshDone);
                    else
                        Global.BeginInvoke((EventHandler)schema_RefreshDone, new object[] { schema, null });
                }
            }
            catch (Exception ex)
            {
                NotificationManager.Exception(obj, ex);
            }
        }

        static void reExecuteSchema_SchemaReady(object sender, FastTableArgs args)
        {
            ToadDataAdapter adapter = (ToadDataAdapter)sender;
            adapter.SchemaReady -= new FastTableHandler(reExecuteSchema_SchemaReady);
            VisualizeData((FastTable)args.Table, adapter, true);
        }

        /// <summary>
        /// SchemaReady handler for CreateStarSchema. It records the table as the command result and
        /// builds the schema on a worker thread. The schema is named after the selected object when
        /// one was stored in Tag, otherwise after the SQL text.
        /// </summary>
        private static void createSchema(object sender, FastTableArgs args)
        {
            ToadDataAdapter adapter = (ToadDataAdapter)sender;
            adapter.SchemaReady -= new FastTableHandler(createSchema);
            if (adapter.CommandResult != null)
            {
                adapter.CommandResult.Result = args.Table;
            }
            Plugin.Plugin.CreateThread(new ParameterizedThreadStart(VisualizeData)).Start(new VisualizeParameters(adapter.Tag != null ?
                ((ITrl)adapter.Tag).Name : adapter.OriginalSql,
                (FastTable)args.Table,
                adapter,
                true));
        }

        /// <summary>
        /// Carries the arguments of a worker-thread start, because ParameterizedThreadStart accepts
        /// only one object.
        /// </summary>
        private class VisualizeParameters
        {
            public string Name;
            public FastTable Table;
            public ToadDataAdapter Adapter;
            public bool Force;

            public VisualizeParameters(string name, FastTable table, ToadDataAdapter adapter, bool force)
            {
                this.Name = name;
                this.Table = table;
                this.Adapter = adapter;
                this.Force = force;
            }
        }

        /// <summary>
        /// Opens a new visualization form for the finished schema and adds it to the main window.
        /// The form is marked unsaved, so its schema is removed when it closes unless it is saved
        /// first.
        /// </summary>
        private static void schema_RefreshDone(object sender, EventArgs e)
        {
            ResultStarSchema schema = (ResultStarSchema)sender;
            schema.RefreshDone -= new EventHandler(schema_RefreshDone);
            VisualizationForm form = new VisualizationForm();
            form.visualizationSetup.Document = new VisualizationDocument(schema);
            form.IsModified = true;
            form.unsavedSchema = true;
            Global.MainForm.AddDocument(form);
            stopTimer();
        }

        /// <summary>
        /// Back means toward older documents, at higher indexes, so it is possible while the active
        /// entry is not the last one. When the active document is not in the list, the index is -1
        /// and this is true whenever the list is not empty.
        /// </summary>
        public bool HistoryCanGoBack
        {
            get
            {
                return HistoryIndex < documentHierarchy.Count - 1;
            }
        }

        public bool HistoryCanGoForward
        {
            get
            {
                return HistoryIndex > 0;
            }
        }

        public void HistoryGoForward()
        {
            this.HistoryIndex -= 1;
        }

        public void HistoryGoBackward()
        {
            this.HistoryIndex += 1;
        }

        public bool HistoryHasList
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A copy is returned, so callers cannot change the real history.
        /// </summary>
        public ArrayList HistoryList
        {
            get { return new ArrayList(documentHierarchy); }
        }

        /// <summary>
        /// The position of the active document, with 0 as the newest entry, or -1 when it is not in
        /// the list. The setter ignores values out of range or equal to the current one; any other
        /// value reloads that entry through CreateDocumentAdapter, which makes it active.
        /// </summary>
        public int HistoryIndex
        {
            get
            {
                return documentHierarchy.IndexOf(activeDocument);
            }
            set
            {
                if (value >= 0 && value < documentHierarchy.Count &&
                    value != HistoryIndex)
                    CreateDocumentAdapter(documentHierarchy[value]);
            }
        }
    }
}
