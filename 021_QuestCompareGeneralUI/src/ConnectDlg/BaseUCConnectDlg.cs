/*
 * Lays out a connection chooser inside a group box. A radio group picks between an offline
 * snapshot and a database connection. Two panels of equal size, both placed at (0,48), hold the
 * fields for each choice, and the offline panel starts hidden. The database panel has server,
 * authentication, login, password, a database list and a refresh button. The offline panel has a
 * file box and a browse button. This class attaches no event handlers, so switching panels and
 * acting on input is left to derived controls or the assembly.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

using Microsoft.Win32;

namespace Quest.Compare.General.UI.ConnectDlg
{
	/// <summary>
	/// Summary description for BaseUCConnectDlg.
	/// </summary>
	public class BaseUCConnectDlg : System.Windows.Forms.UserControl
	{
		protected System.Windows.Forms.GroupBox GrBoxConnect;
		protected System.Windows.Forms.Panel panelConnect;
		protected System.Windows.Forms.Panel panelDBConnect;
		/// <summary>
		/// PasswordChar only masks what is shown; Text still returns the typed password as entered.
		/// </summary>
		protected internal System.Windows.Forms.TextBox textBoxPassword;
		protected internal System.Windows.Forms.TextBox textBoxLogin;
		protected internal System.Windows.Forms.TextBox tbSQLServer;
		protected System.Windows.Forms.Panel panelOfflineConnect;
		protected System.Windows.Forms.Label label11;
		protected System.Windows.Forms.Button btnBrowse;
		/// <summary>
		/// EditValue true selects the offline snapshot and false the database connection. It starts
		/// as false, which matches the database panel shown and the offline panel hidden.
		/// </summary>
		protected internal DevExpress.XtraEditors.RadioGroup rGTypeConnection;
		/// <summary>
		/// Starts with a placeholder edit value rather than an empty one.
		/// </summary>
		protected internal DevExpress.XtraEditors.ComboBoxEdit DBList;
		/// <summary>
		/// EditValue true selects Windows authentication and false SQL Server authentication; it
		/// starts as true.
		/// </summary>
		protected internal DevExpress.XtraEditors.RadioGroup rGAuth;
		protected internal System.Windows.Forms.Button btnConn;
		protected System.Windows.Forms.Label labelServer;
		protected System.Windows.Forms.Label labelDB;
		protected System.Windows.Forms.Label labelPass;
		protected System.Windows.Forms.Label labelLogin;
		protected internal System.Windows.Forms.TextBox textEditFile;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BaseUCConnectDlg()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
            this.GrBoxConnect = new System.Windows.Forms.GroupBox();
            this.panelConnect = new System.Windows.Forms.Panel();
            this.rGTypeConnection = new DevExpress.XtraEditors.RadioGroup();
            this.panelDBConnect = new System.Windows.Forms.Panel();
            this.labelServer = new System.Windows.Forms.Label();
            this.btnConn = new System.Windows.Forms.Button();
            this.DBList = new DevExpress.XtraEditors.ComboBoxEdit();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.textBoxLogin = new System.Windows.Forms.TextBox();
            this.tbSQLServer = new System.Windows.Forms.TextBox();
            this.rGAuth = new DevExpress.XtraEditors.RadioGroup();
            this.labelDB = new System.Windows.Forms.Label();
            this.labelPass = new System.Windows.Forms.Label();
            this.labelLogin = new System.Windows.Forms.Label();
            this.panelOfflineConnect = new System.Windows.Forms.Panel();
            this.textEditFile = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.GrBoxConnect.SuspendLayout();
            this.panelConnect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rGTypeConnection.Properties)).BeginInit();
            this.panelDBConnect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DBList.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rGAuth.Properties)).BeginInit();
            this.panelOfflineConnect.SuspendLayout();
            this.SuspendLayout();
            // 
            // GrBoxConnect
            // 
            this.GrBoxConnect.Controls.Add(this.panelConnect);
            this.GrBoxConnect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GrBoxConnect.ForeColor = System.Drawing.SystemColors.ControlText;
            this.GrBoxConnect.Location = new System.Drawing.Point(0, 0);
            this.GrBoxConnect.Name = "GrBoxConnect";
            this.GrBoxConnect.Size = new System.Drawing.Size(240, 248);
            this.GrBoxConnect.TabIndex = 0;
            this.GrBoxConnect.TabStop = false;
            this.GrBoxConnect.Text = "Connection1";
            // 
            // panelConnect
            // 
            this.panelConnect.Controls.Add(this.rGTypeConnection);
            this.panelConnect.Controls.Add(this.panelDBConnect);
            this.panelConnect.Controls.Add(this.panelOfflineConnect);
            this.panelConnect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelConnect.Location = new System.Drawing.Point(3, 16);
            this.panelConnect.Name = "panelConnect";
            this.panelConnect.Size = new System.Drawing.Size(234, 229);
            this.panelConnect.TabIndex = 0;
            // 
            // rGTypeConnection
            // 
            this.rGTypeConnection.EditValue = false;
            this.rGTypeConnection.Location = new System.Drawing.Point(14, 0);
            this.rGTypeConnection.Name = "rGTypeConnection";
            this.rGTypeConnection.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rGTypeConnection.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "O&ffline snapshot"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "Data&base connection")});
            this.rGTypeConnection.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.rGTypeConnection.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.rGTypeConnection.Properties.LookAndFeel.UseWindowsXPTheme = false;
            this.rGTypeConnection.Size = new System.Drawing.Size(208, 40);
            this.rGTypeConnection.TabIndex = 0;
            // 
            // panelDBConnect
            // 
            this.panelDBConnect.Controls.Add(this.labelServer);
            this.panelDBConnect.Controls.Add(this.btnConn);
            this.panelDBConnect.Controls.Add(this.DBList);
            this.panelDBConnect.Controls.Add(this.textBoxPassword);
            this.panelDBConnect.Controls.Add(this.textBoxLogin);
            this.panelDBConnect.Controls.Add(this.tbSQLServer);
            this.panelDBConnect.Controls.Add(this.rGAuth);
            this.panelDBConnect.Controls.Add(this.labelDB);
            this.panelDBConnect.Controls.Add(this.labelPass);
            this.panelDBConnect.Controls.Add(this.labelLogin);
            this.panelDBConnect.Location = new System.Drawing.Point(0, 48);
            this.panelDBConnect.Name = "panelDBConnect";
            this.panelDBConnect.Size = new System.Drawing.Size(242, 176);
            this.panelDBConnect.TabIndex = 1;
            // 
            // labelServer
            // 
            this.labelServer.AutoSize = true;
            this.labelServer.Location = new System.Drawing.Point(14, 10);
            this.labelServer.Name = "labelServer";
            this.labelServer.Size = new System.Drawing.Size(63, 16);
            this.labelServer.TabIndex = 0;
            this.labelServer.Text = "S&QL Server";
            // 
            // btnConn
            // 
            this.btnConn.Location = new System.Drawing.Point(157, 148);
            this.btnConn.Name = "btnConn";
            this.btnConn.TabIndex = 9;
            this.btnConn.Text = "&Refresh";
            // 
            // DBList
            // 
            this.DBList.EditValue = "<NONE>";
            this.DBList.Location = new System.Drawing.Point(92, 120);
            this.DBList.Name = "DBList";
            this.DBList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DBList.Size = new System.Drawing.Size(140, 21);
            this.DBList.TabIndex = 8;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(92, 94);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(140, 20);
            this.textBoxPassword.TabIndex = 6;
            this.textBoxPassword.Text = "";
            // 
            // textBoxLogin
            // 
            this.textBoxLogin.Location = new System.Drawing.Point(92, 70);
            this.textBoxLogin.Name = "textBoxLogin";
            this.textBoxLogin.Size = new System.Drawing.Size(140, 20);
            this.textBoxLogin.TabIndex = 4;
            this.textBoxLogin.Text = "";
            // 
            // tbSQLServer
            // 
            this.tbSQLServer.Location = new System.Drawing.Point(92, 9);
            this.tbSQLServer.Name = "tbSQLServer";
            this.tbSQLServer.Size = new System.Drawing.Size(140, 20);
            this.tbSQLServer.TabIndex = 1;
            this.tbSQLServer.Text = "";
            // 
            // rGAuth
            // 
            this.rGAuth.EditValue = true;
            this.rGAuth.Location = new System.Drawing.Point(14, 28);
            this.rGAuth.Name = "rGAuth";
            this.rGAuth.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rGAuth.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "&Windows authentication"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "&SQL Server authentication")});
            this.rGAuth.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.rGAuth.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.rGAuth.Properties.LookAndFeel.UseWindowsXPTheme = false;
            this.rGAuth.Size = new System.Drawing.Size(218, 42);
            this.rGAuth.TabIndex = 2;
            // 
            // labelDB
            // 
            this.labelDB.AutoSize = true;
            this.labelDB.Location = new System.Drawing.Point(35, 122);
            this.labelDB.Name = "labelDB";
            this.labelDB.Size = new System.Drawing.Size(56, 16);
            this.labelDB.TabIndex = 7;
            this.labelDB.Text = "&Database:";
            // 
            // labelPass
            // 
            this.labelPass.AutoSize = true;
            this.labelPass.Location = new System.Drawing.Point(34, 97);
            this.labelPass.Name = "labelPass";
            this.labelPass.Size = new System.Drawing.Size(57, 16);
            this.labelPass.TabIndex = 5;
            this.labelPass.Text = "&Password:";
            // 
            // labelLogin
            // 
            this.labelLogin.AutoSize = true;
            this.labelLogin.Location = new System.Drawing.Point(25, 72);
            this.labelLogin.Name = "labelLogin";
            this.labelLogin.Size = new System.Drawing.Size(66, 16);
            this.labelLogin.TabIndex = 3;
            this.labelLogin.Text = "&Login name:";
            // 
            // panelOfflineConnect
            // 
            this.panelOfflineConnect.Controls.Add(this.textEditFile);
            this.panelOfflineConnect.Controls.Add(this.btnBrowse);
            this.panelOfflineConnect.Controls.Add(this.label11);
            this.panelOfflineConnect.Location = new System.Drawing.Point(0, 48);
            this.panelOfflineConnect.Name = "panelOfflineConnect";
            this.panelOfflineConnect.Size = new System.Drawing.Size(242, 176);
            this.panelOfflineConnect.TabIndex = 46;
            this.panelOfflineConnect.Visible = false;
            // 
            // textEditFile
            // 
            this.textEditFile.Location = new System.Drawing.Point(19, 123);
            this.textEditFile.Name = "textEditFile";
            this.textEditFile.Size = new System.Drawing.Size(213, 20);
            this.textEditFile.TabIndex = 1;
            this.textEditFile.Text = "";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(157, 148);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.TabIndex = 53;
            this.btnBrowse.Text = "B&rowse";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(24, 107);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(193, 16);
            this.label11.TabIndex = 0;
            this.label11.Text = "Please, select a snapshot to compare";
            // 
            // BaseUCConnectDlg
            // 
            this.Controls.Add(this.GrBoxConnect);
            this.Name = "BaseUCConnectDlg";
            this.Size = new System.Drawing.Size(240, 248);
            this.GrBoxConnect.ResumeLayout(false);
            this.panelConnect.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rGTypeConnection.Properties)).EndInit();
            this.panelDBConnect.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DBList.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rGAuth.Properties)).EndInit();
            this.panelOfflineConnect.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
	}
}
