/*
 * A modal form that edits a note in a multiline box and a date in a picker, exposed through the
 * Note and DueDate properties. The OK and Cancel buttons close the form through their DialogResult
 * values, and AcceptButton and CancelButton map Enter and Esc to them. Because StartPosition is
 * Manual, the form opens at its Location rather than centred.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.ProjectManager
{
	/// <summary>
	/// Edits a to-do item of a project: its note and due date (the caption is the item's name).
	/// </summary>
	public sealed class ToDoListForm : BaseModalForm
	{
		private readonly TextBox noteBox = new TextBox();
		private readonly DateTimePicker dueDatePicker = new DateTimePicker();

		public ToDoListForm()
		{
			ClientSize = new Size(340, 220);
			StartPosition = FormStartPosition.Manual;
			noteBox.Multiline = true;
			noteBox.ScrollBars = ScrollBars.Vertical;
			noteBox.SetBounds(12, 12, 316, 130);
			Label dueLabel = new Label();
			dueLabel.Text = Global.GetString(typeof(ToDoListForm), "Due date:");
			dueLabel.SetBounds(12, 153, 80, 20);
			dueDatePicker.SetBounds(98, 150, 230, 20);
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(ToDoListForm), "OK");
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(172, 186, 75, 23);
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(ToDoListForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(253, 186, 75, 23);
			Controls.AddRange(new Control[] { noteBox, dueLabel, dueDatePicker, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public string Note
		{
			get { return noteBox.Text; }
			set { noteBox.Text = value; }
		}

		public DateTime DueDate
		{
			get { return dueDatePicker.Value; }
			// DateTimePicker rejects values outside its MinDate to MaxDate range with an
			// exception.
			set { dueDatePicker.Value = value; }
		}
	}
}
