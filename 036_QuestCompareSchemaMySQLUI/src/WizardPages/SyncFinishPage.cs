using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.UI.WizardPages
{
	/// <summary>
	/// Closing page of the synchronization wizard; it adds only a name and a default size to the
	/// base Finish page.
	/// </summary>
	public class SyncFinishPage : Quest.Windows.UI.Wizard.Controls.Finish
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public SyncFinishPage() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only when disposing explicitly; base cleanup runs
			// in both cases.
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
			this.Name = "SyncFinishPage";
			this.Size = new System.Drawing.Size(416, 224);
		}
		#endregion
	}
}
