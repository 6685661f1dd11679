/*
 * Builds a two-column layout of four Pane controls and a navigation panel. The left docked panel
 * stacks pane2 and pane1 at the top, the navigation panel at the bottom and pane4 in the remaining
 * space. A splitter separates that column from pane3, which fills the right side. After the
 * designer layout is built, the constructor registers the panes in a PaneCollection. State changes
 * from the navigation panel are re-raised through StateChanged, and ActivePage is read from that
 * panel.
 */
namespace Quest.JobManagement.UI.Console.PaneHolder
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using Quest.JobManagement.UI.Controls;

    public class PaneCtrl : XtraUserControl
    {
        private PaneCollection m_panes;
        private int m_tempHeightVer;
        private IContainer components;
        private Panel panel1;
        private Pane pane2;
        private Splitter splitter1;
        private Pane pane3;
        private NavigationPanel navigationPanel1;
        private Pane pane1;
        private Pane pane4;

        public event EventHandler StateChanged;

        public PaneCtrl()
        {
            this.m_tempHeightVer = -1;
            this.InitializeComponent();
            this.m_panes = new PaneCollection(this);
            // This overrides the designer's false value, so pane3 is the active pane before any
            // pane is added to the collection, which takes them in the order pane1, pane2, pane3,
            // pane4.
            this.pane3.Activated = true;
            this.m_panes.Add(this.pane1);
            this.m_panes.Add(this.pane2);
            this.m_panes.Add(this.pane3);
            this.m_panes.Add(this.pane4);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.panel1 = new Panel();
            this.splitter1 = new Splitter();
            this.pane3 = new Pane();
            this.pane4 = new Pane();
            this.pane1 = new Pane();
            this.navigationPanel1 = new NavigationPanel(this.components);
            this.pane2 = new Pane();
            this.panel1.SuspendLayout();
            base.SuspendLayout();
            this.panel1.Controls.Add(this.pane4);
            this.panel1.Controls.Add(this.pane1);
            this.panel1.Controls.Add(this.navigationPanel1);
            this.panel1.Controls.Add(this.pane2);
            this.panel1.Dock = DockStyle.Left;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(0xd0, 480);
            this.panel1.TabIndex = 0;
            this.splitter1.Location = new Point(0xd0, 0);
            this.splitter1.MinExtra = 0xd0;
            this.splitter1.MinSize = 0xd0;
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new Size(3, 480);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            this.pane3.Activated = false;
            this.pane3.BackColor = SystemColors.Control;
            this.pane3.Dock = DockStyle.Fill;
            this.pane3.HeaderVisible = true;
            this.pane3.Location = new Point(0xd3, 0);
            this.pane3.Name = "pane3";
            this.pane3.Size = new Size(0x211, 480);
            this.pane3.TabIndex = 2;
            this.pane4.Activated = false;
            this.pane4.BackColor = SystemColors.Control;
            this.pane4.Dock = DockStyle.Fill;
            this.pane4.HeaderVisible = true;
            this.pane4.Location = new Point(0, 310);
            this.pane4.Name = "pane4";
            this.pane4.Size = new Size(0xd0, 0x47);
            this.pane4.TabIndex = 10;
            this.pane1.Activated = false;
            this.pane1.BackColor = SystemColors.Control;
            this.pane1.Dock = DockStyle.Top;
            this.pane1.HeaderVisible = true;
            this.pane1.Location = new Point(0, 0xb9);
            this.pane1.Name = "pane1";
            this.pane1.Size = new Size(0xd0, 0x7d);
            this.pane1.TabIndex = 9;
            this.navigationPanel1.BackColor = SystemColors.ControlDark;
            this.navigationPanel1.Dock = DockStyle.Bottom;
            this.navigationPanel1.Location = new Point(0, 0x17d);
            this.navigationPanel1.Name = "navigationPanel1";
            this.navigationPanel1.Size = new Size(0xd0, 0x63);
            this.navigationPanel1.TabIndex = 4;
            this.navigationPanel1.StateChanged += new EventHandler(this.navigationPanel1_StateChanged);
            this.pane2.Activated = false;
            this.pane2.BackColor = SystemColors.Control;
            this.pane2.Dock = DockStyle.Top;
            this.pane2.HeaderVisible = true;
            this.pane2.Location = new Point(0, 0);
            this.pane2.Name = "pane2";
            this.pane2.Size = new Size(0xd0, 0xb9);
            this.pane2.TabIndex = 0;
            base.Controls.Add(this.pane3);
            base.Controls.Add(this.splitter1);
            base.Controls.Add(this.panel1);
            base.Name = "PaneCtrl";
            base.Size = new Size(740, 480);
            this.SizeChanged += new EventHandler(this.PaneCtrl_SizeChanged);
            this.panel1.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        public PaneCollection Panes
        {
            get
            {
                return this.m_panes;
            }
        }

        /// <summary>
        /// This reads and writes pane3's width, and the setter ignores zero and negative values.
        /// </summary>
        public int LeftPanelWight
        {
            get
            {
                return this.pane3.Width;
            }
            set
            {
                if (value > 0)
                {
                    this.pane3.Width = value;
                }
            }
        }

        private void PaneCtrl_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The navigation panel's sender and arguments are passed on unchanged, so subscribers see
        /// the navigation panel as the sender, not this control.
        /// </summary>
        public void navigationPanel1_StateChanged(object sender, EventArgs e)
        {
            if (this.StateChanged != null)
            {
                this.StateChanged(sender, e);
            }
        }

        public PluginPage ActivePage
        {
            get
            {
                return this.navigationPanel1.ActivePage;
            }
        }

        /// <summary>
        /// The setter only replaces the field, and ActivePage reads from whichever instance the
        /// field holds at the time.
        /// </summary>
        public NavigationPanel NavPanel
        {
            get
            {
                return this.navigationPanel1;
            }
            set
            {
                this.navigationPanel1 = value;
            }
        }
    }
}
