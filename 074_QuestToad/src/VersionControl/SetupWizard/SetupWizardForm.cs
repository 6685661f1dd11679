/*
 * Drives a multi-page dialog that builds a version-control repository configuration. The
 * constructor clones a stored setting, either the generic one or the one for the connection's
 * type. It then builds a RepositoryManager over that clone, fills the provider list and seeds the
 * level page. Page events move data between the controls and the clone: the level page may swap in
 * another setting and manager, the login page writes credentials and checks the login, the
 * repository page writes and validates folders and file-name formats, and the finish page saves.
 * CloseFromNext and CloseFromBack handlers steer navigation by assigning e.Page, and
 * RepositoryManager notifications stay suspended from construction until Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Quest.VersionControl;
using System.Windows.Forms;
using Quest.Toad.Exceptions;
using Quest.Toad.Controls.Wizard;
using Quest.Toad.Db;
using DevExpress.XtraEditors;
using System.Xml;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using System.IO;
using Quest.Toad.Trl;
using DevExpress.XtraEditors.Controls;
using Quest.VersionControl.Common;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.VersionControl.SetupWizard
{
	/// <summary>
	/// Form state is the cloned setting, the manager built over it and the selected connection;
	/// most handlers copy control values into cloneSetting or read them back from it.
	/// </summary>
	public sealed class SetupWizardForm : Quest.Toad.Gui.BaseDialogForm
	{
		private System.ComponentModel.IContainer components;

		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.PopupMenu popupMenuFormat;

		private Quest.Toad.Controls.Wizard.Wizard wizardSetup;
		private Quest.Toad.Controls.Wizard.WizardPage wpLevel;
		private Quest.Toad.Controls.ToadLabel tlDBCaptionForDB;
		private Quest.Toad.Controls.ToadLabel tlServerCaptionForDB;
		private Quest.Toad.Controls.ToadLabel tlServerCaption;
		private DevExpress.XtraEditors.ComboBoxEdit cbeDatabaseLevelDatabase;
		private DevExpress.XtraEditors.ComboBoxEdit cbeServerLevelServer;
		private DevExpress.XtraEditors.ComboBoxEdit cbeDatabaseLevelServer;
		private DevExpress.XtraEditors.CheckEdit ceServerLevel;
		private DevExpress.XtraEditors.CheckEdit ceDatabaseLevel;
		private Quest.Toad.Controls.Wizard.WizardPage wpLogin;
		private System.Windows.Forms.Panel panelLogin;
		private Quest.Toad.Controls.ToadLabel tlSettingName;
		private Quest.Toad.Controls.ToadLabel tlConfigurationLabel;
		private DevExpress.XtraEditors.GroupControl gcLogin;
		private DevExpress.XtraEditors.ComboBoxEdit cbeServer;
		private DevExpress.XtraEditors.TextEdit tePassword;
		private DevExpress.XtraEditors.TextEdit teLogin;
		private Quest.Toad.Controls.ToadLabel tlDatabase;
		private Quest.Toad.Controls.ToadLabel tlPassword;
		private Quest.Toad.Controls.ToadLabel tlLogin;
		private DevExpress.XtraEditors.GroupControl gcProvider;
		private SimpleButton sbProperties;
		private Quest.Toad.Controls.ToadLabel tlType;
		private DevExpress.XtraEditors.ComboBoxEdit cbType;
		private Quest.Toad.Controls.Wizard.WizardPage wpRepository;
		private Label labelDefaultMode;
		private CheckEdit ceDefaultMode;
		private GroupControl groupControl1;
		private ButtonEdit beFileNameChange;
		private ButtonEdit beFileNameCreate;
		private Quest.Toad.Controls.ToadLabel tlExampleChange;
		private Quest.Toad.Controls.ToadLabel tlExampleCreate;
		private Quest.Toad.Controls.ToadLabel tlFolder;
		private Quest.Toad.Controls.ToadLabel tlFileNameChangeCaption;
		private ButtonEdit beFolder;

		private Quest.Toad.Controls.ToadLabel tlFileNameCreateCaption;
		private Quest.Toad.Controls.ToadLabel tlWorkingFolder;
		private ButtonEdit beWorkingFolder;
		private Quest.Toad.Controls.Wizard.WizardPage wpFinished;
		private Quest.Toad.Controls.Wizard.WizardPage wpObjects;

		private ObjectVersionControl objectVersionControl;
		private CheckEdit ceAddCurrentObjects;

		private Quest.Toad.Controls.Wizard.WizardPage wpAdvanced;
		private ObjectLocationControl objectLocationControl;

		/// <summary>
		/// Seeded from cloneSetting.ServerLevel in the constructor, set by the two level radio
		/// handlers, and forced true by PlatformInit and UpdateForDB2Connection.
		/// </summary>
		private bool serverConfiguration = false;
		private Quest.Toad.Controls.ToadLabel tlConfigDesc;

		private Quest.Toad.Controls.Wizard.WizardPage wpIntro;
		private CheckEdit ceNoMoreWizard;

		/// <summary>
		/// Null means the generic setting is being edited; wpLevel_CloseFromNext then disables the
		/// advanced and objects pages, and the level radios are disabled.
		/// cbeServerLevelServer_SelectedIndexChanged replaces it.
		/// </summary>
		private Connection connection = null;
		/// <summary>
		/// Working copy of a stored RepositorySetting. The manager is built over it, so whenever it
		/// is replaced a new manager must follow (see wpLevel_CloseFromNext).
		/// </summary>
		private RepositorySetting cloneSetting;
		private RepositoryManager manager;

		/// <summary>
		/// Starts true to match the constructor's SuspendNotifications call; Dispose clears it so
		/// notifications are resumed at most once.
		/// </summary>
		bool suspendedNotifications = true;

		/// <summary>
		/// Resumes the notifications suspended by the constructor before the components are
		/// released; a second Dispose call skips the resume because the flag is already false.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (suspendedNotifications)
			{
				RepositoryManager.ResumeNotifications();
				suspendedNotifications = false;
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the pages and wires their events. wizardSetup.Pages holds intro, level, login,
		/// repository, advanced, objects and finished in that order, and the e.Page redirects in
		/// the handlers rely on it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupWizardForm));
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.popupMenuFormat = new DevExpress.XtraBars.PopupMenu(this.components);
			this.wpLevel = new Quest.Toad.Controls.Wizard.WizardPage();
			this.tlConfigDesc = new Quest.Toad.Controls.ToadLabel();
			this.tlDBCaptionForDB = new Quest.Toad.Controls.ToadLabel();
			this.tlServerCaptionForDB = new Quest.Toad.Controls.ToadLabel();
			this.tlServerCaption = new Quest.Toad.Controls.ToadLabel();
			this.cbeDatabaseLevelDatabase = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbeServerLevelServer = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbeDatabaseLevelServer = new DevExpress.XtraEditors.ComboBoxEdit();
			this.ceServerLevel = new DevExpress.XtraEditors.CheckEdit();
			this.ceDatabaseLevel = new DevExpress.XtraEditors.CheckEdit();
			this.wpLogin = new Quest.Toad.Controls.Wizard.WizardPage();
			this.panelLogin = new System.Windows.Forms.Panel();
			this.tlSettingName = new Quest.Toad.Controls.ToadLabel();
			this.tlConfigurationLabel = new Quest.Toad.Controls.ToadLabel();
			this.gcLogin = new DevExpress.XtraEditors.GroupControl();
			this.cbeServer = new DevExpress.XtraEditors.ComboBoxEdit();
			this.tePassword = new DevExpress.XtraEditors.TextEdit();
			this.teLogin = new DevExpress.XtraEditors.TextEdit();
			this.tlDatabase = new Quest.Toad.Controls.ToadLabel();
			this.tlPassword = new Quest.Toad.Controls.ToadLabel();
			this.tlLogin = new Quest.Toad.Controls.ToadLabel();
			this.gcProvider = new DevExpress.XtraEditors.GroupControl();
			this.sbProperties = new DevExpress.XtraEditors.SimpleButton();
			this.tlType = new Quest.Toad.Controls.ToadLabel();
			this.cbType = new DevExpress.XtraEditors.ComboBoxEdit();
			this.wpIntro = new Quest.Toad.Controls.Wizard.WizardPage();
			this.ceNoMoreWizard = new DevExpress.XtraEditors.CheckEdit();
			this.wpRepository = new Quest.Toad.Controls.Wizard.WizardPage();
			this.labelDefaultMode = new System.Windows.Forms.Label();
			this.ceDefaultMode = new DevExpress.XtraEditors.CheckEdit();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.beFileNameChange = new DevExpress.XtraEditors.ButtonEdit();
			this.beFileNameCreate = new DevExpress.XtraEditors.ButtonEdit();
			this.tlExampleChange = new Quest.Toad.Controls.ToadLabel();
			this.tlExampleCreate = new Quest.Toad.Controls.ToadLabel();
			this.tlFolder = new Quest.Toad.Controls.ToadLabel();
			this.tlFileNameChangeCaption = new Quest.Toad.Controls.ToadLabel();
			this.beFolder = new DevExpress.XtraEditors.ButtonEdit();
			this.tlFileNameCreateCaption = new Quest.Toad.Controls.ToadLabel();
			this.tlWorkingFolder = new Quest.Toad.Controls.ToadLabel();
			this.beWorkingFolder = new DevExpress.XtraEditors.ButtonEdit();
			this.wpAdvanced = new Quest.Toad.Controls.Wizard.WizardPage();
			this.objectLocationControl = new ObjectLocationControl();
			this.wpObjects = new Quest.Toad.Controls.Wizard.WizardPage();
			this.objectVersionControl = new ObjectVersionControl();
			this.ceAddCurrentObjects = new DevExpress.XtraEditors.CheckEdit();
			this.wpFinished = new Quest.Toad.Controls.Wizard.WizardPage();
			this.wizardSetup = new Quest.Toad.Controls.Wizard.Wizard();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuFormat)).BeginInit();
			this.wpLevel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbeDatabaseLevelDatabase.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbeServerLevelServer.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbeDatabaseLevelServer.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceServerLevel.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceDatabaseLevel.Properties)).BeginInit();
			this.wpLogin.SuspendLayout();
			this.panelLogin.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gcLogin)).BeginInit();
			this.gcLogin.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbeServer.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tePassword.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teLogin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gcProvider)).BeginInit();
			this.gcProvider.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbType.Properties)).BeginInit();
			this.wpIntro.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ceNoMoreWizard.Properties)).BeginInit();
			this.wpRepository.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ceDefaultMode.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.beFileNameChange.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.beFileNameCreate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.beFolder.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.beWorkingFolder.Properties)).BeginInit();
			this.wpAdvanced.SuspendLayout();
			this.wpObjects.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ceAddCurrentObjects.Properties)).BeginInit();
			this.wizardSetup.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolTip
			// 
			this.globalImageListManager.SetGlobalImages(this.toolTip, ((string[])(null)));
			// 
			// barManager1
			// 
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.globalImageListManager.SetGlobalImages(this.barManager1, ((string[])(null)));
			this.barManager1.MaxItemId = 5;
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
			// popupMenuFormat
			// 
			this.popupMenuFormat.Manager = this.barManager1;
			this.popupMenuFormat.Name = "popupMenuFormat";
			// 
			// wpLevel
			// 
			this.wpLevel.Controls.Add(this.tlConfigDesc);
			this.wpLevel.Controls.Add(this.tlDBCaptionForDB);
			this.wpLevel.Controls.Add(this.tlServerCaptionForDB);
			this.wpLevel.Controls.Add(this.tlServerCaption);
			this.wpLevel.Controls.Add(this.cbeDatabaseLevelDatabase);
			this.wpLevel.Controls.Add(this.cbeServerLevelServer);
			this.wpLevel.Controls.Add(this.cbeDatabaseLevelServer);
			this.wpLevel.Controls.Add(this.ceServerLevel);
			this.wpLevel.Controls.Add(this.ceDatabaseLevel);
			resources.ApplyResources(this.wpLevel, "wpLevel");
			this.helpTopicProvider.SetHelpFile(this.wpLevel, "");
			this.helpTopicProvider.SetHelpTopic(this.wpLevel, "");
			this.wpLevel.Name = "wpLevel";
			this.wpLevel.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wpLevel_CloseFromNext);
			this.wpLevel.ShowFromNext += new System.EventHandler(this.wpLevel_ShowFromNext);
			// 
			// tlConfigDesc
			// 
			this.globalImageListManager.SetGlobalImages(this.tlConfigDesc, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.tlConfigDesc, "");
			this.helpTopicProvider.SetHelpTopic(this.tlConfigDesc, "");
			resources.ApplyResources(this.tlConfigDesc, "tlConfigDesc");
			this.tlConfigDesc.Name = "tlConfigDesc";
			// 
			// tlDBCaptionForDB
			// 
			this.globalImageListManager.SetGlobalImages(this.tlDBCaptionForDB, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.tlDBCaptionForDB, "");
			this.helpTopicProvider.SetHelpTopic(this.tlDBCaptionForDB, "");
			resources.ApplyResources(this.tlDBCaptionForDB, "tlDBCaptionForDB");
			this.tlDBCaptionForDB.Name = "tlDBCaptionForDB";
			// 
			// tlServerCaptionForDB
			// 
			this.globalImageListManager.SetGlobalImages(this.tlServerCaptionForDB, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.tlServerCaptionForDB, "");
			this.helpTopicProvider.SetHelpTopic(this.tlServerCaptionForDB, "");
			resources.ApplyResources(this.tlServerCaptionForDB, "tlServerCaptionForDB");
			this.tlServerCaptionForDB.Name = "tlServerCaptionForDB";
			// 
			// tlServerCaption
			// 
			this.globalImageListManager.SetGlobalImages(this.tlServerCaption, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.tlServerCaption, "");
			this.helpTopicProvider.SetHelpTopic(this.tlServerCaption, "");
			resources.ApplyResources(this.tlServerCaption, "tlServerCaption");
			this.tlServerCaption.Name = "tlServerCaption";
			// 
			// cbeDatabaseLevelDatabase
			// 
			resources.ApplyResources(this.cbeDatabaseLevelDatabase, "cbeDatabaseLevelDatabase");
			this.helpTopicProvider.SetHelpFile(this.cbeDatabaseLevelDatabase, "");
			this.helpTopicProvider.SetHelpTopic(this.cbeDatabaseLevelDatabase, "");
			this.cbeDatabaseLevelDatabase.Name = "cbeDatabaseLevelDatabase";
			this.cbeDatabaseLevelDatabase.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbeDatabaseLevelDatabase.Properties.Buttons"))))});
			this.cbeDatabaseLevelDatabase.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// cbeServerLevelServer
			// 
			resources.ApplyResources(this.cbeServerLevelServer, "cbeServerLevelServer");
			this.helpTopicProvider.SetHelpFile(this.cbeServerLevelServer, "");
			this.helpTopicProvider.SetHelpTopic(this.cbeServerLevelServer, "");
			this.cbeServerLevelServer.Name = "cbeServerLevelServer";
			this.cbeServerLevelServer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbeServerLevelServer.Properties.Buttons"))))});
			this.cbeServerLevelServer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbeServerLevelServer.SelectedIndexChanged += new System.EventHandler(this.cbeServerLevelServer_SelectedIndexChanged);
			// 
			// cbeDatabaseLevelServer
			// 
			resources.ApplyResources(this.cbeDatabaseLevelServer, "cbeDatabaseLevelServer");
			this.helpTopicProvider.SetHelpFile(this.cbeDatabaseLevelServer, "");
			this.helpTopicProvider.SetHelpTopic(this.cbeDatabaseLevelServer, "");
			this.cbeDatabaseLevelServer.Name = "cbeDatabaseLevelServer";
			this.cbeDatabaseLevelServer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbeDatabaseLevelServer.Properties.Buttons"))))});
			this.cbeDatabaseLevelServer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbeDatabaseLevelServer.SelectedIndexChanged += new System.EventHandler(this.cbeDatabaseLevelServer_SelectedIndexChanged);
			// 
			// ceServerLevel
			// 
			resources.ApplyResources(this.ceServerLevel, "ceServerLevel");
			this.helpTopicProvider.SetHelpFile(this.ceServerLevel, "");
			this.helpTopicProvider.SetHelpTopic(this.ceServerLevel, "");
			this.ceServerLevel.Name = "ceServerLevel";
			this.ceServerLevel.Properties.Caption = resources.GetString("ceServerLevel.Properties.Caption");
			this.ceServerLevel.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.ceServerLevel.Properties.RadioGroupIndex = 3;
			this.ceServerLevel.CheckedChanged += new System.EventHandler(this.ceServerLevel_CheckedChanged);
			// 
			// ceDatabaseLevel
			// 
			this.helpTopicProvider.SetHelpFile(this.ceDatabaseLevel, "");
			this.helpTopicProvider.SetHelpTopic(this.ceDatabaseLevel, "");
			resources.ApplyResources(this.ceDatabaseLevel, "ceDatabaseLevel");
			this.ceDatabaseLevel.Name = "ceDatabaseLevel";
			this.ceDatabaseLevel.Properties.Caption = resources.GetString("ceDatabaseLevel.Properties.Caption");
			this.ceDatabaseLevel.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.ceDatabaseLevel.Properties.RadioGroupIndex = 3;
			this.ceDatabaseLevel.TabStop = false;
			this.ceDatabaseLevel.CheckedChanged += new System.EventHandler(this.ceDatabaseLevel_CheckedChanged);
			// 
			// wpLogin
			// 
			this.wpLogin.Controls.Add(this.panelLogin);
			resources.ApplyResources(this.wpLogin, "wpLogin");
			this.helpTopicProvider.SetHelpFile(this.wpLogin, "");
			this.helpTopicProvider.SetHelpTopic(this.wpLogin, "");
			this.wpLogin.Name = "wpLogin";
			this.wpLogin.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wpLogin_CloseFromNext);
			this.wpLogin.ShowFromNext += new System.EventHandler(this.wpLogin_ShowFromNext);
			// 
			// panelLogin
			// 
			this.panelLogin.Controls.Add(this.tlSettingName);
			this.panelLogin.Controls.Add(this.tlConfigurationLabel);
			this.panelLogin.Controls.Add(this.gcLogin);
			this.panelLogin.Controls.Add(this.gcProvider);
			resources.ApplyResources(this.panelLogin, "panelLogin");
			this.helpTopicProvider.SetHelpFile(this.panelLogin, "");
			this.helpTopicProvider.SetHelpTopic(this.panelLogin, "");
			this.panelLogin.Name = "panelLogin";
			// 
			// tlSettingName
			// 
			this.globalImageListManager.SetGlobalImages(this.tlSettingName, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.tlSettingName, "");
			this.helpTopicProvider.SetHelpTopic(this.tlSettingName, "");
			resources.ApplyResources(this.tlSettingName, "tlSettingName");
			this.tlSettingName.Name = "tlSettingName";
			// 
			// tlConfigurationLabel
			// 
			this.globalImageListManager.SetGlobalImages(this.tlConfigurationLabel, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.tlConfigurationLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.tlConfigurationLabel, "");
			resources.ApplyResources(this.tlConfigurationLabel, "tlConfigurationLabel");
			this.tlConfigurationLabel.Name = "tlConfigurationLabel";
			// 
			// gcLogin
			// 
			resources.ApplyResources(this.gcLogin, "gcLogin");
			this.gcLogin.Controls.Add(this.cbeServer);
			this.gcLogin.Controls.Add(this.tePassword);
			this.gcLogin.Controls.Add(this.teLogin);
			this.gcLogin.Controls.Add(this.tlDatabase);
			this.gcLogin.Controls.Add(this.tlPassword);
			this.gcLogin.Controls.Add(this.tlLogin);
			this.helpTopicProvider.SetHelpFile(this.gcLogin, "");
			this.helpTopicProvider.SetHelpTopic(this.gcLogin, "");
			this.gcLogin.Name = "gcLogin";
			// 
			// cbeServer
			// 
			resources.ApplyResources(this.cbeServer, "cbeServer");
			this.helpTopicProvider.SetHelpFile(this.cbeServer, "");
			this.helpTopicProvider.SetHelpTopic(this.cbeServer, "");
			this.cbeServer.Name = "cbeServer";
			this.cbeServer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbeServer.Properties.Buttons")))),
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this.cbeServer.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbeServer_ButtonClick);
			this.cbeServer.SelectedValueChanged += new System.EventHandler(this.cbeServer_SelectedValueChanged);
			// 
			// tePassword
			// 
			resources.ApplyResources(this.tePassword, "tePassword");
			this.helpTopicProvider.SetHelpFile(this.tePassword, "");
			this.helpTopicProvider.SetHelpTopic(this.tePassword, "");
			this.tePassword.Name = "tePassword";
			this.tePassword.Properties.PasswordChar = '●';
			// 
			// teLogin
			// 
			resources.ApplyResources(this.teLogin, "teLogin");
			this.helpTopicProvider.SetHelpFile(this.teLogin, "");
			this.helpTopicProvider.SetHelpTopic(this.teLogin, "");
			this.teLogin.Name = "teLogin";
			this.teLogin.EditValueChanged += new System.EventHandler(this.teLogin_EditValueChanged);
			// 
			// tlDatabase
			// 
			this.globalImageListManager.SetGlobalImages(this.tlDatabase, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.tlDatabase, "");
			this.helpTopicProvider.SetHelpTopic(this.tlDatabase, "");
			resources.ApplyResources(this.tlDatabase, "tlDatabase");
			this.tlDatabase.Name = "tlDatabase";
			// 
			// tlPassword
			// 
			this.globalImageListManager.SetGlobalImages(this.tlPassword, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.tlPassword, "");
			this.helpTopicProvider.SetHelpTopic(this.tlPassword, "");
			resources.ApplyResources(this.tlPassword, "tlPassword");
			this.tlPassword.Name = "tlPassword";
			// 
			// tlLogin
			// 
			this.globalImageListManager.SetGlobalImages(this.tlLogin, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.tlLogin, "");
			this.helpTopicProvider.SetHelpTopic(this.tlLogin, "");
			resources.ApplyResources(this.tlLogin, "tlLogin");
			this.tlLogin.Name = "tlLogin";
			// 
			// gcProvider
			// 
			resources.ApplyResources(this.gcProvider, "gcProvider");
			this.gcProvider.Controls.Add(this.sbProperties);
			this.gcProvider.Controls.Add(this.tlType);
			this.gcProvider.Controls.Add(this.cbType);
			this.helpTopicProvider.SetHelpFile(this.gcProvider, "");
			this.helpTopicProvider.SetHelpTopic(this.gcProvider, "");
			this.gcProvider.Name = "gcProvider";
			// 
			// sbProperties
			// 
			resources.ApplyResources(this.sbProperties, "sbProperties");
			this.globalImageListManager.SetGlobalImages(this.sbProperties, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.sbProperties, "");
			this.helpTopicProvider.SetHelpTopic(this.sbProperties, "");
			this.sbProperties.Name = "sbProperties";
			this.sbProperties.Click += new System.EventHandler(this.sbProperties_Click);
			// 
			// tlType
			// 
			this.globalImageListManager.SetGlobalImages(this.tlType, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.tlType, "");
			this.helpTopicProvider.SetHelpTopic(this.tlType, "");
			resources.ApplyResources(this.tlType, "tlType");
			this.tlType.Name = "tlType";
			// 
			// cbType
			// 
			resources.ApplyResources(this.cbType, "cbType");
			this.helpTopicProvider.SetHelpFile(this.cbType, "");
			this.helpTopicProvider.SetHelpTopic(this.cbType, "");
			this.cbType.Name = "cbType";
			this.cbType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbType.Properties.Buttons"))))});
			this.cbType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbType.SelectedValueChanged += new System.EventHandler(this.cbType_SelectedValueChanged);
			// 
			// wpIntro
			// 
			this.wpIntro.Controls.Add(this.ceNoMoreWizard);
			resources.ApplyResources(this.wpIntro, "wpIntro");
			this.helpTopicProvider.SetHelpFile(this.wpIntro, "");
			this.helpTopicProvider.SetHelpTopic(this.wpIntro, "");
			this.wpIntro.Name = "wpIntro";
			this.wpIntro.PageStyle = Quest.Toad.Controls.Wizard.WizardPageStyle.Welcome;
			// 
			// ceNoMoreWizard
			// 
			this.helpTopicProvider.SetHelpFile(this.ceNoMoreWizard, "");
			this.helpTopicProvider.SetHelpTopic(this.ceNoMoreWizard, "");
			resources.ApplyResources(this.ceNoMoreWizard, "ceNoMoreWizard");
			this.ceNoMoreWizard.Name = "ceNoMoreWizard";
			this.ceNoMoreWizard.Properties.Appearance.BackColor = System.Drawing.Color.White;
			this.ceNoMoreWizard.Properties.Appearance.Options.UseBackColor = true;
			this.ceNoMoreWizard.Properties.Caption = resources.GetString("ceNoMoreWizard.Properties.Caption");
			this.ceNoMoreWizard.CheckedChanged += new System.EventHandler(this.ceNoMoreWizard_CheckedChanged);
			// 
			// wpRepository
			// 
			this.wpRepository.Controls.Add(this.labelDefaultMode);
			this.wpRepository.Controls.Add(this.ceDefaultMode);
			this.wpRepository.Controls.Add(this.groupControl1);
			resources.ApplyResources(this.wpRepository, "wpRepository");
			this.helpTopicProvider.SetHelpFile(this.wpRepository, "");
			this.helpTopicProvider.SetHelpTopic(this.wpRepository, "");
			this.wpRepository.Name = "wpRepository";
			this.wpRepository.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wpRepository_CloseFromNext);
			this.wpRepository.ShowFromNext += new System.EventHandler(this.wpRepository_ShowFromNext);
			// 
			// labelDefaultMode
			// 
			resources.ApplyResources(this.labelDefaultMode, "labelDefaultMode");
			this.globalImageListManager.SetGlobalImages(this.labelDefaultMode, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.labelDefaultMode, "");
			this.helpTopicProvider.SetHelpTopic(this.labelDefaultMode, "");
			this.labelDefaultMode.Name = "labelDefaultMode";
			// 
			// ceDefaultMode
			// 
			resources.ApplyResources(this.ceDefaultMode, "ceDefaultMode");
			this.helpTopicProvider.SetHelpFile(this.ceDefaultMode, "");
			this.helpTopicProvider.SetHelpTopic(this.ceDefaultMode, "");
			this.ceDefaultMode.Name = "ceDefaultMode";
			this.ceDefaultMode.Properties.Caption = resources.GetString("ceDefaultMode.Properties.Caption");
			this.ceDefaultMode.CheckedChanged += new System.EventHandler(this.ceDefaultMode_CheckedChanged);
			// 
			// groupControl1
			// 
			resources.ApplyResources(this.groupControl1, "groupControl1");
			this.groupControl1.Controls.Add(this.beFileNameChange);
			this.groupControl1.Controls.Add(this.beFileNameCreate);
			this.groupControl1.Controls.Add(this.tlExampleChange);
			this.groupControl1.Controls.Add(this.tlExampleCreate);
			this.groupControl1.Controls.Add(this.tlFolder);
			this.groupControl1.Controls.Add(this.tlFileNameChangeCaption);
			this.groupControl1.Controls.Add(this.beFolder);
			this.groupControl1.Controls.Add(this.tlFileNameCreateCaption);
			this.groupControl1.Controls.Add(this.tlWorkingFolder);
			this.groupControl1.Controls.Add(this.beWorkingFolder);
			this.helpTopicProvider.SetHelpFile(this.groupControl1, "");
			this.helpTopicProvider.SetHelpTopic(this.groupControl1, "");
			this.groupControl1.Name = "groupControl1";
			// 
			// beFileNameChange
			// 
			resources.ApplyResources(this.beFileNameChange, "beFileNameChange");
			this.helpTopicProvider.SetHelpFile(this.beFileNameChange, "");
			this.helpTopicProvider.SetHelpTopic(this.beFileNameChange, "");
			this.beFileNameChange.Name = "beFileNameChange";
			this.beFileNameChange.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("beFileNameChange.Properties.Buttons"))))});
			this.beFileNameChange.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beFileNameChange_ButtonClick);
			this.beFileNameChange.EditValueChanged += new System.EventHandler(this.beFileNameChange_EditValueChanged);
			// 
			// beFileNameCreate
			// 
			resources.ApplyResources(this.beFileNameCreate, "beFileNameCreate");
			this.helpTopicProvider.SetHelpFile(this.beFileNameCreate, "");
			this.helpTopicProvider.SetHelpTopic(this.beFileNameCreate, "");
			this.beFileNameCreate.Name = "beFileNameCreate";
			this.beFileNameCreate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("beFileNameCreate.Properties.Buttons"))))});
			this.beFileNameCreate.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beFileNameCreate_ButtonClick);
			this.beFileNameCreate.EditValueChanged += new System.EventHandler(this.beFileNameCreate_EditValueChanged);
			// 
			// tlExampleChange
			// 
			resources.ApplyResources(this.tlExampleChange, "tlExampleChange");
			this.globalImageListManager.SetGlobalImages(this.tlExampleChange, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.tlExampleChange, "");
			this.helpTopicProvider.SetHelpTopic(this.tlExampleChange, "");
			this.tlExampleChange.Name = "tlExampleChange";
			// 
			// tlExampleCreate
			// 
			resources.ApplyResources(this.tlExampleCreate, "tlExampleCreate");
			this.globalImageListManager.SetGlobalImages(this.tlExampleCreate, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.tlExampleCreate, "");
			this.helpTopicProvider.SetHelpTopic(this.tlExampleCreate, "");
			this.tlExampleCreate.Name = "tlExampleCreate";
			// 
			// tlFolder
			// 
			this.globalImageListManager.SetGlobalImages(this.tlFolder, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.tlFolder, "");
			this.helpTopicProvider.SetHelpTopic(this.tlFolder, "");
			resources.ApplyResources(this.tlFolder, "tlFolder");
			this.tlFolder.Name = "tlFolder";
			// 
			// tlFileNameChangeCaption
			// 
			resources.ApplyResources(this.tlFileNameChangeCaption, "tlFileNameChangeCaption");
			this.globalImageListManager.SetGlobalImages(this.tlFileNameChangeCaption, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.tlFileNameChangeCaption, "");
			this.helpTopicProvider.SetHelpTopic(this.tlFileNameChangeCaption, "");
			this.tlFileNameChangeCaption.Name = "tlFileNameChangeCaption";
			// 
			// beFolder
			// 
			resources.ApplyResources(this.beFolder, "beFolder");
			this.helpTopicProvider.SetHelpFile(this.beFolder, "");
			this.helpTopicProvider.SetHelpTopic(this.beFolder, "");
			this.beFolder.Name = "beFolder";
			this.beFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this.beFolder.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.beFolder.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beVCFolder_ButtonClick);
			// 
			// tlFileNameCreateCaption
			// 
			this.globalImageListManager.SetGlobalImages(this.tlFileNameCreateCaption, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.tlFileNameCreateCaption, "");
			this.helpTopicProvider.SetHelpTopic(this.tlFileNameCreateCaption, "");
			resources.ApplyResources(this.tlFileNameCreateCaption, "tlFileNameCreateCaption");
			this.tlFileNameCreateCaption.Name = "tlFileNameCreateCaption";
			// 
			// tlWorkingFolder
			// 
			this.globalImageListManager.SetGlobalImages(this.tlWorkingFolder, ((string[])(null)));
			this.helpTopicProvider.SetHelpFile(this.tlWorkingFolder, "");
			this.helpTopicProvider.SetHelpTopic(this.tlWorkingFolder, "");
			resources.ApplyResources(this.tlWorkingFolder, "tlWorkingFolder");
			this.tlWorkingFolder.Name = "tlWorkingFolder";
			// 
			// beWorkingFolder
			// 
			resources.ApplyResources(this.beWorkingFolder, "beWorkingFolder");
			this.helpTopicProvider.SetHelpFile(this.beWorkingFolder, "");
			this.helpTopicProvider.SetHelpTopic(this.beWorkingFolder, "");
			this.beWorkingFolder.Name = "beWorkingFolder";
			this.beWorkingFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this.beWorkingFolder.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.beWorkingFolder.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beWorkingFolder_ButtonClick);
			// 
			// wpAdvanced
			// 
			this.wpAdvanced.Controls.Add(this.objectLocationControl);
			resources.ApplyResources(this.wpAdvanced, "wpAdvanced");
			this.helpTopicProvider.SetHelpFile(this.wpAdvanced, "");
			this.helpTopicProvider.SetHelpTopic(this.wpAdvanced, "");
			this.wpAdvanced.Name = "wpAdvanced";
			this.wpAdvanced.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wpAdvanced_CloseFromNext);
			// 
			// objectLocationControl
			// 
			this.objectLocationControl.Appearance.BackColor = System.Drawing.SystemColors.Control;
			this.objectLocationControl.Appearance.BackColor2 = System.Drawing.Color.FromArgb(128, 64, 64);
			this.objectLocationControl.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(this.objectLocationControl, "objectLocationControl");
			this.helpTopicProvider.SetHelpFile(this.objectLocationControl, "");
			this.helpTopicProvider.SetHelpTopic(this.objectLocationControl, "");
			this.objectLocationControl.Name = "objectLocationControl";
			// 
			// wpObjects
			// 
			this.wpObjects.Controls.Add(this.objectVersionControl);
			this.wpObjects.Controls.Add(this.ceAddCurrentObjects);
			resources.ApplyResources(this.wpObjects, "wpObjects");
			this.helpTopicProvider.SetHelpFile(this.wpObjects, "");
			this.helpTopicProvider.SetHelpTopic(this.wpObjects, "");
			this.wpObjects.Name = "wpObjects";
			this.wpObjects.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wpObjects_CloseFromNext);
			this.wpObjects.CloseFromBack += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wpObjects_CloseFromBack);
			// 
			// objectVersionControl
			// 
			resources.ApplyResources(this.objectVersionControl, "objectVersionControl");
			this.helpTopicProvider.SetHelpFile(this.objectVersionControl, "");
			this.helpTopicProvider.SetHelpTopic(this.objectVersionControl, "");
			this.objectVersionControl.Name = "objectVersionControl";
			// 
			// ceAddCurrentObjects
			// 
			resources.ApplyResources(this.ceAddCurrentObjects, "ceAddCurrentObjects");
			this.helpTopicProvider.SetHelpFile(this.ceAddCurrentObjects, "");
			this.helpTopicProvider.SetHelpTopic(this.ceAddCurrentObjects, "");
			this.ceAddCurrentObjects.Name = "ceAddCurrentObjects";
			this.ceAddCurrentObjects.Properties.Caption = resources.GetString("ceAddCurrentObjects.Properties.Caption");
			// 
			// wpFinished
			// 
			resources.ApplyResources(this.wpFinished, "wpFinished");
			this.helpTopicProvider.SetHelpFile(this.wpFinished, "");
			this.helpTopicProvider.SetHelpTopic(this.wpFinished, "");
			this.wpFinished.Name = "wpFinished";
			this.wpFinished.PageStyle = Quest.Toad.Controls.Wizard.WizardPageStyle.Complete;
			this.wpFinished.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wpFinished_CloseFromNext);
			this.wpFinished.CloseFromBack += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wpFinished_CloseFromBack);
			// 
			// wizardSetup
			// 
			this.wizardSetup.Appearance.Options.UseImage = true;
			this.wizardSetup.Controls.Add(this.wpLevel);
			this.wizardSetup.Controls.Add(this.wpIntro);
			this.wizardSetup.Controls.Add(this.wpFinished);
			this.wizardSetup.Controls.Add(this.wpObjects);
			this.wizardSetup.Controls.Add(this.wpAdvanced);
			this.wizardSetup.Controls.Add(this.wpRepository);
			this.wizardSetup.Controls.Add(this.wpLogin);
			resources.ApplyResources(this.wizardSetup, "wizardSetup");
			this.helpTopicProvider.SetHelpFile(this.wizardSetup, "");
			this.helpTopicProvider.SetHelpTopic(this.wizardSetup, "");
			this.wizardSetup.Name = "wizardSetup";
			this.wizardSetup.Pages.AddRange(new Quest.Toad.Controls.Wizard.WizardPage[] {
				this.wpIntro,
				this.wpLevel,
				this.wpLogin,
				this.wpRepository,
				this.wpAdvanced,
				this.wpObjects,
				this.wpFinished});
			// 
			// SetupWizardForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.wizardSetup);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "SetupWizardForm";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuFormat)).EndInit();
			this.wpLevel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cbeDatabaseLevelDatabase.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbeServerLevelServer.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbeDatabaseLevelServer.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceServerLevel.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceDatabaseLevel.Properties)).EndInit();
			this.wpLogin.ResumeLayout(false);
			this.panelLogin.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gcLogin)).EndInit();
			this.gcLogin.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cbeServer.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tePassword.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teLogin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gcProvider)).EndInit();
			this.gcProvider.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cbType.Properties)).EndInit();
			this.wpIntro.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ceNoMoreWizard.Properties)).EndInit();
			this.wpRepository.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ceDefaultMode.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.beFileNameChange.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.beFileNameCreate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.beFolder.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.beWorkingFolder.Properties)).EndInit();
			this.wpAdvanced.ResumeLayout(false);
			this.wpObjects.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ceAddCurrentObjects.Properties)).EndInit();
			this.wizardSetup.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes the setup wizard
		/// </summary>
      public SetupWizardForm(Connection connection)
		{
			// Suspended before any control exists and kept suspended for the form's lifetime;
			// Dispose resumes them.
			RepositoryManager.SuspendNotifications();
			InitializeComponent();

			tePassword.Properties.PasswordChar = '●';

			// The generic setting is cloned when MapValidation.IsAnalystsApp() is true or no
			// connection is given; otherwise the setting for the connection's TRL type is cloned
			// and the connection is kept.
			if (Toad.Map.MapValidation.IsAnalystsApp())
				cloneSetting = RepositorySetting.GetSettingForGeneric(true).Clone();
			else if (connection == null)
				cloneSetting = RepositorySetting.GetSettingForGeneric(true).Clone();
			else
			{
				cloneSetting = RepositorySetting.GetSettingForTrl(connection.TypeTrl, true).Clone();
				this.connection = connection;
			}

			// Any later replacement of cloneSetting needs a new manager; wpLevel_CloseFromNext
			// does that swap.
			manager = new RepositoryManager(cloneSetting);

			// Stays -1 unless a listed provider matches both the clone's ProviderIdentifier and
			// its SubtypeId.
			int selectedIndex = -1;
			foreach (ProviderInfo info in RepositoryManager.GetProviderList(false))
			{
				int index = cbType.Properties.Items.Add(info);

				// String.Compare treats two null subtype ids as equal, so a provider without a
				// subtype matches a setting without one.
				if (info.Facility.Path.Equals(cloneSetting.ProviderSetting.ProviderIdentifier) && String.Compare(info.SubtypeId, cloneSetting.ProviderSetting.SubtypeId) == 0)
				{
					selectedIndex = index;
				}
			}

			// If the list from GetProviderList(false) lacks the configured provider, the combo is
			// refilled from GetProviderList(true) and searched again; if it is still absent,
			// SelectedIndex stays -1 and nothing is selected.
			if (selectedIndex == -1)
			{
				cbType.Properties.Items.Clear();
				foreach (ProviderInfo info in RepositoryManager.GetProviderList(true))
				{
					int index = cbType.Properties.Items.Add(info);

					if (info.Facility.Path.Equals(cloneSetting.ProviderSetting.ProviderIdentifier) && String.Compare(info.SubtypeId, cloneSetting.ProviderSetting.SubtypeId) == 0)
					{
						selectedIndex = index;
					}
				}
			}
			cbType.SelectedIndex = selectedIndex;
			// The direct call sets sbProperties, the login field states and the server list from
			// the selected provider; with a matching provider it takes the branch that keeps the
			// clone's folders.
			cbType_SelectedValueChanged(null, null);

			// PlatformInit, called next, may override this flag and the page enables.
			this.serverConfiguration = cloneSetting.ServerLevel;

			PlatformInit();

			if (!Toad.Map.MapValidation.IsAnalystsApp())
			{
				// For file control both radios stay unchecked, and the level, advanced and objects
				// pages are disabled a few lines below.
				if (!cloneSetting.FileControl)
				{
					if (this.serverConfiguration)
						ceServerLevel.Checked = true;
					else
						ceDatabaseLevel.Checked = true;
				}
				// Order matters: the default-mode handler rewrites wpAdvanced.Enabled after the
				// no-more-wizard handler has set it, and the next assignment overrides both for
				// file control.
				ceNoMoreWizard_CheckedChanged(null, null);
				ceDefaultMode_CheckedChanged(null, null);


				wpLevel.Enabled = wpAdvanced.Enabled = wpObjects.Enabled = !cloneSetting.FileControl;
			}

			// Called with null arguments to fill the connection lists for whichever radio is
			// checked and to set the radio enables.
			ceServerLevel_CheckedChanged(null, null);
			ceDatabaseLevel_CheckedChanged(null, null);

			// Runs the provider handler a second time, after the level handlers have filled the
			// connection lists.
			cbType_SelectedValueChanged(null, null);

			// A disabled level page means the level choice is skipped. Calling
			// wpLevel_CloseFromNext with a null sender bypasses its selection branch and only
			// applies visibility, page enables and captions for the current clone; the format
			// examples are not refreshed on this path.
			if (!wpLevel.Enabled)
			{
				wpLevel_CloseFromNext(null, null);
				return;
			}

			UpdateFormatExamples();
		}

		/// <summary>
		/// Adjusts the pages for two environments. When IsAnalystsApp() is true, the intro text
		/// changes, the level, objects and advanced pages are disabled and the configuration labels
		/// are hidden. When Configuration.DetectOnlyDB2Installed is set, the database-level
		/// controls are hidden and the server-level option is forced on and relabelled.
		/// </summary>
		private void PlatformInit()
		{
			if (Toad.Map.MapValidation.IsAnalystsApp())
			{
				wpIntro.Description = Global.GetString(typeof(SetupWizardForm), "Welcome to the Version Control Wizard.  This wizard will setup project and default working file locations for file version control.");
				wpLevel.Enabled = false;
				wpObjects.Enabled = false;
				wpAdvanced.Enabled = false;

				tlConfigurationLabel.Visible = tlSettingName.Visible = false;
			}
			else if (Quest.Toad.VersionControl.ConfigurationControl.Configuration.DetectOnlyDB2Installed)
			{
				// Checking ceServerLevel raises its handler if the state changes, which also fills
				// the server list.
				this.serverConfiguration = true;
				tlConfigDesc.Visible = false;
				cbeDatabaseLevelServer.Visible = false;
				cbeDatabaseLevelDatabase.Visible = false;
				ceDatabaseLevel.Visible = false;
				ceServerLevel.Checked = true;
				tlDBCaptionForDB.Visible = tlServerCaptionForDB.Visible = false;
				tlServerCaption.Text = Toad.Util.Global.GetString(typeof(SetupWizardForm), "Database &Alias:");
				ceServerLevel.Text = Toad.Util.Global.GetString(typeof(SetupWizardForm), "&Database level:");
				tlConfigurationLabel.Text = this.ceServerLevel.Text;
			}
		}
		#endregion

		/// <summary>
		/// Setting this does not rebuild the lists or the manager; handlers read the field the next
		/// time they run.
		/// </summary>
		public Connection Connection
		{
			get { return connection; }
			set { connection = value; }
		}

		#region Event Handling
		/// <summary>
		/// Writes straight to the shared VersionControlSettings instance rather than to
		/// cloneSetting. When checked, the login, repository, advanced and objects pages are
		/// disabled.
		/// </summary>
		private void ceNoMoreWizard_CheckedChanged(object sender, EventArgs e)
		{
			VersionControlSettings.Instance.UseWizard = !ceNoMoreWizard.Checked;
			wpAdvanced.Enabled = wpLogin.Enabled = wpObjects.Enabled = wpRepository.Enabled = !ceNoMoreWizard.Checked;
		}

		/// <summary>
		/// Default mode disables the advanced page; wpRepository_CloseFromNext and
		/// wpObjects_CloseFromBack also jump past it when this is checked.
		/// </summary>
		private void ceDefaultMode_CheckedChanged(object sender, EventArgs e)
		{
			wpAdvanced.Enabled = !ceDefaultMode.Checked;
		}

		/// <summary>
		/// Copies the login fields into the clone with the password encrypted. If the provider has
		/// properties and none are stored, it asks for them, then checks the login. This method
		/// only clears CanLogin, and wpLogin_ShowFromNext clears it as well, so the page can
		/// advance only if the manager's calls here set it.
		/// </summary>
		private void LoginToProvider()
		{
			try
			{
				cloneSetting.ProviderSetting.Username = teLogin.Text;
				cloneSetting.ProviderSetting.Password = Encryption.Encrypt(tePassword.Text);
				cloneSetting.ProviderSetting.Server = cbeServer.Text;

				if (manager.HasProperties && manager.Setting.ProviderSetting.CustomSettings == null)
					manager.SetupProperties(this, false);

				manager.CheckLogin();

				cloneSetting.Enabled = true;
			}
			catch (VersionControlException ex)
			{
				cloneSetting.Enabled = cloneSetting.ProviderSetting.CanLogin = false;
				NotificationManager.Exception(this, ex);
			}
		}

		/// <summary>
		/// Shows the folder and creates it on disk if it is missing; empty text skips creation, and
		/// CreateDirectory exceptions are not caught here. The manager is then pointed at the
		/// folder, and a project setting file found there is merged into the clone. A
		/// VersionControlException while reading it is ignored, leaving the project settings
		/// unchanged, and the object pages are refreshed last.
		/// </summary>
		private void UpdateWorkingFolderUI(string text)
		{
			beWorkingFolder.Text = text;

			if (!String.IsNullOrEmpty(text))
			{
				if (!Directory.Exists(text))
				{
					Directory.CreateDirectory(text);
				}
			}

			beWorkingFolder.Enabled = true;

			try
			{
				manager.Setting.ProviderSetting.WorkingDirectory = text;
				ProjectSetting settings = manager.GetProjectSettingFile();
				if (settings != null)
				{
					cloneSetting.UpdateProjectSettings(settings);
				}
			}
			catch (VersionControlException)
			{ }

			UpdateObjectControls();
		}

		/// <summary>
		/// Only shows the repository folder; it is stored back into the clone when
		/// wpRepository_CloseFromNext reads beFolder.
		/// </summary>
		private void UpdateVCFolderUI(string text)
		{
			beFolder.Text = text;
			UpdateObjectControls();
		}

		private void cbeServer_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			// Only the ellipsis button opens the provider's server picker; the other button kind is
			// ignored.
			if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis)
			{
				// The current fields go into the clone first so the provider's server picker
				// starts from them. After SelectServer, the clone's server, username and decrypted
				// password are read back; cancelling is silent and other provider errors are
				// reported.
				try
				{
					cloneSetting.ProviderSetting.Username = teLogin.Text;
					cloneSetting.ProviderSetting.Password = Encryption.Encrypt(tePassword.Text);
					cloneSetting.ProviderSetting.Server = cbeServer.Text;

					if (manager.HasProperties && cloneSetting.ProviderSetting.CustomSettings == null)
						VersionControlSettings.Instance.SetCustomObject(this, manager);

					manager.SelectServer();

					cbeServer.Text = cloneSetting.ProviderSetting.Server;
					teLogin.Text = cloneSetting.ProviderSetting.Username;
					tePassword.Text = Encryption.Decrypt(cloneSetting.ProviderSetting.Password);
				}
				catch (VersionControlCancelException)
				{ }
				catch (VersionControlException ex)
				{
					NotificationManager.Exception(this, ex);
				}
			}
		}

		private void beWorkingFolder_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			// A null or empty result leaves everything unchanged; otherwise the working folder is
			// applied and the repository box is re-read from the clone's RootFolder.
			string temp = manager.SelectWorkingFolder(beWorkingFolder.Text, cloneSetting.ProviderSetting.RootFolder);

			if (!String.IsNullOrEmpty(temp))
			{
				UpdateWorkingFolderUI(temp);
				beFolder.Text = cloneSetting.ProviderSetting.RootFolder;
			}
		}

		private void beVCFolder_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			string oldFolder = beFolder.Text;

			// A null result from SelectFolder leaves everything unchanged. Otherwise the manager
			// gets the on-screen working folder before UpdateFolderWorkingDirectory runs with the
			// chosen folder, and both boxes are refreshed from the manager's RootFolder and
			// WorkingDirectory afterwards.
			string temp = manager.SelectFolder(oldFolder, true, manager.DetermineContext(null));

			if (temp != null)
			{
				manager.Setting.ProviderSetting.WorkingDirectory = beWorkingFolder.Text;
				manager.UpdateFolderWorkingDirectory(temp);
				beFolder.Text = manager.Setting.ProviderSetting.RootFolder;
				if (!String.IsNullOrEmpty(manager.Setting.ProviderSetting.WorkingDirectory))
				{
					UpdateWorkingFolderUI(manager.Setting.ProviderSetting.WorkingDirectory);
				}
			}
		}

		/// <summary>
		/// Runs only with a connection. The two format boxes' EditValueChanged handlers are
		/// detached while their text is set, because beFileNameCreate_EditValueChanged writes the
		/// box into the clone and calls this method again; finally reattaches them even if
		/// formatting throws. Both boxes show the FileFormatCreate format applied with no object,
		/// and both example labels show it applied to a sample table TRL.
		/// </summary>
		private void UpdateFormatExamples()
		{
			if (connection != null)
			{
				beFileNameChange.EditValueChanged -= beFileNameChange_EditValueChanged;
				beFileNameCreate.EditValueChanged -= beFileNameCreate_EditValueChanged;

				try
				{
					BaseTrl defaultTrl = null;

					// The sample object path is chosen by provider type string; the middle branch
					// builds its TRL without passing the connection.
					if (connection.Provider.Type == "SqlServer")
						defaultTrl = new BaseTrl(connection.TypeTrl.Parser.BaseTrl + "/TABLE/AdventureWorks/Address//Person", connection);
					else if (connection.Provider.Type == "Sybase")
						defaultTrl = new BaseTrl(connection.TypeTrl.Parser.BaseTrl + "/TABLE/pubs2/authors/dbo/");
					else
						defaultTrl = new BaseTrl(connection.TypeTrl.Parser.BaseTrl + "/TABLE/MOVIE_SCHEMA/TITLE_TABLE/", connection);

					beFileNameChange.Text = beFileNameCreate.Text = connection.GetVCFileName(null, cloneSetting.ProjectSetting.FileFormatCreate, false);

					tlExampleChange.Text = tlExampleCreate.Text = connection.GetVCFileName(defaultTrl, cloneSetting.ProjectSetting.FileFormatCreate, false);
				}
				finally
				{
					beFileNameCreate.EditValueChanged += beFileNameCreate_EditValueChanged;
					beFileNameChange.EditValueChanged += beFileNameChange_EditValueChanged;
				}
			}
		}

		private void teLogin_EditValueChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Refills the login fields and folder boxes from the clone each time the page is entered
		/// forward. The working folder comes from the clone when set; otherwise it is the manager's
		/// default when a repository folder exists, and with neither the box keeps its text.
		/// Showing a folder here creates it on disk if it is missing.
		/// </summary>
		private void wpLogin_ShowFromNext(object sender, EventArgs e)
		{
			teLogin.Text = cloneSetting.ProviderSetting.Username;
			tePassword.Text = Encryption.Decrypt(cloneSetting.ProviderSetting.Password);
			cbeServer.Text = cloneSetting.ProviderSetting.Server;
			UpdateVCFolderUI(cloneSetting.ProviderSetting.RootFolder);

			if (!String.IsNullOrEmpty(cloneSetting.ProviderSetting.WorkingDirectory))
			{
				UpdateWorkingFolderUI(cloneSetting.ProviderSetting.WorkingDirectory);
			}
			else if (cloneSetting.ProviderSetting.RootFolder != null)
			{
				UpdateWorkingFolderUI(ProjectSetting.GetDefaultWorkingFolder(manager));
			}

			// Cleared on every entry so that wpLogin_CloseFromNext advances only after a fresh
			// login check.
			cloneSetting.ProviderSetting.CanLogin = false;
		}

		/// <summary>
		/// After a successful login, when a repository folder is set but no working directory is,
		/// looks for a project setting file. If one is found the clone's project settings are
		/// updated; otherwise a repository folder that does not exist is cleared, and errors in
		/// this lookup are ignored.
		/// </summary>
		private void wpLogin_CloseFromNext(object sender, PageEventArgs e)
		{
			try
			{
				LoginToProvider();
				if (cloneSetting.ProviderSetting.CanLogin && cloneSetting.ProviderSetting.RootFolder != null && String.IsNullOrEmpty(cloneSetting.ProviderSetting.WorkingDirectory))
				{
					try
					{
						ProjectSetting settings = manager.GetProjectSettingFile();
						if (settings != null)
						{
							cloneSetting.ProjectSetting.Update(settings);
						}
						else if (cloneSetting.ProviderSetting.RootFolder != null && !manager.FolderExists(cloneSetting.ProviderSetting.RootFolder))
						{//the folder does not exist, so set it to null
							cloneSetting.ProviderSetting.RootFolder = null;
						}
					}
					catch (VersionControlException) { }
				}
			}
			catch (VersionControlException ex)
			{
				NotificationManager.Exception(this, ex);
				e.Page = wpLogin;
			}
			// Catches the failure LoginToProvider already reported, since that method swallows its
			// exception and only clears CanLogin; e.Page keeps the wizard on the login page.
			if (!cloneSetting.ProviderSetting.CanLogin)
			{
				e.Page = wpLogin;
			}
		}

		/// <summary>
		/// With a mirrored working folder, the working directory is always recomputed from the
		/// repository folder. Otherwise an existing working directory is kept, and an empty one is
		/// derived from a non-empty repository folder; in both branches the working-folder box is
		/// enabled.
		/// </summary>
		private void wpRepository_ShowFromNext(object sender, EventArgs e)
		{
			if (cloneSetting != null)
			{
				UpdateVCFolderUI(cloneSetting.ProviderSetting.RootFolder);

				if (manager.WorkingFolderIsMirror())
				{
					cloneSetting.ProviderSetting.WorkingDirectory = manager.GetWorkingFolder(cloneSetting.ProviderSetting.RootFolder);
					UpdateWorkingFolderUI(cloneSetting.ProviderSetting.WorkingDirectory);
					beWorkingFolder.Enabled = true;
				}
				else
				{//the folders are different and both should be enabled
					beWorkingFolder.Enabled = true;
					if (!String.IsNullOrEmpty(cloneSetting.ProviderSetting.WorkingDirectory))
					{
						UpdateWorkingFolderUI(cloneSetting.ProviderSetting.WorkingDirectory);
					}
					else
					{
						if (!String.IsNullOrEmpty(cloneSetting.ProviderSetting.RootFolder))
						{
							cloneSetting.ProviderSetting.WorkingDirectory = manager.GetWorkingFolder(cloneSetting.ProviderSetting.RootFolder);
						}

						if (!String.IsNullOrEmpty(cloneSetting.ProviderSetting.WorkingDirectory))
						{
							UpdateWorkingFolderUI(cloneSetting.ProviderSetting.WorkingDirectory);
						}
						// Only when no working folder came from the repository folder does the
						// default working folder go in the box.
						else if (cloneSetting.ProviderSetting.RootFolder != null)
						{
							UpdateWorkingFolderUI(ProjectSetting.GetDefaultWorkingFolder(manager));
						}
					}
				}

				UpdateFormatExamples();
			}
		}

		/// <summary>
		/// Copies both folder boxes into the clone. An empty working directory returns at once with
		/// no redirect, which also skips the format and routing checks below. Otherwise the manager
		/// validates the directory: VersionControlIgnoredException keeps the page silently, and any
		/// other VersionControlException shows its message and keeps the page.
		/// </summary>
		private void wpRepository_CloseFromNext(object sender, PageEventArgs e)
		{
			try
			{
				cloneSetting.ProviderSetting.WorkingDirectory = beWorkingFolder.Text;
				cloneSetting.ProviderSetting.RootFolder = beFolder.Text;

				if (String.IsNullOrEmpty(cloneSetting.ProviderSetting.WorkingDirectory))
				{
					return;
				}
				else
				{
					manager.ValidateWorkingDirectory();
				}
			}
			catch (VersionControlIgnoredException)
			{
				e.Page = wpRepository;
				return;
			}
			catch (VersionControlException ex)
			{
				ConfirmationForm.Show(Global.GetString(typeof(SetupWizardForm), "Please specify a valid folder and working directory location"), new ConfExtra(ex.Message));
				e.Page = wpRepository;
				return;
			}

			// Settings without file control need a create-format string; an empty one keeps the
			// wizard on this page.
			if (!cloneSetting.FileControl && String.IsNullOrEmpty(cloneSetting.ProjectSetting.FileFormatCreate))
			{
				ConfirmationForm.Show(Global.GetString(typeof(SetupWizardForm), "Please specify a file name format string"));
				e.Page = this.wpRepository;
				return;
			}

			// Reached only after validation passed; the connection's VC types are updated and the
			// object pages get the current clone and manager.
			if (connection != null)
			{
				RepositorySetting.UpdateVCTypes(cloneSetting, connection);
			}
			UpdateObjectControls();

			// Routing: file control jumps to wpFinished, and default mode jumps to wpObjects,
			// skipping wpAdvanced; otherwise the wizard proceeds to wpAdvanced in page order.
			if (cloneSetting.FileControl)
			{
				e.Page = wpFinished;
				return;
			}

			if (ceDefaultMode.Checked)
			{
				e.Page = wpObjects;
			}
		}

		/// <summary>
		/// Hands the current clone, manager and connection to the two object pages.
		/// wpLevel_CloseFromNext replaces the clone and manager without calling this; the login
		/// page's show handler reaches it through UpdateVCFolderUI.
		/// </summary>
		private void UpdateObjectControls()
		{
			objectVersionControl.SetRepositorySetting(cloneSetting, connection);
			objectLocationControl.SetRepositoryManager(manager, connection);
		}

		/// <summary>
		/// Commits the location control's pending edits only when leaving the advanced page
		/// forward; going back does not commit them.
		/// </summary>
		private void wpAdvanced_CloseFromNext(object sender, PageEventArgs e)
		{
			objectLocationControl.AcceptChanges();
		}

		private void wpObjects_CloseFromNext(object sender, PageEventArgs e)
		{ }

		/// <summary>
		/// Builds the placeholder menu on first use, then shows it at the mouse; both format boxes
		/// share this menu and its item handler.
		/// </summary>
		private void beFileNameCreate_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			BuildPopupMenu();

			popupMenuFormat.ShowPopup(Control.MousePosition);
		}

		/// <summary>
		/// Set after the first build even when there is no connection and the menu is empty, so the
		/// menu is never rebuilt for this form.
		/// </summary>
		bool popupMenuBuilt = false;
		private void beFileNameChange_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			BuildPopupMenu();

			popupMenuFormat.ShowPopup(Control.MousePosition);
		}

		/// <summary>
		/// For each item element in the connection's file-format XML that has both display and id
		/// attributes, adds a menu entry whose caption is the display value in braces; for example,
		/// display Name gives {Name}. The Tag keeps the bare display value for bbi_ItemClick, and
		/// the id value itself is not used.
		/// </summary>
		private void BuildPopupMenu()
		{
			if (popupMenuBuilt)
				return;

			if (connection != null)
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, external resources referenced by the XML are not fetched while
				// it is loaded.
				doc.XmlResolver = null;
				doc.InnerXml = connection.GetVCFileFormatXml();
				XmlNodeList nodes = doc.SelectNodes("//item");
				foreach (XmlNode node in nodes)
				{
					XmlNode display = node.Attributes.GetNamedItem("display");
					XmlNode name = node.Attributes.GetNamedItem("id");

					if (display != null && name != null)
					{
						DevExpress.XtraBars.BarButtonItem item = new DevExpress.XtraBars.BarButtonItem(barManager1, "{" + display.Value + "}");
						item.Tag = display.Value;

						item.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_ItemClick);
						this.popupMenuFormat.AddItem(item);
					}
				}
			}
			popupMenuBuilt = true;
		}

		/// <summary>
		/// Appends the clicked placeholder in braces to both the create and change formats, then
		/// refreshes; for example, Tag Name turns a create format X into X{Name}.
		/// </summary>
		private void bbi_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			var name = e.Item.Tag as string;
			if (!String.IsNullOrEmpty(name))
			{
				cloneSetting.ProjectSetting.FileFormatCreate += "{" + name + "}";
			}
			if (!String.IsNullOrEmpty(name))
			{
				cloneSetting.ProjectSetting.FileFormatChange += "{" + name + "}";
			}

			UpdateFormatExamples();
		}

		/// <summary>
		/// Copies the create box into both the create and change formats; EditValue as string
		/// yields null for a non-string value. The refresh that follows rewrites the boxes with the
		/// handlers detached, so it does not recurse.
		/// </summary>
		private void beFileNameCreate_EditValueChanged(object sender, EventArgs e)
		{
			if (cloneSetting != null)
			{
				cloneSetting.ProjectSetting.FileFormatCreate = beFileNameCreate.EditValue as string;
				cloneSetting.ProjectSetting.FileFormatChange = beFileNameCreate.EditValue as string;
			}

			UpdateFormatExamples();
		}

		/// <summary>
		/// Only refreshes; the box's text is not stored, and the refresh overwrites it with the
		/// create format.
		/// </summary>
		private void beFileNameChange_EditValueChanged(object sender, EventArgs e)
		{
			UpdateFormatExamples();
		}

		/// <summary>
		/// Checks the working directory, enables the clone and saves it, reading the stored setting
		/// for the same connection and database first. doSaveOnly is true only when a stored
		/// setting exists whose provider and project parts both equal the clone. In that case, or
		/// with file control on or the add-objects box unchecked, the background add of current
		/// objects is skipped; otherwise the pre-save settings are passed to it.
		/// </summary>
		private void wpFinished_CloseFromNext(object sender, PageEventArgs e)
		{
			manager.CheckWorkingDirectory();

			cloneSetting.Enabled = true;
			RepositorySetting oldSettings = RepositorySetting.GetSetting(cloneSetting.ConnectionId, cloneSetting.DatabaseId);
			bool doSaveOnly = oldSettings != null && oldSettings.ProviderSetting.Equals(cloneSetting.ProviderSetting) && oldSettings.ProjectSetting.Equals(cloneSetting.ProjectSetting);

			manager.SaveSettingFile(connection, false, false);
			RepositoryManager.Update();

			if (!doSaveOnly && ceAddCurrentObjects.Checked && !cloneSetting.FileControl)
			{
				AddToVersionControl addControl = new AddToVersionControl();

				addControl.UpdateControlledObjectsBackground(connection, oldSettings);
			}
		}

		/// <summary>
		/// For file control, wpRepository_CloseFromNext jumps straight to this page, so Back
		/// mirrors that by returning to wpRepository.
		/// </summary>
		private void wpFinished_CloseFromBack(object sender, PageEventArgs e)
		{
			if (cloneSetting.FileControl)
			{
				e.Page = this.wpRepository;
			}
		}

		/// <summary>
		/// Mirrors the forward skip of wpAdvanced in default mode.
		/// </summary>
		private void wpObjects_CloseFromBack(object sender, PageEventArgs e)
		{
			if (ceDefaultMode.Checked)
			{
				e.Page = this.wpRepository;
			}
		}
		#endregion

		/// <summary>
		/// When the chosen provider or subtype differs from the clone's, the clone is switched
		/// over. The login fields are saved, custom settings are cleared and recreated through
		/// SetCustomObject with this form as owner, and both folders are reset to null. With the
		/// same provider, missing custom settings are created with no owner. Either way the login
		/// field states and the server list are refreshed.
		/// </summary>
		private void cbType_SelectedValueChanged(object sender, EventArgs e)
		{
			try
			{
				ProviderInfo info = cbType.SelectedItem as ProviderInfo;
				if (info != null && info.Facility != null)
				{
					if (!info.Facility.Path.Equals(cloneSetting.ProviderSetting.ProviderIdentifier) || info.SubtypeId != cloneSetting.ProviderSetting.SubtypeId)
					{
						cloneSetting.ProviderSetting.ProviderIdentifier = info.Facility.Path;
						cloneSetting.ProviderSetting.SubtypeId = info.SubtypeId;
						cloneSetting.ProviderSetting.Username = teLogin.Text;
						cloneSetting.ProviderSetting.Password = Encryption.Encrypt(tePassword.Text);
						cloneSetting.ProviderSetting.Server = cbeServer.Text;

						cloneSetting.ProviderSetting.CustomSettings = null;
						VersionControlSettings.Instance.SetCustomObject(this, manager);
						sbProperties.Enabled = manager.HasProperties;
						cloneSetting.ProviderSetting.RootFolder = null;
						cloneSetting.ProviderSetting.WorkingDirectory = null;
					}
					else
					{
						sbProperties.Enabled = manager.HasProperties;

						if (cloneSetting.ProviderSetting.CustomSettings == null)
							VersionControlSettings.Instance.SetCustomObject(null, manager);
					}

					UpdateDisplay(manager.GetDisplayXML());

					UpdateServerList();
				}
			}
			catch (FileLoadException ex)
			{
				NotificationManager.Exception(this, new InformationException(SystemIcons.Information, Global.GetString(typeof(SetupWizardForm), "Unable to load files required for this provider.  Please make sure the client program required by the provider is installed."), ex));
				// Clearing the selection re-enters this handler with no item, which does nothing.
				// File load failures share one message, an InformationException is shown as is,
				// and any other exception gets a general message.
				cbType.SelectedIndex = -1;
			}
			catch (FileNotFoundException ex)
			{
				NotificationManager.Exception(this, new InformationException(SystemIcons.Information, Global.GetString(typeof(SetupWizardForm), "Unable to load files required for this provider.  Please make sure the client program required by the provider is installed."), ex));
				cbType.SelectedIndex = -1;
			}
			catch (InformationException ex)
			{
				NotificationManager.Exception(this, ex);
				cbType.SelectedIndex = -1;
			}
			catch (Exception ex)
			{
				NotificationManager.Exception(this, new InformationException(SystemIcons.Information, Global.GetString(typeof(SetupWizardForm), "Error when initializing this provider.  Please make sure the client program required by the provider is installed."), ex));
				cbType.SelectedIndex = -1;
			}
		}

		/// <summary>
		/// A username or password element whose enabled attribute equals false disables that field;
		/// otherwise the field is enabled. Non-empty username text replaces the login text, for
		/// example &lt;username enabled="False"&gt;x&lt;/username&gt; disables the field and shows
		/// x; password text is never copied. A null document enables both fields.
		/// </summary>
		private void UpdateDisplay(XmlDocument doc)
		{
			if (doc != null)
			{
				XmlNode node = doc.SelectSingleNode("//username");
				XmlNode attribute = node != null ? node.Attributes.GetNamedItem("enabled") : null;
				// false.ToString() is "False", and the comparison ignores case, so false and FALSE
				// match too.
				if (attribute != null && attribute.Value != null && string.Equals(attribute.Value, false.ToString(), StringComparison.InvariantCultureIgnoreCase))
					teLogin.Enabled = false;
				else
					teLogin.Enabled = true;

				if (node != null && !String.IsNullOrEmpty(node.InnerText))
					teLogin.Text = node.InnerText;

				node = doc.SelectSingleNode("//password");
				attribute = node != null ? node.Attributes.GetNamedItem("enabled") : null;
				if (attribute != null && attribute.Value != null && string.Equals(attribute.Value, false.ToString(), StringComparison.InvariantCultureIgnoreCase))
					tePassword.Enabled = false;
				else
					tePassword.Enabled = true;
			}
			else
			{
				tePassword.Enabled = teLogin.Enabled = true;
			}
		}

		/// <summary>
		/// Saves the login fields into the clone, then opens the selected provider's property setup
		/// directly on the clone's provider setting rather than through the manager.
		/// </summary>
		private void sbProperties_Click(object sender, EventArgs e)
		{
			if (cbType.SelectedItem != null)
			{
				cloneSetting.ProviderSetting.Username = teLogin.Text;
				cloneSetting.ProviderSetting.Password = Encryption.Encrypt(tePassword.Text);
				cloneSetting.ProviderSetting.Server = cbeServer.Text;

				IVersionControlProvider temp = (cbType.SelectedItem as ProviderInfo).Facility.Instance as IVersionControlProvider;
				temp.SetupProperties(this, cloneSetting.ProviderSetting, true);
			}
		}

		/// <summary>
		/// The first of cbeServer's two designer buttons is removed when the manager has no default
		/// servers, and the clone's server is shown as free text. When servers exist, a Down button
		/// is reinserted at index 0 if missing, the list is filled, and either the clone's server
		/// or the first entry is selected. The Count checks keep repeated calls from removing or
		/// adding that button twice.
		/// </summary>
		private void UpdateServerList()
		{
			cbeServer.Properties.Items.Clear();

			if (cloneSetting != null)
			{
				List<string> servers = this.manager.GetDefaultServerList();
				if (servers == null || servers.Count == 0)
				{
					if (cbeServer.Properties.Buttons.Count == 2)
						cbeServer.Properties.Buttons.RemoveAt(0);
					cbeServer.Text = cloneSetting.ProviderSetting.Server;
				}
				else
				{
					if (cbeServer.Properties.Buttons.Count == 1)
						cbeServer.Properties.Buttons.Insert(0, new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Down));

					foreach (string server in servers)
						cbeServer.Properties.Items.Add(server);

					if (cloneSetting != null && !String.IsNullOrEmpty(cloneSetting.ProviderSetting.Server))
						cbeServer.SelectedText = cloneSetting.ProviderSetting.Server;
					else
						cbeServer.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Lists only connected entries of Global.Connections, iterated through IterIsolate, and
		/// remembers where the current global connection landed. With no selection, selecting it
		/// raises cbeDatabaseLevelServer_SelectedIndexChanged, which fills the database list; if a
		/// selection survives, the list is filled directly. If the current connection is not
		/// listed, the index stays -1.
		/// </summary>
		private void PopulateDatabaseServerList()
		{
			cbeDatabaseLevelServer.Properties.Items.Clear();

			int selectIndex = -1;
			foreach (Connection info in new IterIsolate(Global.Connections))
			{
				if (info.Connected)
				{
					int index = cbeDatabaseLevelServer.Properties.Items.Add(info);
					if (info == Global.CurrentConnection)
					{
						selectIndex = index;
					}
				}
			}

			if (cbeDatabaseLevelServer.SelectedIndex == -1)
				cbeDatabaseLevelServer.SelectedIndex = selectIndex;
			else
				PopulateDatabaseList();
		}

		/// <summary>
		/// Applies the captions for the form's connection field, then fills the database combo with
		/// the selected connection's schema TRLs. The entry named like its connection's LastSchema
		/// is preselected only when nothing is selected yet; with no connection selected, the
		/// selection is cleared.
		/// </summary>
		private void PopulateDatabaseList()
		{
			Connection conn = cbeDatabaseLevelServer.SelectedItem as Connection;
			UpdateForDB2Connection();

			cbeDatabaseLevelDatabase.Properties.Items.Clear();

			if (conn != null)
			{
				int selectIndex = -1;
				foreach (ITrl info in conn.SchemaTrl.GetTrls())
				{
					TrlHolder holder = new TrlNameHolder(info);
					int index = cbeDatabaseLevelDatabase.Properties.Items.Add(holder);

					if (info.Name == info.Connection.LastSchema)
					{
						selectIndex = index;
					}
				}

				if (cbeDatabaseLevelDatabase.SelectedIndex == -1)
					cbeDatabaseLevelDatabase.SelectedIndex = selectIndex;
			}
			else
			{
				cbeDatabaseLevelDatabase.SelectedItem = null;
			}
		}

		/// <summary>
		/// Same fill as the database-level server list, without the dependent database list.
		/// </summary>
		private void PopulateServerList()
		{
			cbeServerLevelServer.Properties.Items.Clear();

			int selectIndex = -1;
			foreach (Connection info in new IterIsolate(Global.Connections))
			{
				if (info.Connected)
				{
					int index = cbeServerLevelServer.Properties.Items.Add(info);
					if (info == Global.CurrentConnection)
					{
						selectIndex = index;
					}
				}
			}

			if (cbeServerLevelServer.SelectedIndex == -1)
				cbeServerLevelServer.SelectedIndex = selectIndex;
		}

		/// <summary>
		/// The flag is flipped before a radio is checked, but the explicit handler calls below set
		/// it back from whichever radio is checked. For example, true leads to false, then
		/// ceServerLevel is checked, then ceServerLevel_CheckedChanged sets it true again. Those
		/// calls also fill the lists when checking raised no event.
		/// </summary>
		private void wpLevel_ShowFromNext(object sender, EventArgs e)
		{
			if (serverConfiguration)
			{
				serverConfiguration = false;
				ceServerLevel.Checked = true;
			}
			else
			{
				serverConfiguration = true;
				ceDatabaseLevel.Checked = true;
			}

			ceServerLevel_CheckedChanged(null, null);
			ceDatabaseLevel_CheckedChanged(null, null);
		}

		/// <summary>
		/// A different connection on the database-level side refills the database list and
		/// reapplies the captions for the form's connection.
		/// </summary>
		private void cbeDatabaseLevelServer_SelectedIndexChanged(object sender, EventArgs e)
		{
			PopulateDatabaseList();
			UpdateForDB2Connection();
		}

		/// <summary>
		/// A null sender marks the constructor's direct call and skips reading the level choice.
		/// Otherwise the database-level choice loads the setting for the selected schema TRL, and
		/// the server-level choice loads the server setting for the form's connection. The clone is
		/// replaced only when the connection or database id differs, so edits to the same setting
		/// survive going back and forth; with neither choice made, e.Page keeps the wizard here.
		/// </summary>
		private void wpLevel_CloseFromNext(object sender, PageEventArgs e)
		{
			if (sender != null)
			{
				if (ceDatabaseLevel.Checked && cbeDatabaseLevelDatabase.SelectedItem != null)
				{
					ITrl trl = ((TrlHolder)cbeDatabaseLevelDatabase.SelectedItem).Trl;
					RepositorySetting temp = RepositorySetting.GetSettingForSpecific(RepositorySetting.GetId(trl), trl.Name, trl);
					if (cloneSetting == null || temp.ConnectionId != cloneSetting.ConnectionId || temp.DatabaseId != cloneSetting.DatabaseId)
						cloneSetting = temp.Clone();
				}
				else if (cbeServerLevelServer.SelectedItem != null)
				{
					RepositorySetting temp = RepositorySetting.GetSettingForServer(connection, true);
					if (cloneSetting == null || temp.ConnectionId != cloneSetting.ConnectionId || temp.DatabaseId != cloneSetting.DatabaseId)
						cloneSetting = temp.Clone();
				}
				else
				{
					e.Page = wpLevel;
				}
			}

			// The format controls and default-mode option are hidden for file control.
			tlFileNameChangeCaption.Visible = beFileNameChange.Visible = tlExampleChange.Visible = tlFileNameCreateCaption.Visible =
				beFileNameCreate.Visible = tlExampleCreate.Visible = ceDefaultMode.Visible = labelDefaultMode.Visible = !cloneSetting.FileControl;
			// Overrides any earlier enables of these two pages; both need a connection.
			wpAdvanced.Enabled = wpObjects.Enabled = connection != null;

			if (cloneSetting != null)
			{
				if (manager != null)
				{
					// Reference comparison: a replaced clone always gets a fresh manager, and the
					// old one is disposed first.
					if (manager.Setting != cloneSetting)
					{
						manager.Dispose();
						manager = new RepositoryManager(cloneSetting);
					}
				}
				else
					manager = new RepositoryManager(cloneSetting);

				// File control blanks both labels. The case checked by DetectOnlyDB2Installed or
				// the connection's provider type shows the database caption; otherwise the caption
				// follows the checked radio, with the clone formatted into {0}.
				if (cloneSetting.FileControl)
				{
					tlConfigurationLabel.Text = null;
					tlSettingName.Text = null;
				}
				else if (Quest.Toad.VersionControl.ConfigurationControl.Configuration.DetectOnlyDB2Installed || (connection != null && connection.Provider.Type == "DB2"))
				{
					tlSettingName.Text = Toad.Util.Global.GetString(typeof(SetupWizardForm), "Database: {0}", cloneSetting);
				}
				else
				{
					if (ceServerLevel.Checked)
						tlSettingName.Text = Toad.Util.Global.GetString(typeof(SetupWizardForm), "Server level: {0}", cloneSetting);
					else
						tlSettingName.Text = Toad.Util.Global.GetString(typeof(SetupWizardForm), "Database level: {0}", cloneSetting);
				}
			}
			else
			{
				if (manager != null)
				{
					manager.Dispose();
					manager = null;
				}
			}
		}

		/// <summary>
		/// Runs on both check and uncheck; only a check sets the flag and fills the server list.
		/// The radio is disabled without a connection, and the combo follows the radio's state.
		/// </summary>
		private void ceServerLevel_CheckedChanged(object sender, EventArgs e)
		{
			if (ceServerLevel.Checked)
			{
				serverConfiguration = true;
				PopulateServerList();
			}

			ceServerLevel.Enabled = connection != null;
			cbeServerLevelServer.Enabled = ceServerLevel.Checked;
		}

		/// <summary>
		/// Database-level counterpart of ceServerLevel_CheckedChanged; a check clears the flag and
		/// fills the connection and database lists.
		/// </summary>
		private void ceDatabaseLevel_CheckedChanged(object sender, EventArgs e)
		{
			if (ceDatabaseLevel.Checked)
			{
				serverConfiguration = false;
				PopulateDatabaseServerList();
			}
			ceDatabaseLevel.Enabled = connection != null;
			cbeDatabaseLevelDatabase.Enabled = cbeDatabaseLevelServer.Enabled = ceDatabaseLevel.Checked;
		}

		/// <summary>
		/// Keeps the clone's server in step with the combo text whenever the selected value
		/// changes.
		/// </summary>
		private void cbeServer_SelectedValueChanged(object sender, EventArgs e)
		{
			cloneSetting.ProviderSetting.Server = cbeServer.Text;
		}

		/// <summary>
		/// Outside IsAnalystsApp(), switches the level page between two layouts by the form
		/// connection's provider type. For the type tested here, the database-level controls are
		/// hidden, server level is forced and the option is relabelled. For any other type,
		/// including no connection, all controls are shown with the server captions.
		/// </summary>
		private void UpdateForDB2Connection()
		{
			if (!Toad.Map.MapValidation.IsAnalystsApp())
			{
				if (connection != null && connection.Provider.Type == "DB2")
				{
					this.serverConfiguration = true;
					tlConfigDesc.Visible = this.cbeDatabaseLevelServer.Visible = this.cbeDatabaseLevelDatabase.Visible = tlDBCaptionForDB.Visible = tlServerCaptionForDB.Visible = this.ceDatabaseLevel.Visible = false;
					ceServerLevel.Checked = true;

					tlServerCaption.Text = Toad.Util.Global.GetString(typeof(SetupWizardForm), "Database &Alias:");
					ceServerLevel.Text = Toad.Util.Global.GetString(typeof(SetupWizardForm), "&Database level");
					tlConfigurationLabel.Text = this.ceServerLevel.Text;
				}
				else
				{
					tlConfigDesc.Visible = this.cbeDatabaseLevelServer.Visible = this.cbeDatabaseLevelDatabase.Visible = tlDBCaptionForDB.Visible = tlServerCaptionForDB.Visible = this.ceDatabaseLevel.Visible = true;
					tlServerCaption.Text = Toad.Util.Global.GetString(typeof(SetupWizardForm), "S&erver:");
					ceServerLevel.Text = Toad.Util.Global.GetString(typeof(SetupWizardForm), "&Server level (recommended)");
					tlConfigurationLabel.Text = this.ceServerLevel.Text;
				}
			}
		}

		/// <summary>
		/// Replaces the form's connection field with the picked server; wpLevel_CloseFromNext, the
		/// format examples and the finish page all use it. A non-Connection item sets it to null.
		/// </summary>
		private void cbeServerLevelServer_SelectedIndexChanged(object sender, EventArgs e)
		{
			connection = this.cbeServerLevelServer.SelectedItem as Connection;
			UpdateForDB2Connection();
		}
	}
}
