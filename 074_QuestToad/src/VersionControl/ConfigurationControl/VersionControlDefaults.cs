/*
 * Shows the active setting's version control folder, working folder and file name formats, and
 * writes user edits back into Configuration.ActiveSetting. Outside design mode the constructor
 * subscribes to Configuration.ConfigurationChanged and registers the control, so every
 * configuration change reruns RefreshUI, which fills the fields through UpdateFields. Code that
 * writes to an editor first detaches that editor's change handler and reattaches it in a finally
 * block, so filling a field is not treated as a user edit. The file name format popup is built on
 * first use, and Dispose removes its items from the bar manager they were added to.
 */
using System;
using System.Xml;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Quest.VersionControl.Common;
using Quest.Toad.Db;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Trl;
using Quest.Toad.Map;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Controls;
using Quest.Toad.Processing;

namespace Quest.Toad.VersionControl.ConfigurationControl {
    public sealed partial class VersionControlDefaults: ConfigControl {
        /// <summary>
        /// Holds the menu items created by BuildPopupMenu. Dispose walks this list to remove each
        /// item from the main form's bar manager, which is shared beyond this control.
        /// </summary>
        private ArrayList itemList = new ArrayList();
        private VersionControlSettings settings = VersionControlSettings.Instance;
        /// <summary>
        /// workingFolderOk and folderOk record whether the last fill produced a non-empty path. The
        /// EditValueChanged handlers set them back to false on any later change of the editor
        /// value.
        /// </summary>
        private bool workingFolderOk;
        private bool folderOk;

        /// <summary>
        /// Makes BuildPopupMenu run its body once. Dispose checks this flag before removing items.
        /// </summary>
        private bool popupMenuBuilt;
        private DevExpress.XtraBars.PopupMenu popupMenuFormat;

        #region Constructor

        public VersionControlDefaults() {
            InitializeComponent();

            // In design mode the control skips hooking Configuration events and filling fields,
            // leaving only the designer layout.
            if (!Global.InDesignMode) {
                Initialize();
                RefreshUI();
            }
        }

        #endregion

        #region Startup

        private void Initialize() {
            HookEvents();
            Configuration.AddConfigControl(this);
        }

        private void RefreshUI() {
            // With no active setting, both groups are disabled and the method returns before any
            // code that reads ActiveSetting.
            gbLocations.Enabled = gbFilename.Enabled = (Configuration.ActiveSetting != null);

            if (Configuration.ActiveSetting == null)
                return;

            UpdateFields();

            // A file-controlled setting hides the file name group.
            gbFilename.Visible = !Configuration.ActiveSetting.FileControl;

            if (!string.IsNullOrEmpty(Configuration.ActiveSetting.ProviderSetting.ProviderIdentifier)) {
                // A provider id ending in "SourceSafe" gets the project caption, and any other
                // non-empty id gets the folder caption. An empty id leaves the caption as it is.
                if (Configuration.ActiveSetting.ProviderSetting.ProviderIdentifier.EndsWith("SourceSafe")) {
                    tlFolder.Text = Global.GetString(typeof(VersionControlDefaults), "Version control project:");
                }
                else {
                    tlFolder.Text = Global.GetString(typeof(VersionControlDefaults), "Version control folder:");
                }
            }
        }

        #region Update Fields

