using System.ComponentModel;
using System.Windows.Forms;
using Quest.Compare.Schema.MySQL.DBModel;
using Quest.Compare.Schema.MySQL.UI.WizardPages;
using Quest.Windows.UI;
using Quest.Windows.UI.Wizard.Controls;

namespace Quest.Compare.Schema.MySQL.UI
{
	/// <summary>
	/// Summary description for BaseWelcome.
	/// </summary>
	public class WizardBaseWelcome : Welcome
	{
		private System.ComponentModel.IContainer components;
		private object m_HelpContextEnum;

		public WizardBaseWelcome()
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
				if( components != null )
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// BaseWelcome
			// 
		}
		#endregion

		/// <summary>
		/// Returns false so this page draws no caption banner above its content.
		/// </summary>
		protected override bool HasCaptionBanner()
		{
			return false;
		}

		protected override bool IsOwnerDraw()
		{
			return true;
		}

		public virtual object HelpContextEnum
		{
			get
			{
				return this.m_HelpContextEnum;
			}
			set
			{
				// Assignment happens only when the reference differs; equal boxed values held in
				// different objects still count as different.
				if (this.m_HelpContextEnum != value)
				{
					this.m_HelpContextEnum = value;
				}
			}
		}

		public virtual Parameters LinkParameters
		{
			get
			{
				// Throws NullReferenceException when the page is not hosted by a DCWizardForm,
				// since the "as" cast then yields null.
				return ((this.WizardForm as DCWizardForm).LinkParameters);
			}
		}

	}
}
