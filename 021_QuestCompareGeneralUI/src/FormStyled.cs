/*
 * Base form for the UI that turns F1 into a context help request and applies shared control
 * styling when the form loads. The constructor hooks the form's own KeyDown and turns help on. F1
 * goes to DoHelp only while UseHelpSystem is true. DoHelp asks the HelpSystem singleton for an
 * IGUIDHelper for this form and shows help for its GUID. OnLoad hands the whole form to
 * ControlStyles.Instance.PrepareControls.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Quest.Compare.General.UI.Help;


namespace Quest.Compare.General.UI
{
	public class FormStyled : BaseForm
	{
		private System.ComponentModel.IContainer components;

		private bool			m_UseHelpSystem;

	
		public FormStyled()
		{
			//
			// Required for Windows Form Designer support
			//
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
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			// Runs on load rather than in the constructor, so controls that derived classes create
			// in their own constructors are already present when the styles are applied.
			PrepareEditors();
		}
		private void MyInitializeComponents()
		{
			this.KeyDown +=new KeyEventHandler(FormBaseFirst_KeyDown);

			m_UseHelpSystem			=	true;
			// KeyPreview lets the form see key events before the focused child control, so F1
			// reaches the handler whichever control has focus.
			KeyPreview				=	true;
		}
		
		private void PrepareEditors()
		{
			ControlStyles.Instance.PrepareControls(this);	
		}

		private void FormBaseFirst_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1 && UseHelpSystem) 
			{
				DoHelp();
			}
		}

		
		/// <summary>
		/// If the help system returns no GUID helper for this form, F1 does nothing.
		/// </summary>
		protected virtual void DoHelp()
		{
			IGUIDHelper	GUIDHelper	=	Quest.Compare.General.UI.Help.HelpSystem.Instance.GetIGUIDControl(this);
			if(GUIDHelper != null)
			{
				Quest.Compare.General.UI.Help.HelpSystem.Instance.ShowHelp(GUIDHelper.GUID,true);
			}
			
		}

		public virtual bool UseHelpSystem
		{
			get
			{
				return m_UseHelpSystem;
			}
			set
			{ 
				if (m_UseHelpSystem != value)
				{
					m_UseHelpSystem = value;
				}

			}
		}
	}
}
