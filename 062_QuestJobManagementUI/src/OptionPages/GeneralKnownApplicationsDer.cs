/*
 * Option page that switches between two filter-and-icon grids, one for SQL Server jobs and one for
 * Windows tasks, using a radio group. Only the grid that matches the selected index is visible,
 * and the Add and Delete buttons act on that grid. Save takes the lists rebuilt by both grids,
 * passes them to the shared Options instance, and then persists the options. Hosts can hide the
 * SQL part entirely, or pick the starting platform, once the page is built.
 */
using System;
using System.Drawing;
using Quest.JobManagement.UI.Console;

namespace Quest.JobManagement.UI.OptionPages
{
	/// <summary>
	/// Summary description for GeneralKnownApplications.
	/// </summary>
	public class GeneralKnownApplicationsDer : DevExpress.XtraEditors.XtraUserControl, Quest.JobManagement.IOptionControl
	{
		protected System.Windows.Forms.OpenFileDialog openFileDialog;
		protected DevExpress.XtraEditors.SimpleButton btnAdd;
		protected DevExpress.XtraEditors.SimpleButton btnDelete;
		protected DevExpress.XtraEditors.RadioGroup rdoAvailablePlatforms;

		/// <summary>
		/// Set only by the Add and Delete buttons, so Save writes nothing unless one of them was
		/// clicked since construction.
		/// </summary>
		private bool m_changed;
		protected System.Collections.ArrayList m_Source = new System.Collections.ArrayList();
		private ITypeJobs<ITypeJob> m_TypeJobs = Quest.JobManagement.UI.Options.Instance.TypeJobsSql.Clone();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		private SelectFilterAndIconSQL m_GridSQL;
		private SelectFilterAndIconWIN m_GridWIN;

		public GeneralKnownApplicationsDer()
		{
			InitializeComponent();
			MyInitializeComponent();

		}

		/// <summary>
		/// Index 1 selects Windows tasks, so through the SelectedIndexChanged handler the page
		/// opens on the Windows grid.
		/// </summary>
		private void MyInitializeComponent()
		{
			rdoAvailablePlatforms.SelectedIndex = 1;
		}

		public System.Windows.Forms.Control Ctrl { get { return this; }	}

		public void Save()
		{
			if(m_changed)
			{
				// Both lists are handed to Options before SaveOptions, so a single save covers the
				// SQL and Windows changes together.
				Quest.JobManagement.UI.Options.Instance.UpdateTypeJobsSql(m_GridSQL.TypeJobs);
				Quest.JobManagement.UI.Options.Instance.UpdateTypeJobsWinTask(m_GridWIN.TypeJobsWin);
				Quest.JobManagement.UI.Options.Instance.SaveOptions();

			}
		}

		public void ResetToDefault()
		{
			// not used
		}

		public bool IsShowHistory { get { return false; } set { } }
		public bool IsOnDemand { get { return false; } set { } }

		public HelpTopics GetHelpTopic()
		{
			return HelpTopics.Job_Options;
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			m_changed = true;
			this.GetCurrentView().AddMask();
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			m_changed = true;
			this.GetCurrentView().DeleteMask();
		}

		/// <summary>
		/// Index 0 maps to the SQL grid and any other value maps to the Windows grid, including no
		/// selection. The Windows grid is returned as the SQL grid type, so both grids share the
		/// AddMask and DeleteMask calls.
		/// </summary>
		private SelectFilterAndIconSQL GetCurrentView()
		{
			if(rdoAvailablePlatforms.SelectedIndex == 0)
				return m_GridSQL;
			else
				return m_GridWIN;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
			this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
			this.rdoAvailablePlatforms = new DevExpress.XtraEditors.RadioGroup();
			this.m_GridSQL = new SelectFilterAndIconSQL(); 
			this.m_GridWIN = new SelectFilterAndIconWIN(); 
			((System.ComponentModel.ISupportInitialize)(this.rdoAvailablePlatforms.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "Icon files|*.ico";
			this.openFileDialog.Title = "Select Icon";
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnAdd.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnAdd.Location = new System.Drawing.Point(15, 361);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(78, 22);
			this.btnAdd.TabIndex = 24;
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnDelete.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnDelete.Location = new System.Drawing.Point(99, 361);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(78, 22);
			this.btnDelete.TabIndex = 23;
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// rdoAvailablePlatforms
			// 
			this.rdoAvailablePlatforms.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.rdoAvailablePlatforms.Location = new System.Drawing.Point(15, 14);
			this.rdoAvailablePlatforms.Name = "rdoAvailablePlatforms";
			this.rdoAvailablePlatforms.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
																															new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "SQL Server jobs"),
																															new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Windows tasks")});
			this.rdoAvailablePlatforms.Size = new System.Drawing.Size(541, 30);
			this.rdoAvailablePlatforms.TabIndex = 25;
			this.rdoAvailablePlatforms.SelectedIndexChanged += new System.EventHandler(this.radioGroup1_SelectedIndexChanged);
			// 		
			// m_GridSQL
			// 
			this.m_GridSQL.Anchor = (System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_GridSQL.Location = new System.Drawing.Point(15, 50);
			this.m_GridSQL.Name = "m_GridSQL";
			this.m_GridSQL.Size = new System.Drawing.Size(541, 288);
			this.m_GridSQL.TabIndex = 26;

			// 
			// m_GridWIN
			// 
			this.m_GridWIN.Anchor = (System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_GridWIN.Location = new System.Drawing.Point(15, 50);
			this.m_GridWIN.Name = "m_GridWIN";
			this.m_GridWIN.Size = new System.Drawing.Size(541, 288);
			this.m_GridWIN.TabIndex = 27;

			// 
			// GeneralKnownApplicationsDer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_GridWIN);
			this.Controls.Add(this.m_GridSQL);
			this.Controls.Add(this.rdoAvailablePlatforms);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnDelete);
			this.Name = "GeneralKnownApplicationsDer";
			this.Size = new System.Drawing.Size(570, 386);
			this.Load += new System.EventHandler(this.Control_Load);
			((System.ComponentModel.ISupportInitialize)(this.rdoAvailablePlatforms.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		protected virtual void Control_Load(object sender, System.EventArgs e)
		{
		}

		private void radioGroup1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The designer puts both grids at the same location and size, so toggling visibility
			// makes exactly one of them occupy that area.
			m_GridSQL.Visible = (rdoAvailablePlatforms.SelectedIndex == 0);
			m_GridWIN.Visible = (rdoAvailablePlatforms.SelectedIndex == 1);
		}
		
		// Hides the SQL job options and lets the Windows task grid take their place
		public void HideSQLOptions()
		{
			SuspendLayout();
			this.rdoAvailablePlatforms.Visible = false;
			this.m_GridSQL.Visible = false;
			this.m_GridWIN.Location = new System.Drawing.Point(15, 14);
			// The grid moves up to the radio group's top (14) and grows by 36, so its bottom edge
			// stays where it was. For example, a 288-high grid at 50 ends at 338; after the change
			// it is 324 high at 14 and still ends at 338.
			this.m_GridWIN.Size = new System.Drawing.Size(m_GridWIN.Size.Width, m_GridWIN.Size.Height + 50 - 14);
			ResumeLayout();
		}
		/// <summary>
		/// Sets the radio group's index, and its change handler then shows the matching grid: 0 for
		/// SQL jobs, 1 for Windows tasks.
		/// </summary>
		public void SetActivePlatform(int Undex)
		{
			rdoAvailablePlatforms.SelectedIndex = Undex;
		}
		
	}
}
