#region Using directives

using System.ComponentModel;
using System.Windows.Forms;
using Quest.Compare.General.UI;
using DevExpress.XtraEditors;
#endregion

namespace Quest.Compare.Schema.MySQL.UI
{
    public class FormOptions : FormBaseFirst
    {
        private Panel panelButtons;
        private SimpleButton btnCancel;
        private SimpleButton simpleButton1;
        private Panel panelOptions;
        private TabControl tcOptions;
        private TabPage tpView;
        private TabPage tpAdvanced;
        private SimpleButton btnOk;
        private System.ComponentModel.IContainer components;        
        private OptionsEventArgs m_UsedBy;
        private GeneralPage m_GeneralPage;

        private ComparisionPage m_ComparisionPage;
        private TabPage tpComparision;
        private TabPage tpSynch;
        private SynchPage m_SynchPage;

        private FormOptions()
        {
        }

        public FormOptions(OptionsEventArgs core)
        {
            UsedBy = core;

            InitializeComponent();
            MyInitialize();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelButtons = new System.Windows.Forms.Panel();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.panelOptions = new System.Windows.Forms.Panel();
            this.tcOptions = new System.Windows.Forms.TabControl();
            this.tpView = new System.Windows.Forms.TabPage();
            this.tpComparision = new System.Windows.Forms.TabPage();
            this.tpSynch = new System.Windows.Forms.TabPage();
            this.tpAdvanced = new System.Windows.Forms.TabPage();
            this.panelButtons.SuspendLayout();
            this.panelOptions.SuspendLayout();
            this.tcOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.simpleButton1);
            this.panelButtons.Controls.Add(this.btnCancel);
            this.panelButtons.Controls.Add(this.btnOk);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(8, 374);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(414, 40);
            this.panelButtons.TabIndex = 8;
            // 
            // simpleButton1
            // 
            this.simpleButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButton1.Location = new System.Drawing.Point(156, 14);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(81, 23);
            this.simpleButton1.TabIndex = 4;
            this.simpleButton1.Text = "Help";
            this.simpleButton1.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(332, 14);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(81, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(244, 14);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(81, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            // 
            // panelOptions
            // 
            this.panelOptions.Controls.Add(this.tcOptions);
            this.panelOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelOptions.Location = new System.Drawing.Point(8, 8);
            this.panelOptions.Name = "panelOptions";
            this.panelOptions.Size = new System.Drawing.Size(414, 366);
            this.panelOptions.TabIndex = 9;
            // 
            // tcOptions
            // 
            this.tcOptions.Controls.Add(this.tpView);
            this.tcOptions.Controls.Add(this.tpComparision);
            this.tcOptions.Controls.Add(this.tpSynch);
            this.tcOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcOptions.Location = new System.Drawing.Point(0, 0);
            this.tcOptions.Name = "tcOptions";
            this.tcOptions.SelectedIndex = 0;
            this.tcOptions.Size = new System.Drawing.Size(414, 366);
            this.tcOptions.TabIndex = 1;
            // 
            // tpView
            // 
            this.tpView.Location = new System.Drawing.Point(4, 22);
            this.tpView.Name = "tpView";
            this.tpView.Size = new System.Drawing.Size(406, 340);
            this.tpView.TabIndex = 0;
            this.tpView.Text = "General";
            // 
            // tpComparision
            // 
            this.tpComparision.Location = new System.Drawing.Point(4, 22);
            this.tpComparision.Name = "tpComparision";
            this.tpComparision.Size = new System.Drawing.Size(374, 340);
            this.tpComparision.TabIndex = 1;
            this.tpComparision.Text = "Compare";
            // 
            // tpSynch
            // 
            this.tpSynch.Location = new System.Drawing.Point(4, 22);
            this.tpSynch.Name = "tpSynch";
            this.tpSynch.Size = new System.Drawing.Size(374, 340);
            this.tpSynch.TabIndex = 2;
            this.tpSynch.Text = "Script";
            // 
            // tpAdvanced
            // 
            this.tpAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tpAdvanced.Name = "tpAdvanced";
            this.tpAdvanced.Size = new System.Drawing.Size(384, 374);
            this.tpAdvanced.TabIndex = 4;
            this.tpAdvanced.Text = "Advanced";
            // 
            // FormOptions
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(430, 422);
            this.Controls.Add(this.panelOptions);
            this.Controls.Add(this.panelButtons);
            this.DockPadding.All = 8;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Options";
            this.panelButtons.ResumeLayout(false);
            this.panelOptions.ResumeLayout(false);
            this.tcOptions.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public static bool Execute(object sender, OptionsEventArgs core)
        {
            bool res = false;
            FormOptions frm = new FormOptions(core);

            // show options
            res = (DialogResult.OK == frm.ShowDialog());

            if (res)
            {
                frm.ApplyStates();
                Options.Instance.Save();   
            }

            return res;
        }

        private void MyInitialize()
        {
            this.Icon = null;

            // General Options
            PageGeneral = new GeneralPage(UsedBy);
            PageGeneral.Parent = this.tpView;
            PageGeneral.OptionsLoad();
            PageGeneral.Dock = DockStyle.Fill;


            PageComparision = new ComparisionPage(UsedBy);
            PageComparision.Parent = this.tpComparision;
            PageComparision.OptionsLoad();
            PageComparision.Dock = DockStyle.Fill;

            PageSynch = new SynchPage(UsedBy);
            PageSynch.Parent = this.tpSynch;
            PageSynch.OptionsLoad();
            PageSynch.Dock = DockStyle.Fill;

            this.btnOk.Focus();
        }

        private void ApplyStates()
        {
            bool bChanged = PageGeneral.Changed || PageComparision.Changed || PageSynch.Changed;

            if (bChanged)
            {
                OptionsEventArgs options_arg = new OptionsEventArgs();
                options_arg.UsedBy = WhoUseIt.MySQLSchemaCompare;

                if (PageGeneral.Changed)
                {
                    PageGeneral.OptionsSave();
                }

                if (PageComparision.Changed)
                {
                    options_arg.NeedRefresh = true;
                    PageComparision.OptionsSave();
                }

                if (PageSynch.Changed)
                {
                    PageSynch.OptionsSave();
                }

                Options.RaiseOptionsChangedNotify(this, options_arg);
            }
        }

        public OptionsEventArgs UsedBy
        {
            get
            {
                return m_UsedBy;
            }

            set
            {
                if (m_UsedBy != value)
                {
                    m_UsedBy = value;
                }
            }
        }

        public GeneralPage PageGeneral
        {
            get
            {
                return m_GeneralPage;
            }

            set
            {
                if (m_GeneralPage != value)
                {
                    m_GeneralPage = value;
                }
            }
        }

        public ComparisionPage PageComparision
        {
            get
            {
                return m_ComparisionPage;
            }

            set
            {
                if (m_ComparisionPage != value)
                {
                    m_ComparisionPage = value;
                }
            }
        }

        public SynchPage PageSynch
        {
            get
            {
                return m_SynchPage;
            }

            set
            {
                if (m_SynchPage != value)
                {
                    m_SynchPage = value;
                }
            }
        }
    }
}
