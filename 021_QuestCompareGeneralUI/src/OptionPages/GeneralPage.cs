/*
 * Option page for general settings. It only configures the controls it inherits from
 * BaseOptionPage: the header text, the caption and two images taken from GeneralPage's resources.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.Compare.General.UI.Base;

namespace Quest.Compare.General.UI.OptionPages
{
    public class GeneralPage : BaseOptionPage
	{
   		private System.ComponentModel.IContainer components;
		public GeneralPage()
		{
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GeneralPage));
            this.panel1.SuspendLayout();
            this.pnlCheckItems.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Name = "panel1";
            // 
            // pnlCheckItems
            // 
            this.pnlCheckItems.DockPadding.Left = 11;
            this.pnlCheckItems.Name = "pnlCheckItems";
            // 
            // lHeader
            // 
            this.lHeader.Name = "lHeader";
            this.lHeader.Text = "Select general settings to apply to the console.";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Name = "pictureBox1";
            // 
            // pnlMain
            // 
            this.pnlMain.Name = "pnlMain";
            // 
            // GeneralPage
            // 
            this.Banner = ((System.Drawing.Image)(resources.GetObject("$this.Banner")));
            this.Caption = "Select general settings to apply to the console.";
            this.Name = "GeneralPage";
            this.panel1.ResumeLayout(false);
            this.pnlCheckItems.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

	}
}
