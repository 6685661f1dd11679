/*
 * A DevExpress user control that collects MySQL connection settings: host, user, password,
 * database, protocol, port, timeout and security. It exposes them as properties and as a
 * ConnectParams object. Edits to the host, user, password or database fields raise DataChanged
 * unless InProgress is true. Refresh calls the FillDBItems delegate to fill the database combo
 * from the current settings. If the fill reports failure, the combo is reset to EmptyDBText.
 * Callers can nest SetDBList_Disabled and SetDBList_Enabled calls to lock the database list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Quest.Compare.Schema.Common.Pl;
namespace Quest.Compare.Schema.MySQL.UI.Connect
{
	public class ConnectMySQL2 : UCBaseDC
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;


		private string m_EmptyDBText;
		/// <summary>
		/// Counts pending disable requests for the database combo; the combo is enabled again only
		/// when this drops to zero or below.
		/// </summary>
		private int nCountDisabledCalls = 0;
		/// <summary>
		/// Created once in MyInitializeComponents, so ConnectParameters always returns this same
		/// instance. Its fields are overwritten on every read.
		/// </summary>
		private ConnectParams m_ConnectParameters;
		private DevExpress.XtraEditors.ComboBoxEdit cbeSecurity;
		private DevExpress.XtraEditors.SpinEdit seTimeout;
		private DevExpress.XtraEditors.SpinEdit sePort;
		private DevExpress.XtraEditors.ComboBoxEdit cbeProtocol;
		private System.Windows.Forms.Label lbl_security;
		private System.Windows.Forms.Label lbl_timeout;
		private System.Windows.Forms.Label lbl_port;
		private System.Windows.Forms.Label lbl_Protocol;
		private System.Windows.Forms.Button btn_Refresh;
		private DevExpress.XtraEditors.ComboBoxEdit cbe_Database;
		private DevExpress.XtraEditors.TextEdit te_password;
		private DevExpress.XtraEditors.TextEdit te_User;
		private DevExpress.XtraEditors.TextEdit te_host;
		private System.Windows.Forms.Label lbl_Database;
		private System.Windows.Forms.Label lbl_Password;
		private System.Windows.Forms.Label lbl_User;
		private System.Windows.Forms.Label lbl_Host;
		private bool m_InProgress = false;

		/// <summary>
		/// Called through DynamicInvoke with (this, ComboEventArgs). The handler fills e.ComboBox
		/// and reports success through e.ReturnState.
		/// </summary>
		public FillComboEventHandler FillDBItems;

		public ConnectMySQL2()
		{
			InitializeComponent();
			// Must run after InitializeComponent, because it attaches handlers to the controls
			// created there.
			MyInitializeComponents();
		}


		/// <summary> 
		/// Clean up any resources being used. 
		/// </summary> 
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.cbeSecurity = new DevExpress.XtraEditors.ComboBoxEdit();
			this.seTimeout = new DevExpress.XtraEditors.SpinEdit();
			this.sePort = new DevExpress.XtraEditors.SpinEdit();
			this.cbeProtocol = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lbl_security = new System.Windows.Forms.Label();
			this.lbl_timeout = new System.Windows.Forms.Label();
			this.lbl_port = new System.Windows.Forms.Label();
			this.lbl_Protocol = new System.Windows.Forms.Label();
			this.btn_Refresh = new System.Windows.Forms.Button();
			this.cbe_Database = new DevExpress.XtraEditors.ComboBoxEdit();
			this.te_password = new DevExpress.XtraEditors.TextEdit();
			this.te_User = new DevExpress.XtraEditors.TextEdit();
			this.te_host = new DevExpress.XtraEditors.TextEdit();
			this.lbl_Database = new System.Windows.Forms.Label();
			this.lbl_Password = new System.Windows.Forms.Label();
			this.lbl_User = new System.Windows.Forms.Label();
			this.lbl_Host = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.cbeSecurity.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seTimeout.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sePort.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbeProtocol.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbe_Database.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.te_password.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.te_User.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.te_host.Properties)).BeginInit();
			this.SuspendLayout();
			this.cbeSecurity.EditValue = "None";
			this.cbeSecurity.Location = new System.Drawing.Point(224, 120);
			this.cbeSecurity.Name = "cbeSecurity";
			this.cbeSecurity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbeSecurity.Properties.Items.AddRange(new object[] {
            "None",
            "SSL"});
			this.cbeSecurity.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
			this.cbeSecurity.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			this.cbeSecurity.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbeSecurity.Size = new System.Drawing.Size(80, 22);
			this.cbeSecurity.TabIndex = 16;
			// 
			// seTimeout
			// 
			this.seTimeout.EditValue = 15;
			this.seTimeout.Location = new System.Drawing.Point(84, 120);
			this.seTimeout.Name = "seTimeout";
			this.seTimeout.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.seTimeout.Properties.IsFloatValue = false;
			this.seTimeout.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
			this.seTimeout.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			this.seTimeout.Properties.UseCtrlIncrement = false;
			this.seTimeout.Size = new System.Drawing.Size(80, 22);
			this.seTimeout.TabIndex = 12;
			// 
			// sePort
			// 
			this.sePort.EditValue = 3306;
			this.sePort.Location = new System.Drawing.Point(224, 96);
			this.sePort.Name = "sePort";
			this.sePort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.sePort.Properties.IsFloatValue = false;
			this.sePort.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
			this.sePort.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			this.sePort.Properties.UseCtrlIncrement = false;
			this.sePort.Size = new System.Drawing.Size(80, 22);
			this.sePort.TabIndex = 14;
			// 
			// cbeProtocol
			// 
			this.cbeProtocol.EditValue = "Socket";
			this.cbeProtocol.Location = new System.Drawing.Point(84, 96);
			this.cbeProtocol.Name = "cbeProtocol";
			this.cbeProtocol.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbeProtocol.Properties.Items.AddRange(new object[] {
            "Socket",
            "Pipe",
            "Memory"});
			this.cbeProtocol.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
			this.cbeProtocol.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			this.cbeProtocol.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbeProtocol.Size = new System.Drawing.Size(80, 22);
			this.cbeProtocol.TabIndex = 10;
			// 
			// lbl_security
			// 
			this.lbl_security.Location = new System.Drawing.Point(168, 124);
			this.lbl_security.Name = "lbl_security";
			this.lbl_security.Size = new System.Drawing.Size(48, 13);
			this.lbl_security.TabIndex = 15;
			this.lbl_security.Text = "&Security:";
			// 
			// lbl_timeout
			// 
			this.lbl_timeout.Location = new System.Drawing.Point(0, 124);
			this.lbl_timeout.Name = "lbl_timeout";
			this.lbl_timeout.Size = new System.Drawing.Size(85, 13);
			this.lbl_timeout.TabIndex = 11;
			this.lbl_timeout.Text = "Ti&meout, sec:";
			// 
			// lbl_port
			// 
			this.lbl_port.Location = new System.Drawing.Point(168, 100);
			this.lbl_port.Name = "lbl_port";
			this.lbl_port.Size = new System.Drawing.Size(48, 13);
			this.lbl_port.TabIndex = 13;
			this.lbl_port.Text = "Por&t:";
			// 
			// lbl_Protocol
			// 
			this.lbl_Protocol.Location = new System.Drawing.Point(0, 100);
			this.lbl_Protocol.Name = "lbl_Protocol";
			this.lbl_Protocol.Size = new System.Drawing.Size(56, 13);
			this.lbl_Protocol.TabIndex = 9;
			this.lbl_Protocol.Text = "Proto&col:";
			// 
			// btn_Refresh
			// 
			this.btn_Refresh.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btn_Refresh.Location = new System.Drawing.Point(230, 71);
			this.btn_Refresh.Name = "btn_Refresh";
			this.btn_Refresh.TabIndex = 8;
			this.btn_Refresh.Text = "&Refresh";
			// 
			// cbe_Database
			// 
			this.cbe_Database.EditValue = "";
			this.cbe_Database.Location = new System.Drawing.Point(84, 72);
			this.cbe_Database.Name = "cbe_Database";
			this.cbe_Database.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbe_Database.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
			this.cbe_Database.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			this.cbe_Database.Size = new System.Drawing.Size(140, 22);
			this.cbe_Database.TabIndex = 7;
			// 
			// te_password
			// 
			this.te_password.EditValue = "";
			this.te_password.Location = new System.Drawing.Point(84, 48);
			this.te_password.Name = "te_password";
			this.te_password.Properties.PasswordChar = '*';
			this.te_password.Size = new System.Drawing.Size(220, 22);
			this.te_password.TabIndex = 5;
			// 
			// te_User
			// 
			this.te_User.EditValue = "";
			this.te_User.Location = new System.Drawing.Point(84, 24);
			this.te_User.Name = "te_User";
			this.te_User.Size = new System.Drawing.Size(220, 22);
			this.te_User.TabIndex = 3;
			// 
			// te_host
			// 
			this.te_host.EditValue = "";
			this.te_host.Location = new System.Drawing.Point(84, 0);
			this.te_host.Name = "te_host";
			this.te_host.Size = new System.Drawing.Size(220, 22);
			this.te_host.TabIndex = 1;
			// 
			// lbl_Database
			// 
			this.lbl_Database.Location = new System.Drawing.Point(0, 76);
			this.lbl_Database.Name = "lbl_Database";
			this.lbl_Database.Size = new System.Drawing.Size(80, 13);
			this.lbl_Database.TabIndex = 6;
			this.lbl_Database.Text = "Data&base:";
			// 
			// lbl_Password
			// 
			this.lbl_Password.Location = new System.Drawing.Point(0, 52);
			this.lbl_Password.Name = "lbl_Password";
			this.lbl_Password.Size = new System.Drawing.Size(80, 13);
			this.lbl_Password.TabIndex = 4;
			this.lbl_Password.Text = "&Password:";
			// 
			// lbl_User
			// 
			this.lbl_User.Location = new System.Drawing.Point(0, 28);
			this.lbl_User.Name = "lbl_User";
			this.lbl_User.Size = new System.Drawing.Size(80, 13);
			this.lbl_User.TabIndex = 2;
			this.lbl_User.Text = "&User:";
			// 
			// lbl_Host
			// 
			this.lbl_Host.Location = new System.Drawing.Point(0, 4);
			this.lbl_Host.Name = "lbl_Host";
			this.lbl_Host.Size = new System.Drawing.Size(80, 13);
			this.lbl_Host.TabIndex = 0;
			this.lbl_Host.Text = "&Host:";
			// 
			// ConnectMySQL2
			// 
			this.Controls.Add(this.cbeSecurity);
			this.Controls.Add(this.seTimeout);
			this.Controls.Add(this.sePort);
			this.Controls.Add(this.cbeProtocol);
			this.Controls.Add(this.lbl_security);
			this.Controls.Add(this.lbl_timeout);
			this.Controls.Add(this.lbl_port);
			this.Controls.Add(this.lbl_Protocol);
			this.Controls.Add(this.btn_Refresh);
			this.Controls.Add(this.cbe_Database);
			this.Controls.Add(this.te_password);
			this.Controls.Add(this.te_User);
			this.Controls.Add(this.te_host);
			this.Controls.Add(this.lbl_Database);
			this.Controls.Add(this.lbl_Password);
			this.Controls.Add(this.lbl_User);
			this.Controls.Add(this.lbl_Host);
			this.Name = "ConnectMySQL2";
			this.Size = new System.Drawing.Size(304, 144);
			((System.ComponentModel.ISupportInitialize)(this.cbeSecurity.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seTimeout.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sePort.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbeProtocol.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbe_Database.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.te_password.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.te_User.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.te_host.Properties)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion


		#region events
		public event EventHandler OptionsChanged;
		public event EventHandler DataChanged;
		#endregion


		#region properties
		public string Host
		{
			get { return te_host.Text; }
			// The assignment is skipped when the text already matches, so setting the same value
			// does not touch the editor.
			set { if (te_host.Text != value) te_host.Text = value; }
		}
		public string User
		{
			get { return te_User.Text; }
			set { if (te_User.Text != value) te_User.Text = value; }
		}
		public string Password
		{
			get { return te_password.Text; }
			set { if (te_password.Text != value) te_password.Text = value; }
		}
		public string Database
		{
			get { return cbe_Database.Text; }
			set { if (cbe_Database.Text != value) cbe_Database.Text = value; }
		}
		public string Protocol
		{
			get { return cbeProtocol.Text; }
			set { if (cbeProtocol.Text != value) cbeProtocol.Text = value; }
		}
		/// <summary>
		/// Returned as the spin editor's text, not as a number.
		/// </summary>
		public string Port
		{
			get { return sePort.Text; }
			set { if (sePort.Text != value) sePort.Text = value; }
		}
		public int Timeout
		{
			// The spin editor's decimal Value is cast to int, so any fraction is truncated.
			get { return (int)seTimeout.Value; }
			set { if (seTimeout.Value != value) seTimeout.Value = value; }
		}
		public string Security
		{
			get { return cbeSecurity.Text; }
			set { if (cbeSecurity.Text != value) cbeSecurity.Text = value; }
		}
		/// <summary>
		/// While true, edits to host, user, password or database do not raise DataChanged. Nothing
		/// in this control sets it.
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
		/// <summary>
		/// Example: two Disabled calls give 2, and one Enabled call gives 1, so the combo stays
		/// disabled; a second Enabled call gives 0 and enables it. Surplus Enabled calls drive the
		/// count negative, so later Disabled calls only lock the combo once it rises above zero.
		/// </summary>
		public int SetDBList_Enabled()
		{
			if (--nCountDisabledCalls <= 0)
			{
				cbe_Database.Enabled = true;
			}
			return nCountDisabledCalls;
		}
		public int SetDBList_Disabled()
		{
			if (++nCountDisabledCalls > 0)
			{
				cbe_Database.Enabled = false;
			}
			return nCountDisabledCalls;
		}
		public string[] DBList
		{
			get
			{
				string[] items = new string[cbe_Database.Properties.Items.Count];
				for (int i = 0; i < items.Length; ++i)
				{
					items[i] = Convert.ToString(cbe_Database.Properties.Items[i]);
				}
				return items;
			}
			// Replaces every item, then reselects the previously typed name if it appears in the
			// new list.
			set
			{
				string dbName = this.cbe_Database.Text;
				this.cbe_Database.Properties.Items.Clear();
				this.cbe_Database.Properties.Items.AddRange(value);
				int nIndex = cbe_Database.Properties.Items.IndexOf(dbName);
				if (nIndex >= 0)
				{
					cbe_Database.SelectedIndex = nIndex;
				}
			}
		}
		public string EmptyDBText
		{
			get
			{
				return m_EmptyDBText;
			}
			set
			{
				m_EmptyDBText = value;
			}
		}
		/// <summary>
		/// Copies the current control values into the shared ConnectParams before returning it.
		/// </summary>
		public ConnectParams ConnectParameters
		{
			get
			{
				AssignParameters();
				return m_ConnectParameters;
			}
		}

		#endregion


		#region public methods
		public bool IsFilled
		{
			get
			{
				// Password, port and the other options are not checked.
				return Host.Length > 0 && User.Length > 0 && Database.Length > 0;
			}
		}
		#endregion


		#region events raisers
		private void RaiseOptionsVisibleChanged(bool bvisible)
		{
			ConnectOptionsEventArgs e;
			if (OptionsChanged != null)
			{
				e = new ConnectOptionsEventArgs();
				e.ShowAdvOptions = bvisible;
				OptionsChanged(this, e);
			}
		}
		#endregion


		#region event handlers
		#region components events
		private void btn_Refresh_Click(object sender, EventArgs e)
		{
			DoRefresh();
		}

		public event EventHandler DBListDropDown;
		/// <summary>
		/// Passes the CancelEventArgs through, so a subscriber can cancel the popup or fill the
		/// list first.
		/// </summary>
		private void cbe_Database_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (DBListDropDown != null)
			{
				DBListDropDown(this, e);
			}
		}
		#endregion
		#endregion


		#region private methods
		/// <summary>
		/// A false result, including the case where no FillDBItems handler is attached, clears the
		/// combo. If the fill throws, the exception propagates and DataChanged is not raised.
		/// </summary>
		private void DoRefresh()
		{
			if (!FillDBComboBox(cbe_Database))
			{
				ClearDBComboBox(cbe_Database);
			}
			OnDataChanged(false);
		}

		private bool FillDBComboBox(DevExpress.XtraEditors.ComboBoxEdit sender)
		{
			bool retVal = false;
			if (FillDBItems != null)
			{
				// The text is saved before the handler runs, because the handler may replace the
				// items; the matching entry is reselected afterwards.
				string sDBText = sender.Text;
				ComboEventArgs e = new ComboEventArgs();
				e.ComboBox = sender;
				e.ConnectParameters = this.ConnectParameters;
				try
				{
					FillDBItems.DynamicInvoke(this, e);
					retVal = e.ReturnState;
				}
				catch
				{
					// The combo is emptied before the exception is rethrown to the caller.
					ClearDBComboBox(sender);
					throw;
				}

				int nIndex = sender.Properties.Items.IndexOf(sDBText);
				if (nIndex >= 0)
				{
					sender.SelectedIndex = nIndex;
				}
			}
			return retVal;
		}

		private void ClearDBComboBox(DevExpress.XtraEditors.ComboBoxEdit sender)
		{
			sender.Properties.Items.Clear();
			sender.Text = this.EmptyDBText;
			// Reading ConnectParameters first copies the controls into it, then Database is
			// overwritten with the empty-list text.
			this.ConnectParameters.Database = this.EmptyDBText;
		}

		private void MyInitializeComponents()
		{
			EmptyDBText = ConnectMySQL.My_UI_Connect_None;

			m_ConnectParameters = new ConnectParams();

			this.cbe_Database.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.cbe_Database_QueryPopUp);
			cbe_Database.EditValueChanged += new System.EventHandler(this.te_host_EditValueChanged);
			te_password.EditValueChanged += new System.EventHandler(this.te_host_EditValueChanged);
			te_User.EditValueChanged += new System.EventHandler(this.te_host_EditValueChanged);
			te_host.EditValueChanged += new System.EventHandler(this.te_host_EditValueChanged);

			this.btn_Refresh.Click += new System.EventHandler(this.btn_Refresh_Click);
		}

		private void AssignParameters()
		{
			m_ConnectParameters.User = this.User;
			m_ConnectParameters.Password = this.Password;
			m_ConnectParameters.Database = this.Database;
			m_ConnectParameters.Host = this.Host;
			m_ConnectParameters.Password = this.Password;
			m_ConnectParameters.Port = this.Port;
			m_ConnectParameters.Protocol = this.Protocol;
			m_ConnectParameters.Security = this.Security;
			m_ConnectParameters.Timeout = this.Timeout;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}
		#endregion


		#region events handlers
		private void te_host_EditValueChanged(object sender, EventArgs e)
		{
			if (!InProgress)
			{
				this.OnDataChanged(false);
			}
		}
		#endregion
		private void OnDataChanged(bool needDBRefresh)
		{
			if (DataChanged != null)
			{
				// Raised with EventArgs.Empty; needDBRefresh is not passed on.
				DataChanged(this, EventArgs.Empty);
			}
		}
	}
}
