/*
 * A WinForms control that collects MySQL connection settings and packs them into a ConnectParams
 * object on demand. The settings are alias/host, user, password and database, plus advanced
 * options held in an embedded ConnectOptions panel. Reading ConnectParameters copies the current
 * field values into one cached ConnectParams instance, so every caller receives that same object.
 * The database list is filled by the FillDBItems delegate the host supplies, run from the Refresh
 * button. If ConnectionList is set before load, the alias combo becomes a pick list whose
 * selection replaces the cached parameters and reloads the fields. Edits in the four editors raise
 * DataChanged unless InProgress is set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Drawing;
using DevExpress.XtraEditors.Repository;
using Quest.Compare.Schema.MySQL.DBModel;

namespace Quest.Compare.Schema.MySQL.UI.Connect
{
    public class ConnectMySQL3 : UCBaseDC
        {
    #region Fields
            #region Private Fields

            private IContainer components;
            /// <summary>
            /// Text shown in the database combo when nothing is chosen; filling or clearing the
            /// list also writes it into ConnectParameters.Database.
            /// </summary>
            private string m_EmptyDBText = null;

            private Panel gb_Connect;
            private ComboBoxEdit cbe_Database;
            private TextEdit te_password;
            private TextEdit te_User;
            private ComboBoxEdit te_host;
            private System.Windows.Forms.Label lbl_Database;
            private System.Windows.Forms.Label lbl_Password;
            private System.Windows.Forms.Label lbl_User;
            private System.Windows.Forms.Label lbl_Host;
            private Button btn_Refresh;

            /// <summary>
            /// Created in MyInitializeComponents and replaced on alias selection; AssignParameters
            /// overwrites its fields on every ConnectParameters read.
            /// </summary>
            private ConnectParams m_ConnectParameters = null;
            private ConnectOptions connectOptions1;

            /// <summary>
            /// Tracks only values set through ShowAdvOptions; RaiseOptionsVisibleChanged changes
            /// the panel's visibility without updating it.
            /// </summary>
            private bool m_OptionsVisible;
            private bool m_InProgress;

            /// <summary>
            /// Kept apart from the alias combo text: it is taken from te_host only when
            /// ConnectionList is null, otherwise from the selected ConnectParams.
            /// </summary>
            private string _sHost;

            /// <summary>
            /// Items must be ConnectParams, because the alias selection handler casts the selected
            /// item to that type.
            /// </summary>
            private System.Collections.IList _ilstConnectionList;
            
            #endregion

            #region Protected Fields
            #endregion

            #region Public Fields
            /// <summary>
            /// Called with this control and a ComboEventArgs holding the database combo and the
            /// current parameters; the handler reports success through ReturnState.
            /// </summary>
            public FillComboEventHandler FillDBItems;
            #endregion
            #region Delegates and Events
            public event EventHandler OptionsChanged;            
            public event EventHandler DataChanged;
            /// <summary>
            /// Raised from the database combo's QueryPopUp with the same CancelEventArgs, so a
            /// handler can cancel the popup.
            /// </summary>
            public event EventHandler DBListDropDown; 
            #endregion
            #endregion

    #region Properties
            public bool ShowAdvOptions
            {
                get
                {
                    return m_OptionsVisible;
                }
                set
                {
                    connectOptions1.Visible = value;
                    m_OptionsVisible = value;
                }
            }
            /// <summary>
            /// This is the alias combo text, not the Host value that goes into ConnectParameters.
            /// </summary>
            public string ConnectionName
            {
                get { return te_host.Text; }
                set
                {
                    // Writes only when the value differs, so assigning the current value leaves
                    // the editor untouched.
                    if (te_host.Text != value)
                        te_host.Text = value;
                }
            }
            public string Host
            {
                get { return _sHost; }
                set { _sHost = value; }
            }
            public string User
            {
                get { return te_User.Text; }
                set
                {
                    if (te_User.Text != value)
                        te_User.Text = value;
                }
            }
            public string Password
            {
                get { return te_password.Text; }
                set
                {
                    if (te_password.Text != value)
                        te_password.Text = value;
                }
            }
            public string Database
            {
                get { return cbe_Database.Text; }
                set
                {
                    if (cbe_Database.Text != value)
                        cbe_Database.Text = value;
                }
            }
            public string Protocol
            {
                get { return connectOptions1.Protocol; }
                set
                {                
                    if (connectOptions1.Protocol != value)
                        connectOptions1.Protocol = value;
                }
            }
            public string Port
            {
                 get { return connectOptions1.Port; }
                set
                {
                    if (connectOptions1.Port != value)
                        connectOptions1.Port = value;
                }
            }
            public int Timeout
            {
                get{ return connectOptions1.Timeout;}
                set
                {
                    if (connectOptions1.Timeout != value)
                       connectOptions1.Timeout = value;
                }
            }
            public string Security
            {
                get{ return connectOptions1.Security;}
                set
                {
                    if (connectOptions1.Security != value)
                        connectOptions1.Security = value;
                }
            }
            /// <summary>
            /// While true, te_host_EditValueChanged does not raise DataChanged, so setting several
            /// fields produces no notifications.
            /// </summary>
            public bool InProgress
            {
                get { return m_InProgress; }
                set
                {
                    if (m_InProgress != value)
                        m_InProgress = value;
                }
            }
            public System.Collections.IList ConnectionList
            {
                get { return _ilstConnectionList; }
                set{ _ilstConnectionList = value; }
            }
            /// <summary>
            /// Returns 0 in every case.
            /// </summary>
            public int SetDBList_Enabled()
            {
                cbe_Database.Enabled = true;
                return 0;
            }
            /// <summary>
            /// Returns 1 in every case.
            /// </summary>
            public int SetDBList_Disabled()
            {
                cbe_Database.Enabled = false;
                return 1;
            }
            public string[] DBList
            {
                get
                {
                    // Convert.ToString turns a null item into an empty string.
                    string[] result = new string[cbe_Database.Properties.Items.Count];
                    for (int i = 0; i < result.Length; i++)
                        result[i] = Convert.ToString(cbe_Database.Properties.Items[i]);
                    return result;
                }
                set
                {    string sDatabse = cbe_Database.Text;
                    cbe_Database.Properties.Items.Clear();
                    cbe_Database.Properties.Items.AddRange(value);
                    int index = cbe_Database.Properties.Items.IndexOf(sDatabse);
                    if (index >= 0)
                        cbe_Database.SelectedIndex = index;


                }
            }
            public ConnectOptions Options
            {
                get { return connectOptions1; }
            }
            public string GroupBoxText
            {
                get { return gb_Connect.Text; }
                set
                {
                    if (gb_Connect.Text != value)
                        gb_Connect.Text = value;
                }
            }
            public string EmptyDBText
            {
                get { return m_EmptyDBText; }
                set { m_EmptyDBText = value; }
            }
            /// <summary>
            /// Every read refreshes the cached instance from the controls, so a reference obtained
            /// earlier also sees later values.
            /// </summary>
            public ConnectParams ConnectParameters
            {
                get
                {
                    AssignParameters();
                    return m_ConnectParameters;
                }
            }
            public bool IsFilled
            {
                get
                {
                    // Host here is the stored field, not the alias text; password and options are
                    // not checked.
                    return !string.IsNullOrEmpty(Host) && User.Length > 0 && Database.Length > 0;
                }
            }
    #endregion

    #region Methods
            #region Public Methods
            public ConnectMySQL3()
            {
                // Must run first: MyInitializeComponents attaches a handler to cbe_Database, which
                // InitializeComponent creates.
                InitializeComponent();
                MyInitializeComponents();
            }
            #endregion
            #region Private Methods
            #region Control Event handlers
            private void RaiseOptionsVisibleChanged(bool bvisible)
            {
                ConnectOptionsEventArgs args;

                // The panel's visibility changes only when an OptionsChanged subscriber exists.
                if (OptionsChanged != null)
                {
                    args = new ConnectOptionsEventArgs();
                    args.ShowAdvOptions = bvisible;
                    connectOptions1.Visible = bvisible;
                    OptionsChanged(this, args);
                } // if (OptionsChanged != null)
            }
            private void btn_Refresh_Click(object sender, EventArgs e)
            {
                DoRefresh();
            }
            private void cbe_Database_QueryPopUp(object sender, CancelEventArgs e)
            {
                if (DBListDropDown != null)
                    DBListDropDown(this, e);
            }
            #endregion
                        
            #region Utilities and misc methods
            private void DoRefresh()
            {
                // The combo is cleared when no FillDBItems delegate is set or when the delegate
                // reports failure. DataChanged is raised in both cases.
                if (!FillDBComboBox(cbe_Database))
                    ClearDBComboBox(cbe_Database);
                OnDataChanged(false);
            }
            private bool FillDBComboBox(ComboBoxEdit sender)
            {
                bool bResult = false;

                if (FillDBItems != null)
                {
                    string sOldText = sender.Text;
                    ComboEventArgs ceEvent = new ComboEventArgs();
                    ceEvent.ComboBox = sender;
                    // Reading ConnectParameters copies the controls into the cached parameters
                    // before the handler sees them.
                    ceEvent.ConnectParameters = this.ConnectParameters;
                    // try calling code supplied by upper layer
                    try
                    {
                        // call the supplied code
                        FillDBItems.DynamicInvoke(new object[] { this, ceEvent });

                        // get dialog result
                        bResult = ceEvent.ReturnState;
                    }
                    catch
                    {
                        // in case of unhandled exception, clear combo box and rethrow the exception
                        ClearDBComboBox(sender);
                        // Re-throws the exception as received; DynamicInvoke delivers exceptions
                        // from the handler wrapped in TargetInvocationException.
                        throw;
                    } // try ... catch
                    //try reestablish old value
                    int index = sender.Properties.Items.IndexOf(sOldText);
                    // Restores the previous selection if the new items still contain it; otherwise
                    // the combo shows EmptyDBText.
                    if (index >= 0)
                        sender.SelectedIndex = index;
                    else
                        sender.Text = EmptyDBText;                  
                    // The getter first reloads every field from the controls, then Database is
                    // overwritten with EmptyDBText even when the old selection was restored; the
                    // next read takes the combo text again.
                    ConnectParameters.Database = EmptyDBText;
                } // if (FillDBItems != null)

                return bResult;
            }
            private void ClearDBComboBox(ComboBoxEdit sender)
            {
                sender.Properties.Items.Clear();               
                sender.Text = EmptyDBText;
                // As in FillDBComboBox, only the cached Database field is reset; the other fields
                // are refreshed from the controls by the getter.
                ConnectParameters.Database = EmptyDBText;
            }
            private void MyInitializeComponents()
            {
                // The placeholder comes from the resource strings on ConnectMySQL.
                EmptyDBText = ConnectMySQL.My_UI_Connect_None;
                m_ConnectParameters = new ConnectParams();
                cbe_Database.QueryPopUp += new CancelEventHandler(cbe_Database_QueryPopUp);
            }
            private void AssignParameters()
            {
                m_ConnectParameters.User = User;
                m_ConnectParameters.Database = Database;
                // Host comes from the stored field, which differs from the alias text when a
                // ConnectionList is in use.
                m_ConnectParameters.Host = Host;
                m_ConnectParameters.Password = Password;
                m_ConnectParameters.Port = Options.Port;
                m_ConnectParameters.Protocol = Options.Protocol;
                m_ConnectParameters.Security = Options.Security;
                m_ConnectParameters.Timeout = Options.Timeout;
            }
            private void LoadParameters(ConnectParams connectParams)
            {
                // Each setter that changes an editor fires EditValueChanged and therefore
                // DataChanged, unless InProgress is set; the Host setter only stores the field.
                Host = connectParams.Host;
                User = connectParams.User;
                Password = connectParams.Password;
                Port = connectParams.Port;
                Protocol = connectParams.Protocol;
                // Security is loaded from the selected parameters, so the options panel takes
                // their security value; the "none" of a new ConnectParams is the panel's "None".
                Security = String.Compare(connectParams.Security, "none", true) == 0 ? "None" : connectParams.Security;
                Database = connectParams.Database;
                Timeout = connectParams.Timeout;
            }
            protected override void OnLoad(EventArgs e)
            {

                // ConnectionList must be set before the control loads. Without it, the alias combo
                // stays free text and its text becomes Host on every edit.
                if (ConnectionList != null)
                {
                    te_host.Properties.Items.AddRange(ConnectionList);
                    // Typing in the alias combo is disabled, so a value can only be picked from
                    // the list.
                    te_host.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
                    // The handler is attached after the items are added, so filling the list does
                    // not trigger a reload.
                    te_host.SelectedIndexChanged += new EventHandler(OnConnectionName_SelectedIndexChanged);
                }
                base.OnLoad(e);
            }
            private void te_host_EditValueChanged(object sender, EventArgs e)
            {
                // One handler serves all four editors; the sender check lets only alias edits
                // change Host.
                if (ConnectionList == null && sender == te_host)
                    Host = te_host.Text;
                if(!InProgress)
                    OnDataChanged(false);
            }
            private void OnDataChanged(bool needDBRefresh)
            {
                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }

            private void OnConnectionName_SelectedIndexChanged(object sender, EventArgs e)
            {
                DevExpress.XtraEditors.ComboBoxEdit te_connames = (DevExpress.XtraEditors.ComboBoxEdit)sender;
                // A negative SelectedIndex means nothing is selected, so the fields are loaded
                // from a new ConnectParams.
                ConnectParams selectedParams = te_connames.SelectedIndex >= 0 ? (ConnectParams)te_connames.SelectedItem : new ConnectParams();
                // The cached parameters become selectedParams.Clone(), while the controls are
                // loaded from selectedParams itself.
                m_ConnectParameters = (ConnectParams)selectedParams.Clone();
                LoadParameters(selectedParams);
            }
           #endregion

            #endregion

            #region Protected Methods
            protected override void Dispose(bool disposing)
            {
                if (disposing && (components != null))
                    components.Dispose();
                base.Dispose(disposing);
            }
            #endregion

            #region Component Designer generated code
            /// <summary> 
            /// Required method for Designer support - do not modify 
            /// the contents of this method with the code editor.
            /// </summary>
            private void InitializeComponent()
            {           
                this.gb_Connect = new System.Windows.Forms.Panel();
                this.connectOptions1 = new ConnectOptions();
                this.btn_Refresh = new System.Windows.Forms.Button();
                this.cbe_Database = new DevExpress.XtraEditors.ComboBoxEdit();
                this.te_password = new DevExpress.XtraEditors.TextEdit();
                this.te_User = new DevExpress.XtraEditors.TextEdit();
                this.te_host = new DevExpress.XtraEditors.ComboBoxEdit();
                this.lbl_Database = new System.Windows.Forms.Label();
                this.lbl_Password = new System.Windows.Forms.Label();
                this.lbl_User = new System.Windows.Forms.Label();
                this.lbl_Host = new System.Windows.Forms.Label();
                this.gb_Connect.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.cbe_Database.Properties)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.te_password.Properties)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.te_User.Properties)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.te_host.Properties)).BeginInit();
                this.SuspendLayout();
                // 
                // gb_Connect
                // 
                this.gb_Connect.Controls.Add(this.connectOptions1);
                this.gb_Connect.Controls.Add(this.btn_Refresh);
                this.gb_Connect.Controls.Add(this.cbe_Database);
                this.gb_Connect.Controls.Add(this.te_password);
                this.gb_Connect.Controls.Add(this.te_User);
                this.gb_Connect.Controls.Add(this.te_host);
                this.gb_Connect.Controls.Add(this.lbl_Database);
                this.gb_Connect.Controls.Add(this.lbl_Password);
                this.gb_Connect.Controls.Add(this.lbl_User);
                this.gb_Connect.Controls.Add(this.lbl_Host);
                this.gb_Connect.Dock = System.Windows.Forms.DockStyle.Fill;
                this.gb_Connect.Location = new System.Drawing.Point(0, 0);
                this.gb_Connect.Name = "gb_Connect";
                this.gb_Connect.Size = new System.Drawing.Size(216, 291);
                this.gb_Connect.TabIndex = 0;
                this.gb_Connect.Text = "groupBox1";
                // 
                // connectOptions1
                // 
                this.connectOptions1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                this.connectOptions1.Location = new System.Drawing.Point(0, 135);
                this.connectOptions1.Name = "connectOptions1";
                this.connectOptions1.Port = "1";
                this.connectOptions1.Protocol = "Socket";
                this.connectOptions1.Security = "None";
                this.connectOptions1.Size = new System.Drawing.Size(216, 155);
                this.connectOptions1.TabIndex = 10;
                this.connectOptions1.Timeout = 0;
                // 
                // btn_Refresh
                // 
                this.btn_Refresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
                this.btn_Refresh.FlatStyle = System.Windows.Forms.FlatStyle.System;
                this.btn_Refresh.Location = new System.Drawing.Point(112, 106);
                this.btn_Refresh.Name = "btn_Refresh";
                this.btn_Refresh.Size = new System.Drawing.Size(100, 22);
                this.btn_Refresh.TabIndex = 9;
                this.btn_Refresh.Text = "Refresh";
                this.btn_Refresh.Click += new System.EventHandler(this.btn_Refresh_Click);
                // 
                // cbe_Database
                // 
                this.cbe_Database.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                this.cbe_Database.EditValue = "";
                this.cbe_Database.Location = new System.Drawing.Point(86, 78);
                this.cbe_Database.Name = "cbe_Database";
                this.cbe_Database.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
                this.cbe_Database.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
                this.cbe_Database.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
                this.cbe_Database.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
                this.cbe_Database.Size = new System.Drawing.Size(126, 22);
                this.cbe_Database.TabIndex = 7;
                this.cbe_Database.EditValueChanged += new System.EventHandler(this.te_host_EditValueChanged);
                // 
                // te_password
                // 
                this.te_password.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                this.te_password.EditValue = "";
                this.te_password.Location = new System.Drawing.Point(86, 52);
                this.te_password.Name = "te_password";
                this.te_password.Properties.PasswordChar = '*';
                this.te_password.Size = new System.Drawing.Size(126, 20);
                this.te_password.TabIndex = 5;
                this.te_password.EditValueChanged += new System.EventHandler(this.te_host_EditValueChanged);
                // 
                // te_User
                // 
                this.te_User.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                this.te_User.EditValue = "";
                this.te_User.Location = new System.Drawing.Point(86, 26);
                this.te_User.Name = "te_User";
                this.te_User.Size = new System.Drawing.Size(126, 20);
                this.te_User.TabIndex = 3;
                this.te_User.EditValueChanged += new System.EventHandler(this.te_host_EditValueChanged);
                // 
                // te_host
                // 
                this.te_host.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                this.te_host.EditValue = "";
                this.te_host.Location = new System.Drawing.Point(86, 0);
                this.te_host.Name = "te_host";
                this.te_host.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
                this.te_host.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
                this.te_host.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
                this.te_host.Size = new System.Drawing.Size(126, 22);
                this.te_host.TabIndex = 1;
                this.te_host.EditValueChanged += new System.EventHandler(this.te_host_EditValueChanged);
                // 
                // lbl_Database
                // 
                this.lbl_Database.AutoSize = true;
                this.lbl_Database.Location = new System.Drawing.Point(0, 82);
                this.lbl_Database.Name = "lbl_Database";
                this.lbl_Database.Size = new System.Drawing.Size(56, 13);
                this.lbl_Database.TabIndex = 6;
                this.lbl_Database.Text = "Database:";
                // 
                // lbl_Password
                // 
                this.lbl_Password.AutoSize = true;
                this.lbl_Password.Location = new System.Drawing.Point(0, 55);
                this.lbl_Password.Name = "lbl_Password";
                this.lbl_Password.Size = new System.Drawing.Size(56, 13);
                this.lbl_Password.TabIndex = 4;
                this.lbl_Password.Text = "Password:";
                // 
                // lbl_User
                // 
                this.lbl_User.AutoSize = true;
                this.lbl_User.Location = new System.Drawing.Point(0, 29);
                this.lbl_User.Name = "lbl_User";
                this.lbl_User.Size = new System.Drawing.Size(32, 13);
                this.lbl_User.TabIndex = 2;
                this.lbl_User.Text = "User:";
                // 
                // lbl_Host
                // 
                this.lbl_Host.AutoSize = true;
                this.lbl_Host.Location = new System.Drawing.Point(0, 3);
                this.lbl_Host.Name = "lbl_Host";
                this.lbl_Host.Size = new System.Drawing.Size(32, 13);
                this.lbl_Host.TabIndex = 0;
                this.lbl_Host.Text = "Alias:";
                // 
                // ConnectMySQL3
                // 
                this.Controls.Add(this.gb_Connect);
                this.Name = "ConnectMySQL3";
                this.Size = new System.Drawing.Size(216, 291);
                this.gb_Connect.ResumeLayout(false);
                this.gb_Connect.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)(this.cbe_Database.Properties)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.te_password.Properties)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.te_User.Properties)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.te_host.Properties)).EndInit();
                this.ResumeLayout(false);

            }
            #endregion
            #endregion
    }
}
