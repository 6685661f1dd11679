/*
 * A settings page that shows and edits the version control provider, server, credentials and
 * folder locations of Configuration.ActiveSetting. Construction registers the page with
 * Configuration and subscribes to ConfigurationChanged, and every such event re-renders through
 * RefreshUI and UpdateFields. User edits flow back through LoginValue_Changed into
 * ActiveSetting.ProviderSetting, with the password stored encrypted. The buttons delegate to
 * Configuration.ActiveManager and then raise ConfigurationChanged, which triggers the same
 * re-render. The provider list is first filled without an internet query, and again with one the
 * first time the page is entered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using Quest.Toad.Controls;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.VersionControl.Common;

namespace Quest.Toad.VersionControl.ConfigurationControl {
  /// <summary>
  /// ToolboxItem(false) keeps the control out of the designer toolbox.
  /// </summary>
  [ToolboxItem(false)]
  public sealed class VersionControlConfigurations : ConfigControl
  {
    /// <summary>
    /// Becomes true once PopulateProviderList runs with internet allowed and never goes back, so
    /// the Enter handler triggers the internet query at most once.
    /// </summary>
    private bool allowedInternet = false;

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
    private GroupControl gbLogin;
    private SimpleButton sbtnProviderProperties;
    private TopControl topControl1;
    private SimpleButton sbtnLogin;
    private ComboBoxEdit cbeServer;
    private GroupControl gbLocations;
    private ToadLabel tlFolder;
    private ToadLabel tlWorkingFolder;
    private TextEdit workingFolderTextEdit;
    private TextEdit vcFolderTextEdit;

    private VersionControlSettings settings = VersionControlSettings.Instance;

    /// <summary>
    /// Outside design mode only, because Initialize and RefreshUI reach into Configuration and the
    /// repository providers.
    /// </summary>
    public VersionControlConfigurations()
    {
      InitializeComponent();

      if (!Global.InDesignMode)
      {
        Initialize();

        RefreshUI();
      }
    }

    /// <summary>
    /// The event hook comes before the first server-list fill, so later ConfigurationChanged events
    /// refresh this page.
    /// </summary>
    private void Initialize()
    {
      HookEvents();

      Configuration.AddConfigControl(this);

      PopulateProviderList(false);   //Do not allow an internet query.

      // The change handler is detached so that preselecting a server does not write the still
      // empty fields back into the setting.
      teLogin.EditValueChanged -= new EventHandler(LoginValue_Changed);
      tePassword.EditValueChanged -= new EventHandler(LoginValue_Changed);
      cbeServer.EditValueChanged -= new EventHandler(LoginValue_Changed);
      try
      {
        // UpdateServerList may assign SelectedText or SelectedIndex, which would otherwise raise
        // EditValueChanged.
        UpdateServerList();
      }
      finally
      {
        // The handlers are reattached in finally, so user edits are still written back even if
        // filling the server list throws.
        teLogin.EditValueChanged += new EventHandler(LoginValue_Changed);
        tePassword.EditValueChanged += new EventHandler(LoginValue_Changed);
        cbeServer.EditValueChanged += new EventHandler(LoginValue_Changed);
      }
    }

    /// <summary>
    /// Refreshes the displayed information.
    /// </summary>
    private void RefreshUI()
    {
      //Update the enabled states.  If there is no active setting, then disable the login
      //the pane stuff.
      gbLogin.Enabled = !(Configuration.ActiveSetting == null);

      // With no active setting every field is blanked, and the method returns before ActiveManager
      // is touched.
      if (Configuration.ActiveSetting == null)
      {
        cbeProvider.Text = null;
        cbeServer.Text = null;
        tlFolder.Text = null;
        teLogin.Text = null;
        tePassword.Text = null;

        vcFolderTextEdit.Text = null;
        workingFolderTextEdit.Text = null;
        return;
      }

      // The button is enabled only while the manager reports no login; LoginValue_Changed turns it
      // on again after any credential edit.
      sbtnLogin.Enabled = !Configuration.ActiveManager.IsLoggedIn;

      //Update the display values.
      UpdateFields();

      // The label depends on the identifier's suffix. "...SourceSafe" gets the project label, any
      // other non-empty identifier gets the folder label, and an empty one leaves the label
      // unchanged.
      if (!string.IsNullOrEmpty(Configuration.ActiveSetting.ProviderSetting.ProviderIdentifier))
      {
        if (Configuration.ActiveSetting.ProviderSetting.ProviderIdentifier.EndsWith("SourceSafe"))
          tlFolder.Text = Global.GetString(GetType(), "Version control project:");
        else
          tlFolder.Text = Global.GetString(GetType(), "Version control folder:");
      }
    }

    /// <summary>
    /// Copies the active setting into the editors, then derives and shows the folder locations.
    /// </summary>
    private void UpdateFields()
    {
      // Without detaching, each assignment below would run LoginValue_Changed, re-encrypting the
      // password and possibly resetting RootFolder when the server text differs.
      teLogin.EditValueChanged -= new EventHandler(LoginValue_Changed);
      tePassword.EditValueChanged -= new EventHandler(LoginValue_Changed);
      cbeServer.EditValueChanged -= new EventHandler(LoginValue_Changed);

      try
      {
        // An item matches only when both Facility.Path and SubtypeId agree; if none matches, the
        // selection, the properties button and the enabled states are left as they were.
        foreach (ProviderInfo item in cbeProvider.Properties.Items) {
          if (item.Facility.Path.Equals(Configuration.ActiveSetting.ProviderSetting.ProviderIdentifier)
            && item.SubtypeId == Configuration.ActiveSetting.ProviderSetting.SubtypeId)
          {
            cbeProvider.SelectedItem = item;
            sbtnProviderProperties.Enabled = Configuration.ActiveManager.HasProperties;
            // Only the enabled states from this call last, because teLogin.Text is overwritten
            // with the stored username a few lines later.
            UpdateDisplay(Configuration.ActiveManager.GetDisplayXML());
            break;
          }
        }

        UpdateServerList();

        teLogin.Text = Configuration.ActiveSetting.ProviderSetting.Username;
        // The setting keeps the password encrypted; it is decrypted for display and encrypted
        // again in LoginValue_Changed.
        tePassword.Text = Encryption.Decrypt(Configuration.ActiveSetting.ProviderSetting.Password);
        cbeServer.Text = Configuration.ActiveSetting.ProviderSetting.Server;
      }
      finally
      {
        teLogin.EditValueChanged += new EventHandler(LoginValue_Changed);
        tePassword.EditValueChanged += new EventHandler(LoginValue_Changed);
        cbeServer.EditValueChanged += new EventHandler(LoginValue_Changed);
      }

      // These folder editors also carry LoginValue_Changed and are set after reattachment, so a
      // changed value here writes the editors' credentials back and enables the login button.
      UpdateVCFolderUI(Configuration.ActiveSetting.ProviderSetting.RootFolder);

      // A working directory is derived only when the manager mirrors folders, a root is set and no
      // working directory is stored yet; an existing value is kept.
      if (Configuration.ActiveManager.WorkingFolderIsMirror()
        && Configuration.ActiveSetting.ProviderSetting.RootFolder != null
        && string.IsNullOrEmpty(Configuration.ActiveSetting.ProviderSetting.WorkingDirectory))
      {
        Configuration.ActiveSetting.ProviderSetting.WorkingDirectory = Configuration.ActiveManager.GetWorkingFolder(Configuration.ActiveSetting.ProviderSetting.RootFolder);
      }

      UpdateWorkingFolderUI(Configuration.ActiveSetting.ProviderSetting.WorkingDirectory);
    }

    /// <summary>
    /// Retrieves the possible providers from the repository managers and populates the UI.
    /// Will be empty if there are no providers.
    /// </summary>
    private void PopulateProviderList(bool allowInternet)
    {
      if (allowInternet && !allowedInternet)
      {
        allowedInternet = true;
      }
      // Clearing first keeps repeated calls, offline and then online, from duplicating entries.
      cbeProvider.Properties.Items.Clear();

      List<ProviderInfo> providers = RepositoryManager.GetProviderList(allowInternet);

      foreach (ProviderInfo provider in providers)
      {
        cbeProvider.Properties.Items.Add(provider);
      }
    }

    /// <summary>
    /// Saving is delegated to Configuration, which receives this page.
    /// </summary>
    public override void SaveConfig()
    {
      Quest.Toad.VersionControl.ConfigurationControl.Configuration.SaveChanges(this);
    }

    /// <summary>
    /// Searches for username and password elements anywhere in the document. enabled="false" in any
    /// case disables the editor, while a missing element or any other value enables it. For
    /// example, &lt;username enabled="FALSE"&gt;dev&lt;/username&gt; disables teLogin and sets its
    /// text to dev. A null document enables both editors.
    /// </summary>
    private void UpdateDisplay(XmlDocument doc)
    {
      if (doc != null)
      {
        XmlElement element = doc.SelectSingleNode(@"//username") as XmlElement;
        if (element != null && string.Equals(element.GetAttribute("enabled"), "false", StringComparison.InvariantCultureIgnoreCase))
        {
          teLogin.Enabled = false;
        }
        else
        {
          teLogin.Enabled = true;
        }
        if (element != null && !string.IsNullOrEmpty(element.InnerText))
        {
          teLogin.Text = element.InnerText;
        }

        element = doc.SelectSingleNode(@"//password") as XmlElement;
        if (element != null && string.Equals(element.GetAttribute("enabled"), "false", StringComparison.InvariantCultureIgnoreCase))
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
        tePassword.Enabled = teLogin.Enabled = true;
      }
    }

    /// <summary>
    /// Rebuilds the server drop-down from the manager's defaults and adds or removes the drop-down
    /// button depending on whether any defaults exist.
    /// </summary>
    private void UpdateServerList()
    {
      //First clear the list
      cbeServer.Properties.Items.Clear();
      if (Configuration.ActiveSetting != null)
      {
        List<string> serverList = null;
        if (Configuration.ActiveSetting != null)
        {
          serverList = Configuration.ActiveManager.GetDefaultServerList();
        }

        if (serverList == null || serverList.Count == 0)
        {
          // The button count stands for whether the Combo button is present: two buttons means it
          // was inserted at index 0, one means only the other button remains.
          if (cbeServer.Properties.Buttons.Count == 2)
            cbeServer.Properties.Buttons.RemoveAt(0);
        }
        else
        {
          if (cbeServer.Properties.Buttons.Count == 1)
            cbeServer.Properties.Buttons.Insert(0, new EditorButton(ButtonPredefines.Combo));

          cbeServer.Properties.Items.AddRange(serverList);

          if (Configuration.ActiveSetting != null && !string.IsNullOrEmpty(Configuration.ActiveSetting.ProviderSetting.Server))
          {
            // The stored server replaces the shown text only when it differs ordinally; with no
            // stored server, the first default is selected.
            if (string.CompareOrdinal(cbeServer.Text, Configuration.ActiveSetting.ProviderSetting.Server) != 0)
            {
              cbeServer.SelectedText = Configuration.ActiveSetting.ProviderSetting.Server;
            }
          }
          else
          {
            cbeServer.SelectedIndex = 0;
          }
        }      
      }
    }

    /// <summary>
    /// Paired with UnhookEvents in Dispose, so a disposed page no longer receives RefreshUI calls.
    /// </summary>
    private void HookEvents()
    {
      Configuration.ConfigurationChanged += new EventHandler(SettingChanged);
    }

    private void SettingChanged(object sender, EventArgs args)
    {
      RefreshUI();
    }

    private void UnhookEvents()
    {
      Configuration.ConfigurationChanged -= new EventHandler(SettingChanged);
    }

    /// <summary>
    /// Tries to login using the given credentials, and then tries to select a root folder.
    /// IF there is an error, an exception is thrown to the caller.
    /// </summary>
    private void LoginToProvider()
    {
      // CheckLogin runs first so CanLogin reflects the current credentials.
      Configuration.ActiveManager.CheckLogin();

      if (Configuration.ActiveManager.CanLogin)
      {
        bool suscessfullyCreatedNewFolder = false;
        // With no root folder, the user picks one; the flag is set only if SelectFolder returns
        // without throwing, and it triggers the working-directory derivation below.
        if (Configuration.ActiveSetting.ProviderSetting.RootFolder == null)
        {
          Configuration.ActiveManager.SelectFolder(Configuration.ActiveSetting.ProviderSetting.RootFolder, true, Configuration.ActiveManager.DetermineContext(null));
          suscessfullyCreatedNewFolder = true;
        }
        // Root and working directory are cleared together, so neither remains pointing at a folder
        // the manager cannot find.
        if (!Configuration.ActiveManager.FolderExists(Configuration.ActiveSetting.ProviderSetting.RootFolder))
        {
          Configuration.ActiveSetting.ProviderSetting.RootFolder = null;
          Configuration.ActiveSetting.ProviderSetting.WorkingDirectory = null;
        }

        if (suscessfullyCreatedNewFolder)
        {
          Configuration.ActiveSetting.ProviderSetting.WorkingDirectory = Configuration.ActiveManager.GetWorkingFolder(Configuration.ActiveSetting.ProviderSetting.RootFolder);
        }
      }
      // Raised even when login is not possible, so RefreshUI re-reads IsLoggedIn and the stored
      // values.
      Configuration.RaiseConfigurationChanged();
    }

    /// <summary>
    /// Updates the config
    /// </summary>
    /// <param name="sender">Invokee</param>
    /// <param name="e">Args</param>
    private void LoginValue_Changed(object sender, EventArgs e)
    {
      // Any change to a hooked editor writes all three credential values. The server comparison
      // ignores case, so "Srv1" to "srv1" keeps RootFolder, while "srv1" to "srv2" sets it to an
      // empty string rather than null.
      if (Configuration.ActiveSetting != null)
      {
        Configuration.ActiveSetting.ProviderSetting.Username = teLogin.Text;
        Configuration.ActiveSetting.ProviderSetting.Password =
          Encryption.Encrypt(tePassword.Text);
        if (string.Compare(Configuration.ActiveSetting.ProviderSetting.Server, cbeServer.Text, StringComparison.OrdinalIgnoreCase) != 0)
        {
          Configuration.ActiveSetting.ProviderSetting.RootFolder = string.Empty;
        }

        Configuration.ActiveSetting.ProviderSetting.Server = cbeServer.Text;

        sbtnLogin.Enabled = true;
      }
    }

    private void sbtnSCCAdvanced_Click(object sender, EventArgs e)
    {
      // Without a selected provider the button does nothing.
      ProviderInfo provider = cbeProvider.SelectedItem as ProviderInfo;
      if (provider != null)
      {
        try
        {
          if (Configuration.ActiveSetting != null)
          {
            // OperationCanceledException from this call is swallowed below, so a cancelled dialog
            // raises no change event.
            Configuration.ActiveManager.SetupProperties(this.ParentForm, true, true);
            Configuration.RaiseConfigurationChanged();
          }
        }
        catch (OperationCanceledException)
        {
          //Ignore, since the user canceled.
        }
      }
    }

    private void sbtnLogin_Click(object sender, EventArgs e)
    {
      // Login is refused with an exception when a root folder is set but no working directory is.
      if (!string.IsNullOrEmpty(Configuration.ActiveSetting.ProviderSetting.RootFolder)
        && string.IsNullOrEmpty(Configuration.ActiveSetting.ProviderSetting.WorkingDirectory))
      {
        throw new Quest.VersionControl.Common.VersionControlException(Global.GetString(typeof(VersionControlConfigurations), "No working directory specified"));
      }
      // Reached only when no root folder is set or a working directory exists.
      LoginToProvider();
    }

    private void cbeServer_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
      // Only the ellipsis button acts; the current editor values are pushed into the setting first
      // so SelectServer works with them.
      if (e.Button.Kind == ButtonPredefines.Ellipsis && Configuration.ActiveSetting != null)
      {
        try
        {
          Configuration.ActiveSetting.ProviderSetting.Username = teLogin.Text;
          Configuration.ActiveSetting.ProviderSetting.Password =
            Encryption.Encrypt(tePassword.Text);
          Configuration.ActiveSetting.ProviderSetting.Server = cbeServer.Text;

          // Properties are set up first only when the manager has properties and none are stored
          // yet.
          if (Configuration.ActiveManager.HasProperties && Configuration.ActiveSetting.ProviderSetting.CustomSettings == null)
          {
            Configuration.ActiveManager.SetupProperties(this.ParentForm, false, true);
          }

          Configuration.ActiveManager.SelectServer();

          Configuration.RaiseConfigurationChanged();
        }
        catch (OperationCanceledException)
        {
          //Ignore, since the user canceled.
        }
      }
    }

    /// <summary>
    /// The first time the page gains focus, the provider list is re-fetched with the internet query
    /// allowed.
    /// </summary>
    private void VersionControlGeneral_Enter(object sender, EventArgs e)
    {
      if (!allowedInternet)
      {
        PopulateProviderList(true);
      }
    }

    private void UpdateWorkingFolderUI(string text)
    {
      workingFolderTextEdit.Text = text;
    }

    private void UpdateVCFolderUI(string text)
    {
      vcFolderTextEdit.Text = text;
    }

    /// <summary>
    /// Disposes designer components and then detaches from Configuration.ConfigurationChanged.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
        UnhookEvents();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout from resources and wires the events. Five editors route EditValueChanged
    /// to LoginValue_Changed: teLogin, tePassword and cbeServer, plus both folder editors.
    /// Initialize and UpdateFields detach only the first three.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(VersionControlConfigurations));
      SerializableAppearanceObject serializableAppearanceObject1 = new SerializableAppearanceObject();
      SerializableAppearanceObject serializableAppearanceObject2 = new SerializableAppearanceObject();
      SerializableAppearanceObject serializableAppearanceObject3 = new SerializableAppearanceObject();
      cbeProvider = new ComboBoxEdit();
      toadLabelProvider = new ToadLabel();
      sbtnProviderProperties = new SimpleButton();
      gbLogin = new GroupControl();
      cbeServer = new ComboBoxEdit();
      sbtnLogin = new SimpleButton();
      tlLogin = new ToadLabel();
      tlDatabase = new ToadLabel();
      tlPassword = new ToadLabel();
      teLogin = new TextEdit();
      tePassword = new TextEdit();
      popupMenuFormat = new PopupMenu(components);
      barManager = new BarManager(components);
      barDockControlTop = new BarDockControl();
      barDockControlBottom = new BarDockControl();
      barDockControlLeft = new BarDockControl();
      barDockControlRight = new BarDockControl();
      topControl1 = new TopControl();
      gbLocations = new GroupControl();
      tlFolder = new ToadLabel();
      tlWorkingFolder = new ToadLabel();
      vcFolderTextEdit = new TextEdit();
      workingFolderTextEdit = new TextEdit();
      ((ISupportInitialize)(cbeProvider.Properties)).BeginInit();
      ((ISupportInitialize)(gbLogin)).BeginInit();
      gbLogin.SuspendLayout();
      ((ISupportInitialize)(cbeServer.Properties)).BeginInit();
      ((ISupportInitialize)(teLogin.Properties)).BeginInit();
      ((ISupportInitialize)(tePassword.Properties)).BeginInit();
      ((ISupportInitialize)(popupMenuFormat)).BeginInit();
      ((ISupportInitialize)(barManager)).BeginInit();
      ((ISupportInitialize)(gbLocations)).BeginInit();
      gbLocations.SuspendLayout();
      ((ISupportInitialize)(vcFolderTextEdit.Properties)).BeginInit();
      ((ISupportInitialize)(workingFolderTextEdit.Properties)).BeginInit();
      SuspendLayout();
      // 
      // cbeProvider
      // 
      resources.ApplyResources(cbeProvider, "cbeProvider");
      helpTopicProvider.SetHelpFile(cbeProvider, "");
      helpTopicProvider.SetHelpTopic(cbeProvider, "");
      cbeProvider.Name = "cbeProvider";
      cbeProvider.Properties.Buttons.AddRange(new EditorButton[] {
        new EditorButton(((ButtonPredefines)(resources.GetObject("cbeProvider.Properties.Buttons"))), resources.GetString("cbeProvider.Properties.Buttons1"), ((int)(resources.GetObject("cbeProvider.Properties.Buttons2"))), ((bool)(resources.GetObject("cbeProvider.Properties.Buttons3"))), ((bool)(resources.GetObject("cbeProvider.Properties.Buttons4"))), ((bool)(resources.GetObject("cbeProvider.Properties.Buttons5"))), ((ImageLocation)(resources.GetObject("cbeProvider.Properties.Buttons6"))), ((Image)(resources.GetObject("cbeProvider.Properties.Buttons7"))), new KeyShortcut(Keys.None), serializableAppearanceObject1, resources.GetString("cbeProvider.Properties.Buttons8"), resources.GetObject("cbeProvider.Properties.Buttons9"), ((SuperToolTip)(resources.GetObject("cbeProvider.Properties.Buttons10"))), ((bool)(resources.GetObject("cbeProvider.Properties.Buttons11"))))});
      cbeProvider.Properties.ReadOnly = true;
      cbeProvider.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
      // 
      // toadLabelProvider
      // 
      resources.ApplyResources(toadLabelProvider, "toadLabelProvider");
      globalImageListManager.SetGlobalImages(toadLabelProvider, (string[])null);
      helpTopicProvider.SetHelpFile(toadLabelProvider, "");
      helpTopicProvider.SetHelpTopic(toadLabelProvider, "");
      toadLabelProvider.Name = "toadLabelProvider";
      // 
      // sbtnProviderProperties
      // 
      globalImageListManager.SetGlobalImages(sbtnProviderProperties, (string[])null);
      helpTopicProvider.SetHelpFile(sbtnProviderProperties, "");
      helpTopicProvider.SetHelpTopic(sbtnProviderProperties, "");
      resources.ApplyResources(sbtnProviderProperties, "sbtnProviderProperties");
      sbtnProviderProperties.Name = "sbtnProviderProperties";
      sbtnProviderProperties.Click += new EventHandler(sbtnSCCAdvanced_Click);
      // 
      // gbLogin
      // 
      resources.ApplyResources(gbLogin, "gbLogin");
      gbLogin.Controls.Add(sbtnProviderProperties);
      gbLogin.Controls.Add(cbeServer);
      gbLogin.Controls.Add(toadLabelProvider);
      gbLogin.Controls.Add(sbtnLogin);
      gbLogin.Controls.Add(cbeProvider);
      gbLogin.Controls.Add(tlLogin);
      gbLogin.Controls.Add(tlDatabase);
      gbLogin.Controls.Add(tlPassword);
      gbLogin.Controls.Add(teLogin);
      gbLogin.Controls.Add(tePassword);
      helpTopicProvider.SetHelpFile(gbLogin, "");
      helpTopicProvider.SetHelpTopic(gbLogin, "");
      gbLogin.Name = "gbLogin";
      // 
      // cbeServer
      // 
      helpTopicProvider.SetHelpFile(cbeServer, "");
      helpTopicProvider.SetHelpTopic(cbeServer, "");
      resources.ApplyResources(cbeServer, "cbeServer");
      cbeServer.Name = "cbeServer";
      cbeServer.Properties.Buttons.AddRange(new EditorButton[] {
        new EditorButton(((ButtonPredefines)(resources.GetObject("cbeServer.Properties.Buttons"))), resources.GetString("cbeServer.Properties.Buttons1"), ((int)(resources.GetObject("cbeServer.Properties.Buttons2"))), ((bool)(resources.GetObject("cbeServer.Properties.Buttons3"))), ((bool)(resources.GetObject("cbeServer.Properties.Buttons4"))), ((bool)(resources.GetObject("cbeServer.Properties.Buttons5"))), ((ImageLocation)(resources.GetObject("cbeServer.Properties.Buttons6"))), ((Image)(resources.GetObject("cbeServer.Properties.Buttons7"))), new KeyShortcut(Keys.None), serializableAppearanceObject2, resources.GetString("cbeServer.Properties.Buttons8"), resources.GetObject("cbeServer.Properties.Buttons9"), ((SuperToolTip)(resources.GetObject("cbeServer.Properties.Buttons10"))), ((bool)(resources.GetObject("cbeServer.Properties.Buttons11")))),
        new EditorButton(((ButtonPredefines)(resources.GetObject("cbeServer.Properties.Buttons12"))), resources.GetString("cbeServer.Properties.Buttons13"), ((int)(resources.GetObject("cbeServer.Properties.Buttons14"))), ((bool)(resources.GetObject("cbeServer.Properties.Buttons15"))), ((bool)(resources.GetObject("cbeServer.Properties.Buttons16"))), ((bool)(resources.GetObject("cbeServer.Properties.Buttons17"))), ((ImageLocation)(resources.GetObject("cbeServer.Properties.Buttons18"))), ((Image)(resources.GetObject("cbeServer.Properties.Buttons19"))), new KeyShortcut(Keys.None), serializableAppearanceObject3, resources.GetString("cbeServer.Properties.Buttons20"), resources.GetObject("cbeServer.Properties.Buttons21"), ((SuperToolTip)(resources.GetObject("cbeServer.Properties.Buttons22"))), ((bool)(resources.GetObject("cbeServer.Properties.Buttons23"))))});
      cbeServer.Properties.ReadOnly = true;
      cbeServer.ButtonClick += new ButtonPressedEventHandler(cbeServer_ButtonClick);
      cbeServer.EditValueChanged += new EventHandler(LoginValue_Changed);
      // 
      // sbtnLogin
      // 
      globalImageListManager.SetGlobalImages(sbtnLogin, (string[])null);
      helpTopicProvider.SetHelpFile(sbtnLogin, "");
      helpTopicProvider.SetHelpTopic(sbtnLogin, "");
      resources.ApplyResources(sbtnLogin, "sbtnLogin");
      sbtnLogin.Name = "sbtnLogin";
      sbtnLogin.Click += new EventHandler(sbtnLogin_Click);
      // 
      // tlLogin
      // 
      resources.ApplyResources(tlLogin, "tlLogin");
      globalImageListManager.SetGlobalImages(tlLogin, (string[])null);
      helpTopicProvider.SetHelpFile(tlLogin, "");
      helpTopicProvider.SetHelpTopic(tlLogin, "");
      tlLogin.Name = "tlLogin";
      // 
      // tlDatabase
      // 
      resources.ApplyResources(tlDatabase, "tlDatabase");
      globalImageListManager.SetGlobalImages(tlDatabase, (string[])null);
      helpTopicProvider.SetHelpFile(tlDatabase, "");
      helpTopicProvider.SetHelpTopic(tlDatabase, "");
      tlDatabase.Name = "tlDatabase";
      // 
      // tlPassword
      // 
      resources.ApplyResources(tlPassword, "tlPassword");
      globalImageListManager.SetGlobalImages(tlPassword, (string[])null);
      helpTopicProvider.SetHelpFile(tlPassword, "");
      helpTopicProvider.SetHelpTopic(tlPassword, "");
      tlPassword.Name = "tlPassword";
      // 
      // teLogin
      // 
      helpTopicProvider.SetHelpFile(teLogin, "");
      helpTopicProvider.SetHelpTopic(teLogin, "");
      resources.ApplyResources(teLogin, "teLogin");
      teLogin.Name = "teLogin";
      teLogin.EditValueChanged += new EventHandler(LoginValue_Changed);
      // 
      // tePassword
      // 
      resources.ApplyResources(tePassword, "tePassword");
      helpTopicProvider.SetHelpFile(tePassword, "");
      helpTopicProvider.SetHelpTopic(tePassword, "");
      tePassword.Name = "tePassword";
      tePassword.Properties.PasswordChar = '●';
      tePassword.EditValueChanged += new EventHandler(LoginValue_Changed);
      // 
      // popupMenuFormat
      // 
      popupMenuFormat.Name = "popupMenuFormat";
      // 
      // barManager
      // 
      barManager.DockControls.Add(barDockControlTop);
      barManager.DockControls.Add(barDockControlBottom);
      barManager.DockControls.Add(barDockControlLeft);
      barManager.DockControls.Add(barDockControlRight);
      barManager.Form = this;
      globalImageListManager.SetGlobalImages(barManager, (string[])null);
      barManager.MaxItemId = 5;
      // 
      // barDockControlTop
      // 
      barDockControlTop.CausesValidation = false;
      resources.ApplyResources(barDockControlTop, "barDockControlTop");
      helpTopicProvider.SetHelpFile(barDockControlTop, "");
      helpTopicProvider.SetHelpTopic(barDockControlTop, "");
      // 
      // barDockControlBottom
      // 
      barDockControlBottom.CausesValidation = false;
      resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
      helpTopicProvider.SetHelpFile(barDockControlBottom, "");
      helpTopicProvider.SetHelpTopic(barDockControlBottom, "");
      // 
      // barDockControlLeft
      // 
      barDockControlLeft.CausesValidation = false;
      resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
      helpTopicProvider.SetHelpFile(barDockControlLeft, "");
      helpTopicProvider.SetHelpTopic(barDockControlLeft, "");
      // 
      // barDockControlRight
      // 
      barDockControlRight.CausesValidation = false;
      resources.ApplyResources(barDockControlRight, "barDockControlRight");
      helpTopicProvider.SetHelpFile(barDockControlRight, "");
      helpTopicProvider.SetHelpTopic(barDockControlRight, "");
      // 
      // topControl1
      // 
      resources.ApplyResources(topControl1, "topControl1");
      helpTopicProvider.SetHelpFile(topControl1, "");
      helpTopicProvider.SetHelpTopic(topControl1, "");
      topControl1.Name = "topControl1";
      // 
      // gbLocations
      // 
      resources.ApplyResources(gbLocations, "gbLocations");
      gbLocations.Controls.Add(tlFolder);
      gbLocations.Controls.Add(tlWorkingFolder);
      gbLocations.Controls.Add(workingFolderTextEdit);
      gbLocations.Controls.Add(vcFolderTextEdit);
      helpTopicProvider.SetHelpFile(gbLocations, "");
      helpTopicProvider.SetHelpTopic(gbLocations, "");
      gbLocations.Name = "gbLocations";
      // 
      // tlFolder
      // 
      resources.ApplyResources(tlFolder, "tlFolder");
      globalImageListManager.SetGlobalImages(tlFolder, (string[])null);
      helpTopicProvider.SetHelpFile(tlFolder, "");
      helpTopicProvider.SetHelpTopic(tlFolder, "");
      tlFolder.Name = "tlFolder";
      // 
      // tlWorkingFolder
      // 
      resources.ApplyResources(tlWorkingFolder, "tlWorkingFolder");
      globalImageListManager.SetGlobalImages(tlWorkingFolder, (string[])null);
      helpTopicProvider.SetHelpFile(tlWorkingFolder, "");
      helpTopicProvider.SetHelpTopic(tlWorkingFolder, "");
      tlWorkingFolder.Name = "tlWorkingFolder";
      // 
      // vcFolderTextEdit
      // 
      helpTopicProvider.SetHelpFile(vcFolderTextEdit, "");
      helpTopicProvider.SetHelpTopic(vcFolderTextEdit, "");
      resources.ApplyResources(vcFolderTextEdit, "vcFolderTextEdit");
      vcFolderTextEdit.Name = "vcFolderTextEdit";
      vcFolderTextEdit.Properties.ReadOnly = true;
      vcFolderTextEdit.EditValueChanged += new EventHandler(LoginValue_Changed);
      // 
      // workingFolderTextEdit
      // 
      helpTopicProvider.SetHelpFile(workingFolderTextEdit, "");
      helpTopicProvider.SetHelpTopic(workingFolderTextEdit, "");
      resources.ApplyResources(workingFolderTextEdit, "workingFolderTextEdit");
      workingFolderTextEdit.Name = "workingFolderTextEdit";
      workingFolderTextEdit.Properties.ReadOnly = true;
      workingFolderTextEdit.EditValueChanged += new EventHandler(LoginValue_Changed);
      // 
      // VersionControlConfigurations
      // 
      Controls.Add(gbLocations);
      Controls.Add(gbLogin);
      Controls.Add(topControl1);
      Controls.Add(barDockControlLeft);
      Controls.Add(barDockControlRight);
      Controls.Add(barDockControlBottom);
      Controls.Add(barDockControlTop);
      helpTopicProvider.SetHelpFile(this, "Toad.chm");
      helpTopicProvider.SetHelpTopic(this, "111");
      Name = "VersionControlConfigurations";
      resources.ApplyResources(this, "$this");
      Enter += new EventHandler(VersionControlGeneral_Enter);
      ((ISupportInitialize)(cbeProvider.Properties)).EndInit();
      ((ISupportInitialize)(gbLogin)).EndInit();
      gbLogin.ResumeLayout(false);
      gbLogin.PerformLayout();
      ((ISupportInitialize)(cbeServer.Properties)).EndInit();
      ((ISupportInitialize)(teLogin.Properties)).EndInit();
      ((ISupportInitialize)(tePassword.Properties)).EndInit();
      ((ISupportInitialize)(popupMenuFormat)).EndInit();
      ((ISupportInitialize)(barManager)).EndInit();
      ((ISupportInitialize)(gbLocations)).EndInit();
      gbLocations.ResumeLayout(false);
      gbLocations.PerformLayout();
      ((ISupportInitialize)(vcFolderTextEdit.Properties)).EndInit();
      ((ISupportInitialize)(workingFolderTextEdit.Properties)).EndInit();
      ResumeLayout(false);
    }
  }
}
