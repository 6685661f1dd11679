/*
 * Defines the database object editor form and the static entry points that open it. Alter, Create
 * and their context variants build a form of the action's type through CreateForm, set its
 * connection, target objects and mode flags, then call PreShowInitialize and Show; single-object
 * alter editors are tracked by type and object location so a repeat request activates the open
 * one. At load the form locks the objects it alters and, while a request is pending, covers the
 * pages with a locked overlay. One informational panel under the page list serves errors, progress
 * and lock state, and DisableUI/EnableUI calls nest through a counter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.ActionManagement;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Doe.Base;
using Quest.Toad.Exceptions;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Help;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Doe
{
	/// <summary>BaseDoeForm is identical to a DialogForm, but contain extra information and events</summary>
	public partial class BaseDoeForm : BaseDialogForm, IConnectionControl, ISupportInitialize, IConnectionEventSink
	{
		#region Fields

		/// <summary>
		/// Header geometry for SetSelectPagePanelItem: the header label is 48 pixels high and
		/// starts 38 pixels from the left, and its width is the panel width less 38.
		/// </summary>
		private const int listLabelHeight = 48;
		private const int listLabelWidth = 38;

		private ButtonPanelControl buttonPanelControl;
		private Panel selectPagePanel;
		private DoeSelectionList selectPageList;
		private DoePagePanel pagePanel;
		/// <summary>
		/// Pages listed in the page list; the SQL page is kept apart in showSqlPageControl and
		/// appended to the list by UpdatePageList.
		/// </summary>
		private DoePageCollection pages;
		private IContainer components;
		private IConnection connection;
		private bool showSqlPage;
		private ScriptPageControl showSqlPageControl;
		private GroupExecutionPageControl groupExecutionPageControl;
		private string defaultSchema;
		private ITrl trl;
		/// <summary>
		/// Script last produced by GetScript, through UpdateScript or Execute; Execute reuses it
		/// while the SQL page is active and ScriptCashing is on.
		/// </summary>
		private ScriptInfo lastScriptInfo;
		private Panel topPanel;
		private bool createLike;
		private bool create;
		private bool utility;
		private bool transfer;
		/// <summary>
		/// Set by Load once Initialize has run, so later Load passes skip initialization.
		/// </summary>
		private bool initialized;
		private object _customModeTag;
		private bool alreadyCheckedOut;
		private bool checkedOut;
		/// <summary>
		/// Lock requests still running, keyed by object; rebuilt on every lockProcess_Finished pass
		/// and handed to the locked overlay.
		/// </summary>
		private Dictionary<ITrl, BackgroundProcess> locksNeeded;
		private DevExpress.XtraBars.BarManager barManager;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar selectPageBar;
		private DevExpress.XtraBars.BarStaticItem selectPageItem;
		private DevExpress.XtraBars.BarButtonItem selectPageSizeItem;
		private DevExpress.XtraEditors.PanelControl selectPageBorderPanel;
		private DevExpress.Utils.ImageCollection largeImages;
		private ToadLabel labelVerticalLine;
		/// <summary>
		/// Depth of open BeginInit calls; page layout is skipped while it is above 0.
		/// </summary>
		private int loading;
		/// <summary>
		/// 0 while the UI is enabled; DisableUI lowers it and EnableUI raises it, and controls
		/// change state only on the step away from or back to 0. Two DisableUI calls leave -2, the
		/// first EnableUI gives -1 with the UI still disabled, and the second gives 0 and
		/// re-enables it.
		/// </summary>
		private int enableUICount;
		private bool isDatabaseObjectNameEmpty;
		private bool m_pageshighlighted;
		private TrlCollection trls = new TrlCollection();
		private string defaultFormTitle = string.Empty;
		private List<GlobalizedObject> registeredObjects = new List<GlobalizedObject>();
		/// <summary>
		/// Objects locked at once on request; later lock passes skip them and
		/// BaseDoeForm_FormClosed unlocks them.
		/// </summary>
		private HashSet<ITrl> lockedTrls = new HashSet<ITrl>();
		/// <summary>
		/// Placeholder type; UpdateText treats a type equal to it as no type and uses the fallback
		/// title.
		/// </summary>
		private string _defaultTypeString = "Must set type";
		private string _defaultObjectNameString = Global.GetString(typeof(BaseDoeForm), "<Untitled>");
		/// <summary>
		/// Balloon tooltip for error and progress panels; it closes on click and is hidden at the
		/// start of each Execute and on close.
		/// </summary>
		private ToolTipController errorDetailsToolTip = new ToolTipController();

		/// <summary>
		/// Open single-object alter editors keyed by ExistingFormName, shared by every editor type.
		/// </summary>
		private static Dictionary<string, BaseDoeForm> existingForms = new Dictionary<string, BaseDoeForm>();
		/// <summary>
		/// Tag value that marks a create-like request; the UI-entry Alter overload sets createLike
		/// when the custom mode tag equals it.
		/// </summary>
		private static readonly string _createLikeModeString = "StartDOEInCreateLikeMode";
		/// <summary>
		/// Keys for handlers in the form's Events list; each public event adds and removes under
		/// its own key.
		/// </summary>
		private static readonly object activePageChangedEvent = new object();
		private static readonly object refreshClickedEvent = new object();
		private static readonly object renamedTrlEvent = new object();
		private static readonly object selectErrorContextEvent = new object();
		private static readonly object loadTemplateClickedEvent = new object();
		private static readonly object saveTemplateClickedEvent = new object();
		private static readonly object saveDefaultTemplateClickedEvent = new object();
		/// <summary>
		/// CheckScriptEmpty treats a script as empty when no line start matches this pattern; a
		/// script whose every line begins directly with --, such as the placeholder texts
		/// UpdateScript shows, matches nowhere.
		/// </summary>
		private static Regex findUnEmptyLine = new Regex(@"^\s*(?:([^-])|(-[^-])|-$)", RegexOptions.Multiline);
		private static readonly object connectionChangedEvent = new object();
		private static readonly object connectionChangingEvent = new object();

		#endregion

		#region Constructors

		#region Construction/destruction

		/// <summary>
		///   Constructs a new BaseDoeForm
		/// </summary>
		public BaseDoeForm() : base()
		{
			// Created before InitializeComponent runs, so the collection exists while designer
			// code executes.
			this.pages = new DoePageCollection(this);

			// Both start at their placeholders, which UpdateText recognises as not set.
			this.databaseType = _defaultTypeString;
			this.databaseObject = _defaultObjectNameString;

			this.errorDetailsToolTip.Rounded = true;
			this.errorDetailsToolTip.ShowBeak = true;
			this.errorDetailsToolTip.ShowShadow = true;
			this.errorDetailsToolTip.CloseOnClick = DefaultBoolean.True;
			this.errorDetailsToolTip.ToolTipLocation = ToolTipLocation.TopLeft;

			this.InitializeComponent();
			// The bar manager's top dock area is placed inside the page list panel instead of the
			// form.
			this.barDockControlTop.Parent = this.selectPagePanel;

			// In the designer or with AlwaysPreviewScript, okButtonText is "&Execute", the caption
			// the OK button gets on the SQL page while other pages show Show Script; otherwise the
			// designer caption is kept.
			if (Global.InDesignMode || Global.Settings.AlwaysPreviewScript)
			{
				this.okButtonText = Global.GetString(typeof(BaseDoeForm), "&Execute");
			}
			else
			{
				this.okButtonText = this.buttonPanelControl.Buttons[0].Text;
			}

			this.showScriptButtonText = Global.GetString(typeof(BaseDoeForm), "Sh&ow Script");

			this.buttonPanelControl.ButtonOkExtendedSizeOn = true;

			// Registers for notifications; Dispose removes the subscription.
			NotificationManager.AddSubscriber(this);

			this.pagePanel.Dock = DockStyle.Fill;
			this.barManager.Images = Global.ImageList;

			// An empty bitmap the size of the shared image list's images serves as the glyph of
			// the disabled size item.
			this.selectPageSizeItem.Glyph = new Bitmap(Global.ImageList.ImageSize.Width,
				Global.ImageList.ImageSize.Height);

			Load += new EventHandler(this.BaseDoeForm_Load);
			Closed += new EventHandler(this.BaseDoeForm_Closed);
			this.buttonPanelControl.CancelButtonClick += new EventHandler(this.buttonPanelControl_CancelButtonClick);
			this.buttonPanelControl.OKButtonClick += new EventHandler(this.buttonPanelControl_OKButtonClick);
			this.buttonPanelControl.ButtonType = this.PlatformButtonType();
			// The OK button carries no DialogResult, so clicking it only raises OKButtonClick; the
			// form is closed through DelayNotifyAndCloseOnSuccess.
			this.buttonPanelControl.Buttons[0].DialogResult = DialogResult.None;
			this.MinimumSize = new Size(300, 200);
		}

		/// <summary>
		/// The Help button is added only on the SQL Server platform; the designer gets OK and
		/// Cancel.
		/// </summary>
		ButtonPanelType PlatformButtonType()
		{
			if (Global.InDesignMode)
			{
				return ButtonPanelType.OkCancel;
			}
			else
			{
				switch (MapValidation.ApplicationPlatformType)
				{
					case ApplicationPlatformType.SqlServer:
						return ButtonPanelType.OkCancelHelp;
					default:
						return ButtonPanelType.OkCancel;
				}
			}
		}

		/// <summary>
		///   Called when the form has been closed.
		/// </summary>
		protected virtual void BaseDoeForm_Closed(object sender, EventArgs e)
		{
			
		}
		/// <summary>
		///   Disposes of the BaseDoeForm
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Runs the close-time cleanup and ClearExecution for both values of disposing, so
			// object locks are released and a script engine is disposed even when the form was
			// never closed.
			BaseDoeForm_FormClosed(null, null);
			this.ClearExecution();

			// The form owns its registered objects: each is detached from ObjectPropertiesUpdated
			// and disposed.
			foreach (GlobalizedObject globalizedObject in this.registeredObjects)
			{
				globalizedObject.PropertiesUpdated -= new EventHandler(this.ObjectPropertiesUpdated);
				globalizedObject.Dispose();
			}

			if (disposing)
			{
				// Frees the slot in existingForms so the next request for this object opens a new
				// editor.
				if (this.existingKey != null && existingForms.ContainsKey(this.existingKey))
				{
					existingForms.Remove(this.existingKey);
				}

				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			NotificationManager.RemoveSubscriber(this);
			base.Dispose( disposing );
		}

		#region Code block from designer

		/// <summary>
		///   Initializes the designer components.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseDoeForm));
			this.buttonPanelControl = new ButtonPanelControl();
			this.selectPagePanel = new Panel();
			this.labelVerticalLine = new ToadLabel();
			this.selectPageBorderPanel = new DevExpress.XtraEditors.PanelControl();
			this.selectPageList = new DoeSelectionList();
			this.pagePanel = new DoePagePanel();
			this.barManager = new DevExpress.XtraBars.BarManager(this.components);
			this.selectPageBar = new DevExpress.XtraBars.Bar();
			this.selectPageItem = new DevExpress.XtraBars.BarStaticItem();
			this.selectPageSizeItem = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.largeImages = new DevExpress.Utils.ImageCollection(this.components);
			this.selectPagePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.selectPageBorderPanel)).BeginInit();
			this.selectPageBorderPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.selectPageList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pagePanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.largeImages)).BeginInit();
			this.SuspendLayout();
			// 
			// toolTip
			// 
			this.globalImageListManager.SetGlobalImages(this.toolTip, null);
			this.toolTip.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTip_GetActiveObjectInfo);
			// 
			// buttonPanelControl
			// 
			this.buttonPanelControl.ButtonDistance = 8;
			this.buttonPanelControl.ButtonMargin = 4;
			this.buttonPanelControl.ButtonOkExtendedSizeOn = false;
			this.buttonPanelControl.ButtonType = Quest.Toad.Controls.ButtonPanelType.OkCancel;
			this.buttonPanelControl.DefaultResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonPanelControl, "buttonPanelControl");
			this.buttonPanelControl.DrawSeparator = true;
			this.buttonPanelControl.Expanded = false;
			this.helpTopicProvider.SetHelpFile(this.buttonPanelControl, "");
			this.helpTopicProvider.SetHelpTopic(this.buttonPanelControl, "");
			this.buttonPanelControl.Name = "buttonPanelControl";
			this.buttonPanelControl.HelpButtonClick += new System.EventHandler(this.buttonPanelControl_HelpButtonClicked);
			// 
			// selectPagePanel
			// 
			this.selectPagePanel.Controls.Add(this.labelVerticalLine);
			this.selectPagePanel.Controls.Add(this.selectPageBorderPanel);
			resources.ApplyResources(this.selectPagePanel, "selectPagePanel");
			this.helpTopicProvider.SetHelpFile(this.selectPagePanel, "");
			this.helpTopicProvider.SetHelpTopic(this.selectPagePanel, "");
			this.selectPagePanel.Name = "selectPagePanel";
			// 
			// labelVerticalLine
			// 
			resources.ApplyResources(this.labelVerticalLine, "labelVerticalLine");
			this.labelVerticalLine.BorderStyle = BorderStyle.None;
			this.labelVerticalLine.Height = 1;
			this.labelVerticalLine.BackColor = System.Drawing.SystemColors.ControlDark;
			this.globalImageListManager.SetGlobalImages(this.labelVerticalLine, null);
			this.helpTopicProvider.SetHelpFile(this.labelVerticalLine, "");
			this.helpTopicProvider.SetHelpTopic(this.labelVerticalLine, "");
			this.labelVerticalLine.Name = "labelVerticalLine";
			// 
			// selectPageBorderPanel
			// 
			this.selectPageBorderPanel.Appearance.BackColor = System.Drawing.SystemColors.Window;
			this.selectPageBorderPanel.Appearance.Options.UseBackColor = true;
			this.selectPageBorderPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.selectPageBorderPanel.Controls.Add(this.selectPageList);
			resources.ApplyResources(this.selectPageBorderPanel, "selectPageBorderPanel");
			this.helpTopicProvider.SetHelpFile(this.selectPageBorderPanel, "");
			this.helpTopicProvider.SetHelpTopic(this.selectPageBorderPanel, "");
			this.selectPageBorderPanel.Name = "selectPageBorderPanel";
			// 
			// selectPageList
			// 
			this.selectPageList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			resources.ApplyResources(this.selectPageList, "selectPageList");
			this.globalImageListManager.SetGlobalImages(this.selectPageList, new string[] {
																				 "ImageList"});
			this.helpTopicProvider.SetHelpFile(this.selectPageList, "");
			this.helpTopicProvider.SetHelpTopic(this.selectPageList, "");
			this.selectPageList.ItemHeight = 18;
			this.selectPageList.Name = "selectPageList";
			this.selectPageList.SelectedValueChanged += new System.EventHandler(this.selectPageList_SelectedValueChanged);
			// 
			// pagePanel
			// 
			this.helpTopicProvider.SetHelpFile(this.pagePanel, "");
			this.helpTopicProvider.SetHelpTopic(this.pagePanel, "");
			resources.ApplyResources(this.pagePanel, "pagePanel");
			this.pagePanel.Name = "pagePanel";
			this.pagePanel.TabStop = false;
			this.pagePanel.RefreshClicked += new System.EventHandler(this.OnRefreshClicked);
			this.pagePanel.SaveTemplateClicked += new System.EventHandler(this.OnSaveTemplateClicked);
			this.pagePanel.SaveDefaultTemplateClicked += new System.EventHandler(this.OnSaveDefaultTemplateClicked);
			this.pagePanel.LoadTemplateClicked += new System.EventHandler(this.OnLoadTemplateClicked);
			// 
			// barManager
			// 
			this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
																			this.selectPageBar});
			this.barManager.DockControls.Add(this.barDockControlTop);
			this.barManager.DockControls.Add(this.barDockControlBottom);
			this.barManager.DockControls.Add(this.barDockControlLeft);
			this.barManager.DockControls.Add(this.barDockControlRight);
			this.barManager.Form = this;
			this.globalImageListManager.SetGlobalImages(this.barManager, null);
			this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
																				 this.selectPageItem,
																				 this.selectPageSizeItem});
			this.barManager.MaxItemId = 3;
			// 
			// selectPageBar
			// 
			this.selectPageBar.BarName = "Select Page";
			this.selectPageBar.DockCol = 0;
			this.selectPageBar.DockRow = 0;
			this.selectPageBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
			this.selectPageBar.FloatLocation = new System.Drawing.Point(571, 180);
			this.selectPageBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																								   new DevExpress.XtraBars.LinkPersistInfo(this.selectPageItem, true),
																								   new DevExpress.XtraBars.LinkPersistInfo(this.selectPageSizeItem)});
			this.selectPageBar.OptionsBar.AllowQuickCustomization = false;
			this.selectPageBar.OptionsBar.DisableClose = true;
			this.selectPageBar.OptionsBar.DisableCustomization = true;
			this.selectPageBar.OptionsBar.DrawDragBorder = false;
			this.selectPageBar.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.selectPageBar, "selectPageBar");
			this.selectPageBar.Visible = false;
			// 
			// selectPageItem
			// 
			this.selectPageItem.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			resources.ApplyResources(this.selectPageItem, "selectPageItem");
			this.selectPageItem.Id = 1;
			this.selectPageItem.Name = "selectPageItem";
			this.selectPageItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.selectPageItem.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// selectPageSizeItem
			// 
			resources.ApplyResources(this.selectPageSizeItem, "selectPageSizeItem");
			this.selectPageSizeItem.Enabled = false;
			this.selectPageSizeItem.Id = 2;
			this.selectPageSizeItem.Name = "selectPageSizeItem";
			// 
			// barDockControlTop
			// 
			this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
			// 
			// barDockControlBottom
			// 
			this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
			// 
			// barDockControlLeft
			// 
			this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
			// 
			// barDockControlRight
			// 
			this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
			// 
			// largeImages
			// 
			resources.ApplyResources(this.largeImages, "largeImages");
			this.largeImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("largeImages.ImageStream")));
			this.largeImages.Images.SetKeyName(0, "big_error_sign.png");
			this.largeImages.Images.SetKeyName(1, "security-lock_big_sign.png");
			this.largeImages.Images.SetKeyName(2, "warning_big_sign.png");
			this.largeImages.Images.SetKeyName(3, "clock_big_sign.png");
			// 
			// BaseDoeForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pagePanel);
			this.Controls.Add(this.selectPagePanel);
			this.Controls.Add(this.buttonPanelControl);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.helpTopicProvider.SetHelpFile(this, "toad.chm");
			this.helpTopicProvider.SetHelpTopic(this, "Database_Browser\\Navigate_Object_Editors.htm");
			this.KeyPreview = true;
			this.MaximizeBox = true;
			this.MinimizeBox = true;
			this.Name = "BaseDoeForm";
			this.ShowInTaskbar = true;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BaseDoeForm_FormClosed);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.BaseDoeForm_KeyUp);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BaseDoeForm_KeyDown);
			this.Deactivate += new System.EventHandler(this.BaseDoeForm_Deactivate);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BaseDoeForm_FormClosing);
			this.selectPagePanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.selectPageBorderPanel)).EndInit();
			this.selectPageBorderPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.selectPageList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pagePanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.largeImages)).EndInit();
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Leaving the form removes any page number prefixes added while Ctrl was held.
		/// </summary>
		private void BaseDoeForm_Deactivate(object sender, EventArgs e)
		{
			CancelHighlight();
		}
		#endregion
		#endregion
		#endregion

		#region BaseDoeForm and its StaticMethods use

		/// <summary>
		/// Rebuilds the page list from the pages that are shown.
		/// </summary>
		public virtual void UpdatePageList()
		{
			// Get the index of the selected item, before clearing the selection list.
			int oldMasterPageIndex = this.SelectPageList.SelectedIndex;

			// Pages are listed in collection order, those with ShowPage false left out except in
			// design mode, and the SQL page, when present, comes last.
			this.SelectPageList.Items.Clear();
			foreach (DoePageControl page in this.pages)
			{
				if (this.DesignMode || page.ShowPage)
				{
					this.SelectPageList.Items.Add(new ImageListBoxItem(page, page.ImageIndex));
				}
			}
			if (this.showSqlPageControl != null)
			{
				this.SelectPageList.Items.Add(new ImageListBoxItem(this.showSqlPageControl, this.showSqlPageControl.ImageIndex));
			}
			
			//Restore selection
			if ( oldMasterPageIndex >= (this.SelectPageList.Items.Count - 1))
			{//Last item
				// The previous index is clamped: at or past the new last item it becomes the last
				// item, and -1 becomes 0. Example: index 5 with four items selects index 3.
				this.SelectPageList.SelectedIndex = this.SelectPageList.Items.Count - 1;
			}
			else if ( oldMasterPageIndex < 0)
			{//None item
				this.SelectPageList.SelectedIndex = 0;
			}
			else
			{
				this.SelectPageList.SelectedIndex = oldMasterPageIndex;
			}
		}		

		/// <summary>
		/// Gets the SelectedPageList control
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		protected internal ImageListBoxControl SelectPageList
		{
			get { return this.selectPageList; }
		}
		#region Configurable members that can be set with property grid

		#region ShowPageList

		/// <summary>
		///	Gets or sets a value indicating whether or not to show the pagelist
		/// </summary>
		[Category("DOE"), DefaultValue(true), Description("Show the page list")]
		public bool ShowPageList
		{
			get
			{
				return this.showPageList;
			}
			set
			{
				// Setting the same value does nothing; a change shows or hides the whole page list
				// panel.
				if (this.showPageList != value)
				{
					this.showPageList = value;

					this.selectPagePanel.Visible = value;
				}
			}
		}

		private bool showPageList = true;

		#endregion

		#region AllowBackgroundExecute

		/// <summary>
		/// Gets or sets a value indicating whether or not to prefer background execution of the script
		/// </summary>
		[Category("DOE"), DefaultValue(true), Description("Allow background execution of the script")]
		public bool AllowBackgroundExecute
		{
			get {return this.allowBackgroundExecute;}
			set {this.allowBackgroundExecute = value;}
		}

		/// <summary>
		/// Read by Execute: a run goes to the background when this is true or when group execution
		/// supplies the engine; false with an ordinary engine runs ExecuteScript synchronously
		/// inside Execute.
		/// </summary>
		bool allowBackgroundExecute = true;

		#endregion
		#region CanCancel

		/// <summary>
		/// Gets or sets a value indicating if the Cancel button is enabled during execution or not
		/// </summary>
		[Category("DOE"), DefaultValue(true), Description("Keeps the Cancel button enabled during execution")]
		public bool CanCancel
		{
			get{return this.canCancel;}
			set{this.canCancel = value;}
		}

		/// <summary>
		/// When false, InternalDisableUI also disables the CANCEL-tagged button during execution.
		/// </summary>
		bool canCancel = true;

		#endregion

		#region KeepMarqueeBar

		/// <summary>
		/// Gets or sets a value indicating that the Marquee progress bar is kept during execution.
		/// </summary>
		[Category("DOE"), DefaultValue(false), Description("Keep the Marquee progress bar for the duration of the script")]
		public bool KeepMarqueeBar
		{
			get { return this.keepMarqueeBar; }
			set { this.keepMarqueeBar = value; }
		}

		/// <summary>
		/// When true, UpdateProgressBar and IncrementProgressBar do nothing, so the marquee bar
		/// from FormProgressBarStartHandler stays for the whole run.
		/// </summary>
		bool keepMarqueeBar;


		#endregion

		#region PageIndex

		/// <summary>
		/// Gets or sets the current active page index.
		/// </summary>
		/// <value>The page index or -1 if there are no pages shown.</value>
		/// <remarks>The index should be between 0 and the count of pages minus 1.</remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Category("DOE"), Description("Selected page index")]
		public int PageIndex
		{
			get
			{
				return this.selectPageList.SelectedIndex; 
			}
			set
			{
				// Changing the selection switches the shown page through the page list's selection
				// handler.
				if (value != this.selectPageList.SelectedIndex)
				{
					selectPageList.SelectedIndex = value;
				}
			}
		}

		#endregion

		#region DatabaseType

		/// <summary>
		///   Gets or sets the string with the database object type that we are editing.
		/// </summary>
		[Category("DOE"), Description("Type of database object to edit"), Localizable(true)]
		public string DatabaseType
		{
			get
			{
				return this.databaseType;
			}

			set
			{
				// A changed value rebuilds the window title.
				if (this.databaseType != value)
				{
					this.databaseType = value;
					this.UpdateText(null, null);
				}
			}
		}
		#endregion

		#region DatabaseObject

		/// <summary>
		///   Gets or sets the database object name that we are editing
		/// </summary>
		[Category("DOE"), Description("The name of the database object to edit")]
		public string DatabaseObject
		{
			get
			{
				return this.databaseObject;
			}

			set
			{
				if (this.databaseObject != value)
				{
					this.databaseObject = value;
					this.UpdateText(null, null);
				}
			}
		}
		#endregion

		#region TopPanel

		/// <summary>
		///	Gets or sets the panel shown above all pages in the right side of the DOE
		/// </summary>
		[Category("DOE"), Description("Specify a panel that could be shown on top of all pages")]
		public System.Windows.Forms.Panel TopPanel
		{
			get
			{
				return this.topPanel;
			}
			set
			{
				this.topPanel = value;
				// A panel not docked to the top is rejected with BaseException; the panel's
				// current parent is remembered so GlobalTopPane can move it back.
				if (this.topPanel != null)
				{
					if (this.topPanel.Dock != DockStyle.Top)
					{
						throw new BaseException("Top panel need to have DockStyle set to Top");
					}
					this.topParent = topPanel.Parent;
				}
			}
		}

		#endregion

		#region ActivePage

		/// <summary>
		///  Sets or gets the DoePageControl which is currently active in the DOE
		/// </summary>
		[Category("DOE"), Description("Currently shown page"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DoePageControl ActivePage
		{
			get
			{
				ImageListBoxItem page = (ImageListBoxItem)this.selectPageList.SelectedItem;
				if (page == null)
				{
					return null;
				}
				DoePageControl trystrongast = page.Value as DoePageControl;
				// In design mode only pages in the pages collection are returned, so the SQL page
				// reads as null there.
				if (this.DesignMode)
				{
					if (this.pages.Contains(trystrongast))
					{
						return trystrongast;
					}
					else
					{
						return null;
					}
				}
				else
				{
					return (DoePageControl)trystrongast;
				}
			}
			set
			{
				ImageListBoxItem oldSelectedItem = (ImageListBoxItem)this.selectPageList.SelectedItem;
				DoePageControl oldValue = (oldSelectedItem == null ? null : oldSelectedItem.Value as DoePageControl);

				// Selects the list item holding the given page, which switches pages through the
				// selection handler; a page missing from the list, such as one with ShowPage
				// false, leaves the selection as it was.
				if (oldValue != value)
				{
					foreach (ImageListBoxItem newItem in this.selectPageList.Items)
					{
						oldValue = newItem.Value as DoePageControl;

						if (oldValue == value)
						{
							this.selectPageList.SelectedItem = newItem;

							break;
						}
					}
				}
			}
		}
		#endregion

		#region Pages

		/// <summary>
		///  Gets or sets the collection of pages in the DOE
		/// </summary>
		[Category("DOE"), Description("Available pages in the DOE"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DoePageCollection Pages
		{
			get
			{
				return this.pages;
			}

			set
			{
				this.pages = value;
			}
		}

		#endregion

		#region ShowRefresh
		
		/// <summary>
		///	Gets or sets a value indicating whether or not to display the refresh button
		/// </summary>
		[Category("DOE"), Description("Show refresh icon on toolbar")]
		public bool ShowRefresh
		{
			get
			{
				return this.pagePanel.ShowRefresh;
			}
			set
			{
				this.pagePanel.ShowRefresh = value;
			}
		}

		#endregion

		#region ShowSqlPage

		/// <summary>
		///   Gets or sets a value indicating whether or not to display the SQL Script Page
		///   at the end of the page list
		/// </summary>
		[Category("DOE"), Description("Add a page for showing SQL to the end of the page list")]
		public bool ShowSqlPage
		{
			get
			{
				return this.showSqlPage;
			}

			set
			{
				if (this.showSqlPage != value)
				{
					this.showSqlPage = value;

					// Turning the SQL page on creates a hidden ScriptPageControl bound to the
					// current connection and parented to the form; turning it off restores the OK
					// caption and disposes the page. UpdatePageList then adds or drops its list
					// entry.
					if (this.showSqlPage)
					{
						this.showSqlPageControl = new ScriptPageControl();

						this.showSqlPageControl.Connection = this.connection;

						this.showSqlPageControl.Visible = false;

						this.showSqlPageControl.Parent = this;

						this.helpTopicProvider.SetHelpFile(this.showSqlPageControl, "Toad.chm");
						this.helpTopicProvider.SetHelpTopic(this.showSqlPageControl, "Database_Browser\\SQL_Script.htm");

						if (Quest.Toad.Util.Global.InDesignMode || Quest.Toad.Util.Global.Settings.AlwaysPreviewScript)
						{
							if (this.showSqlPageControl != null)
							{
								if (this.showSqlPageControl != this.ActivePage)
								{
									this.buttonPanelControl.Buttons[0].Text = this.showScriptButtonText;
								}
							}
						}
					}
					else
					{
						this.buttonPanelControl.Buttons[0].Text = this.okButtonText;
						this.showSqlPageControl.Dispose();
						this.showSqlPageControl = null;
					}

					this.UpdatePageList();
				}
			}
		}

		#endregion
		#region ShowGroupExecutionPage

		/// <summary>
		///   Group Execution page
		/// </summary>
		[Category("DOE"), Description("Add a page for showing script group execution parameters before the sql script page")]
		[DefaultValue(null)]
		public Nullable<bool> ShowGroupExecutionPage
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return bnShowGroupExecutionPage;
			}

			set
			{				
				// ShowOrHidePage removes the group page for null, creates it when first shown and
				// otherwise toggles its ShowPage; the return value is not used.
				Nullable<bool> bnResult = ShowOrHidePage<GroupExecutionPageControl>(value, null, null, ref bnShowGroupExecutionPage, ref groupExecutionPageControl);
			}
		}

		private System.Nullable<bool> bnShowGroupExecutionPage = (Nullable<bool>) (null);

		#endregion

		#region GroupExecuteEnabled
		/// <summary>
		///   Group Execution enabled
		/// </summary>
		[Category("DOE"), DefaultValue(false), Description("Turn on or off group execution on the group execution page")]
		public bool GroupExecuteEnabled
		{
			get
			{
				// False without a group page; Execute then builds its own ScriptEngine instead of
				// using the group engine.
				return groupExecutionPageControl != null && groupExecutionPageControl.GroupExecuteEnabled;
			}
			protected set
			{
				// Setting it before the group page exists has no effect.
				if (groupExecutionPageControl != null)
				{
					groupExecutionPageControl.GroupExecuteEnabled = value;
				}
			}
		}
		#endregion

		/// <summary>
		/// Available only if ShowSqlPage is true
		/// </summary>
		public DoePageControl SqlPageControl
		{
			get
			{
				// Null unless ShowSqlPage is true.
				return this.showSqlPageControl;
			}
		}

		/// <summary>
		/// Gets or sets the tag, assigned by context menu item creator.
		/// </summary>
		public object CustomModeTag
		{
			get
			{ return this._customModeTag; }
			set
			{
				this._customModeTag = value;
			}
		}

	
		/// <summary>
		///   Get or set a value indicating the Advanced Check disposition button 
		/// </summary>
		public BarCheckItem CkAdvanced
		{
			get
			{ 
				return this.pagePanel.CkAdvanced;
			}
			set
			{ 
				this.pagePanel.CkAdvanced =  value;
			}
		}
		#endregion

		#region ScriptCashing

		/// <summary>
		/// When true, Execute reuses lastScriptInfo while the SQL page is active instead of calling
		/// GetScript again.
		/// </summary>
		private bool _scriptCashing = true ;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		protected bool ScriptCashing
		{
			get {return _scriptCashing;}
			set {_scriptCashing = value;}
		}
		#endregion
		#region GlobalTopPane
		/// <summary>
		/// Gets or sets whether or not the top panel (Schema for instance) should be over the whole DoeForm or not
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool GlobalTopPane
		{
			get
			{
				return this.globalTopPane;
			}
			set
			{
				if (this.globalTopPane != value)
				{
					this.globalTopPane = value;
					// Needs TopPanel to have been set so its original parent is known; without it
					// only the flag changes.
					if (this.TopPanel != null)
					{
						int height = this.topPanel.Height;
						if (this.globalTopPane)
						{
							// Moving the panel onto the form frees its height in the original
							// parent: children anchored to the top move up by it, and those
							// anchored top and bottom also grow by it. Example: with a 30-pixel
							// panel, a child at Top 40 moves to 10.
							this.topPanel.Parent = this;
							foreach (Control child in this.topParent.Controls)
							{
								if ((child.Anchor & AnchorStyles.Top) == AnchorStyles.Top)
								{
									if ((child.Anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom)
									{
										child.Height += height;
										child.Top -= height;
									}
									else
									{
										child.Top -= height;
									}
								}
							}
						}
						else
						{
							// Moving back reverses the shift: top-anchored children move down by
							// the panel height and stretched ones shrink by it.
							this.topPanel.Parent = this.topParent;
							foreach (Control child in this.topParent.Controls)
							{
								if ((child.Anchor & AnchorStyles.Top) == AnchorStyles.Top)
								{
									if ((child.Anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom)
									{
										child.Height -= height;
										child.Top += height;
									}
									else
									{
										child.Top += height;
									}
								}
							}
						}
					}
				}
			}
		}
		private bool globalTopPane;
		#endregion
		#region Configuration members which should be overridden or set in the constructor

		#region FormHelpTopic

		/// <summary>
		///   Gets or sets the default Help Topic to use with the help button
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual string FormHelpTopic
		{
			get
			{
				return this.helpTopicProvider.GetHelpTopic(this);
			}
			set
			{
				this.helpTopicProvider.SetHelpTopic(this, value);
			}
		}

		#endregion

		#region FormHelpFile

		/// <summary>
		///   Gets or sets the default Help File to use with the help button
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual string FormHelpFile
		{
			get
			{
				return this.helpTopicProvider.GetHelpFile(this);
			}
			set
			{
				this.helpTopicProvider.SetHelpFile(this, value);
			}
		}

		#endregion

		#region HandleMultipleTrls
		/// <summary>
		///	if true the DOE will accept more than one trl as the DatabaseObject
		/// </summary>
		[Browsable(false)]
		protected virtual bool HandleMultipleTrls
		{
			get
			{
				// Single-object editors by default, so the static entry points show one form per
				// accepted object.
				return false;
			}
		}
		#endregion

		#region TrlType
		/// <summary>
		/// Gets the Type of the TemporaryResource this DOE works with.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual Type TrlType
		{
			// With null, HandleType rejects every object, so the static entry points open no
			// editor unless a derived form names its type.
			get {return null;}
		}
		#endregion

		#region IsCreate

		/// <summary>
		///   Gets a value indicating if the DOE is in Create mode or not.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual bool IsCreate
		{
			get{return create;}
			set{create = value;}
		}

		#endregion

		#region IsCreateLike

		/// <summary>
		///   Gets a value indicating if the DOE is in CreateLike mode or not.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual bool IsCreateLike
		{
			get{return createLike;}
			set{createLike = value;}
		}

		#endregion

		#region IsAlter

		/// <summary> Gets a value indicating if the DOE is in Alter mode or not.
		/// Note: Changing this value is not possible, as any other value would be wrong
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual bool IsAlter
		{
			// Reads the fields directly, so overrides of IsCreate, IsCreateLike or IsUtility do
			// not change it, and transfer mode is not excluded.
			get {return !this.createLike && !this.create && !this.utility;}

		}

		#endregion

		#region IsUtility

		/// <summary>
		///   Gets a value indicating if the DOE is in Utility mode or not.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual bool IsUtility
		{
			get{return utility;}
			set{utility = value;}
		}

		#endregion
		#region IsTransfer
		/// <summary>
		///   Gets a value indicating if the DOE is in transfer mode or not.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual bool IsTransfer
		{
			get{return transfer;}
			set{transfer= value;}
		}

		#endregion

		/// <summary>
		///   Gets or sets the default schema used in this DOE
		/// </summary>
		[Browsable(false)]
		public string DefaultSchema
		{
			get
			{
				// An explicit schema wins, then the connection's default schema, then null.
				if (this.defaultSchema != null)
				{ return this.defaultSchema;}
				else if (this.connection != null)
				{ return this.connection.DefaultSchema; }
				else
				{ return null; }
			}
			set
			{ this.defaultSchema = value ; }
		}

		#region Trl

		/// <summary>
		///   Gets or sets the Trl against which this Doe is created.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		protected virtual ITrl Trl
		{
			get
			{
				return this.trl;
			}
			set
			{
				this.trl = value;
				// Also copies the parser's object name to DatabaseObject, which updates the title;
				// entry points that assign the field directly skip this step.
				this.DatabaseObject = this.Trl.Parser.DatabaseObject;
			}
		}

		#endregion

		#region Trls
		/// <summary>
		/// Gets or sets the collection of Trl against which this DOE is created.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		protected virtual TrlCollection Trls
		{
			get
			{
				return this.trls;
			}
			set
			{
				this.trls = value;
			}
		}
		#endregion
		#endregion
		
		#region LastScriptInfo
		/// <summary>
		/// The last ScriptInfo
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ScriptInfo LastScriptInfo
		{
			get{return this.lastScriptInfo;}
			set
			{this.lastScriptInfo=value;}
		}
		#endregion
    
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string OKButtonText
		{
			get
			{
				return this.okButtonText;
			}
			set
			{
				this.okButtonText = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected Color ButtonPanelBackColor
		{
			get
			{
				return this.buttonPanelControl.BackColor;
			}
		}

		#region Load/Save template buttons

		public bool ShowLoadSaveTemplateButtons
		{
			get
			{
				return this.pagePanel.ShowTemplateButtons;
			}
			set
			{
				if (this.pagePanel.ShowTemplateButtons != value)
					this.pagePanel.ShowTemplateButtons = value;
			}
		}
		#endregion
		#region Use temp tables button

		public bool ShowUseTempTablesButton
		{
			get
			{
				return this.pagePanel.ShowTempTablesButton;
			}
			set
			{
				if (this.pagePanel.ShowTempTablesButton != value)
					this.pagePanel.ShowTempTablesButton = value;
			}
		}

		
		/// <summary>
		/// Enable/Disable the "Use Temp Tables" button
		/// </summary>
		public bool EnableUseTempTablesButton
		{
			get
			{
				return this.pagePanel.EnableTempTablesButton;
			}
			set
			{
				if (this.pagePanel.EnableTempTablesButton != value)
					this.pagePanel.EnableTempTablesButton = value;
			}
		}

		/// <summary>
		/// Completely disable the "Use Temp Tables" button.
		/// </summary>
		public bool AlwaysDisableTempTablesButton
		{
			get {return this.pagePanel.AlwaysDisableTempTablesButton;}
			set
			{
				if (this.pagePanel.AlwaysDisableTempTablesButton != value)
					this.pagePanel.AlwaysDisableTempTablesButton = value;
			}
		}

		/// <summary>
		/// Gets or sets whether should be used temporary tables for all skip/commit/rollback groups.
		/// </summary>
		public bool UseTempTables
		{
			get { return this.pagePanel.UseTempTablesChecked; }
			set { this.pagePanel.UseTempTablesChecked = value; }
		}

		#endregion

		#region CheckOuT Managment

		public bool CheckedOut
		{
			get
			{
				return this.checkedOut;
			}
			set
			{
				this.checkedOut = value;
			}
		}
		public bool AlreadyCheckedOut
		{
			get { return alreadyCheckedOut; }
			set { alreadyCheckedOut = value; }
		}

		#endregion
		#endregion
		#region Events
		/// <summary>
		///  Signalling that the active page has changed
		/// </summary>
		[Category("DOE"), Browsable(true), Description("Signalling that the active page has changed")]
		public event EventHandler ActivePageChanged
		{
			add
			{
				// Handlers are kept in the form's Events list under a static key and raised by
				// OnActivePageChanged.
				this.Events.AddHandler(activePageChangedEvent, value);
			}

			remove
			{
				this.Events.RemoveHandler(activePageChangedEvent, value);
			}
		}

		/// <summary>
		/// Override to return Trls that should be locked
		/// </summary>
		protected virtual ITrl[] GetLockTrls()
		{
			// Objects are locked only while IsAlter is true: every attached object for
			// multi-object editors, otherwise the single Trl when set. Other modes return an empty
			// array and lock nothing.
			TrlCollection trls = new TrlCollection();
			if (this.IsAlter)
			{
				if (this.HandleMultipleTrls)
				{
					trls.AddRange(this.Trls);
				}
				else if (this.Trl != null)
				{
					trls.Add(this.Trl);
				}
			}
			return trls.ToArray();
		}

		protected override void OnShown(EventArgs e)
		{
			// The current page is shown again before the base class raises Shown.
			RefreshActivePage();

			base.OnShown(e);

			// Moving from null to false arms InitializedAndShown; until now the field was null, so
			// the call made by Initialize during load did nothing. Sequence: Load runs Initialize
			// while null, OnShown sets false, the call below sets true and queues
			// OnInitializedAndShown, and later calls find true and return.
			this.initializedAndShown = false;
			this.InitializedAndShown();
		}
		/// <summary>
		///	Refreshes the active page.
		/// </summary>
		void RefreshActivePage()
		{
			if (pages.Count > 0)
			{
				this.selectPageList_SelectedValueChanged(null, null);
			}
		}
		#region InitializedAndShown, OnInitializedAndShown
		Nullable<bool> initializedAndShown;

		void InitializedAndShown()
		{
			// Runs only for a live, initialized form and only on the false-to-true step, so
			// OnInitializedAndShown is queued at most once per Shown.
			if (!this.IsDisposed && this.initialized)
			{
				if (this.initializedAndShown != null && this.initializedAndShown == false)
				{
					this.initializedAndShown = true;
					// Posted through Global.BeginInvoke, so it runs later, outside OnShown.
					Global.BeginInvoke(new Action(this.OnInitializedAndShown));
				}
			}
		}

		protected virtual void OnInitializedAndShown()
		{
			// The default shows the active page once more.
			RefreshActivePage();
		}

		#endregion

		private void lockProcess_Finished(object sender, EventArgs args)
		{
			// Lock completion can arrive on another thread; the work is re-posted to the UI thread
			// through Global.BeginInvoke.
			if (Global.InvokeRequired)
			{
				Global.BeginInvoke(new EventHandler(this.lockProcess_Finished), sender, args);
			}
			else
			{
				// Detaches from the previous round's requests before starting a new round.
				if (locksNeeded != null)
				{
					foreach (BackgroundProcess bp in locksNeeded.Values)
					{
						bp.Finished -= new EventHandler(this.lockProcess_Finished);
					}
				}

				locksNeeded = new Dictionary<ITrl, BackgroundProcess>();
				// Every object not yet in lockedTrls is tried again on each pass. A null result
				// from TryLockTrl is recorded in lockedTrls; otherwise the returned process is
				// kept as pending and its Finished event calls this method again.
				foreach (ITrl lt in GetLockTrls())
				{
					// Lock object if not explicitly locked
					if (!this.lockedTrls.Contains(lt))
					{
						// Run process that locks the object
						BackgroundProcess bp = TrlLock.TryLockTrl(lt, null);
						if (bp != null)
						{
							// if locked goes async wait for completion
							bp.Finished += new EventHandler(this.lockProcess_Finished);
							locksNeeded.Add(lt, bp);
						}
						else
						{
							lockedTrls.Add(lt);
						}
					}
				}

				// Pending requests keep the locked overlay up; an empty set removes it and lets
				// loading finish.
				this.SetLockedInfo(locksNeeded);
			}
		}

		protected void OnActivePageChanged(object sender, EventArgs args)
		{
			// The OK button is enabled only when no lock overlay is up and no DisableUI is
			// outstanding.
			this.buttonPanelControl.Buttons[0].Enabled = !this.IsLocked() && this.enableUICount == 0;
			// On any page but the SQL page, AlwaysPreviewScript turns the OK button into Show
			// Script; okButtonText returns on the SQL page or when the setting is off.
			if (Global.Settings != null && Global.Settings.AlwaysPreviewScript && showSqlPageControl != null && showSqlPageControl != this.ActivePage)
			{
				this.buttonPanelControl.Buttons[0].Text = this.showScriptButtonText;
			}
			else
			{
				this.buttonPanelControl.Buttons[0].Text = this.okButtonText;
			}
			// Unless always disabled, the temp-tables button is off on the SQL page and on
			// elsewhere.
			if (!pagePanel.AlwaysDisableTempTablesButton)
			{
				if (showSqlPageControl != null && showSqlPageControl == this.ActivePage)
				{
					pagePanel.EnableTempTablesButton = false;
				}
				else
				{
					pagePanel.EnableTempTablesButton = true;
				}
			}
			EventHandler handler = (EventHandler)this.Events[activePageChangedEvent];
			if (handler != null)
			{
				handler(sender, args);
			}
		}

		/// <summary>Signalling that the refresh button was clicked</summary>
		[Category("DOE"), Browsable(true), Description("The refresh button was clicked")]
		public event EventHandler RefreshClicked
		{
			add
			{
				this.Events.AddHandler(refreshClickedEvent, value);
			}

			remove
			{
				this.Events.RemoveHandler(refreshClickedEvent, value);
			}
		}

		protected void OnRefreshClicked(object sender, EventArgs args)
		{
			// Registered objects reload their objects before RefreshClicked subscribers run.
			foreach (GlobalizedObject globalizedObject in this.registeredObjects)
			{
				globalizedObject.RefreshTrls(this, args);
			}
			EventHandler handler = (EventHandler)this.Events[refreshClickedEvent];

			if (handler != null)
			{
				handler(sender, args);
			}
		}

		/// <summary>
		///   Occurs when the TRL contains within the control has been renamed
		/// </summary>
		[Category("DOE"), Browsable(true), Description("Signalled to indicate that a TRL contained within the control has changed it's location")]
		public event RenamedTrlHandler RenamedTrl
		{
			add
			{
				this.Events.AddHandler(renamedTrlEvent, value);
			}

			remove
			{
				this.Events.RemoveHandler(renamedTrlEvent, value);
			}
		}

		public void OnRenamedTrl(object sender, RenamedTrlArgs args)
		{
			// Registered objects learn of the rename before RenamedTrl subscribers run.
			foreach (GlobalizedObject globalizedObject in this.registeredObjects)
			{
				globalizedObject.TrlRenamed(this, args);
			}
			RenamedTrlHandler handler = (RenamedTrlHandler)this.Events[renamedTrlEvent];

			if (handler != null)
			{
				handler(sender, args);
			}
		}

		/// <summary>Signalling that an error is selected in the error panel</summary>
		[Browsable(true), Category("DOE"), Description("Signalled when an error is selected to help selecting the correct context")]
		public event SelectErrorContextHandler SelectErrorContext
		{
			add
			{
				this.Events.AddHandler(selectErrorContextEvent, value);
			}
			remove
			{
				this.Events.RemoveHandler(selectErrorContextEvent, value);
			}
		}

		public void OnSelectErrorContext(object sender, SelectErrorContextArgs args)
		{
			// errorList_SelectedValueChanged raises this for each context of a selected error; a
			// handler that sets Handled stops the default selection of that context.
			SelectErrorContextHandler handler = (SelectErrorContextHandler) this.Events[selectErrorContextEvent];
			if (handler != null)
			{
				handler(sender, args);
			}
		}


		[Category("DOE"), Browsable(true), Description("Load Template Event")]
		public event EventHandler LoadTemplateClicked
		{
			add
			{
				this.Events.AddHandler(loadTemplateClickedEvent, value);
			}

			remove
			{
				this.Events.RemoveHandler(loadTemplateClickedEvent, value);
			}
		}

		[Browsable(true), Description("Save Template Event"), Category("DOE")]
		public event EventHandler SaveTemplateClicked
		{
			add
			{
				this.Events.AddHandler(saveTemplateClickedEvent, value);
			}

			remove
			{
				this.Events.RemoveHandler(saveTemplateClickedEvent, value);
			}
		}
		[Category("DOE"), Browsable(true), Description("Save Default Template Event")]
		public event EventHandler SaveDefaultTemplateClicked
		{
			add
			{
				this.Events.AddHandler(saveDefaultTemplateClickedEvent, value);
			}

			remove
			{
				this.Events.RemoveHandler(saveDefaultTemplateClickedEvent, value);
			}
		}

		protected void OnLoadTemplateClicked(object sender, EventArgs args)
		{
			EventHandler handler = (EventHandler)this.Events[loadTemplateClickedEvent];
			if (handler != null)
			{
				handler(sender, args);
			}
		}

		protected void OnSaveTemplateClicked(object sender, EventArgs args)
		{
			EventHandler handler = (EventHandler)this.Events[saveTemplateClickedEvent];
			if (handler != null)
			{
				handler(sender, args);
			}
		}

		protected void OnSaveDefaultTemplateClicked(object sender, EventArgs args)
		{
			EventHandler handler = (EventHandler)this.Events[saveDefaultTemplateClickedEvent];
			if (handler != null)
			{
				handler(sender, args);
			}
		}
		#endregion
		#region Methods

		/// <summary>
		///   Registers an GlobalizedObject to receive events when properties 
		///   in the grids are refreshed
		/// </summary>
		public void RegisterObject(GlobalizedObject obj)
		{
			// A registered object's PropertiesUpdated regenerates the script through
			// ObjectPropertiesUpdated while the SQL page is active; the form disposes it on
			// UnregisterObject or Dispose.
			this.registeredObjects.Add(obj);
			obj.PropertiesUpdated += new System.EventHandler(this.ObjectPropertiesUpdated);
		}

		/// <summary>
		///   Unregisters an GlobalizedObject from receiving events when properties 
		///   in the grids are refreshed
		/// </summary>
		public void UnregisterObject(GlobalizedObject obj)
		{
			// The object is disposed here, so it must not be used after unregistering.
			this.registeredObjects.Remove(obj);
			obj.PropertiesUpdated -= new System.EventHandler(this.ObjectPropertiesUpdated);
			obj.Dispose();
		}

		/// <summary>
		/// Enable, or Disable the Script buttons of the show script page.
		/// </summary>
		/// <param name="enable"></param>
		public void EnableScriptButtons(bool enable)
		{
			// Does nothing without an SQL page; absent buttons are skipped.
			if (this.showSqlPageControl != null)
			{
				if (this.showSqlPageControl.ScriptSaveButton != null)
					this.showSqlPageControl.ScriptSaveButton.Enabled = enable;
				if (this.showSqlPageControl.ScriptClipboardButton != null)
					this.showSqlPageControl.ScriptClipboardButton.Enabled = enable;
				if (this.showSqlPageControl.ScriptToEditorButton != null)
					this.showSqlPageControl.ScriptToEditorButton.Enabled = enable;
				if (this.showSqlPageControl.ScriptAppendEditorButton != null)
					this.showSqlPageControl.ScriptAppendEditorButton.Enabled = enable;
			}
		}

		private void FormToolTipOnInformationalPanel(LabelControl control, String title, String text)
		{
			// With a visible label the balloon appears on it; otherwise it appears on a button of
			// the button panel.
			if (control.Visible)
			{
				control.ToolTipTitle = title;
				control.ToolTip = text;
				control.ToolTipController = this.errorDetailsToolTip;
				errorDetailsToolTip.HideHint();
				errorDetailsToolTip.Active = true;

				errorDetailsToolTip.ShowHint(text, title, control, ToolTipLocation.TopLeft);
			}
			else
			{

				SimpleButton okButton = null;

				// Picks the last button whose DialogResult is OK or Yes, or the first button when
				// none has either.
				foreach (SimpleButton b in this.buttonPanelControl.Buttons)
				{
					if (b.DialogResult == DialogResult.OK || b.DialogResult == DialogResult.Yes || okButton == null)
					{
						okButton = b;
					}
				}

				errorDetailsToolTip.ShowHint(text, title, okButton, ToolTipLocation.TopLeft);
			}
		}

		private void RemoveInfoControl()
		{
			// Disposes the current informational panel, whatever it shows, and clears the field.
			if (this.errorPanel != null)
			{

				this.EraseControlOnForm(this.errorPanel);
				this.errorPanel = null;
			}
		}

		private Panel CreateInformationalPanel(Image icon, string shortText)
		{
			Panel tmpPanel = new Panel();
			tmpPanel.BorderStyle = BorderStyle.None;

			// Base size 52 x 42; a caption adds its font height plus 5. Example: a 13-pixel font
			// gives a panel 60 pixels high.
			tmpPanel.Height = 42; // base sizes
			tmpPanel.Width = 52;
			SetColorForInfoPanel(tmpPanel, this.selectPageList.Enabled);
			tmpPanel.Visible = true;

			//label used to show an icon
			LabelControl labelImage = new LabelControl();
			// The icon label is added first, so it is Controls[0], which the error handlers use as
			// tooltip anchor and click target.
			labelImage.Name = "labelImage";
			labelImage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			labelImage.Appearance.Image = icon;
			labelImage.Location = new System.Drawing.Point(10, 0);
			labelImage.Size = new Size(32, 32);
			labelImage.AutoSizeMode = LabelAutoSizeMode.Horizontal;
			labelImage.BackColor = System.Drawing.Color.Transparent;
			labelImage.Parent = tmpPanel;

			// label used to show short text
			// Do not use it when SHORTTEXT is empty
			if (!string.IsNullOrEmpty(shortText))
			{
				LabelControl labelShortText = new LabelControl();
				labelShortText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

				labelShortText.Text = shortText;
				labelShortText.Font = (Font) new Font(labelShortText.Font, FontStyle.Bold);

				labelShortText.ToolTip = labelShortText.Text;
				labelShortText.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center; // center text in label
				labelShortText.AutoSizeMode = LabelAutoSizeMode.Horizontal;
				labelShortText.Location = new System.Drawing.Point(0, labelImage.Height + 5);
				labelShortText.Size = new Size(tmpPanel.Width, labelShortText.Font.Height);
				labelShortText.BackColor = System.Drawing.Color.Transparent;

				// The caption sits 5 pixels under the 32-pixel icon label.
				tmpPanel.Height = tmpPanel.Height + labelShortText.Height + 5;
				labelShortText.Parent = tmpPanel;
			}
			return tmpPanel;
		}

		private bool useDefaultIcon = true;
		private int redrawSuspended;

		/// <summary>
		/// True to give the form the create or alter icon when it loads; false keeps its own.
		/// </summary>
		public bool UseDefaultIcon
		{
			get { return this.useDefaultIcon; }
			set { this.useDefaultIcon = value; }
		}

		/// <summary>Stops laying out the form until the matching ResumeRedraw.</summary>
		protected void SuspendRedraw()
		{
			// Only the outermost SuspendRedraw suspends layout, and only the matching outermost
			// ResumeRedraw resumes it and invalidates the form; an unmatched ResumeRedraw is
			// ignored.
			if (this.redrawSuspended++ == 0)
				this.SuspendLayout();
		}

		protected void ResumeRedraw()
		{
			if (this.redrawSuspended > 0 && --this.redrawSuspended == 0)
			{
				this.ResumeLayout(true);
				this.Invalidate(true);
			}
		}

		/// <summary>A progress bar along the bottom of an information panel.</summary>
		private T AddProgressBarOnInfoControl<T>(Control infoControl) where T : DevExpress.XtraEditors.ProgressBarBaseControl, new()
		{
			// Docked to the bottom of the given panel; the caller keeps the reference to update or
			// dispose it.
			T progressBar = new T();
			progressBar.Dock = DockStyle.Bottom;
			progressBar.Parent = infoControl;
			return progressBar;
		}

		private void AddToTheBottomOf(Control parentObject, Control controlToAdd)
		{
			this.SuspendRedraw();
			this.SuspendLayout();
			parentObject.SuspendLayout();

			// The control takes the parent's width and docks to its bottom while layout of both
			// form and parent is suspended.
			controlToAdd.Width = parentObject.Width;
			controlToAdd.Location = new Point(0, parentObject.Height - controlToAdd.Height);
			controlToAdd.Dock = System.Windows.Forms.DockStyle.Bottom;
			controlToAdd.Parent = parentObject;
			controlToAdd.BringToFront();

			parentObject.ResumeLayout();
			this.ResumeRedraw();
			this.ResumeLayout(true);
		}

		private void EraseControlOnForm(Control controlToHide)
		{
			if (controlToHide != null)
			{
				// Removes the control from its parent, if it has one, and disposes it with layout
				// suspended.
				Control controlParent = controlToHide.Parent;
				this.SuspendRedraw();
				this.SuspendLayout();
				if(controlParent != null)
				{
					controlParent.SuspendLayout();
					controlParent.Controls.Remove(controlToHide);
				}
				controlToHide.Dispose();
				controlToHide = null;
				if(controlParent != null)
				{
					controlParent.ResumeLayout(true);
				}
				this.ResumeRedraw();
				ResumeLayout(true);
			}
		}

		private void AdjustLockedControl(object sender, EventArgs args)
		{
			// Keeps the locked overlay exactly over the page panel while the panel moves or
			// resizes.
			foreach (Control dedicatedControl in this.pagePanel.Parent.Controls)
			{
				if (dedicatedControl is LockedObjectControl)
				{
					dedicatedControl.Size = this.pagePanel.Size;
					dedicatedControl.Location = this.pagePanel.Location;
					break;
				}
			}
		}

		private bool IsLocked()
		{
			// The form counts as locked while a LockedObjectControl sits beside the page panel.
			if (this.pagePanel.Parent != null)
			{
				foreach (Control child in this.pagePanel.Parent.Controls)
				{
					if (child is LockedObjectControl)
					{
						return true;
					}
				}
			}
			return false;
		}

		private void SetLockedInfo(Dictionary<ITrl, BackgroundProcess> processes)
		{
			if (processes.Count > 0)
			{
				// With requests pending, an existing overlay only gets the new set; otherwise an
				// overlay is created over the page panel, kept aligned through
				// AdjustLockedControl, the UI is disabled and the in-use panel is shown.
				if (this.IsLocked())
				{
					foreach (Control dedicatedControl in this.pagePanel.Parent.Controls)
					{
						LockedObjectControl locObj = dedicatedControl as LockedObjectControl;
						if (locObj != null)
						{
							locObj.BackgroundProcesses = processes;
							break;
						}
					}
				}
				else
				{
					LockedObjectControl locObj = new LockedObjectControl();
					pagePanel.Parent.Controls.Add(locObj);

					this.pagePanel.Resize += new EventHandler(this.AdjustLockedControl);
					this.pagePanel.Move += new EventHandler(this.AdjustLockedControl);

					locObj.Size = this.pagePanel.Size;
					locObj.Location = pagePanel.Location;
					locObj.Visible = true;
					locObj.BringToFront();
					locObj.BackgroundProcesses = processes;

					// This DisableUI is balanced by the EnableUI below when the overlay is
					// removed.
					this.DisableUI();
					this.FormLockedHandler();
				}
			}
			else
			{
				// No requests pending: the overlay, its tracking handlers and the info panel are
				// removed and the UI is re-enabled.
				foreach (Control dedicatedControl in this.pagePanel.Parent.Controls)
				{
					LockedObjectControl locObj = dedicatedControl as LockedObjectControl;
					if (locObj != null)
					{
						this.pagePanel.Resize -= new EventHandler(this.AdjustLockedControl);
						this.pagePanel.Move -= new EventHandler(this.AdjustLockedControl);

						locObj.Dispose();
						this.RemoveInfoControl();
						this.EnableUI();

						if (!initialized)
						{
							// Load skipped Initialize while locks were pending; running Load again
							// now completes it.
							this.BaseDoeForm_Load(null, null);
						}

						this.Cursor = Cursors.Default;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Shows the "object in use" informational panel.
		/// </summary>
		private void FormLockedHandler()
		{
			this.RemoveInfoControl();
			this.errorPanel = this.CreateInformationalPanel(this.largeImages.Images[1], "Object In Use");
			this.AddToTheBottomOf(this.selectPageBorderPanel, this.errorPanel);
		}

		private void DisableTabStopForControl(Control control)
		{
			control.TabStop = false;
			foreach (Control child in control.Controls)
			{
				this.DisableTabStopForControl(child);
			}
		}

		private void EnableTabStopForControl(Control control)
		{
			control.TabStop = true;
			foreach (Control child in control.Controls)
			{
				this.EnableTabStopForControl(child);
			}
		}

		private void BaseDoeForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			this.OnDOEFormClosing(e);
		}

		protected virtual void OnDOEFormClosing(System.Windows.Forms.FormClosingEventArgs e)
		{
			// Closing during a run is cancelled and the explanation is posted to show later, after
			// the closing handler has returned.
			if( this.IsExecuting)
			{
				e.Cancel = true;
				Global.BeginInvoke(new Action(this.CantCloseDialog));
			}
		}

		private void BaseDoeForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			this.errorDetailsToolTip.HideHint();

			// Detaches from pending lock requests so their completion no longer calls
			// lockProcess_Finished, then releases every lock this form obtained.
			if (this.locksNeeded != null)
			{
				foreach (BackgroundProcess bp in this.locksNeeded.Values)
				{
					bp.Finished -= new EventHandler(this.lockProcess_Finished);
				}
			}
			foreach (ITrl tl in this.lockedTrls)
			{
				TrlLock.UnlockTrl(tl);
			}
			this.lockedTrls.Clear();
		}

		private void CantCloseDialog()
		{
			ConfirmationForm.Show(Global.ApplicationTitle, Global.GetString(typeof(BaseDoeForm), "You currently have a running script for this object editor. Please wait until it is finished or cancel it to be able to close this dialog."));
		}

		
		/// <summary>
		/// Enables all panel and pages and buttons
		/// </summary>
		protected void EnableUI()
		{
			// Each EnableUI undoes one DisableUI; only the step back to 0 enables the controls.
			++enableUICount;
			if(enableUICount == 0)
			{
				this.InternalEnableUI();
			}
		}


		/// <summary>
		/// Enables push buttons, pages, error panel.
		/// </summary>
		protected virtual void InternalEnableUI()
		{
			this.SuspendLayout();

			foreach (DevExpress.XtraEditors.SimpleButton button in this.buttonPanelControl.Buttons)
			{
				button.Enabled = true;
			}

			foreach (DoePageControl page in this.pages)
			{
				page.Enabled = true;
			}

			this.pagePanel.Enabled = true;
			this.selectPageList.Enabled = true;
			this.SetColorForInfoPanel(errorPanel, true);
			this.ResumeLayout();
		}
		/// <summary>
		/// Disabled all panel, pages and buttons
		/// </summary>
		protected void DisableUI()
		{
			// Only the outermost DisableUI touches the controls.
			if(enableUICount == 0)
			{
				this.InternalDisableUI();
			}

			--enableUICount;
		}

		/// <summary>
		/// Disabled push buttons, pages and error panel. Except CANCEL button
		/// </summary>
		protected virtual void InternalDisableUI()
		{
			this.SuspendLayout();

			foreach (DevExpress.XtraEditors.SimpleButton button in this.buttonPanelControl.Buttons)
			{
				// A button stays enabled only when its Tag equals "CANCEL" and CanCancel is true;
				// every other button, untagged ones included, is disabled.
				if (button.Tag == null || !button.Tag.Equals("CANCEL") || (button.Tag.Equals("CANCEL") && !this.CanCancel))
				{
					button.Enabled = false;
				}
			}

			foreach (DoePageControl page in this.pages)
			{
				page.Enabled = false;
			}

			this.pagePanel.Enabled = false;
			this.selectPageList.Enabled = false;
			this.SetColorForInfoPanel(errorPanel, false);
			this.ResumeLayout();
		}
		
		private void SetColorForInfoPanel(Panel panel, bool enabled)
		{
			if (panel != null)
			{
				// With palette categories on and a categorized connection the panel matches the
				// page list; otherwise a disabled panel uses the page list color and an enabled
				// one the skin's Window color.
				if (Global.Settings.ShowPaletteCategory && this.Connection.ConnectOptions.Category != null)
				{
					panel.BackColor = this.selectPageList.BackColor;
				}
				else
				{
					DevExpress.Skins.Skin skin = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default);
					System.Drawing.Color c;
					if (!enabled)
					{
						c = this.selectPageList.BackColor;
					}
					else
					{
						c = skin.Colors["Window"];
					}
					System.Drawing.Color clr = c;

					panel.BackColor = clr;
				}
			}
		}

		private static bool CheckScriptEmpty(string script)
		{
			// Null or empty counts as empty; otherwise the script is empty when findUnEmptyLine
			// matches nowhere, as with the text "-- No changes detected".
			if (string.IsNullOrEmpty(script))
			{
				return true;
			}
			Match ma = findUnEmptyLine.Match(script);
			return !ma.Success;
		}
		protected static BaseDoeForm CreateForm(ActionEntry entry)
		{
			// The form's type comes from the action's invoker and is built through its
			// parameterless constructor.
			ConstructorInfo ctor = entry.Invoker.ActionType.GetConstructor(Type.EmptyTypes);
			BaseDoeForm form = (BaseDoeForm) ctor.Invoke(null);
			form.invokingAction = entry;

            Image glyph = entry.Glyph;
			if (glyph != null)
			{
				// only Icon can be set to a window (while the Glyph may be also in PNG format)
				Bitmap bm = new Bitmap(glyph);
				form.Icon = Icon.FromHandle(bm.GetHicon());

				// UseDefaultIcon is cleared so Load keeps this icon.
				form.UseDefaultIcon = false;
			}
			return form;
		}

		private static string ExistingFormName(BaseDoeForm form, ITrl trl)
		{
			// Key format: full type name, a colon, then the object location, allowing one open
			// alter editor per editor type and object.
			return form.GetType().FullName + ":" + trl.Location;
		}

		/// <summary>
		/// Empty override: the base OnControlAdded is not called when controls are added to the
		/// form.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
		}

		#region Initialize

		/// <summary>
		/// Override this method is certain action must be performed before show the form
		/// </summary>
		protected virtual void Initialize()
		{
			// Before the form has been shown this call does nothing, since initializedAndShown is
			// still null.
			this.InitializedAndShown();
		}

		#endregion

		protected virtual bool HandleType(ITrl trl)
		{
			Type type = this.TrlType;
			if (type == null)
			{
				return false;
			}
			// An object is accepted only when it is an instance of TrlType and belongs to this
			// form's connection.
			return type.IsInstanceOfType(trl) && trl.Connection == this.Connection;
		}

		/// <summary>
		/// Prefix pattern for page numbering; {0} is the one-based list position.
		/// </summary>
		private string m_format = "{0} - ";

		#region IsDatabaseObjectNameEmpty

		/// <summary>
		///   Sets a value indicating if the databaseObject is empty or not
		/// </summary>
		protected bool IsDatabaseObjectNameEmpty
		{
			set
			{
				// A change rebuilds the title; when true, the title formats that carry the object
				// name are not used.
				if (this.isDatabaseObjectNameEmpty != value)
				{
					this.isDatabaseObjectNameEmpty = value;
					this.UpdateText(null, null);
				}
			}
		}

		#endregion

		#region UpdateText
		private void UpdateText(object sender, EventArgs args)
		{
			// Without a connection the title is left as it is.
			if (this.Connection != null)
			{
				// A form under the lock overlay shows an in-use title: the plural form with
				// several objects attached, otherwise with the object name when there is one.
				if (this.IsLocked())
				{
					// TextChanged is detached while Text is set, so this handler does not re-enter
					// on its own change, then re-attached; the -=/+= pair leaves a single
					// subscription.
					this.TextChanged -= new EventHandler(this.UpdateText);
					if (this.Trls != null && this.Trls.Count > 1)
					{
						this.Text = Global.GetString(typeof(BaseDoeForm), "Objects are in use", this.DatabaseObject);
					}
					else if (string.IsNullOrEmpty(this.DatabaseObject))
					{
						this.Text = Global.GetString(typeof(BaseDoeForm), "Object is in use");
					}
					else
					{
						this.Text = Global.GetString(typeof(BaseDoeForm), "Object {0} is in use", this.DatabaseObject);
					}
					this.TextChanged += new EventHandler(this.UpdateText);
					return;
				}

				// The first non-empty caption, normally the designer text, is kept as the fallback
				// title.
				if (string.IsNullOrEmpty(this.defaultFormTitle))
				{
					this.defaultFormTitle = this.Text;
				}

				// These formats apply only once a real type has replaced the placeholder type.
				if (!string.IsNullOrEmpty(this.databaseType) && this.databaseType != this._defaultTypeString)
				{
					this.TextChanged -= new EventHandler(this.UpdateText);

					bool hasObject = !string.IsNullOrEmpty(this.databaseObject) || this.databaseObject == this._defaultObjectNameString;
					bool noObject = string.IsNullOrEmpty(this.databaseObject) || this.databaseObject == this._defaultObjectNameString;

					if (!this.isDatabaseObjectNameEmpty && hasObject && !string.IsNullOrEmpty(this.databaseType) && this.databaseType != this._defaultTypeString)
					{
						// Example: operation Alter, type Table, object EMP and connection name C1
						// fill this pattern as "Alter Table - EMP - [C1]".
						this.Text = Global.GetString(typeof(BaseDoeForm), "{0} {1} - {2} - [{3}]", this.Operation, this.databaseType, Untitle(this.DatabaseObject), this.Connection.Name);
					}
					else if (!this.isDatabaseObjectNameEmpty && hasObject && string.IsNullOrEmpty(this.databaseType))
					{
						this.Text = Global.GetString(typeof(BaseDoeForm), "{0} - {1} - [{2}]", this.Operation, Untitle(this.DatabaseObject), this.Connection.Name);
					}
					else if (noObject && !string.IsNullOrEmpty(this.databaseType) && !string.IsNullOrEmpty(this.Operation))
					{
						this.Text = Global.GetString(typeof(BaseDoeForm), "{0} {1} - [{2}]", this.Operation, this.DatabaseType, this.Connection.Name);
					}
					else if (noObject && !string.IsNullOrEmpty(this.databaseType) && string.IsNullOrEmpty(this.Operation))
					{
						this.Text = Global.GetString(typeof(BaseDoeForm), "{0} - [{1}]", this.DatabaseType, this.Connection.Name);
					}
					else
					{
						this.Text = Global.GetString(typeof(BaseDoeForm), "{0} - [{1}]", this.Operation, this.Connection.Name);
					}

					this.TextChanged += new EventHandler(this.UpdateText);
					return;
				}

				// Without a type the kept caption is combined with the connection name, e.g.
				// "Editor [C1]".
				this.TextChanged -= new EventHandler(this.UpdateText);
				this.Text = Global.GetString(typeof(BaseDoeForm), "{0} [{1}]", this.defaultFormTitle, this.Connection.Name);
				this.TextChanged += new EventHandler(this.UpdateText);
			}
		}
		#endregion

		/// <summary>
		/// Performs the load initialization before the form is shown.
		/// </summary>
		public void PreShowInitialize()
		{
			// Runs the load logic before Show, so locks, Initialize and the title are settled and
			// callers can check DialogResult before showing.
			this.BaseDoeForm_Load(null, null);
		}

		#region OnHelpRequested
		protected override void OnHelpRequested(System.Windows.Forms.HelpEventArgs hevent)
		{
			// A help request made with a modifier key held is not handled here at all.
			if (System.Windows.Forms.Control.ModifierKeys == Keys.None)
			{
				// The active page's own topic is used when it has both a topic and a file;
				// otherwise the base class shows the form's help.
				if (hevent.Handled == false && this.ActivePage != null)
				{
					string helpTopic = this.helpTopicProvider.GetHelpTopic(this.ActivePage);
					string helpFile = this.helpTopicProvider.GetHelpFile(this.ActivePage);
					if (!String.IsNullOrEmpty(helpTopic) && !String.IsNullOrEmpty(helpFile))
					{
						HelpSystem.ShowTopic(helpTopic, helpFile, true);
						hevent.Handled = true;
					}
				}
				if (hevent.Handled == false)
				{
					base.OnHelpRequested(hevent);
				}
			}
		}
		#endregion
		#region SetSelectPagePanelItem
		protected bool SetSelectPagePanelItem(ref Panel panel, ref ImageListBoxControl imageListBoxControl, ImageListBoxItem[] aimageListBoxItems, String sHeader)
		{
			// Builds a bold header label and a list showing up to four rows of the items, then has
			// SetSelectPagePanelSubpanel replace the caller's subpanel with one tall enough for
			// both. With no items the height is 0, so the old subpanel is only removed and false
			// is returned. Example: six items at 18 pixels give a list of 4 × 18 + 4 = 76 and a
			// subpanel of 76 + 48 = 124.
			bool bRetVal = false;
			this.SuspendLayout();
			this.SuspendRedraw();
			try
			{
				int height = 0;
				LabelControl lbHeader = null;
				if (aimageListBoxItems.Length > 0)
				{
					//Creating Label with header information
					lbHeader = new LabelControl();
					lbHeader.AutoSizeMode = LabelAutoSizeMode.Horizontal;
					lbHeader.Text = String.Empty;
					lbHeader.BackColor = this.SelectPageList.BackColor;
					lbHeader.Height = listLabelHeight;
					lbHeader.Appearance.Font = (Font) new Font(lbHeader.Appearance.Font, System.Drawing.FontStyle.Bold);
					lbHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					lbHeader.Location = new System.Drawing.Point(listLabelWidth, 0);

					// Create ImageListBoxControl for validation errors
					imageListBoxControl = new ImageListBoxControl();
					imageListBoxControl.ImageList = Global.ImageList;
					imageListBoxControl.Anchor = AnchorStyles.Left | AnchorStyles.Right;
					
					//Fill Items;
					imageListBoxControl.Items.AddRange(aimageListBoxItems);
					// Set Listbox Size
					int itemHeight = imageListBoxControl.ItemHeight;
					if (itemHeight == 0)
					{
						imageListBoxControl.ItemHeight = 18;
					}
					imageListBoxControl.Height = Math.Min(imageListBoxControl.Items.Count, 4) * imageListBoxControl.ItemHeight + 4;


					imageListBoxControl.Location = new System.Drawing.Point(0, lbHeader.Height);

					imageListBoxControl.ToolTipController = this.toolTip;
					imageListBoxControl.ShowToolTips = true;
					imageListBoxControl.SelectionMode = System.Windows.Forms.SelectionMode.One;
					imageListBoxControl.TabStop = false;
					imageListBoxControl.SelectedIndex = -1;

					imageListBoxControl.BackColor = this.selectPageList.BackColor;
					imageListBoxControl.BorderStyle = BorderStyles.NoBorder;

					height = imageListBoxControl.Height + lbHeader.Height;
				}
				// On success the controls are sized to the new panel; the header keeps 38 pixels
				// free on its left.
				bRetVal = SetSelectPagePanelSubpanel(ref panel,height);
				if (bRetVal == true)
				{
					panel.BackColor = this.selectPageList.BackColor;
					imageListBoxControl.Width = panel.Width;
					lbHeader.Width = panel.Width - listLabelWidth;
					lbHeader.Parent = panel;
					imageListBoxControl.Parent = panel;
				}
			}
			finally
			{
				this.ResumeRedraw();
				this.ResumeLayout();
			}
			return bRetVal;
		}
		#endregion
		
		#region SetPageListSubpanel
		/// <summary>
		/// Clears the old subpanel out of the SelectPageList panel if one exists and then adds a new one of the target size.
		/// </summary>
		/// <param name="panel"> Panel to add to the SelectPageList panel.</param>
		/// <param name="height">Desired height of the SubPanel</param>
		/// <returns>success flag.</returns>
		protected bool SetSelectPagePanelSubpanel(ref Panel panel, int height)
		{
			this.SuspendLayout();
			try
			{
				// Removing the old subpanel gives its height back to the other controls in the
				// border panel before the new bottom-docked panel takes its own height from them.
				// Example: replacing a 124-pixel subpanel with a 76-pixel one shifts controls by
				// +124, then by -76.
				int oldHeight = 0;
				if (panel != null)
				{
					oldHeight = panel.Height;
					panel.Dispose();
					panel = null;
				}
				if(oldHeight > 0)
				{
					ShiftControlsNoDockBottom(this.selectPageBorderPanel, oldHeight);
				}
				if (height > 0)
				{
					// Starting again
					panel = new Panel();
					panel.Size = new System.Drawing.Size(this.selectPageBorderPanel.Width, height);
					panel.Location = new System.Drawing.Point(0, this.selectPageBorderPanel.Height - height);

					panel.BorderStyle = BorderStyle.None;
					panel.Dock = DockStyle.Bottom;

					ShiftControlsNoDockBottom(this.selectPageBorderPanel, - height);
					panel.Parent = this.selectPageBorderPanel;
				}
			}
			finally
			{
				this.ResumeLayout();
			}
			// Reports whether a subpanel now exists; a height of 0 leaves none.
			return (panel != null);
		}
		#endregion
		#endregion
		#region StaticMethods

		public static void Alter(object sender, ItemClickEventArgs e)
		{
			// Plain alter: no custom mode tag, so createLike stays false.
			Alter(sender, e, null);
		}

		public static void CreateLike(object sender, ItemClickEventArgs e)
		{
			// Create-like takes the same path; the tag makes the form set createLike.
			Alter(sender, e, _createLikeModeString);
		}

		public static void Alter(object sender, ITrl[] trls)
		{
			Alter(sender, trls, null);
		}

		protected static bool CheckOut(ITrl trl, BaseDoeForm form)
		{
			// Approves every object in this class.
			return true;
		}

		private static bool UndoCheckOut(ITrl trl)
		{
			return true;
		}

		protected static void Alter(object sender, ItemClickEventArgs e, object customModeTag)
		{
			// The invocation point's data objects become the targets; nothing happens when the
			// item has no UI action entry.
			UIActionEntry uiEntry = UIActionEntry.GetUIActionEntry(e.Item);
			if (uiEntry != null)
			{
				Alter(sender, uiEntry, uiEntry.UIInvocationPoint.GetDataTrls(), customModeTag);
			}
		}

		/// <summary>A central point where all DoeForms are build</summary>
		/// <param name="sender">It should be a DOE ActionEntry</param>
		/// <param name="uiEntry"></param>
		/// <param name="trls"></param>
		/// <param name="customModeTag"></param>
		protected static void Alter(object sender, UIActionEntry uiEntry, ITrl[] trls, object customModeTag)
		{
			// One form is built lazily and reused until it is shown. A multi-object editor
			// collects every object it accepts and is shown once after the loop; a single-object
			// editor is shown for each object it accepts, and the next object gets a fresh form. A
			// form left without objects is disposed.
			if (trls == null)
			{return;}

			using (new Busy())
			{
				if (uiEntry != null)
				{
					ActionEntry entry = uiEntry.InvocationPoint.Action;
					BaseDoeForm form = null;
					foreach (ITrl trl in trls)
					{
						ITrl objectTrl;
						// Link objects are resolved to the object they point to before the form
						// sees them.
						if ((trl as ITrlObjectLink) != null)
						{
							objectTrl = ((ITrlObjectLink) trl).GetLinkObjectTrl();
						}
						else
						{
							objectTrl = trl;
						}

						if (form == null)
						{
							form = CreateForm(entry);
						}
						// The tag is applied on every pass, so a reused form takes its createLike
						// from this call.
						form._customModeTag = customModeTag;
						if (form._customModeTag != null && form._customModeTag is string && form._customModeTag as string == _createLikeModeString)
							form.createLike = true;
						else
							form.createLike = false;

						if (form.HandleMultipleTrls)
						{
							// The first object's connection serves the whole multi-object editor.
							if (form.Connection == null)
							{
								form.Connection = objectTrl.Connection;
							}
							if (form.HandleType(objectTrl))
							{
								if (form.createLike || CheckOut(objectTrl, form))
								{
									form.trls.Add(objectTrl);
								}
							}
							// The invocation's context object becomes the main Trl; the field is
							// set directly, so the title is not updated here.
							if (form.trl == null)
							{
								form.trl = UIActionEntry.GetContextTrl(uiEntry);
							}
						}
						else
						{
							// Single-object editors that are not create-like are looked up by type
							// and object location; an editor already open for the object is
							// activated instead of opening a second one.
							bool reenterExistingForm = false;
							if (form.createLike == false)
							{
								String key = ExistingFormName(form, objectTrl);
								if (existingForms.ContainsKey(key))
								{
									// if a form is already present for this object, just use that instead of opening a new one.
									reenterExistingForm = true;
									// The form built for this pass stays unused; it serves the
									// next object or is disposed after the loop.
									existingForms[key].Activate();
								}
								else
								{
									// otherwise form will need to find itself in this dictionary when opening or closing.
									form.existingKey = key;
								}
							}
							if (!reenterExistingForm)
							{
								form.Connection = objectTrl.Connection;
								if (form.HandleType(objectTrl))
								{
									if (form.createLike || CheckOut(objectTrl, form))
									{
										form.Trl = objectTrl;
										if (form.existingKey != null)
										{
											// Registered before PreShowInitialize; if loading
											// throws, Dispose removes the entry again.
											existingForms[form.existingKey] = form;
										}
										try
										{
											form.PreShowInitialize();
											if (form.DialogResult != DialogResult.Cancel)
												form.Show();
											// Null hands the next object a new form and keeps the
											// final Dispose off this one.
											form = null;
										}
										catch
										{
											form.Dispose();
											throw;
										}
									}
								}
							}
						}
					}
					// Only multi-object editors collect trls, so this shows such an editor once
					// with everything it accepted.
					if (form != null && form.trls.Count > 0)
					{
						try
						{
							form.PreShowInitialize();
							if (form.DialogResult != DialogResult.Cancel)
								form.Show();
							form = null;
						}
						catch
						{
							form.Dispose();
							throw;
						}
					}
					// Disposes a form that received no object.
					if (form != null)
						form.Dispose();
				}
			}
		}

		protected static void Alter(object sender, ITrl[] trls, object customModeTag)
		{
			using (new Busy())
			{
				// Same flow as the UI-entry overload, but the sender itself must be the action
				// entry, open editors are not looked up, and the main object of a multi-object
				// editor is the first object passed.
				ActionEntry uiEntry = sender as ActionEntry;

				BaseDoeForm form = null;
				foreach (ITrl trl in trls)
				{
					ITrl objectTrl;
					if ((trl as ITrlObjectLink) != null)
					{
						objectTrl = ((ITrlObjectLink) trl).GetLinkObjectTrl();
					}
					else
					{
						objectTrl = trl;
					}

					if (form == null)
					{
						form = CreateForm(uiEntry);
						// The tag is stored when the form is created; this overload does not
						// derive createLike from it.
						form._customModeTag = customModeTag;
					}
					if (form.HandleMultipleTrls)
					{
						if (form.Connection == null)
						{
							form.Connection = objectTrl.Connection;
						}
						if (form.HandleType(objectTrl) && CheckOut(objectTrl, form))
						{
							form.trls.Add(objectTrl);
						}
						if (form.trl == null)
						{
							form.trl = objectTrl;
						}
					}
					else
					{
						form.Connection = objectTrl.Connection;
						if (form.HandleType(objectTrl) && CheckOut(objectTrl, form))
						{
							form.Trl = objectTrl;
							form.PreShowInitialize();
							if (form.DialogResult != DialogResult.Cancel)
								form.Show();
							form = null;
						}
					}
				}
				if (form != null && form.trls.Count > 0)
				{
					form.PreShowInitialize();
					if (form.DialogResult != DialogResult.Cancel)
						form.Show();
					form = null;
				}
				if (form != null)
					form.Dispose();
			}
		}

		public static void AlterFromContext(object sender, ItemClickEventArgs e)
		{
			using (new Busy())
			{
				UIActionEntry entry = UIActionEntry.GetUIActionEntry(e.Item);
				if (entry != null)
				{
					// The context object is the one edited; the invocation point's data objects,
					// when present, replace the form's Trls.
					ITrl trl = UIActionEntry.GetContextTrl(entry);
					if (trl != null)
					{
						BaseDoeForm form = CreateForm(entry.InvocationPoint.Action);
						if (CheckOut(trl, form))
						{
							form.Connection = trl.Connection;
							form.trl = trl;
							ITrl[] temp = entry.UIInvocationPoint.GetDataTrls();
							if (temp != null)
							{
								form.trls = new TrlCollection(temp);
							}
							form.PreShowInitialize();
							if (form.DialogResult != DialogResult.Cancel)
								form.Show();
						}
						else
						{
							form.Dispose();
						}
					}
				}
			}
		}

		public static void CreateLikeFromContext(object sender, ItemClickEventArgs e)
		{
			using (new Busy())
			{
				UIActionEntry entry = UIActionEntry.GetUIActionEntry(e.Item);
				if (entry != null)
				{
					ITrl trl = UIActionEntry.GetContextTrl(entry);
					if (trl != null)
					{
						BaseDoeForm form = CreateForm(entry.InvocationPoint.Action);

						if (CheckOut(trl, form))
						{
							form.Connection = trl.Connection;
							form.trl = trl;
							// Same as AlterFromContext, except that the form opens in create-like
							// mode.
							form.createLike = true;
							ITrl[] temp = entry.UIInvocationPoint.GetDataTrls();
							if (temp != null)
							{
								form.trls = new TrlCollection(temp);
							}
							form.PreShowInitialize();
							if (form.DialogResult != DialogResult.Cancel)
								form.Show();
						}
						else
						{
							form.Dispose();
						}
					}
				}
			}
		}

		public static void Create(object sender, ItemClickEventArgs e)
		{
			using (new Busy())
			{
				UIActionEntry entry = UIActionEntry.GetUIActionEntry(e.Item);
				if (entry != null)
				{
					ITrl trl = UIActionEntry.GetContextTrl(entry);
					if (trl != null)
					{
						BaseDoeForm form = CreateForm(entry.InvocationPoint.Action);
						if (CheckOut(trl, form))
						{
							form.Connection = trl.Connection;
							// Create mode takes its default schema from the context object's
							// parser, so DefaultSchema returns it instead of the connection's
							// default.
							form.defaultSchema = trl.Parser.Schema;
							form.create = true;
							form.trl = trl;
							ITrl[] temp = entry.UIInvocationPoint.GetDataTrls();
							if (temp != null)
							{
								form.trls = new TrlCollection(temp);
							}

							form.PreShowInitialize();
							if (form.DialogResult != DialogResult.Cancel)
								form.Show();
						}
						else
						{
							form.Dispose();
						}
					}
				}
			}
		}

		public static void Create(object sender, ITrl contextTrl, object customModeTag)
		{
			using (new Busy())
			{
				ActionEntry uiEntry = sender as ActionEntry;
				// Nothing opens unless the sender is an ActionEntry and a context object is given.
				if (uiEntry != null && contextTrl != null)
				{
					BaseDoeForm form = CreateForm(uiEntry);
					form._customModeTag = customModeTag;

					if (CheckOut(contextTrl, form))
					{
						form.Connection = contextTrl.Connection;
						form.defaultSchema = contextTrl.Parser.Schema;
						form.create = true;
						form.trl = contextTrl;

						form.PreShowInitialize();
						if (form.DialogResult != DialogResult.Cancel)
							form.Show();
					}
					else
					{
						form.Dispose();
					}
				}
			}
		}

		public static void Create(object sender, ITrl contextTrl)
		{
			Create(sender, contextTrl, null);
		}

		#endregion
		#region IConnectionControl Members

		#region Connection

		/// <summary>
		///   Gets or sets the Database Connection used by this control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IConnection Connection
		{
			get
			{
				return this.connection;
			}
			set
			{
				if (this.connection != value)
				{
					// The SQL page receives the new connection first; ConnectionChanging handlers
					// are asked afterwards and may stop the change.
					if (this.showSqlPageControl != null)
					{
						this.showSqlPageControl.Connection = value;
					}

					// Handlers receive the current connection and veto by clearing CanChange.
					ConnectionChangingEventHandler handler = (ConnectionChangingEventHandler)this.Events[connectionChangingEvent];
					ConnectionChangingEventArgs args;
					if (handler != null)
					{
						args = new ConnectionChangingEventArgs(this.connection);
						handler(this, args);
						if (!args.CanChange)
						{
							return;
						}
					}

					this.connection = value;

					// With palette categories on, the page list background is blended with the
					// connection category's color.
					if (!Global.InDesignMode && Global.Settings.ShowPaletteCategory &&
						this.Connection != null && this.Connection.ConnectOptions.Category != null)
					{
						this.SelectPageList.BackColor = this.Connection.ConnectOptions.Category.BlendColor((this.SelectPageList.BackColor));
					}

					// ConnectionChanged fires with the new connection after the field has been
					// updated.
					ConnectionChangedEventHandler connChangedEvent = (ConnectionChangedEventHandler)this.Events[connectionChangedEvent];
					if (connChangedEvent != null)
					{
						connChangedEvent(this, new ConnectionEventArgs(this.connection));
					}
				}
			}
		}

		public event ConnectionChangedEventHandler ConnectionChanged
		{
			add
			{
				this.Events.AddHandler(connectionChangedEvent, value);
			}

			remove
			{
				this.Events.RemoveHandler(connectionChangedEvent, value);
			}
		}
		public event ConnectionChangingEventHandler ConnectionChanging
		{
			add
			{
				this.Events.AddHandler(connectionChangingEvent, value);
			}

			remove
			{
				this.Events.RemoveHandler(connectionChangingEvent, value);
			}
		}
		#endregion
		#endregion
	}
}
