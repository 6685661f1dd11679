using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraTab;
using Quest.Toad.Controls;
using Quest.Toad.Controls.Wizard;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.VersionControl.Common;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;
using System.Linq;
using System.IO.Compression;
using System.Xml.Serialization;
using Quest.Toad.Notification;
using Quest.Toad.Exceptions;
using System.Globalization;
using Quest.Toad.Map;
using PageEventArgs = Quest.Toad.Controls.Wizard.PageEventArgs;

namespace Quest.Toad.VersionControl.UI
{
	public sealed class SetupWizardForm : BaseDialogForm
	{
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (suspendedNotifications)
            {
                RepositoryManager.ResumeNotifications();
                suspendedNotifications = false;
            }

			if( disposing && components != null )
			{
				components.Dispose();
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
            this.wpRepository = new Quest.Toad.Controls.Wizard.WizardPage();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.tlFolder = new Quest.Toad.Controls.ToadLabel();
            this.beFolder = new DevExpress.XtraEditors.ButtonEdit();
            this.tlWorkingFolder = new Quest.Toad.Controls.ToadLabel();
            this.beWorkingFolder = new DevExpress.XtraEditors.ButtonEdit();
            this.wpFinished = new Quest.Toad.Controls.Wizard.WizardPage();
            this.wizardSetup = new Quest.Toad.Controls.Wizard.Wizard();
            this.topDescriptionPanelControl = new DevExpress.XtraEditors.PanelControl();
            this.serverLevelPanelControl = new DevExpress.XtraEditors.PanelControl();
            this.dbLevelPanelControl = new DevExpress.XtraEditors.PanelControl();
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
            this.wpRepository.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.beFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beWorkingFolder.Properties)).BeginInit();
            this.wizardSetup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topDescriptionPanelControl)).BeginInit();
            this.topDescriptionPanelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.serverLevelPanelControl)).BeginInit();
            this.serverLevelPanelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dbLevelPanelControl)).BeginInit();
            this.dbLevelPanelControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // globalImageListManager
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.globalImageListManager.SetGlobalImages(this.barManager1, null);
            this.barManager1.MaxItemId = 5;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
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
            this.wpLevel.Controls.Add(this.dbLevelPanelControl);
            this.wpLevel.Controls.Add(this.serverLevelPanelControl);
            this.wpLevel.Controls.Add(this.topDescriptionPanelControl);
            resources.ApplyResources(this.wpLevel, "wpLevel");
            this.helpTopicProvider.SetHelpFile(this.wpLevel, "");
            this.helpTopicProvider.SetHelpTopic(this.wpLevel, "");
            this.wpLevel.Name = "wpLevel";
            this.wpLevel.ShowFromNext += new System.EventHandler(this.wpLevel_ShowFromNext);
            this.wpLevel.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wpLevel_CloseFromNext);
            // 
            // tlConfigDesc
            // 
            resources.ApplyResources(this.tlConfigDesc, "tlConfigDesc");
            this.globalImageListManager.SetGlobalImages(this.tlConfigDesc, null);
            this.helpTopicProvider.SetHelpFile(this.tlConfigDesc, "");
            this.helpTopicProvider.SetHelpTopic(this.tlConfigDesc, "");
            this.tlConfigDesc.Name = "tlConfigDesc";
            // 
            // tlDBCaptionForDB
            // 
            this.globalImageListManager.SetGlobalImages(this.tlDBCaptionForDB, null);
            this.helpTopicProvider.SetHelpFile(this.tlDBCaptionForDB, "");
            this.helpTopicProvider.SetHelpTopic(this.tlDBCaptionForDB, "");
            resources.ApplyResources(this.tlDBCaptionForDB, "tlDBCaptionForDB");
            this.tlDBCaptionForDB.Name = "tlDBCaptionForDB";
            // 
            // tlServerCaptionForDB
            // 
            this.globalImageListManager.SetGlobalImages(this.tlServerCaptionForDB, null);
            this.helpTopicProvider.SetHelpFile(this.tlServerCaptionForDB, "");
            this.helpTopicProvider.SetHelpTopic(this.tlServerCaptionForDB, "");
            resources.ApplyResources(this.tlServerCaptionForDB, "tlServerCaptionForDB");
            this.tlServerCaptionForDB.Name = "tlServerCaptionForDB";
            // 
            // tlServerCaption
            // 
            this.globalImageListManager.SetGlobalImages(this.tlServerCaption, null);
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
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbeDatabaseLevelDatabase.Properties.Buttons")))),
            });
            this.cbeDatabaseLevelDatabase.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // cbeServerLevelServer
            // 
            resources.ApplyResources(this.cbeServerLevelServer, "cbeServerLevelServer");
            this.helpTopicProvider.SetHelpFile(this.cbeServerLevelServer, "");
            this.helpTopicProvider.SetHelpTopic(this.cbeServerLevelServer, "");
            this.cbeServerLevelServer.Name = "cbeServerLevelServer";
            this.cbeServerLevelServer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbeServerLevelServer.Properties.Buttons")))),
            });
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
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbeDatabaseLevelServer.Properties.Buttons")))),
            });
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
            this.wpLogin.ShowFromNext += new System.EventHandler(this.wpLogin_ShowFromNext);
            this.wpLogin.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wpLogin_CloseFromNext);
            // 
            // panelLogin
            // 
            this.panelLogin.Controls.Add(this.gcLogin);
            this.panelLogin.Controls.Add(this.gcProvider);
            resources.ApplyResources(this.panelLogin, "panelLogin");
            this.helpTopicProvider.SetHelpFile(this.panelLogin, "");
            this.helpTopicProvider.SetHelpTopic(this.panelLogin, "");
            this.panelLogin.Name = "panelLogin";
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
            this.cbeServer.LostFocus += new System.EventHandler(this.cbeServer_SelectedValueChanged);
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
            this.globalImageListManager.SetGlobalImages(this.tlDatabase, null);
            this.helpTopicProvider.SetHelpFile(this.tlDatabase, "");
            this.helpTopicProvider.SetHelpTopic(this.tlDatabase, "");
            resources.ApplyResources(this.tlDatabase, "tlDatabase");
            this.tlDatabase.Name = "tlDatabase";
            // 
            // tlPassword
            // 
            this.globalImageListManager.SetGlobalImages(this.tlPassword, null);
            this.helpTopicProvider.SetHelpFile(this.tlPassword, "");
            this.helpTopicProvider.SetHelpTopic(this.tlPassword, "");
            resources.ApplyResources(this.tlPassword, "tlPassword");
            this.tlPassword.Name = "tlPassword";
            // 
            // tlLogin
            // 
            this.globalImageListManager.SetGlobalImages(this.tlLogin, null);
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
            this.globalImageListManager.SetGlobalImages(this.sbProperties, null);
            this.helpTopicProvider.SetHelpFile(this.sbProperties, "");
            this.helpTopicProvider.SetHelpTopic(this.sbProperties, "");
            this.sbProperties.Name = "sbProperties";
            this.sbProperties.Click += new System.EventHandler(this.sbProperties_Click);
            // 
            // tlType
            // 
            this.globalImageListManager.SetGlobalImages(this.tlType, null);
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
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbType.Properties.Buttons")))),
            });
            this.cbType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbType.SelectedValueChanged += new System.EventHandler(this.cbType_SelectedValueChanged);
            // 
            // wpIntro
            // 
            resources.ApplyResources(this.wpIntro, "wpIntro");
            this.helpTopicProvider.SetHelpFile(this.wpIntro, "");
            this.helpTopicProvider.SetHelpTopic(this.wpIntro, "");
            this.wpIntro.Name = "wpIntro";
            this.wpIntro.PageStyle = Quest.Toad.Controls.Wizard.WizardPageStyle.Welcome;
            // 
            // wpRepository
            // 
            this.wpRepository.Controls.Add(this.groupControl1);
            resources.ApplyResources(this.wpRepository, "wpRepository");
            this.helpTopicProvider.SetHelpFile(this.wpRepository, "");
            this.helpTopicProvider.SetHelpTopic(this.wpRepository, "");
            this.wpRepository.Name = "wpRepository";
            this.wpRepository.ShowFromNext += new System.EventHandler(this.wpRepository_ShowFromNext);
            this.wpRepository.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wpRepository_CloseFromNext);
            // 
            // groupControl1
            // 
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Controls.Add(this.tlFolder);
            this.groupControl1.Controls.Add(this.beFolder);
            this.groupControl1.Controls.Add(this.tlWorkingFolder);
            this.groupControl1.Controls.Add(this.beWorkingFolder);
            this.helpTopicProvider.SetHelpFile(this.groupControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.groupControl1, "");
            this.groupControl1.Name = "groupControl1";
            // 
            // tlFolder
            // 
            this.globalImageListManager.SetGlobalImages(this.tlFolder, null);
            this.helpTopicProvider.SetHelpFile(this.tlFolder, "");
            this.helpTopicProvider.SetHelpTopic(this.tlFolder, "");
            resources.ApplyResources(this.tlFolder, "tlFolder");
            this.tlFolder.Name = "tlFolder";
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
            // tlWorkingFolder
            // 
            this.globalImageListManager.SetGlobalImages(this.tlWorkingFolder, null);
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
            // wpFinished
            // 
            resources.ApplyResources(this.wpFinished, "wpFinished");
            this.helpTopicProvider.SetHelpFile(this.wpFinished, "");
            this.helpTopicProvider.SetHelpTopic(this.wpFinished, "");
            this.wpFinished.Name = "wpFinished";
            this.wpFinished.PageStyle = Quest.Toad.Controls.Wizard.WizardPageStyle.Complete;
            this.wpFinished.CloseFromBack += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wpFinished_CloseFromBack);
            this.wpFinished.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wpFinished_CloseFromNext);
            // 
            // wizardSetup
            // 
            this.wizardSetup.Appearance.Options.UseImage = true;
            this.wizardSetup.Controls.Add(this.wpLevel);
            this.wizardSetup.Controls.Add(this.wpIntro);
            this.wizardSetup.Controls.Add(this.wpFinished);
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
            this.wpFinished});
            // 
            // topDescriptionPanelControl
            // 
            this.topDescriptionPanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.topDescriptionPanelControl.Controls.Add(this.tlConfigDesc);
            resources.ApplyResources(this.topDescriptionPanelControl, "topDescriptionPanelControl");
            this.helpTopicProvider.SetHelpFile(this.topDescriptionPanelControl, "");
            this.helpTopicProvider.SetHelpTopic(this.topDescriptionPanelControl, "");
            this.topDescriptionPanelControl.Name = "topDescriptionPanelControl";
            // 
            // serverLevelPanelControl
            // 
            this.serverLevelPanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.serverLevelPanelControl.Controls.Add(this.ceServerLevel);
            this.serverLevelPanelControl.Controls.Add(this.cbeServerLevelServer);
            this.serverLevelPanelControl.Controls.Add(this.tlServerCaption);
            resources.ApplyResources(this.serverLevelPanelControl, "serverLevelPanelControl");
            this.helpTopicProvider.SetHelpFile(this.serverLevelPanelControl, "");
            this.helpTopicProvider.SetHelpTopic(this.serverLevelPanelControl, "");
            this.serverLevelPanelControl.Name = "serverLevelPanelControl";
            // 
            // dbLevelPanelControl
            // 
            this.dbLevelPanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.dbLevelPanelControl.Controls.Add(this.ceDatabaseLevel);
            this.dbLevelPanelControl.Controls.Add(this.cbeDatabaseLevelServer);
            this.dbLevelPanelControl.Controls.Add(this.cbeDatabaseLevelDatabase);
            this.dbLevelPanelControl.Controls.Add(this.tlDBCaptionForDB);
            this.dbLevelPanelControl.Controls.Add(this.tlServerCaptionForDB);
            resources.ApplyResources(this.dbLevelPanelControl, "dbLevelPanelControl");
            this.helpTopicProvider.SetHelpFile(this.dbLevelPanelControl, "");
            this.helpTopicProvider.SetHelpTopic(this.dbLevelPanelControl, "");
            this.dbLevelPanelControl.Name = "dbLevelPanelControl";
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
            this.wpRepository.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.beFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beWorkingFolder.Properties)).EndInit();
            this.wizardSetup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.topDescriptionPanelControl)).EndInit();
            this.topDescriptionPanelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.serverLevelPanelControl)).EndInit();
            this.serverLevelPanelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dbLevelPanelControl)).EndInit();
            this.dbLevelPanelControl.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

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
        private DevExpress.XtraEditors.GroupControl gcLogin;
        private DevExpress.XtraEditors.ComboBoxEdit cbeServer;
        private DevExpress.XtraEditors.TextEdit tePassword;
        private DevExpress.XtraEditors.TextEdit teLogin;
        private Quest.Toad.Controls.ToadLabel tlDatabase;
        private Quest.Toad.Controls.ToadLabel tlPassword;
        private Quest.Toad.Controls.ToadLabel tlLogin;
        private DevExpress.XtraEditors.GroupControl gcProvider;
        private DevExpress.XtraEditors.SimpleButton sbProperties;
        private Quest.Toad.Controls.ToadLabel tlType;
        private DevExpress.XtraEditors.ComboBoxEdit cbType;
        private Quest.Toad.Controls.Wizard.WizardPage wpRepository;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private Quest.Toad.Controls.ToadLabel tlFolder;
        private DevExpress.XtraEditors.ButtonEdit beFolder;
        private Quest.Toad.Controls.ToadLabel tlWorkingFolder;
        private DevExpress.XtraEditors.ButtonEdit beWorkingFolder;
        private Quest.Toad.Controls.Wizard.WizardPage wpFinished;
        private Quest.Toad.Controls.Wizard.WizardPage wpIntro;
        private Quest.Toad.Controls.ToadLabel tlConfigDesc;
        private DevExpress.XtraEditors.PanelControl topDescriptionPanelControl;
        private DevExpress.XtraEditors.PanelControl serverLevelPanelControl;
        private DevExpress.XtraEditors.PanelControl dbLevelPanelControl;

        private readonly ITrl _callerTrl;

        private bool serverConfiguration = false;
        private bool suspendedNotifications = true;

        
        public SetupWizardForm(IConnection connection, ITrl callerTrl)
            : this(connection)
        {
            _callerTrl = callerTrl;
            if ((_callerTrl != null) && (!String.IsNullOrEmpty(_callerTrl.Parser.Schema)))
            {
                ceDatabaseLevel.Checked = true;
            }
        }

        public SetupWizardForm(IConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException ("connection");

            RepositoryManager.SuspendNotifications();

            InitializeComponent();


            tePassword.Properties.PasswordChar = '\u25CF';

            cloneSetting = RepositorySetting.GetSettingForTrl(connection.TypeTrl, true).Clone();
            this.connection = connection;
            manager = new RepositoryManager(cloneSetting);

            int selectedIndex = -1;
            int counter;

            foreach (ProviderInfo pi in RepositoryManager.GetProviderList(false))
            {
                counter = cbType.Properties.Items.Add(pi);
                if (pi.Facility.Path.Equals(cloneSetting.ProviderSetting.ProviderIdentifier) &&
                    pi.SubtypeId == cloneSetting.ProviderSetting.SubtypeId)
                {
                    selectedIndex = counter;
                }
            }
            if (selectedIndex == -1)
            {
                cbType.Properties.Items.Clear();
                foreach (ProviderInfo pi in RepositoryManager.GetProviderList(true))
                {
                    counter = cbType.Properties.Items.Add(pi);
                    if (pi.Facility.Path.Equals(cloneSetting.ProviderSetting.ProviderIdentifier) &&
                        pi.SubtypeId == cloneSetting.ProviderSetting.SubtypeId)
                    {
                        selectedIndex = counter;
                    }
                }
            }
            cbType.SelectedIndex = selectedIndex;
            cbType_SelectedValueChanged(null, null);

            serverConfiguration = cloneSetting.ServerLevel;

            PlatformInit();

            if (!MapValidation.IsAnalystsApp())
            {
                if (serverConfiguration)
                {
                    ceServerLevel.Checked = true;
                }
                else
                {
                    ceDatabaseLevel.Checked = true;
                }
            }
            ceServerLevel_CheckedChanged(null, null);
            ceDatabaseLevel_CheckedChanged(null, null);
            cbType_SelectedValueChanged(null, null);

            if (!wpLevel.Enabled)
            {
                wpLevel_CloseFromNext(null, null);
            }

            UpdateServerList();

            helpTopicProvider.SetHelpFile(this, "toad.chm");
            helpTopicProvider.SetHelpTopic(this, "1125");
        }

        private void PlatformInit()
        {
            if (MapValidation.IsAnalystsApp())
            {
                wpIntro.Description = Quest.Toad.Util.Global.GetString(typeof(SetupWizardForm), "Welcome to the Version Control Wizard.  This wizard will setup project and default working file locations for file version control.");
                wpLevel.Enabled = false;
            }
            else
            {
                if (connection != null)
                {
                    if (connection.Type == "SqlServer")
                    {
                        serverConfiguration = false;

                        serverLevelPanelControl.Visible = false;
                        ceDatabaseLevel.Checked = true;
                    }
                    else if (connection.Type.StartsWith("DB2"))
                    {
                        serverConfiguration = true;
                        dbLevelPanelControl.Visible = false;
                        ceServerLevel.Checked = true;

                        tlServerCaption.Text = Quest.Toad.Util.Global.GetString(typeof(SetupWizardForm), "Database &alias:");
                        ceServerLevel.Text = Quest.Toad.Util.Global.GetString(typeof(SetupWizardForm), "&Database level");
                    }
                }

                tlConfigDesc.Visible = serverLevelPanelControl.Visible && dbLevelPanelControl.Visible; 
            }
            
        }

		#region Properties

		public IConnection Connection
		{
			get { return connection; }
			set { connection = value; }
		}
		#endregion

		#region private fields

		private IConnection connection;
		private RepositorySetting cloneSetting;
		private RepositoryManager manager;

		#endregion

		#region private methods

		private void LoginToProvider()
		{
			try
			{
				cloneSetting.ProviderSetting.Username = teLogin.Text;
				cloneSetting.ProviderSetting.Password = Encryption.Encrypt(tePassword.Text);
				cloneSetting.ProviderSetting.Server = cbeServer.Text;

                if (manager.HasProperties)
                {
				    if (manager.Setting.ProviderSetting.CustomSettings == null)
                    {
					    manager.SetupProperties(this, false, false);
				    }
                }
				manager.CheckLogin();
				cloneSetting.Enabled = true;
			}
			catch (VersionControlException ex)
			{
				cloneSetting.Enabled = false;
				NotificationManager.Exception(this, ex);
			}
		}

		private void UpdateWorkingFolderUI(string text)
		{
			beWorkingFolder.Text = text;
			if (!string.IsNullOrEmpty(text) && !Directory.Exists(text))
			{
				Directory.CreateDirectory(text);
			}
			beWorkingFolder.Enabled = true;
			try
			{
				manager.Setting.ProviderSetting.WorkingDirectory = text;
				ProjectSetting projectFromServer = manager.GetProjectSettingFile();
				if (projectFromServer != null)
				{
					cloneSetting.UpdateProjectSettings(projectFromServer);
				}
			}
			catch (VersionControlException)
			{
			}
		}

		private void UpdateVCFolderUI(string text)
		{
			beFolder.Text = text;
		}
		#endregion

		#region private events

		private void cbeServer_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			if (e.Button.Kind == ButtonPredefines.Ellipsis)
			{
				try
				{
					cloneSetting.ProviderSetting.Username = teLogin.Text;
					cloneSetting.ProviderSetting.Password = Encryption.Encrypt(tePassword.Text);
					cloneSetting.ProviderSetting.Server = cbeServer.Text;

					// Only if there are properties... otherwise it'll ask for properties each time
					if (manager.HasProperties)
					{
						// If the properties are there they will be used
						if (cloneSetting.ProviderSetting.CustomSettings == null)
						{
							VersionControlSettings.Instance.SetCustomObject(this, manager);
						}
					}

					manager.SelectServer();
					cbeServer.Text = cloneSetting.ProviderSetting.Server;
					teLogin.Text = cloneSetting.ProviderSetting.Username;
					tePassword.Text = Encryption.Decrypt(cloneSetting.ProviderSetting.Password);
				}
				catch (OperationCanceledException)
				{
					// Ignore this one
				}
				catch (VersionControlException ex)
				{
					NotificationManager.Exception(this, ex);
				}
			}
		}

		private void beWorkingFolder_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			string path = manager.SelectWorkingFolder(beWorkingFolder.Text, cloneSetting.ProviderSetting.RootFolder);

			if (!string.IsNullOrEmpty(path))
			{
				UpdateWorkingFolderUI(path);
				beFolder.Text = cloneSetting.ProviderSetting.RootFolder;
			}
		}

		private void beVCFolder_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			string selectedPath = beFolder.Text;
			string workingDirectory = manager.SelectFolder(selectedPath, true, manager.DetermineContext(null));

			if (workingDirectory != null)
			{
				manager.Setting.ProviderSetting.WorkingDirectory = beWorkingFolder.Text;
				manager.UpdateFolderWorkingDirectory(workingDirectory);

				beFolder.Text = manager.Setting.ProviderSetting.RootFolder;
				if (!string.IsNullOrEmpty(manager.Setting.ProviderSetting.WorkingDirectory))
				{
					UpdateWorkingFolderUI(manager.Setting.ProviderSetting.WorkingDirectory);
				}
			}
		}

		#endregion

		private void teLogin_EditValueChanged(object sender, EventArgs e)
		{

		}

        private void wpLogin_ShowFromNext(object sender, EventArgs e)
        {
            teLogin.Text = cloneSetting.ProviderSetting.Username;
            tePassword.Text = Encryption.Decrypt(cloneSetting.ProviderSetting.Password);

            for (int i = 0; i < cbType.Properties.Items.Count; i++)
            {
                ProviderInfo pi = (ProviderInfo)cbType.Properties.Items[i];
                if (pi.SubtypeId == cloneSetting.ProviderSetting.SubtypeId)
                {
                    cbType.SelectedIndex = i;
                    break;
                }
            }

            cbeServer.Text = cloneSetting.ProviderSetting.Server;
            UpdateVCFolderUI(cloneSetting.ProviderSetting.RootFolder);
            if (!string.IsNullOrEmpty(cloneSetting.ProviderSetting.WorkingDirectory))
            {
                UpdateWorkingFolderUI(cloneSetting.ProviderSetting.WorkingDirectory);
            }
            else
            {
                if (cloneSetting.ProviderSetting.RootFolder != null)
                {
                    UpdateWorkingFolderUI(ProjectSetting.GetDefaultWorkingFolder(manager));
                }
            }
        }

        private void wpLogin_CloseFromNext(object sender, PageEventArgs e)
        {
            try
            {
                if (cbeServer.Text.Trim().Length == 0)
                {
                    Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(System.Drawing.SystemIcons.Exclamation, Global.GetString(GetType(), "Enter server."));
                    e.Page = wpLogin;
                }
                else
                {
                    if (cloneSetting.IsFileSystemProvider)
                    {
                        e.Page = wpFinished;
                        cloneSetting.ProviderSetting.WorkingDirectory = cloneSetting.ProviderSetting.Server;
                        cloneSetting.ProviderSetting.RootFolder = cloneSetting.ProviderSetting.Server;

                        SaveRecentServerList();

                        bool isExists = true;
                        string errMessage = null;

                        try
                        {
                            isExists = Directory.Exists(cbeServer.Text);
                            if (!isExists)
                            {
                                Directory.CreateDirectory(cbeServer.Text);
                                isExists = Directory.Exists(cbeServer.Text);
                            }
                            
                        }
                        catch (Exception ex)
                        {
                            isExists = false;
                            errMessage = "\r\n\r\n" + ex.Message;
                        }

                        if (!isExists)
                        {

                            Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(System.Drawing.SystemIcons.Exclamation, Global.GetString(GetType(), "Server is not accessible.") + errMessage);
                            e.Page = wpLogin;
                        }
                        return;
                    }
                    else
                    {

                        LoginToProvider();

                        if (manager.CanLogin && cloneSetting.ProviderSetting.RootFolder != null && String.IsNullOrEmpty(cloneSetting.ProviderSetting.WorkingDirectory))
                        {
                            try
                            {
                                ProjectSetting projectFromServer = manager.GetProjectSettingFile();
                                if (projectFromServer != null)
                                {
                                    cloneSetting.ProjectSetting.Update(projectFromServer);
                                }
                                else
                                {
                                    if (cloneSetting.ProviderSetting.RootFolder != null && !manager.FolderExists(cloneSetting.ProviderSetting.RootFolder))
                                    {
                                        cloneSetting.ProviderSetting.RootFolder = null;
                                    }
                                }
                            }
                            catch (VersionControlException)
                            {
                            }
                        }

                        SaveRecentServerList();
                    }

                }
            }
            catch (VersionControlException ex)
            {
                NotificationManager.Exception(this, ex);
                e.Page = wpLogin;
            }
            if (!manager.CanLogin)
            {
                e.Page = wpLogin;
            }
        }

        private void SaveRecentServerList()
        {
            if (cbeServer.Text.Trim().Length > 0)
            {
                List<string> servers = new List<string>();
                int i;
                object item;
                for (i = 0; i < cbeServer.Properties.Items.Count; i++)
                {
                    if (i > 10) break;

                    item = cbeServer.Properties.Items[i];
                    servers.Add(item.ToString());
                }

                string newValue = cbeServer.Text.Trim();
                if (servers.Contains(newValue))
                {
                    servers.Remove(newValue);
                }

                servers.Insert(0, cbeServer.Text.Trim());

                cbeServer.Properties.Items.Clear();
                cbeServer.Properties.Items.AddRange(servers);

                SaveRecentServerList(cloneSetting.ProviderSetting.SubtypeId, servers);
            }
        }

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
                {
                    beWorkingFolder.Enabled = true;
                    if (!string.IsNullOrEmpty(cloneSetting.ProviderSetting.WorkingDirectory))
                    {
                        UpdateWorkingFolderUI(cloneSetting.ProviderSetting.WorkingDirectory);
                        return;
                    }
                    if (!String.IsNullOrEmpty(cloneSetting.ProviderSetting.RootFolder))
                    {
                        cloneSetting.ProviderSetting.WorkingDirectory = manager.GetWorkingFolder(cloneSetting.ProviderSetting.RootFolder);
                    }
                    if (!string.IsNullOrEmpty(cloneSetting.ProviderSetting.WorkingDirectory))
                    {
                        UpdateWorkingFolderUI(cloneSetting.ProviderSetting.WorkingDirectory);
                    }
                    else if (cloneSetting.ProviderSetting.RootFolder != null)
                    {
                        UpdateWorkingFolderUI(ProjectSetting.GetDefaultWorkingFolder(manager));
                    }
                }
            }
        }

        private void wpRepository_CloseFromNext(object sender, PageEventArgs e)
        {
            if (beWorkingFolder.Text.Trim().Length == 0)
            {
                Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(System.Drawing.SystemIcons.Exclamation, Global.GetString(GetType(), "Enter working directory path."));
                e.Page = wpRepository;
            }
            else if (beFolder.Text.Trim().Length == 0)
            {
                Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(System.Drawing.SystemIcons.Exclamation, Global.GetString(GetType(), "Enter Version Control folder."));
                e.Page = wpRepository;
            }
            else
            {
                try
                {
                    cloneSetting.ProviderSetting.WorkingDirectory = beWorkingFolder.Text;
                    cloneSetting.ProviderSetting.RootFolder = beFolder.Text;
                    manager.ValidateWorkingDirectory();
                }
                catch (VersionControlIgnoredException)
                {
                    e.Page = wpRepository;
                    return;
                }
                catch (VersionControlException ex)
                {
                    Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(Global.GetString(typeof(SetupWizardForm), "Please specify a valid folder and working directory location"), new Quest.Toad.Gui.Confirmations.ConfParam[] { new Quest.Toad.Gui.Confirmations.ConfExtra(ex.Message) });
                    e.Page = wpRepository;
                    return;
                }
                if (String.IsNullOrEmpty(cloneSetting.ProjectSetting.FileFormatCreate))
                {
                    Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(Global.GetString(typeof(SetupWizardForm), "Please specify a file name format string"), new Quest.Toad.Gui.Confirmations.ConfParam[] { });
                    e.Page = wpRepository;
                    return;
                }
                if (connection != null)
                {
                    RepositorySetting.UpdateVCTypes(cloneSetting, connection);
                }
            }
        }

        private void wpFinished_CloseFromNext(object sender, PageEventArgs e)
        {
            manager.CheckWorkingDirectory();

            cloneSetting.Enabled = true;
            manager.SaveSettingFile(connection, false, false);

            RepositoryManager.ClearAllCache();
        }

        private void wpFinished_CloseFromBack(object sender, PageEventArgs e)
        {
            if (cloneSetting.IsFileSystemProvider)
            {
                e.Page = wpLogin;
            }
        }

        private void cbType_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                ProviderInfo pi = cbType.SelectedItem as ProviderInfo;
                if (pi != null && pi.Facility != null)
                {
                    if (!pi.Facility.Path.Equals(cloneSetting.ProviderSetting.ProviderIdentifier) ||
                        pi.SubtypeId != cloneSetting.ProviderSetting.SubtypeId)
                    {
                        cloneSetting.ProviderSetting.ProviderIdentifier = pi.Facility.Path;
                        cloneSetting.ProviderSetting.SubtypeId = pi.SubtypeId;
                        cloneSetting.ProviderSetting.Username = teLogin.Text;
                        cloneSetting.ProviderSetting.Password = Encryption.Encrypt(tePassword.Text);
                        cloneSetting.ProviderSetting.Server = cbeServer.Text;
                        cloneSetting.ProviderSetting.CustomSettings = null;
                        sbProperties.Enabled = manager.HasProperties;
                        cloneSetting.ProviderSetting.RootFolder = null;
                        cloneSetting.ProviderSetting.WorkingDirectory = null;
                    }
                    else
                    {
                        sbProperties.Enabled = manager.HasProperties;
                        if (cloneSetting.ProviderSetting.CustomSettings == null)
                        {
                            VersionControlSettings.Instance.SetCustomObject(null, manager);
                        }
                    }

                    bool fsProvider = cloneSetting.IsFileSystemProvider;
                    teLogin.Visible = !fsProvider;
                    tePassword.Visible = !fsProvider;
                    tlLogin.Visible = !fsProvider;
                    tlPassword.Visible = !fsProvider;
                    gcLogin.Height = (fsProvider ? cbeServer.Bottom : tePassword.Bottom) + 10;

                    UpdateDisplay(manager.GetDisplayXML());

                    UpdateServerList();
                }
            }
            catch (FileLoadException ex)
            {
                NotificationManager.Exception(this, new InformationException(System.Drawing.SystemIcons.Information, Global.GetString(typeof(SetupWizardForm), "Unable to load files required for this provider.  Please make sure the client program required by the provider is installed."), ex));
                cbType.SelectedIndex = -1;
            }
            catch (FileNotFoundException ex)
            {
                NotificationManager.Exception(this, new InformationException(System.Drawing.SystemIcons.Information, Global.GetString(typeof(SetupWizardForm), "Unable to load files required for this provider.  Please make sure the client program required by the provider is installed."), ex));
                cbType.SelectedIndex = -1;
            }
            catch (InformationException ex)
            {
                NotificationManager.Exception(this, ex);
                cbType.SelectedIndex = -1;
            }
            catch (Exception ex)
            {
                NotificationManager.Exception(this, new InformationException(System.Drawing.SystemIcons.Information, Global.GetString(typeof(SetupWizardForm), "Error when initializing this provider.  Please make sure the client program required by the provider is installed."), ex));
                cbType.SelectedIndex = -1;
            }
        }

        private void UpdateDisplay(XmlDocument doc)
        {
            if (doc != null)
            {
                XmlNode node = doc.SelectSingleNode("//username");
                XmlNode attribute = node != null && node.Attributes != null ? node.Attributes.GetNamedItem("enabled") : null;
                if (attribute != null && attribute.Value != null)
                {
                    if (string.Equals(attribute.Value, false.ToString(CultureInfo.InvariantCulture), StringComparison.InvariantCultureIgnoreCase))
                    {
                        teLogin.Enabled = false;
                    }
                    else
                    {
                        teLogin.Enabled = true;
                    }
                }
                else
                {
                    teLogin.Enabled = true;
                }
                if (node != null && string.IsNullOrEmpty(node.InnerText) == false)
                {
                    teLogin.Text = node.InnerText;
                }

                node = doc.SelectSingleNode("//password");
                attribute = node != null && node.Attributes != null ? node.Attributes.GetNamedItem("enabled") : null;
                if (attribute != null && attribute.Value != null)
                {
                    if (string.Equals(attribute.Value, false.ToString(CultureInfo.InvariantCulture), StringComparison.InvariantCultureIgnoreCase))
                    {
                        tePassword.Enabled = false;
                    }
                    else
                    {
                        tePassword.Enabled = true;
                    }
                }
                else
                {
                    tePassword.Enabled = true;
                }
            }
            else
            {
                tePassword.Enabled = teLogin.Enabled = true;
            }
        }

        private void sbProperties_Click(object sender, EventArgs e)
        {
            if (cbType.SelectedItem != null)
            {
                cloneSetting.ProviderSetting.Username = teLogin.Text;
                cloneSetting.ProviderSetting.Password = Encryption.Encrypt(tePassword.Text);
                cloneSetting.ProviderSetting.Server = cbeServer.Text;
                ((ProviderInfo)cbType.SelectedItem).Facility.Instance.SetupProperties(this, cloneSetting.ProviderSetting, true, false); 
            }
        }

        private void UpdateServerList()
        {
            try
            {
                cbeServer.Properties.Items.Clear();
                if (cloneSetting != null)
                {
                    var serverList = manager.GetDefaultServerList() ?? new List<string>();

                    var recentServers = GetRecentServerList(cloneSetting.ProviderSetting.SubtypeId);
                    serverList.AddRange(recentServers.Where(srv => serverList.All(srv2 => srv2.ToUpperInvariant() != srv.ToUpperInvariant())));

                    if (serverList.Count == 0)
                    {
                        cbeServer.Properties.Buttons[0].Visible = false;
                        cbeServer.Text = cloneSetting.ProviderSetting.Server;
                    }
                    else
                    {
                        cbeServer.Properties.Buttons[0].Visible = true;
                        cbeServer.Properties.Items.AddRange(serverList);
                        if (cloneSetting != null && !String.IsNullOrEmpty(cloneSetting.ProviderSetting.Server))
                        {
                            cbeServer.Text = cloneSetting.ProviderSetting.Server;
                        }
                    }
                    cbeServer.Properties.Buttons[1].Visible = cloneSetting.IsFileSystemProvider;
                }
            }
            catch (Exception ex)
            {
                NotificationManager.PreProcessException(ex);
            }
        }

        private string GetRecentServerFilePath()
        {
            return Path.Combine(Global.ApplicationDataDirectory, string.Format("VersionControl\\RecentServers.txt.gz"));
        }

        private IList<string> GetRecentServerList(string subtypeId)
        {
            return this.GetRecentServerList().Where(srv => srv.SubtypeId == subtypeId).Select(srv => srv.ServerUrl).ToArray();
        }

        private IList<RecentServer> GetRecentServerList()
        {
            try
            {
                var filePath = this.GetRecentServerFilePath();
                if (File.Exists(filePath) == false)
                {
                    return new RecentServer[0];
                }
                using (var gs = new GZipStream(File.OpenRead(filePath), CompressionMode.Decompress))
                {
                    var ser = new XmlSerializer(typeof(List<RecentServer>));
                    var result = (List<RecentServer>)ser.Deserialize(gs);
                    return result;
                }
            }
            catch (Exception exc)
            {
                NotificationManager.PreProcessException(exc);
                return new RecentServer[0];
            }
        }

        private void SaveRecentServerList(string subtypeId, IList<string> servers)
        {
            try
            {
                var serverList = this.GetRecentServerList();
                var filteredExisting = serverList.Where(srv => srv.SubtypeId != subtypeId).ToList();
                filteredExisting.AddRange(servers.Select(srv => new RecentServer { SubtypeId = subtypeId, ServerUrl = srv }));

                var filePath = this.GetRecentServerFilePath();
                var dirPath = Path.GetDirectoryName(filePath);
                if (Directory.Exists(dirPath) == false)
                {
                    Directory.CreateDirectory(dirPath);
                }

                using (var gs = new GZipStream(File.Create(filePath), CompressionMode.Compress))
                {
                    var ser = new XmlSerializer(typeof(List<RecentServer>));
                    ser.Serialize(gs, filteredExisting);
                }
            }
            catch (Exception exc)
            {
                NotificationManager.PreProcessException(exc);
            }
        }

        public class RecentServer
        {
		    [XmlAttribute]
            public string SubtypeId { get; set; }
            [XmlAttribute]
            public string ServerUrl { get; set; }
        }

        private void PopulateDatabaseServerList()
        {
            cbeDatabaseLevelServer.Properties.Items.Clear();
            
            int selectedIndex = -1;
            foreach (Connection connection in new IterIsolate(Global.Connections))
            {
                if (!connection.Connected)
                    continue;

                int curIndex = cbeDatabaseLevelServer.Properties.Items.Add(connection);
                if (connection == Global.CurrentConnection)
                {
                    selectedIndex = curIndex;
                }
            }
            if (cbeDatabaseLevelServer.SelectedIndex == -1)
            {
                cbeDatabaseLevelServer.SelectedIndex = selectedIndex;
            }
            else
            {
                PopulateDatabaseList();
            }
        }

        private void PopulateDatabaseList()
        {
            Connection connection = cbeDatabaseLevelServer.SelectedItem as Connection;
            if (connection != null)
            {
                cbeDatabaseLevelDatabase.Properties.Items.Clear();
                int selectedIndex = -1;
                
                foreach (ITrl trl in ((ITrlList)connection.SchemaTrl).GetTrls())
                {
                    TrlNameHolder holder = new TrlNameHolder(trl);
                    int counter = cbeDatabaseLevelDatabase.Properties.Items.Add(holder);
                    if (_callerTrl != null)
                    {
                        if (_callerTrl.Parser.Schema != null && trl.Name == _callerTrl.Parser.Schema)
                        {
                            selectedIndex = counter;
                        }
                    }
                    else
                    {
                        if (trl.Name == trl.Connection.LastSchema)
                        {
                            selectedIndex = counter;
                        }
                    }
                }

                if (cbeDatabaseLevelDatabase.SelectedIndex == -1)
                {
                    cbeDatabaseLevelDatabase.SelectedIndex = selectedIndex;
                }
            }
            else
            {
                cbeDatabaseLevelDatabase.SelectedItem = null;
            }
        }

        private void PopulateServerList()
        {
            cbeServerLevelServer.Properties.Items.Clear();

            int selectedIndex = -1;
            foreach (Connection connection in new IterIsolate(Global.Connections))
            {
                if (!connection.Connected)
                    continue;

                int curIndex = cbeServerLevelServer.Properties.Items.Add( connection );
                if (connection == Global.CurrentConnection)
                {
                    selectedIndex = curIndex;
                }
            }
            
            if (cbeServerLevelServer.SelectedIndex == -1)
            {
                cbeServerLevelServer.SelectedIndex = selectedIndex;
            }
        }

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

        private void cbeDatabaseLevelServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            PopulateDatabaseList();
        }

        private void wpLevel_CloseFromNext(object sender, PageEventArgs e)
        {
            if (sender != null)
            {
                if (cbeDatabaseLevelDatabase.Visible && ceDatabaseLevel.Checked && cbeDatabaseLevelDatabase.SelectedItem != null)
                {
                    ITrl trl = ((TrlHolder)cbeDatabaseLevelDatabase.SelectedItem).Trl;
                    RepositorySetting setting = RepositorySetting.GetSettingForSpecific(RepositorySetting.GetConnectionId(trl), trl.Name, trl);
                    if (cloneSetting == null || setting.ConnectionId != cloneSetting.ConnectionId || setting.DatabaseId != cloneSetting.DatabaseId)
                    {
                        cloneSetting = setting.Clone();
                    }
                }
                else if (cbeServerLevelServer.SelectedItem != null)
                {
                    RepositorySetting setting = RepositorySetting.GetSettingForServer(connection, true);
                    if (cloneSetting == null || setting.ConnectionId != cloneSetting.ConnectionId || setting.DatabaseId != cloneSetting.DatabaseId)
                    {
                        cloneSetting = setting.Clone();
                    }
                }
                else
                {
                    e.Page = wpLevel;
                }
            }

            if (cloneSetting != null)
            {
                // Update our manager if we are using new settings
                if (manager != null)
                {
                    if (!ReferenceEquals(manager.Setting, cloneSetting))
                    {
                        manager.Dispose();
                        manager = new RepositoryManager(cloneSetting);
                    }
                }
                else
                {
                    manager = new RepositoryManager(cloneSetting);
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

        private void cbeServerLevelServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            connection = cbeServerLevelServer.SelectedItem as Connection;
        }

        private void cbeServer_SelectedValueChanged(object sender, EventArgs e)
        {
            cloneSetting.ProviderSetting.Server = cbeServer.Text;
        }
	}

}
