/*
 * User control that shows a loaded test: a summary line and four buttons above tabs holding the
 * base and change scripts. Initialize loads a test, looks up its controller, fills the scripts and
 * summary, and rebuilds the extra tabs from what the controller can create. The buttons stay
 * disabled until a test is loaded, and they raise the control's events with the control as sender.
 * GetTest writes the edited scripts back into the loaded test before returning it.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Quest.Toad.Controls;
using Quest.Toad.Util;

namespace Quest.Toad.Doe.Testing
{
    /// <summary>
    /// Shows one test in its document: what it was recorded on, its base and change scripts (both
    /// editable), the controller's steps view and options editor, and the buttons that make an
    /// environment, run the test, view its changes and clear the environments. The buttons only
    /// raise events; the document does the work.
    /// </summary>
    internal sealed class DoeTestControl : BaseUserControl
    {
        private PanelControl panelTop;
        private LabelControl lblInfo;
        private SimpleButton btnCreateEnvironment;
        private SimpleButton btnRunTest;
        private SimpleButton btnViewChanges;
        private SimpleButton btnClearEnvironments;
        private XtraTabControl tabControl;
        private XtraTabPage tabBaseScript;
        private XtraTabPage tabChangeScript;
        private MemoEdit memoBaseScript;
        private MemoEdit memoChangeScript;

        /// <summary>
        /// Null until Initialize gets a test; IsInitialized and the button states depend on it.
        /// </summary>
        private DoeTest m_test;

        public event EventHandler CreateEnvironment;
        public event EventHandler RunTest;
        public event EventHandler ViewChanges;
        public event EventHandler ClearEnvironments;

        public DoeTestControl()
        {
            InitializeComponent();
            // No test is loaded yet, so every button starts disabled.
            SetButtonsEnabled();
        }

        private void InitializeComponent()
        {
            this.panelTop = new PanelControl();
            this.lblInfo = new LabelControl();
            this.btnCreateEnvironment = new SimpleButton();
            this.btnRunTest = new SimpleButton();
            this.btnViewChanges = new SimpleButton();
            this.btnClearEnvironments = new SimpleButton();
            this.tabControl = new XtraTabControl();
            this.tabBaseScript = new XtraTabPage();
            this.tabChangeScript = new XtraTabPage();
            this.memoBaseScript = new MemoEdit();
            this.memoChangeScript = new MemoEdit();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.lblInfo);
            this.panelTop.Controls.Add(this.btnCreateEnvironment);
            this.panelTop.Controls.Add(this.btnRunTest);
            this.panelTop.Controls.Add(this.btnViewChanges);
            this.panelTop.Controls.Add(this.btnClearEnvironments);
            this.panelTop.Dock = DockStyle.Top;
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(616, 72);
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(8, 8);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(600, 28);
            this.lblInfo.Text = Global.GetString(typeof(DoeTestControl), "No test is loaded.");
            // 
            // buttons
            // 
            this.btnCreateEnvironment.Location = new System.Drawing.Point(8, 40);
            this.btnCreateEnvironment.Name = "btnCreateEnvironment";
            this.btnCreateEnvironment.Size = new System.Drawing.Size(130, 24);
            this.btnCreateEnvironment.Text = Global.GetString(typeof(DoeTestControl), "Create Environment");
            this.btnCreateEnvironment.Click += (s, e) => Raise(CreateEnvironment);
            this.btnRunTest.Location = new System.Drawing.Point(144, 40);
            this.btnRunTest.Name = "btnRunTest";
            this.btnRunTest.Size = new System.Drawing.Size(100, 24);
            this.btnRunTest.Text = Global.GetString(typeof(DoeTestControl), "Run Test");
            this.btnRunTest.Click += (s, e) => Raise(RunTest);
            this.btnViewChanges.Location = new System.Drawing.Point(250, 40);
            this.btnViewChanges.Name = "btnViewChanges";
            this.btnViewChanges.Size = new System.Drawing.Size(110, 24);
            this.btnViewChanges.Text = Global.GetString(typeof(DoeTestControl), "View Changes");
            this.btnViewChanges.Click += (s, e) => Raise(ViewChanges);
            this.btnClearEnvironments.Location = new System.Drawing.Point(366, 40);
            this.btnClearEnvironments.Name = "btnClearEnvironments";
            this.btnClearEnvironments.Size = new System.Drawing.Size(130, 24);
            this.btnClearEnvironments.Text = Global.GetString(typeof(DoeTestControl), "Clear Environments");
            this.btnClearEnvironments.Click += (s, e) => Raise(ClearEnvironments);
            // 
            // scripts
            // 
            this.memoBaseScript.Dock = DockStyle.Fill;
            this.memoBaseScript.Name = "memoBaseScript";
            this.memoChangeScript.Dock = DockStyle.Fill;
            this.memoChangeScript.Name = "memoChangeScript";
            this.tabBaseScript.Controls.Add(this.memoBaseScript);
            this.tabBaseScript.Name = "tabBaseScript";
            this.tabBaseScript.Text = Global.GetString(typeof(DoeTestControl), "Base Script");
            this.tabChangeScript.Controls.Add(this.memoChangeScript);
            this.tabChangeScript.Name = "tabChangeScript";
            this.tabChangeScript.Text = Global.GetString(typeof(DoeTestControl), "Change Script");
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Name = "tabControl";
            this.tabControl.TabPages.Add(this.tabBaseScript);
            this.tabControl.TabPages.Add(this.tabChangeScript);
            // 
            // DoeTestControl
            // 
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.panelTop);
            this.Name = "DoeTestControl";
            this.Size = new System.Drawing.Size(616, 485);
            this.ResumeLayout(false);
        }

        public bool IsInitialized
        {
            get { return m_test != null; }
        }

        public DoeTestController TestController
        {
            get;
            private set;
        }

        public string BaseScript
        {
            get { return memoBaseScript.Text; }
            set { memoBaseScript.Text = value; }
        }

        public string ChangeScript
        {
            get { return memoChangeScript.Text; }
            set { memoChangeScript.Text = value; }
        }

        /// <summary>
        /// The test's controller is looked up from the controller info the test carries; the
        /// controller's steps view and options editor, when it has them, get tabs of their own.
        /// </summary>
        public void Initialize(DoeTest test)
        {
            // A null test leaves the control as it was, including any earlier test.
            if (test == null)
                return;
            m_test = test;
            TestController = DoeTestController.GetController(test.ControllerInfo);
            BaseScript = test.BaseScript;
            ChangeScript = test.ChangeScript;
            lblInfo.Text = string.Format(Global.GetString(typeof(DoeTestControl), "{0}: {1} of {2} ({3})"),
                                         test.Name, test.Metadata.ActionType, test.Metadata.ObjectTrl, test.Metadata.ProviderType);

            // Keeps the two script tabs at indexes 0 and 1 and drops the tabs of a previous test.
            // Example: with Steps and Options present, the count is 4, and two removals bring it
            // back to 2.
            while (tabControl.TabPages.Count > 2)
                tabControl.TabPages.RemoveAt(2);
            // The controller decides which extra tabs exist, and a null result skips that tab. The
            // steps view is given the test before it is shown; the options editor is not.
            DoeTestStepsVisualizer visualizer = TestController.CreateStepsVisualizer();
            if (visualizer != null)
            {
                visualizer.Initialize(test);
                AddPage(Global.GetString(typeof(DoeTestControl), "Steps"), visualizer);
            }
            DoeTestOptionsEditor optionsEditor = TestController.CreateTestOptionsEditor();
            if (optionsEditor != null)
                AddPage(Global.GetString(typeof(DoeTestControl), "Options"), optionsEditor);
            // Recomputed after the controller is set, because the View Changes state reads it.
            SetButtonsEnabled();
        }

        /// <summary>
        /// The loaded test with the scripts as they stand in the editors.
        /// </summary>
        public DoeTest GetTest()
        {
            // Changes the loaded test object itself. Call this only after Initialize, since m_test
            // is null before that.
            m_test.BaseScript = BaseScript;
            m_test.ChangeScript = ChangeScript;
            return m_test;
        }

        public string GetFileName()
        {
            // Falls back to DoeTest when no test is loaded or the name is empty. Example: a test
            // named Orders gives Orders followed by the extension.
            return (IsInitialized && !string.IsNullOrEmpty(m_test.Name) ? m_test.Name : "DoeTest") + DoeTest.FileExtension;
        }

        private void AddPage(string text, Control control)
        {
            var page = new XtraTabPage { Text = text };
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            tabControl.TabPages.Add(page);
        }

        private void SetButtonsEnabled()
        {
            btnCreateEnvironment.Enabled = btnRunTest.Enabled = btnClearEnvironments.Enabled = IsInitialized;
            // Needs both a loaded test and a controller that supports viewing changes.
            btnViewChanges.Enabled = IsInitialized && TestController.ViewChangesSupported;
        }

        /// <summary>
        /// Handlers get the control as sender and empty arguments.
        /// </summary>
        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
