/*
 * A wizard page that holds a database combo box and a CNSCommander. It adds no validation of its
 * own: IsValid passes on the result of WizardBaseDC.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.UI;
using Quest.Compare.Schema.Common.Pl;

namespace Quest.Compare.Schema.MySQL.UI.WizardPages
{
	public class SnapDatabasePage : WizardBaseDC
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.ComboBoxEdit cbxDBList;
        private CNSCommander cnscmder;
		
		/// <summary>
		/// The Parameters object goes straight to WizardBaseDC; this page keeps no reference to it.
		/// </summary>
		public SnapDatabasePage(Parameters link) : base(link)
		{
			InitializeComponent();      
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
            this.cnscmder = new Quest.Compare.Schema.Common.Pl.CNSCommander();
            this.cbxDBList = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxDBList.Properties)).BeginInit();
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
            // cbxDBList
            // 
            this.cbxDBList.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.cbxDBList.EditValue = "";
            this.cbxDBList.Location = new System.Drawing.Point(8, 78);
            this.cbxDBList.Name = "cbxDBList";
            this.cbxDBList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxDBList.Size = new System.Drawing.Size(320, 20);
            this.cbxDBList.TabIndex = 75;
            this.Controls.Add(this.cbxDBList);
            this.Controls.Add(this.cnscmder);
            this.Name = "SnapDatabasePage";
            this.Size = new System.Drawing.Size(336, 176);
            ((System.ComponentModel.ISupportInitialize)(this.cbxDBList.Properties)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        public override bool IsValid()
        {
			// Returns the base result unchanged, so the page is valid exactly when the base page
			// says so.
			bool isValid = base.IsValid();
            return isValid;
        }
	
	}
}
