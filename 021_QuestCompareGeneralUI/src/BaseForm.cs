/*
 * Base form that subscribes to the shared LookAndFeelEx style-changed event during construction
 * and forwards each notification to the overridable DoStyleChanged hook. It detaches the handler
 * again when disposed.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Summary description for BaseForm.
	/// </summary>
	public class BaseForm : Form
	{
		#region Interop
		public const uint WM_USER   = 0x400;
		public const uint WM_APP    = 0x8000;

		[DllImport("user32.dll")]
		public static extern bool PostMessage(IntPtr hWnd,uint Msg,uint wParam,uint lParam); 
		[DllImport("user32.dll")]
		public static extern uint SendMessage(IntPtr hWnd,uint Msg,uint wParam,uint lParam); 
		#endregion

		#region Declarations
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor
		public BaseForm()
		{
			InitializeComponent();

			MyInitializeComponent();
		}
		#endregion
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The singleton's event holds a delegate that references this form. Without
				// detaching it, a disposed form would stay reachable and keep receiving style
				// notifications.
				LookAndFeelEx.Instance.StyleChanged -= new EventHandler(Instance_StyleChanged);
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Size = new System.Drawing.Size(300, 300);
			this.Text = "BaseForm";
		}
		#region My init component
		private void MyInitializeComponent()
		{
			LookAndFeelEx.Instance.StyleChanged +=new EventHandler(Instance_StyleChanged);
		}

		private void Instance_StyleChanged(object sender, EventArgs e)
		{
			DoStyleChanged();
		}
		#endregion

		#region Proteceted methods
		/// <summary>
		/// Empty by default; derived forms override it to react when the shared style changes.
		/// </summary>
		protected virtual void DoStyleChanged()
		{
		}
		#endregion
	}
}
