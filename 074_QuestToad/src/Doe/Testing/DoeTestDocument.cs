/*
 * Hosts a DoeTestControl in a document window: it opens and saves DoeTest files, builds a new test
 * from a form in a background task, and turns the control's events into background tasks on the
 * document's connection. The field _lastSavedFilePath is shared state. It is set after each
 * successful load or save, is used by FileName and plain Save, and is cleared when test generation
 * does not end with OK. GenerateTest creates the document, sets its connection and makes it active
 * before generation starts. When generation ends with OK, the result is loaded into the control.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using Quest.Toad.Processing;
using Quest.Toad.Util;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.Doe.Testing
{
    internal sealed class DoeTestDocument : DocumentForm, IEditControlEx
    {
        private DoeTestControl mainControl;
        private void InitializeComponent()
        {
            this.mainControl = new Quest.Toad.Doe.Testing.DoeTestControl();
            base.SuspendLayout();
            // 
            // mainControl
            // 
            this.mainControl.BaseScript = "";
            this.mainControl.ChangeScript = "";
            this.mainControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.mainControl, "");
            this.helpTopicProvider.SetHelpTopic(this.mainControl, "");
            this.mainControl.Location = new System.Drawing.Point(0, 0);
            this.mainControl.Name = "mainControl";
            this.mainControl.Size = new System.Drawing.Size(616, 485);
            this.mainControl.TabIndex = 0;
            this.mainControl.ViewChanges += new System.EventHandler(this.mainControl_ViewChanges);
            this.mainControl.CreateEnvironment += new System.EventHandler(this.mainControl_CreateEnvironment);
            this.mainControl.RunTest += new System.EventHandler(this.mainControl_RunTest);
            this.mainControl.ClearEnvironments += new System.EventHandler(this.mainControl_ClearEnvironments);
            // 
            // DoeTestDocument
            // 
            this.Controls.Add(this.mainControl);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "DoeTestDocument";
            this.ResumeLayout(false);
        }
        public DoeTestDocument()
        {
            InitializeComponent();
            this.Caption = Global.GetString(typeof(DoeTestDocument), "Doe Testing");
            ImageIndex = 280;
        }
        public override bool CanRefresh
        {
            get { return false; }
        }
        public override void DoRefresh()
        {
        }
        /// <summary>
        /// Empty until a load or save succeeds, and set to null when generation ends without OK.
        /// Both empty and null send FileName back to the control's name and make plain Save fall
        /// through to Save As.
        /// </summary>
        private string _lastSavedFilePath = String.Empty;
        
        public override String FileName
        {
            // Until the first save or open, the name comes from the loaded test through the
            // control. After that, the last path used wins.
            get { return String.IsNullOrEmpty(_lastSavedFilePath) ? mainControl.GetFileName() : _lastSavedFilePath; }
            set { }
        }
        public override bool IsModified
        {
            // The document always reports itself as modified, and the setter ignores assignments.
            get { return true; }
            set { }
        }
        public override void DoFileOpen(String file)
        {
            var fi = new System.IO.FileInfo(file);
            // The document is activated before the existence check, so it becomes active even when
            // the open fails.
            Quest.Toad.Plugin.Plugin.MainForm.ActiveDocument = this;
            if (!fi.Exists)
            {
                ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error, "Doe Testing", String.Format("File '{0}' not found", fi.FullName));
                return;
            }
            DoeTest test;
            try
            {
                test = DoeTest.LoadTest(file);
            }
            catch (Exception ex)
            {
                ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error, "Doe Testing", ex.Message);
                return;
            }
            // The path is recorded only after LoadTest succeeds, so a failed load keeps the
            // previous path.
            _lastSavedFilePath = file;
            Initialize(test);
        }
        public override bool CanSaveFile
        {
            // Save and Save As are offered only once the control holds a test, because SaveTest
            // needs mainControl.GetTest().
            get { return mainControl.IsInitialized; }
            set { }
        }
        public override bool CanSaveFileAs
        {
            get { return mainControl.IsInitialized; }
            set { }
        }
        public override void DoFileSave(String file)
        {
            // An empty argument means plain Save, which reuses the last opened or saved path.
            String path = String.IsNullOrEmpty(file) ? _lastSavedFilePath : file;
            // If neither an argument nor a remembered path exists, the main form's Save As flow is
            // used instead of writing anywhere.
            if(String.IsNullOrEmpty(path))
            {
                Global.MainForm.SaveFileAs(this);
                return;
            }
            SaveTest(path);
        }
        public override void DoFileSaveAs(String file)
        {
            SaveTest(file);
        }
        public static void GenerateTest(IDoeFormTesting form)
        {
            // The document is created with the global current connection and then switched to the
            // requesting form's connection before generation runs.
            var document = (DoeTestDocument)CreateDocument(typeof(DoeTestDocument), Global.CurrentConnection);
            document.Connection = form.Connection;
            Quest.Toad.Plugin.Plugin.MainForm.ActiveDocument = document;
            document.RunGenerateTest(form);
        }
        bool IEditControlEx.DoFileSaveEx()
        {
            return false;
        }
        bool IEditControlEx.Recyclable
        {
            get { return true; }
        }
        string IEditControlEx.PreferredExtension
        {
            get { return DoeTest.FileExtension; }
        }
        string IEditControlEx.SuggestedFileName
        {
            get { return mainControl.GetFileName(); }
        }
        private void Initialize(DoeTest test)
        {
            mainControl.Initialize(test);
        }
        private void RunGenerateTest(IDoeFormTesting form)
        {
            DoeTest test = null;
            // main task
            this.RunTask(callback =>
                {
                    callback.SendCaption("GenerateTest");
                    try
                    {
                        // An exception here is reported and leaves test null. The completion
                        // handler then decides what happens from the dialog result alone.
                        test = DoeTestManager.Instance.GenerateTest(callback, form);
                    }
                    catch (Exception tex)
                    {
                        NotificationManager.Exception(this, tex);
                    }
                }
                , result =>
                    {
                        if (result == DialogResult.OK)
                        {
                            this.Initialize(test);
                        }
                        else
                        {
                            // If generation does not end with OK, the remembered path is dropped,
                            // so FileName falls back to the control.
                            _lastSavedFilePath = null;
                        }
                    }
                );
         }
        private void SaveTest(String filePath)
        {
            DoeTest test = mainControl.GetTest();
            test.Save(new System.IO.FileInfo(filePath));
            // The path is stored only after Save returns, so a failed write keeps the old path.
            _lastSavedFilePath = filePath;
        }
        private void mainControl_CreateEnvironment(object sender, EventArgs e)
        {
            // Each control event is ignored until a test is loaded. GetTest is called inside the
            // task lambda, so the test is read when the task runs.
            if (mainControl.IsInitialized)
            {
                this.RunTask(callback => DoeTestManager.Instance.CreateEnvironment(callback, mainControl.GetTest(), this.Connection, mainControl.TestController));
            }
        }
        private void mainControl_ClearEnvironments(object sender, EventArgs e)
        {
            if (mainControl.IsInitialized)
            {
                this.RunTask(callback => mainControl.TestController.ClearEnvironments(callback, this.Connection));
            }
        }
        private void mainControl_RunTest(object sender, EventArgs e)
        {
            if (mainControl.IsInitialized)
            {
                this.RunTask(callback => DoeTestManager.Instance.RunTest(callback, mainControl.GetTest(), this.Connection, mainControl.TestController));
            }
        }
        private void mainControl_ViewChanges(object sender, EventArgs e)
        {
            if (mainControl.IsInitialized)
            {
                this.RunTask(callback => mainControl.TestController.ViewChanges(callback, this.Connection, mainControl.GetTest()));
            }
        }
    }
}
