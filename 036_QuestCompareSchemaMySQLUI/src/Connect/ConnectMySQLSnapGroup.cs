/*
 * Wraps the inner MySQL snapshot connection control in a group box that fills the user control,
 * and forwards its settings, fill state, database-list callback and state-change event through
 * this control. Callers should set GroupHeader, because the designer leaves the caption as
 * "groupBox1".
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.Compare.Schema.Common.Pl;

namespace Quest.Compare.Schema.MySQL.UI.Connect
{
    public class ConnectMySQLSnapGroup : UCBaseDC
    {
        private System.Windows.Forms.GroupBox bg_Connect;
        private ConnectMySQLSnap connectMySQLSnap1;
        private System.ComponentModel.IContainer components;

        public ConnectMySQLSnapGroup()
        {
            // Builds bg_Connect and connectMySQLSnap1. Every property and event accessor below
            // dereferences them, so nothing here works until this has run.
            InitializeComponent();
        }

        #region Components Designer generated code
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and this branch is
            // skipped; the child controls are released through the Controls collection by
            // base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.bg_Connect = new System.Windows.Forms.GroupBox();
            this.connectMySQLSnap1 = new Quest.Compare.Schema.MySQL.UI.Connect.ConnectMySQLSnap();
            this.bg_Connect.SuspendLayout();
            this.SuspendLayout();
            // 
            // bg_Connect
            // 
            this.bg_Connect.AutoSize = true;
            this.bg_Connect.Controls.Add(this.connectMySQLSnap1);
            this.bg_Connect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bg_Connect.Location = new System.Drawing.Point(0, 0);
            this.bg_Connect.Name = "bg_Connect";
            this.bg_Connect.Size = new System.Drawing.Size(248, 330);
            this.bg_Connect.TabIndex = 1;
            this.bg_Connect.TabStop = false;
            this.bg_Connect.Text = "groupBox1";
            // 
            // connectMySQLSnap1
            // 
            this.connectMySQLSnap1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connectMySQLSnap1.FileText = "";
            this.connectMySQLSnap1.IsDataBaseChecked = true;
            this.connectMySQLSnap1.Location = new System.Drawing.Point(3, 18);
            this.connectMySQLSnap1.Name = "connectMySQLSnap1";
            this.connectMySQLSnap1.Padding = new System.Windows.Forms.Padding(6);
            this.connectMySQLSnap1.ShowAdvOptions = true;
            this.connectMySQLSnap1.Size = new System.Drawing.Size(242, 299);
            this.connectMySQLSnap1.TabIndex = 1;
            // 
            // ConnectMySQLSnapGroup
            // 
            this.Controls.Add(this.bg_Connect);
            this.Name = "ConnectMySQLSnapGroup";
            this.Size = new System.Drawing.Size(248, 320);
            this.bg_Connect.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// get/set GroupHeader for Connect
        /// </summary>
        public string GroupHeader
        {
            get
            {
                return bg_Connect.Text;
            }
            set
            {
                // Assigns only when the caption text differs, so setting the same header again is
                // a no-op.
                if (bg_Connect.Text != value)
                {
                    bg_Connect.Text = value;
                }
            }
        }     

        /// <summary>
        /// get/set ShowAdvOptions
        /// </summary>
        public bool ShowAdvOptions
        {
            get
            {
                return connectMySQLSnap1.ShowAdvOptions;
            }
            set
            {
                // Assigns only on a change and delegates to the inner control, which owns the
                // actual show or hide of advanced options.
                if (connectMySQLSnap1.ShowAdvOptions != value)
                {
                    connectMySQLSnap1.ShowAdvOptions = value;
                }
            }
        }

        /// <summary>
        /// get ConnectMySQL 
        /// </summary>
        public ConnectMySQLSnap GroupedConnect
        {
            get
            {
                return connectMySQLSnap1;
            }
        }

        /// <summary>
        /// Flag filled data in textfields
        /// </summary>
        public bool IsFilled
        {
            get
            {
                return connectMySQLSnap1.IsFilled;
            }
        }

        /// <summary>
        /// set FillDBItems
        /// </summary>
		public FillComboEventHandler FillDBItems
		{
			// The callback lives on the inner control's nested ConnectMySQLDB, not on this class,
			// so reading it returns whatever was last set there by any path.
			get { return connectMySQLSnap1.ConnectMySQLDB.FillDBItems; }
			set { connectMySQLSnap1.ConnectMySQLDB.FillDBItems = value; }
		}

        /// <summary>
        /// Event StateChaged comp
        /// </summary>
        public event System.EventHandler StateChaged
        {
            add
            {
                // There is no backing field: handlers are attached directly to the inner control's
                // StateChanged. Detaching must go through this event or the inner control to have
                // an effect.
                connectMySQLSnap1.StateChanged += value;
            }
            remove
            {
                connectMySQLSnap1.StateChanged -= value;
            }
        }    
    }
}
