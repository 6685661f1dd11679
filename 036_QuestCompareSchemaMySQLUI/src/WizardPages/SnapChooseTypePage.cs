/*
 * Wizard page that asks whether the source is a connected database or a server connection, using
 * two radio buttons in one group box. The choice is read through IsConnectedDB. Changes to either
 * button are forwarded to subscribers of DirectionChanged. The forwarding handlers are attached in
 * MyInitialize, after InitializeComponent has created the buttons.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;
using Quest.Compare.General.UI;

using Quest.Compare.Schema.Common;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

using Quest;
using Quest.QP5;
#endregion

namespace Quest.Compare.Schema.MySQL.UI.WizardPages
{
	/// <summary>
	/// Source type chooser WizardPage
	/// </summary>
	public class SnapChooseTypePage : WizardBaseDC 
	{
        private CNSCommander cnscmder;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbSource;
        private System.Windows.Forms.RadioButton rbOptionConnected;
        private System.Windows.Forms.RadioButton rbOptionServer;
        
        /// <summary>
        /// Backing delegate for DirectionChanged; stays null until something subscribes.
        /// </summary>
        private EventHandler directionChanged = null;

		/// <summary>
		/// Constructor
		/// </summary>
        public SnapChooseTypePage(Parameters link)
            : base(link)
		{
            InitializeComponent();

            // Must follow InitializeComponent, because it subscribes to buttons created there.
            MyInitialize();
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
            this.cnscmder = new Quest.Compare.Schema.Common.Pl.CNSCommander();
            this.gbSource = new System.Windows.Forms.GroupBox();
            this.rbOptionConnected = new System.Windows.Forms.RadioButton();
            this.rbOptionServer = new System.Windows.Forms.RadioButton();
            this.gbSource.SuspendLayout();
            this.SuspendLayout();
            // 
            // cnscmder
            // 
            this.cnscmder.Location = new System.Drawing.Point(472, 144);
            this.cnscmder.Name = "cnscmder";
            this.cnscmder.Size = new System.Drawing.Size(40, 23);
            this.cnscmder.TabIndex = 8;
            this.cnscmder.Text = "cnsmCommander1";

            // 
            // gbSource
            // 
            this.gbSource.Controls.Add(this.rbOptionConnected);
            this.gbSource.Controls.Add(this.rbOptionServer);
            this.gbSource.Location = new System.Drawing.Point(24, 24);
            this.gbSource.Name = "gbSource";
            this.gbSource.Size = new System.Drawing.Size(208, 104);
            this.gbSource.TabIndex = 76;
            this.gbSource.TabStop = false;
            this.gbSource.Text = "Source type";
            // 
            // rbOptionConnected
            // 
            this.rbOptionConnected.Checked = true;
            this.rbOptionConnected.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbOptionConnected.Location = new System.Drawing.Point(16, 24);
            this.rbOptionConnected.Name = "rbOptionConnected";
            this.rbOptionConnected.Size = new System.Drawing.Size(168, 24);
            this.rbOptionConnected.TabIndex = 77;
            this.rbOptionConnected.TabStop = true;
            this.rbOptionConnected.Text = "Connected Data&base";
            // 
            // rbOptionServer
            // 
            this.rbOptionServer.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbOptionServer.Location = new System.Drawing.Point(16, 56);
            this.rbOptionServer.Name = "rbOptionServer";
            this.rbOptionServer.Size = new System.Drawing.Size(168, 24);
            this.rbOptionServer.TabIndex = 76;
            this.rbOptionServer.Text = "S&erver Connection";
            // 
            // SnapChooseTypePage
            // 
            this.Controls.Add(this.gbSource);
            this.Controls.Add(this.cnscmder);
            this.Name = "SnapChooseTypePage";
            this.Size = new System.Drawing.Size(256, 144);
            this.gbSource.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Both buttons share this handler. A single switch changes Checked on both buttons, so
        /// subscribers are called once per button.
        /// </summary>
        private void rbOptionConnected_CheckedChanged(object sender, EventArgs e)
        {
            if (directionChanged != null)
            {
                directionChanged(this, EventArgs.Empty);
            }
        }

        private void MyInitialize()
        {
            rbOptionServer.CheckedChanged += new EventHandler(rbOptionConnected_CheckedChanged);
            rbOptionConnected.CheckedChanged += new EventHandler(rbOptionConnected_CheckedChanged);
        }

        /// <summary>
        /// The two buttons share a group, so false means the server option is selected; the
        /// designer checks the connected option by default.
        /// </summary>
        public bool IsConnectedDB
        {
            get
            {
                return rbOptionConnected.Checked;
            }
        }

		/// <summary>
		/// Adds no checks of its own; the result is whatever the base page reports.
		/// </summary>
		public override bool IsValid()
		{
			bool valid = base.IsValid();

			return valid;
		}

        /// <summary>
        /// Custom accessors store subscribers in the directionChanged field that the shared handler
        /// invokes.
        /// </summary>
        public event EventHandler DirectionChanged
        {
            add
            {
                directionChanged += value;
            }
            remove
            {
                directionChanged -= value;
            }
        }
	}
}