        private void UpdateFields() {
            UpdateVCFolderUI(Configuration.ActiveSetting.ProviderSetting.RootFolder);

            // For mirror working folders, a setting with a root folder but no working directory
            // gets one derived from the root before the working folder field is filled below.
            if (Configuration.ActiveManager.WorkingFolderIsMirror()
                && Configuration.ActiveSetting.ProviderSetting.RootFolder != null
                && String.IsNullOrEmpty(Configuration.ActiveSetting.ProviderSetting.WorkingDirectory)) {
                Configuration.ActiveSetting.ProviderSetting.WorkingDirectory =
                    Configuration.ActiveManager.GetWorkingFolder(Configuration.ActiveSetting.ProviderSetting.RootFolder);
            }

            // beFolder is enabled only when the provider setting can log in.
            this.beFolder.Enabled = Configuration.ActiveSetting.ProviderSetting.CanLogin;
            this.beWorkingFolder.Enabled = Configuration.ActiveSetting.ProviderSetting.CanLogin;

            UpdateWorkingFolderUI(Configuration.ActiveSetting.ProviderSetting.WorkingDirectory);

            // For a file-controlled setting the create-format editor and its caption are disabled
            // and the editor is read-only.
            tlFileNameCreateCaption.Enabled = beFileNameCreate.Enabled = !Configuration.ActiveSetting.FileControl;

            beFileNameCreate.Properties.ReadOnly = Configuration.ActiveSetting.FileControl;
            beFileNameCreate.Refresh();

            // The handler copies the create text into both formats. If it stayed attached, setting
            // the create text would overwrite FileFormatChange before the next line reads it, so
            // both editors would end up showing the create format.
            beFileNameCreate.TextChanged -= beFileNameCreate_TextChanged;

            try {
                beFileNameCreate.Text = Configuration.ActiveSetting.ProjectSetting.FileFormatCreate;
                beFileNameChange.Text = Configuration.ActiveSetting.ProjectSetting.FileFormatChange;
                // IsAnalystsApp hides the file name group even when the setting is not file
                // controlled.
                if (MapValidation.IsAnalystsApp()) {
                    gbFilename.Visible = false;
                }
            }
            finally {
                // Reattaching in finally restores the handler even if reading the formats throws.
                beFileNameCreate.TextChanged += new EventHandler(beFileNameCreate_TextChanged);
            }


            // figure out the sample file names
            UpdateFormatExamples();
        }

        #endregion

        #endregion

        #region Config Control related

        public override void SaveConfig() {
            Configuration.SaveChanges(this);
        }
        #endregion

        #region HookEvents

        private void HookEvents() {
            // This subscription is removed again in UnhookEvents, which Dispose calls.
            Configuration.ConfigurationChanged += new EventHandler(SettingChanged);
        }

        /// <summary>
        /// Each configuration change re-reads the whole UI from the active setting.
        /// </summary>
        private void SettingChanged(object sender, EventArgs args) {
            RefreshUI();
        }

        #endregion

        #region Folder Selection

        /// <summary>
        /// Puts the text into the editor with its handler detached. If the text is empty, a root
        /// folder is set and the provider can log in, the default working folder is stored into the
        /// setting and used for the rest of the method.
        /// </summary>
        private void UpdateWorkingFolderUI(string text) {
            this.beWorkingFolder.EditValueChanged -= new EventHandler(beWorkingFolder_EditValueChanged);

            try {
                this.beWorkingFolder.Text = text;

                if (String.IsNullOrEmpty(text) && Configuration.ActiveSetting.ProviderSetting.RootFolder != null &&
                    Configuration.ActiveSetting.ProviderSetting.CanLogin) {
                    Configuration.ActiveSetting.ProviderSetting.WorkingDirectory = text = 
                        ProjectSetting.GetDefaultWorkingFolder(Configuration.ActiveManager);

                }

                // A non-empty path that does not exist is created, including missing parent
                // folders. If creation throws, the finally block still reattaches the handler
                // before the exception leaves the method.
                if (!string.IsNullOrEmpty(text) && !System.IO.Directory.Exists(text))
                    System.IO.Directory.CreateDirectory(text);

                this.beWorkingFolder.Enabled = true;
                // The flag reflects the path after any default was substituted.
                workingFolderOk = !string.IsNullOrEmpty(text);
            }
            finally {
                this.beWorkingFolder.EditValueChanged += new EventHandler(beWorkingFolder_EditValueChanged);
            }
        }

        /// <summary>
        /// Same detach, fill and reattach pattern as the working folder, with no default or
        /// directory creation.
        /// </summary>
        private void UpdateVCFolderUI(string text) {
            this.beFolder.EditValueChanged -= new EventHandler(beFolder_EditValueChanged);

            try {
                this.beFolder.Text = text;
                folderOk = !string.IsNullOrEmpty(text);
            }
            finally {
                this.beFolder.EditValueChanged += new EventHandler(beFolder_EditValueChanged);
            }
        }

