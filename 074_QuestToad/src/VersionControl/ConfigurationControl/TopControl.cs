/*
 * Lets the user pick the active version-control repository setting from a combo box and enable,
 * deactivate or delete it. The control listens to Configuration.ConfigurationChanged and rebuilds
 * the list through RefreshUI, which detaches that listener and the combo and Enable handlers while
 * PopulateList runs, so its own selection changes and notifications do not re-enter it. Picking an
 * item, or the list moving to a different item, makes that setting active and raises
 * ConfigurationChanged for other listeners. Icon 215 marks an enabled setting and 214 a disabled
 * one.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Gui.Confirmations;
using Quest.VersionControl.Common;

namespace Quest.Toad.VersionControl.ConfigurationControl
{
	public sealed partial class TopControl : BaseUserControl
    {
		public TopControl() 
        {
            InitializeComponent();
            this.cbeSetting.Properties.SmallImages = Util.Global.ImageList;
            // At design time only two sample items are added, so no configuration is read and no
            // event is hooked.
            if( !Util.Global.InDesignMode )
            {
                this.Initialize();
                this.RefreshUI();
            }
            else
            {
                this.cbeSetting.Properties.Items.Add( new DevExpress.XtraEditors.Controls.ImageComboBoxItem( "TestEnabled", "Test", 215 ) );
                this.cbeSetting.Properties.Items.Add( new DevExpress.XtraEditors.Controls.ImageComboBoxItem( "TestDisabled", "Test", 214 ) );
            }
		}

        private void Initialize()
        {
            this.HookEvents();
            // In the analysts application the combo box is disabled; PopulateList also leaves it
            // empty there.
            if ( Map.MapValidation.IsAnalystsApp() )
            {
                this.cbeSetting.Enabled = false;
            }
        }

        private void HookEvents()
        {
            Configuration.ConfigurationChanged += new EventHandler(this.SettingChanged);
        }

        private void UnhookEvents()
        {
            // Removing a newly created delegate works because delegates compare equal when they
            // share the same target and method.
            Configuration.ConfigurationChanged -= new EventHandler(this.SettingChanged);
        }

        private void SettingChanged(object sender, EventArgs args)
        {
            this.RefreshUI();
        }

        private void RefreshUI()
        {
            // Handlers are detached so PopulateList can change the selection and call SetSetting
            // without this control reacting to its own change; the finally block reattaches them
            // even on the early return or an exception.
            this.UnhookEvents();
            cbeSetting.SelectedIndexChanged -= new EventHandler(cbeSetting_SelectedIndexChanged);
            sbtnEnable.Click -= new EventHandler(sbtnEnable_Click);
            try
            { 
                PopulateList( true );
                if( Configuration.ActiveSetting == null )
                {
                    return;
                }
                sbtnDeactivate.Enabled = Configuration.ActiveSetting.Enabled;
                sbtnEnable.Enabled = ! this.sbtnDeactivate.Enabled;
            }
            finally
            {
                cbeSetting.SelectedIndexChanged += new EventHandler(cbeSetting_SelectedIndexChanged);
                sbtnEnable.Click += new EventHandler(sbtnEnable_Click);
                this.HookEvents();
            }
        }

        private void PopulateList( bool fromRefreshUI )
        {
            // Get the previously selected item
            RepositorySetting oldSetting = null;
            // Remembered so that a changed selection can be detected after the list is rebuilt;
            // values are compared by reference.
            if( cbeSetting.SelectedItem != null )
            {
                oldSetting = (RepositorySetting) ((DevExpress.XtraEditors.Controls.ImageComboBoxItem) cbeSetting.SelectedItem).Value;
            }
            this.cbeSetting.Properties.Items.Clear();
            int selectIndex = -1;

            // Fill the the combo-box and set the selected index
            System.Collections.Generic.List<RepositorySetting> list = RepositorySetting.GetSettingList();
            foreach( RepositorySetting setting in list )
            {
                // In the analysts application no item is added: each pass hides Delete and skips,
                // so the list ends up empty.
                if ( Map.MapValidation.IsAnalystsApp() ) 
                {
                    this.sbtnDelete.Visible = false;
                    continue;
                }
                // Select the "real" setting if it exist
                if( Configuration.ActiveSetting != null && setting.ConnectionId == Configuration.ActiveSetting.ConnectionId )
                {
                    // An item matches the active setting when the connection ids are equal and
                    // either the database ids are equal or the item has no database id and the
                    // active setting is server level; its icon follows the active setting's
                    // Enabled flag rather than the item's.
                    if( setting.DatabaseId == Configuration.ActiveSetting.DatabaseId 
                    || (string.IsNullOrEmpty( setting.DatabaseId ) 
                    && Configuration.ActiveSetting.ServerLevel) )
                    {
                        DevExpress.XtraEditors.Controls.ImageComboBoxItem item1 = 
                            new DevExpress.XtraEditors.Controls.ImageComboBoxItem( setting.ToString(), setting, Configuration.ActiveSetting.Enabled ? 215 : 214 );
                        selectIndex = this.cbeSetting.Properties.Items.Add( item1 );
                        continue;
                    }
                }
                DevExpress.XtraEditors.Controls.ImageComboBoxItem item = 
                    new DevExpress.XtraEditors.Controls.ImageComboBoxItem( setting.ToString(), setting, setting.Enabled ? 215 : 214 );
                int index = this.cbeSetting.Properties.Items.Add( item );
                // With no active setting, an item whose connection id matches the current
                // connection's type, ignoring case, and whose database id is null or equals the
                // connection's last schema is selected and made active.
                if( Configuration.ActiveSetting == null && Util.Global.CurrentConnection != null
                && string.Compare( setting.ConnectionId, RepositorySetting.GetConnectionId(Util.Global.CurrentConnection.TypeTrl), StringComparison.CurrentCultureIgnoreCase ) == 0 )
                {
                    if( setting.DatabaseId == null || string.Compare( setting.DatabaseId, Util.Global.CurrentConnection.LastSchema, StringComparison.CurrentCultureIgnoreCase ) == 0 )
                    {
                        selectIndex = index;
                        Configuration.SetSetting( setting, Util.Global.CurrentConnection );
                    }
                }
            }
            // No item selected
            if( selectIndex == -1 )
            {
                // Nothing matched, so fall back to the first item if any; the handler is called by
                // hand because during RefreshUI its event is detached, and only when the item
                // differs from the one selected before.
                if( this.cbeSetting.Properties.Items.Count > 0 )
                {
                    this.cbeSetting.SelectedIndex = 0;
                    if( ((DevExpress.XtraEditors.Controls.ImageComboBoxItem) this.cbeSetting.SelectedItem).Value != oldSetting )
                    {
                        // Selected item has changed
                        this.cbeSetting_SelectedIndexChanged( null, null );
                    }
                }
                return;
            }
            // Selected index has changed
            if( ! fromRefreshUI && selectIndex == this.cbeSetting.SelectedIndex )
            {
                // Reached only when called with false and the match is already selected: the
                // setting is not reapplied and only ConfigurationChanged is raised.
                Configuration.RaiseConfigurationChanged();
                return;
            }
            this.cbeSetting.SelectedIndex = selectIndex;
            if( ((DevExpress.XtraEditors.Controls.ImageComboBoxItem) this.cbeSetting.SelectedItem).Value != oldSetting )
            {
                // Selected item has changed
                this.cbeSetting_SelectedIndexChanged( null, null );
            }
        }

        /// <summary>
        /// Makes the chosen item's setting active with no connection, then notifies every
        /// ConfigurationChanged listener; it expects an item to be selected.
        /// </summary>
        private void cbeSetting_SelectedIndexChanged( object sender, EventArgs e )
        {
            // Set the selected repository
            Configuration.SetSetting( (RepositorySetting) ((DevExpress.XtraEditors.Controls.ImageComboBoxItem) cbeSetting.SelectedItem).Value, null );
            Configuration.RaiseConfigurationChanged();
        }

        private void sbtnEnable_Click(object sender, EventArgs e)
        {
            if ( Configuration.ActiveSetting != null )
            {
                // Acts as a toggle: a disabled setting is checked and enabled, an enabled one is
                // disabled.
                if ( ! Configuration.ActiveSetting.Enabled )
                {
                    try 
                    {
                        // Enabling requires a server, a working directory and a passing
                        // working-directory check; any VersionControlException is shown to the
                        // user and leaves the setting disabled.
                        if ( string.IsNullOrEmpty( Configuration.ActiveSetting.ProviderSetting.Server ) )
                        {
                            throw new VersionControlException( Util.Global.GetString(typeof(TopControl),"No server specified") );
                        }
                        if ( string.IsNullOrEmpty( Configuration.ActiveSetting.ProviderSetting.WorkingDirectory ) )
                        {
                            throw new VersionControlException( Util.Global.GetString(typeof(TopControl),"No working directory specified") );
                        }
                        Configuration.ActiveManager.ValidateWorkingDirectory();
                        Configuration.ActiveSetting.Enabled = true;
                    }
                    catch( VersionControlException error )
                    {
                        Notification.NotificationManager.Exception( this, error );
                        Configuration.ActiveSetting.Enabled = false;
                    }
                }
                else
                {
                    Configuration.ActiveSetting.Enabled = false;
                }
                // The inner assignment sets Deactivate to the setting's Enabled flag and Enable to
                // the opposite, so exactly one of the two buttons is active.
                this.sbtnEnable.Enabled = ! 
                    ( this.sbtnDeactivate.Enabled = Configuration.ActiveSetting.Enabled );
                Configuration.RaiseConfigurationChanged();
            }
        }

        private void sbtnDeactivate_Click(object sender, EventArgs e)
        {
            if ( Configuration.ActiveSetting != null )
            {
                Configuration.ActiveSetting.Enabled = false;
                this.sbtnEnable.Enabled = ! 
                    ( this.sbtnDeactivate.Enabled = Configuration.ActiveSetting.Enabled );
                Configuration.RaiseConfigurationChanged();
            }
        }

        private void sbtnDelete_Click(object sender, EventArgs e)
        {
            // Nothing is removed unless the user answers Yes to the confirmation.
            if ( Configuration.ActiveSetting != null )
            {
                DialogResult answer = 
                    ConfirmationForm.Show( ConfirmationButtons.YesNo, 
                        Util.Global.GetString(typeof(TopControl),"Version Control"), 
                        Util.Global.GetString(typeof(TopControl),"This operation cannot be undone.\r\nDelete setting \"{0}\"?", Configuration.ActiveSetting.Name ) );
                if ( answer == DialogResult.Yes )
                {
                    RepositorySetting deleted = Configuration.ActiveSetting;
                    Configuration.RemoveSetting( deleted );
                }
            }
        }
	}
}
