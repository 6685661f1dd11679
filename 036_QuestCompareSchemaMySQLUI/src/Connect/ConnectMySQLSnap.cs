/*
 * A connection panel lets the user pick between a live MySQL database connection (connectMySQLDB)
 * and an offline snapshot file (connectMySQLSnapshot), showing only the picked one. Two
 * radio-style CheckEdits in a shared radio group drive the switch. Any radio change, or a
 * DataChanged from either child, is forwarded to the single StateChanged delegate, so the host can
 * re-check IsFilled. IsFilled checks only the child that matches the selected radio.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.Compare.Schema.MySQL.UI;

namespace Quest.Compare.Schema.MySQL.UI.Connect
{
    public class ConnectMySQLSnap : UCBaseDC
    {
        private UCConnectSnapshot connectMySQLSnapshot;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.CheckEdit rbDatabase;
        private DevExpress.XtraEditors.CheckEdit rbSnapshot;
        /// <summary>
        /// Docked Fill beneath the top panel; it and the snapshot control take the same area, and
        /// only one is visible at a time.
        /// </summary>
        private ConnectMySQL3 connectMySQLDB;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// A public delegate field rather than an event, so any holder can assign or invoke it
        /// directly; it is null when no one subscribes.
        /// </summary>
        public System.EventHandler StateChanged;

        public ConnectMySQLSnap()
        {
            InitializeComponent();
            MyInitialization();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.connectMySQLSnapshot = new Quest.Compare.Schema.MySQL.UI.Connect.UCConnectSnapshot();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbDatabase = new DevExpress.XtraEditors.CheckEdit();
            this.rbSnapshot = new DevExpress.XtraEditors.CheckEdit();
            this.connectMySQLDB = new Quest.Compare.Schema.MySQL.UI.Connect.ConnectMySQL3();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rbDatabase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbSnapshot.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // connectMySQLSnapshot
            // 
            this.connectMySQLSnapshot.FileText = "";
            this.connectMySQLSnapshot.Location = new System.Drawing.Point(0, 72);
            this.connectMySQLSnapshot.Name = "connectMySQLSnapshot";
            this.connectMySQLSnapshot.Size = new System.Drawing.Size(232, 192);
            this.connectMySQLSnapshot.TabIndex = 6;
            this.connectMySQLSnapshot.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbDatabase);
            this.panel1.Controls.Add(this.rbSnapshot);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(232, 48);
            this.panel1.TabIndex = 3;
            // 
            // rbDatabase
            // 
            this.rbDatabase.EditValue = true;
            this.rbDatabase.Location = new System.Drawing.Point(0, 21);
            this.rbDatabase.Name = "rbDatabase";
            this.rbDatabase.Properties.Caption = "Database connection";
            this.rbDatabase.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.rbDatabase.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.rbDatabase.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.rbDatabase.Properties.RadioGroupIndex = 0;
            this.rbDatabase.Size = new System.Drawing.Size(216, 18);
            this.rbDatabase.TabIndex = 4;
            // 
            // rbSnapshot
            // 
            this.rbSnapshot.Location = new System.Drawing.Point(0, 0);
            this.rbSnapshot.Name = "rbSnapshot";
            this.rbSnapshot.Properties.Caption = "Offline snapshot";
            this.rbSnapshot.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.rbSnapshot.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.rbSnapshot.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.rbSnapshot.Properties.RadioGroupIndex = 0;
            this.rbSnapshot.Size = new System.Drawing.Size(208, 18);
            this.rbSnapshot.TabIndex = 4;
            this.rbSnapshot.TabStop = false;
            // 
            // connectMySQLDB
            // 
            this.connectMySQLDB.ConnectionList = null;
            this.connectMySQLDB.ConnectionName = "";
            this.connectMySQLDB.Database = "";
            this.connectMySQLDB.DBList = new string[] {
        ""};
            this.connectMySQLDB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connectMySQLDB.EmptyDBText = "<NONE>";
            this.connectMySQLDB.GroupBoxText = "groupBox1";
            this.connectMySQLDB.Host = "";
            this.connectMySQLDB.InProgress = false;
            this.connectMySQLDB.Location = new System.Drawing.Point(0, 48);
            this.connectMySQLDB.Name = "connectMySQLDB";
            this.connectMySQLDB.Password = "";
            this.connectMySQLDB.Port = "1";
            this.connectMySQLDB.Protocol = "Socket";
            this.connectMySQLDB.Security = "None";
            this.connectMySQLDB.ShowAdvOptions = true;
            this.connectMySQLDB.Size = new System.Drawing.Size(232, 290);
            this.connectMySQLDB.TabIndex = 5;
            this.connectMySQLDB.Timeout = 0;
            this.connectMySQLDB.User = "";
            // 
            // ConnectMySQLSnap
            // 
            this.Controls.Add(this.connectMySQLDB);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.connectMySQLSnapshot);
            this.Name = "ConnectMySQLSnap";
            this.Size = new System.Drawing.Size(232, 338);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rbDatabase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbSnapshot.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void MyInitialization()
        {

            rbSnapshot.CheckedChanged += new EventHandler(rbSnapshot_CheckedChanged);
            // Both radios share one handler; since it reads rbDatabase.Checked rather than the
            // sender, the layout ends up the same whichever radio fires, though StateChanged may
            // be raised once per radio.
            rbDatabase.CheckedChanged += new EventHandler(rbSnapshot_CheckedChanged);
            connectMySQLDB.DataChanged += new EventHandler(connectMySQLDB_DataChanged);
            connectMySQLSnapshot.DataChanged += new SnapshotHandler(connectMySQLSnapshot_DataChanged);
            // Starts in database mode; the setter sets both radios so they never disagree.
            IsDataBaseChecked = true;

        }

        private void rbSnapshot_CheckedChanged(object sender, EventArgs e)
        {

            // Whichever child is shown gets Dock Fill so it takes the area below the radio panel.
            if (rbDatabase.Checked)
            {
                connectMySQLSnapshot.Visible = false;
                connectMySQLDB.Visible = true;
                connectMySQLDB.Dock = DockStyle.Fill;

            }
            else
            {
                connectMySQLDB.Visible = false;
                connectMySQLSnapshot.Visible = true;
                connectMySQLSnapshot.Dock = DockStyle.Fill;

            }

            connectMySQLDB.ShowAdvOptions = connectMySQLDB.ShowAdvOptions;

            DoStateChanged();
        }

        private void DoStateChanged()
        {
            // Guards against invoking the delegate with no subscribers.
            if (null != StateChanged)
            {
                StateChanged(this, EventArgs.Empty);
            }

        }

        private void connectMySQLDB_DataChanged(object sender, EventArgs e)
        {
            DoStateChanged();

        }

        private void connectMySQLSnapshot_DataChanged(object sender, SnapshotEventArgs args)
        {
            DoStateChanged();

        }

        public ConnectMySQL3 ConnectMySQLDB
        {
            get
            {
                return connectMySQLDB;
            }
        }

        public UCConnectSnapshot ConnectMySQLSnapshot
        {
            get
            {
                return connectMySQLSnapshot;
            }
        }

        public bool IsFilled
        {
            get
            {
                // && binds tighter than ||, so this reads (DB filled and DB mode) or (snapshot
                // filled and snapshot mode); e.g. a filled database form with Snapshot selected
                // and no file gives false.
                return ConnectMySQLDB.IsFilled && rbDatabase.Checked || ConnectMySQLSnapshot.IsFilled && rbSnapshot.Checked;
            }
        }

        public bool IsDataBaseChecked
        {
            get
            {
                return rbDatabase.Checked;
            }
            set
            {
                // Writes both radios explicitly so the pair stays mutually exclusive even when the
                // group logic does not run.
                rbDatabase.Checked = value;
                rbSnapshot.Checked = !value;

            }
        }

        public string FileText
        {
            get
            {
                return connectMySQLSnapshot.FileText;
            }
            set
            {
                // Skips the write when the text is unchanged, so reassigning the same value does
                // not set the child's FileText again.
                if (connectMySQLSnapshot.FileText != value)
                {
                    connectMySQLSnapshot.FileText = value;
                }
            }
        }

        public bool ShowAdvOptions
        {
            get
            {
                return ConnectMySQLDB.ShowAdvOptions;
            }
            set
            {
                ConnectMySQLDB.ShowAdvOptions = value;
            }
        }

        public DevExpress.XtraEditors.CheckEdit CheckEditDatabase
        {
            get
            {
                return rbDatabase;
            }
        }

        public DevExpress.XtraEditors.CheckEdit CheckEditSnapshot
        {
            get
            {
                return rbSnapshot;
            }
        }

    }

}