        #endregion

        #region Unhook

        private void UnhookEvents() {
            Configuration.ConfigurationChanged -= new EventHandler(SettingChanged);
        }
        #endregion

        #region Events

        /// <summary>
        /// Any edit marks the folder as unverified. The update methods that set the flag true
        /// detach this handler first.
        /// </summary>
        private void beFolder_EditValueChanged(object sender, EventArgs e) {
            folderOk = false;
        }

        private void beWorkingFolder_EditValueChanged(object sender, EventArgs e) {
            workingFolderOk = false;
        }

        /// <summary>
        /// The menu is built on first click, then shown at the cursor inside a Busy using block.
        /// </summary>
        private void beFileNameCreate_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
            BuildPopupMenu();

            using (Busy busy = new Busy())
            {
                popupMenuFormat.ShowPopup(MousePosition);
            }
        }

        #region Build PopUp Menu

        /// <summary>
        /// For each //item node with both display and id attributes, this adds one button. The
        /// caption is the display value wrapped in braces, for example display "Owner" gives
        /// "{Owner}", and the Tag is the bare value. The id value is only checked for presence.
        /// With no active connection the menu stays empty, but the flag is still set.
        /// </summary>
        private void BuildPopupMenu() {
            if (popupMenuBuilt)
                return;
            // The manager must be set here because each BarButtonItem below is constructed with
            // popupMenuFormat.Manager.
            popupMenuFormat.Manager = Global.MainForm.BarManager;
            if (Configuration.ActiveConnection != null) {
                XmlDocument doc = new XmlDocument();
                // The format XML is copied into a new document through its OuterXml, and the
                // //item query runs on that copy.
                doc.InnerXml = Configuration.ActiveConnection.GetVersionControlExtension().GetVCFileFormatXml().OuterXml;

                XmlNodeList nodes = doc.SelectNodes("//item");
                foreach (XmlNode node in nodes) {
                    XmlNode DisplayNode = node.Attributes.GetNamedItem("display");
                    XmlNode IDNode = node.Attributes.GetNamedItem("id");

                    if (DisplayNode != null && IDNode != null) {
                        DevExpress.XtraBars.BarButtonItem bbi = new DevExpress.XtraBars.BarButtonItem(popupMenuFormat.Manager, "{" + DisplayNode.Value + "}");
                        bbi.Tag = DisplayNode.Value;

                        bbi.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_ItemClick);
                        popupMenuFormat.AddItem(bbi);
                        itemList.Add(bbi);
                    }
                }
            }

