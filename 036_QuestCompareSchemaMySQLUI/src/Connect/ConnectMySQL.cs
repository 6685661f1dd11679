using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using Quest.Compare.General.UI;
using Quest.Compare.General.SysInterfaces;
using DevExpress.XtraEditors.Repository;
using Quest.Compare.General.Sys;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.MySQL.DBModel;

using Collection=System.Collections.Generic;

namespace Quest.Compare.Schema.MySQL.UI.Connect
{
    partial class ConnectMySQL
    {
        #region Member variables and constants

        // They are defined in the code behin file


        // The value that should be set to a DB combo when
        // we fail to fetch a database list
        private string m_EmptyDBText = My_UI_Connect_None;


        // Reference-counted disable DB list operations
        private int nCountDisabledCalls = 0;

        	/// <summary>
        /// Use this string resource when we fail to fetch databases
        /// </summary>
        public static readonly string My_UI_Connect_None = ResourceLoader.GetResString("My_UI_Connect_None");
        


        #endregion

        #region Interface fields and properties

        /////////////////////
        // Properties /////////////////////////////////////////////////////////////
        /////////////////////

        // Controls visibility

        // Control visibility
        /// <summary>
        ///  Get/set advanced options' visibility
        /// </summary>
        public bool ShowAdvOptions
        {
            get { return this.connectOptions1.Visible; }
            set
            {
                // Each setter writes only on a real change, which avoids raising the control's
                // change events needlessly.
                if (this.connectOptions1.Visible != value)
                {
                    this.connectOptions1.Visible = value;
                }
            }
        }



        /// <summary>
        /// Get/set Host
        /// </summary>
        public string Host
        {
            get
            {
                return this.te_host.Text;
            }

            set
            {
                // Changing the text raises EditValueChanged, which raises DataChanged unless
                // InProgress is set.
                if (this.te_host.Text != value)
                {
                    this.te_host.Text = value;
                }
            }
        }

        /// <summary>
        /// Get/set User
        /// </summary>
        public string User
        {
            get
            {
                return this.te_User.Text;
            }

            set
            {
                if (this.te_User.Text != value)
                {
                    this.te_User.Text = value;
                }
            }

        }

        /// <summary>
        /// Get/set Password
        /// </summary>
        public string Password
        {
            get
            {
                return this.te_password.Text;
            }

            set
            {
                if (this.te_password.Text != value)
                {
                    this.te_password.Text = value;
                }
            }
        }

        /// <summary>
        /// Get/set Database
        /// </summary>
        public string Database
        {
            get
            {
                return this.cbe_Database.Text;
            }

            set
            {
                if (this.cbe_Database.Text != value)
                {
                    this.cbe_Database.Text = value;
                }
            }
        }



        /// <summary>
        /// Get/set Protocol
        /// </summary>
        public string Protocol
        {
            get
            {
                return this.connectOptions1.Protocol;
            }
            set
            {
                if (this.connectOptions1.Protocol != value)
                {
                    this.connectOptions1.Protocol = value;
                }
                
            }
        }

        /// <summary>
        /// Get/set Port
        /// </summary>
        public string Port
        {
            get
            {
                return this.connectOptions1.Port;
            }
            set
            {
                if (this.connectOptions1.Port != value)
                {
                    this.connectOptions1.Port = value;
                }

            }
        }

        /// <summary>
        /// Get/set Timeout
        /// </summary>
        public int Timeout
        {
            get
            {
                return this.connectOptions1.Timeout;
            }
            set
            {
                if (this.connectOptions1.Timeout != value)
                {
                    this.connectOptions1.Timeout = value;
                }

            }
        }

        /// <summary>
        /// Get/set Security
        /// </summary>
        public string Security
        {
            get
            {
                return this.connectOptions1.Security;
            }
            set
            {
                if (this.connectOptions1.Security != value)
                {
                    this.connectOptions1.Security = value;
                }

            }
        }

       

		/// <summary>
		/// Set this while filling fields programmatically, so DataChanged is not raised for each
		/// edit.
		/// </summary>
		private bool m_InProgress;

        /// <summary>
        /// Get/set progress flag
        /// </summary>
        public bool InProgress
        {
            get
            {
                return m_InProgress;
            }

            set
            {
                if (m_InProgress != value)
                {
                    m_InProgress = value;
                }
            }
        }


        // Set DB list enabled
        // We use a reference counting to allow recursive DBList_Enabled calls
        // Every DBList_Enabled call (disabled or not) increments a reference counter
        // Disable DB list operations (when a reference counter > 0)
        /// <summary>
        /// Set DB list visible state.
        /// </summary>
        /// <returns>
        /// Reference counting
        /// </returns>
        public int SetDBList_Enabled()
        {
            // The combo is re-enabled only when the counter drops to zero or below. Nested disable
            // calls therefore need matching enable calls. Example: two disables followed by one
            // enable leave the counter at 1, so the combo stays disabled.
            if (--nCountDisabledCalls <= 0)
            {
                this.cbe_Database.Enabled = true;
            }

            // The remaining count is returned so callers can check the nesting balance.
            return nCountDisabledCalls;
        }

