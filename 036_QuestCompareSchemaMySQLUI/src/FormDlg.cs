/*
 * A fixed-size modal dialog, centred on screen, built on the banner form. A bottom strip holds OK
 * and Cancel buttons whose DialogResult values close a modally shown dialog with that result. A
 * content panel is docked above that strip and ends in a 2-pixel sunken line. The child-index
 * order makes the button strip dock to the very bottom first and the content panel stack above it.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.Schema.MySQL;
using Quest.Windows.UI;
using Quest.Windows.UI.Wizard.Controls;
using DevExpress.XtraEditors;


namespace Quest.Compare.Schema.MySQL.UI
{
	/// <summary>
	/// Summary description for FormDlg.
	/// </summary>
	public class FormDlg : FormBaseBanned
	{
		/// <summary>
		/// Button strip docked at the very bottom of the form.
		/// </summary>
		protected internal System.Windows.Forms.Panel panel1;
		protected internal DevExpress.XtraEditors.SimpleButton btnMake;
		protected internal DevExpress.XtraEditors.SimpleButton btnCancel;
		/// <summary>
		/// Derived dialogs place their own controls here, between the banner and the button strip.
		/// </summary>
		protected Panel pnlMain;
		private Label lblBottomSpan;
		private System.ComponentModel.IContainer components;

		public FormDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnMake = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.lblBottomSpan = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.pnlMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// TopBanner
			//
			this.TopBanner.DockPadding.Left = 11;
			this.TopBanner.DockPadding.Right = 11;
			this.TopBanner.Name = "TopBanner";
			this.TopBanner.ShowBottomSpan = true;
			this.TopBanner.Size = new System.Drawing.Size(498, 60);
			this.TopBanner.TabIndex = 2;

			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnMake);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 270);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(498, 48);
			this.panel1.TabIndex = 0;
			// 
			// btnMake
			// 
			this.btnMake.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnMake.Location = new System.Drawing.Point(332, 16);
			this.btnMake.Name = "btnMake";
			this.btnMake.TabIndex = 0;
			this.btnMake.Text = "&OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(412, 16);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			// 
			// pnlMain
			// 
			this.pnlMain.Controls.Add(this.lblBottomSpan);
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlMain.DockPadding.Left = 11;
			this.pnlMain.DockPadding.Right = 11;
			this.pnlMain.Location = new System.Drawing.Point(0, 62);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(498, 208);
			this.pnlMain.TabIndex = 1;
			// 
			// lblBottomSpan
			// 
			this.lblBottomSpan.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblBottomSpan.Dock = DockStyle.Bottom;
			this.lblBottomSpan.Location = new System.Drawing.Point(11, 206);
			this.lblBottomSpan.Name = "lblBottomSpan";
			this.lblBottomSpan.Size = new System.Drawing.Size(476, 2);
			this.lblBottomSpan.TabIndex = 1;
			// 
			// FormDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(498, 318);
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "BaseFormDlg";
			this.Controls.SetChildIndex(this.TopBanner, 0);
			this.Controls.SetChildIndex(this.panel1, 0);
			this.Controls.SetChildIndex(this.pnlMain, 0);
			this.panel1.ResumeLayout(false);
			this.pnlMain.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
