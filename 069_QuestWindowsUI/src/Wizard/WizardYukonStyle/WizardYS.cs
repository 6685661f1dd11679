/*
 * Runs a wizard whose steps appear as nodes in a tree on the left, next to a progress panel, with
 * a top toolbar offering refresh, schedule, help and script actions. Most toolbar and link actions
 * are raised as events for the host, carrying the current step's control in the event arguments.
 * Refresh goes through a ThreadHelper: the click handler locks the step, the buttons and the
 * toolbar and starts the progress bar, and the helper's Complete or ExceptionOccurred handler
 * unlocks them. m_isThreadRunning is the state shared across that cycle, and tree node indexes are
 * used directly as indexes into m_links, so nodes and links must stay in the same order.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Quest.JobManagement.UI.Console;

namespace Quest.Windows.UI.Wizard.WizardYukonStyle
{
	public class WizardYS : WizardForm, IWizardFormYS
	{
		protected LeftPanel leftPanelYS;
		protected TopButtonsPanel topButtonsPanel;
		private Progress progressBar;
		
		protected Connection connection;

		#region Private

		private IconMenuItem mnuScriptToSQLEditor;
		private IconMenuItem mnuScriptToFile;
		private IconMenuItem mnuScriptToClipboard;

		/// <summary>
		/// True from a Refresh click until a ThreadHelper completion or exception handler runs;
		/// while true, FitUserControlPanel does nothing.
		/// </summary>
		private bool m_isThreadRunning = false;
		private ThreadHelper m_threadHelper = null;

		/// <summary>
		/// Only stored and returned through IsEnableFinish and IsEnableWelcome; nothing else in
		/// this class reads these two flags.
		/// </summary>
		private bool m_isFinishEnabled = false;
		private bool m_isWelcomeEnabled = false;

		/// <summary>
		/// True between the BeginUpdate in treeView_MouseDown and the matching EndUpdate on mouse
		/// up or leave, so each BeginUpdate is paired with exactly one EndUpdate.
		/// </summary>
		private bool m_isNeedEndUpdate = false;

		#endregion

		public event WizardYukonStyleEventHandler RefreshButtonClick;
		public event WizardYukonStyleEventHandler ScheduleButtonClick;
		public event WizardYukonStyleEventHandler ScriptButtonClick;
		public event WizardYukonStyleEventHandler ShowScriptEditor;
		public event WizardYukonStyleEventHandler ConnectionPropertiesLinkClick;

		TreeView treeView;
    private System.ComponentModel.Container components = null;

		public WizardYS() : base(WizardMode.Configure)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must run after InitializeComponent, because it uses leftPanelYS and topButtonsPanel
			// created there.
			MyInitializeComponent();
		}

		/// <summary>
		/// Adds the Connection and Progress panel items, then takes the first panel item's control
		/// (the connection control) as the tree of steps and hooks its mouse and selection events.
		/// It then builds the three script menu items from toolbar images 4 to 6 and subscribes to
		/// the ThreadHelper events.
		/// </summary>
		private void MyInitializeComponent()
		{
			//
			// Forms Creation
			//
			KeyPreview = false;
			m_isNeedEndUpdate = false;

			IPanelItem pi = new PanelItem();

			pi.Caption = "Connection";

			connection = new Connection();
			connection.LinkClicked += new EventHandler(cn_LinkClicked);
			pi.PanelControl = connection;

			leftPanelYS.Items.Add(pi);

			//

			pi = new PanelItem();
			pi.Caption = "Progress";

			progressBar = new Progress();
			pi.PanelControl = progressBar;

			leftPanelYS.Items.Add(pi);

			#region TreeView

			treeView = (TreeView)(object)(((IPanelItem)((IList)leftPanelYS.Items)[0]).PanelControl);
			treeView.Nodes.Clear();

			treeView.MouseDown += new MouseEventHandler(treeView_MouseDown);
			treeView.MouseUp += new MouseEventHandler(treeView_MouseUp);
			treeView.MouseLeave += new EventHandler(treeView_MouseLeave);
			treeView.BeforeSelect += new TreeViewCancelEventHandler(treeView_BeforeSelect);

			#endregion

			#region Top buttons Panel

			mnuScriptToSQLEditor = new IconMenuItem("Script Action to SQLEditor", topButtonsPanel.imageList.Images[4], new EventHandler(scriptMenu_Click), Shortcut.None);
			mnuScriptToSQLEditor.DefaultItem = true;
			mnuScriptToFile = new IconMenuItem("Script Action to File", topButtonsPanel.imageList.Images[5], new EventHandler(scriptMenu_Click), Shortcut.None);
			mnuScriptToClipboard = new IconMenuItem("Script Action to Clipboard", topButtonsPanel.imageList.Images[6], new EventHandler(scriptMenu_Click), Shortcut.None);

			topButtonsPanel.contextMenu.MenuItems.Add(mnuScriptToSQLEditor);
			topButtonsPanel.contextMenu.MenuItems.Add(mnuScriptToFile);
			topButtonsPanel.contextMenu.MenuItems.Add(mnuScriptToClipboard);

			topButtonsPanel.toolBar.ButtonClick += new ToolBarButtonClickEventHandler(toolBar_ButtonClick);

			#endregion

			#region Threading

			m_isThreadRunning = false;
			m_threadHelper = new ThreadHelper(this);

			m_threadHelper.Complete += new ThreadHelper.CompleteEventHandler(m_threadHelper_Complete);
			m_threadHelper.ExceptionOccurred += new ThreadHelper.ExceptionEventHandler(m_threadHelper_ExceptionOccurred);

			#endregion
		}

		/// <summary>
		/// Gives the tree its normal text color again and reselects the current step. Assigning
		/// SelectedNode raises treeView_BeforeSelect when the node changes, which goes on to
		/// SwitchToStep.
		/// </summary>
		private void TreeViewEnable(bool enable)
		{
			if (null == treeView)
				return;
			if (treeView.Nodes.Count < 1)
				return;

			treeView.ForeColor = SystemColors.WindowText;

			// A negative m_selectedIndex, such as -1 before any step is chosen, selects node 0.
			treeView.SelectedNode = (m_selectedIndex>=0) ? treeView.Nodes[m_selectedIndex] : treeView.Nodes[0];
		}

		/// <summary>
		/// Cancel goes to the base class through the default branch of SetButtonEnabled.
		/// </summary>
		private void ButtonsEnable(bool enabled)
		{
			topButtonsPanel.Enabled = enabled;

			SetButtonEnabled(WizardButtonType.Cancel, enabled);
		}

		private void EnableStep(bool isEnable)
		{
			// With no existing current link there is no step to enable or disable.
			if (m_selectedIndex < 0 || m_selectedIndex >= m_links.Count)
				return;
			WizardLink wl = (WizardLink)m_links[m_selectedIndex];
			wl.Control.Enabled = isEnable;
		}

		/// <summary>
		/// When no step is current, handlers receive null arguments.
		/// </summary>
		private void OpenScheduleDialog()
		{
			if (null != ScheduleButtonClick)
			{
				WizardYukonStyleEventArgs args = GetWizardYukonStyleArguments();
				ScheduleButtonClick(this, args);
			}
		}

		/// <summary>
		/// Passed to m_threadHelper.Invoke; the toolbar handler invokes it only after checking that
		/// RefreshButtonClick has a handler.
		/// </summary>
		private void RunRefresh()
		{
			WizardYukonStyleEventArgs args = GetWizardYukonStyleArguments();
			RefreshButtonClick(this, args);
		}

		/// <summary>
		/// Returns null unless m_selectedIndex points at an existing link.
		/// </summary>
		private WizardYukonStyleEventArgs GetWizardYukonStyleArguments()
		{
			WizardYukonStyleEventArgs args = null;
			if (m_selectedIndex >= 0 && m_selectedIndex < m_links.Count)
			{
				WizardLink wl = (WizardLink)m_links[m_selectedIndex];
				args = new WizardYukonStyleEventArgs(wl.Control);
				args.Control = wl.Control;
				args.ValidationMode = ValidationMode.NotDefined;
				args.Direction = WizardDirection.NotDefined;
			}
			return args;
		}

		/// <summary>
		/// Saves the script helpers file.
		/// </summary>
		/// <param name="script">The script.</param>
		protected void SaveScriptFile(string script)
		{
			System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog.CheckFileExists = false;
			saveFileDialog.DefaultExt = "sql";
			saveFileDialog.Filter = "SQL Script (*.sql)|*.sql|All files (*.*)|*.*";
			saveFileDialog.AddExtension = true;
			saveFileDialog.CheckPathExists = true;
			saveFileDialog.CreatePrompt = false;
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.ValidateNames = true;

			DialogResult dr = saveFileDialog.ShowDialog(this);
			if(dr == DialogResult.OK)
			{
				string fileName = saveFileDialog.FileName;
				// The overwrite prompt has already been confirmed at this point, so any existing
				// file is replaced with the script text.
				if(System.IO.File.Exists(fileName))
					System.IO.File.Delete(fileName);
				StreamWriter sw = System.IO.File.CreateText(fileName);
				sw.Write(script);
				sw.Close();
			}
		}

		/// <summary>
		/// Called when wizard is going to be shown.
		/// </summary>
		protected override void BeforeShowDialog()
		{
			// Panels are arranged before the base class shows the form.
			leftPanelYS.ArrangePanels();
			base.BeforeShowDialog ();
		}

		/// <summary>
		/// Fits wizard's user control into the panel.
		/// </summary>
		/// <param name="ctl"></param>
		protected override void FitUserControlPanel(IWizardControl ctl)
		{
			// Skipped during a refresh, so the locked step keeps its layout.
			if(m_isThreadRunning)		return;

			//
			// Only the User Control Panel will be moved/resized
			//
			int panelHeight = 0;
			int panelLeft = 0;
			// The designer hides topPanel, so needResize is normally false and the panel is moved
			// before it is resized.
			bool needResize = topPanel.Visible;

			panelLeft = leftPanelYS.Right;
			panelHeight = topButtonsPanel.Top + topButtonsPanel.Height;

			// Despite its name, this is the panel's height. With the designer values, the toolbar
			// ends at 0 + 30 and lblLine2 is at 314, giving 284.
			int panelBottom = (lblLine2.Top - panelHeight);

			bool visibleLb2 = false;
			// A full-window owner-drawn step extends the height to the bottom of the client area,
			// leaving out the frame and the caption.
			if (ctl.OwnerDraw == true && ctl.OwnerDrawMode == OwnerDrawMode.FullWindow)
			{
				panelBottom += (this.Height - lblLine2.Top - SystemMetrics.FrameThickness*2 - SystemMetrics.CaptionHeight);
				visibleLb2 = false;
			}
			// visibleLb2 is false on every path, so the separator line ends up hidden.
			if( lblLine2.Visible != visibleLb2)
				lblLine2.Visible = visibleLb2;


			// Form width, less the left panel's right edge and three frame thicknesses.
			int width = this.Width - (panelLeft)-SystemMetrics.FrameThickness*3;
			if(userControlPanel.Top != panelHeight ||
				userControlPanel.Left != panelLeft ||
				userControlPanel.Height != panelBottom ||
				userControlPanel.Width != width)
			{
				if(needResize)
					userControlPanel.Size = new Size(width, panelBottom);
				userControlPanel.Top = panelHeight;
				userControlPanel.Left = panelLeft;
				if(!needResize)
					userControlPanel.Size = new Size(width, panelBottom);
			}

			// The step is sized to the panel and then docked to fill it.
			if( ((Control)ctl).Height != panelBottom || ((Control)ctl).Width != width )
				((Control)ctl).Size = userControlPanel.Size;

			((Control)ctl).Dock = DockStyle.Fill;

			if( topPanel.Visible != needResize)
			{
				topPanel.Visible = needResize;
				lblLine1.Visible = needResize;
			}

			// Keeps the left panel as tall as the toolbar plus the step area.
			leftPanelYS.Height = userControlPanel.Height + topButtonsPanel.Top + topButtonsPanel.Height;
		}

		/// <summary>
		/// Expects m_selectedIndex to be a valid index into m_links. The current step is enabled,
		/// shown and fitted. Other enabled steps are hidden but stay enabled, and their nodes turn
		/// gray while the wizard is locked. Disabled steps are hidden and gray, and
		/// treeView_BeforeSelect refuses gray nodes.
		/// </summary>
		protected override void RefreshLinks()
		{
			WizardLink selectedLink = (WizardLink)m_links[m_selectedIndex];
			if (selectedLink!=null)
			{
				selectedLink.Control.IsValid();
			}

			int i;

			foreach (WizardLink link in m_links) 
			{ 
				// IndexOf returns the first equal entry; that position is also used as the node
				// index.
				i = m_links.IndexOf(link);

				if (link.Enabled) 
				{ 
					// Visible
					
					if (i == m_selectedIndex) 
					{ 
						// Current link					
						
						treeView.Nodes[i].ForeColor = SystemColors.WindowText;
						link.Control.Visible = true;
						link.Control.Enabled = true;
						
						// Fit user control into the panel
						
						FitUserControlPanel(link.Control);
					} 
					else 
					{ 
						// Not current link 
						
						link.Control.Visible = false;
						link.Control.Enabled = true;

						if (m_wizardLocked)
							treeView.Nodes[i].ForeColor = SystemColors.GrayText;
						else
							treeView.Nodes[i].ForeColor = SystemColors.WindowText;
					} 
				} 
				else 
				{ 
					// Disabled link 

					treeView.Nodes[i].ForeColor = SystemColors.GrayText;
					link.Control.Visible = false;
					link.Control.Enabled = false;
				} 
			} 

			// Runs after all colors are set, so the current node is selected again.
			TreeViewEnable(m_isThreadRunning);
		}

		protected override void InitButtons()
		{
			base.InitButtons();

			// Enabled only when a Refresh handler is already subscribed at the time buttons are
			// initialized.
			topButtonsPanel.btnRefresh.Enabled = (null != RefreshButtonClick);
		}

		/// <summary>
		/// Lets the current step veto leaving it by setting Cancel in OnDeselecting. With no
		/// current step, leaving is always allowed.
		/// </summary>
		protected override bool DeselectStep(WizardLink nextLnk, WizardDirection dir)
		{
			if (m_selectedIndex >= 0 && m_selectedIndex < m_links.Count)
			{
				WizardLink wl = (WizardLink)m_links[m_selectedIndex];
				WizardControlEventArgs e = new WizardControlEventArgs(wl.Control);
				e.Control = wl.Control;
				if(null != nextLnk)
					e.NextControl = nextLnk.Control;
				e.Direction = dir;
				wl.Control.OnDeselecting(e);
				if (e.Cancel)
				{
					return false;
				}
			}
			return true;
		}

		public override int Add(IWizardControl control)
		{
			// The node is added before base.Add so the node and link collections grow together.
			treeView.Nodes.Add(control.Caption);
			return base.Add (control);
		}
	
		/// <summary>
		/// Allows to disable/enable buttons
		/// </summary>
		/// <param name="buttonType"></param>
		/// <param name="enabled"></param>
		public override void SetButtonEnabled(WizardButtonType buttonType, bool enabled)
		{
			// Toolbar buttons are handled here; every other button type goes to the base class.
			switch(buttonType)
			{
				case WizardButtonType.Refresh:
					topButtonsPanel.btnRefresh.Enabled = enabled;
					break;

				case WizardButtonType.Schedule:
					topButtonsPanel.btnSchedule.Enabled = enabled;
					break;

				case WizardButtonType.Script:
					topButtonsPanel.btnScript.Enabled = enabled;
					break;

				case WizardButtonType.Help:
					topButtonsPanel.btnHelp.Enabled = enabled;
					break;

				default:
					base.SetButtonEnabled(buttonType, enabled);
					break;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.leftPanelYS = new LeftPanel();
			this.topButtonsPanel = new TopButtonsPanel();
			this.topPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnHelp
			// 
			this.btnHelp.Location = new System.Drawing.Point(160, 328);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Visible = false;
			// 
			// btnBack
			// 
			this.btnBack.Location = new System.Drawing.Point(240, 328);
			this.btnBack.Name = "btnBack";
			this.btnBack.Visible = false;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(467, 328);
			this.btnCancel.Name = "btnCancel";
			// 
			// btnNext
			// 
			this.btnNext.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnNext.Location = new System.Drawing.Point(311, 328);
			this.btnNext.Name = "btnNext";
			this.btnNext.Text = "&Finish";
			this.btnNext.Visible = false;
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(391, 328);
			this.btnOk.Name = "btnOk";
			this.btnOk.Text = "OK";
			// 
			// lblLine1
			// 
			this.lblLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblLine1.Location = new System.Drawing.Point(0, 0);
			this.lblLine1.Name = "lblLine1";
			this.lblLine1.Size = new System.Drawing.Size(658, 2);
			this.lblLine1.Visible = false;
			// 
			// leftPanel
			// 
			this.leftPanel.BackColor = System.Drawing.SystemColors.Desktop;
			this.leftPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.leftPanel.Location = new System.Drawing.Point(0, 1);
			this.leftPanel.Name = "leftPanel";
			this.leftPanel.Size = new System.Drawing.Size(180, 358);
			// 
			// topPanel
			// 
			this.topPanel.Name = "topPanel";
			this.topPanel.Size = new System.Drawing.Size(657, 59);
			this.topPanel.Visible = false;
			// 
			// lblLine2
			// 
			this.lblLine2.Location = new System.Drawing.Point(1, 314);
			this.lblLine2.Name = "lblLine2";
			this.lblLine2.Size = new System.Drawing.Size(659, 2);
			this.lblLine2.Visible = false;
			// 
			// userControlPanel
			// 
			this.userControlPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.userControlPanel.Location = new System.Drawing.Point(190, 32);
			this.userControlPanel.Name = "userControlPanel";
			this.userControlPanel.Size = new System.Drawing.Size(459, 272);
			// 
			// pbTopBanner
			// 
			this.pbTopBanner.Name = "pbTopBanner";
			// 
			// BannerText
			// 
			this.BannerText.Name = "BannerText";
			// 
			// BannerName
			// 
			this.BannerName.Name = "BannerName";
			// 
			// leftPanelYS
			// 
			this.leftPanelYS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.leftPanelYS.BackColor = System.Drawing.SystemColors.Window;
			this.leftPanelYS.Location = new System.Drawing.Point(0, 0);
			this.leftPanelYS.Name = "leftPanelYS";
			this.leftPanelYS.Size = new System.Drawing.Size(176, 399);
			this.leftPanelYS.TabIndex = 23;
			// 
			// topButtonsPanel
			// 
			this.topButtonsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.topButtonsPanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.topButtonsPanel.Location = new System.Drawing.Point(176, 0);
			this.topButtonsPanel.Name = "topButtonsPanel";
			this.topButtonsPanel.Size = new System.Drawing.Size(481, 30);
			this.topButtonsPanel.TabIndex = 24;
			// 
			// WizardYS
			// 
			this.AllowBackNext = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(657, 446);
			this.Controls.Add(this.topButtonsPanel);
			this.Controls.Add(this.leftPanelYS);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MaximizeBox = true;
			this.MinimumSize = new System.Drawing.Size(663, 471);
			this.Name = "WizardYS";
			this.ShowNavigationPanel = false;
			this.Text = "Form1";
			this.Title = "Form1";
			this.Controls.SetChildIndex(this.lblLine2, 0);
			this.Controls.SetChildIndex(this.btnNext, 0);
			this.Controls.SetChildIndex(this.btnCancel, 0);
			this.Controls.SetChildIndex(this.btnBack, 0);
			this.Controls.SetChildIndex(this.btnHelp, 0);
			this.Controls.SetChildIndex(this.btnOk, 0);
			this.Controls.SetChildIndex(this.topPanel, 0);
			this.Controls.SetChildIndex(this.lblLine1, 0);
			this.Controls.SetChildIndex(this.leftPanel, 0);
			this.Controls.SetChildIndex(this.leftPanelYS, 0);
			this.Controls.SetChildIndex(this.topButtonsPanel, 0);
			this.Controls.SetChildIndex(this.userControlPanel, 0);
			this.topPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers
		#region TreeView events
		private void treeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			int selectedItem = e.Node.Index;
			WizardLink link = (WizardLink)m_links[selectedItem];

			// Gray nodes, meaning disabled or locked steps, cannot be selected.
			if (treeView.Nodes[selectedItem].ForeColor == SystemColors.GrayText)
			{
				e.Cancel = true;
				return;
			}

			SwitchToStep(link);
			// If the switch did not move m_selectedIndex to this node, for example because the
			// step refused to be left, the selection is cancelled and the tree keeps the current
			// step.
			if(m_selectedIndex != e.Node.Index)
				e.Cancel = true;
		}


		private void treeView_MouseDown(object sender, MouseEventArgs e)
		{
			TreeNode tn = treeView.GetNodeAt(e.X, e.Y);
			if(null == tn)	return;
			// The hit area is the indent to the left of the node, united with the node's bounds
			// enlarged by one pixel; clicks further right are ignored.
			Rectangle indentRect = new Rectangle(0, tn.Bounds.Y, tn.Bounds.X, tn.Bounds.Height);
			Rectangle hitRect = new Rectangle(tn.Bounds.X, tn.Bounds.Y, tn.Bounds.Width + 1, tn.Bounds.Height + 1);
			hitRect = Rectangle.Union(indentRect, hitRect);
			if(!hitRect.Contains(e.X, e.Y))
				return;

			if(tn == treeView.SelectedNode)
				return;
			if (m_isNeedEndUpdate)
				return;

			m_isNeedEndUpdate = true;

			// Freezes painting while the selection switches; the matching EndUpdate comes on mouse
			// up or leave.
			treeView.BeginUpdate();
		}

		private void treeView_MouseUp(object sender, MouseEventArgs e)
		{
			if (m_isNeedEndUpdate)
			{
				m_isNeedEndUpdate = false;
				treeView.EndUpdate();
			}
		}

		private void treeView_MouseLeave(object sender, EventArgs e)
		{
			if (m_isNeedEndUpdate)
			{
				m_isNeedEndUpdate = false;
				treeView.EndUpdate();
			}
		}
		#endregion

		#region Top Buttons Panel events
		private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			/*
			 * Button "Refresh"
			 */
			if (e.Button == topButtonsPanel.btnRefresh)
			{
				if (null != RefreshButtonClick)
				{
					// Set first so FitUserControlPanel leaves the layout alone during the refresh.
					m_isThreadRunning = true;

					userControlPanel.SuspendLayout();

					SetLockSelectedControl(true);

					TreeViewEnable(false);
					EnableStep(false);
					ButtonsEnable(false);

					progressBar.Start();
					// Unlocking happens later, in m_threadHelper_Complete or
					// m_threadHelper_ExceptionOccurred.
					m_threadHelper.Invoke(new WizardYS.ThreadMethodDelegate(RunRefresh));

					// Resumes layout as soon as Invoke returns, not when the refresh finishes.
					userControlPanel.ResumeLayout();
				}
			}
			/*
			 * Button "Schedule"
			 */
			else if (e.Button == topButtonsPanel.btnSchedule)
			{
				OpenScheduleDialog();
			}
			/*
			 * Button "Help"
			 */
			else if (e.Button == topButtonsPanel.btnHelp)
			{
				ShowHelpPage();
			}
			/*
			 * Button "Script"
			 */
			else if (e.Button == topButtonsPanel.btnScript)
			{
				// The toolbar Script button behaves like the default "to SQLEditor" menu item.
				scriptMenu_Click(mnuScriptToSQLEditor, new System.EventArgs());
			}
		}

		/// <summary>
		/// Scripts the menu_ click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void scriptMenu_Click(object sender, System.EventArgs e)
		{
			if(null == ScriptButtonClick)
				return;

			WizardYukonStyleEventArgs args = GetWizardYukonStyleArguments();
			// The handler is expected to fill args.Script or set Cancel; null arguments or Cancel
			// stop here.
			ScriptButtonClick(this, args);
			if(null == args || args.Cancel)	return;

			if (sender == this.mnuScriptToSQLEditor)
			{
				if (null != ShowScriptEditor)
				{
					ShowScriptEditor(this, args);
				}
			}
			else if (sender == this.mnuScriptToFile)
			{
				SaveScriptFile(args.Script);
			}
			else if (sender == this.mnuScriptToClipboard)
			{
				// SetDataObject without the copy flag keeps the data only while this application
				// runs.
				Clipboard.SetDataObject(args.Script);
			}
		}
		#endregion

		#region ThreadHelper events
		private void m_threadHelper_Complete(object sender, object retVal)
		{
			// Undoes the locks set by the Refresh click, in reverse order.
			SetLockSelectedControl(false);

			EnableStep(true);
			ButtonsEnable(true);

			m_isThreadRunning = false;

			bool bValid = true;
			if(m_selectedIndex < 0)	return;
			if(m_selectedIndex >= m_links.Count)		return;
			WizardLink lnk = (WizardLink)m_links[m_selectedIndex];
			if (lnk != null)
			{
				bValid = lnk.Control.IsValid();
			}
			bValid = m_isThreadRunning ? false : bValid;

			TreeViewEnable(bValid);

			// Reached only when a current step exists.
			progressBar.Stop();
		}

		private void m_threadHelper_ExceptionOccurred(object sender, Exception ex)
		{
			// Restores the same state as the Complete handler, but the exception itself is not
			// shown here.
			SetLockSelectedControl(false);

			EnableStep(true);
			ButtonsEnable(true);

			m_isThreadRunning = false;

			bool bValid = true;
			if(m_selectedIndex < 0)	return;
			if(m_selectedIndex >= m_links.Count)		return;
			WizardLink lnk = (WizardLink)m_links[m_selectedIndex];
			if (lnk != null)
			{
				bValid = lnk.Control.IsValid();
			}
			bValid = m_isThreadRunning ? false : bValid;

			TreeViewEnable(bValid);

			progressBar.Stop();
		}
		#endregion

		/// <summary>
		/// Forwards the connection panel's link click, with the current step in the arguments.
		/// </summary>
		private void cn_LinkClicked(object sender, EventArgs e)
		{
			if (null == ConnectionPropertiesLinkClick)
				return;
			
			WizardYukonStyleEventArgs args = GetWizardYukonStyleArguments();
			
			ConnectionPropertiesLinkClick(this, args);
		}
		#endregion //Event handlers

		#region IWizardFormYS Members

		public bool IsEnableWelcome
		{
			get
			{
				return m_isWelcomeEnabled;
			}
			set
			{
				m_isWelcomeEnabled = value;
			}
		}
		public bool IsEnableFinish
		{
			get
			{
				return m_isFinishEnabled;
			}
			set
			{
				m_isFinishEnabled = value;
			}
		}
		public ILeftPanel LeftPanel
		{
			get { return leftPanelYS; }
		}
		public IProgressbar Progressbar
		{
			get { return progressBar; }
		}
		public IConnectionProperties ConnectionProperties
		{
			get{ return connection; }
		}

		#endregion

		#region Hide properties from child

		/// <summary>
		/// Explicit IWizardForm implementations that pass straight through to the base form's Size
		/// and ControlBox.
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

		#endregion

		#region Private Delegates
		/// <summary>
		/// Signature of the method passed to ThreadHelper.Invoke for a refresh.
		/// </summary>
		private delegate void ThreadMethodDelegate();
		#endregion
	}
}
