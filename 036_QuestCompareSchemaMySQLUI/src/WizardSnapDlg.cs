/*
 * Builds and runs the modal snapshot wizard. The constructor only keeps the event arguments. Start
 * creates the form and five pages, wires the type page so that exactly one of the connection and
 * connected-database steps is visible, shows the dialog, and writes the outcome back into the same
 * arguments. The page properties are filled in Start, so they stay null until Start runs, and
 * ShoosePage_DirectionChanged relies on them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Compare.General.Sys;
using Quest.Compare.General.UI;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.MySQL.UI.WizardPages;
using Quest.Windows.UI;
using Quest.Windows.UI.Wizard;

namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// Wizard for creating a snapshot
    /// </summary>
    public class WizardSnapDlg
    {
        #region Members
        /// <summary>
        /// Start reads InstanceEnvironment and LinkParameters from this object and writes
        /// ReturnState back into it, so the caller reads the wizard's outcome from the object it
        /// passed in.
        /// </summary>
        private SyncWizardEventArgs m_LinkWizardArgs;
        /// <summary>
        /// A new form is created on each Start call. The direction handler shows and hides steps on
        /// whichever form is current.
        /// </summary>
        private DCWizardForm m_LinkWizardForm;
        private SnapChooseTypePage m_ShoosePage;
        private SnapBrowsePage m_BrowsePage;
        private SnapConnPage m_ConnectionPage;
        private SnapFinishPage m_FinishPage;
        private SnapDatabasePage m_DatabasePage;
        #endregion

        #region Resources
        /// <summary>
        /// These strings are loaded by key through ResourceLoader once, when the class is first
        /// used, and are shared by every instance.
        /// </summary>
        public static readonly string My_UI_WizardSnap_Back = ResourceLoader.GetResString("My_UI_WizardSnap_Back");
        public static readonly string My_UI_WizardSnap_Next = ResourceLoader.GetResString("My_UI_WizardSnap_Next");
        public static readonly string My_UI_WizardSnap_Snapshot = ResourceLoader.GetResString("My_UI_WizardSnap_Snapshot");
        public static readonly string My_UI_WizardSnap_Closing = ResourceLoader.GetResString("My_UI_WizardSnap_Closing");
        public static readonly string My_UI_WizardSnap_ChooseCaption = ResourceLoader.GetResString("My_UI_WizardSnap_ChooseCaption");
        public static readonly string My_UI_WizardSnap_ChooseText = ResourceLoader.GetResString("My_UI_WizardSnap_ChooseText");
        public static readonly string My_UI_WizardSnap_Caption = ResourceLoader.GetResString("My_UI_WizardSnap_Caption");
        public static readonly string My_UI_WizardSnap_ConnectCaption = ResourceLoader.GetResString("My_UI_WizardSnap_ConnectCaption");
        public static readonly string My_UI_WizardSnap_ConnectText = ResourceLoader.GetResString("My_UI_WizardSnap_ConnectText");
        public static readonly string My_UI_WizardSnap_DatabaseCaption = ResourceLoader.GetResString("My_UI_WizardSnap_DatabaseCaption");
        public static readonly string My_UI_WizardSnap_DatabaseText = ResourceLoader.GetResString("My_UI_WizardSnap_DatabaseText");
        public static readonly string My_UI_WizardSnap_BrowseCaption = ResourceLoader.GetResString("My_UI_WizardSnap_BrowseCaption");
        public static readonly string My_UI_WizardSnap_BrowseText = ResourceLoader.GetResString("My_UI_WizardSnap_BrowseText");
        public static readonly string My_UI_WizardSnap_FinishCaption = ResourceLoader.GetResString("My_UI_WizardSnap_FinishCaption");
        public static readonly string My_UI_WizardSnap_FinishText = ResourceLoader.GetResString("My_UI_WizardSnap_FinishText");
        public static readonly string My_UI_WizardSnap_WizardSuccess = ResourceLoader.GetResString("My_UI_WizardSnap_WizardSuccess");
        public static readonly string My_UI_WizardSnap_WizardComplete = ResourceLoader.GetResString("My_UI_WizardSnap_WizardComplete");
        #endregion

        #region Constructor
        /// <summary>
        /// ctor with wizard arguments
        /// </summary>
        public WizardSnapDlg(object sender, SyncWizardEventArgs args)
        {
            // The sender is ignored; only the arguments are kept for Start.
            LinkWizardArgs = args;
        }
        #endregion

        /// <summary>
        /// set system flat style for all buttons in container
        /// </summary>
        private void SetStyleForButtons(Control container)
        {
            // Recursion stops at a button and does not descend into its children. For any other
            // control it walks every child. For example, from the form to a panel to the Next
            // button: the form and panel are not buttons, so the walk reaches the button and sets
            // FlatStyle.System.
            ButtonBase button = container as ButtonBase;
            if (button != null)
            {
                button.FlatStyle = FlatStyle.System;
                return;
            }
            foreach (Control child in container.Controls)
            {
                SetStyleForButtons(child);
            }
        }

        /// <summary>
        /// switch between connected database and new connection pages
        /// </summary>
        private void ShoosePage_DirectionChanged(object sender, EventArgs e)
        {
            // The cast succeeds only because Start subscribes this handler on ShoosePage alone.
            // Any other sender would throw InvalidCastException.
            SnapChooseTypePage choosePage = (SnapChooseTypePage)sender;
            // Steps are found by StepName. A connected database shows the database step and hides
            // the connection step; otherwise the reverse. One of the two is always hidden.
            if (choosePage.IsConnectedDB)
            {
                LinkWizardForm.Show(DatabasePage.StepName);
                LinkWizardForm.Hide(ConnectionPage.StepName);
            }
            else
            {
                LinkWizardForm.Hide(DatabasePage.StepName);
                LinkWizardForm.Show(ConnectionPage.StepName);
            }
        }

        /// <summary>
        /// build and show the wizard
        /// </summary>
        public void Start()
        {
            // This is a manifest resource name. If it is not embedded, BitmapGetter.GetImage
            // returns null and every page's TopBanner is null.
            string bannerImage = "Quest.Compare.Schema.MySQL.UI.Images.direct.bmp";

            LinkWizardForm = new DCWizardForm(WizardMode.New);
            LinkWizardForm.SetInstance(LinkWizardArgs.InstanceEnvironment);
            LinkWizardForm.LinkParameters = LinkWizardArgs.LinkParameters;
            LinkWizardForm.KeyPreview = true;
            LinkWizardForm.SetButtonText(WizardButtonType.Back, My_UI_WizardSnap_Back);
            LinkWizardForm.SetButtonText(WizardButtonType.Next, My_UI_WizardSnap_Next);
            LinkWizardForm.Text = My_UI_WizardSnap_Snapshot;
            LinkWizardForm.ExitMessage = My_UI_WizardSnap_Closing;
            LinkWizardForm.AlwaysAskExitMessage = true;
            LinkWizardForm.AllowBackNext = true;
            // This size is overwritten before the dialog opens; the assignment just before
            // ShowDialog decides the displayed size.
            LinkWizardForm.Size = new Size(590, 420);
            LinkWizardForm.ControlBox = true;
            LinkWizardForm.StartPosition = FormStartPosition.CenterScreen;
            LinkWizardForm.ShowNavigationPanel = false;

            // choose snapshot type
            ShoosePage = new SnapChooseTypePage(LinkWizardArgs.LinkParameters);
            ShoosePage.BannerCaption = My_UI_WizardSnap_ChooseCaption;
            ShoosePage.BannerText = My_UI_WizardSnap_ChooseText;
            ShoosePage.Caption = My_UI_WizardSnap_Caption;
            // StepName is the key that Show and Hide use later. The same text is also used as the
            // control Name.
            ShoosePage.StepName = "StepSnapshotType";
            ShoosePage.Name = "StepSnapshotType";
            ShoosePage.TopBanner = BitmapGetter.GetImage(bannerImage);
            // Subscribed before the page is added, so every direction change from the type page
            // toggles the two steps.
            ShoosePage.DirectionChanged += new EventHandler(ShoosePage_DirectionChanged);
            // Pages are added in this sequence: type, new connection, connected database, save
            // path, finish.
            LinkWizardForm.Add((IWizardControl)ShoosePage);

            // new connection
            ConnectionPage = new SnapConnPage(LinkWizardArgs.LinkParameters);
            ConnectionPage.BannerCaption = My_UI_WizardSnap_ConnectCaption;
            ConnectionPage.BannerText = My_UI_WizardSnap_ConnectText;
            ConnectionPage.Caption = My_UI_WizardSnap_Caption;
            ConnectionPage.StepName = "StepDatabaseconnection";
            ConnectionPage.Name = "StepDatabaseconnection";
            ConnectionPage.TopBanner = BitmapGetter.GetImage(bannerImage);
            LinkWizardForm.Add((IWizardControl)ConnectionPage);

            // connected database
            DatabasePage = new SnapDatabasePage(LinkWizardArgs.LinkParameters);
            DatabasePage.BannerCaption = My_UI_WizardSnap_DatabaseCaption;
            DatabasePage.BannerText = My_UI_WizardSnap_DatabaseText;
            DatabasePage.Caption = My_UI_WizardSnap_Caption;
            DatabasePage.StepName = "StepConnectedconnections";
            DatabasePage.Name = "StepConnectedconnections";
            DatabasePage.TopBanner = BitmapGetter.GetImage(bannerImage);
            LinkWizardForm.Add((IWizardControl)DatabasePage);

            // path to save
            BrowsePage = new SnapBrowsePage(LinkWizardArgs.LinkParameters);
            BrowsePage.BannerCaption = My_UI_WizardSnap_BrowseCaption;
            BrowsePage.BannerText = My_UI_WizardSnap_BrowseText;
            BrowsePage.Caption = My_UI_WizardSnap_Caption;
            BrowsePage.StepName = "StepPathtosave";
            BrowsePage.Name = "StepPathtosave";
            BrowsePage.TopBanner = BitmapGetter.GetImage(bannerImage);
            LinkWizardForm.Add((IWizardControl)BrowsePage);

            // finish
            FinishPage = new SnapFinishPage();
            // Banner, caption and step name are set through the WizardControl-typed reference.
            // Name, LeftBackground, TopText and Title are set through FinishPage. If
            // SnapFinishPage hides any same-named members with new, each assignment binds to the
            // member of the reference's static type.
            WizardControl finishControl = FinishPage;
            finishControl.BannerCaption = My_UI_WizardSnap_FinishCaption;
            finishControl.BannerText = My_UI_WizardSnap_FinishText;
            finishControl.Caption = My_UI_WizardSnap_Caption;
            finishControl.StepName = "StepComplete";
            FinishPage.Name = "StepComplete";
            finishControl.TopBanner = BitmapGetter.GetImage(bannerImage);
            FinishPage.LeftBackground = BitmapGetter.GetImage("Quest.Compare.Schema.MySQL.UI.Images.img-install-interior-pg-left.bmp");
            FinishPage.TopText = My_UI_WizardSnap_WizardSuccess;
            FinishPage.Title = My_UI_WizardSnap_WizardComplete;
            LinkWizardForm.Add((IWizardControl)FinishPage);

            // Runs once after all pages are added, so buttons on the form and on every page get
            // the system style. Pages added after this call would not.
            SetStyleForButtons(LinkWizardForm);
            // This initial state matches the IsConnectedDB branch of the handler, so the wizard
            // starts on the connected-database path until the user changes direction.
            LinkWizardForm.Show(DatabasePage.StepName);
            LinkWizardForm.Hide(ConnectionPage.StepName);
            // Final size before display, 440 by 330, replacing the earlier 590 by 420.
            LinkWizardForm.Size = new Size(440, 330);

            // Passing null gives the dialog no owner. The call blocks until the wizard closes.
            DialogResult result = LinkWizardForm.ShowDialog(null);
            // ReturnState is true only for DialogResult.OK; any other result, such as Cancel or
            // closing the window, stores false.
            LinkWizardArgs.ReturnState = result == DialogResult.OK;
        }

        #region Properties
        /// <summary>
        /// get/set ShoosePage
        /// </summary>
        public SnapChooseTypePage ShoosePage
        {
            get { return m_ShoosePage; }
            set
            {
                // Assigns only when the reference differs; setting the same page again does
                // nothing. The other property setters below follow the same rule.
                if (m_ShoosePage != value)
                {
                    m_ShoosePage = value;
                }
            }
        }

        /// <summary>
        /// get/set BrowsePage
        /// </summary>
        public SnapBrowsePage BrowsePage
        {
            get { return m_BrowsePage; }
            set
            {
                if (m_BrowsePage != value)
                {
                    m_BrowsePage = value;
                }
            }
        }

        /// <summary>
        /// get/set ConnectionPage
        /// </summary>
        public SnapConnPage ConnectionPage
        {
            get { return m_ConnectionPage; }
            set
            {
                if (m_ConnectionPage != value)
                {
                    m_ConnectionPage = value;
                }
            }
        }

        /// <summary>
        /// get/set FinishPage
        /// </summary>
        public SnapFinishPage FinishPage
        {
            get { return m_FinishPage; }
            set
            {
                if (m_FinishPage != value)
                {
                    m_FinishPage = value;
                }
            }
        }

        /// <summary>
        /// get/set DatabasePage
        /// </summary>
        public SnapDatabasePage DatabasePage
        {
            get { return m_DatabasePage; }
            set
            {
                if (m_DatabasePage != value)
                {
                    m_DatabasePage = value;
                }
            }
        }

        /// <summary>
        /// get/set LinkWizardArgs
        /// </summary>
        public SyncWizardEventArgs LinkWizardArgs
        {
            get { return m_LinkWizardArgs; }
            set
            {
                // Replacing the arguments after Start has returned does not change the ReturnState
                // already written to the previous object.
                if (m_LinkWizardArgs != value)
                {
                    m_LinkWizardArgs = value;
                }
            }
        }

        /// <summary>
        /// get/set LinkWizardForm
        /// </summary>
        public DCWizardForm LinkWizardForm
        {
            get { return m_LinkWizardForm; }
            set
            {
                // Setting a different form here does not move pages; the handler will show and
                // hide steps on the new form by StepName.
                if (m_LinkWizardForm != value)
                {
                    m_LinkWizardForm = value;
                }
            }
        }
        #endregion
    }
}
