/*
 * Loads general application options from Global.Settings into editors when the control is built,
 * and writes them back when the ConfigControl override SaveConfig is called. The constructor reads
 * settings only after InitializeComponent has created the editors and wired their event handlers.
 * It also decides whether the startup-action combo may be changed, and SaveConfig treats a
 * disabled combo as index 0. Combo indexes 0 to 3 map to ToadStudioOnline, CustomPage, Editor and
 * Empty in the same order in both directions. Three handlers keep dependent editors enabled or
 * disabled to match the editor they depend on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Toad.Controls;
using Quest.Toad.Map;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.WebBrowser;

namespace Quest.Toad.Gui
{
    public sealed class GeneralConfigControl : ConfigControl
    {
        public GeneralConfigControl()
        {
            // Must run first: every editor field is null until InitializeComponent creates it.
            InitializeComponent();
            startupLocation.Text = Global.Settings.StartupLocation;
            croakOnStart.Checked = Global.Settings.CroakOnStartup;
            checkForNewVersion.Checked = Global.Settings.CheckNewVersion;
            checkForConnectsAtStartup.Checked = !Global.Settings.DoNotImportConnectionsAtStartup;
            // The option is shown only when MapValidation reports Oracle as installed, but its
            // value is still saved either way.
            checkForConnectsAtStartup.Visible = MapValidation.InstalledPlatforms.OracleInstalled;

            bool enabled = true;

            // The combo is locked when the app is freeware and not the MySQL app, or when it is a
            // beta, unless it is the Analysts app. For example, a beta Analysts build stays
            // enabled, while a freeware build that is neither MySQL nor Analysts is locked.
            if (((MapValidation.IsAppFreeware() && !MapValidation.IsMySQLApp()) ||
                 Global.IsBeta) && (!MapValidation.IsAnalystsApp()))
            {
                enabled = false;
            }

            if (enabled)
            {
                // Setting SelectedIndex fires startupAction_SelectedIndexChanged when the index
                // changes. At index 0 that handler overwrites the StartupLocation text loaded
                // above with ToadSettings.ToadStudioOnlineURL. A StartupAction value outside these
                // four cases leaves the index as InitializeComponent set it.
                switch (Global.Settings.StartupAction)
                {

                    case ToadSettings.StartupEnum.ToadStudioOnline:
                        startupAction.SelectedIndex = 0;
                        break;
                    case ToadSettings.StartupEnum.CustomPage:
                        startupAction.SelectedIndex = 1;
                        break;
                    case ToadSettings.StartupEnum.Editor:
                        startupAction.SelectedIndex = 2;
                        break;
                    case ToadSettings.StartupEnum.Empty:
                        startupAction.SelectedIndex = 3;
                        break;
                }
            }
            else
            {
                // Forcing index 0 here means SaveConfig will always store ToadStudioOnline while
                // the combo stays disabled.
                startupAction.SelectedIndex = 0;
                startupAction.Enabled = false;
            }
            newConnectionOnStartup.Checked = Global.Settings.NewConnectionOnStartup;
            speMaxRecentFiles.Value = Global.Settings.MaxRecentFiles;
            // The resource caption is used as a format string, and Global.ApplicationTitle fills
            // its placeholder.
            cbxAllowMultipleToadProcesses.Text = string.Format(cbxAllowMultipleToadProcesses.Text, Global.ApplicationTitle);
            cbxAllowMultipleToadProcesses.Checked = Global.Settings.AllowMultipleToadProcesses;
            // A negative stored timeout is shown as its magnitude. For example, -30 is shown as
            // 30, and SaveConfig then stores 30.
            notifyBackgroundProcessValue.Value = Math.Abs(Global.Settings.BackgroundProcessTimeout);
            notifyBackgroundProcessEnable.Checked = Global.Settings.BackgroundProcessTaskbar;
            // Enabled is set directly because assigning Checked above fires the handler only when
            // the value actually changes.
            notifyBackgroundProcessValue.Enabled = notifyBackgroundProcessEnable.Checked;
            croakOnNotification.Checked = Global.Settings.BackgroundProcessCroak;
            cbxAllowMultipleToadProcesses.Enabled = enabled;
            // When usage reporting is forced, the box is locked as checked, and SaveConfig leaves
            // AllowUsageReporting as it is.
            if (ToadResolver.ForceReportUsage)
            {
                submitUsageStatistics.Checked = true;
                submitUsageStatistics.Enabled = false;
            }
            else
                submitUsageStatistics.Checked = Global.Settings.AllowUsageReporting;

            chkDocumentsAutoRecovery.Checked = Global.Settings.DocumentsAutoRecovery;
            sedtDocumentsRecoverySaveInterval.Value = Global.Settings.DocumentsRecoverySaveInterval;
            // Set explicitly for the same reason as the background-process spin editor: the
            // CheckedChanged handler may not have fired.
            sedtDocumentsRecoverySaveInterval.Enabled = chkDocumentsAutoRecovery.Checked;
        }

        /// <summary>
        /// Copies each editor back into Global.Settings. It does no validation beyond the editors'
        /// own MinValue and MaxValue limits.
        /// </summary>
        public override void SaveConfig()
        {
            Global.Settings.CroakOnStartup = croakOnStart.Checked;
            Global.Settings.NewConnectionOnStartup = newConnectionOnStartup.Checked;
            Global.Settings.StartupLocation = startupLocation.Text;
            Global.Settings.CheckNewVersion = checkForNewVersion.Checked;
            Global.Settings.DoNotImportConnectionsAtStartup = !checkForConnectsAtStartup.Checked;
            if (!ToadResolver.ForceReportUsage)
                Global.Settings.AllowUsageReporting = submitUsageStatistics.Checked;

            // A disabled combo counts as index 0. Any index other than 1 to 3, including -1 for no
            // selection, falls to ToadStudioOnline.
            switch (startupAction.Enabled ? startupAction.SelectedIndex: 0)
            {

                case 1:
                    Global.Settings.StartupAction = ToadSettings.StartupEnum.CustomPage;
                    break;
                case 2:
                    Global.Settings.StartupAction = ToadSettings.StartupEnum.Editor;
                    break;
                case 3:
                    Global.Settings.StartupAction = ToadSettings.StartupEnum.Empty;
                    break;
                default:
                    Global.Settings.StartupAction = ToadSettings.StartupEnum.ToadStudioOnline;
                    break;
            }

            // The spin editors hold decimal values, so the cast truncates. MaxRecentFiles is
            // capped at 99 by the editor's MaxValue.
            Global.Settings.MaxRecentFiles = (int)speMaxRecentFiles.Value;
            Global.Settings.BackgroundProcessTimeout = (int)notifyBackgroundProcessValue.Value;
            Global.Settings.BackgroundProcessCroak = croakOnNotification.Checked;
            Global.Settings.BackgroundProcessTaskbar = notifyBackgroundProcessEnable.Checked;
            Global.Settings.AllowMultipleToadProcesses = cbxAllowMultipleToadProcesses.Checked;
            Global.Settings.DocumentsAutoRecovery = chkDocumentsAutoRecovery.Checked;
            // The editor limits this value to the range 1 to 60.
            Global.Settings.DocumentsRecoverySaveInterval = Convert.ToInt32(sedtDocumentsRecoverySaveInterval.Value);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralConfigControl));
            this.startupAction = new DevExpress.XtraEditors.ComboBoxEdit();
            this.startupLocation = new DevExpress.XtraEditors.TextEdit();
            this.croakOnStart = new DevExpress.XtraEditors.CheckEdit();
            this.newConnectionOnStartup = new DevExpress.XtraEditors.CheckEdit();
            this.gbxRecentFiles = new DevExpress.XtraEditors.GroupControl();
            this.fileHistoryLabel = new Quest.Toad.Controls.ToadLabel();
            this.speMaxRecentFiles = new Quest.Toad.Controls.ToadSpinEdit();
            this.cbxAllowMultipleToadProcesses = new DevExpress.XtraEditors.CheckEdit();
            this.taskNotificationGroup = new DevExpress.XtraEditors.GroupControl();
            this.toadLabel2 = new Quest.Toad.Controls.ToadLabel();
            this.toadLabel1 = new Quest.Toad.Controls.ToadLabel();
            this.notifyBackgroundProcessValue = new Quest.Toad.Controls.ToadSpinEdit();
            this.notifyBackgroundProcessEnable = new DevExpress.XtraEditors.CheckEdit();
            this.croakOnNotification = new DevExpress.XtraEditors.CheckEdit();
            this.checkForNewVersion = new DevExpress.XtraEditors.CheckEdit();
            this.submitUsageStatistics = new DevExpress.XtraEditors.CheckEdit();
            this.checkForConnectsAtStartup = new DevExpress.XtraEditors.CheckEdit();
            this.grpDocumentsRecovery = new DevExpress.XtraEditors.GroupControl();
            this.chkDocumentsAutoRecovery = new DevExpress.XtraEditors.CheckEdit();
            this.toadLabel3 = new Quest.Toad.Controls.ToadLabel();
            this.sedtDocumentsRecoverySaveInterval = new Quest.Toad.Controls.ToadSpinEdit();
            this.homepageAddressLabel = new DevExpress.XtraEditors.LabelControl();
            this.startupActionLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.startupAction.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startupLocation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.croakOnStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.newConnectionOnStartup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbxRecentFiles)).BeginInit();
            this.gbxRecentFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.speMaxRecentFiles.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxAllowMultipleToadProcesses.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.taskNotificationGroup)).BeginInit();
            this.taskNotificationGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.notifyBackgroundProcessValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.notifyBackgroundProcessEnable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.croakOnNotification.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkForNewVersion.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.submitUsageStatistics.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkForConnectsAtStartup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpDocumentsRecovery)).BeginInit();
            this.grpDocumentsRecovery.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkDocumentsAutoRecovery.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sedtDocumentsRecoverySaveInterval.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // startupAction
            // 
            this.helpTopicProvider.SetHelpFile(this.startupAction, "");
            this.helpTopicProvider.SetHelpTopic(this.startupAction, "");
            resources.ApplyResources(this.startupAction, "startupAction");
            this.startupAction.Name = "startupAction";
            this.startupAction.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("startupAction.Properties.Buttons"))});
            this.startupAction.Properties.Items.AddRange(new object[] {
            resources.GetString("startupAction.Properties.Items"),
            resources.GetString("startupAction.Properties.Items1"),
            resources.GetString("startupAction.Properties.Items2"),
            resources.GetString("startupAction.Properties.Items3")});
            this.startupAction.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.startupAction.SelectedIndexChanged += new System.EventHandler(this.startupAction_SelectedIndexChanged);
            // 
            // startupLocation
            // 
            this.helpTopicProvider.SetHelpFile(this.startupLocation, "");
            this.helpTopicProvider.SetHelpTopic(this.startupLocation, "");
            resources.ApplyResources(this.startupLocation, "startupLocation");
            this.startupLocation.Name = "startupLocation";
            // 
            // croakOnStart
            // 
            this.helpTopicProvider.SetHelpFile(this.croakOnStart, "");
            this.helpTopicProvider.SetHelpTopic(this.croakOnStart, "");
            resources.ApplyResources(this.croakOnStart, "croakOnStart");
            this.croakOnStart.Name = "croakOnStart";
            this.croakOnStart.Properties.Caption = resources.GetString("croakOnStart.Properties.Caption");
            // 
            // newConnectionOnStartup
            // 
            this.helpTopicProvider.SetHelpFile(this.newConnectionOnStartup, "");
            this.helpTopicProvider.SetHelpTopic(this.newConnectionOnStartup, "");
            resources.ApplyResources(this.newConnectionOnStartup, "newConnectionOnStartup");
            this.newConnectionOnStartup.Name = "newConnectionOnStartup";
            this.newConnectionOnStartup.Properties.Caption = resources.GetString("newConnectionOnStartup.Properties.Caption");
            // 
            // gbxRecentFiles
            // 
            this.gbxRecentFiles.Controls.Add(this.fileHistoryLabel);
            this.gbxRecentFiles.Controls.Add(this.speMaxRecentFiles);
            this.helpTopicProvider.SetHelpFile(this.gbxRecentFiles, "");
            this.helpTopicProvider.SetHelpTopic(this.gbxRecentFiles, "");
            resources.ApplyResources(this.gbxRecentFiles, "gbxRecentFiles");
            this.gbxRecentFiles.Name = "gbxRecentFiles";
            // 
            // fileHistoryLabel
            // 
            this.globalImageListManager.SetGlobalImages(this.fileHistoryLabel, null);
            this.helpTopicProvider.SetHelpFile(this.fileHistoryLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.fileHistoryLabel, "");
            resources.ApplyResources(this.fileHistoryLabel, "fileHistoryLabel");
            this.fileHistoryLabel.Name = "fileHistoryLabel";
            // 
            // speMaxRecentFiles
            // 
            resources.ApplyResources(this.speMaxRecentFiles, "speMaxRecentFiles");
            this.helpTopicProvider.SetHelpFile(this.speMaxRecentFiles, "");
            this.helpTopicProvider.SetHelpTopic(this.speMaxRecentFiles, "");
            this.speMaxRecentFiles.Name = "speMaxRecentFiles";
            this.speMaxRecentFiles.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.speMaxRecentFiles.Properties.IsFloatValue = false;
            this.speMaxRecentFiles.Properties.Mask.EditMask = resources.GetString("speMaxRecentFiles.Properties.Mask.EditMask");
            this.speMaxRecentFiles.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("speMaxRecentFiles.Properties.Mask.MaskType")));
            this.speMaxRecentFiles.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.speMaxRecentFiles.ToolTipController = this.toolTip;
            // 
            // cbxAllowMultipleToadProcesses
            // 
            this.helpTopicProvider.SetHelpFile(this.cbxAllowMultipleToadProcesses, "");
            this.helpTopicProvider.SetHelpTopic(this.cbxAllowMultipleToadProcesses, "");
            resources.ApplyResources(this.cbxAllowMultipleToadProcesses, "cbxAllowMultipleToadProcesses");
            this.cbxAllowMultipleToadProcesses.Name = "cbxAllowMultipleToadProcesses";
            this.cbxAllowMultipleToadProcesses.Properties.Caption = resources.GetString("cbxAllowMultipleToadProcesses.Properties.Caption");
            this.cbxAllowMultipleToadProcesses.ToolTipController = this.toolTip;
            // 
            // taskNotificationGroup
            // 
            this.taskNotificationGroup.Controls.Add(this.toadLabel2);
            this.taskNotificationGroup.Controls.Add(this.toadLabel1);
            this.taskNotificationGroup.Controls.Add(this.notifyBackgroundProcessValue);
            this.taskNotificationGroup.Controls.Add(this.notifyBackgroundProcessEnable);
            this.taskNotificationGroup.Controls.Add(this.croakOnNotification);
            this.helpTopicProvider.SetHelpFile(this.taskNotificationGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.taskNotificationGroup, "");
            resources.ApplyResources(this.taskNotificationGroup, "taskNotificationGroup");
            this.taskNotificationGroup.Name = "taskNotificationGroup";
            // 
            // toadLabel2
            // 
            this.globalImageListManager.SetGlobalImages(this.toadLabel2, null);
            this.helpTopicProvider.SetHelpFile(this.toadLabel2, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel2, "");
            resources.ApplyResources(this.toadLabel2, "toadLabel2");
            this.toadLabel2.Name = "toadLabel2";
            // 
            // toadLabel1
            // 
            this.globalImageListManager.SetGlobalImages(this.toadLabel1, null);
            this.helpTopicProvider.SetHelpFile(this.toadLabel1, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel1, "");
            resources.ApplyResources(this.toadLabel1, "toadLabel1");
            this.toadLabel1.Name = "toadLabel1";
            // 
            // notifyBackgroundProcessValue
            // 
            resources.ApplyResources(this.notifyBackgroundProcessValue, "notifyBackgroundProcessValue");
            this.helpTopicProvider.SetHelpFile(this.notifyBackgroundProcessValue, "");
            this.helpTopicProvider.SetHelpTopic(this.notifyBackgroundProcessValue, "");
            this.notifyBackgroundProcessValue.Name = "notifyBackgroundProcessValue";
            this.notifyBackgroundProcessValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.notifyBackgroundProcessValue.Properties.IsFloatValue = false;
            this.notifyBackgroundProcessValue.Properties.Mask.EditMask = resources.GetString("notifyBackgroundProcessValue.Properties.Mask.EditMask");
            this.notifyBackgroundProcessValue.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("notifyBackgroundProcessValue.Properties.Mask.MaskType")));
            // 
            // notifyBackgroundProcessEnable
            // 
            this.helpTopicProvider.SetHelpFile(this.notifyBackgroundProcessEnable, "");
            this.helpTopicProvider.SetHelpTopic(this.notifyBackgroundProcessEnable, "");
            resources.ApplyResources(this.notifyBackgroundProcessEnable, "notifyBackgroundProcessEnable");
            this.notifyBackgroundProcessEnable.Name = "notifyBackgroundProcessEnable";
            this.notifyBackgroundProcessEnable.Properties.Caption = resources.GetString("notifyBackgroundProcessEnable.Properties.Caption");
            this.notifyBackgroundProcessEnable.CheckedChanged += new System.EventHandler(this.notifyBackgroundProcessEnable_CheckedChanged);
            // 
            // croakOnNotification
            // 
            this.helpTopicProvider.SetHelpFile(this.croakOnNotification, "");
            this.helpTopicProvider.SetHelpTopic(this.croakOnNotification, "");
            resources.ApplyResources(this.croakOnNotification, "croakOnNotification");
            this.croakOnNotification.Name = "croakOnNotification";
            this.croakOnNotification.Properties.Caption = resources.GetString("croakOnNotification.Properties.Caption");
            // 
            // checkForNewVersion
            // 
            this.helpTopicProvider.SetHelpFile(this.checkForNewVersion, "");
            this.helpTopicProvider.SetHelpTopic(this.checkForNewVersion, "");
            resources.ApplyResources(this.checkForNewVersion, "checkForNewVersion");
            this.checkForNewVersion.Name = "checkForNewVersion";
            this.checkForNewVersion.Properties.Caption = resources.GetString("checkForNewVersion.Properties.Caption");
            // 
            // submitUsageStatistics
            // 
            this.helpTopicProvider.SetHelpFile(this.submitUsageStatistics, "");
            this.helpTopicProvider.SetHelpTopic(this.submitUsageStatistics, "");
            resources.ApplyResources(this.submitUsageStatistics, "submitUsageStatistics");
            this.submitUsageStatistics.Name = "submitUsageStatistics";
            this.submitUsageStatistics.Properties.Caption = resources.GetString("submitUsageStatistics.Properties.Caption");
            // 
            // checkForConnectsAtStartup
            // 
            this.helpTopicProvider.SetHelpFile(this.checkForConnectsAtStartup, "");
            this.helpTopicProvider.SetHelpTopic(this.checkForConnectsAtStartup, "");
            resources.ApplyResources(this.checkForConnectsAtStartup, "checkForConnectsAtStartup");
            this.checkForConnectsAtStartup.Name = "checkForConnectsAtStartup";
            this.checkForConnectsAtStartup.Properties.Caption = resources.GetString("checkForConnectsAtStartup.Properties.Caption");
            // 
            // grpDocumentsRecovery
            // 
            this.grpDocumentsRecovery.Controls.Add(this.chkDocumentsAutoRecovery);
            this.grpDocumentsRecovery.Controls.Add(this.toadLabel3);
            this.grpDocumentsRecovery.Controls.Add(this.sedtDocumentsRecoverySaveInterval);
            this.helpTopicProvider.SetHelpFile(this.grpDocumentsRecovery, "");
            this.helpTopicProvider.SetHelpTopic(this.grpDocumentsRecovery, "");
            resources.ApplyResources(this.grpDocumentsRecovery, "grpDocumentsRecovery");
            this.grpDocumentsRecovery.Name = "grpDocumentsRecovery";
            // 
            // chkDocumentsAutoRecovery
            // 
            this.helpTopicProvider.SetHelpFile(this.chkDocumentsAutoRecovery, "");
            this.helpTopicProvider.SetHelpTopic(this.chkDocumentsAutoRecovery, "");
            resources.ApplyResources(this.chkDocumentsAutoRecovery, "chkDocumentsAutoRecovery");
            this.chkDocumentsAutoRecovery.Name = "chkDocumentsAutoRecovery";
            this.chkDocumentsAutoRecovery.Properties.Caption = resources.GetString("chkDocumentsAutoRecovery.Properties.Caption");
            this.chkDocumentsAutoRecovery.CheckedChanged += new System.EventHandler(this.chkDocumentsAutoRecovery_CheckedChanged);
            // 
            // toadLabel3
            // 
            this.globalImageListManager.SetGlobalImages(this.toadLabel3, null);
            this.helpTopicProvider.SetHelpFile(this.toadLabel3, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel3, "");
            resources.ApplyResources(this.toadLabel3, "toadLabel3");
            this.toadLabel3.Name = "toadLabel3";
            // 
            // sedtDocumentsRecoverySaveInterval
            // 
            resources.ApplyResources(this.sedtDocumentsRecoverySaveInterval, "sedtDocumentsRecoverySaveInterval");
            this.helpTopicProvider.SetHelpFile(this.sedtDocumentsRecoverySaveInterval, "");
            this.helpTopicProvider.SetHelpTopic(this.sedtDocumentsRecoverySaveInterval, "");
            this.sedtDocumentsRecoverySaveInterval.Name = "sedtDocumentsRecoverySaveInterval";
            this.sedtDocumentsRecoverySaveInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.sedtDocumentsRecoverySaveInterval.Properties.IsFloatValue = false;
            this.sedtDocumentsRecoverySaveInterval.Properties.Mask.EditMask = resources.GetString("sedtDocumentsRecoverySaveInterval.Properties.Mask.EditMask");
            this.sedtDocumentsRecoverySaveInterval.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("sedtDocumentsRecoverySaveInterval.Properties.Mask.MaskType")));
            this.sedtDocumentsRecoverySaveInterval.Properties.MaxValue = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.sedtDocumentsRecoverySaveInterval.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.sedtDocumentsRecoverySaveInterval.ToolTipController = this.toolTip;
            // 
            // homepageAddressLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.homepageAddressLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.homepageAddressLabel, "");
            resources.ApplyResources(this.homepageAddressLabel, "homepageAddressLabel");
            this.homepageAddressLabel.Name = "homepageAddressLabel";
            // 
            // startupActionLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.startupActionLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.startupActionLabel, "");
            resources.ApplyResources(this.startupActionLabel, "startupActionLabel");
            this.startupActionLabel.Name = "startupActionLabel";
            // 
            // GeneralConfigControl
            // 
            this.Controls.Add(this.startupActionLabel);
            this.Controls.Add(this.homepageAddressLabel);
            this.Controls.Add(this.grpDocumentsRecovery);
            this.Controls.Add(this.checkForConnectsAtStartup);
            this.Controls.Add(this.submitUsageStatistics);
            this.Controls.Add(this.checkForNewVersion);
            this.Controls.Add(this.taskNotificationGroup);
            this.Controls.Add(this.cbxAllowMultipleToadProcesses);
            this.Controls.Add(this.gbxRecentFiles);
            this.Controls.Add(this.newConnectionOnStartup);
            this.Controls.Add(this.croakOnStart);
            this.Controls.Add(this.startupLocation);
            this.Controls.Add(this.startupAction);
            this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "95");
            this.Name = "GeneralConfigControl";
            ((System.ComponentModel.ISupportInitialize)(this.startupAction.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startupLocation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.croakOnStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.newConnectionOnStartup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbxRecentFiles)).EndInit();
            this.gbxRecentFiles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.speMaxRecentFiles.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxAllowMultipleToadProcesses.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.taskNotificationGroup)).EndInit();
            this.taskNotificationGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.notifyBackgroundProcessValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.notifyBackgroundProcessEnable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.croakOnNotification.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkForNewVersion.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.submitUsageStatistics.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkForConnectsAtStartup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpDocumentsRecovery)).EndInit();
            this.grpDocumentsRecovery.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkDocumentsAutoRecovery.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sedtDocumentsRecoverySaveInterval.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Each field's name matches the resource key that ApplyResources uses in
        /// InitializeComponent.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit startupAction;
        private DevExpress.XtraEditors.CheckEdit croakOnStart;
        private DevExpress.XtraEditors.TextEdit startupLocation;
        private DevExpress.XtraEditors.CheckEdit newConnectionOnStartup;
        private DevExpress.XtraEditors.GroupControl gbxRecentFiles;
        private Quest.Toad.Controls.ToadSpinEdit speMaxRecentFiles;
        private DevExpress.XtraEditors.CheckEdit cbxAllowMultipleToadProcesses;
        private Quest.Toad.Controls.ToadLabel fileHistoryLabel;
        private DevExpress.XtraEditors.GroupControl taskNotificationGroup;
        private DevExpress.XtraEditors.CheckEdit croakOnNotification;
        private DevExpress.XtraEditors.CheckEdit notifyBackgroundProcessEnable;

        private Quest.Toad.Controls.ToadSpinEdit notifyBackgroundProcessValue;
        private Quest.Toad.Controls.ToadLabel toadLabel1;
        private Quest.Toad.Controls.ToadLabel toadLabel2;
        private CheckEdit checkForNewVersion;
        private CheckEdit submitUsageStatistics;
        private CheckEdit checkForConnectsAtStartup;
        private DevExpress.XtraEditors.GroupControl grpDocumentsRecovery;
        private ToadSpinEdit sedtDocumentsRecoverySaveInterval;
        private ToadLabel toadLabel3;
        private CheckEdit chkDocumentsAutoRecovery;
        private DevExpress.XtraEditors.LabelControl homepageAddressLabel;
        private DevExpress.XtraEditors.LabelControl startupActionLabel;
        private System.ComponentModel.Container components;

        /// <summary>
        /// The location box is editable only for CustomPage (1) and Editor (2). Choosing index 0
        /// also resets the text to the fixed online URL. Index 3 disables the box but keeps its
        /// text.
        /// </summary>
        private void startupAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            startupLocation.Enabled = startupAction.SelectedIndex == 1 || startupAction.SelectedIndex == 2;
            if (startupAction.SelectedIndex == 0)
            {
                startupLocation.Text = ToadSettings.ToadStudioOnlineURL;
            }
        }

        private void chkDocumentsAutoRecovery_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the recovery interval editable only while auto-recovery is on.
            sedtDocumentsRecoverySaveInterval.Enabled = chkDocumentsAutoRecovery.Checked;
        }

        private void notifyBackgroundProcessEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the timeout editable only while taskbar notification is on.
            notifyBackgroundProcessValue.Enabled = notifyBackgroundProcessEnable.Checked;
        }

    }
}
