using System.Windows.Forms;

namespace Quest.Toad.Gui
{
	/// <summary>
	/// Base of the dialogs: a fixed dialog frame, centred on its owner, not in the task bar.
	/// </summary>
	public class BaseDialogForm : BaseForm
	{
		public BaseDialogForm()
		{
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
		}
	}
}
