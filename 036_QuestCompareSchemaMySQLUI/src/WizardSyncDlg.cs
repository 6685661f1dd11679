/*
 * Runs a modal synchronization wizard on a DCWizardForm. Start builds the pages from the
 * SyncWizardEventArgs passed to the constructor, shows the form, and writes the outcome back into
 * those args. If at least one top-level node of the args' tree is checked, Start adds the pages
 * welcome, direction, selected items, script generation, generation completed, script execution
 * and finish, in that order; otherwise it adds only the welcome page. The page event handlers
 * share the page fields and move the user between steps. They carry the script text from the
 * generation page to later pages and into the args. After Finish, the script can be opened from a
 * file or handed to subscribers of the link parameters' script event.
 */
namespace Quest.Compare.Schema.MySQL.UI
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Diagnostics;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	using Quest.Windows.UI;
	using Quest.Compare.General.UI;
	using Quest.Compare.General.Sys;
	using Quest.Compare.General.SysInterfaces;
	using Quest.Compare.Schema.Common.PlInterfaces;
	
	public class WizardSyncDlg    
	{
        /// <summary>
        /// Display strings are read from resources once, when the type is first initialized, and
        /// every wizard instance shares them. Several are format strings or prefixes that the
        /// handlers below complete with server names or error text.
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
        /// Page fields stay null until Start creates them, and only the welcome page is created
        /// when no tree node is checked. The handlers read these fields without null checks and are
        /// attached only to pages that Start built.
        /// </summary>
        private WizardPages.SyncWelcomePage m_PageWelcome;
		private WizardPages.SyncDirectionPage m_PageDirection = null;
        private WizardPages.SyncGenerationScriptPage m_PageScriptGeneration;
        private WizardPages.SyncGenerationCompletedPage m_PageGenerationCompleted;
		private WizardPages.SyncScriptExecutionPage m_PageScriptExecution;
        private WizardPages.SyncSelectedItems m_PageSelectedItems;
        
        private WizardPages.SyncFinishPage m_PageCompleted;
		/// <summary>
		/// Extra button that AddButton places next to the form's help button. It is visible only
		/// while the generation-completed page is current.
		/// </summary>
		private Button m_btnSaveScript;

		/// <summary>
		/// Walks the control tree recursively and sets the system flat style on each ButtonBase. A
		/// button ends the descent at that point; any other control has its children visited. Start
		/// calls this on the whole form right before showing it, so every page and button added
		/// earlier gets the style.
		/// </summary>
		private void SetStyleForButtons(Control container) 
		{
			if (container is System.Windows.Forms.ButtonBase)
			{
				if(container is System.Windows.Forms.ButtonBase)
				{
					(container as System.Windows.Forms.ButtonBase).FlatStyle = FlatStyle.System;
					return;
				}
			}

			foreach(Control c in container.Controls)
				SetStyleForButtons(c);
		}

        private Quest.Compare.Schema.MySQL.UI.SyncWizardEventArgs m_LinkWizardArgs;
        /// <summary>
        /// Only stores the arguments; sender is not kept. No form or page exists until Start is
        /// called.
        /// </summary>
        public WizardSyncDlg(System.Object sender, SyncWizardEventArgs args)
        {
            m_LinkWizardArgs = args;
        }

        public Quest.Compare.Schema.MySQL.UI.WizardPages.SyncWelcomePage PageWelcome
        {
            get
            {
                return this.m_PageWelcome;
            }
            set
            {
                if (this.m_PageWelcome != value)
                {
                    this.m_PageWelcome = value;
                }
            }
        }

        /// <summary>
        /// Most handlers read IsSourceToTarget from this page to choose between SourceServer and
        /// TargetServer. The field stays null when no tree node is checked.
        /// </summary>
        public Quest.Compare.Schema.MySQL.UI.WizardPages.SyncDirectionPage PageDirection
        {
            get
            {
                return this.m_PageDirection;
            }
            set
            {
                if (this.m_PageDirection != value)
                {
                    this.m_PageDirection = value;
                }
            }
        }

        public Quest.Compare.Schema.MySQL.UI.WizardPages.SyncGenerationScriptPage PageScriptGeneration
        {
            get
            {
                return this.m_PageScriptGeneration;
            }
            set
            {
                if (this.m_PageScriptGeneration != value)
                {
                    this.m_PageScriptGeneration = value;
                }
            }
        }

        public Quest.Compare.Schema.MySQL.UI.WizardPages.SyncGenerationCompletedPage PageGenerationCompleted
        {
            get
            {
                return this.m_PageGenerationCompleted;
            }
            set
            {
                if (this.m_PageGenerationCompleted != value)
                {
                    this.m_PageGenerationCompleted = value;
                }
            }
        }

        public Quest.Compare.Schema.MySQL.UI.WizardPages.SyncScriptExecutionPage PageScriptExecution
        {
            get
            {
                return this.m_PageScriptExecution;
            }
            set
            {
                if (this.m_PageScriptExecution != value)
                {
                    this.m_PageScriptExecution = value;
                }
            }
        }

        public Quest.Compare.Schema.MySQL.UI.WizardPages.SyncFinishPage PageCompleted
        {
            get
            {
                return this.m_PageCompleted;
            }
            set
            {
                if (this.m_PageCompleted != value)
                {
                    this.m_PageCompleted = value;
                }
            }
        }
        public Quest.Compare.Schema.MySQL.UI.WizardPages.SyncSelectedItems PageSelectedItems
        {
            get
            {
                return this.m_PageSelectedItems;
            }
            set
            {
                if (this.m_PageSelectedItems != value)
                {
                    this.m_PageSelectedItems = value;
                }
            }
        }

        public Quest.Compare.Schema.MySQL.UI.SyncWizardEventArgs LinkWizardArgs
        {
            get
            {
                return this.m_LinkWizardArgs;
            }
            set
            {
                if (this.m_LinkWizardArgs != value)
                {
                    this.m_LinkWizardArgs = value;
                }
            }
        }

        /// <summary>
        /// Start creates a new form on each call. Handlers use it to enable buttons and to jump
        /// between steps by StepName.
        /// </summary>
        private Quest.Compare.Schema.MySQL.UI.DCWizardForm m_LinkWizardForm;
        public DCWizardForm LinkWizardForm
        {
            get
            {
                return this.m_LinkWizardForm;
            }
            set
            {
                if (this.m_LinkWizardForm != value)
                {
                    this.m_LinkWizardForm = value;
                }
            }
        }

        /// <summary>
        /// Builds the form and its pages, then blocks in ShowDialog until the wizard closes.
        /// ReturnState is true only for DialogResult.OK. RecompareAfter is copied only when the
        /// full page set was built, because PageGenerationCompleted is null otherwise.
        /// </summary>
        public void Start()
        {
            LinkWizardForm = new DCWizardForm(Quest.Windows.UI.WizardMode.BackStack);
            LinkWizardForm.SetInstance(LinkWizardArgs.InstanceEnvironment);
            // Computed before any page is built, because it decides which pages exist. With no
            // checked or partially checked top-level node, the user sees only the welcome page
            // with an alternative description.
            bool anyChecked = IsAnyChecked(LinkWizardArgs.Tree);
            LinkWizardForm.LinkParameters = LinkWizardArgs.LinkParameters;
            this.LinkWizardForm.KeyPreview = true;
            LinkWizardForm.SetButtonText(WizardButtonType.Back, My_UI_SyncWizard_Back);
            LinkWizardForm.SetButtonText(WizardButtonType.Forward, My_UI_SyncWizard_Next);
            LinkWizardForm.Text = My_UI_SyncWizard_SyncWizard;
            LinkWizardForm.ExitMessage = My_UI_SyncWizard_Closing;
            LinkWizardForm.AlwaysAskExitMessage = true;
            LinkWizardForm.AllowBackNext = true;
            LinkWizardForm.Size = new System.Drawing.Size(590, 420);
            LinkWizardForm.ControlBox = true;
            LinkWizardForm.StartPosition = FormStartPosition.CenterScreen;
            LinkWizardForm.ShowNavigationPanel = false;

            LinkWizardForm.Canceled += new Quest.Windows.UI.WizardControlEventHandler(this.LinkWizardForm_Canceled);

            this.PageWelcome = new Quest.Compare.Schema.MySQL.UI.WizardPages.SyncWelcomePage();   
            this.PageWelcome.Caption = My_UI_SyncWizard_Caption;
            this.PageWelcome.Name = "Welcome";
            this.PageWelcome.StepName = "StepWelcome";
            this.PageWelcome.HelpPageName = "WizardWrapper.HelpPageName0";
            this.PageWelcome.TopBanner = BitmapGetter.GetImage("Quest.Compare.Schema.MySQL.UI.Images.direct.bmp");
            this.PageWelcome.LeftBackground = BitmapGetter.GetImage("Quest.Compare.Schema.MySQL.UI.Images.img-install-interior-pg-left.bmp");
            this.PageWelcome.Title = My_UI_SyncWizard_WelcomeTitle;
            this.PageWelcome.Description = My_UI_SyncWizard_WelcomeDescription;
            // Pages are added one after another. SelectStep calls in the handlers find pages by
            // StepName, so those names must stay unique and match the names read from the page
            // fields.
            LinkWizardForm.Add(this.PageWelcome);

            //StepSyncronizationDirection
            if (anyChecked)
            {
                // Every page after the welcome page is constructed with the same LinkParameters
                // object from the args.
                this.PageDirection = new WizardPages.SyncDirectionPage(LinkWizardArgs.LinkParameters);
                this.PageDirection.BannerCaption = My_UI_SyncWizard_DirectionCaption;
                this.PageDirection.BannerText = My_UI_SyncWizard_DirectionText;
                this.PageDirection.Caption = My_UI_SyncWizard_Caption;
                this.PageDirection.Name = "SyncronizationDirection";
                this.PageDirection.StepName = "StepSyncronizationDirection";
                this.PageDirection.HelpPageName = "WizardWrapper.HelpPageName1";
                this.PageDirection.TopBanner = BitmapGetter.GetImage("Quest.Compare.Schema.MySQL.UI.Images.direct.bmp");
                // Selecting this page re-enables Forward. The script generation page turns Forward
                // off while it works.
                this.PageDirection.Selected += new Quest.Windows.UI.WizardControlEventHandler(this.PageDirection_Selected);
                LinkWizardForm.Add(this.PageDirection);


                //StepName33
                this.PageSelectedItems = new WizardPages.SyncSelectedItems(LinkWizardArgs.LinkParameters);

                this.PageSelectedItems.BannerCaption = "Objects Synchronization Preview";
                this.PageSelectedItems.BannerText = "The following objects have been selected for synchronization, or have been added to the list automatically to maintain server integrity.";
                this.PageSelectedItems.Caption = "Overview";
                this.PageSelectedItems.Name = "Name33";
                this.PageSelectedItems.StepName = "StepName33";
                this.PageSelectedItems.HelpPageName = "WizardWrapper.HelpPageName33";
                // Selected rebuilds the preview tree on forward arrival, using the direction
                // chosen on the direction page.
                this.PageSelectedItems.Selected += new Quest.Windows.UI.WizardControlEventHandler(this.PageSelectedItems_Selected);
                this.PageSelectedItems.Deselecting += new Quest.Windows.UI.WizardControlEventHandler(this.PageSelectedItems_Deselecting);
                this.PageSelectedItems.TopBanner =
                    BitmapGetter.GetImage("Quest.Compare.Schema.MSSQL.Schema.UI.Images.select.gif");
                LinkWizardForm.Add(this.PageSelectedItems);


                //StepScriptGeneration
                this.PageScriptGeneration = new WizardPages.SyncGenerationScriptPage(LinkWizardArgs.LinkParameters);

                this.PageScriptGeneration.BannerCaption = My_UI_SyncWizard_ScriptGenCaption;
                this.PageScriptGeneration.BannerText = My_UI_SyncWizard_ScriptGenText;
                this.PageScriptGeneration.Caption = My_UI_SyncWizard_Caption;
                this.PageScriptGeneration.Name = "ScriptGeneration";
                this.PageScriptGeneration.StepName = "StepScriptGeneration";
                this.PageScriptGeneration.TopBanner = BitmapGetter.GetImage("Quest.Compare.Schema.MySQL.UI.Images.direct.bmp");
                // Selected starts generation, and the page's AutoForwardCompleted event moves on
                // to the generation-completed step. The user does not navigate away from this page
                // with the buttons.
                this.PageScriptGeneration.Selected += new Quest.Windows.UI.WizardControlEventHandler(this.PageScriptGeneration_Selected);
                this.PageScriptGeneration.Deselected += new Quest.Windows.UI.WizardControlEventHandler(this.PageScriptGeneration_Deselected);
                this.PageScriptGeneration.AutoForwardCompleted += new System.EventHandler(this.PageScriptGeneration_AutoForwardCompleted);
                LinkWizardForm.Add(this.PageScriptGeneration);

                //StepScriptGenerationCompleted
                this.PageGenerationCompleted = new WizardPages.SyncGenerationCompletedPage(LinkWizardArgs.LinkParameters);
                
                this.PageGenerationCompleted.BannerCaption = My_UI_SyncWizard_GenCompleted;
                this.PageGenerationCompleted.BannerText = "The synchronization script was generated successfully. Select an option for using the script.";
                this.PageGenerationCompleted.Caption = My_UI_SyncWizard_Caption;
                this.PageGenerationCompleted.Name = "ScriptGenerationCompleted";
                this.PageGenerationCompleted.StepName = "StepScriptGenerationCompleted";
                this.PageGenerationCompleted.TopBanner = BitmapGetter.GetImage("Quest.Compare.Schema.MySQL.UI.Images.direct.bmp");
                this.PageGenerationCompleted.Selected += new Quest.Windows.UI.WizardControlEventHandler(this.PageGenerationCompleted_Selected);
                this.PageGenerationCompleted.Deselected += new Quest.Windows.UI.WizardControlEventHandler(this.PageGenerationCompleted_Deselected);
                LinkWizardForm.Add(this.PageGenerationCompleted);

                //StepScriptexecution
                this.PageScriptExecution = new WizardPages.SyncScriptExecutionPage(LinkWizardArgs.LinkParameters);

                this.PageScriptExecution.BannerCaption = My_UI_SyncWizard_ScriptExecCaption;
                this.PageScriptExecution.BannerText = My_UI_SyncWizard_ScriptExecText;
                this.PageScriptExecution.Caption = My_UI_SyncWizard_Caption;
                this.PageScriptExecution.Name = "ScriptExecution";
                this.PageScriptExecution.StepName = "StepScriptexecution";
                this.PageScriptExecution.TopBanner = BitmapGetter.GetImage("Quest.Compare.Schema.MySQL.UI.Images.direct.bmp");
                this.PageScriptExecution.Selected += new Quest.Windows.UI.WizardControlEventHandler(this.PageScriptExecution_Selected);
                // As with generation, Selected starts execution and AutoForwardCompleted moves on
                // to the finish step.
                this.PageScriptExecution.AutoForwardCompleted += new System.EventHandler(this.PageScriptExecution_AutoForwardCompleted);
                LinkWizardForm.Add(this.PageScriptExecution);

                //StepComplete
                this.PageCompleted = new WizardPages.SyncFinishPage();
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
                LinkWizardForm.Add(this.PageCompleted);


                // AddButton needs the help button to be in the form already. The save button
                // starts hidden until PageGenerationCompleted_Selected shows it.
                this.AddButton();
                m_btnSaveScript.Hide();
                // Finished is subscribed only in the full path, because its handler reads the
                // generation pages.
                LinkWizardForm.Finished += new Quest.Windows.UI.WizardControlEventHandler(this.LinkWizardForm_Finished);
            }
            else
            {
                // No top-level node is checked, so the welcome page gets the alternative
                // description and remains the only page.
                this.PageWelcome.Description = My_UI_SyncWizard_Description;
            }

            // Must run after every page and the save button have been added, since it styles only
            // controls present at the time of the call.
            SetStyleForButtons (LinkWizardForm);
            DialogResult res = LinkWizardForm.ShowDialog(null);
            LinkWizardArgs.ReturnState= (res == DialogResult.OK);
            if(anyChecked)
            {
                LinkWizardArgs.RecompareAfter = PageGenerationCompleted.RecompareAfter;
            }
        }

        private void LinkWizardForm_Canceled(System.Object sender, Quest.Windows.UI.WizardControlEventArgs e)
        {
        }

        /// <summary>
        /// Handles arrival from either side, because the handler does not check the direction.
        /// </summary>
        private void PageDirection_Selected(System.Object sender, Quest.Windows.UI.WizardControlEventArgs e)
        {
            LinkWizardForm.SetButtonEnabled(WizardButtonType.Forward, true);   
        }

        /// <summary>
        /// Only forward arrival rebuilds the tree, so going back from later pages keeps the current
        /// preview. The cursor becomes the wait cursor for the build and is then set back to its
        /// previous value.
        /// </summary>
        private void PageSelectedItems_Selected(object sender, WizardControlEventArgs e)
        {
            if (e.Direction == WizardDirection.Forward)
            {
                Cursor c = LinkWizardForm.Cursor;
                LinkWizardForm.Cursor = Cursors.WaitCursor;
                PageSelectedItems.BuildSelectedTree(PageDirection.IsSourceToTarget);
                LinkWizardForm.Cursor = c;
            }
        }
        private void PageSelectedItems_Deselecting(object sender, WizardControlEventArgs e)
        {
        }


        /// <summary>
        /// Disables both navigation buttons while this page is current;
        /// PageGenerationCompleted_Selected enables them again. Forward arrival starts generation
        /// for the chosen direction. Backward arrival, as from Back on the generation-completed
        /// page, jumps straight to the selected-items step instead of generating again.
        /// </summary>
        private void PageScriptGeneration_Selected(System.Object sender, Quest.Windows.UI.WizardControlEventArgs e)
        {
            LinkWizardForm.SetButtonEnabled(WizardButtonType.Forward, false);
            LinkWizardForm.SetButtonEnabled(WizardButtonType.Back, false);
            if (e.Direction == WizardDirection.Forward)
            {
                PageScriptGeneration.StartScriptGeneration(PageDirection.IsSourceToTarget);
            }
            else
            {
                LinkWizardForm.SelectStep(PageSelectedItems.StepName);
            }
        }

        /// <summary>
        /// Re-enables both buttons. The script text is copied from the generation page only on
        /// forward arrival. On return from the execution page, the generation-completed page keeps
        /// the text it already holds.
        /// </summary>
        private void PageGenerationCompleted_Selected(System.Object sender, Quest.Windows.UI.WizardControlEventArgs e)
        {
            LinkWizardForm.SetButtonEnabled(WizardButtonType.Forward, true);
            LinkWizardForm.SetButtonEnabled(WizardButtonType.Back, true);
            if (e.Direction == WizardDirection.Forward)
            {
                PageGenerationCompleted.ScriptText = PageScriptGeneration.ScriptText;
            }

            // Disables Run when the server paired with the chosen direction has fake connection
            // parameters. IsSourceToTarget true pairs with SourceServer and false with
            // TargetServer, the same pairing used for the summary, the connect string and
            // DoOpenWithTOAD. Example: IsSourceToTarget false with TargetServer parameters IsFake
            // true disables ceRunScript and moves focus to ceOpenScript.
            if ((LinkWizardArgs.LinkParameters.TargetServer.Connection.Parameters.IsFake && (!PageDirection.IsSourceToTarget))
                || (LinkWizardArgs.LinkParameters.SourceServer.Connection.Parameters.IsFake && (PageDirection.IsSourceToTarget)))
             {
                 PageGenerationCompleted.ceRunScript.Enabled = false;
                 PageGenerationCompleted.ceOpenScript.Focus();
             }
             else
             {
                 PageGenerationCompleted.ceRunScript.Enabled = true;
             }

            // The save button is visible only while this page is current; Deselected hides it
            // again.
            m_btnSaveScript.Show();
        }
        /// <summary>
        /// Leaving forward stores the open and self-exe choices and the script text in the args
        /// given to the constructor. Leaving backwards only hides the save button.
        /// </summary>
        private void PageGenerationCompleted_Deselected(System.Object sender, Quest.Windows.UI.WizardControlEventArgs e)
        {
            m_btnSaveScript.Hide();
            if (e.Direction == WizardDirection.Forward)
            {
                LinkWizardArgs.NeedOpenScript = PageGenerationCompleted.IsOpenChecked;
                LinkWizardArgs.GenerateSelfExe = PageGenerationCompleted.IsGenerateSelfExeChecked;
                LinkWizardArgs.ScriptText = PageScriptGeneration.ScriptText;
            }
        }

        /// <summary>
        /// Finds the control named btnHelp by recursive search and puts the save button in the same
        /// parent. The button sits 11 pixels from the left and 2 pixels above the help button's
        /// top, in front of its siblings. On the first call the field is still null, so Contains is
        /// false and the button is created. Once the button is in that parent, a repeated call adds
        /// nothing. The form must contain a control named btnHelp.
        /// </summary>
        private void AddButton()
        {
            Control btnHelp = FindControl(this.LinkWizardForm, "btnHelp");
                Control parent = btnHelp.Parent;
                if (!parent.Contains(m_btnSaveScript))
                {

    
                    m_btnSaveScript = new Button();
                    m_btnSaveScript.Name = "m_btnSaveScript";
                    m_btnSaveScript.Text = My_UI_SyncWizard_SaveScript;
                    m_btnSaveScript.FlatStyle = FlatStyle.System;
                    m_btnSaveScript.Size = new Size(78, 22);
                    m_btnSaveScript.Click += new EventHandler(m_btnSaveScript_Click);
                    
                    m_btnSaveScript.Location = new Point(11, btnHelp.Location.Y - 2);

                    parent.Controls.Add(m_btnSaveScript);
                    m_btnSaveScript.BringToFront();
                }
        }

        /// <summary>
        /// Depth-first search in child order. Each child's Name is tested before that child's own
        /// children are searched, and the first match wins. The container itself is never tested,
        /// and null means no control below it has that name.
        /// </summary>
        private Control FindControl(Control container, string name)
        {
            foreach(Control cc in container.Controls)
            {
                if(cc.Name != null && cc.Name == name)
                    return cc;

                Control theOne = FindControl(cc, name);

                if (theOne != null)
                    return theOne;
            }
            return null;
        }

        /// <summary>
        /// Suggests Sync.sql in the temp folder with a .sql filter. RestoreDirectory resets the
        /// process's current directory after the dialog. Cancelling returns without writing. The
        /// script comes from the generation page rather than the args, because the args get it only
        /// when the page is left forward.
        /// </summary>
        private void m_btnSaveScript_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = "sql";
            dlg.FileName = "Sync.sql";
            dlg.Filter = My_UI_SyncWizard_SyncFile + " (*.sql)|*.sql";
            dlg.RestoreDirectory = true;
            dlg.InitialDirectory = Path.GetTempPath();
            dlg.Title = My_UI_SyncWizard_ChooseFolder;
            
                
            if (dlg.ShowDialog() !=  DialogResult.OK)
                return;

            try
            {
                SaveScriptToFile(dlg.FileName, PageScriptGeneration.ScriptText);
            }
            catch (Exception exc1)
            {
                // Reports any failure through ExceptionCore instead of letting it reach the UI,
                // including a failure to open the file, which SaveScriptToFile does not catch
                // itself.
                ExceptionCore.SendException(exc1);
            }
        }

        /// <summary>
        /// Writes the script to the given file first; the caller passes the relative name Sync.sql,
        /// so the file is placed in the process's current directory. A non-empty connect string
        /// would start isqlw.exe with that string as its arguments. With the empty string that
        /// GetConnectStr returns, the file path itself goes to Process.Start, which opens it with
        /// the program associated with its extension.
        /// </summary>
        private void DoOpenWithQA(string file, string script)
        {
            try
            {
                SaveScriptToFile(file, script);
                
                string connectstr = GetConnectStrToQueryAnalyzer(file);

                if (connectstr != string.Empty)
                    Process.Start("isqlw.exe", connectstr);
                else
                    Process.Start(file);
            }
            catch(Exception exc1)
            {
                ExceptionCore.SendException(exc1);
            }
        }

        /// <summary>
        /// Uses the same pairing as the other handlers: SourceServer when IsSourceToTarget is true,
        /// TargetServer otherwise.
        /// </summary>
        private string GetConnectStrToQueryAnalyzer(string filename)
        {

            if (PageDirection.IsSourceToTarget)
            {
                return GetConnectStr(LinkWizardArgs.LinkParameters.SourceServer, filename);
            }
            else
            {
                return GetConnectStr(LinkWizardArgs.LinkParameters.TargetServer, filename);
            }
        }

        private string GetConnectStr(Quest.Compare.Schema.Common.PlInterfaces.ICNSNode server, string filename)
        {

            return string.Empty;
        }

        /// <summary>
        /// Creates or overwrites the file, since append is false. The script is written in UTF-16
        /// little-endian, and StreamWriter with Encoding.Unicode starts the file with a byte-order
        /// mark. Write errors, including a null script, are reported through ExceptionCore and
        /// return false, and the writer is closed in every case. The file is opened before the try,
        /// so a failure there goes to the caller, and both callers catch and report it.
        /// </summary>
        bool SaveScriptToFile(string filename, string script)
        {
            StreamWriter sw = new StreamWriter(filename, false, Encoding.Unicode);
            try
            {
                for(int i = 0;i < script.Length; i++)
                {
                    sw.Write(script[i]);
                }
            }
            catch (Exception exc1)
            {
                ExceptionCore.SendException(exc1);
                return false;
            }
            finally
            {
                sw.Close();
            }
            return true;
        }

		/// <summary>
		/// Acts only on forward arrival. If Run was chosen and the script has not run yet,
		/// execution starts with the chosen direction and the generation page's ITreeScript. If it
		/// already ran, a message box says so and no second run starts. If Run was not chosen, the
		/// wizard jumps straight to the finish step, so this page is skipped.
		/// </summary>
		private void PageScriptExecution_Selected(System.Object sender, Quest.Windows.UI.WizardControlEventArgs e)
		{
			if (e.Direction == Quest.Windows.UI.WizardDirection.Forward)
			{
					if (PageGenerationCompleted.IsRunChecked)
                    {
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
                        LinkWizardForm.SelectStep(PageCompleted.StepName);
			}
		}

		/// <summary>
		/// Back is disabled on the finish page, and Cancel is enabled only when the open-script
		/// option was chosen.
		/// </summary>
		private void PageCompleted_Selected(System.Object sender, Quest.Windows.UI.WizardControlEventArgs e)
		{
                LinkWizardForm.SetButtonEnabled(WizardButtonType.Back, false);
                if (PageGenerationCompleted.ceOpenScript.Checked)
                    LinkWizardForm.SetButtonEnabled(WizardButtonType.Cancel, true);
                else
                    LinkWizardForm.SetButtonEnabled(WizardButtonType.Cancel, false);

                // A null or empty ErrMessage counts as success. This includes the case where the
                // script was never run; then the page keeps its own TopText.
                if (PageScriptExecution.ErrMessage == String.Empty || PageScriptExecution.ErrMessage == null)
                {
                    // With the open option chosen, only Summary changes. It is the opened-with
                    // text followed by " TOAD." for that UsedBy value, or by a space and the
                    // associated-program text otherwise.
                    if (PageGenerationCompleted.ceOpenScript.Checked)
                    {
                        if (LinkWizardArgs.LinkParameters.UsedBy == WhoUseIt.TOAD)
                            PageCompleted.Summary = My_UI_SyncWizard_OpenedWithToad + " TOAD." ;
                        else
                            PageCompleted.Summary = My_UI_SyncWizard_OpenedWithToad + " " + My_UI_SyncWizard_Associated;
                    }
                    else
                    {
                        // Without the open option, Summary is ScriptComplete formatted with the
                        // name of the server paired with the direction, plus a period. For
                        // example, IsSourceToTarget false formats it with TargetServer.Name.
                        PageCompleted.TopText = My_UI_SyncWizard_ScriptSuccess;
                        if (!PageDirection.IsSourceToTarget)
                        {
                            PageCompleted.Summary = String.Format(My_UI_SyncWizard_ScriptComplete, LinkWizardArgs.LinkParameters.TargetServer.Name) + ".";
                        }
                        else
                        {
                            PageCompleted.Summary = String.Format(My_UI_SyncWizard_ScriptComplete, LinkWizardArgs.LinkParameters.SourceServer.Name) + ".";
                        }
                    }
                }
                else
                {
                    // A non-empty ErrMessage replaces both texts; Summary puts the error message
                    // on a new line after the errors-occurred text.
                    PageCompleted.TopText = My_UI_SyncWizard_ScriptErrors;
                    PageCompleted.Summary = My_UI_SyncWizard_ErrorsOccured + "\r\n" + PageScriptExecution.ErrMessage;
                }
		}

        /// <summary>
        /// Runs when the wizard finishes, and acts only if the open option was chosen. For the
        /// MySQLSchemaCompare UsedBy value, it writes Sync.sql and opens it through DoOpenWithQA.
        /// Any other value hands the script to DoOpenWithTOAD together with the negated direction.
        /// </summary>
        private void LinkWizardForm_Finished(System.Object sender, Quest.Windows.UI.WizardControlEventArgs e)
		{
			if (PageGenerationCompleted.IsOpenChecked)
			{
                if (LinkWizardArgs.LinkParameters.UsedBy == WhoUseIt.MySQLSchemaCompare)
                {
                    DoOpenWithQA("Sync.sql", PageScriptGeneration.ScriptText);
                }
                else
                {
                    DoOpenWithTOAD(PageScriptGeneration.ScriptText, !PageDirection.IsSourceToTarget);
                }
            }
		}

		/// <summary>
		/// direction true takes the TargetServer connection and false the SourceServer one. The
		/// only caller passes !IsSourceToTarget, so IsSourceToTarget true ends on SourceServer. The
		/// script text and that connection's parameters go out through RaiseScriptGenerate on the
		/// link parameters, with this dialog as the sender.
		/// </summary>
		private void DoOpenWithTOAD(string scriptText, bool direction){
            ICNSConnection connection;
            if (direction) 
                connection = LinkWizardArgs.LinkParameters.TargetServer.Connection;
            else
                connection = LinkWizardArgs.LinkParameters.SourceServer.Connection;

            ScriptMyGeneratedEventArgs args = new ScriptMyGeneratedEventArgs();
            args.ScriptText = scriptText;
            args.ConnectParams = connection.Parameters;
            LinkWizardArgs.LinkParameters.RaiseScriptGenerate(this, args);
		}

        /// <summary>
        /// Raised by the generation page when it is done. This jump is what leaves the page,
        /// because PageScriptGeneration_Selected disabled both buttons.
        /// </summary>
        private void PageScriptGeneration_AutoForwardCompleted(System.Object sender, System.EventArgs e)
        {
            LinkWizardForm.SelectStep(PageGenerationCompleted.StepName);
        }
        /// <summary>
        /// Moves from the execution page to the finish step once execution completes.
        /// </summary>
        private void PageScriptExecution_AutoForwardCompleted(System.Object sender, System.EventArgs e)
        {
            LinkWizardForm.SelectStep(PageCompleted.StepName);
        }

        private void PageScriptGeneration_Deselected(object sender, WizardControlEventArgs e)
        {
        }
        
        /// <summary>
        /// Looks only at the tree's top-level nodes, and the first one that is Checked or
        /// IndeterminateEx ends the loop with true. An empty tree, or top-level nodes all in some
        /// other state, gives false, and Start then builds only the welcome page.
        /// </summary>
        private bool IsAnyChecked(SyncTreeView tree)
        {
            bool anyChecked = false;
            foreach (SyncTreeNode node in tree.Nodes )
            {
                if (node.CheckState == CheckStateAdv.Checked || node.CheckState == CheckStateAdv.IndeterminateEx)
                {
                    anyChecked = true;
                    break;
                }
            }
            return anyChecked;
        }
    }
}
