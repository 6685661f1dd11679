/*
 * Configuration page that shows the object version-control settings for the active repository
 * setting. It registers with Configuration and listens for ConfigurationChanged, refreshing the
 * embedded ObjectVersionControl each time. Saving is handed back to Configuration, and Dispose
 * removes the event handler.
 */
using System;
using System.Windows.Forms;
using Quest.Toad.VersionControl.SetupWizard;
using Quest.Toad.Util;
using Quest.Toad.VersionControl.Forms;
using Quest.VersionControl.Common;
using Quest.Toad.Gui;
using Quest.Toad.VersionControl;
using Quest.Toad.Settings;
using DevExpress.XtraEditors;
using Quest.VersionControl;
using DevExpress.XtraGrid;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.DXErrorProvider;

namespace Quest.Toad.VersionControl.ConfigurationControl
{
    public sealed partial class VersionControlObjects : Quest.Toad.Settings.ConfigControl
    {
        private VersionControlSettings settings = VersionControlSettings.Instance;

        public VersionControlObjects()
        {
            InitializeComponent();
            
            // In the designer only the layout is built, so no configuration events are hooked and
            // no settings are read.
            if (!Global.InDesignMode)
            {
                Initialize();
                RefreshUI();
            }
        }

        private void Initialize()
        {
            HookEvents();
            Configuration.AddConfigControl(this);
        }

        private void RefreshUI()
        {
            // The control is enabled only when there is an active manager. It receives the setting
            // and connection only when an active setting exists; otherwise it keeps what it showed
            // before.
            objectVersionControl.Enabled = (Configuration.ActiveManager != null);

            if (Configuration.ActiveSetting == null)
                return;

            objectVersionControl.SetRepositorySetting(Configuration.ActiveSetting, Configuration.ActiveConnection);
        }

        public override void SaveConfig()
        {
            Configuration.SaveChanges(this);
        }

        #region Event Handlers

        private void HookEvents()
        {
            Configuration.ConfigurationChanged += new EventHandler(Instance_SettingChanged);
        }

        private void Instance_SettingChanged(object sender, EventArgs args)
        {
            RefreshUI();
        }

        private void UnhookEvents()
        {
            // Removing a newly created delegate works because delegates with the same target and
            // method compare equal.
            Configuration.ConfigurationChanged -= new EventHandler(Instance_SettingChanged);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                UnhookEvents();
            }
            base.Dispose(disposing);
        }
    }
}
