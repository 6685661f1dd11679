/*
 * A form that lists the database objects to be dropped, lets the user set per-object drop options
 * in a property grid and view an optional impact tab, and then runs the drop scripts. Initialize
 * fills the list from Trls and shows the option tabs when any item carries options.
 * SelectionChanged sends the selected items' options to the grid and the first selected Trl to the
 * impact control. GetScript builds one notification per droppable list item through overridable
 * hooks. Execute runs those scripts in reverse list order, removes each item that succeeds and
 * gathers the failure messages into one warning.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;
using Quest.Toad.Db;
using Quest.Toad.Processing;
using Quest.Toad.Trl;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.Exceptions;

#endregion

namespace Quest.Toad.Doe
{
	public class DropEditForm : BaseDoeForm
	{
		/// <summary>
		/// When true, Execute hands the whole job to the base form instead of running the per-item
		/// loop in this class.
		/// </summary>
		protected bool				useBaseDoeFormExecuteAlgorythm;

		protected Quest.Toad.Doe.Base.DoePageControl doePageControl;
		protected DevExpress.XtraEditors.ImageListBoxControl imageListBoxControl;
		protected DevExpress.XtraEditors.PanelControl pageLabelPanel;
		protected DevExpress.XtraEditors.LabelControl pageLabel;
		protected NJFLib.Controls.CollapsibleSplitter collapsibleSplitter;
		protected DevExpress.XtraTab.XtraTabControl tabControlExtra;
		protected DevExpress.XtraTab.XtraTabPage tabOptions;
		protected Quest.Toad.GlobalizedProperties.LivePropertyGrid propertyGrid;
		protected DevExpress.XtraTab.XtraTabPage tabImpact;
		protected Quest.Toad.Doe.Components.DropImpactControl cntlDropImpact;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Three states: null means no impact control was requested, true means it is shown and
		/// false means it is hidden. Only ShowOrHideDropImpactControl updates this value.
		/// </summary>
		private bool? bnShowDropImpactCocntrolOnTab = null;

		public DropEditForm()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			DatabaseObject = null;

			// The splitter and the grid stay hidden until Initialize finds an item with drop
			// options.
			collapsibleSplitter.Hide();
			propertyGrid.Hide();

			imageListBoxControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DropEditForm));
            this.doePageControl = new Quest.Toad.Doe.Base.DoePageControl();
            this.imageListBoxControl = new DevExpress.XtraEditors.ImageListBoxControl();
            this.pageLabelPanel = new DevExpress.XtraEditors.PanelControl();
            this.pageLabel = new DevExpress.XtraEditors.LabelControl();
            this.collapsibleSplitter = new NJFLib.Controls.CollapsibleSplitter();
            this.tabControlExtra = new DevExpress.XtraTab.XtraTabControl();
            this.tabOptions = new DevExpress.XtraTab.XtraTabPage();
            this.propertyGrid = new Quest.Toad.GlobalizedProperties.LivePropertyGrid();
            this.tabImpact = new DevExpress.XtraTab.XtraTabPage();
            this.doePageControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageListBoxControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageLabelPanel)).BeginInit();
            this.pageLabelPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlExtra)).BeginInit();
            this.tabControlExtra.SuspendLayout();
            this.tabOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // doePageControl
            // 
            this.doePageControl.Controls.Add(this.imageListBoxControl);
            this.doePageControl.Controls.Add(this.pageLabelPanel);
            this.doePageControl.Controls.Add(this.collapsibleSplitter);
            this.doePageControl.Controls.Add(this.tabControlExtra);
            resources.ApplyResources(this.doePageControl, "doePageControl");
            this.helpTopicProvider.SetHelpFile(this.doePageControl, "");
            this.helpTopicProvider.SetHelpTopic(this.doePageControl, "");
            this.doePageControl.ImageIndex = 44;
            this.doePageControl.Name = "doePageControl";
            this.doePageControl.ShowLabel = false;
            this.doePageControl.ShowPage = true;
            // 
            // imageListBoxControl
            // 
            this.imageListBoxControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.imageListBoxControl, "imageListBoxControl");
            this.globalImageListManager.SetGlobalImages(this.imageListBoxControl, null);
            this.helpTopicProvider.SetHelpFile(this.imageListBoxControl, "");
            this.helpTopicProvider.SetHelpTopic(this.imageListBoxControl, "");
            this.imageListBoxControl.ItemHeight = 15;
            this.imageListBoxControl.Name = "imageListBoxControl";
            this.imageListBoxControl.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.imageListBoxControl.SelectedValueChanged += new System.EventHandler(this.SelectionChanged);
            // 
            // pageLabelPanel
            // 
            this.pageLabelPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pageLabelPanel.Controls.Add(this.pageLabel);
            resources.ApplyResources(this.pageLabelPanel, "pageLabelPanel");
            this.helpTopicProvider.SetHelpFile(this.pageLabelPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.pageLabelPanel, "");
            this.pageLabelPanel.Name = "pageLabelPanel";
            // 
            // pageLabel
            // 
            this.pageLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pageLabel.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.pageLabel.Appearance.ForeColor = System.Drawing.Color.Black;
            this.pageLabel.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("pageLabel.Appearance.Image")));
            this.pageLabel.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pageLabel.Appearance.Options.UseBackColor = true;
            this.pageLabel.Appearance.Options.UseFont = true;
            this.pageLabel.Appearance.Options.UseForeColor = true;
            this.pageLabel.Appearance.Options.UseImage = true;
            this.pageLabel.Appearance.Options.UseTextOptions = true;
            this.pageLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.pageLabel, "pageLabel");
            this.pageLabel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.helpTopicProvider.SetHelpFile(this.pageLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.pageLabel, "");
            this.pageLabel.Name = "pageLabel";
            this.pageLabel.TabStop = true;
            // 
            // collapsibleSplitter
            // 
            this.collapsibleSplitter.AnimationDelay = 20;
            this.collapsibleSplitter.AnimationStep = 20;
            this.collapsibleSplitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.collapsibleSplitter.ControlToHide = this.tabControlExtra;
            resources.ApplyResources(this.collapsibleSplitter, "collapsibleSplitter");
            this.collapsibleSplitter.ExpandParentForm = false;
            this.helpTopicProvider.SetHelpFile(this.collapsibleSplitter, "");
            this.helpTopicProvider.SetHelpTopic(this.collapsibleSplitter, "");
            this.collapsibleSplitter.HotColor = System.Drawing.Color.Lavender;
            this.collapsibleSplitter.Name = "collapsibleSplitter";
            this.collapsibleSplitter.TabStop = false;
            this.collapsibleSplitter.UseAnimations = false;
            this.collapsibleSplitter.VisualStyle = NJFLib.Controls.VisualStyles.XP;
            // 
            // tabControlExtra
            // 
            this.tabControlExtra.AppearancePage.Header.BorderColor = System.Drawing.Color.Transparent;
            this.tabControlExtra.AppearancePage.Header.Options.UseBorderColor = true;
            resources.ApplyResources(this.tabControlExtra, "tabControlExtra");
            this.globalImageListManager.SetGlobalImages(this.tabControlExtra, null);
            this.helpTopicProvider.SetHelpFile(this.tabControlExtra, "");
            this.helpTopicProvider.SetHelpTopic(this.tabControlExtra, "");
            this.tabControlExtra.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.tabControlExtra.LookAndFeel.UseDefaultLookAndFeel = false;
            this.tabControlExtra.Name = "tabControlExtra";
            this.tabControlExtra.SelectedTabPage = this.tabOptions;
            this.tabControlExtra.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabOptions,
            this.tabImpact});
            // 
            // tabOptions
            // 
            this.tabOptions.Controls.Add(this.propertyGrid);
            this.helpTopicProvider.SetHelpFile(this.tabOptions, "");
            this.helpTopicProvider.SetHelpTopic(this.tabOptions, "");
            resources.ApplyResources(this.tabOptions, "tabOptions");
            this.tabOptions.Name = "tabOptions";
            // 
            // propertyGrid
            // 
            this.propertyGrid.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.helpTopicProvider.SetHelpFile(this.propertyGrid, "");
            this.helpTopicProvider.SetHelpTopic(this.propertyGrid, "");
            this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid.ToolbarVisible = false;
            // 
            // tabImpact
            // 
            this.helpTopicProvider.SetHelpFile(this.tabImpact, "");
            this.helpTopicProvider.SetHelpTopic(this.tabImpact, "");
            this.tabImpact.Name = "tabImpact";
            resources.ApplyResources(this.tabImpact, "tabImpact");
            // 
            // DropEditForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.doePageControl);
            this.DatabaseType = null;
            this.helpTopicProvider.SetHelpFile(this, "toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "Database_Browser\\dropping_objects.htm");
            this.Name = "DropEditForm";
            this.Pages.AddRange(new Quest.Toad.Doe.Base.DoePageControl[] {
            this.doePageControl});
            this.ShowRefresh = false;
            this.ShowSqlPage = true;
            this.Controls.SetChildIndex(this.doePageControl, 0);
            this.doePageControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imageListBoxControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageLabelPanel)).EndInit();
            this.pageLabelPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlExtra)).EndInit();
            this.tabControlExtra.ResumeLayout(false);
            this.tabOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Uses the plural message only when there is more than one Trl. The confirmation is shown
		/// under the DatabaseObjectCreated confirmation key.
		/// </summary>
		protected override void NotifySuccess()
		{
			string message = string.Empty;
			if (Trls != null && Trls.Count > 1)
				message = Global.GetString(typeof(DropEditForm),"Objects successfully dropped");
			else
				message = Global.GetString(typeof(DropEditForm),"Object successfully dropped");

			Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(
				Confirmations.DatabaseObjectCreated,
				ConfirmationButtons.YesNo,
				Global.ApplicationTitle,
				message);
		}

		protected override bool HandleMultipleTrls
		{
			get	{ return true; }
		}

		/// <summary>
		/// A Trl is accepted only when it belongs to this form's connection and can be dropped.
		/// </summary>
		protected override bool HandleType(ITrl trl)
		{
			return ((trl.Connection == Connection) &&
				 (trl is ITrlDrop));
		}

		public override ScriptInfo GetScript()
		{
			ScriptInfo info = new ScriptInfo();
			// Items whose Trl is not ITrlDrop are filtered out here, so nIndex counts positions in
			// this filtered array, not in the list box.
			DropListItem[] dropListItems = imageListBoxControl.Items.Cast<DropListItem>().Where(item => (item.Trl is ITrlDrop)).ToArray();
			
			OnGetScriptObjectCycleStarted(info, dropListItems.Length);
			DropListItem dropListItem;
			// This becomes true after the first non-empty script. For scripts A, empty and C, A
			// gets no leading line break and C gets one.
			bool	bAddLineBefore = false;
			for (int nIndex = 0; nIndex < dropListItems.Length; nIndex++)
			{
				dropListItem = dropListItems[nIndex];

				ITrlDrop itrl = dropListItem.Trl as ITrlDrop;
				if (itrl != null)
				{
					// The notification is added even when the script is empty, so each droppable
					// item still yields one entry.
					NotificationInfo notification = new NotificationInfo(ObjectActivity.Delete, dropListItem.Trl);
					string script = GetScriptObject(itrl, nIndex, dropListItem.Options);
					if (!String.IsNullOrEmpty(script))
					{
						GetScriptObjectScriptBegin(notification, itrl, nIndex, bAddLineBefore, dropListItem.Options);
						notification.Append(script);
						bAddLineBefore = true;
						GetScriptObjectScriptEnd(notification, itrl, nIndex, dropListItem.Options);
					}
					// Extra Trls returned for the chosen options are stored so that Execute can
					// send alerts for them after a successful drop.
					ITrl[] objectDropChildrenTrls = itrl.GetDropExtraTrls(dropListItem.Options);
					if (objectDropChildrenTrls!=null && objectDropChildrenTrls.Length > 0)
					{
						notification.ExtraTrls.AddRange(objectDropChildrenTrls);
					}

					info.NotificationInfo.Add(notification);
				}
			}
			OnGetScriptObjectCycleFinished(info, dropListItems.Length);
			return info;
		}
		/// <summary>
		/// By default this asks the Trl for its drop SQL using the item's current options.
		/// Subclasses can override it to change the statement.
		/// </summary>
		protected virtual string GetScriptObject(ITrlDrop itrlDrop,int nIndex, object objectDropOptions)
		{
			string		script = itrlDrop.GetDropSql(objectDropOptions);
			return script;
		}
		/// <summary>
		/// The default hook only separates a script from the one before it. The end hook and the
		/// cycle hooks below are empty extension points.
		/// </summary>
		protected virtual void GetScriptObjectScriptBegin(NotificationInfo info, ITrlDrop itrlDrop, int nIndex, bool bAddLine, object objectDropOptions)
		{
			if (bAddLine)
				info.Statement.AppendLine();
		}
		protected virtual void GetScriptObjectScriptEnd(NotificationInfo info, ITrlDrop itrlDrop, int nIndex, object objectDropOptions)
		{
		}
		protected virtual void OnGetScriptObjectCycleStarted(ScriptInfo scriptInfo, int nOjectsCount)
		{
		}
		protected virtual void OnGetScriptObjectCycleFinished(ScriptInfo scriptInfo, int nOjectsCount)
		{
		}

		/// <summary>
		/// Options are collected from every selected item. The grid is replaced only when at least
		/// one selected item has options, so otherwise it keeps showing the previous objects.
		/// </summary>
		protected void SelectionChanged(object sender, EventArgs e)
		{
			ArrayList  list = new ArrayList();
			var selectedIndices = imageListBoxControl.SelectedIndices;
 
			foreach (int row in selectedIndices) 
			{
                DropListItem	dropListItemObject = (DropListItem)imageListBoxControl.Items[row];
				  if (dropListItemObject.Options != null)
					 list.Add(dropListItemObject.Options);
			 }
 
			 if (list.Count > 0)
				 propertyGrid.SelectedObjects = list.ToArray();

			// Only the first selected item feeds the impact control, and only when its Trl
			// implements ITrlDependencies.
			if (selectedIndices.Count>0 && cntlDropImpact != null)
			{
				ITrlDependencies itrlDep = ((DropListItem)imageListBoxControl.Items[selectedIndices[0]]).Trl as ITrlDependencies;
				if (itrlDep != null)
					cntlDropImpact.Trl = itrlDep;
			}
		}

		[DefaultValue( null)]
		[Category("Drop DOE")]
		[Description("Add a page for showing script group execution parameters before the sql script page")]
		protected bool? ShowDropImpactCocntrolOnTab	
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return bnShowDropImpactCocntrolOnTab;	}
			// The helper works on a local copy. A true result means a new control was just
			// created, so the current selection is replayed to load it with a Trl.
			set
			{
				var	cntlDropImpactCandidate = cntlDropImpact;
				var storeShowDropImpactCocntrolOnTab = ShowOrHideDropImpactControl(value, ref bnShowDropImpactCocntrolOnTab, ref cntlDropImpactCandidate);
				if (storeShowDropImpactCocntrolOnTab.HasValue)
				{ 
					// The field is replaced only when a control was created or removed; a hide
					// leaves it as it was.
					cntlDropImpact = cntlDropImpactCandidate;
					if (storeShowDropImpactCocntrolOnTab.Value && this.imageListBoxControl.ItemCount > 0)
						SelectionChanged(imageListBoxControl, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The default gives a null controller, which is passed straight to the DropImpactControl
		/// constructor.
		/// </summary>
		protected virtual Components.DropImpactController GetDropImpactController()	{	return null; }

		/// <summary>
		/// Returns the singular text only when exactly one Trl is present.
		/// </summary>
		protected virtual string DropOperation
		{
			get
			{
				if (Trls.Count == 1)
					return Global.GetString(typeof(DropEditForm), "Drop Object");
				return Global.GetString(typeof(DropEditForm), "Drop Objects");
			}
		}

		protected virtual string DropDescription
		{
			get
			{
				if (Trls.Count == 1)
					return Global.GetString(typeof(DropEditForm), "This object will be dropped.");
				return Global.GetString(typeof(DropEditForm), "All of these objects will be dropped.");
			}
		}

		/// <summary>
		/// The first item added becomes the selected item. Items without options still appear, but
		/// the option tabs are shown only if at least one item has options.
		/// </summary>
		protected override void Initialize()
		{
			tabControlExtra.Visible    = false;
			collapsibleSplitter.Visible = false;

			Operation = DropOperation;
			pageLabel.Text = DropDescription;
			foreach (ITrl trl in Trls)
			{
				DropListItem dropListItem = CreateDropListItem(trl);
				imageListBoxControl.Items.Add(dropListItem);
				if (imageListBoxControl.SelectedItem == null)
					imageListBoxControl.SelectedItem = dropListItem;
			}

			if (HasItemWOptions())
			{
				ShowExtraTabs(true);

				propertyGrid.Show();
				pageLabel.Text += Environment.NewLine + Global.GetString(typeof(DropEditForm),"Define possible options below.");
			}
		}

		/// <summary>
		/// Returns false for an empty list.
		/// </summary>
		protected bool	HasItemWOptions()
		{
			bool retVal = (this.imageListBoxControl.Items.Cast<DropListItem>().Any<DropListItem>(dropListItemPar => dropListItemPar.Options != null));
			return retVal;
		}

		/// <summary>
		/// True shows the tab control and expands the splitter, and false hides and collapses them.
		/// The result is true only when visibility actually changed, so repeated calls do nothing.
		/// </summary>
		protected bool	ShowExtraTabs(bool bHide)
		{
			bool		nRetVal = false;
			if (tabControlExtra.Visible != bHide)
			{
				nRetVal = true;
				tabControlExtra.Visible = bHide;
				if (bHide)
				{
					collapsibleSplitter.Expand();
					collapsibleSplitter.Show();
				}
				else 
				{
					collapsibleSplitter.Collapse();
					collapsibleSplitter.Hide();
				}
			}
			return nRetVal;
		}

		/// <summary>
		/// Acts only when value changes from the stored state. Example: with the state at null and
		/// no control, true creates a control and returns true. A later false only hides that
		/// control and returns null. A later null removes and disposes the control and returns
		/// false. The new value is stored whenever the method acts, even if no control was added.
		/// </summary>
		protected bool? ShowOrHideDropImpactControl(bool? value, ref bool? bnShowControl, ref Components.DropImpactControl tcntlDropImpact)
		{
			bool?		retVal = null;
			if (!value.HasValue && bnShowControl.HasValue || 
				value.HasValue && value.Value != (bnShowControl == true))
			{
				if (!value.HasValue)
				{
					if (tcntlDropImpact != null)
					{
						 retVal = false;
						 tabImpact.Controls.Remove(tcntlDropImpact);
						 tcntlDropImpact.Dispose();
						 tcntlDropImpact = null;
					}
				}
				else if (tcntlDropImpact == null)
				{
					if (!bnShowControl.HasValue || bnShowControl.Value)
					{
						retVal = true;
						Components.DropImpactControl itcntlDropImpact = new Components.DropImpactControl(this.GetDropImpactController());
						// The new control is adopted only if AddDropImpactControl actually placed
						// it on the tab.
						if (AddDropImpactControl(itcntlDropImpact, false))
							tcntlDropImpact = itcntlDropImpact;
					}
				}
				else
					tcntlDropImpact.Visible = value.Value;

				bnShowControl = value;
			}
			return retVal;
		}

		/// <summary>
		/// Adds the control only when the impact tab is empty, or after clearing it when
		/// replacement is forced. Layout is run on resume only when the tab's contents changed.
		/// </summary>
		private bool AddDropImpactControl(Control tcntlDropImpact, bool bForceReplaceIfAlreadyExist)
		{
			bool	retVal	 = false, nSuspendLayoutBehaviour=false;
			tabImpact.SuspendLayout();
			try
			{
				if (bForceReplaceIfAlreadyExist && tabImpact.Controls.Count > 0) {
					nSuspendLayoutBehaviour = true;
					tabImpact.Controls.Clear();
				}

				if (tabImpact.Controls.Count == 0)
				{
					nSuspendLayoutBehaviour = retVal = true;

					bool	bShowTabsAfterTabsShow	= false;
					if (!tabControlExtra.Visible)
					{
						ShowExtraTabs(true);
						bShowTabsAfterTabsShow = true;
					}

					bool bTabHeaderAlreadyVisible = tabControlExtra.TabPages.Cast<Control>().Any(cntlPar => cntlPar.Visible);

					// If the tab control was hidden and was just shown for the impact page, and no
					// item has options, every page except the impact page is hidden.
					if (bShowTabsAfterTabsShow && bTabHeaderAlreadyVisible && !HasItemWOptions()) {
						bTabHeaderAlreadyVisible = false;
						foreach (Control cntlTab in tabControlExtra.TabPages)
							cntlTab.Visible = ReferenceEquals(cntlTab, tabImpact);
					}

					tcntlDropImpact.Dock = DockStyle.Fill;
					tabImpact.Controls.Add(tcntlDropImpact);
					// When other pages are already visible, the header is shown so the user can
					// switch pages. Otherwise the impact page is selected directly.
					if (bTabHeaderAlreadyVisible)
						tabControlExtra.ShowTabHeader = DevExpress.Utils.DefaultBoolean.True;
					else
						tabControlExtra.SelectedTabPage = tabImpact;
				}
			}
			finally
			{
				tabImpact.ResumeLayout(nSuspendLayoutBehaviour);
			}
			return retVal;
		}

		/// <summary>
		/// Matches the first line that has a non-whitespace character not starting with a double
		/// dash. Example: "  -- note\n\n" has no match and so counts as empty, while "DROP TABLE t"
		/// does match.
		/// </summary>
		private static Regex findUnEmptyLine = new Regex("^\\s*(?:([^-])|(-[^-])|-$)", RegexOptions.Multiline);
		public static bool CheckScriptEmpty(string script)
		{
			// A null script, like an empty one, counts as empty.
			if (script == null)
				return true;
			Match m = findUnEmptyLine.Match(script);
			return !m.Success;
		}
			
		public override bool Execute()
		{
			if (this.useBaseDoeFormExecuteAlgorythm)
				return base.Execute();

			// The form stays busy for the whole run, including the warning shown on failure.
			using (new Busy())
			{
				ScriptInfo info = GetScript();
				StringCollection sc = new StringCollection();

				if (info != null && CheckErrors(info))
				{
					bool hadResults = false;
					// j counts down from the last list index in step with the reverse walk,
					// pairing each item with the notification built at that position. Removing the
					// current item leaves lower positions unchanged.
					int j = imageListBoxControl.ItemCount - 1;
					foreach (DropListItem item in new IterReverse(imageListBoxControl.Items))
					{
						NotificationInfo notification = info.NotificationInfo[j];
						string script = notification.Statement.ToString();
						if (!CheckScriptEmpty(script))
						{
							// A new engine is created for each item, and its connection is
							// committed before the script runs.
							ScriptEngine engine = CreateScriptEngine();
							if( engine.DbConnection != null )
							{
								engine.Connection.CommitConnection( engine.DbConnection );
							}

							try
							{
								// The first failed result is translated and rethrown. Only a
								// DatabaseException is caught below, and any other exception
								// leaves Execute.
								foreach (CommandResult result in engine.ExecuteScript(script))
								{
									if (result.Exception != null)
									{
										TranslateResultException(result);
										throw result.Exception;
									}

									hadResults = true;
								}

								// An item counts as dropped only after at least one result came
								// back without an error. It is then removed, so a later Execute
								// runs only the items that are left.
								if (hadResults)
								{
									ScriptSuccessfull( engine );
									// Remove item from the list
									imageListBoxControl.Items.Remove(item);
									// Alerts are sent for the main object and then for each extra
									// Trl, all with the same activity.
									NotificationManager.DBObjectAlert(this, notification.Trl, notification.Activity, notification.CreateStatement, notification.AlterStatement, notification.Data);
									if (notification.ExtraTrlCount > 0)
									{
										foreach (ITrl extraTrl in notification.ExtraTrls)
											NotificationManager.DBObjectAlert(this, extraTrl, notification.Activity);
									}
								}
							}
							catch (DatabaseException ex)
							{
								// Inserting at the front puts the messages back into forward list
								// order, because the loop runs in reverse.
								if (ex.InnerException != null)
									sc.Insert(0, ex.InnerException.Message);
								else
									sc.Insert(0, ex.Message);

								ScriptFailed( engine );
							}

						}
						// Reset so that results from one item cannot mark the next item as a
						// success.
						hadResults = false;
						j--;
					}

					// Any failure shows one warning with one message per line and returns false,
					// and the failed items stay in the list.
					if (sc.Count > 0)
					{
						StringBuilder sb = new StringBuilder();
						foreach (string str in sc)
						{
							sb.Append(str);
							sb.Append("\n");
						}

						ConfirmationForm.Show(System.Drawing.SystemIcons.Warning, sb.ToString());
						return false;
					}

					return true;
				}
			}

			// Also reached when GetScript gives null or CheckErrors rejects the script.
			return false;
		}

		/// <summary>
		/// Subclasses override this to supply their own item type, for example one with a different
		/// description or options.
		/// </summary>
		protected virtual DropListItem CreateDropListItem(ITrl trl)
		{
			return new DropListItem(trl);
		}

		/// <summary>
		/// Write-only; the text is passed straight to the page control.
		/// </summary>
		protected string Description
		{
			set { doePageControl.Description = value; }
		}
	}
}
