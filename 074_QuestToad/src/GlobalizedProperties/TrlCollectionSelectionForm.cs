/*
 * Dialog that shows a TrlCollectionSelectionControl filling the form above a bottom strip with OK
 * and Cancel. The buttons set DialogResult, and AcceptButton and CancelButton map Enter and Esc to
 * them. Callers fill and read the lists through CollectionControl.
 */
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// The dialog of an ordered object list property (a <see cref="TrlCollectionSelectionControl"/>).
	/// </summary>
	public class TrlCollectionSelectionForm : BaseDialogForm
	{
		private readonly TrlCollectionSelectionControl collectionControl = new TrlCollectionSelectionControl();

		public TrlCollectionSelectionForm()
		{
			collectionControl.Dock = DockStyle.Fill;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			// With right-to-left flow, Cancel (added first) sits at the far right and OK sits to
			// its left.
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 36;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(TrlCollectionSelectionForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(TrlCollectionSelectionForm), "OK");
			ok.DialogResult = DialogResult.OK;
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(collectionControl);
			Controls.Add(buttons);
			ClientSize = new System.Drawing.Size(480, 300);
		}

		public TrlCollectionSelectionControl CollectionControl
		{
			get { return collectionControl; }
		}
	}
}
