/*
 * Lets the user pick a schema snapshot file (.mcs) through an open-file dialog and shows the
 * chosen path in a read-only text box. Setting the path, whether from the Browse button or from
 * code, raises DataChanged with the file name, and IsFilled reports whether a non-blank path is
 * set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.Compare.General.UI;

namespace Quest.Compare.Schema.MySQL.UI.Connect
{
	public class UCConnectSnapshot : UCBaseDC
	{
        private System.Windows.Forms.Panel pnlMain;
        private DevExpress.XtraEditors.TextEdit teFile;
        private System.Windows.Forms.Label labelSnapshot;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.OpenFileDialog openFileDlg;
        private System.ComponentModel.IContainer components;

        public UCConnectSnapshot()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it wires the Browse button, which must exist
            // first.
            MyInitializeComponents();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.teFile = new DevExpress.XtraEditors.TextEdit();
            this.labelSnapshot = new System.Windows.Forms.Label();
            this.openFileDlg = new System.Windows.Forms.OpenFileDialog();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teFile.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.btnBrowse);
            this.pnlMain.Controls.Add(this.teFile);
            this.pnlMain.Controls.Add(this.labelSnapshot);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(288, 176);
            this.pnlMain.TabIndex = 47;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnBrowse.Location = new System.Drawing.Point(213, 153);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.TabIndex = 55;
            this.btnBrowse.Text = "Bro&wse...";
            // 
            // teFile
            // 
            this.teFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
            this.teFile.EditValue = "";
            this.teFile.Location = new System.Drawing.Point(0, 120);
            this.teFile.Name = "teFile";
            this.teFile.Properties.ReadOnly = true;
            this.teFile.Size = new System.Drawing.Size(288, 20);
            this.teFile.TabIndex = 54;
            // 
            // labelSnapshot
            // 
            this.labelSnapshot.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
            this.labelSnapshot.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelSnapshot.Location = new System.Drawing.Point(0, 97);
            this.labelSnapshot.Name = "labelSnapshot";
            this.labelSnapshot.Size = new System.Drawing.Size(288, 13);
            this.labelSnapshot.TabIndex = 46;
            this.labelSnapshot.Text = "Select a s&napshot to compare";
            // 
            // openFileDlg
            // 
            this.openFileDlg.DefaultExt = "mcs";
            this.openFileDlg.Filter = "MySQL Schema Snapshot Files (*.mcs)|*.mcs";
            this.openFileDlg.RestoreDirectory = true;
            this.openFileDlg.Title = "Open";
            // 
            // UCConnectSnapshot
            // 
            this.Controls.Add(this.pnlMain);
            this.Name = "UCConnectSnapshot";
            this.Size = new System.Drawing.Size(288, 176);
            this.pnlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.teFile.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        private void MyInitializeComponents()
        {
            btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
        }

        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            // A cancelled dialog leaves the current path unchanged and raises no event.
            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                FileText = openFileDlg.FileName;
            }
        }

        SnapshotHandler m_DataChanged;

        public event SnapshotHandler DataChanged
        {
            // The add and remove accessors are synchronized, so subscribing and unsubscribing from
            // different threads do not interleave on the handler list.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_DataChanged += value; }

            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_DataChanged -= value; }
        }

        private void OnDataChanged()
        {
            if (m_DataChanged != null)
            {
                SnapshotEventArgs args = new SnapshotEventArgs();
                args.FileName = this.FileText;
                m_DataChanged(this, args);
            }
        }        

        public string FileText
        {
            // Every assignment raises DataChanged, even when the new path equals the old one.
            set 
            { 
                teFile.Text = value;
                OnDataChanged();
            }
            get
            {
                return teFile.Text;
            }
        }
        public bool IsFilled
        {
            get
            {
                // Whitespace-only paths count as empty; for example "  " trims to length 0 and
                // gives false.
                return FileText.Trim().Length > 0;
            }
        }
	}
}
