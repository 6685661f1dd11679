/*
 * Lets the user pick a schema snapshot file through an open-file dialog and shows the chosen path
 * in a read-only text box. Every assignment to FileText, whether from the Browse button or from
 * code, raises DataChanged with the current text as the file name. Callers can read IsFilled to
 * check for a path and replace the dialog filter.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Quest.Compare.General.Sys;

namespace Quest.Compare.General.UI
{
	public class UCConnectSnapshot : Quest.Compare.General.UI.Base.UCBaseDC
	{
		private System.Windows.Forms.Panel pnlMain;
		private DevExpress.XtraEditors.TextEdit teFile;
		private System.Windows.Forms.Label labelSnapshot;
		private System.Windows.Forms.Button btnBrowse;

		private System.Windows.Forms.OpenFileDialog openFileDlg;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Private backing event. The public DataChanged event forwards add and remove to it.
		/// </summary>
		private event SnapshotHandler DataChangedHandler;

		public event SnapshotHandler DataChanged 
		{
			add
			{
				DataChangedHandler += value;
			}
			remove
			{
				DataChangedHandler -= value;
			}
		}

		#region Constructors and Destructor

		public UCConnectSnapshot()
		{
			InitializeComponent();

			MyInitializeComponents();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion // Constructors and Destructor

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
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
			// 
			// teFile.Properties
			// 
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
			this.labelSnapshot.Text = "Please, select a s&napshot to compare";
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
			btnBrowse.Click += new EventHandler(btnBrowse_Click);
		}

		/// <summary>
		/// Only an OK result updates the path, so cancelling leaves the text unchanged and raises
		/// nothing.
		/// </summary>
		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			if (openFileDlg.ShowDialog() == DialogResult.OK) 
			{
				FileText = openFileDlg.FileName;
			}
		}

		private void OnDataChanged() 
		{
			if (DataChangedHandler != null) 
			{
				SnapshotEventArgs args = new SnapshotEventArgs();
                args.FileName = FileText;
                DataChangedHandler(this, args);
			}
		}

		#region Public Properties

		public string FileText 
		{
			get 
			{
				return teFile.Text;
			}
			set 
			{
				teFile.Text = value;
				// Raised on every assignment, even when the value is unchanged.
				OnDataChanged();
			}
		}

		public bool IsFilled 
		{
			get 
			{
				// A path made only of whitespace counts as not filled.
				return  FileText.Trim().Length > 0;
			}
		}

		public string DialogFilter 
		{
			get 
			{
				return openFileDlg.Filter;
			}
			set 
			{
				// Assigns the filter only when it differs from the current one.
				if (openFileDlg.Filter != value) 
				{
					openFileDlg.Filter = value;
				}
			}
		}

		#endregion // Public Properties
	}
}