        /// <summary>
        /// Disable DB list 
        /// </summary>
        /// <returns>
        /// Reference counting
        /// </returns>
        public int SetDBList_Disabled()
        {
            // Every disable increments the counter, even when the combo is already disabled.
            if (++nCountDisabledCalls > 0)
            {
                this.cbe_Database.Enabled = false;
            }
            
            return nCountDisabledCalls;
        }

        
        /// <summary>
        /// Get/set the combo box with DB list.
        /// </summary>
        public string[] DBList
        {
            get
            {
                // Items are converted with Convert.ToString, so a null item becomes an empty
                // string.
                string[] names = new string[this.cbe_Database.Properties.Items.Count];

                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = Convert.ToString(this.cbe_Database.Properties.Items[i]);
                }

                return names;
            }

            set
            {
                // The selection is remembered before the list is replaced and restored only if the
                // name survives. If it does not, the typed text is kept.
                string sel = this.cbe_Database.Text;

                this.cbe_Database.Properties.Items.Clear();
                // A null value passed to AddRange is not guarded here.
                this.cbe_Database.Properties.Items.AddRange(value);

                int pos = this.cbe_Database.Properties.Items.IndexOf(sel);

                if (pos >= 0)
                {
                    this.cbe_Database.SelectedIndex = pos;
                }
            }
        }

        /// <summary>
        /// Get advanced connection options
        /// </summary>
        public ConnectOptions Options
        {
            get { return connectOptions1; }
        }

        /// <summary>
        /// Get/set parent group box text
        /// </summary>
        public string GroupBoxText
        {
            get
            {
                return gb_Connect.Text;
            }

            set
            {
                if (gb_Connect.Text != value)
                {
                    gb_Connect.Text = value;
                }
            }
        }

        /// <summary>
        /// Set this text to DB combo when no dvalues are fetched
        /// </summary>
        public string EmptyDBText
        {
            get
            {
                return this.m_EmptyDBText;
            }
            set
            {
                m_EmptyDBText = value;
            }
        }

        private ConnectParams m_ConnectParameters;
        /// <summary>
        /// Return connect parameters
        /// </summary>
        public ConnectParams ConnectParameters
        {
            // Every read refreshes the same instance from the controls. Callers holding the
            // returned object see later edits after the next read.
            get
            {
                AssignParameters();
                return m_ConnectParameters;
            }
        }

        /////////////////////
        // Events /////////////////////////////////////////////////////////////////
        /////////////////////

        
        /// <summary>
        /// All fields are filled
        /// </summary>
        public bool IsFilled
        {
            get
            {
                // Host, User and Database must all be non-empty. The password and the advanced
                // options are not required.
                return Host.Length > 0 &&
                       User.Length > 0 &&
                       Database.Length > 0;
            }
        }


        /// <summary>
        /// Fill a combo with DB list on demand (when a combo pops up)
        /// </summary>
        public FillComboEventHandler FillDBItems;


        /// <summary>
        /// This event is raised when the advanced options' visibility changes.
        /// </summary>
        public event EventHandler OptionsChanged;

        /// <summary>
        /// This event is to be raised on any values changing.
        /// </summary>
        public event EventHandler DataChanged;








        #endregion


	
        private void AssignParameters()
        {
            // Fields are copied one by one into the persistent object rather than replacing it, so
            // references already handed out stay valid.
            m_ConnectParameters.User = this.User;
            m_ConnectParameters.Password = this.Password;
            m_ConnectParameters.Database = this.Database;
            m_ConnectParameters.Host = this.Host;
            m_ConnectParameters.Password = this.Password;

            ConnectOptions options = this.Options;

            m_ConnectParameters.Port = options.Port;
            m_ConnectParameters.Protocol = options.Protocol;
            m_ConnectParameters.Security = options.Security;
            m_ConnectParameters.Timeout = options.Timeout;

        }

        /// <summary>
        /// Initialize some items
        /// </summary>
        private void MyInitializeComponents()
        {
            // Resets to the resource text, replacing whatever the field initializer set.
            EmptyDBText = My_UI_Connect_None;

            // Must be created before ConnectParameters is first read, or AssignParameters would
            // dereference null.
            m_ConnectParameters = new ConnectParams();
            this.cbe_Database.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.cbe_Database_QueryPopUp);
        }

        /// <summary>
        /// OnLoad
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }


        private void te_host_EditValueChanged(object sender, EventArgs e)
        {
            // Edits made while InProgress is set are not reported as user changes.
            if (InProgress)
                return;

            OnDataChanged(false);
        }

        /// <summary>
        /// The needDBRefresh argument is not used by this body. DataChanged is always raised with
        /// empty args.
        /// </summary>
        private void OnDataChanged(bool needDBRefresh)
        {
            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }



    }

}
