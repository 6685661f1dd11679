/*
 * Shows the object-location editor for the active version-control setting as a panel in the
 * configuration area. Outside design mode, construction subscribes to
 * Configuration.ConfigurationChanged, registers the panel with Configuration, and then refreshes.
 * Each configuration change refreshes again: the editor is enabled only when an active setting
 * exists and is not file-controlled, and only then is it given the active manager and connection.
 * Saving writes the editor's locations first and then asks Configuration to save this panel's
 * changes, and disposing removes the event handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Controls;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace Quest.Toad.VersionControl.ConfigurationControl
{
  /// <summary>
  /// Useroption for the config control.
  /// </summary>
  public sealed class VersionControlLocations : ConfigControl
  {
    #region Fields (10) 

    private DevExpress.XtraBars.PopupMenu popupMenuFormat;
    private System.ComponentModel.IContainer components;
    private SetupWizard.ObjectLocationControl objectLocationControl;
    private DevExpress.XtraBars.BarManager barManager;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private TopControl topControl1;
    private VersionControlSettings settings = VersionControlSettings.Instance;

    #endregion Fields 

    #region Constructors (1) 

    public VersionControlLocations()
      : base()
    {
      InitializeComponent();
      
      // Skipped in design mode, so the designer never subscribes to Configuration or registers
      // this panel with it.
      if (!Global.InDesignMode)
      {
        Initialize();
        RefreshUI();
      }
    }

    #endregion Constructors 

    #region Methods (8) 

    // Private Methods (6) 

    private void Initialize()
    {
      HookEvents();
      
      // register user settings panel to config area
      Configuration.AddConfigControl(this);
    }
    private void RefreshUI()
    {
      // The && short-circuits, so a null ActiveSetting disables the editor without reading
      // FileControl.
      objectLocationControl.Enabled = (Configuration.ActiveSetting != null) && (!Configuration.ActiveSetting.FileControl);
      if (objectLocationControl.Enabled)
      {
        // Called only when enabled, so a disabled editor keeps whatever manager and connection it
        // last received.
        objectLocationControl.SetRepositoryManager(Configuration.ActiveManager, Configuration.ActiveConnection);
      }
    }
    /// <summary>
    /// override method that saves the config control
    /// </summary>
    public override void SaveConfig()
    {
      // Runs before SaveChanges so that whatever SaveLocations stores is already in place when the
      // changes are saved.
      objectLocationControl.SaveLocations();
      Configuration.SaveChanges(this);
    }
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
      // Delegates compare equal by target and method, so this new instance removes the handler
      // that HookEvents added.
      Configuration.ConfigurationChanged-= new EventHandler(SettingChanged);
    }

    protected override void Dispose( bool disposing )
    {
      if(disposing)
      {
        if (components != null) 
        {
          components.Dispose();
        }
        // The event's delegate references this control; without this step the event would keep
        // calling RefreshUI on a disposed panel.
        UnhookEvents();
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VersionControlLocations));
      this.objectLocationControl = new Quest.Toad.VersionControl.SetupWizard.ObjectLocationControl();
      this.popupMenuFormat = new DevExpress.XtraBars.PopupMenu(this.components);
      this.barManager = new DevExpress.XtraBars.BarManager(this.components);
      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      this.topControl1 = new Quest.Toad.VersionControl.ConfigurationControl.TopControl();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenuFormat)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
      this.SuspendLayout();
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
      this.toolTip.SetSuperTip(this.objectLocationControl, null);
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
      this.barManager.MaxItemId = 5;
      this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
      this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
      this.toolTip.SetSuperTip(this.barDockControlTop, null);
      this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
      this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
      this.toolTip.SetSuperTip(this.barDockControlBottom, null);
      this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
      this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
      this.toolTip.SetSuperTip(this.barDockControlLeft, null);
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
      // VersionControlLocations
      // 
      this.Controls.Add(this.objectLocationControl);
      this.Controls.Add(this.topControl1);
      this.Controls.Add(this.barDockControlLeft);
      this.Controls.Add(this.barDockControlRight);
      this.Controls.Add(this.barDockControlBottom);
      this.Controls.Add(this.barDockControlTop);
      this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
      this.helpTopicProvider.SetHelpTopic(this, "112");
      this.Name = "VersionControlLocations";
      resources.ApplyResources(this, "$this");
      this.toolTip.SetSuperTip(this, null);
      ((System.ComponentModel.ISupportInitialize)(this.popupMenuFormat)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
    #endregion Methods 

  }

}
