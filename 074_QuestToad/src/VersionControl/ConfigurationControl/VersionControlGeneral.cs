/*
 * Provides a settings page where the user picks a version-control provider, enters login, password
 * and server, logs in, and sets the check-in and check-out comment options for
 * Configuration.ActiveSetting. Data goes both ways. RefreshUI, UpdateFields and UpdateChecks copy
 * the active setting into the controls with their change handlers detached, so loading values does
 * not write them back. When the user edits a control, its handler writes into
 * ActiveSetting.ProviderSetting and may call Configuration.RaiseConfigurationChanged. That event
 * reaches SettingChanged, which runs RefreshUI again. The provider's display XML decides which
 * fields are enabled, and SaveConfig stores the chosen provider path before handing off to
 * Configuration.SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Quest.Toad.Controls;
using Quest.Toad.Exceptions;
using Quest.Toad.Notification;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.VersionControl.ConfigurationControl.SettingClasses;
using Quest.Toad.Local;
using DevExpress.XtraBars;
using System.IO;
using Quest.VersionControl.Common;
using System.ServiceProcess;
using Quest.Tech.Generic;
using File = System.IO.File;

namespace Quest.Toad.VersionControl.ConfigurationControl
{
    /// <summary>
    /// Holds no copy of the provider settings. Every read and write goes to
    /// Configuration.ActiveSetting and Configuration.ActiveManager, so these must be set before
    /// most handlers do anything.
    /// </summary>
    public sealed class VersionControlGeneral : ConfigControl
    {
        /// <summary>
        /// Shared settings object. SaveConfig writes the chosen provider's path into it, and a
        /// provider change passes the active manager to it.
        /// </summary>
        private VersionControlSettings settings = VersionControlSettings.Instance;
        
        /// <summary>
        /// Set once the provider list has been loaded with internet providers allowed. From then
        /// on, entering the control does not reload the list.
        /// </summary>
        bool allowedInternet;

        private PopupMenu popupMenuFormat;
        private ToadLabel toadLabelProvider;
        private ComboBoxEdit cbeProvider;
        private IContainer components;
        private TextEdit tePassword;
        private TextEdit teLogin;
        private ToadLabel tlDatabase;
        private ToadLabel tlPassword;
        private ToadLabel tlLogin;
        private BarManager barManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private GroupControl gbRequire;
        private CheckEdit ceOutPrompt;
        private CheckEdit ceInPrompt;
        private GroupControl gbLogin;
        private SimpleButton sbtnProviderProperties;
        private TopControl topControl1;
        private CheckEdit ceOutRequire;
        private CheckEdit ceInRequire;
        private SimpleButton sbtnLogin;
        private ComboBoxEdit cbeServer;
        private PanelControl pnlBottom;
        private GroupControl gbOptions;
        private CheckEdit ceNoCheckInEditor;

        public VersionControlGeneral()
        {
            InitializeComponent();

            // Skips all work against live configuration when the form designer creates the
            // control.
            if (!Global.InDesignMode)
            {
                // Initialize must run before RefreshUI. It fills the provider combo that
                // UpdateFields searches for the active provider.
                Initialize();
                RefreshUI();
            }
        }
        
        private void Initialize()
        {
            HookEvents();

            Configuration.AddConfigControl(this);

            // The first load leaves internet providers out. VersionControlGeneral_Enter reloads
            // the list with them the first time the control gets focus.
            PopulateProviderList(false);

            UpdateServerList();
        }

        private void RefreshUI()
        {
            // With no active setting, the login and comment groups are disabled and nothing else
            // is updated. That keeps UpdateFields from dereferencing a null setting.
            gbLogin.Enabled = gbRequire.Enabled = (Configuration.ActiveSetting != null);
            if (Configuration.ActiveSetting == null)
                return;

            // The Login button stays usable only while the active manager reports it is not logged
            // in.
            sbtnLogin.Enabled = !Configuration.ActiveManager.IsLoggedIn;

            UpdateFields();
        }

        private void UpdateFields()
        {
            UpdateChecks();
            
            // The handlers are detached so that writing the stored values into the editors does
            // not fire LoginValue_Changed. That handler would re-encrypt the password, reset
            // CanLogin and possibly clear RootFolder.
            teLogin.EditValueChanged -= LoginValue_Changed;
            tePassword.EditValueChanged -= LoginValue_Changed;
            cbeServer.EditValueChanged -= LoginValue_Changed;
            cbeProvider.SelectedIndexChanged -= cbeProvider_SelectedIndexChanged;
            try
            {
                foreach (ProviderInfo pi in cbeProvider.Properties.Items)
                {
                    // A provider matches only when both its facility path and its subtype id equal
                    // the stored ones. One facility can appear several times with different
                    // subtypes. If nothing matches, the combo keeps its previous selection.
                    if (pi.Facility.Path.Equals(Configuration.ActiveSetting.ProviderSetting.ProviderIdentifier) && pi.SubtypeId == Configuration.ActiveSetting.ProviderSetting.SubtypeId)
                    {
                        cbeProvider.SelectedItem = pi;
                        sbtnProviderProperties.Enabled = Configuration.ActiveManager.HasProperties;
                        // The display XML is applied before the stored username is written below,
                        // so the stored username replaces any username the XML supplied.
                        UpdateDisplay(Configuration.ActiveManager.GetDisplayXML());
                        break;
                    }
                }

                UpdateServerList();
                
                teLogin.Text = Configuration.ActiveSetting.ProviderSetting.Username;
                // The password is kept encrypted in the setting and shown decrypted.
                // LoginValue_Changed encrypts it again on every edit.
                tePassword.Text = Encryption.Decrypt(Configuration.ActiveSetting.ProviderSetting.Password);
                cbeServer.Text = Configuration.ActiveSetting.ProviderSetting.Server;
            }
            finally
            {
                // The finally block reattaches the handlers even if decryption or a provider call
                // throws, so the editors never stay silent after a failed load.
                cbeProvider.SelectedIndexChanged += cbeProvider_SelectedIndexChanged;
                teLogin.EditValueChanged += LoginValue_Changed;
                tePassword.EditValueChanged += LoginValue_Changed;
                cbeServer.EditValueChanged += LoginValue_Changed;
            }
        }

        /// <summary>
        /// Copies the four comment flags and the editor check-in flag into the check boxes with
        /// their handlers detached. Otherwise cePrompt_CheckedChanged would write half-loaded
        /// values back into the setting.
        /// </summary>
        private void UpdateChecks()
        {
            ceInPrompt.CheckedChanged -= cePrompt_CheckedChanged;
            ceInRequire.CheckedChanged -= cePrompt_CheckedChanged;
            ceOutPrompt.CheckedChanged -= cePrompt_CheckedChanged;
            ceOutRequire.CheckedChanged -= cePrompt_CheckedChanged;
            ceNoCheckInEditor.CheckedChanged -= ceNoCheckInEditor_CheckedChanged;

            try
            {
                ceInPrompt.Checked = Configuration.ActiveSetting.PromptCheckinComment;
                ceInRequire.Checked = Configuration.ActiveSetting.RequireCheckinComment;
                ceOutPrompt.Checked = Configuration.ActiveSetting.PromptCheckoutComment;
                ceOutRequire.Checked = Configuration.ActiveSetting.RequireCheckoutComment;
                // A "require" box is usable only while its matching "prompt" box is checked.
                // cePrompt_CheckedChanged keeps the same rule.
                ceInRequire.Enabled = ceInPrompt.Checked;
                ceOutRequire.Enabled = ceOutPrompt.Checked;
                ceNoCheckInEditor.Checked = Configuration.ActiveSetting.NoCheckInFromEditor;
            }
            finally
            {
                ceNoCheckInEditor.CheckedChanged += ceNoCheckInEditor_CheckedChanged;
                ceInPrompt.CheckedChanged += cePrompt_CheckedChanged;
                ceInRequire.CheckedChanged += cePrompt_CheckedChanged;
                ceOutPrompt.CheckedChanged += cePrompt_CheckedChanged;
                ceOutRequire.CheckedChanged += cePrompt_CheckedChanged;
            }
        }

        /// <summary>
        /// Replaces the combo's items with the providers from RepositoryManager.GetProviderList.
        /// The current selection is not restored here.
        /// </summary>
        private void PopulateProviderList(bool allowInternet)
        {
            // The flag only ever goes from false to true, so calling later with false does not
            // reset it.
            if(allowInternet && !allowedInternet)
                allowedInternet = true;

            cbeProvider.Properties.Items.Clear();
            List<ProviderInfo> infoList = RepositoryManager.GetProviderList(allowInternet);
            foreach (ProviderInfo info in infoList)
            {
                cbeProvider.Properties.Items.Add(info);
            }
        }
        public override void SaveConfig()
        {
            ProviderInfo info = cbeProvider.SelectedItem as ProviderInfo;
            // With no provider selected, null is stored as the provider facility.
            settings.ProviderFacility = info != null ? info.Facility.Path : null;
            Configuration.SaveChanges(this);
        }
        /// <summary>
        /// Writes the newly chosen provider into the active setting. It then refreshes the
        /// properties button, registers the manager, resets project settings to the connection's
        /// defaults and applies the provider's display XML. If the provider cannot be loaded, it
        /// reports the problem and clears the selection.
        /// </summary>
        void cbeProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ProviderInfo info = cbeProvider.SelectedItem as ProviderInfo;
                if (info != null)
                {
                    Configuration.ActiveSetting.ProviderSetting.ProviderIdentifier = info.Facility.Path;
                    Configuration.ActiveSetting.ProviderSetting.SubtypeId = info.SubtypeId;
                    sbtnProviderProperties.Enabled = Configuration.ActiveManager.HasProperties;
                    // This and the following calls use Configuration.ActiveManager after the
                    // identifier has changed. They therefore work with the manager for the new
                    // provider, and this is where missing provider assemblies surface as the
                    // exceptions caught below.
                    settings.SetCustomObject(this.ParentForm, Configuration.ActiveManager);
                    Configuration.ActiveSetting.UpdateProjectSettings(ProjectSetting.GetDefault(Configuration.ActiveConnection));
                    UpdateDisplay(Configuration.ActiveManager.GetDisplayXML());
                }
                else
                {
                    // Clearing the selection, including the reset done by the catch blocks, comes
                    // back here with a null item and removes the provider identifier.
                    Configuration.ActiveSetting.ProviderSetting.ProviderIdentifier = null;
                }
                RefreshUI();
            }
            catch (FileLoadException ex)
            {
                NotificationManager.Exception(this, new InformationException(SystemIcons.Information, Global.GetString(typeof(VersionControlGeneral), "Unable to load files required for this provider.  Please make sure the client program required by the provider is installed.", new object[0]), ex));
                // Setting the index to -1 fires this handler again with no selection. That run
                // clears ProviderIdentifier and calls RefreshUI, so a provider that failed to load
                // is not left half-configured.
                cbeProvider.SelectedIndex = -1;
            }
            catch (FileNotFoundException ex)
            {
                NotificationManager.Exception(this, new InformationException(SystemIcons.Information, Global.GetString(typeof(VersionControlGeneral), "Unable to load files required for this provider.  Please make sure the client program and other prerequisites required by the provider are installed.", new object[0]), ex));
                cbeProvider.SelectedIndex = -1;
            }
            catch (InformationException ex)
            {
                NotificationManager.Exception(this, ex);
                cbeProvider.SelectedIndex = -1;
            }
            catch (Exception ex)
            {
                NotificationManager.Exception(this, new InformationException(SystemIcons.Information, Global.GetString(typeof(VersionControlGeneral), "Error when initializing this provider.  Please make sure the client program and other prerequisites required by the provider are installed.", new object[0]), ex));
                cbeProvider.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Enables or disables editors from the provider's display XML. An element is disabled only
        /// when its "enabled" attribute equals "false", compared without case. For example, a
        /// password element with enabled="FALSE" disables tePassword, while a missing element or
        /// enabled="no" leaves it enabled.
        /// </summary>
        void UpdateDisplay(XmlDocument doc)
        {
            if (doc != null)
            {
                XmlElement node;

                node = doc.SelectSingleNode("//username") as XmlElement;
                if (node != null && string.Equals(node.GetAttribute("enabled"), "false", StringComparison.InvariantCultureIgnoreCase))
                {
                    teLogin.Enabled = false;
                }
                else
                {
                    teLogin.Enabled = true;
                }
                // Non-empty text inside the username element is used as the login text, as a
                // default from the provider.
                if (node != null && !string.IsNullOrEmpty(node.InnerText))
                {
                    teLogin.Text = node.InnerText;
                }

                node = doc.SelectSingleNode("//password") as XmlElement;
                if (node != null && string.Equals(node.GetAttribute("enabled"), "false", StringComparison.InvariantCultureIgnoreCase))
                {
                    tePassword.Enabled = false;
                }
                else
                {
                    tePassword.Enabled = true;
                }

                node = doc.SelectSingleNode("//checkOutComment") as XmlElement;
                if (node != null && string.Equals(node.GetAttribute("enabled"), "false", StringComparison.InvariantCultureIgnoreCase))
                {
                    ceOutPrompt.Enabled = ceOutRequire.Enabled = false;
                }
                else
                {
                    ceOutPrompt.Enabled = true;
                    // When the check-out comment is allowed, the "require" box follows the
                    // "prompt" box instead of simply being enabled.
                    ceOutRequire.Enabled = ceOutPrompt.Checked;
                }

                node = doc.SelectSingleNode("//checkInComment") as XmlElement;
                if (node != null && string.Equals(node.GetAttribute("enabled"), "false", StringComparison.InvariantCultureIgnoreCase))
                {
                    ceInPrompt.Enabled = ceInRequire.Enabled = false;
                }
                else
                {
                    ceInPrompt.Enabled = true;
                    ceInRequire.Enabled = ceInPrompt.Checked;
                }
            }
            else
            {
                // With no XML, only the login and password editors are re-enabled. The comment
                // check boxes keep whatever state a previous provider's XML gave them.
                tePassword.Enabled = teLogin.Enabled = true;
            }
        }

        /// <summary>
        /// Reloads the server combo from the active manager's default server list. It shows the
        /// dropdown button only when there are defaults to pick from.
        /// </summary>
        private void UpdateServerList()
        {
            cbeServer.Properties.Items.Clear();

            if (Configuration.ActiveSetting != null)
            {
                List<string> list = null;
                if (Configuration.ActiveSetting != null)
                {
                    list = Configuration.ActiveManager.GetDefaultServerList();
                }
                if (list == null || list.Count == 0)
                {
                    // The server combo is created with two buttons, a dropdown and a second one. A
                    // count of 2 means the dropdown is still there, so it is removed from index 0
                    // and only the other button remains.
                    if (cbeServer.Properties.Buttons.Count == 2)
                        cbeServer.Properties.Buttons.RemoveAt(0);
                }
                else
                {
                    // Puts the dropdown button back in front when defaults exist and it was
                    // removed earlier.
                    if (cbeServer.Properties.Buttons.Count == 1)
                        cbeServer.Properties.Buttons.Insert(0, new EditorButton(ButtonPredefines.Combo));
                    cbeServer.Properties.Items.AddRange(list);

                    if (Configuration.ActiveSetting != null && !string.IsNullOrEmpty(Configuration.ActiveSetting.ProviderSetting.Server))
                    {
                        // A stored server that differs from the current text is applied through
                        // SelectedText, not SelectedIndex. The stored server need not be in the
                        // default list.
                        if (String.Compare(cbeServer.Text, Configuration.ActiveSetting.ProviderSetting.Server) != 0)
                            cbeServer.SelectedText = Configuration.ActiveSetting.ProviderSetting.Server;
                    }
                    else
                    {
                        // With no stored server, the first default server is selected.
                        cbeServer.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// One handler serves all four comment boxes. Each time, it writes all four flags, so the
        /// setting always matches the whole group.
        /// </summary>
        void cePrompt_CheckedChanged(object sender, EventArgs e)
        {
            if (Configuration.ActiveSetting != null)
            {
                Configuration.ActiveSetting.PromptCheckinComment = ceInPrompt.Checked;
                Configuration.ActiveSetting.RequireCheckinComment = ceInRequire.Checked;
                Configuration.ActiveSetting.PromptCheckoutComment = ceOutPrompt.Checked;
                Configuration.ActiveSetting.RequireCheckoutComment = ceOutRequire.Checked;
                ceInRequire.Enabled = ceInPrompt.Checked;
                ceOutRequire.Enabled = ceOutPrompt.Checked;
            }
        }

        #region Events
        /// <summary>
        /// The subscription lets changes raised anywhere, including by this control, bring the UI
        /// back in line through RefreshUI. Dispose removes it.
        /// </summary>
        private void HookEvents()
        {
            Configuration.ConfigurationChanged += SettingChanged;
        }

        void SettingChanged(object sender, EventArgs args)
        {
            RefreshUI();
        }

        private void UnhookEvents()
        {
            Configuration.ConfigurationChanged -= SettingChanged;
        }
        #endregion

        #region SCC Helpers
        /// <summary>
        /// Any exception from CheckLogin counts as a failed login and is not reported. The result
        /// is stored in CanLogin.
        /// </summary>
        void LoginToProvider()
        {
            try
            {
                Configuration.ActiveManager.CheckLogin();
                Configuration.ActiveSetting.ProviderSetting.CanLogin = true;
            }
            catch
            {
                Configuration.ActiveSetting.ProviderSetting.CanLogin = false;
            }
            if (Configuration.ActiveSetting.ProviderSetting.CanLogin)
            {
                bool selectedFolder = false;
                // Only a null RootFolder makes the manager prompt for a folder. An empty string
                // skips the prompt.
                if (Configuration.ActiveSetting.ProviderSetting.RootFolder == null)
                {
                    Configuration.ActiveManager.SelectFolder(Configuration.ActiveSetting.ProviderSetting.RootFolder, true, Configuration.ActiveManager.DetermineContext(null));
                    selectedFolder = true;
                }
                // A root folder the provider does not find is cleared together with the working
                // directory.
                if (!Configuration.ActiveManager.FolderExists(Configuration.ActiveSetting.ProviderSetting.RootFolder))
                {
                    Configuration.ActiveSetting.ProviderSetting.RootFolder = null;
                    Configuration.ActiveSetting.ProviderSetting.WorkingDirectory = null;
                }

                // The working directory is derived only when a folder was chosen by the prompt
                // above. It is computed from RootFolder after the existence check, so that value
                // may already be null.
                if (selectedFolder)
                    Configuration.ActiveSetting.ProviderSetting.WorkingDirectory = Configuration.ActiveManager.GetWorkingFolder(Configuration.ActiveSetting.ProviderSetting.RootFolder);
            }
            // The change is raised whether or not the login succeeded, so every listener
            // refreshes.
            Configuration.RaiseConfigurationChanged();
        }
        #endregion

        #region UI Events

        /// <summary>
        /// Copies the login fields into the provider setting and invalidates any earlier successful
        /// login. Every edit of the login, password or server lands here.
        /// </summary>
        private void LoginValue_Changed(object sender, EventArgs e)
        {
            if (Configuration.ActiveSetting != null)
            {
                Configuration.ActiveSetting.ProviderSetting.Username = teLogin.Text;
                Configuration.ActiveSetting.ProviderSetting.Password = Encryption.Encrypt(tePassword.Text);
                // The server is compared without regard to case. Only a real server change resets
                // RootFolder to an empty string, which LoginToProvider's null check does not treat
                // as unset.
                if (String.Compare(Configuration.ActiveSetting.ProviderSetting.Server, cbeServer.Text, true) != 0)
                    Configuration.ActiveSetting.ProviderSetting.RootFolder = String.Empty;
                Configuration.ActiveSetting.ProviderSetting.Server = cbeServer.Text;
                bool oldCanLogin = Configuration.ActiveSetting.ProviderSetting.CanLogin;
                Configuration.ActiveSetting.ProviderSetting.CanLogin = false;
                sbtnLogin.Enabled = true;
                // The change is raised only when CanLogin goes from true to false, so repeated
                // keystrokes do not trigger repeated refreshes.
                if (oldCanLogin)
                {
                    Configuration.RaiseConfigurationChanged();
                }
            }
        }
        /// <summary>
        /// Opens the provider's properties dialog. A cancel in that dialog ends quietly, without
        /// raising a change.
        /// </summary>
        private void sbtnSCCAdvanced_Click(object sender, EventArgs e)
        {
            ProviderInfo info = cbeProvider.SelectedItem as ProviderInfo;
            if (info != null)
            {
                try
                {
                    if (Configuration.ActiveSetting != null)
                    {
                        Configuration.ActiveManager.SetupProperties(this.ParentForm, true);
                        Configuration.RaiseConfigurationChanged();
                    }
                }
                catch (VersionControlCancelException)
                {
                }
            }
        }

        private void sbtnLogin_Click(object sender, EventArgs e)
        {
            // A root folder set without a working directory stops the login with an exception,
            // before any provider call is made.
            if (!string.IsNullOrEmpty(Configuration.ActiveSetting.ProviderSetting.RootFolder) && string.IsNullOrEmpty(Configuration.ActiveSetting.ProviderSetting.WorkingDirectory))
                throw new VersionControlException(Global.GetString(typeof(VersionControlGeneral), "No working directory specified", new object[0]));

            LoginToProvider();
        }

        private void cbeServer_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Only the non-dropdown button acts. The dropdown button just opens the default server
            // list.
            if (e.Button.Kind == ButtonPredefines.Ellipsis)
            {
                if (Configuration.ActiveSetting != null)
                {
                    try
                    {
                        // The typed values are stored first so SelectServer works with what is on
                        // screen, not with earlier saved values.
                        Configuration.ActiveSetting.ProviderSetting.Username = teLogin.Text;
                        Configuration.ActiveSetting.ProviderSetting.Password = Encryption.Encrypt(tePassword.Text);
                        Configuration.ActiveSetting.ProviderSetting.Server = cbeServer.Text;

                        // The provider's property dialog is shown first only when the provider has
                        // properties and none have been set up yet.
                        if(Configuration.ActiveManager.HasProperties && Configuration.ActiveSetting.ProviderSetting.CustomSettings == null)
                            Configuration.ActiveManager.SetupProperties(this.ParentForm, false);

                        Configuration.ActiveManager.SelectServer();

                        Configuration.RaiseConfigurationChanged();
                    }
                    catch (VersionControlCancelException)
                    {
                    }
                }
            }
        }

        private void VersionControlGeneral_Enter(object sender, EventArgs e)
        {
            // On the first focus, the provider list is reloaded with internet providers.
            // PopulateProviderList then sets the flag, so this happens once.
            if(!allowedInternet)
                PopulateProviderList(true);
        }
        #endregion

        /// <summary>
        /// Stores the editor check-in option directly. UpdateChecks detaches this handler while
        /// loading.
        /// </summary>
        private void ceNoCheckInEditor_CheckedChanged(object sender, EventArgs e)
        {
            if (Configuration.ActiveSetting != null)
            {
                Configuration.ActiveSetting.NoCheckInFromEditor = ceNoCheckInEditor.Checked;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Removes the configuration-changed subscription so Configuration no longer calls
                // RefreshUI on a disposed control.
                UnhookEvents();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer-built layout. The server combo gets two buttons here, a dropdown plus a second
        /// one, which UpdateServerList and cbeServer_ButtonClick depend on. The handlers that
        /// UpdateFields and UpdateChecks detach and reattach are first wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VersionControlGeneral));
            this.cbeProvider = new DevExpress.XtraEditors.ComboBoxEdit();
            this.toadLabelProvider = new Quest.Toad.Controls.ToadLabel();
            this.sbtnProviderProperties = new DevExpress.XtraEditors.SimpleButton();
            this.gbLogin = new DevExpress.XtraEditors.GroupControl();
            this.cbeServer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.sbtnLogin = new DevExpress.XtraEditors.SimpleButton();
            this.tlLogin = new Quest.Toad.Controls.ToadLabel();
            this.tlDatabase = new Quest.Toad.Controls.ToadLabel();
            this.tlPassword = new Quest.Toad.Controls.ToadLabel();
            this.teLogin = new DevExpress.XtraEditors.TextEdit();
            this.tePassword = new DevExpress.XtraEditors.TextEdit();
            this.gbRequire = new DevExpress.XtraEditors.GroupControl();
            this.ceInRequire = new DevExpress.XtraEditors.CheckEdit();
            this.ceOutRequire = new DevExpress.XtraEditors.CheckEdit();
            this.ceOutPrompt = new DevExpress.XtraEditors.CheckEdit();
            this.ceInPrompt = new DevExpress.XtraEditors.CheckEdit();
            this.popupMenuFormat = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.topControl1 = new TopControl();
            this.gbOptions = new DevExpress.XtraEditors.GroupControl();
            this.ceNoCheckInEditor = new DevExpress.XtraEditors.CheckEdit();
            this.pnlBottom = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.cbeProvider.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbLogin)).BeginInit();
            this.gbLogin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbeServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teLogin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tePassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbRequire)).BeginInit();
            this.gbRequire.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ceInRequire.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceOutRequire.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceOutPrompt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceInPrompt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuFormat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbOptions)).BeginInit();
            this.gbOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ceNoCheckInEditor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlBottom)).BeginInit();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbeProvider
            // 
            resources.ApplyResources(this.cbeProvider, "cbeProvider");
            this.helpTopicProvider.SetHelpFile(this.cbeProvider, "");
            this.helpTopicProvider.SetHelpTopic(this.cbeProvider, "");
            this.cbeProvider.Name = "cbeProvider";
            this.cbeProvider.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbeProvider.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cbeProvider.SelectedIndexChanged += new System.EventHandler(this.cbeProvider_SelectedIndexChanged);
            // 
            // toadLabelProvider
            // 
            this.globalImageListManager.SetGlobalImages(this.toadLabelProvider, (string[])null);
            this.helpTopicProvider.SetHelpFile(this.toadLabelProvider, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabelProvider, "");
            resources.ApplyResources(this.toadLabelProvider, "toadLabelProvider");
            this.toadLabelProvider.Name = "toadLabelProvider";
            this.toolTip.SetSuperTip(this.toadLabelProvider, null);
            // 
            // sbtnProviderProperties
            // 
            this.globalImageListManager.SetGlobalImages(this.sbtnProviderProperties, (string[])null);
            this.helpTopicProvider.SetHelpFile(this.sbtnProviderProperties, "");
            this.helpTopicProvider.SetHelpTopic(this.sbtnProviderProperties, "");
            resources.ApplyResources(this.sbtnProviderProperties, "sbtnProviderProperties");
            this.sbtnProviderProperties.Name = "sbtnProviderProperties";
            this.sbtnProviderProperties.Click += new System.EventHandler(this.sbtnSCCAdvanced_Click);
            // 
            // gbLogin
            // 
            this.gbLogin.Controls.Add(this.sbtnProviderProperties);
            this.gbLogin.Controls.Add(this.cbeServer);
            this.gbLogin.Controls.Add(this.toadLabelProvider);
            this.gbLogin.Controls.Add(this.sbtnLogin);
            this.gbLogin.Controls.Add(this.cbeProvider);
            this.gbLogin.Controls.Add(this.tlLogin);
            this.gbLogin.Controls.Add(this.tlDatabase);
            this.gbLogin.Controls.Add(this.tlPassword);
            this.gbLogin.Controls.Add(this.teLogin);
            this.gbLogin.Controls.Add(this.tePassword);
            resources.ApplyResources(this.gbLogin, "gbLogin");
            this.helpTopicProvider.SetHelpFile(this.gbLogin, "");
            this.helpTopicProvider.SetHelpTopic(this.gbLogin, "");
            this.gbLogin.Name = "gbLogin";
            this.toolTip.SetSuperTip(this.gbLogin, null);
            // 
            // cbeServer
            // 
            this.helpTopicProvider.SetHelpFile(this.cbeServer, "");
            this.helpTopicProvider.SetHelpTopic(this.cbeServer, "");
            resources.ApplyResources(this.cbeServer, "cbeServer");
            this.cbeServer.Name = "cbeServer";
            this.cbeServer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cbeServer.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbeServer_ButtonClick);
            this.cbeServer.EditValueChanged += new System.EventHandler(this.LoginValue_Changed);
            // 
            // sbtnLogin
            // 
            this.globalImageListManager.SetGlobalImages(this.sbtnLogin, (string[])null);
            this.helpTopicProvider.SetHelpFile(this.sbtnLogin, "");
            this.helpTopicProvider.SetHelpTopic(this.sbtnLogin, "");
            resources.ApplyResources(this.sbtnLogin, "sbtnLogin");
            this.sbtnLogin.Name = "sbtnLogin";
            this.sbtnLogin.Click += new System.EventHandler(this.sbtnLogin_Click);
            // 
            // tlLogin
            // 
            this.globalImageListManager.SetGlobalImages(this.tlLogin, (string[])null);
            this.helpTopicProvider.SetHelpFile(this.tlLogin, "");
            this.helpTopicProvider.SetHelpTopic(this.tlLogin, "");
            resources.ApplyResources(this.tlLogin, "tlLogin");
            this.tlLogin.Name = "tlLogin";
            this.toolTip.SetSuperTip(this.tlLogin, null);
            // 
            // tlDatabase
            // 
            this.globalImageListManager.SetGlobalImages(this.tlDatabase, (string[])null);
            this.helpTopicProvider.SetHelpFile(this.tlDatabase, "");
            this.helpTopicProvider.SetHelpTopic(this.tlDatabase, "");
            resources.ApplyResources(this.tlDatabase, "tlDatabase");
            this.tlDatabase.Name = "tlDatabase";
            this.toolTip.SetSuperTip(this.tlDatabase, null);
            // 
            // tlPassword
            // 
            this.globalImageListManager.SetGlobalImages(this.tlPassword, (string[])null);
            this.helpTopicProvider.SetHelpFile(this.tlPassword, "");
            this.helpTopicProvider.SetHelpTopic(this.tlPassword, "");
            resources.ApplyResources(this.tlPassword, "tlPassword");
            this.tlPassword.Name = "tlPassword";
            this.toolTip.SetSuperTip(this.tlPassword, null);
            // 
            // teLogin
            // 
            this.helpTopicProvider.SetHelpFile(this.teLogin, "");
            this.helpTopicProvider.SetHelpTopic(this.teLogin, "");
            resources.ApplyResources(this.teLogin, "teLogin");
            this.teLogin.Name = "teLogin";
            this.teLogin.EditValueChanged += new System.EventHandler(this.LoginValue_Changed);
            // 
            // tePassword
            // 
            resources.ApplyResources(this.tePassword, "tePassword");
            this.helpTopicProvider.SetHelpFile(this.tePassword, "");
            this.helpTopicProvider.SetHelpTopic(this.tePassword, "");
            this.tePassword.Name = "tePassword";
            this.tePassword.Properties.PasswordChar = '●';
            this.tePassword.EditValueChanged += new System.EventHandler(this.LoginValue_Changed);
            // 
            // gbRequire
            // 
            this.gbRequire.Controls.Add(this.ceInRequire);
            this.gbRequire.Controls.Add(this.ceOutRequire);
            this.gbRequire.Controls.Add(this.ceOutPrompt);
            this.gbRequire.Controls.Add(this.ceInPrompt);
            resources.ApplyResources(this.gbRequire, "gbRequire");
            this.helpTopicProvider.SetHelpFile(this.gbRequire, "");
            this.helpTopicProvider.SetHelpTopic(this.gbRequire, "");
            this.gbRequire.Name = "gbRequire";
            this.toolTip.SetSuperTip(this.gbRequire, null);
            // 
            // ceInRequire
            // 
            this.helpTopicProvider.SetHelpFile(this.ceInRequire, "");
            this.helpTopicProvider.SetHelpTopic(this.ceInRequire, "");
            resources.ApplyResources(this.ceInRequire, "ceInRequire");
            this.ceInRequire.Name = "ceInRequire";
            this.ceInRequire.Properties.Caption = resources.GetString("ceInRequire.Properties.Caption");
            this.ceInRequire.CheckedChanged += new System.EventHandler(this.cePrompt_CheckedChanged);
            // 
            // ceOutRequire
            // 
            this.helpTopicProvider.SetHelpFile(this.ceOutRequire, "");
            this.helpTopicProvider.SetHelpTopic(this.ceOutRequire, "");
            resources.ApplyResources(this.ceOutRequire, "ceOutRequire");
            this.ceOutRequire.Name = "ceOutRequire";
            this.ceOutRequire.Properties.Caption = resources.GetString("ceOutRequire.Properties.Caption");
            this.ceOutRequire.CheckedChanged += new System.EventHandler(this.cePrompt_CheckedChanged);
            // 
            // ceOutPrompt
            // 
            this.helpTopicProvider.SetHelpFile(this.ceOutPrompt, "");
            this.helpTopicProvider.SetHelpTopic(this.ceOutPrompt, "");
            resources.ApplyResources(this.ceOutPrompt, "ceOutPrompt");
            this.ceOutPrompt.Name = "ceOutPrompt";
            this.ceOutPrompt.Properties.Caption = resources.GetString("ceOutPrompt.Properties.Caption");
            this.ceOutPrompt.CheckedChanged += new System.EventHandler(this.cePrompt_CheckedChanged);
            // 
            // ceInPrompt
            // 
            this.helpTopicProvider.SetHelpFile(this.ceInPrompt, "");
            this.helpTopicProvider.SetHelpTopic(this.ceInPrompt, "");
            resources.ApplyResources(this.ceInPrompt, "ceInPrompt");
            this.ceInPrompt.Name = "ceInPrompt";
            this.ceInPrompt.Properties.Caption = resources.GetString("ceInPrompt.Properties.Caption");
            this.ceInPrompt.CheckedChanged += new System.EventHandler(this.cePrompt_CheckedChanged);
            // 
            // popupMenuFormat
            // 
            this.popupMenuFormat.Name = "popupMenuFormat";
            // 
            // barManager
            // 
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.globalImageListManager.SetGlobalImages(this.barManager, (string[])null);
            this.barManager.MaxItemId = 5;
            // 
            // barDockControlTop
            // 
            this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
            this.toolTip.SetSuperTip(this.barDockControlTop, null);
            // 
            // barDockControlBottom
            // 
            this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
            this.toolTip.SetSuperTip(this.barDockControlBottom, null);
            // 
            // barDockControlLeft
            // 
            this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
            this.toolTip.SetSuperTip(this.barDockControlLeft, null);
            // 
            // barDockControlRight
            // 
            this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
            this.toolTip.SetSuperTip(this.barDockControlRight, null);
            // 
            // topControl1
            // 
            resources.ApplyResources(this.topControl1, "topControl1");
            this.helpTopicProvider.SetHelpFile(this.topControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.topControl1, "");
            this.topControl1.Name = "topControl1";
            this.toolTip.SetSuperTip(this.topControl1, null);
            // 
            // gbOptions
            // 
            this.gbOptions.Controls.Add(this.ceNoCheckInEditor);
            resources.ApplyResources(this.gbOptions, "gbOptions");
            this.helpTopicProvider.SetHelpFile(this.gbOptions, "");
            this.helpTopicProvider.SetHelpTopic(this.gbOptions, "");
            this.gbOptions.Name = "gbOptions";
            this.toolTip.SetSuperTip(this.gbOptions, null);
            // 
            // ceNoCheckInEditor
            // 
            this.helpTopicProvider.SetHelpFile(this.ceNoCheckInEditor, "");
            this.helpTopicProvider.SetHelpTopic(this.ceNoCheckInEditor, "");
            resources.ApplyResources(this.ceNoCheckInEditor, "ceNoCheckInEditor");
            this.ceNoCheckInEditor.Name = "ceNoCheckInEditor";
            this.ceNoCheckInEditor.Properties.Caption = resources.GetString("ceNoCheckInEditor.Properties.Caption");
            this.ceNoCheckInEditor.CheckedChanged += new System.EventHandler(this.ceNoCheckInEditor_CheckedChanged);
            // 
            // pnlBottom
            // 
            this.pnlBottom.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlBottom.Controls.Add(this.gbOptions);
            this.pnlBottom.Controls.Add(this.gbRequire);
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.helpTopicProvider.SetHelpFile(this.pnlBottom, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlBottom, "");
            this.pnlBottom.Name = "pnlBottom";
            this.toolTip.SetSuperTip(this.pnlBottom, null);
            // 
            // VersionControlGeneral
            // 
            this.Controls.Add(this.gbLogin);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.topControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "111");
            this.Name = "VersionControlGeneral";
            resources.ApplyResources(this, "$this");
            this.toolTip.SetSuperTip(this, null);
            this.Enter += new System.EventHandler(this.VersionControlGeneral_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.cbeProvider.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbLogin)).EndInit();
            this.gbLogin.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbeServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teLogin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tePassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbRequire)).EndInit();
            this.gbRequire.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ceInRequire.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceOutRequire.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceOutPrompt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceInPrompt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuFormat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbOptions)).EndInit();
            this.gbOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ceNoCheckInEditor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlBottom)).EndInit();
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
