using System.ComponentModel;
using System.Windows.Forms;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Summary description for UserControlBaseSC.
	/// </summary>
	public class UserControlBaseSC : UserControlStyled
	{
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Adds only a designer component container, which is disposed with the control. Derived
		/// constructors run after this one.
		/// </summary>
		public UserControlBaseSC()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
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
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
