/*
 * Dialog that moves the editor's caret to a line entered as a 1-based number. The range and start
 * value come from the document and the caret when the dialog is created. OK converts the number
 * back to the 0-based index that GoToLine takes.
 */
using System;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// Asks for a line number (1 to the number of lines) and moves the editor's caret there.
	/// </summary>
	public class GoToLineForm : BaseDialogForm
	{
		private readonly SyntaxEditor editor;
		private readonly NumericUpDown line = new NumericUpDown();

		public GoToLineForm(SyntaxEditor editor)
		{
			this.editor = editor;
			Text = Global.GetString(typeof(GoToLineForm), "Go To Line");
			Label label = new Label();
			label.Text = Global.GetString(typeof(GoToLineForm), "Line number (1 - {0}):", editor.Document.Lines.Count);
			label.AutoSize = true;
			label.Dock = DockStyle.Top;
			line.Minimum = 1;
			// NumericUpDown needs Maximum to be at least Minimum, so a document with no lines
			// still allows 1.
			line.Maximum = Math.Max(1, editor.Document.Lines.Count);
			// The caret line is 0-based, so a caret on index 4 shows 5. Min keeps the value within
			// the range, since an out-of-range Value throws.
			line.Value = Math.Min(line.Maximum, editor.Caret.DocumentPosition.Line + 1);
			line.Dock = DockStyle.Top;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 36;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(GoToLineForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(GoToLineForm), "OK");
			ok.Click += new EventHandler(ok_Click);
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;
			// Docking runs in reverse order of adding, so the label, added after the number box,
			// takes the top edge first and the box sits below it.
			Controls.Add(line);
			Controls.Add(label);
			Controls.Add(buttons);
			ClientSize = new System.Drawing.Size(260, 90);
		}

		private void ok_Click(object sender, EventArgs e)
		{
			// The entry is 1-based and GoToLine takes a 0-based index, so entering 5 goes to index
			// 4.
			editor.SelectedView.GoToLine((int)line.Value - 1);
			DialogResult = DialogResult.OK;
		}
	}
}
