using System;
using System.ComponentModel;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Summary description for UserControlStyled.
	/// </summary>
	// Enable use LookAndFeel manager - for change control Style !
	public class UserControlStyled : BaseUserControl
	{
		/// <summary>
		/// This field hides the base field of the same name, so each class disposes its own
		/// container.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UserControlStyled()
		{
			InitializeComponent();

			MyInitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				LookAndFeelEx.Instance.StyleChanged -=new EventHandler(Instance_StyleChanged);
				if (components != null) 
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
			this.components = new System.ComponentModel.Container();
		}
		#endregion


		/// <summary>
		/// Subscribes to the shared style instance; the handler is removed in Dispose, so the
		/// singleton does not keep this control referenced.
		/// </summary>
		private void MyInitializeComponent()
		{
			LookAndFeelEx.Instance.StyleChanged +=new EventHandler(Instance_StyleChanged);
		}

		private void Instance_StyleChanged(object sender, System.EventArgs e)
		{
			DoStyleChanged();
		}

		private void PrepareEditors()
		{
			ControlStyles.Instance.PrepareControls(this);
		}

		/// <summary>
		/// An empty hook that derived controls override to react to style changes.
		/// </summary>
		protected virtual void DoStyleChanged()
		{
		}

		/// <summary>
		/// Controls are prepared after the base load, so handlers of the Load event run before the
		/// styling is applied.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			PrepareEditors();
		}
	}
}
