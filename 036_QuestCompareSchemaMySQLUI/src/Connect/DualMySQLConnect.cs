/*
 * Presents two MySQL connection groups side by side, the left one captioned Source and the right
 * one Target, and exposes the connection objects of each. Settings pushed in from outside, the
 * database-list fill callback and the advanced-options visibility, are copied into both groups so
 * they stay in step. The state-change event and IsFilled combine both groups.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.Compare.General.UI;

namespace Quest.Compare.Schema.MySQL.UI.Connect
{
	public class DualMySQLConnect : UCBaseDC
	{
        private ConnectMySQLSnapGroup connectMySQL1;
        private ConnectMySQLSnapGroup connectMySQL2;
        private System.ComponentModel.IContainer components = null;

		public DualMySQLConnect()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Tag marks the source group with 0 and the target group with 1, so the two otherwise
            // identical groups can be told apart by Tag.
            connectMySQL1.Tag = 0;
            connectMySQL2.Tag = 1;
		}

        #region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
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
            this.connectMySQL1 = new Quest.Compare.Schema.MySQL.UI.Connect.ConnectMySQLSnapGroup();
            this.connectMySQL2 = new Quest.Compare.Schema.MySQL.UI.Connect.ConnectMySQLSnapGroup();
            this.SuspendLayout();
            // 
            // connectMySQL1
            // 
            this.connectMySQL1.Dock = System.Windows.Forms.DockStyle.Left;
            this.connectMySQL1.FillDBItems = null;
            this.connectMySQL1.GroupHeader = "Source";
            this.connectMySQL1.Location = new System.Drawing.Point(0, 0);
            this.connectMySQL1.Margin = new System.Windows.Forms.Padding(4);
            this.connectMySQL1.Name = "connectMySQL1";
            this.connectMySQL1.Padding = new System.Windows.Forms.Padding(4);
            this.connectMySQL1.ShowAdvOptions = true;
            this.connectMySQL1.Size = new System.Drawing.Size(215, 374);
            this.connectMySQL1.TabIndex = 0;
            // 
            // connectMySQL2
            // 
            this.connectMySQL2.Dock = System.Windows.Forms.DockStyle.Right;
            this.connectMySQL2.FillDBItems = null;
            this.connectMySQL2.GroupHeader = "Target";
            this.connectMySQL2.Location = new System.Drawing.Point(215, 0);
            this.connectMySQL2.Margin = new System.Windows.Forms.Padding(4);
            this.connectMySQL2.Name = "connectMySQL2";
            this.connectMySQL2.Padding = new System.Windows.Forms.Padding(4);
            this.connectMySQL2.ShowAdvOptions = true;
            this.connectMySQL2.Size = new System.Drawing.Size(215, 374);
            this.connectMySQL2.TabIndex = 1;
            // 
            // DualMySQLConnect
            // 
            this.Controls.Add(this.connectMySQL2);
            this.Controls.Add(this.connectMySQL1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "DualMySQLConnect";
            this.Size = new System.Drawing.Size(430, 374);
            this.ResumeLayout(false);

		}
		#endregion
		#endregion
        

        public ConnectMySQL3 ConnectSource
        {
            // Source comes from the left, Source-captioned group; ConnectTarget reads the same
            // path from the right group.
            get { return connectMySQL1.GroupedConnect.ConnectMySQLDB; }
        }

        public ConnectMySQL3 ConnectTarget
        {
            get { return connectMySQL2.GroupedConnect.ConnectMySQLDB; }
        }

        public ConnectMySQLSnap ConnectSnap1
        {
            get { return connectMySQL1.GroupedConnect; }
        }
        public ConnectMySQLSnap ConnectSnap2
        {
            get { return connectMySQL2.GroupedConnect; }
        }
        

        private FillComboEventHandler m_FillDBItems;
        /// <summary>
        /// The setter stores the callback and forwards it to both groups; the getter returns the
        /// stored copy, not a value read back from either group.
        /// </summary>
        public FillComboEventHandler FillDBItems
        {
            set
            {
                m_FillDBItems = value;
                connectMySQL1.FillDBItems = value;
                connectMySQL2.FillDBItems = value;
            }
            get
            {
                return m_FillDBItems;
            }
        }
        /// <summary>
        /// Starts true to match the designer, which sets ShowAdvOptions to true on both groups.
        /// </summary>
        bool m_OptionsVisible = true;
        public bool OptionsVisible
        {
            get { return m_OptionsVisible;}
            set
            {
                m_OptionsVisible = value;
                ApplyAdvOptionsStyle(connectMySQL1, value);
                ApplyAdvOptionsStyle(connectMySQL2, value); 

                Invalidate();
            }
        }

        public bool IsFilled
        {
            get
            {
                // True only when both the source and the target group report being filled.
                return connectMySQL1.IsFilled && connectMySQL2.IsFilled;
            }
        }

        /// <summary>
        /// One handler is attached to both groups, so it runs when either group's state changes;
        /// removing it detaches it from both.
        /// </summary>
        public event EventHandler StateChanged
        {
            add
            {
                connectMySQL1.StateChaged += value;
                connectMySQL2.StateChaged += value;
            }
            remove
            {
                connectMySQL1.StateChaged -= value;
                connectMySQL2.StateChaged -= value;
            }
        }
        void ApplyAdvOptionsStyle(ConnectMySQLSnapGroup connect, bool isvisible)
        {
            connect.ShowAdvOptions = isvisible;
        }

    }
}
