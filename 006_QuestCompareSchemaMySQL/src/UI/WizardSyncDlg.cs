/*
 * Builds a modal synchronization wizard from a SyncWizardEventArgs, runs it, and writes the
 * outcome back into the same args object. Start always adds the welcome page. The full chain of
 * pages (direction, selected items, script generation, generation completed, script execution,
 * finish) and their event handlers is added only when the comparison tree has a checked or partly
 * checked top-level node. The handlers pass state from page to page:
 * PageDirection.IsSourceToTarget chooses the server, and PageScriptGeneration.ScriptText moves
 * into the completed page, the args, and the save and open actions. Two pages move themselves
 * forward through AutoForwardCompleted. After the dialog closes, Start sets ReturnState, and it
 * sets RecompareAfter only when the full chain exists.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Quest.Compare.Schema.MySQL.UI.WizardPages;
using Quest.Compare.General.UI;


using Quest.Compare.Schema.MySQL.Query;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.UI
{
	public class WizardSyncDlg
	{
        /// <summary>
        /// Shared input and output. The tree, link parameters and instance environment are read
        /// from it, and the script choices, script text, ReturnState and RecompareAfter are written
        /// back to it.
        /// </summary>
        private SyncWizardEventArgs m_LinkWizardArgs;
		/// <summary>
		/// Created in Start, so every handler and AddButton needs Start to have run first.
		/// </summary>
		private DCWizardForm  m_LinkWizardForm;

        /// <summary>
        /// Only the welcome page is always created. The other pages stay null unless Start found a
        /// checked node, and the handlers that read them are wired only in that case.
        /// </summary>
        private SyncWelcomePage m_PageWelcome;
        private SyncDirectionPage m_PageDirection;
        private SyncGenerationScriptPage m_PageScriptGeneration;
        private SyncGenerationCompletedPage m_PageGenerationCompleted;
        private SyncScriptExecutionPage m_PageScriptExecution;
        private SyncSelectedItems m_PageSelectedItems;
        private SyncFinishPage m_PageCompleted;

        /// <summary>
        /// Created by AddButton inside the wizard's own button area. It is hidden at once and shown
        /// only while the generation-completed page is active.
        /// </summary>
        Button m_btnSaveScript;

        /// <summary>
        /// These strings are loaded once, through ResourceLoader, when the type is first used.
        /// My_UI_SyncWizard_ScriptComplete is later used as a String.Format pattern with a server
        /// name as its single argument.
        /// </summary>
        public static readonly string My_UI_SyncWizard_SaveScript = ResourceLoader.GetResString("My_UI_SyncWizard_SaveScript");
        public static readonly string My_UI_SyncWizard_SyncFile = ResourceLoader.GetResString("My_UI_SyncWizard_SyncFile");
        public static readonly string My_UI_SyncWizard_ChooseFolder = ResourceLoader.GetResString("My_UI_SyncWizard_ChooseFolder");
        public static readonly string My_UI_SyncWizard_AlreadyExecuted = ResourceLoader.GetResString("My_UI_SyncWizard_AlreadyExecuted");
        public static readonly string My_UI_SyncWizard_ScriptSuccess = ResourceLoader.GetResString("My_UI_SyncWizard_ScriptSuccess");
        public static readonly string My_UI_SyncWizard_ScriptComplete = ResourceLoader.GetResString("My_UI_SyncWizard_ScriptComplete");
        public static readonly string My_UI_SyncWizard_ScriptErrors = ResourceLoader.GetResString("My_UI_SyncWizard_ScriptErrors");
        public static readonly string My_UI_SyncWizard_Back = ResourceLoader.GetResString("My_UI_SyncWizard_Back");
        public static readonly string My_UI_SyncWizard_Next = ResourceLoader.GetResString("My_UI_SyncWizard_Next");
		public static readonly string My_UI_SyncWizard_SyncWizard = ResourceLoader.GetResString("My_UI_SyncWizard_SyncWizard");
		public static readonly string My_UI_SyncWizard_Closing = ResourceLoader.GetResString("My_UI_SyncWizard_Closing");
		public static readonly string My_UI_SyncWizard_Caption = ResourceLoader.GetResString("My_UI_SyncWizard_Caption");
		public static readonly string My_UI_SyncWizard_WelcomeTitle = ResourceLoader.GetResString("My_UI_SyncWizard_WelcomeTitle");
		public static readonly string My_UI_SyncWizard_WelcomeDescription = ResourceLoader.GetResString("My_UI_SyncWizard_WelcomeDescription");
		public static readonly string My_UI_SyncWizard_DirectionCaption = ResourceLoader.GetResString("My_UI_SyncWizard_DirectionCaption");
		public static readonly string My_UI_SyncWizard_DirectionText = ResourceLoader.GetResString("My_UI_SyncWizard_DirectionText");
        public static readonly string My_UI_SyncWizard_ScriptGenCaption = ResourceLoader.GetResString("My_UI_SyncWizard_ScriptGenCaption");
        public static readonly string My_UI_SyncWizard_ScriptGenText = ResourceLoader.GetResString("My_UI_SyncWizard_ScriptGenText");
        public static readonly string My_UI_SyncWizard_ScriptExecCaption = ResourceLoader.GetResString("My_UI_SyncWizard_ScriptExecCaption");
        public static readonly string My_UI_SyncWizard_ScriptExecText = ResourceLoader.GetResString("My_UI_SyncWizard_ScriptExecText");
        public static readonly string My_UI_SyncWizard_CompleteCaption = ResourceLoader.GetResString("My_UI_SyncWizard_CompleteCaption");
        public static readonly string My_UI_SyncWizard_CompleteText = ResourceLoader.GetResString("My_UI_SyncWizard_CompleteText");
        public static readonly string My_UI_SyncWizard_WizardSuccess = ResourceLoader.GetResString("My_UI_SyncWizard_WizardSuccess");
        public static readonly string My_UI_SyncWizard_WizardComplete = ResourceLoader.GetResString("My_UI_SyncWizard_WizardComplete");
        public static readonly string My_UI_SyncWizard_Description = ResourceLoader.GetResString("My_UI_SyncWizard_Description");
        public static readonly string My_UI_SyncWizard_GenCompleted = ResourceLoader.GetResString("My_UI_SyncWizard_GenCompleted");
        public static readonly string My_UI_SyncWizard_ErrorsOccured = ResourceLoader.GetResString("My_UI_SyncWizard_ErrorsOccured");
        public static readonly string My_UI_SyncWizard_OpenedWithToad = ResourceLoader.GetResString("My_UI_SyncWizard_OpenedWithToad");
        public static readonly string My_UI_SyncWizard_Associated = ResourceLoader.GetResString("My_UI_SyncWizard_Associated");

        /// <summary>
        /// Walks the control tree depth first and sets FlatStyle.System on every ButtonBase, which
        /// includes check boxes and radio buttons. The walk returns at a button, so the children of
        /// a button are never visited.
        /// </summary>
        private void SetStyleForButtons(Control container)
		{
			if(container is ButtonBase)
			{
				(container as ButtonBase).FlatStyle = FlatStyle.System;
                return;
			}
			foreach(Control ctrl in container.Controls)
			{
				SetStyleForButtons(ctrl);
			}
		}

		private void LinkWizardForm_Canceled(object sender, Quest.Windows.UI.WizardControlEventArgs e)
		{
			// do nothing
		}

		#region Direction
		/// <summary>
		/// The direction page always leaves Next enabled, whatever direction is chosen.
		/// </summary>
		private void PageDirection_Selected(object sender, Quest.Windows.UI.WizardControlEventArgs e)
		{
			LinkWizardForm.SetButtonEnabled(Quest.Windows.UI.WizardButtonType.Next, true);
		}

		#endregion

        #region SelectedItems

        /// <summary>
        /// The tree is rebuilt only on forward arrival, using the direction chosen on the previous
        /// page. Returning to this page with Back keeps the tree built last time.
        /// </summary>
        private void PageSelectedItems_Selected(object sender, Quest.Windows.UI.WizardControlEventArgs e)
        {
            if (e.Direction == Quest.Windows.UI.WizardDirection.Forward)
            {
                // The current cursor is saved so that it can be put back after the possibly slow
                // build.
                Cursor wcursor = LinkWizardForm.Cursor;
                LinkWizardForm.Cursor = Cursors.WaitCursor;

                PageSelectedItems.BuildSelectedTree(PageDirection.IsSourceToTarget);

                LinkWizardForm.Cursor = wcursor;
            }
        }

        private void PageSelectedItems_Deselecting(object sender, Quest.Windows.UI.WizardControlEventArgs e)
        {
        }

        #endregion

        #region ScriptGeneration

        /// <summary>
        /// Next and Previous are disabled so the user can't leave while generation runs. The page
        /// later raises AutoForwardCompleted, which moves the wizard on.
        /// </summary>
        private void PageScriptGeneration_Selected(object sender, Quest.Windows.UI.WizardControlEventArgs e)
        {
            LinkWizardForm.SetButtonEnabled(Quest.Windows.UI.WizardButtonType.Next, false);
            LinkWizardForm.SetButtonEnabled(Quest.Windows.UI.WizardButtonType.Previous, false);
            if (e.Direction == Quest.Windows.UI.WizardDirection.Forward)
            {
                // Forward arrival starts generation for the chosen direction.
                // PageScriptGeneration_AutoForwardCompleted then selects the generation-completed
                // page.
                PageScriptGeneration.StartScriptGeneration(PageDirection.IsSourceToTarget);
            }
            else
            {
                // Arriving here backwards means Back was pressed on the generation-completed page.
                // The wizard jumps straight to the selected-items page, so generation is never
                // rerun by going back.
                LinkWizardForm.SelectStep(PageSelectedItems.StepName);
            }
        }

        private void PageGenerationCompleted_Selected(object sender, Quest.Windows.UI.WizardControlEventArgs e)
        {
            // Re-enables the two buttons that the script generation page disabled.
            LinkWizardForm.SetButtonEnabled(Quest.Windows.UI.WizardButtonType.Next, true);
            LinkWizardForm.SetButtonEnabled(Quest.Windows.UI.WizardButtonType.Previous, true);

            if (e.Direction == Quest.Windows.UI.WizardDirection.Forward)
            {
                // The script is copied only on forward arrival. Coming back from a later page
                // keeps the text already shown.
                PageGenerationCompleted.ScriptText = PageScriptGeneration.ScriptText;
            }
            // The script runs against SourceServer when IsSourceToTarget is true and against
            // TargetServer otherwise. This is the same pairing used in
            // GetConnectStrToQueryAnalyzer, DoOpenWithTOAD and PageCompleted_Selected. If that
            // server's connection IsFake, running is disabled and focus moves to the open option.
            if ((PageDirection.IsSourceToTarget == false && LinkWizardArgs.LinkParameters.TargetServer.Connection.Parameters.IsFake) ||
                (PageDirection.IsSourceToTarget == true && LinkWizardArgs.LinkParameters.SourceServer.Connection.Parameters.IsFake))
            {
                PageGenerationCompleted.ceRunScript.Enabled = false;
                PageGenerationCompleted.ceOpenScript.Focus();
            }
            else
            {
                PageGenerationCompleted.ceRunScript.Enabled = true;
            }
            m_btnSaveScript.Show();
        }

        /// <summary>
        /// The save button is hidden when leaving in either direction. The user's choices are
        /// stored only when moving forward, so the caller sees the last forward-committed values
        /// after the dialog closes.
        /// </summary>
        private void PageGenerationCompleted_Deselected(object sender, Quest.Windows.UI.WizardControlEventArgs e)
        {
            m_btnSaveScript.Hide();

            if (e.Direction == Quest.Windows.UI.WizardDirection.Forward)
            {
                LinkWizardArgs.NeedOpenScript = PageGenerationCompleted.IsOpenChecked; 
                LinkWizardArgs.GenerateSelfExe = PageGenerationCompleted.IsGenerateSelfExeChecked;
                LinkWizardArgs.ScriptText = PageScriptGeneration.ScriptText;
            }
        }

        /// <summary>
        /// Places the save button in the same parent as the form's "btnHelp" control, so the form
        /// must contain a control with that name. The button sits at X = 11 and 2 pixels above the
        /// help button. For example, a help button at Y = 360 puts the save button at (11, 358).
        /// </summary>
        private void AddButton()
        {
            Control ctrHelp = FindControl(LinkWizardForm, "btnHelp");
            Control container = ctrHelp.Parent;
            // If this button is already inside the container, the method returns, so a repeated
            // call does not add a second button.
            if (container.Contains(m_btnSaveScript))
                return;

            m_btnSaveScript = new Button();
            m_btnSaveScript.Name = "m_btnSaveScript";
            m_btnSaveScript.Text = My_UI_SyncWizard_SaveScript;
            m_btnSaveScript.FlatStyle = FlatStyle.System;
            m_btnSaveScript.Size = new Size(78, 22);
            m_btnSaveScript.Click += new EventHandler(m_btnSaveScript_Click);
            m_btnSaveScript.Location = new Point(11, ctrHelp.Location.Y - 2);
            container.Controls.Add(m_btnSaveScript);
            m_btnSaveScript.BringToFront();
        }

        /// <summary>
        /// Depth-first, pre-order search. Each child's own name is checked before its subtree, and
        /// the first match wins. For example, a form whose panel holds btnHelp returns btnHelp
        /// after the panel's subtree is searched. It returns null when no control has the name.
        /// </summary>
        private Control FindControl(Control container, String name)
        {
            foreach (Control ctrl in container.Controls)
            {
                if (ctrl.Name != null && ctrl.Name == name)
                {
                    return ctrl;
                }
                Control ctrlCurrent = FindControl(ctrl, name);
                if (ctrlCurrent != null)
                {
                    return ctrlCurrent;
                }
            }

            return null;
        }

        /// <summary>
        /// Suggests Sync.sql in the user's temp folder. It writes the generation page's current
        /// ScriptText, the same text copied into the completed page. Cancelling the dialog writes
        /// nothing.
        /// </summary>
        private void m_btnSaveScript_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = "sql";
            dlg.FileName = "Sync.sql";
            dlg.Filter = My_UI_SyncWizard_SyncFile + " (*.sql)|*.sql";
            dlg.RestoreDirectory = true;
            dlg.InitialDirectory = System.IO.Path.GetTempPath();
            dlg.Title = My_UI_SyncWizard_ChooseFolder;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.SaveScriptToFile(dlg.FileName, PageScriptGeneration.ScriptText);
            }
        }

        /// <summary>
        /// The file is written first, then opened. Because GetConnectStr returns String.Empty, the
        /// connection string is empty and Process.Start(file) opens the file with whatever program
        /// the shell associates with its extension. Any exception, including one from creating the
        /// file, goes to ExceptionCore and is not rethrown.
        /// </summary>
        private void DoOpenWithQA(string file, string script)
        {
            try
            {
                this.SaveScriptToFile(file, script);
                string connectStr = GetConnectStrToQueryAnalyzer(file);
                if (connectStr != String.Empty)
                    System.Diagnostics.Process.Start("isqlw.exe", connectStr);
                else
                    System.Diagnostics.Process.Start(file);
            }
            catch (Exception e)
            {
                ExceptionCore.SendException(e);
            }
        }

        /// <summary>
        /// Chooses the server with the same direction pairing as the Run check: SourceServer when
        /// IsSourceToTarget is true, otherwise TargetServer.
        /// </summary>
        private string GetConnectStrToQueryAnalyzer(string filename)
        {
            if (PageDirection.IsSourceToTarget)
                return GetConnectStr(LinkWizardArgs.LinkParameters.SourceServer, filename);
            else
                return GetConnectStr(LinkWizardArgs.LinkParameters.TargetServer, filename);
        }

        /// <summary>
        /// Returns String.Empty for every server and file name. Callers treat an empty result as
        /// "open the file directly".
        /// </summary>
        private string GetConnectStr(ICNSNode server, string filename)
        {
            return  String.Empty;           
        }

        /// <summary>
        /// Overwrites the file (append is false) and writes UTF-16 through Encoding.Unicode, with
        /// that encoding's byte-order mark.
        /// </summary>
        private bool SaveScriptToFile(string filename, string script)
        {
            // The writer is created outside the try block, so a bad path or locked file throws to
            // the caller instead of returning false.
            System.IO.StreamWriter textWriter = new System.IO.StreamWriter(filename, false, System.Text.Encoding.Unicode);
            try
            {
                // Writing character by character gives the same content as writing the whole
                // string. A null script throws inside the try block and is reported, and the
                // method returns false.
                for (int i = 0; i < script.Length; i++)
                {
                    textWriter.Write(script[i]);
                }
            }
            catch (Exception ex)
            {
                ExceptionCore.SendException(ex);
                return false;
            }
            finally
            {
                // Closes the file on both success and failure, before either return takes effect.
                textWriter.Close();
            }
            return true;
        }
        #endregion

        #region ScriptExecution

        /// <summary>
        /// Acts only on forward arrival. When Run is checked, execution starts with the generated
        /// script tree and PageScriptExecution_AutoForwardCompleted later moves on to the finish
        /// page. When Run is unchecked, this page is skipped straight to the finish page.
        /// </summary>
        private void PageScriptExecution_Selected(object sender, Quest.Windows.UI.WizardControlEventArgs e)
        {
            if (e.Direction == Quest.Windows.UI.WizardDirection.Forward)
            {
                if (PageGenerationCompleted.IsRunChecked)
                {
                    // Stops a second run after the user has gone back and forward again. The
                    // message is shown and the wizard stays on this page.
                    if (!PageScriptExecution.ScriptBeenExecuted)
                    {
                        PageScriptExecution.StartScriptExecution(PageDirection.IsSourceToTarget, PageScriptGeneration.ITreeScript);
                    }
                    else
                    {
                        MessageBox.Show(My_UI_SyncWizard_AlreadyExecuted);
                    }
                }
                else
                {
                    LinkWizardForm.SelectStep(PageCompleted.StepName);
                }
            }
        }
        #endregion

        #region PageCompleted
        private void PageCompleted_Selected(object sender, Quest.Windows.UI.WizardControlEventArgs e)
        {
            // Back is disabled on the finish page. Cancel is enabled only when the open-script
            // option is checked.
            LinkWizardForm.SetButtonEnabled(Quest.Windows.UI.WizardButtonType.Previous, false);

            if (PageGenerationCompleted.ceOpenScript.Checked)
            {
                LinkWizardForm.SetButtonEnabled(Quest.Windows.UI.WizardButtonType.Cancel, true);
            }
            else
            {
                LinkWizardForm.SetButtonEnabled(Quest.Windows.UI.WizardButtonType.Cancel, false);
            }

            // A null or empty ErrMessage counts as success. Any other text is shown after a line
            // break below the errors heading.
            if (PageScriptExecution.ErrMessage == string.Empty || PageScriptExecution.ErrMessage == null)
            {
                PageCompleted.TopText = My_UI_SyncWizard_ScriptSuccess;

                if (PageGenerationCompleted.ceOpenScript.Checked)
                {
                    // When the script is to be opened, the summary names TOAD for WhoUseIt.Toad
                    // and the associated program for any other UsedBy value. Otherwise it names
                    // the server the script ran against.
                    if (LinkWizardArgs.LinkParameters.UsedBy == WhoUseIt.Toad)
                        PageCompleted.Summary = My_UI_SyncWizard_OpenedWithToad + " TOAD.";
                    else
                        PageCompleted.Summary = My_UI_SyncWizard_OpenedWithToad + " " + My_UI_SyncWizard_Associated;
                }
                else
                {
                    if (!PageDirection.IsSourceToTarget)
                        PageCompleted.Summary = String.Format(My_UI_SyncWizard_ScriptComplete, LinkWizardArgs.LinkParameters.TargetServer.Name) + ".";
                    else
                        PageCompleted.Summary = String.Format(My_UI_SyncWizard_ScriptComplete, LinkWizardArgs.LinkParameters.SourceServer.Name) + ".";
                }
            }
            else
            {
                PageCompleted.TopText = My_UI_SyncWizard_ScriptErrors;
                PageCompleted.Summary = My_UI_SyncWizard_ErrorsOccured + "\r\n" + PageScriptExecution.ErrMessage;
            }
            
        }

        /// <summary>
        /// Runs when the wizard finishes and does something only if the open-script option is
        /// checked. WhoUseIt.QueryAnalyzer writes "Sync.sql", a relative path resolved against the
        /// current directory. Every other UsedBy value hands the text to the script-generate event.
        /// </summary>
        private void LinkWizardForm_Finished(object sender, Quest.Windows.UI.WizardControlEventArgs e)
        {
            if (PageGenerationCompleted.IsOpenChecked)
            {
                if (LinkWizardArgs.LinkParameters.UsedBy == WhoUseIt.QueryAnalyzer)
                    DoOpenWithQA("Sync.sql", PageScriptGeneration.ScriptText);
                else
                {
                    DoOpenWithTOAD(PageScriptGeneration.ScriptText, !PageDirection.IsSourceToTarget);
                }
            }
        }

        /// <summary>
        /// When direction is true the TargetServer connection is used, otherwise SourceServer. The
        /// caller passes !IsSourceToTarget, so source-to-target ends up with SourceServer, matching
        /// the Run check.
        /// </summary>
        private void DoOpenWithTOAD(string scriptText, bool direction)
        {
            ICNSConnection cs;

            if (direction)
                cs = LinkWizardArgs.LinkParameters.TargetServer.Connection;
            else
                cs = LinkWizardArgs.LinkParameters.SourceServer.Connection;

            ScriptMyGeneratedEventArgs scriptArgs = new ScriptMyGeneratedEventArgs();
            scriptArgs.ScriptText = scriptText;
            scriptArgs.ConnectParams = cs.Parameters;

            // Only raises the event with the script text and connection parameters. What happens
            // to the script is decided by whatever handles RaiseScriptGenerate.
            LinkWizardArgs.LinkParameters.RaiseScriptGenerate(this, scriptArgs);
        }
        #endregion

        /// <summary>
        /// Fired by the generation page when it finishes. Moving to the completed page re-enables
        /// the buttons disabled at the start of generation.
        /// </summary>
        private void PageScriptGeneration_AutoForwardCompleted(object sender, EventArgs e)
        {
            LinkWizardForm.SelectStep(PageGenerationCompleted.StepName);
        }

        /// <summary>
        /// Fired by the execution page when it finishes, moving to the finish page so its summary
        /// can read ErrMessage.
        /// </summary>
        private void PageScriptExecution_AutoForwardCompleted(object sender, EventArgs e)
        {
            LinkWizardForm.SelectStep(PageCompleted.StepName);
        }

        private void PageScriptGeneration_Deselected(object sender, Quest.Windows.UI.WizardControlEventArgs e)
        {

        }
		/// <summary>
		/// Checks that exist any mapped nodes
		/// </summary>
		/// <returns> false means that no mapping were done </returns>
		private bool IsAnyChecked(SyncTreeView tree)
		{
			// Only top-level nodes are examined. Indeterminate counts as checked, so a parent with
			// any checked child is enough. An empty tree returns false, which gives a wizard with
			// only the welcome page.
			foreach(SyncTreeNode node in tree.Nodes)
			{
				if(node.CheckState == CheckStateAdv.Checked || node.CheckState == CheckStateAdv.Indeterminate)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Only stores the args. No form or page exists until Start is called.
		/// </summary>
		public WizardSyncDlg(object sender, SyncWizardEventArgs args)
		{
			this.LinkWizardArgs = args;
		}

		/// <summary>
		/// Blocks until the modal wizard closes. Pages become steps in the order they are added.
		/// </summary>
		public void Start()
		{
			this.LinkWizardForm = new DCWizardForm(Quest.Windows.UI.WizardMode.Wizard);
            LinkWizardForm.SetInstance(LinkWizardArgs.InstanceEnvironment);

            // Computed before any page is built because it decides whether the full page chain is
            // created at all.
            bool isAnyChecked = IsAnyChecked(this.LinkWizardArgs.Tree);

			LinkWizardForm.LinkParameters = this.LinkWizardArgs.LinkParameters;
			
			LinkWizardForm.KeyPreview = true;

			LinkWizardForm.SetButtonText(Quest.Windows.UI.WizardButtonType.Previous, My_UI_SyncWizard_Back);
			LinkWizardForm.SetButtonText(Quest.Windows.UI.WizardButtonType.Next, My_UI_SyncWizard_Next);
			
			LinkWizardForm.Text = My_UI_SyncWizard_SyncWizard;
			LinkWizardForm.ExitMessage = My_UI_SyncWizard_Closing;
			// With AlwaysAskExitMessage set, closing the wizard asks for confirmation with the
			// closing text.
			LinkWizardForm.AlwaysAskExitMessage = true;
			LinkWizardForm.AllowBackNext = true;
			LinkWizardForm.Size = new Size(590, 420);
			LinkWizardForm.ControlBox = true;
			LinkWizardForm.StartPosition = FormStartPosition.CenterScreen;
			LinkWizardForm.ShowNavigationPanel = false;

			LinkWizardForm.Canceled += new Quest.Windows.UI.WizardControlEventHandler(LinkWizardForm_Canceled);
            #region Welcome
            PageWelcome = new SyncWelcomePage();

            this.PageWelcome.Caption = My_UI_SyncWizard_Caption;
            this.PageWelcome.Name = "Welcome";
            this.PageWelcome.StepName = "StepWelcome";
            this.PageWelcome.HelpPageName = "WizardWrapper.HelpPageName0";
			this.PageWelcome.TopBanner = BitmapGetter.GetImage("Quest.Compare.Schema.MySQL.UI.Images.direct.bmp");
            this.PageWelcome.LeftBackground = BitmapGetter.GetImage("Quest.Compare.Schema.MySQL.UI.Images.img-install-interior-pg-left.bmp");
            this.PageWelcome.Title = My_UI_SyncWizard_WelcomeTitle;
            this.PageWelcome.Description = My_UI_SyncWizard_WelcomeDescription;

			LinkWizardForm.Add(PageWelcome);
            #endregion

            // The full chain and the Finished handler exist only in this branch. Every page
            // handler and the RecompareAfter read below depend on it.
            if (isAnyChecked)
            {
                #region Direction

                PageDirection = new SyncDirectionPage(LinkWizardArgs.LinkParameters);
                this.PageDirection.BannerCaption = My_UI_SyncWizard_DirectionCaption;
                this.PageDirection.BannerText = My_UI_SyncWizard_DirectionText;
                this.PageDirection.Caption = My_UI_SyncWizard_Caption;
                this.PageDirection.Name = "SyncronizationDirection";
                this.PageDirection.StepName = "StepSyncronizationDirection";
                this.PageDirection.HelpPageName = "WizardWrapper.HelpPageName1";
                this.PageDirection.TopBanner = BitmapGetter.GetImage("Quest.Compare.Schema.MySQL.UI.Images.direct.bmp");
                this.PageDirection.Selected += new Quest.Windows.UI.WizardControlEventHandler(this.PageDirection_Selected);

                LinkWizardForm.Add(PageDirection);
                #endregion

                #region SelectedItems

                PageSelectedItems = new SyncSelectedItems(LinkWizardArgs.LinkParameters);
                this.PageSelectedItems.BannerCaption = "Objects Synchronization Preview";
                this.PageSelectedItems.BannerText = "The following objects have been selected for synchronization, or have been added to the list automatically to maintain server integrity.";
                this.PageSelectedItems.Caption = "Overview";
                this.PageSelectedItems.Name = "Name33";
                this.PageSelectedItems.StepName = "StepName33";
                this.PageSelectedItems.HelpPageName = "WizardWrapper.HelpPageName33";
                this.PageSelectedItems.Selected += new Quest.Windows.UI.WizardControlEventHandler(this.PageSelectedItems_Selected);
                this.PageSelectedItems.Deselecting += new Quest.Windows.UI.WizardControlEventHandler(this.PageSelectedItems_Deselecting);
                this.PageSelectedItems.TopBanner = BitmapGetter.GetImage("Quest.Compare.Schema.MSSQL.Schema.UI.Images.select.gif");

                LinkWizardForm.Add(PageSelectedItems);
                #endregion

                #region ScriptGeneration

                PageScriptGeneration = new SyncGenerationScriptPage(LinkWizardArgs.LinkParameters);
                this.PageScriptGeneration.BannerCaption = My_UI_SyncWizard_ScriptGenCaption;
                this.PageScriptGeneration.BannerText = My_UI_SyncWizard_ScriptGenText;
                this.PageScriptGeneration.Caption = My_UI_SyncWizard_Caption;
                this.PageScriptGeneration.Name = "ScriptGeneration";
                this.PageScriptGeneration.StepName = "StepScriptGeneration";
                this.PageScriptGeneration.TopBanner = BitmapGetter.GetImage("Quest.Compare.Schema.MySQL.UI.Images.direct.bmp");
                this.PageScriptGeneration.Selected += new Quest.Windows.UI.WizardControlEventHandler(this.PageScriptGeneration_Selected);
                this.PageScriptGeneration.Deselected += new Quest.Windows.UI.WizardControlEventHandler(this.PageScriptGeneration_Deselected);
                this.PageScriptGeneration.AutoForwardCompleted += new System.EventHandler(PageScriptGeneration_AutoForwardCompleted);

                LinkWizardForm.Add(PageScriptGeneration);
                #endregion

                #region PageGenerationCompleted

                PageGenerationCompleted = new SyncGenerationCompletedPage(LinkWizardArgs.LinkParameters);
                this.PageGenerationCompleted.BannerCaption = My_UI_SyncWizard_GenCompleted;
                this.PageGenerationCompleted.BannerText = "The synchronization script was generated successfully. Select an option for using the script.";
                this.PageGenerationCompleted.Caption = My_UI_SyncWizard_Caption;
                this.PageGenerationCompleted.Name = "ScriptGenerationCompleted";
                this.PageGenerationCompleted.StepName = "StepScriptGenerationCompleted";
                this.PageGenerationCompleted.TopBanner = BitmapGetter.GetImage("Quest.Compare.Schema.MySQL.UI.Images.direct.bmp");
                this.PageGenerationCompleted.Selected += new Quest.Windows.UI.WizardControlEventHandler(this.PageGenerationCompleted_Selected);
                this.PageGenerationCompleted.Deselected += new Quest.Windows.UI.WizardControlEventHandler(this.PageGenerationCompleted_Deselected);

                LinkWizardForm.Add(PageGenerationCompleted);
                #endregion

                #region ScriptExecution

                PageScriptExecution = new SyncScriptExecutionPage(LinkWizardArgs.LinkParameters);
                this.PageScriptExecution.BannerCaption = My_UI_SyncWizard_ScriptExecCaption;
                this.PageScriptExecution.BannerText = My_UI_SyncWizard_ScriptExecText;
                this.PageScriptExecution.Caption = My_UI_SyncWizard_Caption;
                this.PageScriptExecution.Name = "ScriptExecution";
                this.PageScriptExecution.StepName = "StepScriptexecution";
                this.PageScriptExecution.TopBanner = BitmapGetter.GetImage("Quest.Compare.Schema.MySQL.UI.Images.direct.bmp");
                this.PageScriptExecution.Selected += new Quest.Windows.UI.WizardControlEventHandler(this.PageScriptExecution_Selected);
                this.PageScriptExecution.AutoForwardCompleted += new System.EventHandler(PageScriptExecution_AutoForwardCompleted);

                LinkWizardForm.Add(PageScriptExecution);
                #endregion

                #region PageCompleted

                PageCompleted = new SyncFinishPage();
                this.PageCompleted.BannerCaption = My_UI_SyncWizard_CompleteCaption;
                this.PageCompleted.BannerText = My_UI_SyncWizard_CompleteText;
                this.PageCompleted.Caption = My_UI_SyncWizard_Caption;
                this.PageCompleted.Name = "Complete";
                this.PageCompleted.StepName = "StepComplete";
                this.PageCompleted.TopBanner = BitmapGetter.GetImage("Quest.Compare.Schema.MySQL.UI.Images.direct.bmp");
                this.PageCompleted.LeftBackground = BitmapGetter.GetImage("Quest.Compare.Schema.MySQL.UI.Images.img-install-interior-pg-left.bmp");
                this.PageCompleted.TopText = My_UI_SyncWizard_WizardSuccess;
                this.PageCompleted.Title = My_UI_SyncWizard_WizardComplete;
                this.PageCompleted.Selected += new Quest.Windows.UI.WizardControlEventHandler(this.PageCompleted_Selected);
            
                LinkWizardForm.Add(PageCompleted);
                #endregion
                // The save button is created after the pages and hidden at once. It is shown only
                // while the generation-completed page is active.
                AddButton();
                m_btnSaveScript.Hide();
                // Finished is wired only here because its handler reads the generation pages,
                // which do not exist in the welcome-only case.
                LinkWizardForm.Finished += new Quest.Windows.UI.WizardControlEventHandler(this.LinkWizardForm_Finished);
            }
            else
            {
                // No checked nodes, so the welcome page carries an alternate description and the
                // wizard has a single page.
                PageWelcome.Description = My_UI_SyncWizard_Description;
            }

            // Runs after all pages are added, so their buttons, check boxes and radio buttons also
            // get the system style.
            SetStyleForButtons(LinkWizardForm);

            DialogResult result = LinkWizardForm.ShowDialog();

            // ReturnState is true only for DialogResult.OK. Cancelling or closing gives false.
            LinkWizardArgs.ReturnState =  result == DialogResult.OK;
            if (isAnyChecked)
            {
                // Read only when the completed page exists. In the welcome-only case the args keep
                // their previous RecompareAfter value.
                LinkWizardArgs.RecompareAfter = this.PageGenerationCompleted.RecompareAfter;
            }
        }

        #region Properties

        /// <summary>
        /// The page properties just wrap their fields. The inequality check before each assignment
        /// does not change the result.
        /// </summary>
        public Quest.Compare.Schema.MySQL.UI.WizardPages.SyncWelcomePage PageWelcome
		{
			get
			{
				return m_PageWelcome;
			}
			set
			{
				if (m_PageWelcome != value)
				{
					m_PageWelcome = value;
				}
			}
		}
		public Quest.Compare.Schema.MySQL.UI.WizardPages.SyncDirectionPage PageDirection
		{
			get
			{
				return m_PageDirection;
			}
			set
			{
				if (m_PageDirection != value)
				{
					m_PageDirection = value;
				}
			}
		}
        public Quest.Compare.Schema.MySQL.UI.WizardPages.SyncGenerationScriptPage PageScriptGeneration
		{
			get
			{
				return m_PageScriptGeneration;
			}
			set
			{
				if (m_PageScriptGeneration != value)
				{
					m_PageScriptGeneration = value;
				}
			}
		}
        public Quest.Compare.Schema.MySQL.UI.WizardPages.SyncGenerationCompletedPage PageGenerationCompleted
        {
            get
            {
                return m_PageGenerationCompleted;
            }
            set
            {
                if (m_PageGenerationCompleted != value)
                {
                    m_PageGenerationCompleted = value;
                }
            }
        }
        public Quest.Compare.Schema.MySQL.UI.WizardPages.SyncScriptExecutionPage PageScriptExecution
        {
            get
            {
                return m_PageScriptExecution;
            }
            set
            {
                if (m_PageScriptExecution != value)
                {
                    m_PageScriptExecution = value;
                }
            }
        }
        
        public Quest.Compare.Schema.MySQL.UI.WizardPages.SyncFinishPage PageCompleted
		{
			get
			{
				return m_PageCompleted;
			}
			set
			{
				if (m_PageCompleted != value)
				{
					m_PageCompleted = value;
				}
			}
		}
        public Quest.Compare.Schema.MySQL.UI.WizardPages.SyncSelectedItems PageSelectedItems
        {
            get
            {
                return m_PageSelectedItems;
            }
            set
            {
                if (m_PageSelectedItems != value)
                {
                    m_PageSelectedItems = value;
                }
            }
        }

        /// <summary>
        /// Holds the same object passed to the constructor. Start and the handlers both read from
        /// it and write results into it.
        /// </summary>
        public SyncWizardEventArgs LinkWizardArgs
        {
            get
            {
                return m_LinkWizardArgs;
            }
            set
            {
                if (m_LinkWizardArgs != value)
                {
                    m_LinkWizardArgs = value;
                }
            }
        }

        /// <summary>
        /// Null until Start assigns a new DCWizardForm. Each call to Start replaces it with a fresh
        /// form.
        /// </summary>
        public DCWizardForm LinkWizardForm
        {
            get
            {
                return m_LinkWizardForm;
            }
            set
            {
                if (m_LinkWizardForm != value)
                {
                    m_LinkWizardForm = value;
                }
            }
        }
        #endregion

    }
}
