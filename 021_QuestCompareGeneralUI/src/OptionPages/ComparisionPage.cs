using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.Compare.General.UI.Base;

namespace Quest.Compare.General.UI.OptionPages {
	/// <summary>
	/// Summary description for ComparisionPage.
	/// </summary>
	public class ComparisionPage : BaseOptionPage {
		private System.ComponentModel.IContainer components;
		#region Constructors
		/// <summary>
		/// This designer code runs after the base layout is built and only sets the header text and
		/// images on it. Caption also writes lHeader.Text, so both receive the same string.
		/// </summary>
		public ComparisionPage() {
			// This call is required by the Windows.Forms Designer.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ComparisionPage));
			this.panel1.SuspendLayout();
			this.pnlCheckItems.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Name = "panel1";
			// 
			// pnlCheckItems.DockPadding
			// 
			this.pnlCheckItems.DockPadding.Left = 11;
			this.pnlCheckItems.Name = "pnlCheckItems";
			// 
			// lHeader
			// 
			this.lHeader.Name = "lHeader";
			this.lHeader.Text = "Select the objects and properties to exclude when comparing data.";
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
			// BaseOptionPage
			// 
			this.Banner = ((System.Drawing.Image)(resources.GetObject("$this.Banner")));
			this.Caption = "Select the objects and properties to exclude when comparing data.";
			this.Name = "ComparisionPage";
			this.panel1.ResumeLayout(false);
			this.pnlCheckItems.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
