/*
 * A checked list box for a table's columns. When a CustomDrawItem handler is attached, painting
 * each row is handed to it. Scrolled is raised after scroll bar or wheel messages. F2 puts a
 * single text editor over the selected row. The editor is made on first use, kept as a child
 * control and reused, and its apply and cancel events are passed on as ItemEditApply and
 * ItemEditCancel. The region at the end gives the diagram a way to hit-test, select and
 * batch-update rows that does not depend on the list type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.ModelerDrawing.Controls;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// The checked column list of a diagram table: its rows are drawn by the owner, it reports
	/// scrolling, and F2 edits the selected row's text in place when the list is editable.
	/// </summary>
	public class ExtensionCheckedListBox : CheckedListBox, IColumnsObjectControl
	{
		/// <summary>
		/// Win32 vertical scroll and mouse wheel message numbers, checked in WndProc.
		/// </summary>
		private const int WM_VSCROLL = 0x115;
		private const int WM_MOUSEWHEEL = 0x20A;

		private InPlaceEditor m_editor;
		private bool m_showChecks = true;

		public event EventHandler Scrolled;
		public event DrawItemEventHandler CustomDrawItem;
		public event InPlaceEditorCancelEventHandler ItemEditBegin;
		public event InPlaceEditorEventHandler ItemEditApply;
		public event InPlaceEditorEventHandler ItemEditCancel;

		public ExtensionCheckedListBox()
		{
			IntegralHeight = false;
			BorderStyle = BorderStyle.None;
		}

		public bool Editable { get; set; }

		public bool ShowChecks
		{
			get { return m_showChecks; }
			set { m_showChecks = value; Invalidate(); }
		}

		public bool VericalScrollbar
		{
			get { return ScrollAlwaysVisible; }
			set { ScrollAlwaysVisible = value; }
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// With a handler attached, the base painting is skipped entirely, so the handler draws
			// the whole row.
			if (CustomDrawItem != null)
				CustomDrawItem(this, e);
			else
				base.OnDrawItem(e);
		}

		protected override void WndProc(ref Message m)
		{
			// Scrolled is raised after the base has handled the message, so the new top row is
			// already in place; one wheel turn can raise it both here and in OnMouseWheel.
			base.WndProc(ref m);
			if (m.Msg == WM_VSCROLL || m.Msg == WM_MOUSEWHEEL)
				OnScrolled();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			OnScrolled();
		}

		private void OnScrolled()
		{
			if (Scrolled != null)
				Scrolled(this, EventArgs.Empty);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// F2 only edits when Editable is set, which it is not by default.
			if (e.KeyCode == Keys.F2 && Editable)
				BeginEdit();
		}

		/// <summary>
		/// Opens the in-place editor over the selected row unless a handler refuses.
		/// </summary>
		public void BeginEdit()
		{
			if (SelectedIndex < 0)
				return;
			if (m_editor == null)
			{
				m_editor = new InPlaceEditor();
				Controls.Add(m_editor);
				// The handlers are attached once, when the editor is made, so repeated edits do
				// not stack them; Invalidate repaints the row with the applied text.
				m_editor.EditApply += delegate(object sender, InPlaceEditorEventArgs e) { if (ItemEditApply != null) ItemEditApply(this, e); Invalidate(); };
				m_editor.EditCancel += delegate(object sender, InPlaceEditorEventArgs e) { if (ItemEditCancel != null) ItemEditCancel(this, e); };
			}
			InPlaceEditorCancelEventArgs args = new InPlaceEditorCancelEventArgs(m_editor);
			// The text is filled in before ItemEditBegin, so a handler may read or replace it, or
			// cancel the edit.
			m_editor.Text = Convert.ToString(SelectedItem);
			if (ItemEditBegin != null)
				ItemEditBegin(this, args);
			if (args.Cancel)
				return;
			Rectangle rect = GetItemRectangle(SelectedIndex);
			// The editor starts one ItemHeight to the right, past the check box square, is at
			// least 20 wide and is 4 taller than the row; for example, row (0, 32, 200, 16) with
			// ItemHeight 16 gives (16, 32, 184, 20).
			m_editor.ShowEditor(new Rectangle(rect.X + ItemHeight, rect.Y, Math.Max(20, rect.Width - ItemHeight), rect.Height + 4));
		}

		#region IColumnsObjectControl
		public object GetColumnAtPoint(Point p)
		{
			// IndexFromPoint gives -1 below the last row, so the bounds test returns null there.
			int index = IndexFromPoint(p);
			return index >= 0 && index < Items.Count ? Items[index] : null;
		}

		public object GetActiveObject()
		{
			return SelectedItem;
		}

		public void SetActiveObject(object column)
		{
			SelectedItem = column;
		}

		public void BeginUpdateExt()
		{
			BeginUpdate();
		}

		public void EndUpdateExt()
		{
			EndUpdate();
		}

		public void Clear()
		{
			Items.Clear();
		}

		public void SetBorderStyle(BorderStyle style)
		{
			BorderStyle = style;
		}
		#endregion
	}
}
