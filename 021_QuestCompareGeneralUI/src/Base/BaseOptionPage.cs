/*
 * Lays out the common frame for an options page: a top strip with an icon, a caption and a divider
 * line, a middle area whose content goes into pnlMain, and a bottom strip with a "Restore
 * defaults" button. Derived pages override OptionsLoad, OptionsSave and Changed. The base versions
 * do nothing and report no change. When the control loads, ControlStyles.Instance.PrepareControls
 * is run over the whole page.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.QA.Controls.Utils;

namespace Quest.Compare.General.UI.Base {
	/// <summary>
	/// Summary description for BaseOptionPage.
	/// </summary>
	public class BaseOptionPage : UCBaseDC {
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Derived pages and the assembly can reach this panel. pnlMain fills it, inset by an
		/// 11-pixel left dock padding.
		/// </summary>
		protected internal System.Windows.Forms.Panel pnlCheckItems;
        private System.Windows.Forms.Panel pnlTop;
        protected System.Windows.Forms.Label lHeader;
        protected System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel pnlBottom;
        private DevExpress.XtraEditors.SimpleButton btnDefault;
        public System.Windows.Forms.Panel pnlMain;
        private LabelLine labelLine1;
        private LabelLine labelLine2;

        private OptionsEventArgs m_OptionArgs;

        #region Constructors
        public BaseOptionPage() {
            InitializeComponent();
		}

        public BaseOptionPage(OptionsEventArgs args) {
            InitializeComponent();
        }
        #endregion
        #region IDisposable Members
        /// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.panel1 = new System.Windows.Forms.Panel();
			this.pnlCheckItems = new System.Windows.Forms.Panel();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.pnlTop = new System.Windows.Forms.Panel();
			this.labelLine1 = new LabelLine();
			this.lHeader = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.labelLine2 = new LabelLine();
			this.btnDefault = new DevExpress.XtraEditors.SimpleButton();
			this.panel1.SuspendLayout();
			this.pnlCheckItems.SuspendLayout();
			this.pnlTop.SuspendLayout();
			this.pnlBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.pnlCheckItems);
			this.panel1.Controls.Add(this.pnlTop);
			this.panel1.Controls.Add(this.pnlBottom);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(384, 360);
			this.panel1.TabIndex = 1;
			// 
			// pnlCheckItems
			// 
			this.pnlCheckItems.Controls.Add(this.pnlMain);
			this.pnlCheckItems.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// pnlCheckItems.DockPadding
			// 
			this.pnlCheckItems.DockPadding.Left = 11;
			this.pnlCheckItems.Location = new System.Drawing.Point(0, 64);
			this.pnlCheckItems.Name = "pnlCheckItems";
			this.pnlCheckItems.Size = new System.Drawing.Size(384, 240);
			this.pnlCheckItems.TabIndex = 1;
			// 
			// pnlMain
			// 
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMain.Location = new System.Drawing.Point(11, 0);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(373, 240);
			this.pnlMain.TabIndex = 0;
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.labelLine1);
			this.pnlTop.Controls.Add(this.lHeader);
			this.pnlTop.Controls.Add(this.pictureBox1);
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop.Location = new System.Drawing.Point(0, 0);
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new System.Drawing.Size(384, 64);
			this.pnlTop.TabIndex = 0;
			// 
			// labelLine1
			// 
			this.labelLine1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.labelLine1.Location = new System.Drawing.Point(0, 48);
			this.labelLine1.Name = "labelLine1";
			this.labelLine1.Size = new System.Drawing.Size(392, 16);
			this.labelLine1.TabIndex = 17;
			// 
			// lHeader
			// 
			this.lHeader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.lHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lHeader.Location = new System.Drawing.Point(52, 12);
			this.lHeader.Name = "lHeader";
			this.lHeader.Size = new System.Drawing.Size(328, 32);
			this.lHeader.TabIndex = 0;
			// 
			// pictureBox1
			// 
			this.pictureBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.pictureBox1.Location = new System.Drawing.Point(9, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.TabIndex = 16;
			this.pictureBox1.TabStop = false;
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.labelLine2);
			this.pnlBottom.Controls.Add(this.btnDefault);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(0, 304);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(384, 56);
			this.pnlBottom.TabIndex = 34;
			// 
			// labelLine2
			// 
			this.labelLine2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.labelLine2.Location = new System.Drawing.Point(0, 0);
			this.labelLine2.Name = "labelLine2";
			this.labelLine2.Size = new System.Drawing.Size(392, 16);
			this.labelLine2.TabIndex = 1;
			// 
			// btnDefault
			// 
			this.btnDefault.Location = new System.Drawing.Point(9, 21);
			this.btnDefault.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.btnDefault.LookAndFeel.UseDefaultLookAndFeel = false;
			this.btnDefault.Name = "btnDefault";
			this.btnDefault.Size = new System.Drawing.Size(103, 23);
			this.btnDefault.TabIndex = 0;
			this.btnDefault.Text = "Restore defaults";
			// 
			// BaseOptionPage
			// 
			this.Controls.Add(this.panel1);
			this.Name = "BaseOptionPage";
			this.Size = new System.Drawing.Size(384, 360);
			this.panel1.ResumeLayout(false);
			this.pnlCheckItems.ResumeLayout(false);
			this.pnlTop.ResumeLayout(false);
			this.pnlBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
        #region Virtual overrides
        /// <summary>
        /// Empty here, so calling it on a page that does not override it has no effect.
        /// </summary>
        public virtual void OptionsLoad() {
        }

        public virtual void OptionsSave() {
        }
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            // Runs after base.OnLoad, so Load event subscribers have already run when the controls
            // are prepared.
            ControlStyles.Instance.PrepareControls(this);
        }

        /// <summary>
        /// Always false in the base class, so a page that does not override it never reports
        /// pending changes.
        /// </summary>
        public virtual bool Changed {
            get { return false; }
        }
        #endregion
        #region Public Methods
        public OptionsEventArgs OptionArgs {
            get { return m_OptionArgs; }
            set { if (m_OptionArgs != value) m_OptionArgs = value; }
        }

        /// <summary>
        /// Reads and writes lHeader.Text directly and keeps no separate copy.
        /// </summary>
        public string Caption {
            get { return lHeader.Text; }
            set { lHeader.Text = value; }
        }

        public Image Banner {
            get { return pictureBox1.Image; }
            set { pictureBox1.Image = value; }
        }

        /// <summary>
        /// The owner can attach its own click handler here, because this class wires none to the
        /// button.
        /// </summary>
        public DevExpress.XtraEditors.SimpleButton ButtonRestoreDefault {
            get { return btnDefault; }
        }
        #endregion
	}
}
