/*
 * Provides a single page for a Wizard host. The host calls the internal and public On* hooks as
 * the user moves through pages. The close hooks raise an event in which handlers may change the
 * proposed next page index, and the page then returns that index. The show and help hooks only
 * raise their events. Changes to the button-text settings are passed to the host through internal
 * events. Page styles switch between a top header, a welcome/finish layout and a bare interior,
 * and the three chrome panels are kept behind any content added to the page.
 */
namespace Quest.Toad.Controls.Wizard
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Security.Permissions;
	using System.ComponentModel.Design;
	using System.Runtime.Remoting.Lifetime;
	using DevExpress.XtraEditors.Controls;
	using Microsoft.Win32;
	using Quest.Toad.Properties;
	
	/// <summary>
	/// ScrollableControlDesigner is a parent-control designer, so child controls can be dropped
	/// onto a page in the form designer.
	/// </summary>
	[Designer(typeof(ScrollableControlDesigner))]
	public sealed class WizardPage : BaseUserControl
	{
		
		/// <summary>
		/// Returns the same resource image that graphicLeftHeader shows, so other code can reuse
		/// it.
		/// </summary>
		public static Image ToadWizardLeftSideImage
		{
			get
			{
				return Resources.ToadWizardLeftSide;
			}
		}
		
		/// <summary>
		/// Returns the same resource image that pictureBoxHeader shows in the interior header.
		/// </summary>
		public static Image ToadWizardInteriorImage
		{
			get
			{
				return Resources.toad_wizard_interior;
			}
		}
		
		/// <summary>
		/// The handler is stored in the inherited Events list under the static closeFromNextEvent
		/// key. OnCloseFromNext reads the page index back out of the handler's PageEventArgs.
		/// </summary>
		[Description("Event called before this page is closed when the next button is pressed. If you don't want to show pageIndex -1 then set page to be the new page that you wish to show")]
		public event PageEventHandler CloseFromNext
		{
			add
			{
				this.Events.AddHandler(closeFromNextEvent, value);
			}
			remove
			{
				this.Events.RemoveHandler(closeFromNextEvent, value);
			}
		}
		
		
		/// <summary>
		/// Raised by OnShowFromBack with the wizard, not the page, as sender.
		/// </summary>
		[Description("Event called after this page is shown when the back button is pressed.")]
		public event EventHandler ShowFromBack
		{
			add
			{
				this.Events.AddHandler(showFromBackEvent, value);
			}
			remove
			{
				this.Events.RemoveHandler(showFromBackEvent, value);
			}
		}
		
		
		/// <summary>
		/// Raised by OnShowFromNext before the Back button check, so handlers run first.
		/// </summary>
		[Description("Event called after this page is shown when the next button is pressed.")]
		public event EventHandler ShowFromNext
		{
			add
			{
				this.Events.AddHandler(showFromNextEvent, value);
			}
			remove
			{
				this.Events.RemoveHandler(showFromNextEvent, value);
			}
		}
		
		
		/// <summary>
		/// Stored under closeFromBackEvent. OnCloseFromBack proposes the previous index and returns
		/// whatever a handler leaves in the args.
		/// </summary>
		[Description("Event called before this page is closed when the back button is pressed. If you don't want to show pageIndex -1 then set page to be the new page that you wish to show")]
		public event PageEventHandler CloseFromBack
		{
			add
			{
				this.Events.AddHandler(closeFromBackEvent, value);
			}
			remove
			{
				this.Events.RemoveHandler(closeFromBackEvent, value);
			}
		}
		
		
		[Description("Called when the help button is pressed.")]
		public event EventHandler ShowHelp
		{
			add
			{
				this.Events.AddHandler(showHelpEvent, value);
			}
			remove
			{
				this.Events.RemoveHandler(showHelpEvent, value);
			}
		}
		
		/// <summary>
		/// Unlike the events above, this one is backed by its own delegate field rather than the
		/// Events list.
		/// </summary>
		private PageEventHandler PageHideCheckChanged;
		
		/// <summary>
		/// Description: Is called when "Don't show this page again" check box is checked or unchecked.
		/// </summary>
		[Description("Is called when \"Don't show this page again\" check box is checked or unchecked.")]
		public event PageEventHandler PageHideCheckedChanged
		{
			add
			{
				PageEventHandler dummy;
				// Lock-free update. The loop reads the current delegate, builds the combined list,
				// and swaps it in only if the field still holds what was read; otherwise it
				// retries. This way concurrent add or remove calls never drop a handler.
				do
				{
					dummy = PageHideCheckChanged;
				} while (!((object)System.Threading.Interlocked.CompareExchange<PageEventHandler>(ref PageHideCheckChanged, (PageEventHandler)System.Delegate.Combine(dummy, value), dummy) == (object)dummy));
			}
			remove
			{
				PageEventHandler dummy;
				do
				{
					dummy = PageHideCheckChanged;
				} while (!((object)System.Threading.Interlocked.CompareExchange<PageEventHandler>(ref PageHideCheckChanged, (PageEventHandler)System.Delegate.Remove(dummy, value), dummy) == (object)dummy));
			}
		}
		
		
		/// <summary>
		/// Raised whenever UseNextButtonText or NextButtonText is set, even to the same value, so
		/// the host can refresh the Next caption.
		/// </summary>
		private System.EventHandler m_nextButtonTextChanged;
		
		internal event System.EventHandler NextButtonTextChanged
		{
			add
			{
				System.EventHandler dummy;
				do
				{
					dummy = m_nextButtonTextChanged;
				} while (!((object)System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref m_nextButtonTextChanged, (System.EventHandler)System.Delegate.Combine(dummy, value), dummy) == (object)dummy));
			}
			remove
			{
				System.EventHandler dummy;
				do
				{
					dummy = m_nextButtonTextChanged;
				} while (!((object)System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref m_nextButtonTextChanged, (System.EventHandler)System.Delegate.Remove(dummy, value), dummy) == (object)dummy));
			}
		}
		
		
		/// <summary>
		/// Raised on every set of UseBackButtonText or BackButtonText.
		/// </summary>
		private System.EventHandler m_backButtonTextChanged;
		
		internal event System.EventHandler BackButtonTextChanged
		{
			add
			{
				System.EventHandler dummy;
				do
				{
					dummy = m_backButtonTextChanged;
				} while (!((object)System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref m_backButtonTextChanged, (System.EventHandler)System.Delegate.Combine(dummy, value), dummy) == (object)dummy));
			}
			remove
			{
				System.EventHandler dummy;
				do
				{
					dummy = m_backButtonTextChanged;
				} while (!((object)System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref m_backButtonTextChanged, (System.EventHandler)System.Delegate.Remove(dummy, value), dummy) == (object)dummy));
			}
		}
		
		
		/// <summary>
		/// Raised on every set of UseCancelButtonText or CancelButtonText.
		/// </summary>
		private System.EventHandler m_cancelButtonTextChanged;
		
		internal event System.EventHandler CancelButtonTextChanged
		{
			add
			{
				System.EventHandler dummy;
				do
				{
					dummy = m_cancelButtonTextChanged;
				} while (!((object)System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref m_cancelButtonTextChanged, (System.EventHandler)System.Delegate.Combine(dummy, value), dummy) == (object)dummy));
			}
			remove
			{
				System.EventHandler dummy;
				do
				{
					dummy = m_cancelButtonTextChanged;
				} while (!((object)System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref m_cancelButtonTextChanged, (System.EventHandler)System.Delegate.Remove(dummy, value), dummy) == (object)dummy));
			}
		}
		
		
		/// <summary>
		/// <p>Description: Called if this page is going to be closed from the back button.</p>
		/// <p>Summary: This event is called with the new page index before the page</p>
		/// <p>is closed in case the user wants to change which page shows next.</p>
		/// </summary>
		internal Int32 OnCloseFromBack(Wizard wiz)
		{
			// Proposes the page before the current one; for example, PageIndex 3 gives
			// args.PageIndex 2. A handler may set args.PageIndex to 0 to jump back to the first
			// page, and 0 is then returned. The value is returned as is, with no range check here.
			PageEventArgs args = new PageEventArgs(wiz.PageIndex - 1, wiz.Pages);
			PageEventHandler handler = (PageEventHandler) this.Events[closeFromBackEvent];
			if ((handler != null))
			{
				handler(wiz, args);
			}
			return args.PageIndex;
		}
		
		/// <summary>
		/// <p>Description: Called if this page is going to be closed from the next button.</p>
		/// <p>Summary: This event is called with the new page index before the page</p>
		/// <p>is closed in case the user wants to change which page shows next.</p>
		/// </summary>
		internal Int32 OnCloseFromNext(Wizard wiz)
		{
			// Proposes the page after the current one, so PageIndex 3 gives 4. The handler
			// receives wiz.Pages to look up or pick another target before the page closes.
			PageEventArgs args = new PageEventArgs(wiz.PageIndex + 1, wiz.Pages);
			PageEventHandler handler = (PageEventHandler) this.Events[closeFromNextEvent];
			if ((handler != null))
			{
				handler(wiz, args);
			}
			return args.PageIndex;
		}
		
		public void OnShowFromBack(Wizard wiz)
		{
			EventHandler handler = (EventHandler) this.Events[showFromBackEvent];
			if ((handler != null))
			{
				handler(wiz, EventArgs.Empty);
			}
		}
		
		public void OnShowFromNext(Wizard wiz)
		{
			EventHandler handler = (EventHandler) this.Events[showFromNextEvent];
			if ((handler != null))
			{
				handler(wiz, EventArgs.Empty);
			}
			// If we're on the first page disable the back button
			if ((wiz.PageIndex <= wiz.StartPageIndex))
			{
				// This runs after the ShowFromNext handlers, so any handler that enables Back on
				// the start page is overridden. Indexes below StartPageIndex also disable it.
				wiz.BackEnabled = false;
			}
		}
		
		public void OnShowHelp(Wizard wiz)
		{
			EventHandler handler = (EventHandler) this.Events[showHelpEvent];
			if ((handler != null))
			{
				handler(wiz, EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// The default matches the DefaultValue attribute. The constructor applies it through
		/// OnPageStyleChanged.
		/// </summary>
		private WizardPageStyle m_pageStyle = WizardPageStyle.Interior;
		
		/// <summary>
		/// All three texts start empty, and each Use flag decides whether its text is meant to be
		/// applied.
		/// </summary>
		private string m_nextButttonText = string.Empty;
		
		private string m_backButttonText = string.Empty;
		
		private string m_cancelButttonText = string.Empty;
		
		/// <summary>
		/// <p>Description: Default constructor.</p>
		/// <p>Summary: Initializes an entry WizardPage.</p>
		/// </summary>
		public WizardPage()
		{
			// InitializeComponent must run first, because OnPageStyleChanged sets Visible on
			// panels it creates. The page then starts hidden, with the hide check box off and
			// unchecked.
			InitializeComponent();
			this.OnPageStyleChanged();
			this.Visible = false;
			this.PageHideCheckBoxVisible = false;
			this.PageHideChecked = false;
		}
		
		/// <summary>
		/// <p>Description: Text shown in the header of the page.</p>
		/// <p>Summary: This is a required property that has no default value.</p>
		/// </summary>
		[Category("Wizard")]
		[Localizable(true)]
		public string PageTitle
		{
			get
			{
				// Reads only the header label. The setter keeps both labels equal, so either one
				// gives the same text.
				return this.lblTitle.Text;
			}
			set
			{
				// Both the interior header and the welcome/finish panel get the title, so it shows
				// whatever the current style is.
				this.lblTitle.Text = value;
				this.labelWelcomeFinishTitle.Text = value;
			}
		}
		
		/// <summary>
		/// <p>Description: Text shown under the title of the page.</p>
		/// <p>Summary: This is a required property that has no default value.</p>
		/// </summary>
		[Editor(typeof(MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Category("Wizard")]
		[Localizable(true)]
		public string Description
		{
			get
			{
				return this.lblDescription.Text;
			}
			set
			{
				// The description is mirrored into both layouts in the same way as PageTitle.
				this.lblDescription.Text = value;
				this.labelWelcomeFinishDescription.Text = value;
			}
		}
		
		[Category("Wizard")]
		[DefaultValue(WizardPageStyle.Interior)]
		public WizardPageStyle PageStyle
		{
			get
			{
				return m_pageStyle;
			}
			set
			{
				// Reapplies the layout at once. The value is stored before OnPageStyleChanged
				// reads it.
				m_pageStyle = value;
				OnPageStyleChanged();
			}
		}
		
		
		[DefaultValue(false)]
		[Description("Indicates whether to use NextButtonText property as text for Next button.")]
		[Category("Wizard")]
		public bool UseNextButtonText
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return m_useNextButtonText;
			}
			set
			{
				// Notifies the host even when the flag is unchanged. Nothing is raised if no
				// handler is attached.
				m_useNextButtonText = value;
				if ((m_nextButtonTextChanged != null))
				{
					m_nextButtonTextChanged(this, EventArgs.Empty);
				}
			}
		}
		
		
		[DefaultValue(false)]
		[Description("Indicates whether to use BackButtonText property as text for Back button.")]
		[Category("Wizard")]
		public bool UseBackButtonText
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return m_useBackButtonText;
			}
			set
			{
				// Same pattern as UseNextButtonText, driving the Back button text.
				m_useBackButtonText = value;
				if ((m_backButtonTextChanged != null))
				{
					m_backButtonTextChanged(this, EventArgs.Empty);
				}
			}
		}
		
		
		[DefaultValue(false)]
		[Description("Indicates whether to use CancelButtonText property as text for Cancel button.")]
		[Category("Wizard")]
		public bool UseCancelButtonText
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return m_useCancelButtonText;
			}
			set
			{
				m_useCancelButtonText = value;
				if ((m_cancelButtonTextChanged != null))
				{
					m_cancelButtonTextChanged(this, EventArgs.Empty);
				}
			}
		}
		
		
		[DefaultValue("")]
		[Description("Gets or sets the text of Next button when this page is displayed. Applies only when UseNextButtonText is set to true.")]
		[Localizable(true)]
		[Category("Wizard")]
		public string NextButtonText
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return m_nextButttonText;
			}
			set
			{
				// The text is stored whether or not UseNextButtonText is set. Only the flag
				// decides whether it is meant to be used.
				m_nextButttonText = value;
				if ((m_nextButtonTextChanged != null))
				{
					m_nextButtonTextChanged(this, EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets text of Back button when this page is displayed. Applies only when UseBackButtonText is set to true.
		/// </summary>
		[DefaultValue("")]
		[Description("Gets or sets the text of Back button when this page is displayed. Applies only when UseBackButtonText is set to true.")]
		[Localizable(true)]
		[Category("Wizard")]
		public string BackButtonText
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return m_backButttonText;
			}
			set
			{
				// Stores the text and notifies listeners on BackButtonTextChanged.
				m_backButttonText = value;
				if ((m_backButtonTextChanged != null))
				{
					m_backButtonTextChanged(this, EventArgs.Empty);
				}
			}
		}
		
		
		[DefaultValue("")]
		[Description("Gets or sets the text of Cancel button when this page is displayed. Applies only when UseCancelButtonText is set to true.")]
		[Localizable(true)]
		[Category("Wizard")]
		public string CancelButtonText
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return m_cancelButttonText;
			}
			set
			{
				m_cancelButttonText = value;
				if ((m_cancelButtonTextChanged != null))
				{
					m_cancelButtonTextChanged(this, EventArgs.Empty);
				}
			}
		}
		
		
		[Description("Indicates whether the check box with \"Don't show this page again\" text is visible. This property takes effect when user navigates to this page. After page is shown check box visibility is not affected.")]
		[DefaultValue(false)]
		[Category("Wizard")]
		public bool PageHideCheckBoxVisible
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return m_pageHideCheckBoxVisible;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Only stores the flag. Nothing in this class shows or hides
				// checkEditDoNotShowAgain in response.
				m_pageHideCheckBoxVisible = value;
			}
		}
		
		
		/// <summary>
		/// Hidden from the property grid and not serialized, because it holds run-time state.
		/// OnPageHideCheckedChanged updates it.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool PageHideChecked
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return m_pageHideChecked;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				m_pageHideChecked = value;
			}
		}
		
		private bool m_useNextButtonText;
		
		private bool m_useBackButtonText;
		
		private bool m_useCancelButtonText;
		
		private bool m_pageHideCheckBoxVisible;
		
		private bool m_pageHideChecked;
		
		private DevExpress.XtraEditors.PanelControl pnlTopHeader;
		
		private DevExpress.XtraEditors.PanelControl pnlTopHeaderPadding;
		
		private System.Windows.Forms.Label lblDescription;
		
		private System.Windows.Forms.Label lblTitle;
		
		private System.Windows.Forms.PictureBox pictureBoxHeader;
		
		private DevExpress.XtraEditors.LabelControl labelControl1;
		
		private DevExpress.XtraEditors.PanelControl panelWelcomeFinish;
		
		private System.Windows.Forms.Label labelWelcomeFinishDescription;
		
		private DevExpress.XtraEditors.CheckEdit checkEditDoNotShowAgain;
		
		private System.Windows.Forms.Label labelToContinue;
		
		private System.Windows.Forms.PictureBox graphicLeftHeader;
		
		private System.Windows.Forms.Label labelWelcomeFinishTitle;
		
		internal void OnPageHideCheckedChanged(Wizard wiz, bool isChecked)
		{
			// State is stored before handlers run, so handlers that read PageHideChecked see the
			// new value. The sender is the page, unlike the other events, which pass the wizard.
			this.PageHideChecked = isChecked;
			if (((this.PageHideCheckChanged) != null))
			{
				PageEventArgs args = new PageEventArgs(wiz.PageIndex, wiz.Pages);
				this.PageHideCheckChanged(this, args);
			}
		}
		
		protected override void OnLayout(LayoutEventArgs e)
		{
			// When a child is reordered, the chrome panels are pushed back behind it again.
			// SetChildIndex raises this same kind of layout for the panel it moves, and
			// EnsureProperZOrder ignores those.
			if (e.AffectedProperty == "ChildIndex")
			{
				EnsureProperZOrder(e.AffectedControl);
			}
			base.OnLayout(e);
		}
		
		protected override void OnControlAdded(ControlEventArgs e)
		{
			// The base call runs first so the new control is already in Controls before it is
			// reordered.
			base.OnControlAdded(e);
			EnsureProperZOrder(e.Control);
		}
		
		/// <summary>
		/// Builds the three chrome groups: the white top header with title, description and image;
		/// the white welcome/finish panel with its labels and check box; and the left-side graphic.
		/// Adding them in the order panelWelcomeFinish, pnlTopHeader, graphicLeftHeader gives
		/// indexes 0, 1 and 2, the same relative order EnsureProperZOrder keeps. Those three adds
		/// pass through OnControlAdded but are skipped by its guard.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources;
			resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardPage));
            this.pnlTopHeader = new DevExpress.XtraEditors.PanelControl();
            this.pnlTopHeaderPadding = new DevExpress.XtraEditors.PanelControl();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pictureBoxHeader = new System.Windows.Forms.PictureBox();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.panelWelcomeFinish = new DevExpress.XtraEditors.PanelControl();
            this.labelWelcomeFinishDescription = new System.Windows.Forms.Label();
            this.checkEditDoNotShowAgain = new DevExpress.XtraEditors.CheckEdit();
            this.labelToContinue = new System.Windows.Forms.Label();
            this.labelWelcomeFinishTitle = new System.Windows.Forms.Label();
            this.graphicLeftHeader = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pnlTopHeader)).BeginInit();
            this.pnlTopHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlTopHeaderPadding)).BeginInit();
            this.pnlTopHeaderPadding.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelWelcomeFinish)).BeginInit();
            this.panelWelcomeFinish.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDoNotShowAgain.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.graphicLeftHeader)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTopHeader
            // 
            this.pnlTopHeader.Appearance.BackColor = System.Drawing.Color.White;
            this.pnlTopHeader.Appearance.Options.UseBackColor = true;
            this.pnlTopHeader.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlTopHeader.Controls.Add(this.pnlTopHeaderPadding);
            this.pnlTopHeader.Controls.Add(this.labelControl1);
            resources.ApplyResources(this.pnlTopHeader, "pnlTopHeader");
            this.helpTopicProvider.SetHelpFile(this.pnlTopHeader, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlTopHeader, "");
            this.pnlTopHeader.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlTopHeader.LookAndFeel.UseWindowsXPTheme = true;
            this.pnlTopHeader.Name = "pnlTopHeader";
            // 
            // pnlTopHeaderPadding
            // 
            resources.ApplyResources(this.pnlTopHeaderPadding, "pnlTopHeaderPadding");
            this.pnlTopHeaderPadding.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pnlTopHeaderPadding.Appearance.Options.UseBackColor = true;
            this.pnlTopHeaderPadding.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlTopHeaderPadding.Controls.Add(this.lblDescription);
            this.pnlTopHeaderPadding.Controls.Add(this.lblTitle);
            this.pnlTopHeaderPadding.Controls.Add(this.pictureBoxHeader);
            this.helpTopicProvider.SetHelpFile(this.pnlTopHeaderPadding, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlTopHeaderPadding, "");
            this.pnlTopHeaderPadding.Name = "pnlTopHeaderPadding";
            // 
            // lblDescription
            // 
            this.lblDescription.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.helpTopicProvider.SetHelpFile(this.lblDescription, "");
            this.helpTopicProvider.SetHelpTopic(this.lblDescription, "");
            this.lblDescription.Name = "lblDescription";
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.helpTopicProvider.SetHelpFile(this.lblTitle, "");
            this.helpTopicProvider.SetHelpTopic(this.lblTitle, "");
            this.lblTitle.Name = "lblTitle";
            // 
            // pictureBoxHeader
            // 
            resources.ApplyResources(this.pictureBoxHeader, "pictureBoxHeader");
            this.helpTopicProvider.SetHelpFile(this.pictureBoxHeader, "");
            this.helpTopicProvider.SetHelpTopic(this.pictureBoxHeader, "");
            this.pictureBoxHeader.Image = global::Quest.Toad.Properties.Resources.toad_wizard_interior;
            this.pictureBoxHeader.InitialImage = null;
            this.pictureBoxHeader.Name = "pictureBoxHeader";
            this.pictureBoxHeader.TabStop = false;
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.helpTopicProvider.SetHelpFile(this.labelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl1, "");
            this.labelControl1.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
            this.labelControl1.LineVisible = true;
            this.labelControl1.Name = "labelControl1";
            // 
            // panelWelcomeFinish
            // 
            this.panelWelcomeFinish.Appearance.BackColor = System.Drawing.Color.White;
            this.panelWelcomeFinish.Appearance.Options.UseBackColor = true;
            this.panelWelcomeFinish.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelWelcomeFinish.Controls.Add(this.labelWelcomeFinishDescription);
            this.panelWelcomeFinish.Controls.Add(this.checkEditDoNotShowAgain);
            this.panelWelcomeFinish.Controls.Add(this.labelToContinue);
            this.panelWelcomeFinish.Controls.Add(this.labelWelcomeFinishTitle);
            resources.ApplyResources(this.panelWelcomeFinish, "panelWelcomeFinish");
            this.helpTopicProvider.SetHelpFile(this.panelWelcomeFinish, "");
            this.helpTopicProvider.SetHelpTopic(this.panelWelcomeFinish, "");
            this.panelWelcomeFinish.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelWelcomeFinish.LookAndFeel.UseWindowsXPTheme = true;
            this.panelWelcomeFinish.Name = "panelWelcomeFinish";
            // 
            // labelWelcomeFinishDescription
            // 
            this.labelWelcomeFinishDescription.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelWelcomeFinishDescription, "labelWelcomeFinishDescription");
            this.helpTopicProvider.SetHelpFile(this.labelWelcomeFinishDescription, "");
            this.helpTopicProvider.SetHelpTopic(this.labelWelcomeFinishDescription, "");
            this.labelWelcomeFinishDescription.Name = "labelWelcomeFinishDescription";
            // 
            // checkEditDoNotShowAgain
            // 
            resources.ApplyResources(this.checkEditDoNotShowAgain, "checkEditDoNotShowAgain");
            this.helpTopicProvider.SetHelpFile(this.checkEditDoNotShowAgain, "");
            this.helpTopicProvider.SetHelpTopic(this.checkEditDoNotShowAgain, "");
            this.checkEditDoNotShowAgain.Name = "checkEditDoNotShowAgain";
            this.checkEditDoNotShowAgain.Properties.Caption = resources.GetString("checkEditDoNotShowAgain.Properties.Caption");
            // 
            // labelToContinue
            // 
            resources.ApplyResources(this.labelToContinue, "labelToContinue");
            this.labelToContinue.BackColor = System.Drawing.Color.Transparent;
            this.helpTopicProvider.SetHelpFile(this.labelToContinue, "");
            this.helpTopicProvider.SetHelpTopic(this.labelToContinue, "");
            this.labelToContinue.Name = "labelToContinue";
            // 
            // labelWelcomeFinishTitle
            // 
            this.labelWelcomeFinishTitle.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelWelcomeFinishTitle, "labelWelcomeFinishTitle");
            this.helpTopicProvider.SetHelpFile(this.labelWelcomeFinishTitle, "");
            this.helpTopicProvider.SetHelpTopic(this.labelWelcomeFinishTitle, "");
            this.labelWelcomeFinishTitle.Name = "labelWelcomeFinishTitle";
            // 
            // graphicLeftHeader
            // 
            this.graphicLeftHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(255)))), ((int)(((byte)(214)))));
            resources.ApplyResources(this.graphicLeftHeader, "graphicLeftHeader");
            this.helpTopicProvider.SetHelpFile(this.graphicLeftHeader, "");
            this.helpTopicProvider.SetHelpTopic(this.graphicLeftHeader, "");
            this.graphicLeftHeader.Image = Quest.Toad.Properties.Resources.ToadWizardLeftSide;
            this.graphicLeftHeader.Name = "graphicLeftHeader";
            this.graphicLeftHeader.TabStop = false;
            // 
            // WizardPage
            // 
            this.Controls.Add(this.panelWelcomeFinish);
            this.Controls.Add(this.pnlTopHeader);
            this.Controls.Add(this.graphicLeftHeader);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "WizardPage";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.pnlTopHeader)).EndInit();
            this.pnlTopHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlTopHeaderPadding)).EndInit();
            this.pnlTopHeaderPadding.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelWelcomeFinish)).EndInit();
            this.panelWelcomeFinish.ResumeLayout(false);
            this.panelWelcomeFinish.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDoNotShowAgain.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.graphicLeftHeader)).EndInit();
            this.ResumeLayout(false);
			
		}
		
		/// <summary>
		/// In WinForms a higher child index sits further back and is docked first. Any other child
		/// therefore goes to the front, and the chrome docks ahead of it. With 5 children,
		/// graphicLeftHeader moves to index 4, pnlTopHeader to 3 and panelWelcomeFinish to 2.
		/// </summary>
		private void EnsureProperZOrder(Control affectedControl)
		{
			// Null and the three chrome controls are skipped, so reordering a chrome panel never
			// triggers another reorder.
			if (affectedControl != null && affectedControl != this.graphicLeftHeader && (affectedControl != this.pnlTopHeader) && (affectedControl != this.panelWelcomeFinish))
			{
				if (this.Controls.Contains(this.graphicLeftHeader))
				{
					// The order of these three moves matters. Each one takes the slot just in
					// front of the control moved before it.
					this.Controls.SetChildIndex(this.graphicLeftHeader, this.Controls.Count - 1);
				}
				if (this.Controls.Contains(this.pnlTopHeader))
				{
					this.Controls.SetChildIndex(this.pnlTopHeader, this.Controls.Count - 2);
				}
				if (this.Controls.Contains(this.panelWelcomeFinish))
				{
					this.Controls.SetChildIndex(this.panelWelcomeFinish, this.Controls.Count - 3);
				}
			}
		}
		
		private void OnPageStyleChanged()
		{
			// Welcome and Complete differ only in the labelToContinue text. InteriorNoHeader hides
			// all three chrome panels. Interior, and any other value, falls to default and shows
			// only the top header.
			switch (m_pageStyle)
			{
				case WizardPageStyle.Welcome:
					this.graphicLeftHeader.Visible = true;
					this.pnlTopHeader.Visible = false;
					this.panelWelcomeFinish.Visible = true;
					// A new ResourceManager is created on each style change. GetString uses the
					// current UI culture, so the text follows localization.
					System.Resources.ResourceManager res = new System.Resources.ResourceManager(typeof(WizardPage));
					this.labelToContinue.Text = res.GetString("labelToContinue.Text");
					break;
				case WizardPageStyle.Complete:
					this.graphicLeftHeader.Visible = true;
					this.pnlTopHeader.Visible = false;
					this.panelWelcomeFinish.Visible = true;
					// The Complete prompt comes from WizardResources rather than the page's own
					// resources.
					System.Resources.ResourceManager compRes = new System.Resources.ResourceManager(typeof(WizardResources));
					this.labelToContinue.Text = compRes.GetString("To_close_this_wizard_click_Finish");
					break;
				case WizardPageStyle.InteriorNoHeader:
					this.graphicLeftHeader.Visible = false;
					this.pnlTopHeader.Visible = false;
					this.panelWelcomeFinish.Visible = false;
					break;
				default:
					this.graphicLeftHeader.Visible = false;
					this.pnlTopHeader.Visible = true;
					this.panelWelcomeFinish.Visible = false;
					break;
			}
		}
		
		/// <summary>
		/// Each key is a unique object shared by all pages. EventHandlerList matches keys by
		/// reference, so only the identity of these objects matters.
		/// </summary>
		private static readonly object closeFromBackEvent = new object();
		
		private static readonly object closeFromNextEvent = new object();
		
		private static readonly object showFromBackEvent = new object();
		
		private static readonly object showFromNextEvent = new object();
		
		private static readonly object showHelpEvent = new object();
	}
}
