/*
 * A base window form that puts a header banner across the top, anchored to the top, left and right
 * edges so it stretches with the form's width and keeps its 60-pixel height. Derived forms reuse
 * the banner through the shared field and set its text, image and size.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.Schema.MySQL;
using Quest.Windows.UI;
using Quest.Windows.UI.Wizard.Controls;


namespace Quest.Compare.Schema.MySQL.UI
{
	/// <summary>
	/// Summary description for BaseBannedForm.
	/// </summary>
	public class FormBaseBanned : FormBaseSC
	{
		/// <summary>
		/// Visible to subclasses and to the assembly so derived forms can restyle the banner, as
		/// FormDlg does.
		/// </summary>
		protected internal Quest.Compare.General.UI.HeaderBanner TopBanner;
		private System.ComponentModel.IContainer components;

		public FormBaseBanned()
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
			// Owned components are released only on explicit disposal; during finalization only
			// the base class cleanup runs.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormBaseBanned));
			this.TopBanner = new Quest.Compare.General.UI.HeaderBanner();
			this.SuspendLayout();
			// 
			// TopBanner
			// 
			this.TopBanner.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.TopBanner.BodyText = "Body text";
			this.TopBanner.DockPadding.Left = 11;
			this.TopBanner.DockPadding.Right = 11;
			this.TopBanner.HeaderText = "Header Text";
			this.TopBanner.Location = new System.Drawing.Point(0, 0);
			this.TopBanner.Name = "TopBanner";
			this.TopBanner.RightBanner = ((System.Drawing.Image)(resources.GetObject("TopBanner.RightBanner")));
			this.TopBanner.ShowBottomSpan = true;
			this.TopBanner.Size = new System.Drawing.Size(352, 60);
			this.TopBanner.TabIndex = 0;
			// 
			// FormBaseBanned
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(352, 262);
			this.Controls.Add(this.TopBanner);
			this.Name = "FormBaseBanned";
			this.Text = "BaseBanerForm";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
