using System.Windows.Forms;

namespace Quest.Toad.Controls
{
	/// <summary>
	/// An image list box whose items the user can reorder by dragging them when AutoDragAndDrop is on.
	/// </summary>
	public class ToadListBoxControl : DevExpress.XtraEditors.ImageListBoxControl
	{
		private int dragIndex = -1;

		public bool AutoDragAndDrop { get; set; }

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			dragIndex = AutoDragAndDrop && e.Button == MouseButtons.Left ? IndexFromPoint(e.Location) : -1;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			int from = dragIndex;
			dragIndex = -1;
			if (from < 0 || from >= Items.Count)
			{
				return;
			}
			int to = IndexFromPoint(e.Location);
			if (to < 0 || to == from)
			{
				return;
			}
			object item = Items[from];
			Items.RemoveAt(from);
			Items.Insert(to, item);
			SelectedIndex = to;
		}
	}
}
