/*
 * Provides the property panel for editing a MySQL connection: a login tab with host, user,
 * password, database, a connection-type selector and per-protocol panels (TCP, SSL, SSH, HTTP),
 * plus an optional ODBC driver tab. InitUI fills the selector and port limits and then calls
 * RefreshUI, which copies the shared MySqlConnectMediator into the editors and calls
 * RefreshProtocol to show the panels for the current protocol. Edit handlers push each change back
 * into the same mediator and raise OnChange. SaveChanges writes every editor into a mediator on
 * commit, with SaveProtocol turning the selected index into a protocol and port. Selector indices
 * 0 to 7 must stay in step across InitUI, SaveProtocol and RefreshProtocol.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Quest.Toad.ConnectionManager;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL
{
    [ComVisible(false)]
    public class MySQLConnectionControl : BaseConnectionPropertiesPanel
    {

        #region Fields

        /// <summary>
        /// Mediator captured by RefreshUI and written by every edit handler; it is null until
        /// RefreshUI has run, so the handlers rely on InitUI or RefreshUI being called first.
        /// </summary>
        private MySqlConnectMediator connectMediator = null;
        /// <summary>
        /// True when the password field should be written back by SaveChanges; set by typing in the
        /// field, or by RefreshUI when a stored password exists but is not shown.
        /// </summary>
        private bool passwordModified = false;
        /// <summary>
        /// Form style recorded by InitUI; RefreshUI reads it to decide whether to show the stored
        /// password and whether to focus the password field.
        /// </summary>
        private ConnectionFormStyle displayStyle;

        private DevExpress.XtraEditors.ButtonEdit editCtrlHost;
        private DevExpress.XtraEditors.TextEdit editCtrlUser;
        private DevExpress.XtraEditors.TextEdit editCtrlPassword;
        private DevExpress.XtraEditors.TextEdit editCtrlDatabase;
        private DevExpress.XtraEditors.LabelControl lblHost;
        private DevExpress.XtraEditors.LabelControl lblUser;
        private DevExpress.XtraEditors.LabelControl lblPassword;
        protected DevExpress.XtraEditors.LabelControl lblDatabase;
        private DevExpress.XtraEditors.CheckEdit compressConnection;
        private DevExpress.XtraEditors.LabelControl lblConnType;
        private DevExpress.XtraEditors.ButtonEdit sslCert;
        private DevExpress.XtraEditors.ButtonEdit sslCaCert;
        private DevExpress.XtraEditors.LabelControl lblSslCert;
        private DevExpress.XtraEditors.LabelControl lblSslCACert;
        protected ToadSpinEdit tcpPort;
        private ToadSpinEdit sslPort;
        private DevExpress.XtraEditors.LabelControl lblSslPort;
        private DevExpress.XtraEditors.CheckEdit mysqlConnection;
        private DevExpress.XtraEditors.ButtonEdit sslPrivateKey;
        private DevExpress.XtraEditors.LabelControl lblSslPrivateKey;
        private DevExpress.XtraEditors.ComboBoxEdit connTypeEdit;
        private DevExpress.XtraEditors.PanelControl panelTCP;
        private DevExpress.XtraEditors.PanelControl panelSSL;
        private DevExpress.XtraEditors.LabelControl labelTcpPort;
        private DevExpress.XtraEditors.PanelControl panelHttp;
        private DevExpress.XtraEditors.LabelControl httpProxyHostLabel;
        private DevExpress.XtraEditors.TextEdit httpProxyHost;
        private ToadSpinEdit httpPort;
        private DevExpress.XtraEditors.LabelControl httpProxyPasswordLabel;
        private DevExpress.XtraEditors.LabelControl httpPortLabel;
        private DevExpress.XtraEditors.LabelControl httpProxyUserLabel;
        private DevExpress.XtraEditors.ButtonEdit httpProxyPassword;
        private DevExpress.XtraEditors.TextEdit httpProxyUser;
        private ToadSpinEdit httpProxyPort;
        private DevExpress.XtraEditors.LabelControl httpProxyPortLabel;
        private OdbcDriversCombo odbcDriversCombo1;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.PanelControl panelHost;
        private DevExpress.XtraEditors.PanelControl panelUser;
        private DevExpress.XtraEditors.PanelControl panelPassword;
        private DevExpress.XtraEditors.PanelControl panelControl5;
        private DevExpress.XtraEditors.PanelControl panelControl7;
        private DevExpress.XtraEditors.PanelControl panelSSH;
        private ToadSpinEdit sshSshPort;
        private ToadSpinEdit sshPort;
        private DevExpress.XtraEditors.LabelControl lblSshSshPort;
        private DevExpress.XtraEditors.LabelControl lblSshPassword;
        private DevExpress.XtraEditors.LabelControl lblSshHost;
        private DevExpress.XtraEditors.LabelControl lblSSHPort;
        private DevExpress.XtraEditors.LabelControl lblSshUser;
        private DevExpress.XtraEditors.TextEdit sshHost;
        private DevExpress.XtraEditors.ButtonEdit sshPassword;
        private DevExpress.XtraEditors.TextEdit sshUser;
        private DevExpress.XtraEditors.LabelControl toadLabelDefaultOdbcDriver;
        protected DevExpress.XtraTab.XtraTabControl xtraTabControlAdvanced;
        protected DevExpress.XtraTab.XtraTabPage xtraTabPageLogin;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageODBC;
        private DevExpress.XtraEditors.GroupControl groupControlODBCDriver;
        private ToadLabel toadLabelODBCDriver;
        /// <summary>
        /// Designer component container, disposed in Dispose only when it was created.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        #region Constructor

        public MySQLConnectionControl()
            : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Replaces the '*' mask set in InitializeComponent with the same character for all
            // three password editors; this must run after InitializeComponent or the designer
            // value would win.
            this.httpProxyPassword.Properties.PasswordChar = this.sshPassword.Properties.PasswordChar = this.editCtrlPassword.Properties.PasswordChar = (char)9679;

            // The ODBC tab is removed outside that application mode, matching the later checks in
            // RefreshUI and SaveChanges that only touch the ODBC combo in the same mode.
            if (!Map.MapValidation.IsAnalystsApp())
            {
                this.xtraTabControlAdvanced.TabPages.Remove(this.xtraTabPageODBC);
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Quest.Toad.MySQL.MySQLConnectionControl));
            this.editCtrlPassword = new DevExpress.XtraEditors.TextEdit();
            this.editCtrlHost = new DevExpress.XtraEditors.ButtonEdit();
            this.lblPassword = new DevExpress.XtraEditors.LabelControl();
            this.lblUser = new DevExpress.XtraEditors.LabelControl();
            this.lblHost = new DevExpress.XtraEditors.LabelControl();
            this.lblDatabase = new DevExpress.XtraEditors.LabelControl();
            this.editCtrlUser = new DevExpress.XtraEditors.TextEdit();
            this.editCtrlDatabase = new DevExpress.XtraEditors.TextEdit();
            this.tcpPort = new Quest.Toad.Controls.ToadSpinEdit();
            this.sslPrivateKey = new DevExpress.XtraEditors.ButtonEdit();
            this.lblSslPrivateKey = new DevExpress.XtraEditors.LabelControl();
            this.sslPort = new Quest.Toad.Controls.ToadSpinEdit();
            this.lblSslPort = new DevExpress.XtraEditors.LabelControl();
            this.sslCert = new DevExpress.XtraEditors.ButtonEdit();
            this.sslCaCert = new DevExpress.XtraEditors.ButtonEdit();
            this.lblSslCert = new DevExpress.XtraEditors.LabelControl();
            this.lblSslCACert = new DevExpress.XtraEditors.LabelControl();
            this.compressConnection = new DevExpress.XtraEditors.CheckEdit();
            this.lblConnType = new DevExpress.XtraEditors.LabelControl();
            this.mysqlConnection = new DevExpress.XtraEditors.CheckEdit();
            this.connTypeEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.panelTCP = new DevExpress.XtraEditors.PanelControl();
            this.labelTcpPort = new DevExpress.XtraEditors.LabelControl();
            this.panelSSL = new DevExpress.XtraEditors.PanelControl();
            this.panelHttp = new DevExpress.XtraEditors.PanelControl();
            this.httpProxyHostLabel = new DevExpress.XtraEditors.LabelControl();
            this.httpProxyHost = new DevExpress.XtraEditors.TextEdit();
            this.httpPort = new Quest.Toad.Controls.ToadSpinEdit();
            this.httpProxyPasswordLabel = new DevExpress.XtraEditors.LabelControl();
            this.httpPortLabel = new DevExpress.XtraEditors.LabelControl();
            this.httpProxyUserLabel = new DevExpress.XtraEditors.LabelControl();
            this.httpProxyPassword = new DevExpress.XtraEditors.ButtonEdit();
            this.httpProxyUser = new DevExpress.XtraEditors.TextEdit();
            this.httpProxyPort = new Quest.Toad.Controls.ToadSpinEdit();
            this.httpProxyPortLabel = new DevExpress.XtraEditors.LabelControl();
            this.odbcDriversCombo1 = new Quest.Toad.ConnectionManager.OdbcDriversCombo();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.panelHost = new DevExpress.XtraEditors.PanelControl();
            this.panelUser = new DevExpress.XtraEditors.PanelControl();
            this.panelPassword = new DevExpress.XtraEditors.PanelControl();
            this.panelControl5 = new DevExpress.XtraEditors.PanelControl();
            this.toadLabelDefaultOdbcDriver = new DevExpress.XtraEditors.LabelControl();
            this.panelControl7 = new DevExpress.XtraEditors.PanelControl();
            this.panelSSH = new DevExpress.XtraEditors.PanelControl();
            this.sshSshPort = new Quest.Toad.Controls.ToadSpinEdit();
            this.sshPort = new Quest.Toad.Controls.ToadSpinEdit();
            this.lblSshSshPort = new DevExpress.XtraEditors.LabelControl();
            this.lblSshPassword = new DevExpress.XtraEditors.LabelControl();
            this.lblSshHost = new DevExpress.XtraEditors.LabelControl();
            this.lblSSHPort = new DevExpress.XtraEditors.LabelControl();
            this.lblSshUser = new DevExpress.XtraEditors.LabelControl();
            this.sshHost = new DevExpress.XtraEditors.TextEdit();
            this.sshPassword = new DevExpress.XtraEditors.ButtonEdit();
            this.sshUser = new DevExpress.XtraEditors.TextEdit();
            this.xtraTabControlAdvanced = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageLogin = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPageODBC = new DevExpress.XtraTab.XtraTabPage();
            this.groupControlODBCDriver = new DevExpress.XtraEditors.GroupControl();
            this.toadLabelODBCDriver = new Quest.Toad.Controls.ToadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.editCtrlPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editCtrlHost.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editCtrlUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editCtrlDatabase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcpPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sslPrivateKey.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sslPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sslCert.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sslCaCert.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.compressConnection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mysqlConnection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.connTypeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelTCP)).BeginInit();
            this.panelTCP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelSSL)).BeginInit();
            this.panelSSL.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelHttp)).BeginInit();
            this.panelHttp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.httpProxyHost.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.httpPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.httpProxyPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.httpProxyUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.httpProxyPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.odbcDriversCombo1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelHost)).BeginInit();
            this.panelHost.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelUser)).BeginInit();
            this.panelUser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelPassword)).BeginInit();
            this.panelPassword.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl5)).BeginInit();
            this.panelControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl7)).BeginInit();
            this.panelControl7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelSSH)).BeginInit();
            this.panelSSH.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sshSshPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sshPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sshHost.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sshPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sshUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlAdvanced)).BeginInit();
            this.xtraTabControlAdvanced.SuspendLayout();
            this.xtraTabPageLogin.SuspendLayout();
            this.xtraTabPageODBC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlODBCDriver)).BeginInit();
            this.groupControlODBCDriver.SuspendLayout();
            this.SuspendLayout();
            // 
            // editCtrlPassword
            // 
            resources.ApplyResources(this.editCtrlPassword, "editCtrlPassword");
            this.helpTopicProvider.SetHelpFile(this.editCtrlPassword, "");
            this.helpTopicProvider.SetHelpTopic(this.editCtrlPassword, "");
            this.editCtrlPassword.Name = "editCtrlPassword";
            this.editCtrlPassword.Properties.PasswordChar = '*';
            this.editCtrlPassword.EditValueChanged += new System.EventHandler(this.editCtrlPassword_EditValueChanged);
            // 
            // editCtrlHost
            // 
            resources.ApplyResources(this.editCtrlHost, "editCtrlHost");
            this.helpTopicProvider.SetHelpFile(this.editCtrlHost, "");
            this.helpTopicProvider.SetHelpTopic(this.editCtrlHost, "");
            this.editCtrlHost.Name = "editCtrlHost";
            this.editCtrlHost.EditValueChanged += new System.EventHandler(this.editCtrlHost_EditValueChanged);
            // 
            // lblPassword
            // 
            this.helpTopicProvider.SetHelpFile(this.lblPassword, "");
            this.helpTopicProvider.SetHelpTopic(this.lblPassword, "");
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // lblUser
            // 
            this.helpTopicProvider.SetHelpFile(this.lblUser, "");
            this.helpTopicProvider.SetHelpTopic(this.lblUser, "");
            resources.ApplyResources(this.lblUser, "lblUser");
            this.lblUser.Name = "lblUser";
            // 
            // lblHost
            // 
            this.helpTopicProvider.SetHelpFile(this.lblHost, "");
            this.helpTopicProvider.SetHelpTopic(this.lblHost, "");
            resources.ApplyResources(this.lblHost, "lblHost");
            this.lblHost.Name = "lblHost";
            // 
            // lblDatabase
            // 
            this.helpTopicProvider.SetHelpFile(this.lblDatabase, "");
            this.helpTopicProvider.SetHelpTopic(this.lblDatabase, "");
            resources.ApplyResources(this.lblDatabase, "lblDatabase");
            this.lblDatabase.Name = "lblDatabase";
            // 
            // editCtrlUser
            // 
            resources.ApplyResources(this.editCtrlUser, "editCtrlUser");
            this.helpTopicProvider.SetHelpFile(this.editCtrlUser, "");
            this.helpTopicProvider.SetHelpTopic(this.editCtrlUser, "");
            this.editCtrlUser.Name = "editCtrlUser";
            this.editCtrlUser.EditValueChanged += new System.EventHandler(this.editCtrlUser_EditValueChanged);
            // 
            // editCtrlDatabase
            // 
            resources.ApplyResources(this.editCtrlDatabase, "editCtrlDatabase");
            this.helpTopicProvider.SetHelpFile(this.editCtrlDatabase, "");
            this.helpTopicProvider.SetHelpTopic(this.editCtrlDatabase, "");
            this.editCtrlDatabase.Name = "editCtrlDatabase";
            this.editCtrlDatabase.EditValueChanged += new System.EventHandler(this.editCtrlDatabase_EditValueChanged);
            // 
            // tcpPort
            // 
            resources.ApplyResources(this.tcpPort, "tcpPort");
            this.helpTopicProvider.SetHelpFile(this.tcpPort, "");
            this.helpTopicProvider.SetHelpTopic(this.tcpPort, "");
            this.tcpPort.Name = "tcpPort";
            this.tcpPort.Properties.Appearance.Options.UseTextOptions = true;
            this.tcpPort.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.tcpPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.tcpPort.Properties.IsFloatValue = false;
            this.tcpPort.Properties.Mask.EditMask = resources.GetString("tcpPort.Properties.Mask.EditMask");
            this.tcpPort.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tcpPort.Properties.Mask.MaskType")));
            // 
            // sslPrivateKey
            // 
            resources.ApplyResources(this.sslPrivateKey, "sslPrivateKey");
            this.helpTopicProvider.SetHelpFile(this.sslPrivateKey, "");
            this.helpTopicProvider.SetHelpTopic(this.sslPrivateKey, "");
            this.sslPrivateKey.Name = "sslPrivateKey";
            this.sslPrivateKey.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.sslPrivateKey.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(SelectPemFile);
            // 
            // lblSslPrivateKey
            // 
            this.helpTopicProvider.SetHelpFile(this.lblSslPrivateKey, "");
            this.helpTopicProvider.SetHelpTopic(this.lblSslPrivateKey, "");
            resources.ApplyResources(this.lblSslPrivateKey, "lblSslPrivateKey");
            this.lblSslPrivateKey.Name = "lblSslPrivateKey";
            // 
            // sslPort
            // 
            resources.ApplyResources(this.sslPort, "sslPort");
            this.helpTopicProvider.SetHelpFile(this.sslPort, "");
            this.helpTopicProvider.SetHelpTopic(this.sslPort, "");
            this.sslPort.Name = "sslPort";
            this.sslPort.Properties.Appearance.Options.UseTextOptions = true;
            this.sslPort.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.sslPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.sslPort.Properties.IsFloatValue = false;
            this.sslPort.Properties.Mask.EditMask = resources.GetString("sslPort.Properties.Mask.EditMask");
            this.sslPort.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("sslPort.Properties.Mask.MaskType")));
            // 
            // lblSslPort
            // 
            this.helpTopicProvider.SetHelpFile(this.lblSslPort, "");
            this.helpTopicProvider.SetHelpTopic(this.lblSslPort, "");
            resources.ApplyResources(this.lblSslPort, "lblSslPort");
            this.lblSslPort.Name = "lblSslPort";
            // 
            // sslCert
            // 
            resources.ApplyResources(this.sslCert, "sslCert");
            this.helpTopicProvider.SetHelpFile(this.sslCert, "");
            this.helpTopicProvider.SetHelpTopic(this.sslCert, "");
            this.sslCert.Name = "sslCert";
            this.sslCert.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.sslCert.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(SelectPemFile);
            // 
            // sslCaCert
            // 
            resources.ApplyResources(this.sslCaCert, "sslCaCert");
            this.helpTopicProvider.SetHelpFile(this.sslCaCert, "");
            this.helpTopicProvider.SetHelpTopic(this.sslCaCert, "");
            this.sslCaCert.Name = "sslCaCert";
            this.sslCaCert.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.sslCaCert.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(SelectPemFile);
            // 
            // lblSslCert
            // 
            this.helpTopicProvider.SetHelpFile(this.lblSslCert, "");
            this.helpTopicProvider.SetHelpTopic(this.lblSslCert, "");
            resources.ApplyResources(this.lblSslCert, "lblSslCert");
            this.lblSslCert.Name = "lblSslCert";
            // 
            // lblSslCACert
            // 
            this.helpTopicProvider.SetHelpFile(this.lblSslCACert, "");
            this.helpTopicProvider.SetHelpTopic(this.lblSslCACert, "");
            resources.ApplyResources(this.lblSslCACert, "lblSslCACert");
            this.lblSslCACert.Name = "lblSslCACert";
            // 
            // compressConnection
            // 
            this.helpTopicProvider.SetHelpFile(this.compressConnection, "");
            this.helpTopicProvider.SetHelpTopic(this.compressConnection, "");
            resources.ApplyResources(this.compressConnection, "compressConnection");
            this.compressConnection.Name = "compressConnection";
            this.compressConnection.Properties.Caption = resources.GetString("compressConnection.Properties.Caption");
            this.compressConnection.CheckedChanged += new System.EventHandler(this.compressConnection_CheckedChanged);
            // 
            // lblConnType
            // 
            this.helpTopicProvider.SetHelpFile(this.lblConnType, "");
            this.helpTopicProvider.SetHelpTopic(this.lblConnType, "");
            resources.ApplyResources(this.lblConnType, "lblConnType");
            this.lblConnType.Name = "lblConnType";
            // 
            // mysqlConnection
            // 
            this.helpTopicProvider.SetHelpFile(this.mysqlConnection, "");
            this.helpTopicProvider.SetHelpTopic(this.mysqlConnection, "");
            resources.ApplyResources(this.mysqlConnection, "mysqlConnection");
            this.mysqlConnection.Name = "mysqlConnection";
            this.mysqlConnection.Properties.Caption = resources.GetString("mysqlConnection.Properties.Caption");
            this.mysqlConnection.CheckedChanged += new System.EventHandler(this.mysqlConnection_CheckedChanged);
            // 
            // connTypeEdit
            // 
            resources.ApplyResources(this.connTypeEdit, "connTypeEdit");
            this.helpTopicProvider.SetHelpFile(this.connTypeEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.connTypeEdit, "");
            this.connTypeEdit.Name = "connTypeEdit";
            this.connTypeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("connTypeEdit.Properties.Buttons"))))});
            this.connTypeEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.connTypeEdit.SelectedIndexChanged += new System.EventHandler(this.connTypeEdit_SelectedIndexChanged);
            // 
            // panelTCP
            // 
            this.panelTCP.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelTCP.Appearance.BackColor")));
            this.panelTCP.Appearance.Options.UseBackColor = true;
            this.panelTCP.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelTCP.Controls.Add(this.labelTcpPort);
            this.panelTCP.Controls.Add(this.tcpPort);
            resources.ApplyResources(this.panelTCP, "panelTCP");
            this.helpTopicProvider.SetHelpFile(this.panelTCP, "");
            this.helpTopicProvider.SetHelpTopic(this.panelTCP, "");
            this.panelTCP.Name = "panelTCP";
            // 
            // labelTcpPort
            // 
            this.helpTopicProvider.SetHelpFile(this.labelTcpPort, "");
            this.helpTopicProvider.SetHelpTopic(this.labelTcpPort, "");
            resources.ApplyResources(this.labelTcpPort, "labelTcpPort");
            this.labelTcpPort.Name = "labelTcpPort";
            // 
            // panelSSL
            // 
            this.panelSSL.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelSSL.Appearance.BackColor")));
            this.panelSSL.Appearance.Options.UseBackColor = true;
            this.panelSSL.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelSSL.Controls.Add(this.sslPrivateKey);
            this.panelSSL.Controls.Add(this.sslPort);
            this.panelSSL.Controls.Add(this.lblSslPrivateKey);
            this.panelSSL.Controls.Add(this.lblSslCACert);
            this.panelSSL.Controls.Add(this.lblSslCert);
            this.panelSSL.Controls.Add(this.lblSslPort);
            this.panelSSL.Controls.Add(this.sslCaCert);
            this.panelSSL.Controls.Add(this.sslCert);
            resources.ApplyResources(this.panelSSL, "panelSSL");
            this.helpTopicProvider.SetHelpFile(this.panelSSL, "");
            this.helpTopicProvider.SetHelpTopic(this.panelSSL, "");
            this.panelSSL.Name = "panelSSL";
            // 
            // panelHttp
            // 
            this.panelHttp.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelHttp.Appearance.BackColor")));
            this.panelHttp.Appearance.Options.UseBackColor = true;
            this.panelHttp.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelHttp.Controls.Add(this.httpProxyHostLabel);
            this.panelHttp.Controls.Add(this.httpProxyHost);
            this.panelHttp.Controls.Add(this.httpPort);
            this.panelHttp.Controls.Add(this.httpProxyPasswordLabel);
            this.panelHttp.Controls.Add(this.httpPortLabel);
            this.panelHttp.Controls.Add(this.httpProxyUserLabel);
            this.panelHttp.Controls.Add(this.httpProxyPassword);
            this.panelHttp.Controls.Add(this.httpProxyUser);
            this.panelHttp.Controls.Add(this.httpProxyPort);
            this.panelHttp.Controls.Add(this.httpProxyPortLabel);
            resources.ApplyResources(this.panelHttp, "panelHttp");
            this.helpTopicProvider.SetHelpFile(this.panelHttp, "");
            this.helpTopicProvider.SetHelpTopic(this.panelHttp, "");
            this.panelHttp.Name = "panelHttp";
            // 
            // httpProxyHostLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.httpProxyHostLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.httpProxyHostLabel, "");
            resources.ApplyResources(this.httpProxyHostLabel, "httpProxyHostLabel");
            this.httpProxyHostLabel.Name = "httpProxyHostLabel";
            // 
            // httpProxyHost
            // 
            resources.ApplyResources(this.httpProxyHost, "httpProxyHost");
            this.helpTopicProvider.SetHelpFile(this.httpProxyHost, "");
            this.helpTopicProvider.SetHelpTopic(this.httpProxyHost, "");
            this.httpProxyHost.Name = "httpProxyHost";
            // 
            // httpPort
            // 
            resources.ApplyResources(this.httpPort, "httpPort");
            this.helpTopicProvider.SetHelpFile(this.httpPort, "");
            this.helpTopicProvider.SetHelpTopic(this.httpPort, "");
            this.httpPort.Name = "httpPort";
            this.httpPort.Properties.Appearance.Options.UseTextOptions = true;
            this.httpPort.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.httpPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.httpPort.Properties.IsFloatValue = false;
            this.httpPort.Properties.Mask.EditMask = resources.GetString("httpPort.Properties.Mask.EditMask");
            this.httpPort.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("httpPort.Properties.Mask.MaskType")));
            // 
            // httpProxyPasswordLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.httpProxyPasswordLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.httpProxyPasswordLabel, "");
            resources.ApplyResources(this.httpProxyPasswordLabel, "httpProxyPasswordLabel");
            this.httpProxyPasswordLabel.Name = "httpProxyPasswordLabel";
            // 
            // httpPortLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.httpPortLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.httpPortLabel, "");
            resources.ApplyResources(this.httpPortLabel, "httpPortLabel");
            this.httpPortLabel.Name = "httpPortLabel";
            // 
            // httpProxyUserLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.httpProxyUserLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.httpProxyUserLabel, "");
            resources.ApplyResources(this.httpProxyUserLabel, "httpProxyUserLabel");
            this.httpProxyUserLabel.Name = "httpProxyUserLabel";
            // 
            // httpProxyPassword
            // 
            resources.ApplyResources(this.httpProxyPassword, "httpProxyPassword");
            this.helpTopicProvider.SetHelpFile(this.httpProxyPassword, "");
            this.helpTopicProvider.SetHelpTopic(this.httpProxyPassword, "");
            this.httpProxyPassword.Name = "httpProxyPassword";
            this.httpProxyPassword.Properties.PasswordChar = '*';
            // 
            // httpProxyUser
            // 
            resources.ApplyResources(this.httpProxyUser, "httpProxyUser");
            this.helpTopicProvider.SetHelpFile(this.httpProxyUser, "");
            this.helpTopicProvider.SetHelpTopic(this.httpProxyUser, "");
            this.httpProxyUser.Name = "httpProxyUser";
            // 
            // httpProxyPort
            // 
            resources.ApplyResources(this.httpProxyPort, "httpProxyPort");
            this.helpTopicProvider.SetHelpFile(this.httpProxyPort, "");
            this.helpTopicProvider.SetHelpTopic(this.httpProxyPort, "");
            this.httpProxyPort.Name = "httpProxyPort";
            this.httpProxyPort.Properties.Appearance.Options.UseTextOptions = true;
            this.httpProxyPort.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.httpProxyPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.httpProxyPort.Properties.IsFloatValue = false;
            this.httpProxyPort.Properties.Mask.EditMask = resources.GetString("httpProxyPort.Properties.Mask.EditMask");
            this.httpProxyPort.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("httpProxyPort.Properties.Mask.MaskType")));
            // 
            // httpProxyPortLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.httpProxyPortLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.httpProxyPortLabel, "");
            resources.ApplyResources(this.httpProxyPortLabel, "httpProxyPortLabel");
            this.httpProxyPortLabel.Name = "httpProxyPortLabel";
            // 
            // odbcDriversCombo1
            // 
            this.odbcDriversCombo1.ConnectOptions = null;
            this.helpTopicProvider.SetHelpFile(this.odbcDriversCombo1, "");
            this.helpTopicProvider.SetHelpTopic(this.odbcDriversCombo1, "");
            resources.ApplyResources(this.odbcDriversCombo1, "odbcDriversCombo1");
            this.odbcDriversCombo1.Name = "odbcDriversCombo1";
            this.odbcDriversCombo1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("odbcDriversCombo1.Properties.Buttons"))))});
            this.odbcDriversCombo1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.odbcDriversCombo1.SelectedODBCDriver = "";
            this.odbcDriversCombo1.SelectedIndexChanged += new System.EventHandler(this.odbcDriversCombo1_SelectedIndexChanged);
            // 
            // panelControl1
            // 
            this.panelControl1.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelControl1.Appearance.BackColor")));
            this.panelControl1.Appearance.Options.UseBackColor = true;
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.lblConnType);
            this.panelControl1.Controls.Add(this.connTypeEdit);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.helpTopicProvider.SetHelpFile(this.panelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.panelControl1, "");
            this.panelControl1.Name = "panelControl1";
            // 
            // panelHost
            // 
            this.panelHost.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelHost.Appearance.BackColor")));
            this.panelHost.Appearance.Options.UseBackColor = true;
            this.panelHost.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelHost.Controls.Add(this.lblHost);
            this.panelHost.Controls.Add(this.editCtrlHost);
            resources.ApplyResources(this.panelHost, "panelHost");
            this.helpTopicProvider.SetHelpFile(this.panelHost, "");
            this.helpTopicProvider.SetHelpTopic(this.panelHost, "");
            this.panelHost.Name = "panelHost";
            // 
            // panelUser
            // 
            this.panelUser.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelUser.Appearance.BackColor")));
            this.panelUser.Appearance.Options.UseBackColor = true;
            this.panelUser.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelUser.Controls.Add(this.editCtrlUser);
            this.panelUser.Controls.Add(this.lblUser);
            resources.ApplyResources(this.panelUser, "panelUser");
            this.helpTopicProvider.SetHelpFile(this.panelUser, "");
            this.helpTopicProvider.SetHelpTopic(this.panelUser, "");
            this.panelUser.Name = "panelUser";
            // 
            // panelPassword
            // 
            this.panelPassword.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelPassword.Appearance.BackColor")));
            this.panelPassword.Appearance.Options.UseBackColor = true;
            this.panelPassword.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelPassword.Controls.Add(this.editCtrlPassword);
            this.panelPassword.Controls.Add(this.lblPassword);
            resources.ApplyResources(this.panelPassword, "panelPassword");
            this.helpTopicProvider.SetHelpFile(this.panelPassword, "");
            this.helpTopicProvider.SetHelpTopic(this.panelPassword, "");
            this.panelPassword.Name = "panelPassword";
            // 
            // panelControl5
            // 
            this.panelControl5.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelControl5.Appearance.BackColor")));
            this.panelControl5.Appearance.Options.UseBackColor = true;
            this.panelControl5.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl5.Controls.Add(this.lblDatabase);
            this.panelControl5.Controls.Add(this.editCtrlDatabase);
            resources.ApplyResources(this.panelControl5, "panelControl5");
            this.helpTopicProvider.SetHelpFile(this.panelControl5, "");
            this.helpTopicProvider.SetHelpTopic(this.panelControl5, "");
            this.panelControl5.Name = "panelControl5";
            // 
            // toadLabelDefaultOdbcDriver
            // 
            this.helpTopicProvider.SetHelpFile(this.toadLabelDefaultOdbcDriver, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabelDefaultOdbcDriver, "");
            resources.ApplyResources(this.toadLabelDefaultOdbcDriver, "toadLabelDefaultOdbcDriver");
            this.toadLabelDefaultOdbcDriver.Name = "toadLabelDefaultOdbcDriver";
            // 
            // panelControl7
            // 
            this.panelControl7.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelControl7.Appearance.BackColor")));
            this.panelControl7.Appearance.Options.UseBackColor = true;
            this.panelControl7.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl7.Controls.Add(this.compressConnection);
            this.panelControl7.Controls.Add(this.mysqlConnection);
            resources.ApplyResources(this.panelControl7, "panelControl7");
            this.helpTopicProvider.SetHelpFile(this.panelControl7, "");
            this.helpTopicProvider.SetHelpTopic(this.panelControl7, "");
            this.panelControl7.Name = "panelControl7";
            // 
            // panelSSH
            // 
            this.panelSSH.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelSSH.Appearance.BackColor")));
            this.panelSSH.Appearance.Options.UseBackColor = true;
            this.panelSSH.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelSSH.Controls.Add(this.sshSshPort);
            this.panelSSH.Controls.Add(this.sshPort);
            this.panelSSH.Controls.Add(this.lblSshSshPort);
            this.panelSSH.Controls.Add(this.lblSshPassword);
            this.panelSSH.Controls.Add(this.lblSshHost);
            this.panelSSH.Controls.Add(this.lblSSHPort);
            this.panelSSH.Controls.Add(this.lblSshUser);
            this.panelSSH.Controls.Add(this.sshHost);
            this.panelSSH.Controls.Add(this.sshPassword);
            this.panelSSH.Controls.Add(this.sshUser);
            resources.ApplyResources(this.panelSSH, "panelSSH");
            this.helpTopicProvider.SetHelpFile(this.panelSSH, "");
            this.helpTopicProvider.SetHelpTopic(this.panelSSH, "");
            this.panelSSH.Name = "panelSSH";
            // 
            // sshSshPort
            // 
            resources.ApplyResources(this.sshSshPort, "sshSshPort");
            this.helpTopicProvider.SetHelpFile(this.sshSshPort, "");
            this.helpTopicProvider.SetHelpTopic(this.sshSshPort, "");
            this.sshSshPort.Name = "sshSshPort";
            this.sshSshPort.Properties.Appearance.Options.UseTextOptions = true;
            this.sshSshPort.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.sshSshPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.sshSshPort.Properties.IsFloatValue = false;
            this.sshSshPort.Properties.Mask.EditMask = resources.GetString("sshSshPort.Properties.Mask.EditMask");
            this.sshSshPort.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("sshSshPort.Properties.Mask.MaskType")));
            // 
            // sshPort
            // 
            resources.ApplyResources(this.sshPort, "sshPort");
            this.helpTopicProvider.SetHelpFile(this.sshPort, "");
            this.helpTopicProvider.SetHelpTopic(this.sshPort, "");
            this.sshPort.Name = "sshPort";
            this.sshPort.Properties.Appearance.Options.UseTextOptions = true;
            this.sshPort.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.sshPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.sshPort.Properties.IsFloatValue = false;
            this.sshPort.Properties.Mask.EditMask = resources.GetString("sshPort.Properties.Mask.EditMask");
            this.sshPort.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("sshPort.Properties.Mask.MaskType")));
            // 
            // lblSshSshPort
            // 
            this.helpTopicProvider.SetHelpFile(this.lblSshSshPort, "");
            this.helpTopicProvider.SetHelpTopic(this.lblSshSshPort, "");
            resources.ApplyResources(this.lblSshSshPort, "lblSshSshPort");
            this.lblSshSshPort.Name = "lblSshSshPort";
            // 
            // lblSshPassword
            // 
            this.helpTopicProvider.SetHelpFile(this.lblSshPassword, "");
            this.helpTopicProvider.SetHelpTopic(this.lblSshPassword, "");
            resources.ApplyResources(this.lblSshPassword, "lblSshPassword");
            this.lblSshPassword.Name = "lblSshPassword";
            // 
            // lblSshHost
            // 
            this.helpTopicProvider.SetHelpFile(this.lblSshHost, "");
            this.helpTopicProvider.SetHelpTopic(this.lblSshHost, "");
            resources.ApplyResources(this.lblSshHost, "lblSshHost");
            this.lblSshHost.Name = "lblSshHost";
            // 
            // lblSSHPort
            // 
            this.helpTopicProvider.SetHelpFile(this.lblSSHPort, "");
            this.helpTopicProvider.SetHelpTopic(this.lblSSHPort, "");
            resources.ApplyResources(this.lblSSHPort, "lblSSHPort");
            this.lblSSHPort.Name = "lblSSHPort";
            // 
            // lblSshUser
            // 
            this.helpTopicProvider.SetHelpFile(this.lblSshUser, "");
            this.helpTopicProvider.SetHelpTopic(this.lblSshUser, "");
            resources.ApplyResources(this.lblSshUser, "lblSshUser");
            this.lblSshUser.Name = "lblSshUser";
            // 
            // sshHost
            // 
            resources.ApplyResources(this.sshHost, "sshHost");
            this.helpTopicProvider.SetHelpFile(this.sshHost, "");
            this.helpTopicProvider.SetHelpTopic(this.sshHost, "");
            this.sshHost.Name = "sshHost";
            // 
            // sshPassword
            // 
            resources.ApplyResources(this.sshPassword, "sshPassword");
            this.helpTopicProvider.SetHelpFile(this.sshPassword, "");
            this.helpTopicProvider.SetHelpTopic(this.sshPassword, "");
            this.sshPassword.Name = "sshPassword";
            this.sshPassword.Properties.PasswordChar = '*';
            // 
            // sshUser
            // 
            resources.ApplyResources(this.sshUser, "sshUser");
            this.helpTopicProvider.SetHelpFile(this.sshUser, "");
            this.helpTopicProvider.SetHelpTopic(this.sshUser, "");
            this.sshUser.Name = "sshUser";
            // 
            // xtraTabControlAdvanced
            // 
            resources.ApplyResources(this.xtraTabControlAdvanced, "xtraTabControlAdvanced");
            this.globalImageListManager.SetGlobalImages(this.xtraTabControlAdvanced, null);
            this.helpTopicProvider.SetHelpFile(this.xtraTabControlAdvanced, "");
            this.helpTopicProvider.SetHelpTopic(this.xtraTabControlAdvanced, "");
            this.xtraTabControlAdvanced.Name = "xtraTabControlAdvanced";
            this.xtraTabControlAdvanced.SelectedTabPage = this.xtraTabPageLogin;
            this.xtraTabControlAdvanced.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageLogin,
            this.xtraTabPageODBC});
            // 
            // xtraTabPageLogin
            // 
            this.xtraTabPageLogin.Controls.Add(this.panelControl7);
            this.xtraTabPageLogin.Controls.Add(this.panelSSH);
            this.xtraTabPageLogin.Controls.Add(this.panelSSL);
            this.xtraTabPageLogin.Controls.Add(this.panelHttp);
            this.xtraTabPageLogin.Controls.Add(this.panelTCP);
            this.xtraTabPageLogin.Controls.Add(this.panelControl5);
            this.xtraTabPageLogin.Controls.Add(this.panelPassword);
            this.xtraTabPageLogin.Controls.Add(this.panelUser);
            this.xtraTabPageLogin.Controls.Add(this.panelHost);
            this.xtraTabPageLogin.Controls.Add(this.panelControl1);
            this.helpTopicProvider.SetHelpFile(this.xtraTabPageLogin, "");
            this.helpTopicProvider.SetHelpTopic(this.xtraTabPageLogin, "");
            this.xtraTabPageLogin.Name = "xtraTabPageLogin";
            resources.ApplyResources(this.xtraTabPageLogin, "xtraTabPageLogin");
            // 
            // xtraTabPageODBC
            // 
            this.xtraTabPageODBC.Controls.Add(this.groupControlODBCDriver);
            this.helpTopicProvider.SetHelpFile(this.xtraTabPageODBC, "");
            this.helpTopicProvider.SetHelpTopic(this.xtraTabPageODBC, "");
            this.xtraTabPageODBC.Name = "xtraTabPageODBC";
            resources.ApplyResources(this.xtraTabPageODBC, "xtraTabPageODBC");
            // 
            // groupControlODBCDriver
            // 
            this.groupControlODBCDriver.Controls.Add(this.toadLabelDefaultOdbcDriver);
            this.groupControlODBCDriver.Controls.Add(this.odbcDriversCombo1);
            this.groupControlODBCDriver.Controls.Add(this.toadLabelODBCDriver);
            resources.ApplyResources(this.groupControlODBCDriver, "groupControlODBCDriver");
            this.helpTopicProvider.SetHelpFile(this.groupControlODBCDriver, "");
            this.helpTopicProvider.SetHelpTopic(this.groupControlODBCDriver, "");
            this.groupControlODBCDriver.Name = "groupControlODBCDriver";
            // 
            // toadLabelODBCDriver
            // 
            resources.ApplyResources(this.toadLabelODBCDriver, "toadLabelODBCDriver");
            this.globalImageListManager.SetGlobalImages(this.toadLabelODBCDriver, null);
            this.helpTopicProvider.SetHelpFile(this.toadLabelODBCDriver, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabelODBCDriver, "");
            this.toadLabelODBCDriver.Name = "toadLabelODBCDriver";
            // 
            // MySQLConnectionControl
            // 
            this.Controls.Add(this.xtraTabControlAdvanced);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "MySQLConnectionControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.editCtrlPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editCtrlHost.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editCtrlUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editCtrlDatabase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcpPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sslPrivateKey.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sslPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sslCert.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sslCaCert.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.compressConnection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mysqlConnection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.connTypeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelTCP)).EndInit();
            this.panelTCP.ResumeLayout(false);
            this.panelTCP.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelSSL)).EndInit();
            this.panelSSL.ResumeLayout(false);
            this.panelSSL.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelHttp)).EndInit();
            this.panelHttp.ResumeLayout(false);
            this.panelHttp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.httpProxyHost.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.httpPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.httpProxyPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.httpProxyUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.httpProxyPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.odbcDriversCombo1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelHost)).EndInit();
            this.panelHost.ResumeLayout(false);
            this.panelHost.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelUser)).EndInit();
            this.panelUser.ResumeLayout(false);
            this.panelUser.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelPassword)).EndInit();
            this.panelPassword.ResumeLayout(false);
            this.panelPassword.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl5)).EndInit();
            this.panelControl5.ResumeLayout(false);
            this.panelControl5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl7)).EndInit();
            this.panelControl7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelSSH)).EndInit();
            this.panelSSH.ResumeLayout(false);
            this.panelSSH.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sshSshPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sshPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sshHost.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sshPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sshUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlAdvanced)).EndInit();
            this.xtraTabControlAdvanced.ResumeLayout(false);
            this.xtraTabPageLogin.ResumeLayout(false);
            this.xtraTabPageODBC.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlODBCDriver)).EndInit();
            this.groupControlODBCDriver.ResumeLayout(false);
            this.groupControlODBCDriver.PerformLayout();
            this.ResumeLayout(false);
            
        }

        #endregion

        #region Methods

        /// <summary>
        /// Prepares the panel once for a mediator: fills the connection-type list, sets port limits
        /// and then loads values through RefreshUI.
        /// </summary>
        public override void InitUI(ConnectMediator connectOptions, ConnectionFormStyle displayStyle)
        {
            // Stored before RefreshUI runs, because RefreshUI branches on it.
            this.displayStyle = displayStyle;

            //MySQL Direct supports the following server connection types:
            //TCP
            //Named Pipe
            //Memory
            //SSL
            //SSH
            //HTTP Proxy
            //HTTP Tunnel

            connTypeEdit.Properties.Items.Clear();
            // Item order is significant: position 0 to 6 is the index SaveProtocol maps to Socket,
            // Pipe, Memory, SSL, SSH, Proxy and HTTP, and RefreshProtocol selects by the same
            // positions.
            connTypeEdit.Properties.Items.Add(Global.GetString(typeof(MySQLConnectionControl), "TCP"));
            connTypeEdit.Properties.Items.Add(Global.GetString(typeof(MySQLConnectionControl), "Named Pipe"));
            connTypeEdit.Properties.Items.Add(Global.GetString(typeof(MySQLConnectionControl), "Memory"));
            connTypeEdit.Properties.Items.Add(Global.GetString(typeof(MySQLConnectionControl), "SSL"));
            connTypeEdit.Properties.Items.Add(Global.GetString(typeof(MySQLConnectionControl), "SSH"));
            connTypeEdit.Properties.Items.Add(Global.GetString(typeof(MySQLConnectionControl), "HTTP Proxy"));
            connTypeEdit.Properties.Items.Add(Global.GetString(typeof(MySQLConnectionControl), "HTTP Tunnel"));
            // We only want to have the ability to connect to the builtin HUB server if the connection is a Toad MySQL
            // connection, not MySQL Direct.
            if (connectOptions.ProviderType != "MySQL")
            {
                // Added only for providers other than "MySQL", so index 7 (the Internal protocol
                // in SaveProtocol) exists in the list only in that case.
                connTypeEdit.Properties.Items.Add(Global.GetString(typeof(MySQLConnectionControl), "Builtin HUB connection"));
            }

            // Set the min and max settings for the number fields.
            tcpPort.Properties.MinValue = 1;
            // Each port spinner accepts 1 to 65535, the range of a TCP port number; 0 cannot be
            // entered.
            tcpPort.Properties.MaxValue = 65535;
            sshPort.Properties.MinValue = 1;
            sshPort.Properties.MaxValue = 65535;
            sslPort.Properties.MinValue = 1;
            sslPort.Properties.MaxValue = 65535;
            httpPort.Properties.MinValue = 1;
            httpPort.Properties.MaxValue = 65535;
            httpProxyPort.Properties.MinValue = 1;
            httpProxyPort.Properties.MaxValue = 65535;
            
            // Loads the mediator's values into the editors now that list items and limits exist.
            RefreshUI(connectOptions);
        }
        
        /// <summary>
        /// Copies mediator state into every editor, detaching change handlers around writes that
        /// would otherwise echo back into the mediator and raise OnChange.
        /// </summary>
        public override void RefreshUI(ConnectMediator connectOptions)
        {
            // Cached for the edit handlers; later handlers write to this same object rather than
            // the one passed to SaveChanges.
            connectMediator = connectOptions as MySqlConnectMediator;

            // Handlers are detached so setting Text below does not rewrite the mediator, flag the
            // password as modified, or fire OnChange during a load.
            editCtrlHost.EditValueChanged -= editCtrlHost_EditValueChanged;
            editCtrlUser.EditValueChanged -= editCtrlUser_EditValueChanged;
            editCtrlPassword.EditValueChanged -= editCtrlPassword_EditValueChanged;
            // An empty or null host falls back to the mediator's default, and that default is
            // written into the mediator itself, not only shown.
            if (string.IsNullOrEmpty(connectMediator.HostName))
            {
                connectMediator.HostName = connectMediator.HostNameDefault;
            }
            editCtrlHost.Text = connectMediator.HostName;
            editCtrlUser.Text = connectMediator.UserName;
            passwordModified = false;
            // The password is shown only when it is saved or the form is for changing it;
            // otherwise the field is blanked.
            if (connectMediator.SavePassword || this.displayStyle == ConnectionFormStyle.ChangePassword)
            {
                editCtrlPassword.Text = connectMediator.Password;
            }
            else
            {
                editCtrlPassword.Text = string.Empty;
                // A hidden stored password sets passwordModified, so SaveChanges writes the
                // field's current text, which is empty unless the user types a new one.
                if (!string.IsNullOrEmpty(connectMediator.Password))
                {
                    passwordModified = true;
                }
            }
            editCtrlHost.EditValueChanged += editCtrlHost_EditValueChanged;
            editCtrlUser.EditValueChanged += editCtrlUser_EditValueChanged;
            editCtrlPassword.EditValueChanged += editCtrlPassword_EditValueChanged;


            // All four port spinners share one handler; they are detached together so loading the
            // same value into each does not trigger four updates.
            tcpPort.EditValueChanged -= tcpPort_EditValueChanged;
            sslPort.EditValueChanged -= tcpPort_EditValueChanged;
            sshPort.EditValueChanged -= tcpPort_EditValueChanged;
            httpPort.EditValueChanged -= tcpPort_EditValueChanged;
            // Every spinner shows the one mediator port; SaveProtocol later reads only the spinner
            // that matches the selected protocol. The cast to decimal may be rejected by the
            // spinner if the port lies outside 1 to 65535.
            tcpPort.Value = (decimal)connectMediator.Port;
            sslPort.Value = (decimal)connectMediator.Port;
            sshPort.Value = (decimal)connectMediator.Port;
            httpPort.Value = (decimal)connectMediator.Port;
            tcpPort.EditValueChanged += tcpPort_EditValueChanged;
            sslPort.EditValueChanged += tcpPort_EditValueChanged;
            sshPort.EditValueChanged += tcpPort_EditValueChanged;
            httpPort.EditValueChanged += tcpPort_EditValueChanged;

            editCtrlDatabase.EditValueChanged -= editCtrlDatabase_EditValueChanged;
            // Database handler is detached for the same reason as the host and user editors.
            editCtrlDatabase.Text = connectMediator.Database;
            editCtrlDatabase.EditValueChanged += editCtrlDatabase_EditValueChanged;

            // The checkbox is the inverse of Direct: Direct false shows it checked, Direct true
            // shows it cleared.
            this.mysqlConnection.Checked = !connectMediator.Direct;
            this.compressConnection.Checked = connectMediator.Compress;

            // SSH, SSL and HTTP proxy editors have no change handlers, so they are set directly
            // and only reach the mediator through SaveChanges.
            this.sshPassword.EditValue = connectMediator.SshPassword;
            this.sshUser.EditValue = connectMediator.SshUser;
            this.sshSshPort.Value = (decimal)connectMediator.SshPort;
            this.sshHost.EditValue = connectMediator.SshHost;

            this.sslCaCert.EditValue = connectMediator.SslCaCert;
            this.sslCert.EditValue = connectMediator.SslCert;
            this.sslPrivateKey.EditValue = connectMediator.SslKey;

            this.httpProxyHost.EditValue = connectMediator.HttpProxyHost;
            this.httpProxyUser.EditValue = connectMediator.HttpProxyUser;
            this.httpProxyPassword.EditValue = connectMediator.HttpProxyPassword;
            this.httpProxyPort.Value = (decimal)connectMediator.HttpProxyPort;

            // Runs after all values are loaded so the selector and visible panels reflect the
            // mediator's protocol.
            RefreshProtocol();

            // When the form only asks for a password, focus goes straight to the password field.
            if (this.displayStyle == ConnectionFormStyle.EnterPassword)
            {
                this.ActiveControl = this.editCtrlPassword;
            }

            // The ODBC combo is bound only in the same mode that keeps its tab in the constructor.
            if (Map.MapValidation.IsAnalystsApp())
            {
                this.odbcDriversCombo1.ConnectOptions = connectOptions;
            }

        }

        /// <summary>
        /// Writes all editor values into the given mediator on commit; the protocol is saved first
        /// because the user and password rules depend on it.
        /// </summary>
        public override void SaveChanges(ConnectMediator connectOptions)
        {
            // Cast with as; the code below assumes the mediator is a MySqlConnectMediator.
            MySqlConnectMediator mediator = connectOptions as MySqlConnectMediator;

            // Host and user are trimmed; database, password, SSL paths and HTTP proxy fields are
            // stored as typed.
            mediator.HostName = editCtrlHost.Text.Trim();
            mediator.Database = editCtrlDatabase.Text;

            // Sets Protocol and Port from the selector; if nothing is selected (index -1) both
            // stay as they were.
            SaveProtocol(mediator);

            // Only the Internal protocol overrides the credentials; all others take the user from
            // the field and the password only when passwordModified is set.
            if (mediator.Protocol != MySqlProtocolType.Internal)
            {
                mediator.UserName = editCtrlUser.Text.Trim();
                if (passwordModified)
                {
                    mediator.Password = editCtrlPassword.Text;
                }
            }
            else
            {
                //Internal, memory server does not support logging in as other users.
                mediator.UserName = "root";
                // The password is cleared to null whatever the field holds, because the root login
                // is used without one.
                mediator.Password = null;
            }

            // Inverse of the checkbox, as in RefreshUI; checked means Direct false.
            mediator.Direct = !mysqlConnection.Checked;
            mediator.Compress = compressConnection.Checked;

            mediator.SshHost = sshHost.Text.Trim();
            mediator.SshUser = sshUser.Text.Trim();
            mediator.SshPassword = sshPassword.Text;
            // The SSH and HTTP proxy ports come from their own spinners, separate from
            // mediator.Port set by SaveProtocol.
            mediator.SshPort = (int)this.sshSshPort.Value;

            mediator.SslKey = sslPrivateKey.Text;
            mediator.SslCaCert = sslCaCert.Text;
            mediator.SslCert = sslCert.Text;

            mediator.HttpProxyHost = httpProxyHost.Text;
            mediator.HttpProxyUser = httpProxyUser.Text;
            mediator.HttpProxyPassword = httpProxyPassword.Text;
            mediator.HttpProxyPort = (int)this.httpProxyPort.Value;

            // In that mode an empty driver selection removes the key from ExtraParameters instead
            // of storing an empty value; otherwise the selected name replaces any previous entry.
            if (Map.MapValidation.IsAnalystsApp())
            {
                if (string.IsNullOrEmpty(this.odbcDriversCombo1.SelectedODBCDriver))
                {
                    connectOptions.ExtraParameters.Remove(Connection.ODBCDriverName);
                }
                else
                {
                    connectOptions.ExtraParameters[Connection.ODBCDriverName] = this.odbcDriversCombo1.SelectedODBCDriver;
                }
            }
        }
        
        /// <summary>
        /// Live updates keep the cached mediator current and notify listeners on each keystroke;
        /// RefreshUI detaches these handlers while it loads.
        /// </summary>
        private void editCtrlHost_EditValueChanged(object sender, EventArgs e)
        {
            connectMediator.HostName = editCtrlHost.Text.Trim();
            OnChange(new ConnectionPanelEventArgs(connectMediator));
        }

        /// <summary>
        /// Trims like SaveChanges does, so live and committed values match.
        /// </summary>
        private void editCtrlUser_EditValueChanged(object sender, EventArgs e)
        {
            connectMediator.UserName = editCtrlUser.Text.Trim();
            OnChange(new ConnectionPanelEventArgs(connectMediator));
        }

        /// <summary>
        /// Marks the password as modified so SaveChanges writes it; unlike the other handlers it
        /// raises no OnChange.
        /// </summary>
        private void editCtrlPassword_EditValueChanged(object sender, EventArgs e)
        {
            connectMediator.Password = editCtrlPassword.Text;
            this.passwordModified = true;
        }

        /// <summary>
        /// Shared by the TCP, SSL, SSH and HTTP port spinners; the sender decides which value is
        /// copied, so editing any of them updates the single mediator port.
        /// </summary>
        private void tcpPort_EditValueChanged(object sender, EventArgs e)
        {
            connectMediator.Port = (int)(sender as ToadSpinEdit).Value;
            OnChange(new ConnectionPanelEventArgs(connectMediator));
        }

        /// <summary>
        /// Untrimmed, matching SaveChanges.
        /// </summary>
        private void editCtrlDatabase_EditValueChanged(object sender, EventArgs e)
        {
            connectMediator.Database = editCtrlDatabase.Text;
            OnChange(new ConnectionPanelEventArgs(connectMediator));
        }

        /// <summary>
        /// Keeps the same inversion between the checkbox and Direct as RefreshUI and SaveChanges.
        /// </summary>
        private void mysqlConnection_CheckedChanged(object sender, EventArgs e)
        {
            connectMediator.Direct = !mysqlConnection.Checked;
            OnChange(new ConnectionPanelEventArgs(connectMediator));
        }
        /// <summary>
        /// Copies the compression flag live and notifies listeners.
        /// </summary>
        private void compressConnection_CheckedChanged(object sender, EventArgs e)
        {
            connectMediator.Compress = compressConnection.Checked;
            OnChange(new ConnectionPanelEventArgs(connectMediator));
        }

        /// <summary>
        /// Maps the selector index to a protocol and the port to store, reading the spinner tied to
        /// that protocol. For example, index 3 stores SSL and sslPort's value, index 5 or 6 both
        /// read httpPort.
        /// </summary>
        private void SaveProtocol(MySqlConnectMediator mediator)
        {
            // Index 0 is the first list item added in InitUI.
            if (connTypeEdit.SelectedIndex == 0) // Socket
            {
                mediator.Protocol = MySqlProtocolType.Socket;
                mediator.Port = (int)tcpPort.Value;
            }
            else if (connTypeEdit.SelectedIndex == 1) // Named Pipe
            {
                //Can never connect to Builtin HUB server via named pipe.
                mediator.Protocol = MySqlProtocolType.Pipe;
                // Pipe and Memory do not read any spinner; the port is fixed at 3306 for both.
                mediator.Port = 3306;
            }
            else if (connTypeEdit.SelectedIndex == 2) // Memory
            {
                //Can never connect to Builtin HUB server via memory.
                mediator.Protocol = MySqlProtocolType.Memory;
                mediator.Port = 3306;
            }
            else if (connTypeEdit.SelectedIndex == 3) // SSL
            {
                mediator.Protocol = MySqlProtocolType.SSL;
                mediator.Port = (int)sslPort.Value;
            }
            else if (connTypeEdit.SelectedIndex == 4) // SSH
            {
                mediator.Protocol = MySqlProtocolType.SSH;
                mediator.Port = (int)sshPort.Value;
            }
            else if (connTypeEdit.SelectedIndex == 5) // HTTP Proxy
            {
                mediator.Protocol = MySqlProtocolType.Proxy;
                mediator.Port = (int)httpPort.Value;
            }
            else if (connTypeEdit.SelectedIndex == 6) // HTTP Tunnel
            {
                mediator.Protocol = MySqlProtocolType.HTTP;
                mediator.Port = (int)httpPort.Value;
            }
            else if (connTypeEdit.SelectedIndex == 7) // Builtin HUB Toad MySQL Server with memory server backend
            {
                mediator.Protocol = MySqlProtocolType.Internal;
                // The Internal protocol takes its port from the provider constant rather than any
                // editor.
                mediator.Port = MySQLProvider.InternalPortNumber;
            }
        }

        /// <summary>
        /// Sets the selector and panel visibility from the cached mediator's protocol; the selector
        /// handler is detached so setting SelectedIndex does not call SaveProtocol and loop back
        /// here.
        /// </summary>
        private void RefreshProtocol()
        {
            // Read from the cached mediator, so callers must set its Protocol before calling.
            MySqlProtocolType Protocol = this.connectMediator.Protocol;

            connTypeEdit.SelectedIndexChanged -= connTypeEdit_SelectedIndexChanged;
            // Internal hides host, user, password, every protocol panel and the checkbox, and
            // leaves the host label unchanged; SaveChanges supplies the credentials in that case.
            if (Protocol == MySqlProtocolType.Internal)
            {
                connTypeEdit.SelectedIndex = 7; // Builtin HUB server connection.
                this.panelTCP.Visible = false;
                this.panelSSL.Visible = false;
                this.panelHttp.Visible = false;
                this.panelSSH.Visible = false;
                this.panelUser.Visible = false;
                this.panelHost.Visible = false;
                this.panelPassword.Visible = false;
                this.mysqlConnection.Visible = false;
            }
            else
            {
                // Any non-Internal protocol restores the three login panels that the Internal
                // branch may have hidden.
                panelUser.Visible = true;
                panelHost.Visible = true;
                panelPassword.Visible = true;

                if (Protocol == MySqlProtocolType.Socket)
                {
                    connTypeEdit.SelectedIndex = 0;
                    // The host label text is swapped per protocol, so the one host field holds a
                    // host, pipe name or memory name.
                    lblHost.Text = Global.GetString(typeof(MySQLConnectionControl), "&Host:");
                    this.panelTCP.Visible = true;
                    this.panelSSL.Visible = false;
                    this.panelHttp.Visible = false;
                    this.panelSSH.Visible = false;
                    // The checkbox is shown only for SSH, Proxy and HTTP.
                    this.mysqlConnection.Visible = false;
                }
                else if (Protocol == MySqlProtocolType.Pipe)
                {
                    connTypeEdit.SelectedIndex = 1;
                    // Pipe shows no protocol panel, since SaveProtocol uses a fixed port for it.
                    lblHost.Text = Global.GetString(typeof(MySQLConnectionControl), "P&ipe name:");
                    this.panelTCP.Visible = false;
                    this.panelSSL.Visible = false;
                    this.panelHttp.Visible = false;
                    this.panelSSH.Visible = false;
                    this.mysqlConnection.Visible = false;
                }
                else if (Protocol == MySqlProtocolType.Memory)
                {
                    connTypeEdit.SelectedIndex = 2;
                    lblHost.Text = Global.GetString(typeof(MySQLConnectionControl), "M&emory:");
                    this.panelTCP.Visible = false;
                    this.panelSSL.Visible = false;
                    this.panelHttp.Visible = false;
                    this.panelSSH.Visible = false;
                    this.mysqlConnection.Visible = false;
                }
                else if (Protocol == MySqlProtocolType.SSL)
                {
                    connTypeEdit.SelectedIndex = 3;
                    lblHost.Text = Global.GetString(typeof(MySQLConnectionControl), "&Host:");
                    this.panelTCP.Visible = false;
                    this.panelSSL.Visible = true;
                    this.panelHttp.Visible = false;
                    this.panelSSH.Visible = false;
                    this.mysqlConnection.Visible = false;
                }
                else if (Protocol == MySqlProtocolType.SSH)
                {
                    connTypeEdit.SelectedIndex = 4;
                    lblHost.Text = Global.GetString(typeof(MySQLConnectionControl), "&Host:");
                    this.panelTCP.Visible = false;
                    this.panelSSL.Visible = false;
                    this.panelHttp.Visible = false;
                    this.panelSSH.Visible = true;
                    this.mysqlConnection.Visible = true;
                }
                else if (Protocol == MySqlProtocolType.Proxy 
                    || Protocol == MySqlProtocolType.HTTP)
                {
                    // Proxy and HTTP share the HTTP panel and port; only the selected index tells
                    // them apart.
                    connTypeEdit.SelectedIndex = Protocol == MySqlProtocolType.Proxy ? 5 : 6;
                    lblHost.Text = Global.GetString(typeof(MySQLConnectionControl), "&Host:");
                    this.panelTCP.Visible = false;
                    this.panelSSL.Visible = false;
                    this.panelHttp.Visible = true;
                    this.panelSSH.Visible = false;
                    this.mysqlConnection.Visible = true;
                }
            }
            // Reattached only after all changes, so the user's next selection is handled again.
            connTypeEdit.SelectedIndexChanged += connTypeEdit_SelectedIndexChanged;
        }

        /// <summary>
        /// Runs on a user selection: SaveProtocol must come first so RefreshProtocol reads the new
        /// protocol from the mediator.
        /// </summary>
        private void connTypeEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Change the protocol and update the UI to specific controls.
            SaveProtocol(connectMediator);
            // Updates visible panels to the just-saved protocol before listeners are notified.
            RefreshProtocol();
            // Fire the OnChange event to whomever is listening (such as ConnectForm.cs).
            OnChange(new ConnectionPanelEventArgs(connectMediator));
        }

        /// <summary>
        /// Shared browse handler for the SSL key, certificate and CA certificate editors; it opens
        /// a file dialog seeded from the current value and stores the chosen path.
        /// </summary>
        private void SelectPemFile(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Make sure the control is a ButtonEdit control.
            DevExpress.XtraEditors.ButtonEdit be = sender as DevExpress.XtraEditors.ButtonEdit;
            // Ignores senders that are not button editors.
            if (be != null)
            {
                System.Windows.Forms.OpenFileDialog dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
                dlgOpenFile.DefaultExt = "pem";
                // The cast assumes EditValue is a string or null; a null value leaves the dialog
                // without a starting file.
                string value = (string)be.EditValue;
                if (value != null)
                {
                    if (value.StartsWith("file://"))
                    {
                        value = value.Substring("file://".Length);
                    }
                    dlgOpenFile.FileName = value;
                }
                dlgOpenFile.Multiselect = false;
                // Shown modally over the containing form; cancelling leaves the editor's value
                // unchanged.
                if (dlgOpenFile.ShowDialog(this.FindForm()) == System.Windows.Forms.DialogResult.OK)
                {
                    // The prefix is added back so the stored value matches what the strip above
                    // expects next time.
                    be.EditValue = @"file://" + dlgOpenFile.FileName;
                }
            }
        }

        /// <summary>
        /// The driver choice is not copied here; SaveChanges reads it, and this only tells
        /// listeners something changed.
        /// </summary>
        private void odbcDriversCombo1_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChange(new ConnectionPanelEventArgs(connectMediator));
        }

        /// <summary>
        /// When true, hides the connection-type label and selector, the compression checkbox and
        /// the ODBC tab; false shows them again.
        /// </summary>
        public void SetTeamServerMode(bool setter)
        {
            // PageVisible is used for the tab, so it works even when the constructor has already
            // removed the page from the tab control.
            this.lblConnType.Visible =
            this.connTypeEdit.Visible =
            this.compressConnection.Visible =
            this.xtraTabPageODBC.PageVisible =
                !setter;
        }

        #endregion
    }
}