            popupMenuBuilt = true;
        }

        /// <summary>
        /// Appends the chosen token to the create format and copies the result to the change
        /// format, so both stay identical. For example, "{A}" plus tag "B" becomes "{A}{B}".
        /// UpdateFormatExamples then writes the new format into the editors.
        /// </summary>
        private void bbi_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            string tag = e.Item.Tag as string;
            if (!string.IsNullOrEmpty(tag)) {
                ProjectSetting setting = Configuration.ActiveSetting.ProjectSetting;
                setting.FileFormatCreate += "{" + tag + "}";
                setting.FileFormatChange = setting.FileFormatCreate;
            }
            UpdateFormatExamples();
        }

        /// <summary>
        /// With no active connection or setting, both example labels are cleared and the editors
        /// are left untouched.
        /// </summary>
        private void UpdateFormatExamples() {
            if (Configuration.ActiveConnection == null || Configuration.ActiveSetting == null) {
                tlExampleCreate.Text = string.Empty;
                tlExampleChange.Text = string.Empty;
                return;
            }

            // Setting beFileNameCreate.Text below would otherwise fire the TextChanged handler,
            // which calls this method again.
            beFileNameCreate.TextChanged -= beFileNameCreate_TextChanged;

            try {
                BaseTrl trl = null;
                Connection con = Configuration.ActiveConnection;

                // The sample object path depends on the provider. SqlServer gets an AdventureWorks
                // address table, and any other provider gets a MOVIE_SCHEMA table, each appended
                // to the connection's base trl.
                if (Configuration.ActiveConnection.Provider.Type == "SqlServer")
                    trl = new BaseTrl(con.TypeTrl.Parser.BaseTrl + "/TABLE/AdventureWorks/Address//Person", con);
                else
                    trl = new BaseTrl(con.TypeTrl.Parser.BaseTrl + "/TABLE/MOVIE_SCHEMA/TITLE_TABLE/", con);

                // Both editors get the format rendered with a null trl, and both example labels
                // get the same create format rendered for the sample object. An exception from
                // either call leaves the remaining fields as they were.
                beFileNameChange.Text = beFileNameCreate.Text =
                    con.GetVersionControlExtension().GetVCFileName(null, Configuration.ActiveSetting.ProjectSetting.FileFormatCreate, false);
                tlExampleChange.Text = tlExampleCreate.Text =
                    con.GetVersionControlExtension().GetVCFileName(trl, Configuration.ActiveSetting.ProjectSetting.FileFormatCreate, false);
            }
            catch (Exception) { }
            finally {
                beFileNameCreate.TextChanged += new EventHandler(beFileNameCreate_TextChanged);
            }
        }

        #endregion

        /// <summary>
        /// A null result from the picker means nothing was chosen. Otherwise the manager updates
        /// both the root and the working directory, and both editors are reloaded from its setting.
        /// </summary>
        private void beFolder_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
            string current = beFolder.Text;
            string folder = Configuration.ActiveManager.SelectFolder(current, true,
                                                                     Configuration.ActiveManager.DetermineContext(null));

            if (folder != null) {
                Configuration.ActiveManager.UpdateFolderWorkingDirectory(folder);
                beFolder.Text = Configuration.ActiveManager.Setting.ProviderSetting.RootFolder;
                beWorkingFolder.Text = Configuration.ActiveManager.Setting.ProviderSetting.WorkingDirectory;
            }
        }

        private void beWorkingFolder_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
            // The old root and working directory are kept so that a failed validation can restore
            // both values.
            string oldRoot = Configuration.ActiveSetting.ProviderSetting.RootFolder;
            string oldDir = Configuration.ActiveSetting.ProviderSetting.WorkingDirectory;
            string folder = Configuration.ActiveManager.SelectWorkingFolder(
                beWorkingFolder.Text, Configuration.ActiveSetting.ProviderSetting.RootFolder);

            if (!String.IsNullOrEmpty(folder)) {
                Configuration.ActiveSetting.ProviderSetting.WorkingDirectory = beWorkingFolder.Text = folder;

                try {
                    // beFolder is reloaded from the setting after validation, so it shows the root
                    // folder as it stands once validation has run.
                    Configuration.ActiveManager.ValidateWorkingDirectory();
                    beFolder.Text = Configuration.ActiveSetting.ProviderSetting.RootFolder;
                }
                catch (Quest.VersionControl.Common.VersionControlException ex) {
                    // On a VersionControlException, both values are restored in the setting and in
                    // the editors, and the message is shown. Other exception types are not caught
                    // here.
                    beFolder.Text = Configuration.ActiveSetting.ProviderSetting.RootFolder = oldRoot;
                    beWorkingFolder.Text = Configuration.ActiveSetting.ProviderSetting.WorkingDirectory = oldDir;
                    ConfirmationForm.Show(Global.GetString(typeof(VersionControlDefaults), "Invalid working directory specified"), new ConfExtra(ex.Message));
                }
            }
        }

        #endregion

        /// <summary>
        /// Typing writes the same text to the create and change formats, then refreshes the
        /// examples. With no active setting only the refresh runs, and it clears the example
        /// labels.
        /// </summary>
        private void beFileNameCreate_TextChanged(object sender, EventArgs e) {
            if (Configuration.ActiveSetting != null) {
                Configuration.ActiveSetting.ProjectSetting.FileFormatCreate = Configuration.ActiveSetting.ProjectSetting.FileFormatChange = this.beFileNameCreate.Text;
            }
            UpdateFormatExamples();
        }
    }
}
