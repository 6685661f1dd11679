/*
 * A Windows Forms dialog that runs a sequence of step controls. It shows a column of links to the
 * steps on the left, a banner on top and Back/Next/Finish/OK/Cancel/Help buttons at the bottom.
 * Add wraps each step in a WizardLink kept in m_links. RefreshLayout builds the link labels and
 * parents the step controls, then RefreshLinks and RefreshButtons decide which step shows and
 * which links and buttons are enabled, from m_selectedIndex, the wizard mode and each step's
 * IsValid result. Every move between steps passes through SwitchToStep, which runs the validation,
 * veto events and step callbacks in a fixed order. The first step is selected on the first
 * Activated or Shown event after each ShowDialog, and closing takes the finish or cancel path
 * depending on m_wizardFinished and the Cancel lock.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Quest.Windows.UI.Wizard;

namespace Quest.Windows.UI
{
	/// <summary>
	/// Implements IWizardForm, whose Size, ControlBox and Close members are mapped explicitly onto
	/// the Form base near the end of the class.
	/// </summary>
	[ComVisible(false)]
	public class WizardForm : Form, IWizardForm
	{
		/// <summary>
		/// Holder of raw user32 and kernel32 imports; WindowEnum calls GetParent from here to
		/// compare a window's parent with the hidden help form.
		/// </summary>
		private class UnManagedMethods
		{
			//unmanaged methods
			[DllImport("user32")]
			public static extern int EnumWindows(EnumWindowsProc lpEnumFunc, int lParam);

			[DllImport("user32")]
			public static extern int EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, int lParam);

			[DllImport("user32")]
			public static extern int GetWindow(IntPtr hWnd, int uCmd);

			[DllImport("user32")]
			public static extern IntPtr GetParent(IntPtr hWnd);

			[DllImport("User32", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
			public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);

			[DllImport("Kernel32.dll")]
			public static extern ulong GetLastError();
		}


		#region Constants
		/// <summary>
		/// ShowHelpPage joins HelpFilePath and HelpFileName with this separator unless the path
		/// already ends with it, so "docs" and "docs\" both give docs\guide.chm for a file named
		/// guide.chm.
		/// </summary>
		protected const string PATH_DELIMITER = @"\";
		/// <summary>
		/// Used when no HelpFilePath is set: the help file is looked up in this folder under
		/// Application.StartupPath.
		/// </summary>
		protected const string DEFAULT_HELP_PATH = @"\help\";
		#endregion

		#region Structures
		/// <summary>
		/// Callback shape for window enumeration; WindowEnum matches it and returns nonzero so that
		/// enumeration continues.
		/// </summary>
		private delegate int EnumWindowsProc(IntPtr hwnd, int lParam);
		#endregion

		#region Windows stuff
		/// <summary>
		/// Int overload used both for WM_SETICON on the owner window and for WM_SETREDRAW on this
		/// form.
		/// </summary>
		[DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
		/// <summary>
		/// Sent with ICON_BIG by SetAppIcon, so it replaces the owner window's large icon, not its
		/// small one.
		/// </summary>
		private const int WM_SETICON = 0x80;
		/// <summary>
		/// Sent with wParam 0 to stop the form repainting and with 1 to allow it again; see
		/// SuspendRefreshing and ResumeRefreshing.
		/// </summary>
		private const int WM_SETREDRAW = 0x0B;
		private const int ICON_SMALL = 0;
		private const int ICON_BIG = 1;

		/// <summary>
		/// With bRevert 0 this returns the handle of the window menu so that its items can be
		/// changed; the handle is kept as an int here.
		/// </summary>
		[DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern int GetSystemMenu(IntPtr hWnd, int bRevert);

		[DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern int EnableMenuItem(int hMenu, int wIDEnableItem, int wEnable);
		/// <summary>
		/// MF_BYCOMMAND is zero, so passing it alone as the flags re-enables the item, while
		/// MF_GRAYED greys it; SC_CLOSE names the Close command that both calls act on.
		/// </summary>
		private const int MF_BYCOMMAND = 0;
		private const int MF_GRAYED = 1;
		private const int SC_CLOSE = 0xF060;
		private const uint WM_DESTROY = 2;
		private const uint WM_CLOSE = 0x10;
		#endregion

		#region Containers and Controls

		/// <summary>
		/// Disposed in Dispose; it stays null unless components are added to it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		protected Button btnHelp;
		protected Button btnBack;
		protected Button btnCancel;
		protected Button btnNext;
		protected Button btnOk;
		protected Label lblLine1;
		protected System.Windows.Forms.Panel leftPanel;
		protected Panel topPanel;
		protected Label lblLine2;
		protected Panel userControlPanel;
		protected PictureBox pbTopBanner;
		protected Label BannerText;
		protected Label BannerName;


		/// <summary>
		/// Ordered list of steps; a step's position in it is the index that m_selectedIndex,
		/// IsLastStep and the link-enabling rules work with.
		/// </summary>
		protected WizardLinkCollection m_links = null;
		/// <summary>
		/// -1 means no step is selected. Readers such as SelectedStep and RefreshLinks index
		/// m_links with it and test the result for null rather than checking the range.
		/// </summary>
		protected int m_selectedIndex = -1;

		#endregion

		#region Variables

		/// <summary>
		/// Set by ShowDialog(owner); the ApplicationIcon setter sends the icon to this window.
		/// </summary>
		protected IWin32Window m_owner = null;
		protected Padding m_padding;
		protected bool m_alwaysAskExitMessage = false;
		protected bool m_showNavigationPanel = true;
		/// <summary>
		/// Starts true so that the first RefreshLayout places lblLine2 even when leftPanel's
		/// visibility already matches the setting.
		/// </summary>
		protected bool m_showNavigationPanelChanged = true;
		protected WizardMode m_wizardMode = WizardMode.New;
		protected string m_exitMessage = string.Empty;
		/// <summary>
		/// While true, EnableButtons turns off Back, Next, Finish and OK, and RefreshLinks disables
		/// every link except the selected one.
		/// </summary>
		protected bool m_wizardLocked = false;
		/// <summary>
		/// Set by FinishWizard just before it closes the form, so WizardForm_Closing skips the
		/// cancel prompt; BeforeShowDialog clears it for the next showing.
		/// </summary>
		protected bool m_wizardFinished = false;
		protected bool m_allowBackNext = true;
		protected string m_helpFileName = string.Empty;
		protected string m_helpFilePath = null;
		protected Image m_topBanner = null;

		/// <summary>
		/// Static, so one icon is shared by every wizard in the process; GetAppIcon fills it lazily
		/// from an embedded resource.
		/// </summary>
		protected static Icon m_icon = null;

		protected IntPtr hWndHelp = IntPtr.Zero;
		/// <summary>
		/// Created on the first help request and passed as the owner window to Help.ShowHelp;
		/// WindowEnum records in hWndHelp a window whose parent is this form.
		/// </summary>
		protected Form m_HiddenForm = null;

		/// <summary>
		/// Holds the AcceptButton while it is disabled; a non-null value means DisableAcceptButton
		/// is in effect.
		/// </summary>
		protected IButtonControl m_acceptButton = null;

		protected System.Drawing.Font m_linkFont = new Font("Microsoft Sans Serif", 8);
		protected System.Drawing.Font m_selectedLinkFont = new Font("Arial", 8, FontStyle.Bold);

		/// <summary>
		/// Counted by WizardForm_Activated, which reacts to Activated and Shown alike, so only the
		/// first of those events selects the first step; BeforeShowDialog resets it to 0.
		/// </summary>
		protected int m_ActivationCount = 0;

		/// <summary>
		/// Button captions loaded by Init from resources and changed by SetButtonText; InitButtons
		/// skips a null caption, but RefreshButtons assigns the Back, Cancel, Help and OK captions
		/// as they stand.
		/// </summary>
		protected string m_btnBackText = null;
		protected string m_btnNextText = null;
		protected string m_btnOKText = null;
		protected string m_btnCancelText = null;
		protected string m_btnFinishText = null;
		protected string m_btnHelpText = null;

		/// <summary>
		/// Wanted enabled state of each button; EnableButtons recomputes these on every refresh
		/// unless the matching lock flag below is set.
		/// </summary>
		protected bool m_btnBackEnabled = true;
		protected bool m_btnNextEnabled = true;
		protected bool m_btnOKEnabled = true;
		protected bool m_btnCancelEnabled = true;
		protected bool m_btnFinishEnabled = true;
		protected bool m_btnHelpEnabled = true;

		/// <summary>
		/// Set by SetButtonEnabled so an explicit state survives EnableButtons; SwitchToStep clears
		/// them all on each step change. A locked and disabled Cancel also stops the form from
		/// closing.
		/// </summary>
		protected bool m_btnBackLocked = false;
		protected bool m_btnNextLocked = false;
		protected bool m_btnOKLocked = false;
		protected bool m_btnCancelLocked = false;
		protected bool m_btnFinishLocked = false;
		protected bool m_btnHelpLocked = false;

		#endregion

		#region Events

		/// <summary>
		/// PageChanging and PageChanged receive the form as sender; setting Cancel in PageChanging
		/// stops a step change. FinishFailed is raised with the failing step control as sender
		/// instead.
		/// </summary>
		public event WizardControlEventHandler PageChanging;
		public event WizardControlEventHandler PageChanged;
		public event WizardControlEventHandler Canceling;
		public event WizardControlEventHandler Canceled;
		public event WizardControlEventHandler Finishing;
		public event WizardControlEventHandler Finished;
		public event WizardControlEventHandler FinishFailed;
		public event WizardControlEventHandler ShowHelp;

		#endregion

		#region CTORs and DTORs

		/// <summary>
		/// Creates the wizard in New mode.
		/// </summary>
		public WizardForm(): this(WizardMode.New)
		{
		}

		/// <summary>
		/// Builds the designer controls, stores the mode, then Init creates the empty step list; no
		/// step is shown until the form is first activated or shown.
		/// </summary>
		public WizardForm(WizardMode mode)
		{
			Assembly AssemblyExecuting = Assembly.GetExecutingAssembly();
			String[] resourceNames = AssemblyExecuting.GetManifestResourceNames();

			InitializeComponent();

			m_wizardMode = mode;

			Init();

		}
		#endregion

		#region Properties

		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		public WizardMode Mode
		{
			get { return m_wizardMode; }
			set { m_wizardMode = value; }
		}

		/// <summary>
		/// The getter returns the scaled copy, not the image that was set. The setter stretches the
		/// image to the panel size in device pixels: at 144 dpi the factor is 1.5, so a width of
		/// 183 gives 274.5 + 0.1, which rounds to 275. Without the 0.1, Math.Round's
		/// round-half-to-even would give 274.
		/// </summary>
		public Image LeftBackground
		{
			get { return leftPanel.BackgroundImage; }
			set
			{
				Graphics g = leftPanel.CreateGraphics();
				float dpiX = g.DpiX / 96;
				float dpiY = g.DpiY / 96;
				int dx = (int)Math.Round((double)leftPanel.Width * dpiX + 0.1);
				int dy = (int)Math.Round((double)leftPanel.Height * dpiY + 0.1);
				Bitmap img = new Bitmap(value, new Size(dx, dy));
				g.Dispose();
				leftPanel.BackgroundImage = img;
			}
		}

		/// <summary>
		/// Default banner for steps that have none. Setting it only changes pbTopBanner's
		/// visibility; the picture itself is swapped in by ActivateStep on the next step change.
		/// </summary>
		public Image TopBanner
		{
			get { return m_topBanner; }
			set
			{
				m_topBanner = value;
				pbTopBanner.Visible = m_topBanner != null;
			}
		}

		public Icon WizardIcon
		{
			get { return base.Icon; }
			set { base.Icon = value; }
		}

		/// <summary>
		/// The value is static, so setting it affects every wizard; it reaches a window only once
		/// m_owner has been set by ShowDialog(owner).
		/// </summary>
		public Icon ApplicationIcon
		{
			get { return m_icon; }
			set
			{
				m_icon = value;
				SetAppIcon(m_owner);
			}
		}

		public string ExitMessage
		{
			get { return m_exitMessage; }
			set { m_exitMessage = value; }
		}

		/// <summary>
		/// Returns null while no step is selected, for example before the first activation.
		/// </summary>
		public IWizardControl SelectedStep
		{
			get
			{
				WizardLink lnk = m_links[m_selectedIndex];
				if(lnk != null)
				{
					return lnk.Control;
				}
				return null;
			}
		}

		/// <summary>
		/// True if any step reports Changed, hidden steps included; false when there are no steps.
		/// TryToCancelWizardForm uses it to decide whether to ask ExitMessage.
		/// </summary>
		public bool Changed
		{
			get
			{
				foreach(WizardLink lnk in m_links)
				{
					if(lnk.Control.Changed)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Applied to link labels only when RefreshLayout creates them, so changes after a step is
		/// added do not restyle its existing link.
		/// </summary>
		public Font LinkFont
		{
			get { return m_linkFont; }
			set { m_linkFont = value; }
		}

		public Font SelectedLinkFont
		{
			get { return m_selectedLinkFont; }
			set { m_selectedLinkFont = value; }
		}

		/// <summary>
		/// Read by InitButtons in Configure and View modes, so a change shows on the next
		/// ShowDialog.
		/// </summary>
		public bool AllowBackNext
		{
			get { return m_allowBackNext; }
			set { m_allowBackNext = value; }
		}

		public string HelpFileName
		{
			get { return m_helpFileName; }
			set { m_helpFileName = value; }
		}

		public string HelpFilePath
		{
			get { return m_helpFilePath; }
			set { m_helpFilePath = value; }
		}

		public bool AlwaysAskExitMessage
		{
			get { return m_alwaysAskExitMessage; }
			set { m_alwaysAskExitMessage = value; }
		}

		/// <summary>
		/// Raises the changed flag so that RefreshLayout repositions lblLine2 even when leftPanel's
		/// visibility already matches the new value.
		/// </summary>
		public bool ShowNavigationPanel
		{
			get { return m_showNavigationPanel; }
			set
			{
				m_showNavigationPanel = value;
				m_showNavigationPanelChanged = true;
				RefreshLayout();
			}
		}

		/// <summary>
		/// RefreshLayout then resizes each visible link to the new panel width.
		/// </summary>
		public int NavigationPanelWidth
		{
			get { return leftPanel.Width; }
			set
			{
				leftPanel.Width = value;
				RefreshLayout();
			}
		}

		/// <summary>
		/// Hides Control.Padding; FitUserControlPanel insets steps that are not owner-drawn by this
		/// value.
		/// </summary>
		public Padding Padding
		{
			get { return m_padding; }
			set
			{
				m_padding = value;
				RefreshLayout();
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// The first step added becomes the selected index, so RefreshLinks and RefreshButtons have
		/// a current step before the form shows. StateChangedInternal is hooked so that a step
		/// reporting a state change re-runs the button and link rules. Returns the index the
		/// collection assigned.
		/// </summary>
		public virtual int Add(IWizardControl control)
		{
			if(m_links.Count == 0)
			{
				m_selectedIndex = 0;
			}
			int index = m_links.Add(control);
			control.StateChangedInternal += new WizardControlEventHandler(WizardStepChanged);
			// The step's handle is made once RefreshLayout has put it in its panel: under Mono a
			// handle made before the control has a parent stays in Mono's parking window, and the
			// step never shows.
			control.WizardForm = this;
			RefreshLayout();
			return index;
		}

		/// <summary>
		/// Fills the step's names and texts before Add, because RefreshLayout reads Caption when it
		/// builds the step's link.
		/// </summary>
		public virtual int Add(string name, IWizardControl control, string caption, string bannerCaption, string bannerText, string helpPage)
		{
			control.StepName = name;
			control.Caption = caption;
			control.BannerCaption = bannerCaption;
			control.BannerText = bannerText;
			control.HelpPageName = helpPage;
			return Add(control);
		}

		public int IndexOf(IWizardControl control)
		{
			return m_links.IndexOf(control);
		}

		public int IndexOf(string name)
		{
			return m_links.IndexOf(name);
		}

		/// <summary>
		/// Puts the step at the given position and hooks its StateChanged event to
		/// WizardStepChanged; it does not set control.WizardForm or m_selectedIndex.
		/// </summary>
		public void Insert(int position, IWizardControl control)
		{
			m_links.Insert(position, control);
			control.StateChanged += new WizardControlEventHandler(WizardStepChanged);
			RefreshLayout();
		}

		/// <summary>
		/// Detaches the step's link, its selected-link panel and the step control from their
		/// parents before dropping it from m_links; an unknown name does nothing.
		/// </summary>
		public void Remove(string name)
		{
			WizardLink lnk = m_links[name];
			if(lnk != null)
			{
				//remove controls for navigation panel
				leftPanel.Controls.Remove(lnk.Link);
				leftPanel.Controls.Remove(lnk.SelectedLink);

				//remove controls for user control panel
				userControlPanel.Controls.Remove((Control)lnk.Control);
				m_links.Remove(name);
				RefreshLayout();
			}
		}

		/// <summary>
		/// Sets the step control's own Enabled flag, which RefreshLayout reads for the link cursor;
		/// whether the step appears at all is governed by WizardLink.Enabled through Show and Hide.
		/// </summary>
		public void SetEnabled(string name, bool enabled)
		{
			WizardLink lnk = m_links[name];
			if(lnk != null)
			{
				if(lnk.Control != null)
				{
					//enable control / link
					lnk.Control.Enabled = enabled;
				}
			}
		}

		/// <summary>
		/// Finish maps to btnNext because that button serves as Finish on the last step.
		/// </summary>
		public void SetFocus(WizardButtonType buttonType)
		{
			switch (buttonType)
			{
				case WizardButtonType.OK:
					btnOk.Focus();
					break;
				case WizardButtonType.Back:
					btnBack.Focus();
					break;
				case WizardButtonType.Next:
					btnNext.Focus();
					break;
				case WizardButtonType.Finish:
					btnNext.Focus();
					break;
				case WizardButtonType.Cancel:
					btnCancel.Focus();
					break;
				case WizardButtonType.Help:
					btnHelp.Focus();
					break;
			}
		}

		/// <summary>
		/// Only stores the caption; it shows on the button at the next RefreshButtons or
		/// InitButtons.
		/// </summary>
		public void SetButtonText(WizardButtonType buttonType, string text)
		{
			switch (buttonType)
			{
				case WizardButtonType.OK:
					m_btnOKText = text;
					break;
				case WizardButtonType.Back:
					m_btnBackText = text;
					break;
				case WizardButtonType.Next:
					m_btnNextText = text;
					break;
				case WizardButtonType.Finish:
					m_btnFinishText = text;
					break;
				case WizardButtonType.Cancel:
					m_btnCancelText = text;
					break;
				case WizardButtonType.Help:
					m_btnHelpText = text;
					break;
			}
		}

		/// <summary>
		/// Locks the given state so that EnableButtons does not recompute it until the next step
		/// change. For Cancel it also greys or restores Close on the window menu. The buttons
		/// refresh at once.
		/// </summary>
		public virtual void SetButtonEnabled(WizardButtonType buttonType, bool enabled)
		{
			switch (buttonType)
			{
				case WizardButtonType.OK:
					m_btnOKEnabled = enabled;
					m_btnOKLocked = true;
					break;
				case WizardButtonType.Back:
					m_btnBackEnabled = enabled;
					m_btnBackLocked = true;
					break;
				case WizardButtonType.Next:
					m_btnNextEnabled = enabled;
					m_btnNextLocked = true;
					break;
				case WizardButtonType.Finish:
					m_btnFinishEnabled = enabled;
					m_btnFinishLocked = true;
					break;
				case WizardButtonType.Cancel:
					m_btnCancelEnabled = enabled;
					m_btnCancelLocked = true;
					SetCloseButtonState(enabled);
					break;
				case WizardButtonType.Help:
					m_btnHelpEnabled = enabled;
					m_btnHelpLocked = true;
					break;
			}
			RefreshButtons();
		}

		/// <summary>
		/// Enables the control having passed name and selects it
		/// </summary>
		/// <param name="name">Name of control</param>
		public void SelectStep(string name)
		{
			WizardLink lnk = m_links[name];
			if(lnk != null)
			{
				if(lnk.Control != null)
				{
					SwitchToStep(lnk);
				}
			}
		}

		/// <summary>
		/// Enables the control having passed index and selects it
		/// </summary>
		/// <param name="stepIndex">Step index</param>
		public void SelectStep(int stepIndex)
		{
			WizardLink lnk = m_links[stepIndex];
			if(lnk != null)
			{
				if(lnk.Control != null)
				{
					SwitchToStep(lnk);
				}
			}
		}

		/// <summary>
		/// In New mode the last enabled step finishes the wizard. IsLastStep treats steps hidden
		/// after the current one as absent, so Next can finish before the final index. Other modes
		/// just move forward.
		/// </summary>
		public void GoToNextStep()
		{
			if(m_wizardMode == WizardMode.New)
			{
				if(IsLastStep())
				{
					FinishWizard();
				}
				else
				{
					SelectNextStep();
				}
			}
			else
			{
				SelectNextStep();
			}
		}

		/// <summary>
		/// Enables or shows the control having passed name
		/// </summary>
		/// <param name="name">Name of control</param>
		public void Show(string name)
		{
			WizardLink lnk = m_links[name];
			if(lnk != null)
			{
				if(lnk.Control != null)
				{
					//enable control / link
					lnk.Enabled = true;
					RefreshLayout();
				}
			}
		}

		/// <summary>
		/// Disables or hides the control having passed name
		/// </summary>
		/// <param name="name">Name of control</param>
		public void Hide(string name)
		{
			WizardLink lnk = m_links[name];
			if(lnk != null)
			{
				if(lnk.Control != null)
				{
					lnk.Enabled = false;
					RefreshLayout();
				}
			}
		}

		/// <summary>
		/// Locking disables navigation links and Back/Next/Finish/OK; see EnableButtons and
		/// RefreshLinks.
		/// </summary>
		public void LockSelectedControl()
		{
			SetLockSelectedControl(true);
		}

		public void UnlockSelectedControl()
		{
			SetLockSelectedControl(false);
		}

		/// <summary>
		/// Stashes the AcceptButton so Enter no longer triggers it; repeated calls keep the first
		/// stashed button. If AcceptButton is already null, nothing is stashed and
		/// EnableAcceptButton has nothing to restore.
		/// </summary>
		public void DisableAcceptButton()
		{
			if(m_acceptButton == null)
			{
				m_acceptButton = AcceptButton;
				AcceptButton = null;
			}
		}

		public void EnableAcceptButton()
		{
			if(m_acceptButton != null)
			{
				AcceptButton = m_acceptButton;
				m_acceptButton = null;
			}
		}

		/// <summary>
		/// Only stops Escape from closing the form; btnCancel itself stays clickable.
		/// </summary>
		public void DisableCancelButton()
		{
			CancelButton = null;
		}

		public void EnableCancelButton()
		{
			CancelButton = btnCancel;
		}

		/// <summary>
		/// Records the owner for ApplicationIcon, and BeforeShowDialog resets the activation count
		/// so the first step is selected again on this showing. A call through a Form-typed
		/// reference reaches Form.ShowDialog directly and skips both.
		/// </summary>
		public DialogResult ShowDialog(IWin32Window owner)
		{
			m_owner = owner;
			BeforeShowDialog();
			return base.ShowDialog(owner); ;
		}

		/// <summary>
		/// Hides Form.ShowDialog(), so only calls on a WizardForm reference run BeforeShowDialog.
		/// </summary>
		public new DialogResult ShowDialog()
		{
			BeforeShowDialog();
			return base.ShowDialog();
		}
		#endregion

		#region Internal methods
		/// <summary>
		/// Loads the icon from the embedded resource on the first call and caches it in the static
		/// field; if the resource is absent it returns null and tries again on the next call.
		/// </summary>
		protected virtual System.Drawing.Icon GetAppIcon()
		{
			if(m_icon == null)
			{
				Assembly ass = Assembly.GetExecutingAssembly();
				System.IO.Stream stream = ass.GetManifestResourceStream("Quest.Windows.UI.app_icon.ico");
				if(stream != null)
				{
					m_icon = new Icon(stream);
					return m_icon;
				}
			}
			return m_icon;
		}

		/// <summary>
		/// Runs before each modal showing: lays out the buttons for the current mode and clears the
		/// finished flag so that closing goes through the cancel checks again.
		/// </summary>
		protected virtual void BeforeShowDialog()
		{
			m_ActivationCount = 0;
			InitButtons();
			m_wizardFinished = false;
		}

		/// <summary>
		/// Does nothing without an owner or an icon; otherwise sends the icon handle, narrowed to
		/// int, as the owner window's large icon.
		/// </summary>
		protected virtual void SetAppIcon(IWin32Window owner)
		{
			if(owner != null)
			{
				Icon icon = GetAppIcon();
				if(icon != null)
				{
					int hIcon = (int)icon.Handle;
					SendMessage(owner.Handle, WM_SETICON, ICON_BIG, hIcon);
				}
			}
		}

		/// <summary>
		/// KeyPreview lets WizardForm_KeyDown see F1 before the focused child control. A caption
		/// missing from the resources stays null, and InitButtons then keeps the designer text for
		/// that button.
		/// </summary>
		protected virtual void Init()
		{
			//initialize controls
			KeyPreview = true;
			m_links = new WizardLinkCollection();

			System.Resources.ResourceManager rm = new System.Resources.ResourceManager(
				@"Quest.Windows.UI.Wizard.Wizard", System.Reflection.Assembly.GetExecutingAssembly());

			m_btnBackText = rm.GetString("ButtonBack");
			m_btnCancelText = rm.GetString("ButtonCancel");
			m_btnFinishText = rm.GetString("ButtonFinish");
			m_btnHelpText = rm.GetString("ButtonHelp");
			m_btnNextText = rm.GetString("ButtonNext");
			m_btnOKText = rm.GetString("ButtonOK");

			m_padding.Left = Defaults.FormHorizontalPadding;
			m_padding.Right = Defaults.FormHorizontalPadding;
			m_padding.Top = Defaults.FormVerticalPadding;
			m_padding.Bottom = Defaults.FormVerticalPadding;

			Activated += new System.EventHandler(this.WizardForm_Activated);
			// A form shown where nothing activates it (X without a window manager) selects its
			// first step when it shows; whichever comes first does it.
			Shown += new System.EventHandler(this.WizardForm_Activated);
		}

		/// <summary>
		/// Builds each step's link label and selected-link panel once, tracked by LinkCreated, and
		/// parents the step control in userControlPanel. Each refresh then stacks the visible links
		/// from the top of the left panel. Locations and widths are assigned only when they differ,
		/// which avoids needless layout passes.
		/// </summary>
		protected virtual void RefreshLayout()
		{
			if(m_showNavigationPanel)
			{
				if(!leftPanel.Visible || m_showNavigationPanelChanged)
				{
					leftPanel.Visible = true;
					lblLine2.Left = leftPanel.Width + 1;
					lblLine2.Width = this.Width - lblLine2.Left - 5;
					m_showNavigationPanelChanged = false;
				}

				// Links start at (20, 15); each visible one moves y down by its height plus 7, so
				// with a 23-pixel link the next starts at 45. Hidden steps do not advance y.
				int y = 15;
				int x = 20;

				//refresh navigation links
				foreach(WizardLink lnk in m_links)
				{
					LinkLabel link;
					Label selectedLink;
					Panel selectedPanel;

					if(!lnk.LinkCreated)
					{
						link = new System.Windows.Forms.LinkLabel();
						link.Text = lnk.Control.Caption;
						link.Click += new System.EventHandler(this.LinkClicked);
						link.TextAlign = ContentAlignment.MiddleLeft;
						link.BackColor = Color.Transparent;
						link.Font = m_linkFont;
						link.KeyDown += new KeyEventHandler(this.KeyPressed);

						selectedLink = new System.Windows.Forms.Label();
						selectedLink.Text = lnk.Control.Caption;
						selectedLink.TextAlign = ContentAlignment.MiddleLeft;
						selectedLink.Font = m_selectedLinkFont;
						selectedLink.Location = new Point(10, 2);

						selectedPanel = new Panel();
						selectedPanel.BackColor = SystemColors.Control;
						selectedPanel.BorderStyle = BorderStyle.FixedSingle;
						selectedPanel.Height = link.Height + 8;
						selectedPanel.Controls.Add(selectedLink);
						// The anchor lets the label follow later width changes of the panel.
						selectedLink.Width = selectedPanel.Width;
						selectedLink.Anchor = AnchorStyles.Left | AnchorStyles.Right;

						lnk.Link = link;
						lnk.SelectedLink = selectedPanel;
						lnk.LinkCreated = true;

						// New link controls start hidden; RefreshLinks decides which of the pair
						// shows.
						link.Visible = false;
						selectedPanel.Visible = false;

						leftPanel.Controls.Add(link);
						leftPanel.Controls.Add(selectedPanel);

						// Made once they have their parents (see Add).
						link.CreateControl();
						selectedPanel.CreateControl();
						selectedLink.CreateControl();

						// Keeps the selected-link panel above the plain link where they overlap.
						selectedPanel.BringToFront();

						userControlPanel.Controls.Add((Control)lnk.Control);
						((Control)lnk.Control).CreateControl();
					}
					else
					{
						link = (LinkLabel)lnk.Link;
						selectedPanel = (Panel)lnk.SelectedLink;
					}

					int lw = leftPanel.Width - x;
					int pw = leftPanel.Width;
					// The hand cursor marks links whose step control is enabled.
					link.Cursor = lnk.Control.Enabled ? Cursors.Hand : Cursors.Default;
					if(lnk.Enabled)
					{
						if(link.Location.X != x || link.Location.Y != y)
						{
							link.Location = new Point(x, y);
						}

						// The selected panel starts 10 pixels left of and 4 above the link, so
						// with x = 20 it sits at the panel's left edge and spans its full width.
						if(selectedPanel.Location.X != x - 10 || selectedPanel.Location.Y != y - 4)
						{
							selectedPanel.Location = new Point(x - 10, y - 4);
						}

						if(link.Width != lw)
						{
							link.Width = lw;
						}

						if(selectedPanel.Width != pw)
						{
							selectedPanel.Width = pw;
						}

						y += link.Height + 7;
					}
				}
			}
			else
			{
				if(leftPanel.Visible || m_showNavigationPanelChanged)
				{
					leftPanel.Visible = false;
					lblLine2.Left = 1;
					lblLine2.Width = this.Width - lblLine2.Left - 5;
					m_showNavigationPanelChanged = false;
				}

				// Without the navigation panel only the step controls are parented; no link labels
				// are made, but LinkCreated is still set.
				foreach(WizardLink lnk in m_links)
				{
					if(!lnk.LinkCreated)
					{
						userControlPanel.Controls.Add((Control)lnk.Control);
						((Control)lnk.Control).CreateControl();
						lnk.LinkCreated = true;
					}
				}
			}
			RefreshLinks();
			RefreshButtons();
		}

		/// <summary>
		/// Shows the selected step and its highlighted link and hides the others. In New mode it
		/// enables a link to an earlier step; the link to the next step only if the current step is
		/// valid; and each later link only while every enabled step before it is valid. In
		/// Configure mode every other link follows the current step's validity.
		/// </summary>
		protected virtual void RefreshLinks()
		{
			if(m_showNavigationPanel)
			{
				bool validateLinks = true;
				bool foundInvalid = false;

				// With no selected step the validity check is skipped and validateLinks stays
				// true.
				WizardLink lnk = m_links[m_selectedIndex];
				if(lnk != null)
				{
					validateLinks = lnk.Control.IsValid();
				}

				WizardLink prev_lnk = null;
				foreach(WizardLink l in m_links)
				{
					if(l.Enabled)
					{
						int index = m_links.IndexOf(l);
						if(index == m_selectedIndex)
						{
							l.Link.Visible = false;
							l.SelectedLink.Visible = true;
							l.Control.Visible = true;
							l.SelectedLink.Refresh();

							FitUserControlPanel(l.Control);
						}
						else
						{
							l.Link.Visible = true;
							l.SelectedLink.Visible = false;
							l.Control.Visible = false;

							if(m_wizardLocked)
							{
								l.Link.Enabled = false;
							}
							else
							{
								switch (m_wizardMode)
								{
									case WizardMode.New:
										{
											// Example: selected 1 and valid, step 2 valid, step 3
											// invalid. Link 2 is enabled as the next link, link 3
											// because step 2 is valid, link 4 is disabled because
											// step 3 is not, and foundInvalid then keeps every
											// later link disabled.
											if(index == m_selectedIndex + 1)
											{//next link
												l.Link.Enabled = validateLinks;
											}
											else if(index < m_selectedIndex + 1)
											{//previous links
												l.Link.Enabled = true;
											}
											else
											{//next links
												bool enable = false;

												if(!foundInvalid)
												{
													enable = validateLinks ? (prev_lnk != null ? prev_lnk.Control.IsValid() : true) : false;
													foundInvalid = !enable;
												}

												l.Link.Enabled = enable;
											}
										}
										break;
									case WizardMode.Configure:
										l.Link.Enabled = validateLinks;
										break;
								}
							}
						}

						// Updated only for enabled steps, so the chain test compares against the
						// previous step the user can see.
						prev_lnk = l;
					}
					else
					{//not enabled
						l.Link.Visible = false;
						l.SelectedLink.Visible = false;
						l.Control.Visible = false;
					}
				}
			}
			else
			{//navigation panel is hidden, show selected control only
				// Without the navigation panel only the selected step is shown; there are no links
				// to update.
				foreach(WizardLink lnk in m_links)
				{
					if(lnk.Enabled)
					{
						int index = m_links.IndexOf(lnk);
						if(index == m_selectedIndex)
						{
							lnk.Control.Visible = true;
							FitUserControlPanel(lnk.Control);
						}
						else
						{
							lnk.Control.Visible = false;
						}
					}
					else
					{
						lnk.Control.Visible = false;
					}
				}
			}
		}

		/// <summary>
		/// Places userControlPanel below the banner when the step has one and right of the
		/// navigation panel when it is shown. The step is then inset by Padding unless it draws
		/// itself. Example with the banner: userTop = lblLine1.Top 59 + height 2 + Padding.Top,
		/// userLeft = leftPanel.Right + 1 + Padding.Left. Height runs down to lblLine2, and width
		/// to the window edge less both frame borders.
		/// </summary>
		protected virtual void FitUserControlPanel(IWizardControl ctl)
		{
			int userTop = 0;
			int userLeft = 0;
			bool topVisible = topPanel.Visible;

			if(ctl.HasBanner)
			{
				if(!topPanel.Visible)
				{
					topVisible = true;

					// Showing the banner pushes the navigation panel down below lblLine1; hiding
					// it, below, lets the panel fill the full form height.
					if(m_showNavigationPanel)
					{
						leftPanel.Top = lblLine1.Top + lblLine1.Height;
						leftPanel.Height = this.Height - leftPanel.Top;
					}
				}

				if(m_showNavigationPanel)
				{
					userLeft = leftPanel.Right + 1;
				}

				userTop = lblLine1.Top + lblLine1.Height;
			}
			else
			{
				if(topPanel.Visible)
				{
					topVisible = false;

					if(m_showNavigationPanel)
					{
						leftPanel.Top = 0;
						leftPanel.Height = this.Height;
					}
				}

				if(m_showNavigationPanel)
				{
					userLeft = leftPanel.Right + 1;
				}
			}
			if(!ctl.OwnerDraw)
			{
				userTop += m_padding.Top;
				userLeft += m_padding.Left;
			}

			int userHeight = lblLine2.Top - userTop;
			bool line2Visible = true;
			// A full-window owner-drawn step extends down over the button separator, which is
			// hidden for it.
			if(ctl.OwnerDraw && ctl.OwnerDrawMode == OwnerDrawMode.FullWindow)
			{
				userHeight += (this.Height - lblLine2.Top - SystemMetrics.FrameThickness*2 - SystemMetrics.CaptionHeight);
				line2Visible = false;
			}
			if(lblLine2.Visible != line2Visible)
			{
				lblLine2.Visible = line2Visible;
			}

			int userWidth = this.Width - userLeft - SystemMetrics.FrameThickness*2;
			if(!ctl.OwnerDraw)
			{
				userHeight -= m_padding.Bottom;
				userWidth -= m_padding.Right;
			}

			if(userControlPanel.Top != userTop || userControlPanel.Left != userLeft || userControlPanel.Height != userHeight || userControlPanel.Width != userWidth)
			{
				// The panel is resized before it moves when the banner will be visible, and moved
				// before it is resized when the banner is hidden.
				if(topVisible)
				{
					userControlPanel.Size = new Size(userWidth, userHeight);
				}

				userControlPanel.Top = userTop;
				userControlPanel.Left = userLeft;

				if(!topVisible)
				{
					userControlPanel.Size = new Size(userWidth, userHeight);
				}
			}

			// The step control is sized to match the panel.
			if(((Control)ctl).Height != userHeight || ((Control)ctl).Width != userWidth)
			{
				((Control)ctl).Size = userControlPanel.Size;
			}

			// The banner panel and its separator line are switched together, after the step has
			// been placed.
			if(topPanel.Visible != topVisible)
			{
				topPanel.Visible = topVisible;
				lblLine1.Visible = topVisible;
			}
		}

		/// <summary>
		/// Lays out the button row from the right. basicTop is the form height less vertical
		/// padding, button height, caption and both frame borders. With Cancel at X 422, 72-pixel
		/// Next and Back, a 75-pixel Help and a gap S, Next lands at 350 - S, Back at 278 - S with
		/// no gap, and Help at 203 - 2S. Also chooses captions and the AcceptButton for the mode.
		/// </summary>
		protected virtual void InitButtons()
		{
			int titleBarHeight = SystemMetrics.CaptionHeight;
			int borderHeight = SystemMetrics.FrameThickness;

			int buttonHeight = Defaults.ButtonHeight;
			int basicTop = this.Height - Defaults.FormVerticalPadding - buttonHeight - titleBarHeight - borderHeight*2;
			int buttonsSpace = Defaults.ButtonHorizontalSpace;

			btnHelp.Height = buttonHeight;
			btnBack.Height = buttonHeight;
			btnNext.Height = buttonHeight;
			btnOk.Height = buttonHeight;
			btnCancel.Height = buttonHeight;

			btnCancel.Top = basicTop;
			btnCancel.Left = this.Width - Defaults.FormHorizontalPadding - btnCancel.Width - borderHeight*2;
			lblLine2.Top = basicTop - Defaults.FormVerticalPadding - lblLine2.Height;

			if(m_btnHelpText != null)
			{
				btnHelp.Text = m_btnHelpText;
			}

			if(m_btnBackText != null)
			{
				btnBack.Text = m_btnBackText;
			}

			if(m_btnCancelText != null)
			{
				btnCancel.Text = m_btnCancelText;
			}

			// New mode hides OK and uses Next as Finish. Configure adds OK left of Cancel and
			// drops Back/Next when AllowBackNext is false. View hides OK and Help and gives Cancel
			// the OK caption.
			switch (m_wizardMode)
			{
				case WizardMode.New:
					btnOk.Visible = false;

					//show as [next] if it's not the last step - else show a [Finish] button
					if(m_selectedIndex == m_links.Count - 1)//show as [Finish]
					{
						if(m_btnFinishText != null)
						{
							btnNext.Text = m_btnFinishText;
						}
					}
					else //show as [next]
					{
						if(m_btnNextText != null)
						{
							btnNext.Text = m_btnNextText;
						}
					}

					btnNext.Location = new Point(btnCancel.Location.X - btnNext.Width - buttonsSpace, basicTop);
					btnBack.Location = new Point(btnNext.Location.X - btnBack.Width , basicTop);
					btnHelp.Location = new Point(btnBack.Location.X - btnHelp.Width - buttonsSpace, basicTop);
					AcceptButton = btnNext;
					break;
				case WizardMode.Configure:
					//show OK button
					btnOk.Visible = true;
					btnNext.Text = m_btnNextText;

					if(m_btnOKText != null)
					{
						btnOk.Text = m_btnOKText;
					}

					btnOk.Location = new Point(btnCancel.Location.X - btnOk.Width - buttonsSpace, basicTop);
					if(m_allowBackNext)
					{
						btnNext.Visible = true;
						btnBack.Visible = true;
						btnNext.Location = new Point(btnOk.Location.X - btnNext.Width - buttonsSpace, basicTop);
						btnBack.Location = new Point(btnNext.Location.X - btnBack.Width , basicTop);
						btnHelp.Location = new Point(btnBack.Location.X - btnHelp.Width - buttonsSpace, basicTop);
					}
					else
					{
						btnNext.Visible = false;
						btnBack.Visible = false;
						btnHelp.Location = new Point(btnOk.Location.X - btnHelp.Width - buttonsSpace, basicTop);
					}
					AcceptButton = btnOk;
					break;
				case WizardMode.View:
					//hide OK button
					btnOk.Visible = false;
					//Hide Help button
					btnHelp.Visible = false;
					btnNext.Text = m_btnNextText;
					if(m_btnOKText != null)
					{
						btnCancel.Text = m_btnOKText;
					}
					if(m_allowBackNext)
					{
						btnNext.Visible = true;
						btnBack.Visible = true;
						btnNext.Location = new Point(btnCancel.Location.X - btnNext.Width - buttonsSpace, basicTop);
						btnBack.Location = new Point(btnNext.Location.X - btnBack.Width , basicTop);
					}
					else
					{
						btnNext.Visible = false;
						btnBack.Visible = false;
					}
					AcceptButton = btnCancel;
					break;
			}
		}

		/// <summary>
		/// EnableButtons first recomputes the wanted states, which are then applied. In New mode,
		/// Next takes the Finish state and caption when the selected index is the last one in
		/// m_links. In other modes it keeps the caption set by InitButtons.
		/// </summary>
		protected virtual void RefreshButtons()
		{
			EnableButtons();

			btnHelp.Enabled = m_btnHelpEnabled;
			btnBack.Enabled = m_btnBackEnabled;
			btnCancel.Enabled = m_btnCancelEnabled;

			btnBack.Text = m_btnBackText;
			btnCancel.Text = m_btnCancelText;
			btnHelp.Text = m_btnHelpText;
			btnOk.Text = m_btnOKText;

			// Next doubles as Finish on the last index. The finish itself gives the dialog its OK
			// result (a button's own result would close the dialog before the finish has run).
			if(m_wizardMode == WizardMode.New)
			{
				if(m_selectedIndex == m_links.Count - 1)
				{
					btnNext.Enabled = m_btnFinishEnabled;
					if(m_btnFinishText != null)
					{
						btnNext.Text = m_btnFinishText;
						btnNext.DialogResult = DialogResult.None;
					}
				}
				else
				{
					btnNext.Enabled = m_btnNextEnabled;
					if(m_btnNextText != null)
					{
						btnNext.Text = m_btnNextText;
						btnNext.DialogResult = DialogResult.None;
					}
				}
			}
			else
			{
				btnNext.Enabled = m_btnNextEnabled;
				btnOk.Enabled = m_btnOKEnabled;
			}
		}

		protected virtual void LinkClicked(object sender, System.EventArgs args)
		{
			LinkClickHandler(sender);
		}

		/// <summary>
		/// Space on a focused navigation link acts like a click.
		/// </summary>
		protected virtual void KeyPressed(object sender, System.Windows.Forms.KeyEventArgs args)
		{
			if(args.KeyCode == Keys.Space)
			{
				LinkClickHandler(sender);
			}
		}

		/// <summary>
		/// Finds the step whose link is the sender, compared by reference, and switches to it;
		/// senders that are not LinkLabels are ignored.
		/// </summary>
		protected virtual void LinkClickHandler(object sender)
		{
			LinkLabel lbl = sender as LinkLabel;
			if(lbl != null)
			{
				//find wizard link containing it
				foreach(WizardLink wlnk in m_links)
				{
					if(wlnk.Link == lbl)
					{
						SwitchToStep(wlnk);
						break;
					}
				}
			}
		}


		/// <summary>
		/// Returns null when no step is selected. Otherwise Direction starts as Cancel, since the
		/// cancel paths are the main users; ShowHelpPage overwrites it.
		/// </summary>
		protected virtual WizardControlEventArgs GetWizardControlArguments()
		{
			WizardControlEventArgs args = null;

			if (m_selectedIndex >= 0 && m_selectedIndex < m_links.Count)
			{
				WizardLink lnk = (WizardLink)m_links[m_selectedIndex];
				args = new WizardControlEventArgs(lnk.Control);
				args.Control = lnk.Control;
				args.ValidationMode = ValidationMode.NotDefined;
				args.Direction = WizardDirection.Cancel;
			}
			return args;
		}

		/// <summary>
		/// Refreshes buttons and links at once so that the lock shows without a step change.
		/// </summary>
		protected virtual void SetLockSelectedControl(bool isLocked)
		{
			m_wizardLocked = isLocked;
			RefreshButtons();
			RefreshLinks();
		}

		/// <summary>
		/// Called after m_selectedIndex has moved. It fills the banner texts, uses the step's own
		/// banner image or else the form's TopBanner, and refreshes links and buttons while redraw
		/// is suspended.
		/// </summary>
		protected virtual void ActivateStep(WizardLink nextLnk)
		{
			SuspendRefreshing();

			BannerName.Text = nextLnk.Control.BannerCaption;
			BannerText.Text = nextLnk.Control.BannerText;

			Image banner = null;
			if(nextLnk.Control.TopBanner != null)
			{
				banner = (Image)nextLnk.Control.TopBanner;
			}
			else
			{
				banner = TopBanner;
			}

			if(banner != null)
			{
				pbTopBanner.Image = banner;
				pbTopBanner.Visible = true;
				//setup default text boxes with a banner presence
				BannerName.Width = pbTopBanner.Left - BannerName.Left - Defaults.ControlHorizontalSpace;
				BannerText.Width = pbTopBanner.Left - BannerText.Left - Defaults.ControlHorizontalSpace;
			}
			else
			{
				pbTopBanner.Visible = false;
				//expand default text boxes without a banner presence
				BannerName.Width = this.topPanel.Width - BannerName.Left*2;
				BannerText.Width = this.topPanel.Width - BannerText.Left*2;
			}

			RefreshLinks();
			RefreshButtons();

			ResumeRefreshing();
		}

		/// <summary>
		/// Must be paired with ResumeRefreshing, or the form stops repainting; ActivateStep calls
		/// the two around its updates.
		/// </summary>
		protected virtual void SuspendRefreshing()
		{
			SendMessage(this.Handle, WM_SETREDRAW, 0, 0);
		}

		/// <summary>
		/// Redraw is switched back on and the form and all its children are invalidated, so they
		/// repaint once with the new step.
		/// </summary>
		protected virtual void ResumeRefreshing()
		{
			Refresh();
			SendMessage(this.Handle, WM_SETREDRAW, 1, 0);
			Invalidate(true);
		}

		public void CloseHelp()
		{
		}

		/// <summary>
		/// Reading Handle creates the window handle if it does not exist yet. Greying SC_CLOSE in
		/// the window menu also disables the title-bar close button.
		/// </summary>
		protected virtual void SetCloseButtonState(bool enabled)
		{
			IntPtr hWnd = Handle;
			int hMenu = GetSystemMenu(hWnd, 0);
			int mode;
			if(!enabled)
			{
				mode = MF_GRAYED;
			}
			else
			{
				mode = MF_BYCOMMAND;
			}
			EnableMenuItem(hMenu, SC_CLOSE, mode);
		}

		/// <summary>
		/// Enumeration callback: remembers in hWndHelp a window whose parent is the hidden help
		/// form and returns 1 to continue. Handles are compared as 32-bit values.
		/// </summary>
		private int WindowEnum(IntPtr hWnd, int lParam)
		{
			if(m_HiddenForm != null)
			{
				if(m_HiddenForm.Handle.ToInt32() == WizardForm.UnManagedMethods.GetParent(hWnd).ToInt32())
				{
					hWndHelp = hWnd;
				}
			}
			return 1;
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// The order is fixed. Locks are cleared, the current step may refuse to leave through
		/// DeselectStep, a new step gets OnFirstSelect once, and PageChanging and then OnSelecting
		/// may cancel. Only after that is the old step told OnDeselected and the index moved. The
		/// locks are cleared even when the switch is refused or the target is already selected.
		/// </summary>
		protected virtual void SwitchToStep(WizardLink lnk)
		{
			//initial state
			m_btnBackLocked = false;
			m_btnNextLocked = false;
			m_btnOKLocked = false;
			m_btnCancelLocked = false;
			m_btnFinishLocked = false;
			m_btnHelpLocked = false;

			int index = m_links.IndexOf(lnk);
			if(index < 0 || index == m_selectedIndex)
			{
				return;
			}
			
			//compute direction
			WizardDirection dir = WizardDirection.NotDefined;
			// Direction is known only in New mode; in other modes it stays NotDefined, which
			// DeselectStep treats as a forward move and so validates.
			if(m_wizardMode == WizardMode.New)
			{
				dir = index < m_selectedIndex ? WizardDirection.Backward : WizardDirection.Forward;
			}

			// selectedLnk is null-checked below; on the first switch after activation
			// m_selectedIndex is -1.
			WizardLink	selectedLnk = (WizardLink)m_links[m_selectedIndex],
						nextLnk = lnk;

			//deselect actual control
			if(!DeselectStep(nextLnk, dir))
			{
				return;
			}

			//initialize new control
			if(!nextLnk.Initialized)
			{
				nextLnk.Control.OnFirstSelect();
				nextLnk.Initialized = true;
			}

			//prepare arguments for event processing
			WizardControlEventArgs args = null;
			args = new WizardControlEventArgs(nextLnk.Control); 
			args.Control = nextLnk.Control;
			args.PreviousControl = selectedLnk == null ? null : selectedLnk.Control;
			args.Direction = dir;

			if(PageChanging != null)
			{
				PageChanging(this, args);
				if(args.Cancel)
				{
					return;
				}
			}
			
			//select new control
			nextLnk.Control.OnSelecting(args);
			if(args.Cancel)
			{
				return;
			}

			//new step is selected => can deselect old
			if(selectedLnk != null)
			{
				selectedLnk.Control.OnDeselected(args);
			}

			//update index
			m_selectedIndex = index;

			//refresh layout
			ActivateStep(nextLnk);

			//change args state and raise OnSelected event
			args.ValidationMode = ValidationMode.NotDefined;
			nextLnk.Control.OnSelected(args);

			//invoke onselected event handler
			if(PageChanged != null)
			{
				PageChanged(this, args);
				// The step is already active here, so a cancel from PageChanged only skips moving
				// the focus.
				if(args.Cancel)
				{
					return;
				}
			}

			//update focus
			if(!nextLnk.Control.NoFocus)
			{
				nextLnk.Control.SetFocus();
			}
		}

		/// <summary>
		/// Returns true when no step is selected. OnDeselecting may veto by setting Cancel.
		/// Validity with ValidationMode.Deselect is then checked except in View mode and for
		/// Backward or Finish moves, so going back is never blocked by the current step's data.
		/// </summary>
		protected virtual bool DeselectStep(WizardLink nextLnk, WizardDirection dir)
		{
			if (m_selectedIndex >= 0 && m_selectedIndex < m_links.Count)
			{
				WizardLink lnk = (WizardLink)m_links[m_selectedIndex];
				WizardControlEventArgs args = new WizardControlEventArgs(lnk.Control);
				args.Control = lnk.Control;
				if(nextLnk != null)
				{
					args.NextControl = nextLnk.Control;
				}
				args.Direction = dir;
				lnk.Control.OnDeselecting(args);
				if(args.Cancel)
				{
					return false;
				}
				if(m_wizardMode != WizardMode.View && dir != WizardDirection.Backward && dir != WizardDirection.Finish)
				{
					//check true condition 
					if(!lnk.Control.IsValid(ValidationMode.Deselect))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Handler for a step's state-change event; re-runs the button and link rules with the
		/// step's new validity.
		/// </summary>
		protected virtual void WizardStepChanged(object sender, WizardControlEventArgs args)
		{
			RefreshButtons();
			RefreshLinks();
		}

		/// <summary>
		/// Canceling may veto the close first. Then, if ExitMessage is non-empty and either
		/// AlwaysAskExitMessage is set or some step has changed, a Yes/No box defaulting to No is
		/// shown, and No keeps the form open. Otherwise e.Cancel is set to false.
		/// </summary>
		protected virtual void TryToCancelWizardForm(CancelEventArgs e)
		{
			bool cancelled = false;
			if (Canceling != null)
			{
				WizardControlEventArgs args = GetWizardControlArguments();
				Canceling(this,args);
				if (args.Cancel)
				{
					e.Cancel = true;
					return;
				}
			}
			if (m_exitMessage != null && m_exitMessage.Length > 0)
			{
				if(m_alwaysAskExitMessage || Changed)
				{
					if(MessageBox.Show(this, m_exitMessage, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
					{
						if(e != null)
						{
							e.Cancel = true;
						}
						return;
					}
				}
			}
			if(e != null)
			{
				e.Cancel = cancelled;
			}
		}

		/// <summary>
		/// Raised only after the close has passed the cancel checks in WizardForm_Closing.
		/// </summary>
		protected virtual void OnCancelWizardForm()
		{
			if (Canceled != null)
			{
				Canceled(this,GetWizardControlArguments());
			}
		}

		/// <summary>
		/// Validates every enabled step with ValidationMode.Finish and stops at the first failure,
		/// raising FinishFailed with that step as sender. Finishing may then cancel, and the
		/// current step may still veto through OnDeselecting. On success Finished is raised and the
		/// result is set to OK before closing.
		/// </summary>
		protected virtual void FinishWizard()
		{
			foreach(WizardLink lnk in m_links)
			{
				if(lnk.Enabled)
				{
					if(!lnk.Control.IsValid(ValidationMode.Finish))
					{
						if(FinishFailed != null)
						{
							WizardControlEventArgs args = new WizardControlEventArgs(lnk.Control);
							args.Direction = WizardDirection.Finish;
							FinishFailed(lnk.Control, args);
						}
						return;
					}
				}
			}
			//invoke onfinished event handler
			if(Finishing != null)
			{
				WizardControlEventArgs args = new WizardControlEventArgs(null);
				args.Direction = WizardDirection.Finishing;
				Finishing(this, args);

				if(args.Cancel)
				{
					return;
				}
			}
			if(DeselectStep(null, WizardDirection.Finish))
			{
				if(Finished != null)
				{
					WizardControlEventArgs args = new WizardControlEventArgs(null);
					args.Direction = WizardDirection.Finish;
					Finished(this,args);
				}
				// Setting the finished flag and clearing the Cancel lock makes WizardForm_Closing
				// let the form close without the cancel prompt, even while Cancel is locked
				// disabled.
				m_wizardFinished = true;
				m_btnCancelLocked = false;
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// True when the selected index is the last one or every later step is hidden; with four
		/// steps, selected 1 and steps 2 and 3 hidden, it returns true.
		/// </summary>
		protected virtual bool IsLastStep()
		{
			if(m_selectedIndex == m_links.Count-1)
			{
				return true;
			}
			else
			{
				for(int i=m_selectedIndex+1;i < m_links.Count;i++)
				{
					if(m_links[i].Enabled)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Moves to the next enabled step. If there is none the index stays the same, and
		/// SwitchToStep ignores the current step.
		/// </summary>
		protected virtual void SelectNextStep()
		{
			int index = m_selectedIndex;
			for (int i = m_selectedIndex+1; i < m_links.Count; i++)
			{
				if (m_links[i].Enabled)
				{
					index = i;
					break;
				}
			}
			WizardLink lnk = (WizardLink)m_links[index];
			if(lnk != null)
			{
				SwitchToStep(lnk);
			}
		}

		/// <summary>
		/// Moves to the nearest earlier enabled step; with none, index stays at the current one and
		/// SwitchToStep does nothing.
		/// </summary>
		protected virtual void SelectPreviousStep()
		{
			int index = m_selectedIndex;
			for (int i = m_selectedIndex-1; i >= 0; i--)
			{
				if (m_links[i].Enabled)
				{
					index = i;
					break;
				}
			}
			if (index >= 0)
			{
				WizardLink lnk = (WizardLink)m_links[index];
				if(lnk != null)
				{
					SwitchToStep(lnk);
				}
			}
		}

		/// <summary>
		/// Recomputes the enabled flags, keeping any value locked by SetButtonEnabled. Example in
		/// New mode on index 0 with a valid step: Back off, Next and Finish on. View mode ignores
		/// validity and enables Next unless at the last index. Configure requires validity for
		/// Back, Next and OK. Cancel and Help are not touched.
		/// </summary>
		protected virtual void EnableButtons()
		{
			bool validateLinks;
			WizardLink lnk;

			if(m_wizardLocked)
			{
				m_btnBackEnabled = false;
				m_btnNextEnabled = false;
				m_btnFinishEnabled = false;
				m_btnOKEnabled = false;
			}
			else
			{
				lnk = m_links[m_selectedIndex];
				validateLinks = true;

				if(lnk != null)
				{
					validateLinks = lnk.Control.IsValid();
				}

				switch (m_wizardMode)
				{
					case WizardMode.New:
					{
						m_btnBackEnabled = m_btnBackLocked ? m_btnBackEnabled : m_selectedIndex > 0;
						m_btnNextEnabled = m_btnNextLocked ? m_btnNextEnabled : validateLinks;
						m_btnFinishEnabled = m_btnFinishLocked ? m_btnFinishEnabled : validateLinks;
					}
						break;
					case WizardMode.View:
					{
						m_btnBackEnabled = m_btnBackLocked ? m_btnBackEnabled : m_selectedIndex > 0;
						m_btnNextEnabled = m_btnNextLocked ? m_btnNextEnabled : m_selectedIndex < m_links.Count - 1;
					}
						break;
					case WizardMode.Configure:
					default:
					{
						m_btnBackEnabled = m_btnBackLocked ? m_btnBackEnabled : validateLinks && m_selectedIndex > 0;
						m_btnNextEnabled = m_btnNextLocked ? m_btnNextEnabled : validateLinks && m_selectedIndex < m_links.Count - 1;
						m_btnOKEnabled = m_btnOKLocked ? m_btnOKEnabled : validateLinks;
					}
						break;
				}
			}
		}

		/// <summary>
		/// A ShowHelp handler may cancel by setting Cancel. Otherwise the selected step's
		/// HelpPageName opens as a topic in the help file. Without HelpFilePath the file is looked
		/// up under the startup folder in the help subfolder, so guide.chm becomes startup folder +
		/// \help\guide.chm. Any exception from Help.ShowHelp is caught and discarded.
		/// </summary>
		protected virtual void ShowHelpPage()
		{
			WizardControlEventArgs args = null;
			if (ShowHelp != null)
			{
				args = GetWizardControlArguments();
				args.Direction = WizardDirection.NotDefined;
				ShowHelp(this,args);
			}
			if(args == null || args != null && !args.Cancel)
			{
				if (m_helpFileName != null && m_helpFileName.Length > 0)
				{
					WizardLink lnk = m_links[m_selectedIndex];
					if(lnk != null)
					{
						string keyWord = lnk.Control.HelpPageName;
						string filePath = string.Empty;
						if (m_helpFilePath != null && m_helpFilePath.Length > 0)
						{
							if(m_helpFilePath.EndsWith(PATH_DELIMITER))
							{
								filePath = string.Format("{0}{1}", m_helpFilePath, m_helpFileName);
							}
							else
							{
								filePath = string.Format("{0}{1}{2}", m_helpFilePath, PATH_DELIMITER, m_helpFileName);
							}
						}
						else
						{
							filePath = string.Format("{0}{1}{2}", Application.StartupPath, DEFAULT_HELP_PATH, m_helpFileName);
						}
						
						HelpNavigator nav = HelpNavigator.Topic;

						try
						{
							if(m_HiddenForm == null)
							{
								m_HiddenForm = new Form();
								m_HiddenForm.Visible = false;
							}
							Help.ShowHelp(m_HiddenForm, filePath, nav, keyWord);
						}
						catch
						{
						}
					}
				}
			}
		}
		#endregion

		#region WizardForm events
		/// <summary>
		/// Wired to btnOk. View closes the form. In New mode the button finishes at the last index
		/// in m_links and otherwise moves on. Configure finishes. btnOk also carries
		/// DialogResult.OK from the designer.
		/// </summary>
		protected virtual void btnFinish_Click(object sender, System.EventArgs e)
		{
			if(m_wizardMode == WizardMode.View)
			{
				Close();
			}
			if(m_wizardMode == WizardMode.New)
			{
				if(m_selectedIndex == m_links.Count-1)
				{
					FinishWizard();
				}
				else
				{
					SelectNextStep();
				}
			}
			if(m_wizardMode == WizardMode.Configure)
			{
				FinishWizard();
			}
		}

		/// <summary>
		/// Next, or Finish on the last step, goes through GoToNextStep.
		/// </summary>
		protected virtual void btnNext_Click(object sender, System.EventArgs e)
		{
			GoToNextStep();
		}

		protected virtual void btnBack_Click(object sender, System.EventArgs e)
		{
			SelectPreviousStep();
		}

		protected virtual void btnHelp_Click(object sender, System.EventArgs e)
		{
			ShowHelpPage();
		}

		/// <summary>
		/// Only requests the close; the cancel checks run in WizardForm_Closing.
		/// </summary>
		protected virtual void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// A locked, disabled Cancel blocks every close. Otherwise an unfinished wizard outside
		/// View mode must pass TryToCancelWizardForm, and Canceled is raised only if the close goes
		/// ahead.
		/// </summary>
		protected virtual void WizardForm_Closing(object sender, CancelEventArgs e)
		{
			if(!m_btnCancelEnabled && m_btnCancelLocked)
			{
				e.Cancel = true;
			}
			else if(!m_wizardFinished && m_wizardMode != WizardMode.View)
			{
				TryToCancelWizardForm(e);
				if(!e.Cancel)
				{
					OnCancelWizardForm();
					// Closing help docs.
					CloseHelp();
				}
			}
			else
			{
				// Closing help docs.
				CloseHelp();
			}
		}

		/// <summary>
		/// Reached before child controls because Init sets KeyPreview. F1 is ignored in View mode,
		/// where the Help button is hidden.
		/// </summary>
		protected virtual void WizardForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.F1:
					//disable help calling on View mode
					if(m_wizardMode == WizardMode.View)
					{
						return;
					}
					ShowHelpPage();
					e.Handled = true;
					break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			this.btnOk = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnBack = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.leftPanel = new System.Windows.Forms.Panel();
			this.topPanel = new System.Windows.Forms.Panel();
			this.BannerText = new System.Windows.Forms.Label();
			this.BannerName = new System.Windows.Forms.Label();
			this.pbTopBanner = new System.Windows.Forms.PictureBox();
			this.lblLine1 = new System.Windows.Forms.Label();
			this.lblLine2 = new System.Windows.Forms.Label();
			this.userControlPanel = new System.Windows.Forms.Panel();
			this.btnNext = new System.Windows.Forms.Button();
			this.topPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.btnOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnOk.Location = new System.Drawing.Point(346, 324);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(72, 24);
			this.btnOk.TabIndex = 4;
			this.btnOk.Text = "&OK";
			this.btnOk.Click += new System.EventHandler(this.btnFinish_Click);
			// 
			// btnHelp
			// 
			this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.btnHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnHelp.Location = new System.Drawing.Point(115, 324);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(75, 24);
			this.btnHelp.TabIndex = 2;
			this.btnHelp.Text = "&Help";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// btnBack
			// 
			this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBack.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.btnBack.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnBack.Location = new System.Drawing.Point(195, 324);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(72, 24);
			this.btnBack.TabIndex = 3;
			this.btnBack.Text = "< &Back";
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnCancel.Location = new System.Drawing.Point(422, 324);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// leftPanel
			// 
			this.leftPanel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left);
			this.leftPanel.BackColor = System.Drawing.SystemColors.Control;
			this.leftPanel.Location = new System.Drawing.Point(0, 61);
			this.leftPanel.Name = "leftPanel";
			this.leftPanel.Size = new System.Drawing.Size(180, 294);
			this.leftPanel.TabIndex = 0;
			// 
			// topPanel
			// 
			this.topPanel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.topPanel.BackColor = System.Drawing.Color.White;
			this.topPanel.Controls.Add(this.BannerText);
			this.topPanel.Controls.Add(this.BannerName);
			this.topPanel.Controls.Add(this.pbTopBanner);
			this.topPanel.Location = new System.Drawing.Point(0, 0);
			this.topPanel.Name = "topPanel";
			this.topPanel.Size = new System.Drawing.Size(497, 59);
			this.topPanel.TabIndex = 19;
			// 
			// BannerText
			// 
			this.BannerText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.BannerText.BackColor = System.Drawing.Color.White;
			this.BannerText.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.BannerText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BannerText.Location = new System.Drawing.Point(43, 26);
			this.BannerText.Name = "BannerText";
			this.BannerText.Size = new System.Drawing.Size(373, 26);
			this.BannerText.TabIndex = 4;
			this.BannerText.Text = "BannerText";
			// 
			// BannerName
			// 
			this.BannerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.BannerName.BackColor = System.Drawing.Color.White;
			this.BannerName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.BannerName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BannerName.Location = new System.Drawing.Point(20, 11);
			this.BannerName.Name = "BannerName";
			this.BannerName.Size = new System.Drawing.Size(389, 16);
			this.BannerName.TabIndex = 3;
			this.BannerName.Text = "BannerName";
			// 
			// pbTopBanner
			// 
			this.pbTopBanner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbTopBanner.BackColor = System.Drawing.Color.Transparent;
			this.pbTopBanner.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.pbTopBanner.Location = new System.Drawing.Point(443, 5);
			this.pbTopBanner.Name = "pbTopBanner";
			this.pbTopBanner.Size = new System.Drawing.Size(49, 49);
			this.pbTopBanner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbTopBanner.TabIndex = 2;
			this.pbTopBanner.TabStop = false;
			this.pbTopBanner.Visible = false;
			// 
			// lblLine1
			// 
			this.lblLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblLine1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblLine1.Location = new System.Drawing.Point(0, 59);
			this.lblLine1.Name = "lblLine1";
			this.lblLine1.Size = new System.Drawing.Size(636, 2);
			this.lblLine1.TabIndex = 20;
			// 
			// lblLine2
			// 
			this.lblLine2.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.lblLine2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblLine2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblLine2.Location = new System.Drawing.Point(181, 310);
			this.lblLine2.Name = "lblLine2";
			this.lblLine2.Size = new System.Drawing.Size(318, 2);
			this.lblLine2.TabIndex = 21;
			// 
			// userControlPanel
			// 
			this.userControlPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.userControlPanel.Location = new System.Drawing.Point(190, 69);
			this.userControlPanel.Name = "userControlPanel";
			this.userControlPanel.Size = new System.Drawing.Size(301, 231);
			this.userControlPanel.TabIndex = 1;
			// 
			// btnNext
			// 
			this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.btnNext.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnNext.Location = new System.Drawing.Point(266, 324);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(72, 24);
			this.btnNext.TabIndex = 3;
			this.btnNext.Text = "&Next >";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// WizardForm
			// 
			this.AcceptButton = this.btnNext;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(497, 355);
			this.Controls.Add(this.leftPanel);
			this.Controls.Add(this.lblLine2);
			this.Controls.Add(this.lblLine1);
			this.Controls.Add(this.topPanel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.userControlPanel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WizardForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Wizard";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WizardForm_KeyDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.WizardForm_Closing);
			this.topPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
		#region IWizardForm Members

		/// <summary>
		/// Explicit IWizardForm members that pass straight through to the Form base.
		/// </summary>
		Size IWizardForm.Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				base.Size = value;
			}
		}

		bool IWizardForm.ControlBox
		{
			get
			{
				return base.ControlBox;
			}
			set
			{
				base.ControlBox = value;
			}
		}

		void IWizardForm.Close()
		{
			base.Close();
		}

		#endregion

		/// <summary>
		/// Handles both Activated and Shown. Only the first event after a ShowDialog selects the
		/// first step, so later reactivation does not jump back.
		/// </summary>
		protected void WizardForm_Activated(object sender, System.EventArgs e)
		{
			m_ActivationCount = m_ActivationCount + 1;
			if (m_ActivationCount == 1)
			{
				if (m_links.Count > 0)
				{
					// Add has already set the index to 0, and SwitchToStep ignores the selected
					// step, so the index is cleared first so that step 0 goes through the full
					// selection sequence.
					m_selectedIndex = -1;
					WizardLink lnk = (WizardLink)m_links[0];
					SwitchToStep(lnk);
				}
			}
		}
	}
}
